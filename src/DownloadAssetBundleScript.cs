/*
 * A GUI button starts a coroutine that fetches an asset bundle through Unity's cache and shows its
 * main asset as a texture on a new plane.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;
public class DownloadAssetBundleScript : MonoBehaviour {

    public string path = "https://files.example/bundles/n_aimage.unity3d";

    void Start() {}
    void OnGUI(){
        if(GUILayout.Button("LoadAsset")){
            StartCoroutine(LoadAsset(path, 1));
            
        }
    }
    IEnumerator LoadAsset(string path, int version){
        // Waits frame by frame until the cache can serve LoadFromCacheOrDownload.
        while (!Caching.ready){
            yield return null;
        }
        using(var asset = WWW.LoadFromCacheOrDownload(path, version)) {
            yield return asset;
            if(asset.error != null){
                yield break;
            }
            var planeobject = GameObject.CreatePrimitive(PrimitiveType.Plane);
            planeobject.transform.rotation = Quaternion.Euler(new Vector3(90,180,0));
            planeobject.renderer.material.mainTexture = asset.assetBundle.mainAsset as Texture2D;
            // Unload(false) releases the bundle but keeps the already loaded texture on the plane.
            asset.assetBundle.Unload(false);

        }
    }
}
