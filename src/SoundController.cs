
/// <summary>
/// Sound のチャンネル名.
/// </summary>
public class SoundController
{
	public enum SoundType
	{
		SE = 0,			// SE のチャンネル 0
	}
}
