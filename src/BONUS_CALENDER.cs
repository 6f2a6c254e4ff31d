/*
 * Plain record of one bonus calendar row: eight int fields, all zero until assigned.
 */
using UnityEngine;

/// <summary>
/// ボーナスカレンダーマスタクラス
/// </summary>
public class BONUS_CALENDER{
	public int		id;
	public int 		period;
	public int		day;
	public int 		issue_id;
	public int		image_file;
	public int		day_num;
	public int 		holiday_flag;
	public int deco_flag;
}
