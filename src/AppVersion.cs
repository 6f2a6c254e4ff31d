
/// <summary>
/// アプリのバージョン. サーバーの ver.app と違うとストアへの更新を求められる.
/// </summary>
public static class AppVersion
{
	// セーブデータの初期値(Save.clear)と同じ
	private const string VERSION_NAME = "0.0.59";

	public static string GetAppVersionName()
	{
		return VERSION_NAME;
	}
}
