using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;

// Data code packing: code = mainCodeIndex * 100000 + subCode * 10 (the last digit stays 0, so the
// next row of a table is code + NextSubCode()). HA001 = 11200010, OK9999 = 23499990.
// String form: two capital letters for the main code index, base 16 from 'A'
// (index = (first - 'A') * 16 + (second - 'A'): "AA" = 0, "CA" = 32, "HA" = 112, "OK" = 234),
// then the sub code in at least 3 digits: "HA003".
//
// Binary layout of ReadAttribute / ReadAttribute_Exel / WriteAttribute (little-endian, as
// BinaryReader and BinaryWriter do it): byte 1 byte, short Int16, int Int32, uint UInt32,
// long Int64, string = Int32 byte length then that many UTF-8 bytes (no terminator).
public static class Myutility
{
    public enum TIMELIST
    {
        INITLOAD,
        CATCH,
        CASTING,
    }

    private const int MAINCODE_UNIT = 100000;
    private const int SUBCODE_UNIT = 10;
    private const int MAINCODE_LETTER_BASE = 16;

    private static Dictionary<TIMELIST, float> m_startTimes = new Dictionary<TIMELIST, float>();
    private static List<int> m_accIDs = new List<int>();

    #region Code
    public static int ConvertCodeToInt(int mainCodeIndex, int subCode)
    {
        return mainCodeIndex * MAINCODE_UNIT + subCode * SUBCODE_UNIT;
    }

    // The main code given by its two letters: ConvertCodeToInt('H', 'A', 3) = "HA003".
    public static int ConvertCodeToInt(char first, char second, int subCode)
    {
        return ConvertCodeToInt((char.ToUpperInvariant(first) - 'A') * MAINCODE_LETTER_BASE + (char.ToUpperInvariant(second) - 'A'), subCode);
    }

    public static int GetMainCodeIndexByCode(int code)
    {
        return code / MAINCODE_UNIT;
    }

    public static int GetSubCodeIndexByCode(int code)
    {
        return (code % MAINCODE_UNIT) / SUBCODE_UNIT;
    }

    // The gap between the codes of two rows that follow each other in a table.
    public static int NextSubCode()
    {
        return SUBCODE_UNIT;
    }

    public static string ConvertDataMaincodeIndexToMainCodeChar(int mainCodeIndex)
    {
        char first = (char)('A' + mainCodeIndex / MAINCODE_LETTER_BASE);
        char second = (char)('A' + mainCodeIndex % MAINCODE_LETTER_BASE);
        return string.Format("{0}{1}", first, second);
    }

    public static string ConvetIntCodeToStrCode(int code)
    {
        return string.Format("{0}{1}", ConvertDataMaincodeIndexToMainCodeChar(GetMainCodeIndexByCode(code)), GetSubCodeIndexByCode(code).ToString("D3"));
    }

    // "HA003" -> ConvertCodeToInt(112, 3). Answers 0 (no data) for a string that is not a code.
    public static int ConvertStrCodeToIntCode(string strCode)
    {
        if (string.IsNullOrEmpty(strCode))
            return 0;

        int mainCodeIndex = 0;
        int lastLetter = 0;
        int digitPos = 0;
        for (; digitPos < strCode.Length; digitPos++)
        {
            char ch = char.ToUpperInvariant(strCode[digitPos]);
            if (ch < 'A' || ch > 'Z')
                break;
            lastLetter = ch - 'A';
            mainCodeIndex = mainCodeIndex * MAINCODE_LETTER_BASE + lastLetter;
        }

        int subCode;
        if (digitPos == 0 || digitPos > 2 || lastLetter >= MAINCODE_LETTER_BASE
            || !int.TryParse(strCode.Substring(digitPos), out subCode) || subCode < 0 || subCode >= MAINCODE_UNIT / SUBCODE_UNIT)
        {
            Debug.LogError(string.Format("ConvertStrCodeToIntCode: not a code \"{0}\"", strCode));
            return 0;
        }
        return ConvertCodeToInt(mainCodeIndex, subCode);
    }

    // Asset bundle name of a resource group: GetResourceName("CA", 1) = "CA-001".
    public static string GetResourceName(string mainCode, int first)
    {
        return string.Format("{0}-{1}", mainCode, first.ToString("D3"));
    }

    // A resource inside its group: GetResourceName("CA", 1, 2) = "CA-001-002"; GetResourceName("CC", 1, 0, 1) = "CC-001-000-001".
    public static string GetResourceName(string mainCode, int first, int second)
    {
        return string.Format("{0}-{1}", GetResourceName(mainCode, first), second.ToString("D3"));
    }

    public static string GetResourceName(string mainCode, int first, int second, int third)
    {
        return string.Format("{0}-{1}", GetResourceName(mainCode, first, second), third.ToString("D3"));
    }

    // The row of a reference table (main code refMainCode) that belongs to code: same sub code.
    public static int ConvertRefCode(int refMainCode, int code)
    {
        return ConvertCodeToInt(refMainCode, GetSubCodeIndexByCode(code));
    }
    #endregion

