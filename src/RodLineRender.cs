/*
 * Draws a thin white line each frame from the end object to the start transform while cast is
 * false, and places the chain object just below end when enabled. OnEnable disables the component
 * if end or chain is missing. Start adds the LineRenderer that LateUpdate fetches, and OnDisable
 * hides the chain again.
 */
using UnityEngine;

public class RodLineRender : MonoBehaviour {
	public Transform start;
	public GameObject end;
	public GameObject chain;
	public bool cast;

    void OnEnable()
    {
        if( end == null || chain == null)
        {
            enabled = false;
            return;
        }
        
        Vector3 chainPos = end.transform.position;
        // The chain sits 0.1 world units below the end, facing the same way as this rod object.
        chainPos.y -= 0.1f;

        chain.transform.position = chainPos;
        chain.transform.rotation = transform.rotation;
        chain.SetActive(true);
        cast = false;
    }
    void Start()
    {
        // lineRenderer will connect desired gameobject with fishing rod
        LineRenderer lineRenderer = gameObject.AddComponent<LineRenderer>();
        lineRenderer.SetWidth(0.002f, 0.002f);
        lineRenderer.material = new Material(Shader.Find("Particles/Additive"));
        lineRenderer.SetColors(Color.white, Color.white);
        // set count of vertex (it will create line between vertxes)
        lineRenderer.SetVertexCount(2);
    }
    void LateUpdate()
    {
        // Setting cast freezes the line at its last drawn positions instead of tracking end and
        // start.
        if (!cast)
        {
            LineRenderer lineRenderer = GetComponent<LineRenderer>();

			lineRenderer.SetPosition(0, end.transform.position);
            lineRenderer.SetPosition(1, start.position);
        }
    }

    void OnDisable()
    {
        if (chain != null && chain.activeSelf) chain.SetActive(false);
    }
}
