
/// <summary>
/// クエストの音の種類(Sound.PlaySoundEx の type).
/// </summary>
public class QuestSoundId
{
	public enum KEY
	{
		VOICE = 0,		// ボイス
		SKILL = 2,		// スキル SE
	}
}