    #region Binary attribute
    public static void ReadAttribute(out byte value, ref BinaryReader br)
    {
        value = br.ReadByte();
    }

    public static void ReadAttribute(out short value, ref BinaryReader br)
    {
        value = br.ReadInt16();
    }

    public static void ReadAttribute(out int value, ref BinaryReader br)
    {
        value = br.ReadInt32();
    }

    public static void ReadAttribute(out uint value, ref BinaryReader br)
    {
        value = br.ReadUInt32();
    }

    public static void ReadAttribute(out long value, ref BinaryReader br)
    {
        value = br.ReadInt64();
    }

    public static void ReadAttribute(out string value, ref BinaryReader br)
    {
        int length = br.ReadInt32();
        byte[] bytes = br.ReadBytes(length);
        if (bytes.Length != length)
            throw new EndOfStreamException(string.Format("string of {0} bytes, {1} left", length, bytes.Length));
        value = Encoding.UTF8.GetString(bytes);
    }

    // The string cells of the data tables (exported from Excel): the same layout as ReadAttribute.
    public static void ReadAttribute_Exel(out string value, ref BinaryReader br)
    {
        ReadAttribute(out value, ref br);
    }

    public static void WriteAttribute(byte value, ref BinaryWriter bw)
    {
        bw.Write(value);
    }

    public static void WriteAttribute(int value, ref BinaryWriter bw)
    {
        bw.Write(value);
    }

    public static void WriteAttribute(long value, ref BinaryWriter bw)
    {
        bw.Write(value);
    }

