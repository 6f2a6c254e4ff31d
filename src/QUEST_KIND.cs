
/// <summary>
/// クエストの種類(param.userData.questType).
/// </summary>
public enum QUEST_KIND
{
	KIND_DUNGEON = 0,		// 通常のダンジョン
}
