/*
 * Drives a renderer's material alpha from the alpha field. OnEnable makes the material fully
 * transparent and resets the field to 0. Update then writes the field to the material only when it
 * changes.
 */
using UnityEngine;

public class Event_ChangeMaterialColor : MonoBehaviour {
    public MeshRenderer renderer;
    public float alpha;
    private Material material;

    private float prevAlpha;

    void OnEnable() {
        if (renderer != null) {
            // renderer.material gives this renderer its own material copy, so other objects
            // sharing the material are unaffected.
            material = renderer.material;
            material.SetColor("_Color", new Color(material.color.r, material.color.g, material.color.b, 0f));
            alpha = material.color.a;
            prevAlpha = alpha;
        }
    }

    void Update() {
        if (renderer != null && material != null) {
            if (prevAlpha != alpha) {
                prevAlpha = alpha;
                material.SetColor("_Color", new Color(material.color.r, material.color.g, material.color.b, alpha));
            }
        }
    }
}
