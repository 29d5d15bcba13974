/*
 * Resolves slash-separated name paths between a root Transform and one of its descendants, in both
 * directions. FindPath follows parent links up from the target to build a path, IsPath reduces
 * that result to yes or no, and FindPathComponent walks the same kind of path down from the root,
 * one child name per segment, before fetching a component.
 */
using UnityEngine;
using System.IO;

public class HierarchyPath {
    public static bool IsPath(Transform rootTran, Transform targetTran)
    {
        string path = FindPath(rootTran, targetTran);
        if (string.IsNullOrEmpty(path))
        {//path가 없으면
            return false;
        }

        return true;
    }

    public static string FindPath(Transform rootTran, Transform targetTran)
    {
        if (rootTran == null || targetTran == null)
        {
            Debug.Log("정보가 부족합니다.");
            return string.Empty;
        }

        // The root's own name is never part of the result: for a chain R/A/B with root R and
        // target B the path is "A/B". When root and target are the same, only the target's name is
        // returned.
        string path = targetTran.name;
        if (rootTran == targetTran)
        {
            return path;
        }

        Transform parentTran = targetTran.parent;
        while (parentTran != null && parentTran != rootTran)
        {
            path = parentTran.name + "/" + path;
            parentTran = parentTran.parent;
        }

        // Reaching null means the walk passed the top of the hierarchy without meeting rootTran,
        // so the target is not under it.
        if (parentTran == null)
        {
            Debug.Log("경로가 연결되어있지 않습니다.");
            return string.Empty;
        }

        return path;
    }

    public static T FindPathComponent<T>(Transform rootTran, string path) where T : Component
    {
        if (rootTran == null)
        {
            return null;
        }

        if (string.IsNullOrEmpty(path))
        {
            return null;
        }

        // Empty segments, as from a leading or doubled slash, are looked up like any other name
        // and fail unless a child has an empty name.
        string[] pathArray = path.Split(new char[]{'/'});

        Transform targetTran = rootTran;

        for (int i = 0; i < pathArray.Length; i++)
        {
            Transform childTran = FindChildTran(targetTran, pathArray[i]);
            if (childTran == null)
            {
                return null;
            }

            targetTran = childTran;
        }

        return targetTran.GetComponent<T>();
    }

    private static Transform FindChildTran(Transform tran, string childName)
    {
        Transform resultTran = null;

        // All children are scanned even after a match so that duplicate names can be reported; the
        // first match in child order is the one returned.
        for (int i = 0; i < tran.childCount; i++)
        {
            Transform childTran = tran.GetChild(i);
            if (childTran.name == childName)
            {
                if (resultTran == null)
                {
                    resultTran = childTran;
                }
                else
                {
                    Debug.LogError(string.Format("[{0}]의 Child로 [{1}]가 여러개 있어서 첫번째 것을 적용하였습니다.", tran.name, childName));
                }
            }
        }

        return resultTran;
    }
}
