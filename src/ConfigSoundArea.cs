
/// <summary>
/// SE を鳴らすチャンネル.
/// </summary>
public class ConfigSoundArea
{
	public const int SCENE = 0;		// SE のチャンネル 0
}
