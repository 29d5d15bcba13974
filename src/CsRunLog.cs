/*
 * Mirrors an ILog's text into a scrolling label. Each Update copies the whole string builder only
 * when LogCount changes. The child components are found once, on whichever of ConnectLogData or
 * DisConnectLogData runs first. With no log connected, Update disables the component.
 */
using UnityEngine;

public class CsRunLog : MonoBehaviour
{
	private int currentLine;

	private ILog _logInterface;

	private bool _isInit;

	private UIDraggablePanel _dragPanel;

	private UILabel _label;

	private BoxCollider _collider;

	public CsRunLog()
	{
	}

	public void ConnectLogData(ILog logInterface)
	{
		if (!this._isInit)
		{
			this._isInit = true;
			this.Init();
		}
		this._logInterface = logInterface;
		// Resetting to 0 makes the next Update copy the log, unless LogCount is also 0.
		this.currentLine = 0;
		this.enabled = true;
	}

	public void DisConnectLogData()
	{
		if (!this._isInit)
		{
			this._isInit = true;
			this.Init();
		}
		this._logInterface = null;
		this.enabled = false;
		this._label.text = string.Empty;
		this._dragPanel.UpdateScrollbars(true);
	}

	private void Init()
	{
		this._dragPanel = Myutility.FindChildrenByPath<UIDraggablePanel>(base.gameObject, "Window");
		this._label = Myutility.FindChildrenByPath<UILabel>(base.gameObject, "Window/Label");
		this._collider = this._label.GetComponent<BoxCollider>();
	}

	private void Update()
	{
		if (this._logInterface == null)
		{
			this.enabled = false;
			return;
		}
		if (this.currentLine != this._logInterface.LogCount)
		{
			this.currentLine = this._logInterface.LogCount;
			this._label.text = this._logInterface.LogStringBuilder.ToString();
			this._dragPanel.UpdateScrollbars(true);
		}
	}
}
