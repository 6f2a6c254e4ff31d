
/// <summary>
/// Sound のチャンネル.
/// </summary>
public class SoundManager
{
	public class TYPE
	{
		public const int SE = 0;		// SE のチャンネル 0
	}
}
