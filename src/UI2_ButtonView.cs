/*
 * Wraps a button object found at a given root and, in the constructor, looks up its "Label" label
 * and "Background" sprite children through Init.
 */
using UnityEngine;

[System.Serializable]
public class UI2_ButtonView : UI2_ViewComplextWidet
{
	public UILabel lbText ;	
	public UISprite spBackGround ;	

	public UI2_ButtonView(GameObject root)
	{
		_root = root ;
		Init () ;
	}

	public override void Init ()
	{
		lbText = Myutility.FindChildrenByPath<UILabel> (_root , "Label") ;
		spBackGround = Myutility.FindChildrenByPath<UISprite> (_root , "Background") ;
	}
}
