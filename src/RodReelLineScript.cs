/*
 * Draws a line between a point on the reel and a point on the rod. Setup reparents each point's
 * parent under the reel's Point003 and the rod's Bone02 children with identity local transforms,
 * so the points follow those bones. It then adds and configures the LineRenderer. LateUpdate does
 * nothing until Setup has run, then updates both line ends every frame.
 */
using UnityEngine;

public class RodReelLineScript : MonoBehaviour {
	public GameObject rod;
	public GameObject reel;
	public Transform reelPoint;
	public Transform rodPoint;

	Transform reelPointParent;
	Transform rodPointParent;

	LineRenderer lineRender;
	public bool setup;


	public void Awake() {
		setup = false;
	}

	public void Setup() {
		setup = true;

		reelPointParent	= Myutility.FindChildrenByPath(reel, "Point003").transform;
		rodPointParent	= Myutility.FindChildrenByPath(rod, "Bone02").transform;

		// Moves the point's parent, not the point itself, so any offset the point has inside its
		// parent is kept relative to the bone.
		reelPoint.parent.parent = reelPointParent;
		reelPoint.parent.localPosition = Vector3.zero;
		reelPoint.parent.localRotation = Quaternion.identity;
		reelPoint.parent.localScale = Vector3.one;

		rodPoint.parent.parent = rodPointParent;
		rodPoint.parent.localPosition = Vector3.zero;
		rodPoint.parent.localRotation = Quaternion.identity;
		rodPoint.parent.localScale = Vector3.one;

        // lineRenderer will connect desired gameobject with fishing rod
        lineRender = gameObject.AddComponent<LineRenderer>();

		lineRender.SetWidth(0.002f, 0.002f);
        // line material
        lineRender.material = new Material(Shader.Find("Particles/Additive"));
        // set line color
        lineRender.SetColors(Color.white, Color.white);
        // set count of vertex (it will create line between vertxes)
        lineRender.SetVertexCount(2);
	}

	public void LateUpdate() {
		// Before Setup, lineRender has not been added yet, so drawing must wait.
		if (!setup)
			return;

		lineRender.SetPosition(0, reelPoint.position);
		lineRender.SetPosition(1, rodPoint.position);
	}
}
