/*
 * Loads tabular game data and note data from asset bundles into memory and serves lookups by
 * integer code. LoadAllData starts a coroutine that runs, in order, the common data bundle, the
 * localized text bundle and the note bundle, then sets IsLoad. Table bundles use a two-level
 * index: DataIndex lists index files, each index file pairs a main-code index with a table file,
 * and each table is parsed row by row into BaseData stored in datas. The parse scratch lists exist
 * only between InitLoadAttribute and ReleaseLoadAttribute.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using System;

public class LoadAllDataScript : MonoBehaviour 
{
    public const string NOTEDATA = "notedata_new.assetbundle";

    /// <summary>
    /// Initial capacities for the scratch lists and the per-table dictionary, not limits; the
    /// collections grow past them.
    /// </summary>
    private const int MAXATTRIBUTE = 200;
    private const int MAXDATA = 500;

    public string COMMONDATA;

    private string dataDir = "data";

    /// <summary>
    /// Set only after all three loads in LoadData have finished.
    /// </summary>
    private bool isLoad;
    
    /// <summary>
    /// Outer key is the main-code index a table was registered under, inner key the row's full code
    /// (its first int column).
    /// </summary>
    private Dictionary<int, Dictionary<int,BaseData>> datas = new Dictionary<int, Dictionary<int, BaseData>>();

    private Dictionary<int, NoteSection> m_ListNoteSection;
    private NotePostion[] m_swingNotePosition;
    private NoteSection[] m_swingNoteList;

    /// <summary>
    /// Readers for one table's columns, in column order; rebuilt for each table file.
    /// </summary>
    private List<LoadFunc> loadfunc = new List<LoadFunc>(20);
    /// <summary>
    /// Scratch lists for the row being parsed; each value goes to the list of its type, so
    /// positions count columns of that type only.
    /// </summary>
    private List<byte> m_byteList;
    private List<short> m_shortList;
    private List<int> m_intList;
    private List<uint> m_uintList;
    private List<string> m_stringList;
    /// <summary>
    /// Rows of the table being parsed, keyed by code; copied into datas when the table ends.
    /// </summary>
    private Dictionary<int, BaseData> m_datas;

    /// <summary>
    /// Reused holders for the last lookup result of GetClampValue and GetConstValue.
    /// </summary>
    private ClampData clampTempData;
    private ConstValueData constValueTempData;

    private class VersionInfo
    {
        public int version;
        public string versionPath;
    }

    public bool IsLoad
    {
        get { return isLoad; }
    }
    public Dictionary<int, NoteSection> ListNoteSection
    {
        get { return m_ListNoteSection; }
    }
    public NotePostion[] SwingNotePosition
    {
        get { return m_swingNotePosition; }
    }
    public NoteSection[] SwingNoteList
    {
        get { return m_swingNoteList; }
    }
    public void Init()
    {
        isLoad = false;
    }
    /// <summary>
    /// Adds a hand-built table under main-code index 98 with ten rows, each holding two int
    /// attributes: the code from ConvertCodeToInt(98, n) for n 1 to 10 and a second number (0,
    /// 2400, ... 51600). Needs the scratch lists from InitLoadAttribute, and Dictionary.Add throws
    /// if 98 is already in datas.
    /// </summary>
    private void CustomDataSet()
    {
        Dictionary<int, BaseData> datas = new Dictionary<int, BaseData>();

        #region  StepData
        m_intList.Clear(); m_byteList.Clear(); m_uintList.Clear(); m_shortList.Clear(); m_stringList.Clear();
        m_intList.Add(Myutility.ConvertCodeToInt(98, 1));
        m_intList.Add(0);
        // BaseData copies the lists, so clearing them for the next row leaves this row intact.
        datas.Add(m_intList[0], new BaseData(m_byteList, m_shortList, m_intList, m_uintList, m_stringList));

        m_intList.Clear(); m_byteList.Clear(); m_uintList.Clear(); m_shortList.Clear(); m_stringList.Clear();
        m_intList.Add(Myutility.ConvertCodeToInt(98, 2));
        m_intList.Add(2400);
        datas.Add(m_intList[0], new BaseData(m_byteList, m_shortList, m_intList, m_uintList, m_stringList));

        m_intList.Clear(); m_byteList.Clear(); m_uintList.Clear(); m_shortList.Clear(); m_stringList.Clear();
        m_intList.Add(Myutility.ConvertCodeToInt(98, 3));
        m_intList.Add(6600);
        datas.Add(m_intList[0], new BaseData(m_byteList, m_shortList, m_intList, m_uintList, m_stringList));

        m_intList.Clear(); m_byteList.Clear(); m_uintList.Clear(); m_shortList.Clear(); m_stringList.Clear();
        m_intList.Add(Myutility.ConvertCodeToInt(98, 4));
        m_intList.Add(10800);
        datas.Add(m_intList[0], new BaseData(m_byteList, m_shortList, m_intList, m_uintList, m_stringList));

        m_intList.Clear(); m_byteList.Clear(); m_uintList.Clear(); m_shortList.Clear(); m_stringList.Clear();
        m_intList.Add(Myutility.ConvertCodeToInt(98, 5));
        m_intList.Add(15600);
        datas.Add(m_intList[0], new BaseData(m_byteList, m_shortList, m_intList, m_uintList, m_stringList));

        m_intList.Clear(); m_byteList.Clear(); m_uintList.Clear(); m_shortList.Clear(); m_stringList.Clear();
        m_intList.Add(Myutility.ConvertCodeToInt(98, 6));
        m_intList.Add(20100);
        datas.Add(m_intList[0], new BaseData(m_byteList, m_shortList, m_intList, m_uintList, m_stringList));

        m_intList.Clear(); m_byteList.Clear(); m_uintList.Clear(); m_shortList.Clear(); m_stringList.Clear();
        m_intList.Add(Myutility.ConvertCodeToInt(98, 7));
        m_intList.Add(24300);
        datas.Add(m_intList[0], new BaseData(m_byteList, m_shortList, m_intList, m_uintList, m_stringList));

        m_intList.Clear(); m_byteList.Clear(); m_uintList.Clear(); m_shortList.Clear(); m_stringList.Clear();
        m_intList.Add(Myutility.ConvertCodeToInt(98, 8));
        m_intList.Add(35100);
        datas.Add(m_intList[0], new BaseData(m_byteList, m_shortList, m_intList, m_uintList, m_stringList));

        m_intList.Clear(); m_byteList.Clear(); m_uintList.Clear(); m_shortList.Clear(); m_stringList.Clear();
        m_intList.Add(Myutility.ConvertCodeToInt(98, 9));
        m_intList.Add(41400);
        datas.Add(m_intList[0], new BaseData(m_byteList, m_shortList, m_intList, m_uintList, m_stringList));

        m_intList.Clear(); m_byteList.Clear(); m_uintList.Clear(); m_shortList.Clear(); m_stringList.Clear();
        m_intList.Add(Myutility.ConvertCodeToInt(98, 10));
        m_intList.Add(51600);
        datas.Add(m_intList[0], new BaseData(m_byteList, m_shortList, m_intList, m_uintList, m_stringList));

        this.datas.Add(98, datas);
        #endregion

        m_intList.Clear(); m_byteList.Clear(); m_uintList.Clear(); m_shortList.Clear(); m_stringList.Clear();
        datas = null;
    }
    public void LoadAllData()
    {
        StartCoroutine(LoadData());
    }

    /// <summary>
    /// Builds the bundle name from the enum name: a value named X gives TEXT_X.assetbundle.
    /// </summary>
    public static string GetLocalizeAssetName(SYSMgr_Localize.eLanguage lang)
    {
        return "TEXT_"+lang.ToString()+".assetbundle";
    }

    public void LoadTextData(string assetName)
    {
        StartCoroutine(LoadTextDataRoutine(assetName));
    }
    /// <summary>
    /// The guard only stops runs started after a run has finished, since isLoad stays false while
    /// loading. Text loads after game data, so a text table under an already used main-code index
    /// replaces the earlier table.
    /// </summary>
    private IEnumerator LoadData()
    {
        if (isLoad)
            yield break;

        yield return StartCoroutine(LoadGameData());
        yield return StartCoroutine(LoadTextDataRoutine(GetLocalizeAssetName(SYSMgr_Localize.Instance.languageType)));
        yield return StartCoroutine(LoadNoteData());
        isLoad = true;
    }
    private IEnumerator LoadGameData()
    {
        using (WWW asset = new WWW(GetLocalUrl(COMMONDATA)))
        {
            yield return asset;
            AssetBundle bundle = asset.assetBundle;

            if (!bundle)
            {
                Debug.LogError("Not have asset");
            }
            // The scratch lists must exist while LoadIndexFile runs because every table row is
            // parsed into them; they are released right after.
            InitLoadAttribute();
            LoadIndexFile(bundle, "DataIndex");
            ReleaseLoadAttribute();
            // Unload(true) also destroys assets loaded from the bundle; parsed values survive
            // because BaseData keeps its own arrays.
            bundle.Unload(true);
        }
    }
    private IEnumerator LoadTextDataRoutine(string assetName)
    {
        using (WWW asset = new WWW(GetLocalUrl(assetName)))
        {
            yield return asset;
            AssetBundle bundle = asset.assetBundle;

            if (!bundle)
            {
                Debug.LogError("Not have asset");
            }
            InitLoadAttribute();
            LoadIndexFile(bundle, "DataIndex");
            ReleaseLoadAttribute();
            bundle.Unload(true);
        }
    }
    private IEnumerator LoadNoteData()
    {
        using (WWW asset = new WWW(GetLocalUrl(NOTEDATA)))
        {
            yield return asset;
            AssetBundle bundle = asset.assetBundle;
            // Unload(false) frees the bundle while keeping already loaded assets alive.
            LoadIndexNoteSet(bundle);
            bundle.Unload(false);
        }
    }
    private string GetLocalUrl(string fileName)
    {
        return Myutility.GetApplicationDataFileWWWPath(dataDir, fileName);
    }
    private void InitLoadAttribute()
    {
        m_byteList = new List<byte>(MAXATTRIBUTE);
        m_shortList = new List<short>(MAXATTRIBUTE);
        m_intList = new List<int>(MAXATTRIBUTE);
        m_uintList = new List<uint>(MAXATTRIBUTE);
        m_stringList = new List<string>(MAXATTRIBUTE);
        m_datas = new Dictionary<int, BaseData>(MAXDATA);
    }
    /// <summary>
    /// Nulls the scratch lists, so parsing a table without a fresh InitLoadAttribute throws
    /// NullReferenceException.
    /// </summary>
    private void ReleaseLoadAttribute()
    {
        m_byteList.Clear(); m_byteList = null;
        m_shortList.Clear(); m_shortList = null;
        m_intList.Clear(); m_intList = null;
        m_uintList.Clear(); m_uintList = null;
        m_stringList.Clear(); m_stringList = null;
        m_datas.Clear(); m_datas = null;
    }

    /// <summary>
    /// Reads an int count followed by that many file names and parses each named index file. Names
    /// lose everything from the first dot, e.g. items.bytes becomes items, to match the bundle
    /// entry. A bundle without the entry is skipped with no log.
    /// </summary>
    private void LoadIndexFile(AssetBundle p_bunddle, string p_fileName)
    {
        if (!p_bunddle.Contains(p_fileName))
            return;

        TextAsset ta = p_bunddle.Load(p_fileName, typeof(TextAsset)) as TextAsset;
        Stream stream = new MemoryStream(ta.bytes);
        BinaryReader br = new BinaryReader(stream);
        
        int fileCount;
        Myutility.ReadAttribute(out fileCount, ref br);

        for (int i = 0; i < fileCount; i++)
        {
            string fileName;
            Myutility.ReadAttribute(out fileName, ref br);
            LoadBaseDataIndexFile(p_bunddle, fileName.Split(new char[] { '.' })[0]);
        }
        
        br.Close();
        stream.Close();

        ta = null;
    }

    /// <summary>
    /// Each entry holds a main-code index followed by a table file name; that index becomes the
    /// outer key for all rows of the table.
    /// </summary>
    private void LoadBaseDataIndexFile(AssetBundle p_bunddle, string p_fileName)
    {
        if (!p_bunddle.Contains(p_fileName))
            return;

        TextAsset ta = p_bunddle.Load(p_fileName, typeof(TextAsset)) as TextAsset;
        Stream stream = new MemoryStream(ta.bytes);
        BinaryReader br = new BinaryReader(stream);

        int fileCount;
        int mainCodeIndex;
        Myutility.ReadAttribute(out fileCount, ref br);
        for (int i = 0; i < fileCount; i++)
        {
            Myutility.ReadAttribute(out mainCodeIndex, ref br);
            string fileName;
            Myutility.ReadAttribute(out fileName, ref br);
            LoadBaseData<BaseData>(p_bunddle, fileName.Split(new char[] { '.' })[0], mainCodeIndex);
        }
        br.Close();
        stream.Close();

        ta = null;
    }
    
    /// <summary>
    /// File layout: a leading int, an attribute count, one type letter per attribute, then rows
    /// until the stream ends, each row holding one value per attribute in that order.
    /// </summary>
    private void LoadBaseData<T>(AssetBundle p_bunddle, string p_fileName, int p_MaincodeIndex) where T : IF_InitData, new()
    {
        if (!p_bunddle.Contains(p_fileName))
            return;

        // Clears leftovers so this table's readers and rows start empty.
        if (loadfunc.Count != 0)    loadfunc.Clear();
        if (m_datas.Count != 0) m_datas.Clear();

        TextAsset ta = p_bunddle.Load(p_fileName, typeof(TextAsset)) as TextAsset;
        Stream stream = new MemoryStream(ta.bytes);
        BinaryReader br = new BinaryReader(stream);

        int fileCount;
        Myutility.ReadAttribute(out fileCount, ref br);
        int attributeCount;
        Myutility.ReadAttribute(out attributeCount, ref br);
        for (int i = 0; i < attributeCount; i++)
        {
            byte attributeType;
            Myutility.ReadAttribute(out attributeType, ref br);

            // Letters map to readers: b byte, w 16-bit, c and i 32-bit int, u 32-bit uint, s
            // string. A letter not listed adds no reader.
            switch ((char)attributeType)
            {
                case 'b':
                    loadfunc.Add(new LoadFunc(LoadByte));
                    break;
                case 'w':
                    loadfunc.Add(new LoadFunc(LoadInt16));
                    break;
                case 'c':
                case 'i':
                    loadfunc.Add(new LoadFunc(LoadInt32));
                    break;
                case 'u':
                    loadfunc.Add(new LoadFunc(LoadUInt32));
                    break;
                case 's':
                    loadfunc.Add(new LoadFunc(LoadString));
                    break;
            }
        }
        while (br.BaseStream.Position < br.BaseStream.Length)   // PeekChar throws on a code whose bytes read as a 4-byte UTF-8 start (PK1016)
        {
            m_byteList.Clear();
            m_shortList.Clear();
            m_intList.Clear();
            m_uintList.Clear();
            m_stringList.Clear();

            // Calls the readers in column order; a failing reader is logged with the main-code
            // index, the rows kept so far and the attribute position, and reading goes on with the
            // next attribute.
            for (int i = 0; i < attributeCount; i++)
            {
                try
                {
                    loadfunc[i](ref br);
                }
                catch (ArgumentOutOfRangeException)
                {
                    Debug.LogError(string.Format("매인코드:{0} 번호:{1} 속성순서:{2}",p_MaincodeIndex,m_datas.Count,i.ToString()));
                }
                catch(ArgumentException)
                {
                    Debug.LogError(string.Format("매인코드:{0} 번호:{1} 속성순서:{2}", p_MaincodeIndex, m_datas.Count, i.ToString()));
                }
                
            }
            // Built before the checks because InitListData copies the lists; rows skipped below
            // are simply dropped.
            BaseData temp = new BaseData();
            temp.InitListData(m_byteList, m_shortList, m_intList, m_uintList, m_stringList);
            // Rows whose first int (the code) is 0 are dropped, matching FindData, which treats
            // code 0 as no data. On a duplicate code the first row stays and later ones are only
            // logged.
            if (m_intList[0] == 0)
            {
                continue;
            }
            if (m_datas.ContainsKey(m_intList[0]))
            {
                Debug.LogWarning("Same code:" + Myutility.ConvetIntCodeToStrCode(m_intList[0]));
                continue;
            }
            m_datas.Add(m_intList[0], temp);
        }
        // A table registered again under the same main-code index replaces the earlier one
        // entirely, after a log.
        if (datas.ContainsKey(p_MaincodeIndex))
        {
            Myutility.Log(string.Format("이미 중복된 키코드 있음 {0}:{1}", p_fileName, Myutility.ConvertDataMaincodeIndexToMainCodeChar(p_MaincodeIndex)));
            datas.Remove(p_MaincodeIndex);
        }
        // Copied because m_datas is cleared and reused for the next table.
        datas.Add(p_MaincodeIndex, new Dictionary<int, BaseData>(m_datas));
        Debug.Log(string.Format("Load Code:{0}",p_MaincodeIndex));
        m_datas.Clear();

        loadfunc.Clear();
        br.Close();
        stream.Close();

        ta = null;
    }

    private void LoadByte(ref BinaryReader br)
    {
        byte temp;
        Myutility.ReadAttribute(out temp, ref br);
        m_shortList.Add((short)temp);
    }
    private void LoadInt16(ref BinaryReader br)
    {
        short temp;
        Myutility.ReadAttribute(out temp, ref br);
        m_shortList.Add(temp);
    }
    private void LoadInt32(ref BinaryReader br)
    {
        int temp;
        Myutility.ReadAttribute(out temp, ref br);
        m_intList.Add(temp);
    }
    private void LoadUInt32(ref BinaryReader br)
    {
        uint temp;
        Myutility.ReadAttribute(out temp, ref br);
        m_uintList.Add(temp);
    }
    private void LoadString(ref BinaryReader br)
    {
        string temp;
        Myutility.ReadAttribute_Exel(out temp, ref br);
        m_stringList.Add(temp);
    }
    private delegate void LoadFunc(ref BinaryReader br);

    /// <summary>
    /// Resolves a code in two steps: GetMainCodeIndexByCode picks the table, then the full code
    /// picks the row. Code 0 and an unknown table return default(T) quietly; an unknown row logs an
    /// error first. Each call creates a new T wrapping the stored BaseData.
    /// </summary>
    public T FindData<T>(int code) where T : IF_DataClassFunction<T>, new()
    {
        if (code == 0)
            return default(T);

        int maincodeIndex = Myutility.GetMainCodeIndexByCode(code);
        if (!datas.ContainsKey(maincodeIndex))
            return default(T);
        if (!datas[maincodeIndex].ContainsKey(code))
        {
            Debug.LogError(string.Format("NoData\nMainCode:{0}, SubCode:{1}", maincodeIndex, Myutility.ConvetIntCodeToStrCode(code)));
            return default(T);
        }
        T temp = new T();
        BaseData bd;
        try
        {
            bd = datas[maincodeIndex][code];
            if(bd== null)
            {
                Debug.LogError(string.Format("{2}\nMainCode:{0}, SubCode:{1}", maincodeIndex, Myutility.ConvetIntCodeToStrCode(code)));
            }
            temp.InitBaseData(bd);
        }
        catch (Exception e)
        {
            Debug.LogError(string.Format("{2}\nMainCode:{0}, SubCode:{1}", maincodeIndex, Myutility.ConvetIntCodeToStrCode(code), e.ToString()));
            return default(T);
        }
        return temp;
    }

    public int[] GetCodeArray(int mainCodeIndex)
    {
        return GetCodeList(mainCodeIndex).ToArray();
    }
    /// <summary>
    /// Throws KeyNotFoundException when no table is registered under the index. Returns codes in
    /// ascending order, e.g. keys {30, 10, 20} give [10, 20, 30].
    /// </summary>
    private List<int> GetCodeList(int maincCodeIndex)
    {
        List<int> result = new List<int>(datas[maincCodeIndex].Keys);
        result.Sort(
            delegate(int x, int y)
            {
                if (x < y)
                    return -1;
                if (x > y)
                    return 1;
                return 0;
            }
        );
        return result;
    }
    /// <summary>
    /// Walks backwards so RemoveAt never shifts entries not yet visited; a null predicate keeps
    /// every code. Each row is wrapped in a fresh T for the test, and the ascending order is kept.
    /// </summary>
    public int[] GetCodeArray<T>(int mainCodeIndex, Func<T, bool> isCompareFunction = null) where T : IF_DataClassFunction<T>, new()
    {
       List<int> list = GetCodeList(mainCodeIndex);
        for (int i = list.Count - 1; i >= 0; i--)
        {
            BaseData bd = datas[mainCodeIndex][list[i]];
            T temp = new T();
            temp.InitBaseData(bd);
            if(isCompareFunction != null)
            {
                if (!isCompareFunction(temp))
                    list.RemoveAt(i);
            }
        }

        return list.ToArray();
    }

    /// <summary>
    /// Looks up the ClampData row whose code is built from 47 and the given clamp code; without
    /// such a row the value passes through unchanged. Example: MIN 1, MAX 10, value 15 gives 10.
    /// </summary>
    public int GetClampValue(eCLAMPCODE code, int value)
    {
        clampTempData = this.FindData<ClampData>(Myutility.ConvertCodeToInt(47, (int)code));
        if (clampTempData == null)
            return value;

        int min = clampTempData.GetAttribute(ClampData.eInt.MIN);
        int max = clampTempData.GetAttribute(ClampData.eInt.MAX);

        return Mathf.Clamp(value, min, max);
    }
    /// <summary>
    /// Returns 0 when no ConstValueData row exists for the sub code, so a missing constant and a
    /// stored 0 look the same.
    /// </summary>
    public int GetConstValue(int subCode)
    {
        constValueTempData = this.FindData<ConstValueData>(Myutility.ConvertCodeToInt(46, subCode));
        if (constValueTempData == null)
            return 0;

        return constValueTempData.GetAttribute(ConstValueData.eInt.Value);
    }

    /// <summary>
    /// The note index holds an int count and that many file names. A name containing NotePosition
    /// loads the swing note positions; any other file is a note set, passed its position in the
    /// index, which counts NotePosition entries too. The section dictionary is recreated here,
    /// dropping earlier sections.
    /// </summary>
    private void LoadIndexNoteSet(AssetBundle bundle)
    {
        if (!bundle.Contains("Index"))
            return;

        TextAsset ta = bundle.Load("Index", typeof(TextAsset)) as TextAsset;
        Stream stream = new MemoryStream(ta.bytes);
        BinaryReader br = new BinaryReader(stream);

        int setCount = br.ReadInt32();

        m_ListNoteSection = new Dictionary<int, NoteSection>();

        for (int i = 0; i < setCount; i++)
        {
            string fileName;
            Myutility.ReadAttribute(out fileName, ref br);

            if (fileName.Contains("NotePosition"))
            {
                LoadNotePosition(bundle, fileName.Split(new char[] { '.' })[0]);
            }
            else
            {
                LoadNoteSet(bundle, fileName.Split(new char[] { '.' })[0], i);
            }
        }

        br.Close();
        stream.Close();
    }

    /// <summary>
    /// Reads an int count then that many positions, replacing any earlier array.
    /// </summary>
    private void LoadNotePosition(AssetBundle bundle, string fileName)
    {
        TextAsset ta = bundle.Load(fileName, typeof(TextAsset)) as TextAsset;
        Stream stream = new MemoryStream(ta.bytes);
        BinaryReader br = new BinaryReader(stream);

        int Count = br.ReadInt32();
        m_swingNotePosition = new NotePostion[Count];
        for (int i = 0; i < Count; i++)
        {
            NotePostion noteP = new NotePostion();
            noteP.LoadPosition(br);
            m_swingNotePosition[i] = noteP;
        }

        br.Close();
        stream.Close();
    }

    private void LoadNoteSet(AssetBundle bundle, string fileName , int index)
    {
        TextAsset ta = bundle.Load(fileName, typeof(TextAsset)) as TextAsset;
        Stream stream = new MemoryStream(ta.bytes);
        BinaryReader br = new BinaryReader(stream);

        int Count = br.ReadInt32();
        // The file at index position 6 fills the swing note list; every other file adds sections
        // to the shared dictionary keyed by section code, keeping the first on duplicates and
        // logging later ones as exceptions without throwing.
        if (index == 6)
        {
            m_swingNoteList = new NoteSection[Count];
            for (int i = 0; i < Count; i++)
            {
                NoteSection noteSection = new NoteSection();
                noteSection.Loadnote(br);
                m_swingNoteList[i] = noteSection;
            }
        }
        else
        {
            for (int i = 0; i < Count; i++)
            {
                NoteSection noteSection = new NoteSection();
                noteSection.Loadnote(br);
                int code = noteSection.mCode;
                if (m_ListNoteSection.ContainsKey(code))
                {
                    Debug.LogException(new ArgumentException(String.Format("same  Code Main Sub :{0} {1} {2}", code, Myutility.GetMainCodeIndexByCode(code), Myutility.GetSubCodeIndexByCode(code))));
                }
                else
                {
                    m_ListNoteSection.Add(code, noteSection);
                }
            }
        }

        br.Close();
        stream.Close();
    }
}
