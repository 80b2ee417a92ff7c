/*
 * Draws a row of six textured buttons in the top-left corner on each GUI pass and sends the
 * matching named message to the eltator object when one is clicked. OnGUI relies on the style and
 * size that Start sets. Start also requests an icon through WWWUtil, and LoadTextureComplete
 * stores the texture that comes back.
 */
using UnityEngine;
using System;

[System.Serializable]
public class MainUI : MonoBehaviour {
	/** 中心X位置 */
	int centerx ;
	/** 中心Y位置 */
	int centery ;

    /** 标签样式 */
    GUIStyle labelStyle ;

    /** 录音音量 */
    float recordVolume ;
	
	public Texture texButton ;
	public Texture texButtonDown ;

    public GameObject eltator ;

	GUIStyle btnStyle = new GUIStyle ();

    Vector2 btnSize ;

    Texture icon_texture ;

    public MainUI()
    {
        centerx = Screen.width / 2;
        centery = Screen.height / 2;
        labelStyle = new GUIStyle();
        recordVolume = 0.5f;
    }
	
	public virtual void  Start ()
	{
		this.labelStyle.alignment = TextAnchor.MiddleCenter;
        this.labelStyle.normal.textColor = Color.white;
	
		// These casts throw if either assigned texture is not a Texture2D.
		btnStyle.normal.background = ( Texture2D ) texButton ;	
		btnStyle.active.background = ( Texture2D ) texButtonDown ;
		
        btnSize.x = 64 ;
        btnSize.y = 64 ;
		
        // Screens 320 pixels wide or narrower get 32-pixel buttons, half the default 64.
        if( Screen.width <= 320 )
        {
            btnSize.x = 32 ;
            btnSize.y = 32 ;
        }

        String url = "/static/icon.png";
        // The callback is named here by the string "LoadTextureComplete", so this string and the
        // method name must stay in step.
        WebCallDelegate webDelegate = new WebCallDelegate(url, this.gameObject, "LoadTextureComplete");
        WWWUtil.GetInstance().StartCoroutine_Auto(WWWUtil.GetInstance().LoadTextureFromWWWorCache(webDelegate));
    }

    public virtual void LoadTextureComplete(WebCallDelegate @delegate)
    {
        icon_texture = @delegate.tex;
    }
	
	
	public virtual void  OnGUI ()
	{
		// OnGUI runs several times per frame; returning early hides every button while the shop is
		// open.
		if(EltatorControl.GetInstance().GetCurAction() == (int)ActionType.Shop)
			return ;

		Rect btnRect = new Rect ( 10 , 10 , btnSize.x , btnSize.y  );
		if( GUI.Button ( btnRect , texButton , btnStyle ) )
			eltator.SendMessage("Object_Carrot");
		
        // Each button moves right by 1.4 widths, which leaves a 0.4-width gap. With 64-pixel
        // buttons the left edges fall at 10, 99.6, 189.2, 278.8, 368.4 and 458.
        btnRect.x += btnSize.x * 1.4f ;
        if( GUI.Button ( btnRect , texButton , btnStyle ) )
            eltator.SendMessage("Object_Trampoline");

        btnRect.x += btnSize.x * 1.4f;
        if (GUI.Button(btnRect, texButton, btnStyle))
            eltator.SendMessage("Object_Jumprope");

        btnRect.x += btnSize.x * 1.4f;
        if (GUI.Button(btnRect, texButton, btnStyle))
            eltator.SendMessage("Object_Dance");

        btnRect.x += btnSize.x * 1.4f;
        if (GUI.Button(btnRect, texButton, btnStyle))
            eltator.SendMessage("Object_Random");

        btnRect.x += btnSize.x * 1.4f;
        if (GUI.Button(btnRect, texButton, btnStyle))
            eltator.SendMessage("Object_Shop");
	}
	
	public virtual void  Main ()
	{
	}
}
