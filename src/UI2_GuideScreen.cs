/*
 * Passes a callback to the UIActSender that RequireComponent keeps on the same GameObject.
 */
using UnityEngine;

[RequireComponent(typeof(UIActSender))]
public class UI2_GuideScreen : MonoBehaviour
{

	UIActSender _uiActSender;

	/// <summary>
	/// The first call finds and initializes the sender once; each later call only replaces the
	/// callback, so only the last one is kept.
	/// </summary>
	public void SetActCallabck(System.Action<int> _callback)
	{
		if(_uiActSender ==null)
		{
			_uiActSender = GetComponent<UIActSender>();
			_uiActSender.Init();
		}
		_uiActSender._actCallback = _callback;
	}

}
