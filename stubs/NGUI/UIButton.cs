// Stand-in for NGUI's UIButton, written from the game's callers: isEnabled turns its collider on and off, and a disabled button takes no taps.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	[SerializeField] bool mEnabled = true;

	public bool isEnabled
	{
		get
		{
			Collider[] colliders = GetComponents<Collider>();
			return colliders.Length > 0 ? colliders[0].enabled : mEnabled;
		}
		set
		{
			mEnabled = value;
			Collider col = collider;
			if (col != null) col.enabled = value;
		}
	}
}
