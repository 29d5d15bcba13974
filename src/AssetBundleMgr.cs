using UnityEngine;
using System.Collections.Generic;

// The game's art, sound and prefab bundles (data/<name>.assetbundle), opened once and kept until unloaded.
public static class AssetBundleMgr
{
    const string DATA_DIR = "data";

    // Where the bundles come from: NONE = built into the game (nothing to patch), PATCH = kept up to date by the patch server.
    public enum eBundleType
    {
        NONE,
        PATCH,
    }

    public static eBundleType BundleType = eBundleType.PATCH;

    static Dictionary<string, AssetBundle> m_bundles = new Dictionary<string, AssetBundle>();

    // A resource named as its bundle's last path part ("CA/CA-001" holds "CA-001").
    public static Object LoadResource(string bundleName)
    {
        return LoadResource(bundleName, bundleName.Substring(bundleName.LastIndexOf('/') + 1));
    }

    public static Object LoadResource(string bundleName, string resourceName)
    {
        AssetBundle bundle = GetAssetBundle(bundleName);
        if (bundle == null)
        {
            Debug.LogError("Not have asset " + bundleName);
            return null;
        }
        return bundle.Load(resourceName);
    }

    public static void UnLoadAssetBundle(string bundleName)
    {
        AssetBundle bundle;
        if (m_bundles.TryGetValue(bundleName, out bundle))
        {
            bundle.Unload(false);
            m_bundles.Remove(bundleName);
        }
    }

    static AssetBundle GetAssetBundle(string bundleName)
    {
        AssetBundle bundle;
        if (!m_bundles.TryGetValue(bundleName, out bundle))
        {
            using (WWW asset = new WWW(Myutility.GetApplicationDataFileWWWPath(DATA_DIR, bundleName + ".assetbundle")))
            {
                bundle = asset.assetBundle;
            }
            if (bundle != null)
            {
                m_bundles.Add(bundleName, bundle);
            }
        }
        return bundle;
    }
}
