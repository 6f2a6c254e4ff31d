/*
 * Information master row with int flags and ids plus title, text, url, banner and date strings. It
 * has no constructor, so those strings stay null until assigned.
 */
using UnityEngine;

/// <summary>
/// インフォメーションマスタクラス
/// </summary>
public class INFOMATION{
	public int		id;
	public int 		information_place;
	public int 		platform_id;
	public int 		base_flag;
	public int			icon_type;
	public string title;
	public string text;
	public int		detail_flag;
	public int 		send_id;
	public int 		information_event_id;
	public int 		information_serialcode_id;
	public string url;
	public int		banner_flag;
	public string banner;
	public int 		display_order;
	public string start_date;
	public string end_date;
	public int 		active_flag;
}
