using UnityEngine;

// The water surface of a stage: which layers its reflection and refraction show.
public class Water : MonoBehaviour
{
    public LayerMask m_ReflectLayers = -1;
    public LayerMask m_RefractLayers = -1;
}
