/*
 * Places a marker sprite over the fish on screen. Each LateUpdate, the fish position is projected
 * through the main camera into a 1280 by 720 UI space centred on zero. The sprite is hidden while
 * the fish is outside the view.
 */
using UnityEngine;

// 물고기 포인터 
public class CsRunTarget : MonoBehaviour
{
	private Transform _target;
	private Camera _camera;
	
	public bool IsEnable
	{
		get
		{
			// Reports whether the sprite is currently shown, not whether the component is enabled.
			return _sprite.enabled;
		}
	}
	public Vector3	Position
	{
		get
		{
			return _trans.localPosition;
		}
	}


	private bool _isRun;
	
	private Transform _trans;
	private UISprite _sprite;

	private float baseUpPosition = 30;

	private void SetValue(int value)
	{
		// Called from every OnEnable, so the fish and camera are fetched again each time the
		// marker is shown.
		_target = FishingSceneController.Instance.fish.transform;
		_camera = FishingSceneController.Instance.cameras[0];
		_isRun = true;
		
		_trans = transform;
		_sprite = Myutility.FindChildrenByPath<UISprite>(gameObject,"Sprite (093.psd)") ;
	}

	private void LateUpdate()
	{
		if(_isRun == false)
			return ;
		Vector3 playerHeadPosition = _target.position;
		Vector3 viewportPosition = _camera.WorldToViewportPoint(playerHeadPosition);
		// -, + 1280 X / 720 Y -> ui 좌표계
		if(viewportPosition.x < 0 || viewportPosition.x > 1)
		{
			SetPosition(0, 0);
			SetActiveSprite(false);
			return;
		}
		if(viewportPosition.y < 0 || viewportPosition.y > 1)
		{
			SetPosition(0, 0);
			SetActiveSprite(false);
			return;
		}
		// For example, viewport (0.75, 0.5) gives x = 320 and y = 0, and the 30-unit lift then
		// makes y = 30.
		float x = (viewportPosition.x - 0.5f) * 1280;
		float y = (viewportPosition.y - 0.5f) * 720;
		
		y += baseUpPosition;
		
		SetActiveSprite(true);
		SetPosition(x, y);
	}

	private void SetPosition(float x, float y)
	{
		_trans.localPosition = new Vector3(x, y, 10f);
	}

	void OnEnable()
	{
		SetValue(0);
	}

	void OnDisable()
	{
		_isRun = false;
	}

	private void SetActiveSprite(bool active)
	{
		// The flag is written only when it changes.
		if(_sprite.enabled != active)
			_sprite.enabled = active;
	}
}
