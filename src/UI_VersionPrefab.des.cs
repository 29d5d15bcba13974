/*
 * Moves the content of another UI_VersionPrefab into this one and adopts its UI collection, so
 * GetUI lookups work from here. When the source's view is its own object, its children are
 * reparented one by one under this view, which defaults to this object. Otherwise the source's
 * view itself is reparented under this transform and becomes this view. Local position, rotation
 * and scale are restored in both cases.
 */
using UnityEngine;

public class UI_VersionPrefab : MonoBehaviour 
{
	[SerializeField]
	protected GameObject view;
	[SerializeField]
	private UIViewCollection uicollection;
	
	public 	GameObject View 
	{
		get{ return view;}
		set{ view = value;}
	} 
	
	protected GameObject GetUI(string name)
	{
		return uicollection.GetUI(name);
	}
	
	protected T GetUI<T>(string name) where T : Component
	{
		return uicollection.GetUI<T>(name);
	}
	
	public virtual void Copy(UI_VersionPrefab prefab)
	{
		if(prefab.view == prefab.gameObject)
		{
			
			if(this.view == null)
			{
				this.view = this.gameObject;
			}
			
			// The loop runs until the source is empty, because reparenting child 0 shifts the next
			// child to index 0.
			while(prefab.view.transform.childCount != 0)
			{
				Transform obj = prefab.view.transform.GetChild(0);
				if(obj == prefab.view.transform)
				{
					Debug.LogWarning("My Transform");
					continue;
				}
				Vector3 localpos = obj.localPosition;
				Quaternion localrot = obj.localRotation;
				Vector3 scale = obj.localScale;
				// Setting parent keeps the world transform, so the saved local values are
				// reapplied right after.
				obj.parent = this.view.transform;
				obj.localPosition = localpos;
				obj.localRotation = localrot;
				obj.localScale = scale;
			}
		}
		else
		{
			this.view = prefab.view;
			Transform  obj = prefab.view.transform;
			Vector3 localpos = obj.localPosition;
			Quaternion localrot = obj.localRotation;
			Vector3 scale = obj.localScale;
			obj.parent = this.transform;
			obj.localPosition = localpos;
			obj.localRotation = localrot;
			obj.localScale = scale;
		}
		
		this.uicollection = prefab.uicollection;
		
	}
}
