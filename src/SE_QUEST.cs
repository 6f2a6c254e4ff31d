
/// <summary>
/// クエストの SE の種類(Sound.PlaySoundEx の type).
/// </summary>
public enum SE_QUEST
{
	SKILL_COMMON = 2,		// スキル SE
}