    public static void WriteAttribute(string value, ref BinaryWriter bw)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(value == null ? string.Empty : value);
        bw.Write(bytes.Length);
        bw.Write(bytes);
    }
    #endregion

    #region GameObject
    // The child at path ("A/B") under root; root itself for an empty path; null when it is missing.
    public static GameObject FindChildrenByPath(this GameObject root, string path)
    {
        if (root == null)
            return null;
        if (string.IsNullOrEmpty(path))
            return root;

        Transform child = root.transform.Find(path);
        if (child == null)
            return null;

        return child.gameObject;
    }

    // Component T on the child at path; null when the child or component is missing.
    public static T FindChildrenByPath<T>(this GameObject root, string path) where T : Component
    {
        GameObject child = FindChildrenByPath(root, path);
        if (child == null)
            return null;

        return child.GetComponent<T>();
    }

    public static void SafeActive(GameObject obj, bool active)
    {
        if (obj != null && obj.activeSelf != active)
            obj.SetActive(active);
    }

    public static void SafeActive(Component component, bool active)
    {
        if (component != null)
            SafeActive(component.gameObject, active);
    }

    // Shows or hides the object's parent (the holder of a button in a grid).
    public static void SetActiveParent(GameObject obj, bool active)
    {
        if (obj != null && obj.transform.parent != null)
            SafeActive(obj.transform.parent.gameObject, active);
    }

    // The same, and with isAllParent every parent up to the first that is already so (a reward's holders, not the screen it sits on).
    public static void SetActiveParent(GameObject obj, bool active, bool isAllParent)
    {
        for (Transform parent = obj == null ? null : obj.transform.parent; parent != null && parent.gameObject.activeSelf != active; parent = isAllParent ? parent.parent : null)
            SafeActive(parent.gameObject, active);
    }

    // Puts child under parent; with isReset it sits at the parent's origin, unturned and unscaled.
    public static void SetTransformByParent(Transform child, Transform parent, bool isReset = true)
    {
        child.parent = parent;
        if (!isReset)
            return;

        child.localPosition = Vector3.zero;
        child.localRotation = Quaternion.identity;
        child.localScale = Vector3.one;
    }

    // Puts target where source stands in the world (position and rotation), keeping target's parent.
    public static void SetTransformByWorldTransform(Transform target, Transform source)
    {
        target.position = source.position;
        target.rotation = source.rotation;
    }

    public static void SetLayerRecursively(GameObject obj, int layer)
    {
        if (obj == null)
            return;
        obj.layer = layer;
        foreach (Transform child in obj.transform)
            SetLayerRecursively(child.gameObject, layer);
    }

    // The first component T on a descendant of root named name (root included); null when there is none.
    public static T FindOnlyChild<T>(GameObject root, string name) where T : Component
    {
        foreach (T component in root.GetComponentsInChildren<T>(true))
        {
            if (component.gameObject.name == name)
                return component;
        }
        return null;
    }

    public static T FindOnlyChild<T>(Transform root, string name) where T : Component
    {
        return FindOnlyChild<T>(root.gameObject, name);
    }

    // A point of a source area (centre sourceOffset, size sourceSize) to the same place of a dest area (centre destPos, size destSize).
    public static Vector2 ConvertSourcePositionToDestPosition(Vector2 sourcePos, Vector2 sourceOffset, Vector2 sourceSize, Vector2 destPos, Vector2 destSize)
    {
        return new Vector2(destPos.x + (sourcePos.x - sourceOffset.x) / sourceSize.x * destSize.x,
            destPos.y + (sourcePos.y - sourceOffset.y) / sourceSize.y * destSize.y);
    }

    public static T SafeAddComponent<T>(GameObject obj) where T : Component
    {
        T component = obj.GetComponent<T>();
        if (component == null)
            component = obj.AddComponent<T>();
        return component;
    }

    public static T SafeAddComponentByPath<T>(GameObject root, string path) where T : Component
    {
        GameObject child = FindChildrenByPath(root, path);
        if (child == null)
            return null;

        return SafeAddComponent<T>(child);
    }
    #endregion

    #region ID
    public static T FindID<T>(List<T> list, long id) where T : IF_GetID
    {
        return list.Find(x => x != null && x.ID == id);
    }

    public static void RemoveID<T>(List<T> list, long id) where T : IF_GetID
    {
        list.RemoveAll(x => x != null && x.ID == id);
    }

    // The ID just above the highest in the list: 200, 300, 400 give 401.
    public static long GetNextID<T>(List<T> list) where T : IF_GetID
    {
        long last = 0;
        foreach (T item in list)
        {
            if (item != null && item.ID > last)
                last = item.ID;
        }
        return last + 1;
    }
    #endregion

    #region AccID
    // Gathers the account ids that a list of users shows (between PushStart and PushEnd), each once,
    // so that their profile images are asked for together.
    public static void AccID_PushStart()
    {
        m_accIDs.Clear();
    }

    public static void AccID_Push(int accID)
    {
        if (!m_accIDs.Contains(accID))
            m_accIDs.Add(accID);
    }

    public static List<int> AccID_PushEnd()
    {
        List<int> accIDs = new List<int>(m_accIDs);
        m_accIDs.Clear();
        return accIDs;
    }

    // The GF platform's answer to a picture request: "gfID,url" entries joined by '@', as the ids were sent.
    public static Dictionary<string, string> GF_ProfileURLParser(string urlData)
    {
        Dictionary<string, string> urlDic = new Dictionary<string, string>();
        if (string.IsNullOrEmpty(urlData))
            return urlDic;

        foreach (string entry in urlData.Split('@'))
        {
            int comma = entry.IndexOf(',');
            if (comma > 0)
                urlDic[entry.Substring(0, comma)] = entry.Substring(comma + 1);
        }
        return urlDic;
    }
    #endregion

    #region Random
    public static void IndexShuffle(ref List<int> indexList)
    {
        for (int i = indexList.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            int temp = indexList[i];
            indexList[i] = indexList[j];
            indexList[j] = temp;
        }
    }

    public static void IndexShuffle(ref int[] indexArray)
    {
        for (int i = indexArray.Length - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            int temp = indexArray[i];
            indexArray[i] = indexArray[j];
            indexArray[j] = temp;
        }
    }

    // The value rounded up / cut down to three decimal places.
    public static float FloatCellingby3Point(float value)
    {
        return Mathf.Ceil(value * 1000f) / 1000f;
    }

    public static float FloatTruncastby3Point(float value)
    {
        return (float)System.Math.Truncate(value * 1000f) / 1000f;
    }

    // A table's per-mille value as a ratio: 1000 = 1.0.
    public static float ConvertToFloat(int value)
    {
        return value * 0.001f;
    }

    // Index picked at random, each weighted by its probability; 0 when all weights are 0.
    public static int GetSelect(int[] probs)
    {
        int total = 0;
        for (int i = 0; i < probs.Length; i++)
        {
            if (probs[i] > 0)
                total += probs[i];
        }
        if (total <= 0)
            return 0;

        int pick = Random.Range(0, total);
        for (int i = 0; i < probs.Length; i++)
        {
            if (probs[i] <= 0)
                continue;
            if (pick < probs[i])
                return i;
            pick -= probs[i];
        }
        return probs.Length - 1;
    }
    #endregion

    #region Path
    public static string GetApplicationDataFileWWWPath(string dir, string fileName)
    {
        return string.Format("file://{0}/{1}/{2}", Application.dataPath, dir, fileName);
    }

    // iOS keeps the file out of iCloud backup with this flag; no other platform has it.
    public static void SetNobackupDeviceFlag(string path)
    {
    }
    #endregion

    #region Log
    public static void Log(string message)
    {
        Debug.Log(message);
    }

    public static void LogError(string message)
    {
        Debug.LogError(message);
    }

    public static void NetLog(string message)
    {
        Debug.Log("[NET] " + message);
    }

    public static void SetStartTime(TIMELIST type)
    {
        m_startTimes[type] = Time.realtimeSinceStartup;
    }

    // Logs how long it took since SetStartTime of the same type.
    public static void SetEndTime(TIMELIST type)
    {
        float start;
        if (m_startTimes.TryGetValue(type, out start))
        {
            Log(string.Format("[TIME] {0} : {1:0.000}s", type, Time.realtimeSinceStartup - start));
            m_startTimes.Remove(type);
        }
    }
    #endregion
}
