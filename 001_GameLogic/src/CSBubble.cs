using UnityEngine;

/// <summary>
/// 气泡类
/// </summary>
public class CSBubble
{
	
	/// <summary>
	/// 气泡游戏对象
	/// </summary>
	public static GameObject g_goBubble;
	/// <summary>
	/// 气泡的类型
	/// </summary>
	public static eBubbleType g_eBubbleType;
	
	/// <summary>
	/// 显示气泡
	/// </summary>
	/// <param name="desc">显示的内容</param>
	/// <param name="parent">气泡的父控件</param>
	/// <param name="height">气泡的高度</param>
	/// <param name="bubbleType">气泡的类型</param>
	/// <param name="bIsRight">气泡是否为右对齐</param>
	/// <param name="fWidth">气泡的宽度</param>
	public static void ShowBubble( string desc, Transform parent, float height, eBubbleType bubbleType, bool bIsRight = false, float fWidth = 0f )
	{
		//每次显示气泡，如果已经有气泡存在就销毁旧的气泡
		DestoryBubble();
		
		// The type is stored so callers can tell which kind of bubble is currently shown; only one
		// bubble exists at a time.
		g_eBubbleType = bubbleType;
		g_goBubble = GameLogic.Framework.I_Unity2Dll.CreateGameObject( "Bubble" );
		g_goBubble.GetComponentInChildren<UILabel>().text = desc;
		g_goBubble.transform.parent = parent;
		g_goBubble.transform.localScale = new Vector3( 1,1,1 );
		// Right-aligned bubbles are mirrored and shifted by their own sprite width, so with fWidth
		// 100 and sprite width 80 the bubble sits at x 180.
		if ( bIsRight == true )
		{
			UISprite tempSprite = g_goBubble.GetComponent<UISprite>();
			tempSprite.flip = UISprite.Flip.Horizontally;
			g_goBubble.transform.localPosition = new Vector3( fWidth + tempSprite.width, height, 0 );
		}else{
			g_goBubble.transform.localPosition = new Vector3( fWidth, height, 0 );
		}
	}
	
	/// <summary>
	/// 销毁气泡
	/// </summary>
	public static void DestoryBubble()
	{
		// Unity's overloaded bool check also treats an already-destroyed bubble as absent, so
		// calling this twice is harmless.
		if( g_goBubble )
			GameObject.Destroy( g_goBubble );
	}
}
