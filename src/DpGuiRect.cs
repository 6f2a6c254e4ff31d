/*
 * Computes 80-pixel-wide button rectangles anchored to a screen corner and stacked in rows by
 * offset.
 */
using UnityEngine;

public	class	DpGuiRect
{
	public enum	Position:int
	{
		LeftTop=0,
		LeftBottom=1,
		RightTop=2,
		RightBottom=3,
	};
	// GUI.Buttonの配置
	public static Rect	getPos(DpGuiRect.Position position, int offset,int height=24)
	{
		Rect	rect;
		// Example: RightTop, offset 2, height 24 gives x Screen.width-80, y 48; for bottom anchors
		// a negative offset stacks rows upward.
		int		height2=offset*height;
		switch(position){
		default:
		case Position.LeftTop:	// 画面左上
			rect=new Rect(0,0+height2,80,height);
			break;
		case Position.LeftBottom: // 画面左下
			rect=new Rect(0,Screen.height-height+height2,80,height);
			break;
		case Position.RightTop:	// 画面右上
			rect	=new Rect(Screen.width-80,0+height2,80,height);
			break;
		case Position.RightBottom:
			rect=new Rect(Screen.width-80,Screen.height-height+height2,80,height);
			break;
		}
		return(rect);
	}
};
