/*
 * Immediate-mode debug menu: a corner button toggles a scrollable list of entries added with
 * AddItem, and pressing an entry calls a method by name on its GameObject through SendMessage.
 * AlertDialog shows a near full-screen text box with a Close button, drawn even when show is
 * false.
 */
using System.Collections;
using UnityEngine;

public	class	DpDebugMenu:MonoBehaviour
{
	class	Item
	{
		public string			label;
		public GameObject		delegateObj;
		public string			methodName;
		public bool				close;
	}
	class	Dialog
	{
		public	string	text;
		public	bool	show;
	}
	private	bool	_menu=false;
	public	bool	leftTop=false;
	/// <summary>
	/// Holds Item objects in insertion order; OnGUI casts each back to Item when drawing.
	/// </summary>
	ArrayList	_list=new ArrayList();
	Vector2		_scrollView = Vector2.zero;
	Dialog		_dialog=new Dialog();

	/// <summary>
	/// Height of the scrollable content in scaled units; entries laid out past it are clipped.
	/// </summary>
	public	int		height=1000;
	public	string	text="Menu";
	public	bool	show=true;

	void Start()
	{
		_dialog.text=string.Empty;
		_dialog.show=false;
	}

	void Update ()
	{
	}
	public void ClearItem()
	{
		_list.Clear();
	}
	/// <summary>
	/// With close true, pressing this entry also collapses the menu once the whole list has been
	/// drawn for that event.
	/// </summary>
	public void	AddItem(string label, GameObject delegateObj,string methodName,bool close=true)
	{
		Item	item=new Item();
		item.label		=label;
		item.delegateObj= delegateObj;
		item.methodName	= methodName;
		item.close		= close;
		_list.Add(item);
	}
	public void	AlertDialog(string text)
	{
		_dialog.text=text;
		_dialog.show=true;
	}

	void OnGUI()
	{
		// ダイアログフキダシ
		if(_dialog.show){
			GUI.TextArea( new Rect( 40, 40, Screen.width-80,Screen.height-200 ), _dialog.text );
			if( GUI.Button( new Rect(40,40+Screen.height-200,Screen.width-80,80 ), "Close" )){
				_dialog.show=false;
			}
		}
		if(!show)return;
		GUI.color=(_menu==false)?Color.white:Color.green;
		int		y=64;
		int		x=100;
		// The toggle button is 100x64 and sits at the right edge unless leftTop is set.
		if( GUI.Button( new Rect((float)(leftTop==false?Screen.width-x:0),0,x,y), text )){
			_menu=!_menu;
		}
		GUI.color=Color.white;
		if(_menu==false)return;

		bool flag=false;
		float scale = DpNoUtility.guiScale();
		Matrix4x4 _saveMatrix = GUI.matrix;
		GUI.matrix=Matrix4x4.identity;
		GUIUtility.ScaleAroundPivot( new Vector2( scale, scale ), Vector2.zero );
		// Example: scale 2 on a 1080-wide screen gives a 540-wide, 300-high viewport over content
		// 520 wide and height tall.
		_scrollView = GUI.BeginScrollView( new Rect( 0, 10, (float)(Screen.width/scale), 300 ), _scrollView, new Rect( 0, 0, Screen.width/scale - 20,height));
		GUILayout.BeginArea( new Rect( 0, 0, Screen.width/scale - 20,height ));
		GUI.color=Color.white;
		for(int i=0;i<_list.Count;i++){
		    Item	item=_list[i] as Item;
			// A null target turns the entry into a plain label that cannot be pressed.
			if(item.delegateObj==null){
				GUILayout.Label(item.label);
			}else{
				if(GUILayout.Button(item.label)){
					item.delegateObj.SendMessage(item.methodName);
					flag=item.close;
				}
			}
		}
		GUILayout.EndArea();
		GUI.EndScrollView();
		// The saved matrix is restored so GUI code drawn after this is not scaled.
		GUI.matrix=_saveMatrix;
		if(flag){
			_menu=false;
		}
    }
}
