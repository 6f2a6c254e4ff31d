/*
 * Full-screen color fade: Begin sets a color and an alpha ramp from a1 to a2 over sec seconds, and
 * OnGUI advances the ramp and draws a stretched one-pixel texture tinted by that alpha. Callers
 * poll IsEnd to learn that the ramp finished and IsDisp to see whether the overlay is still drawn.
 */
using UnityEngine;

public	class	DpFade:MonoBehaviour
{
	private	Texture2D	_texture;
	private	struct	ColorParam
	{
		public	float	r;
		public	float	g;
		public	float	b;
		public	float	a;	// alpha
		public	float	a1;	// alpha1
		public	float	a2;	// alpha2
	};
	private	ColorParam	_colorParam;
	private	bool	_end;
	private	float	_timer;
	private	float	_sec;
	private	float	_param;
	private	bool	_disp;
	private	bool	_pause=true;

	void Awake()
	{
		_pause=true;
		_disp=false;
		_texture=new Texture2D(1,1);
		_texture.SetPixel(0,0,Color.black);
		_texture.Apply();

	}
	void Start()
	{
	}

	void OnGUI()
	{
		// Time advances only on Repaint, because OnGUI runs for several events per frame. Example:
		// a1=1, a2=0, sec=2 at 0.5s gives alpha 0.75. With sec 0 the first repaint jumps straight
		// to a2.
		if(_pause==false && Event.current.type==EventType.Repaint){ 
			_timer+=Time.deltaTime;
			if(_timer>=_sec){ 
				_colorParam.a=_colorParam.a2;
				_pause=true;
				_end=true;
			}else{
				_colorParam.a=_colorParam.a1+_timer/_sec*_param;
			}
		}
		if( _disp==true){
			_colorParam.a=(_colorParam.a<0.0f)?0.0f:_colorParam.a;
			_colorParam.a=(_colorParam.a>1.0f)?1.0f:_colorParam.a;
			GUI.color=new Color(_colorParam.r,_colorParam.g,_colorParam.b,_colorParam.a);
	        GUI.depth = -1000;
			if( _texture){
	        	GUI.DrawTexture( new Rect(0f,0f,Screen.width,Screen.height),_texture,ScaleMode.StretchToFill,false,0);
				// The overlay hides itself once fully transparent, so a fade to 0 ends hidden
				// while a fade to 1 stays on screen.
				if(_colorParam.a<=0.0f){
					// フェードイン終わり
					SetDisp(false);
				}
			}
		}
	}
	void OnDestroy()
	{
		_texture=null;
		
	}
	public	void	Begin(float r,float g, float b,float a1, float a2,float sec)
	{
		_colorParam.r=r;
		_colorParam.g=g;
		_colorParam.b=b;
		_colorParam.a=a1;
		_colorParam.a1=a1;
		_colorParam.a2=a2;
		// フェード始動
		_timer=0.0f;
		_sec=sec;
		_param=_colorParam.a2-_colorParam.a1;
		_pause	=false;
		_disp	=true;
		_end=false;
		if(_texture){
			// The texture holds the color at full opacity; GUI.color supplies the alpha.
			_texture.SetPixel(0,0,new Color(_colorParam.r,_colorParam.g,_colorParam.b,1.0f));
			_texture.Apply();
		}
	}
	public	bool	IsEnd()
	{
		return(_end);
	}
	public	bool	IsDisp()
	{
		return(_disp);
	}
	public	void	SetDisp(bool flag)
	{
		_disp=flag;
	}
}
