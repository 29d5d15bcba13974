using UnityEngine;

// Sends the index of the tapped one of its act objects to its callback (its own object is act 0 where it lists none).
public class UIActSender : MonoBehaviour
{
	[SerializeField] GameObject[] _actObjects;

	public System.Action<int> _actCallback;

	public void Init()
	{
		if (_actObjects == null || _actObjects.Length == 0)
		{
			_actObjects = new GameObject[] { gameObject };
		}

		for (int i = 0; i < _actObjects.Length; i++)
		{
			UIEventListener.Get(_actObjects[i]).onClick = Act;
		}
	}

	void Act(GameObject g)
	{
		if (_actCallback == null)
			return;

		int index = System.Array.IndexOf(_actObjects, g);
		if (index >= 0)
		{
			_actCallback(index);
		}
	}
}
