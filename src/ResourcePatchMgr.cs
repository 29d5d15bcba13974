/*
 * Keeps the app's downloadable asset bundles under persistentDataPath/data in step with a patch
 * server. InitPatchInfo loads the local patch index, fetches PatchIndex.txt from the server, lets
 * PatchInfo compare the two, deletes entries marked DELETE and saves the merged index. The Add
 * methods then queue names that PatchInfo reports as new, with their sizes. The
 * IsDownLoadResources variants ask the player to confirm before DownloadResources fetches each
 * queued item in turn, unpacking zips or writing bundles to disk. InitPatchInfo must finish before
 * anything is queued, because queuing reads its PatchInfo and m_path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using System;
using PatchSystem;
public class ResourcePatchMgr : MonoBehaviour
{
    /// <summary>
    /// Local root for patched data, set to persistentDataPath + "/data" in InitPatchInfo. Every
    /// delete, save and unpack target is built from it, so it stays null until that coroutine has
    /// run.
    /// </summary>
    string m_path;
    /// <summary>
    /// Pairs a version number with a compare result. DELETE is explicitly 0, so a
    /// default-initialized value reads as DELETE.
    /// </summary>
    public struct ResourceCheckInfo
    {
        public enum eCheckState
        {
            DELETE = 0,
            NEW,
            EQUAL,
        }

        private int m_version;
        private eCheckState m_checkState;

        public int Version
        {
            get { return this.m_version; }
            set { this.m_version = value; }
        }

        public eCheckState CheckState
        {
            get { return this.m_checkState; }
            set { this.m_checkState = value; }
        }
    }

    /// <summary>
    /// Parsed form of an index.dat as written by DeComPressAsset: a run of (entry name, size) pairs
    /// that CheckFiles compares against files on disk.
    /// </summary>
    private class IndexInfo
    {
        private int m_fileCount;
        private List<string> m_files;
        private List<long> m_size;

        /// <summary>
        /// Reads pairs with Myutility.ReadAttribute, string first and then long, which is the order
        /// DeComPressAsset writes them in. An empty array yields zero entries.
        /// </summary>
        public IndexInfo(byte[] datas)
        {
            MemoryStream memStream = new MemoryStream(datas);
            BinaryReader br = new BinaryReader(memStream);

            m_files = new List<string>();
            m_size = new List<long>();


            while (br.PeekChar() != -1) //넘어온 데이타의 Index정보 이진 Index파일로 변환저장
            {
                string path;
                Myutility.ReadAttribute(out path, ref br);
                long size;
                Myutility.ReadAttribute(out size, ref br);

                m_files.Add(path);
                m_size.Add(size);
            }

            m_fileCount = m_files.Count;

            br.Close();
            memStream.Close();
        }

        public int FileCount
        {
            get
            {
                return m_fileCount;
            }
        }

        /// <summary>
        /// Returns true only when files has the same count as the index and every index entry is
        /// matched by a file with the same file name and on-disk length. Each match removes that
        /// entry, so one entry can't be matched twice. The lists are consumed by the call, while
        /// m_fileCount keeps the original count.
        /// </summary>
        public bool CheckFiles(string[] files)
        {
            int nCount = files.Length;
            if (m_fileCount != nCount)
                return false;

            foreach (string file in files)
            {
                for (int i = 0, imax = m_files.Count; i < imax; i++)
                {
                    // Only the file name part of the path is compared, so the folder the file sits
                    // in does not matter. FileInfo.Length throws if the file does not exist.
                    if (Path.GetFileName(file) == m_files[i] && new FileInfo(file).Length == m_size[i])
                    {
                        m_files.RemoveAt(i);
                        m_size.RemoveAt(i);
                        break;
                    }
                }
            }
            if (m_files.Count != 0)
            {//체크가 모두 끝나면 Count가 0
                return false;
            }

            return true;
        }
    }
    /// <summary>
    /// Base URL for PatchIndex.txt and for any file whose server version is newer than the one in
    /// the resources folder. It is set through PatchServer before InitPatchInfo.
    /// </summary>
    string m_patchServer;
    PatchInfo _patchInfo;

    /// <summary>
    /// When true, InitPatchInfo neither loads the local index nor starts the server fetch.
    /// </summary>
    bool m_usingLocalData;
    bool m_isActive;
    /// <summary>
    /// Set once the server index has been compared and cleanup saved, or at once when bundles are
    /// not used. InitPatchInfo polls it each frame.
    /// </summary>
    bool m_isPatchLoad;

    string m_pathInfoFileName = "PatchIndex.txt";

    GUIStyle myStyle;

    public string PatchServer
    {
        set
        {
            m_patchServer = value;
        }
    }

    /// <summary>
    /// Names repeat here (the top entry appears twice per gender). AddDownLoadResources drops the
    /// repeats through ExsitDownloadList.
    /// </summary>
    private readonly string[] AvataResource = new string[]
    {
        "female_characterbase",
        "female_face-001",
        "female_top-001",
        "female_pants-001",
        "female_top-001",
        "female_gloves-001",
        "female_shoes-001",
        "female_hair-001",
        "male_characterbase",
        "male_face-001",
        "male_top-001",
        "male_pants-001",
        "male_top-001",
        "male_gloves-001",
        "male_shoes-001",
        "male_hair-001",
    };

    private readonly string[] BssicData = new string[]
    {
        "data_common",
        "data_common_tw",
        "notedata_new",
    };

    private readonly string[] BasicResource = new string[]
    {
        "Icon",
        "Sound",
        "AI",
        "AJ",
        "EA",
        "CharacterElementDatabase",
        "RelicRodEffect"
    };

    private readonly string[] BasicRaceResource = new string[]
    {
        "DE-000",
        "DE-002",
        "CC-001",
        "HJ-001",
        "HK-001"
    };

    /// <summary>
    /// Queued as a single name through the params overload of AddDownLoadResources.
    /// </summary>
    private readonly string TREASURE_STAGE_BUNDLE_NAME = "TMStage";

    /// <summary>
    /// Static, so any screen can read the URL of the download in progress.
    /// DownLoadResourceWithFilePath overwrites it at the start of each attempt.
    /// </summary>
    private static string m_msg = string.Empty;

    public static string Msg
    {
        get { return m_msg; }
        set { m_msg = value; }
    }

    private double downLoadTotalSec = 0f;
    private double unCompressTotalSec = 0f;

    public void Init()
    {
    }

    /// <summary>
    /// Does nothing once the index is loaded. With bundle type NONE it marks the index loaded and
    /// downloads nothing. Otherwise it starts DownLoadPatchInfoAndCompare as a separate coroutine
    /// and waits frame by frame for it to set m_isPatchLoad. If the server request fails, that flag
    /// stays false, the error popup is shown, and this coroutine keeps waiting.
    /// </summary>
    public IEnumerator InitPatchInfo()
    {


        if (!m_isPatchLoad)
        {
            if (AssetBundleMgr.BundleType == AssetBundleMgr.eBundleType.NONE)
            {
                m_isPatchLoad = true;
                yield break;
            }

            m_path = Application.persistentDataPath + "/data";
            if (_patchInfo == null)
            {
                _patchInfo = new PatchInfo();
            }

            if (!m_usingLocalData)
            {
                // The local index is loaded first so the server index can be compared against it.
                _patchInfo.LoadLocalPatchInfo(m_path, m_pathInfoFileName);
                StartCoroutine(DownLoadPatchInfoAndCompare());
            }

            while (!m_isPatchLoad)
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// Example: middlePath "data" and filePath "Icon" give persistentDataPath/data/Icon.
    /// </summary>
    public static string GetFilePatchPath(string middlePath, string filePath)
    {
        return string.Format("{0}/{1}/{2}", Application.persistentDataPath, middlePath, filePath);
    }

    /// <summary>
    /// _downLoadFileList and _downFileSizeList are parallel, so the size at index i belongs to the
    /// name at index i. _totalFIleSize is their running sum, which the confirm popup shows.
    /// </summary>
    private long _totalFIleSize = 0;
    List<string> _downLoadFileList = new List<string>();
    List<long> _downFileSizeList = new List<long>();
    public void AddBaseDataDownload()
    {
        AddDownLoadResources(BssicData);
        AddLocalizeText();
    }

    /// <summary>
    /// Queues one bundle per eLanguage name; a language named X gives TEXT_X.
    /// </summary>
    private void AddLocalizeText()
    {
        List<string> localizeStrings = new List<string>();
        foreach (string language in Enum.GetNames(typeof(SYSMgr_Localize.eLanguage)))
        {
            localizeStrings.Add(string.Format("TEXT_{0}", language));
        }

        AddDownLoadResources(localizeStrings.ToArray());
    }

    public void AddBaseResourcesDownload()
    {
        AddDownLoadResources(BasicResource);
        AddDownLoadResources(AvataResource);
    }

    public void AddBaseRacingResources()
    {
        AddDownLoadResources(BasicRaceResource);
    }

    public void AddBaseTreasureResources()
    {
        AddDownLoadResources(TREASURE_STAGE_BUNDLE_NAME);
    }

    /// <summary>
    /// Redraws the labels every frame until m_guiObject is deactivated, which DownloadResources
    /// does when its queue is done. The speed label is refreshed only after 0.5 s of real time has
    /// built up. realtimeSinceStartup is not affected by Time.timeScale.
    /// </summary>
    private IEnumerator ProgressGUI()
    {
        float elapsTime = 0f;
        float previousTime = Time.realtimeSinceStartup;
        labelDSpeed.text = string.Format("{0}Kbytes/sec", 0f.ToString("F1"));
        while (m_guiObject.activeSelf)
        {
            elapsTime += Time.realtimeSinceStartup - previousTime;
            previousTime = Time.realtimeSinceStartup;
            if (elapsTime >= 0.5f)
            {
                labelDSpeed.text = string.Format("{0}Kbytes/sec", kbps.ToString("F1"));
                elapsTime = 0f;
            }
            labelProgress.text = string.Format("{0}%", m_progress.ToString());
            labelTotalCount.text = string.Format("{0} / {1}", current.ToString(), total.ToString());

            yield return null;
        }
    }

    public string[] GetCodeListWithContainKey(string key)
    {
        return _patchInfo.GetCodeListWithContainKey(key);
    }

    /// <summary>
    /// Polls the WWW request each frame until it is done. On success PatchInfo merges the server
    /// index, CleanPatchFile removes entries marked DELETE and saves, and only then is
    /// m_isPatchLoad set, which releases InitPatchInfo.
    /// </summary>
    public IEnumerator DownLoadPatchInfoAndCompare()
    {
        string pathfileUrl = string.Format("{0}/{1}", m_patchServer, m_pathInfoFileName);

        Myutility.Log("PatchInfo:" + pathfileUrl);

        WWW patchInfo = new WWW(pathfileUrl);
        do
        {
            yield return null;
        } while (!patchInfo.isDone);

        if (patchInfo.error != null)
        {
            GameMgr.Instance.PatchServerErrorPopup();
        }
        else
        {
            using (patchInfo)
            {
                _patchInfo.ComparePatchInfoWithLoadServerPatchInfo(patchInfo.bytes);
                CleanPatchFile();
                m_isPatchLoad = true;
            }
        }
    }

    /// <summary>
    /// Folders marked DELETE are removed as m_path/code, and files marked DELETE as
    /// m_path/code.assetbundle. The index is then saved to m_path/PatchIndex.txt.
    /// </summary>
    private void CleanPatchFile()
    {
        string[] deleteFolderList = _patchInfo.GetCodeListWithCheckStateAndType(PatchSystem.eCheckState.DELETE, (int)ePatchType.FOLDER);

        for (int i = 0, imax = deleteFolderList.Length; i < imax; i++)
        {
            DeleteResourceFolder(string.Format("{0}/{1}", m_path, deleteFolderList[i]));
        }

        deleteFolderList = _patchInfo.GetCodeListWithCheckStateAndType(PatchSystem.eCheckState.DELETE, (int)ePatchType.FILE);

        for (int i = 0, imax = deleteFolderList.Length; i < imax; i++)
        {
            DeleteResourceFile(string.Format("{0}/{1}.assetbundle", m_path, deleteFolderList[i]));
        }

        _patchInfo.SavePatchInfo(m_path, m_pathInfoFileName);
    }

    /// <summary>
    /// The Exists check skips a folder that is already gone, since Directory.Delete throws on a
    /// missing path. The true argument also removes the folder's contents.
    /// </summary>
    private void DeleteResourceFolder(string path)
    {
        if (Directory.Exists(path))
        {
            Directory.Delete(path, true);
        }
    }

    private void DeleteResourceFile(string path)
    {
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    /// <summary>
    /// Skips names already queued and names PatchInfo does not report as new. Only a new name adds
    /// its size to the total; for example, queueing Icon twice adds its size once.
    /// </summary>
    public void AddDownLoadResources(params string[] assetNameList)
    {
        for (int i = 0, imax = assetNameList.Length; i < imax; i++)
        {
            if (ExsitDownloadList(assetNameList[i]))
                continue;

            long assetSize;
            if (!_patchInfo.IsNewFile(assetNameList[i], out assetSize))
                continue;

            _totalFIleSize += assetSize;
            _downFileSizeList.Add(assetSize);
            _downLoadFileList.Add(assetNameList[i]);
        }
    }

    bool ExsitDownloadList(string assetName)
    {
        for (int i = 0, imax = _downLoadFileList.Count; i < imax; i++)
        {
            if (string.Equals(_downLoadFileList[i], assetName))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true when a confirm popup is raised; the download starts only after the player
    /// accepts. With an empty queue it calls completeCallback(1) at once and returns false. This
    /// variant has no cancel path.
    /// </summary>
    public bool IsForceDownLoadResources(Action<int> completeCallback)
    {
        if (_downLoadFileList.Count > 0)
        {
            GameMgr.Instance.PauseGame();

            // Converts bytes to whole megabytes by integer division, then raises the result to at
            // least 1. For example, 500 KB gives 0 and then 1, and 3,670,016 bytes gives 3.
            int size = (int)(_totalFIleSize / (1024 * 1024));

            if (size == 0)
                size = 1;

            // Text 2056 is used as the format string when it is not empty, otherwise the fixed
            // "{0}MB DownLoad" is used; {0} receives the size.
            UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316),
                string.Format(SYSMgr_Localize.GetText(2056) == string.Empty ? "{0}MB DownLoad" : SYSMgr_Localize.GetText(2056), size.ToString()), () =>
            {
                GameMgr.Instance.ResumeGame();

                StartCoroutine(DownloadResources(completeCallback));
            }, false, 0);

            return true;

        }
        else
        {
            if (completeCallback != null) completeCallback(1);
        }

        return false;
    }

    /// <summary>
    /// Same as IsForceDownLoadResources but with a cancel button. Cancelling resumes the game,
    /// leaves the queue as it is, and quits when cancleQuit is true.
    /// </summary>
    public bool IsDownLoadResources(Action<int> completeCallback, bool cancleQuit = false)
    {
        if (_downLoadFileList.Count > 0)
        {
            GameMgr.Instance.PauseGame();

            int size = (int)(_totalFIleSize / (1024 * 1024));
            
            if(size == 0)
                size = 1;

            UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316),
                string.Format(SYSMgr_Localize.GetText(2056) == string.Empty ? "{0}MB DownLoad" : SYSMgr_Localize.GetText(2056), size.ToString())
                , string.Empty, SYSMgr_Localize.GetText(1697), SYSMgr_Localize.GetText(1696), () =>
            {
                GameMgr.Instance.ResumeGame();

                StartCoroutine(DownloadResources(completeCallback));
            }, () =>
            {
                GameMgr.Instance.ResumeGame();

                if (cancleQuit)
                    GameMgr.Instance.GameQuit();
            });

            return true;
        }
        else
        {
            if (completeCallback != null) completeCallback(1);
        }

        return false;
    }

    /// <summary>
    /// File counters shown as current / total. current counts only files whose save or unpack
    /// returned true.
    /// </summary>
    int total;
    int current;

    /// <summary>
    /// Written by DownLoadResourceWithFilePath at each 0.05 s check and read by ProgressGUI.
    /// </summary>
    float kbps;

    public GameObject m_guiObject;
    public UILabel labelProgress;
    public UILabel labelTotalCount;
    public UILabel labelDSpeed;

    /// <summary>
    /// Downloads queued items one after another, waiting on each. An item comes from the patch
    /// server when the server version is higher than the resources-folder version, otherwise from
    /// streaming assets; versions 3 and 4 pick the server, while 4 and 4 pick streaming assets.
    /// After each success the entry is marked updated and the index is saved, so finished items
    /// stay recorded if later ones are interrupted.
    /// </summary>
    public IEnumerator DownloadResources(Action<int> completeCallback = null)
    {
        m_guiObject.SetActive(true);
        StartCoroutine(ProgressGUI());
        total = _downLoadFileList.Count;
        current = 0;
        
        for (int i = 0, imax = _downLoadFileList.Count; i < imax; i++)
        {
            int resourcesFolderFileVersion = _patchInfo.GetResourcesFolderPathInfoVersion(_downLoadFileList[i]);
            int serverFileVersion = _patchInfo.GetServerFilePathInfoVersion(_downLoadFileList[i]);
            string patchPath;

            if (resourcesFolderFileVersion < serverFileVersion)
            {
                patchPath = m_patchServer;
            }
            else
            {
                patchPath = Application.streamingAssetsPath;
            }

            // The callback runs inside the awaited coroutine during this iteration, so i still
            // refers to the current item.
            yield return StartCoroutine(DownLoadResourceWithFilePath(string.Format("{0}/{1}", patchPath, _patchInfo.GetServerFilePath(_downLoadFileList[i])), _downFileSizeList[i], (bool result) =>
            {
                if (result)
                {
                    _patchInfo.SetUpdateComplete(_downLoadFileList[i]);
                    _patchInfo.SavePatchInfo(m_path, m_pathInfoFileName);
                    current++;
                }
            }));
        }
        // Hiding the GUI ends the ProgressGUI loop. The queue is then emptied and completeCallback
        // receives 1.
        m_guiObject.SetActive(false);
        _downLoadFileList.Clear();
        _totalFIleSize = 0;

        if (completeCallback != null) completeCallback(1);
    }

    int m_progress;

    /// <summary>
    /// Checks the request about every 0.05 s of real time. It treats the request as stalled after
    /// 400 checks in a row without any progress gain, unless progress is already above 0.99. A
    /// stall or a WWW error makes it log and start the same download again, waiting for that
    /// attempt. resultCallback is therefore called only by an attempt that ended without error.
    /// </summary>
    IEnumerator DownLoadResourceWithFilePath(string filePath, long fileSize, Action<bool> resultCallback)
    {
        m_progress = 0;
        float prevTick = Time.realtimeSinceStartup;
        float doCheckTick = 0f;
        float prevProgress = 0f;

        int outCount = 0;
        bool isError = false;

        float thresholdCheckTick = 0.05f;
        int thresholdOutCount = 400; //20초


        using (WWW asset = new WWW(filePath))
        {
            double startTime = Time.realtimeSinceStartup;
            m_msg = string.Format("DownLoad : " + asset.url);
            yield return null;
            while (true)
            {
                float currentTick = Time.realtimeSinceStartup;
                float tempTick = currentTick - prevTick;
                prevTick = currentTick;
                doCheckTick += tempTick;

                // Between checks it only yields, and the time between frames adds up in
                // doCheckTick.
                if (doCheckTick < thresholdCheckTick)
                {
                    yield return null;
                    continue;
                }

                doCheckTick = 0f;

                // This local hides the file-counter field current; here it is the 0 to 1 progress
                // of this request.
                float current = asset.progress;//다운로드완성도 퍼센트
                float tempProgress = Mathf.Max(current - prevProgress, 0f);

                // Any progress gain, or being past 0.99, resets the stall count. 400 checks at
                // 0.05 s with no gain come to about 20 s.
                if (current > 0.99f || tempProgress > 0f)
                {
                    outCount = 0;
                }
                else
                {
                    outCount++;
                }

                if (outCount == thresholdOutCount)
                {
                    isError = true;
                    break;
                }

                prevProgress = current;
                m_progress = (int)(current * 100f);

                // Scaled by an extra 10 before truncating to int and by 0.1 after, which keeps one
                // decimal of the rate.
                int tempKpbs = (int)(fileSize * tempProgress * 10000 * 10 / thresholdCheckTick);
                kbps = tempKpbs * 0.1f;

                // When a check does not finish the request, the loop repeats without yielding. The
                // near-zero elapsed time then sends it into the yield branch above.
                if (asset.isDone)
                {
                    break;
                }
            }

            // A finished request can still carry an error, which is treated like a stall and
            // retried.
            if (asset.error != null)
            {
                Debug.LogError("web.error=" + asset.error + "\nUrl:" + asset.url);
                isError = true;
            }

            if (!isError)
            {
                m_progress = 100;
                bool result = false;
                // The choice rests on ".zip" appearing anywhere in the URL. Zips are unpacked into
                // a folder, and anything else is written as one file.
                if (filePath.Contains(".zip"))
                {
                    result = DeComPressAsset(asset, m_path);
                }
                else
                {
                    result = SaveAssetBundle(asset, m_path);
                }

                resultCallback(result);

                double EndT = Time.realtimeSinceStartup;
                double doDecompressSec = (EndT - startTime);

                Myutility.NetLog(string.Format("downLoad DoTime : {0} {1}", asset.url, doDecompressSec.ToString("F2")));
            }



        }

        if (isError)
        {
            Debug.LogError("www error Reconnect:" + filePath);
            // This runs after the using block, so the failed WWW is disposed before the retry
            // starts.
            yield return StartCoroutine(DownLoadResourceWithFilePath(filePath, fileSize, resultCallback));
        }
    }

    /// <summary>
    /// Writes the whole response into targetDir under the URL's file name, replacing any existing
    /// file, and flags it not to be backed up. Returns true whenever no exception is thrown.
    /// </summary>
    static bool SaveAssetBundle(WWW asset, string targetDir)
    {
        string pathFile = string.Format("{0}/{1}", targetDir, Path.GetFileName(asset.url));
        FileStream fileWrite = new FileStream(pathFile, FileMode.Create);

        fileWrite.Seek(0, SeekOrigin.Begin);
        fileWrite.Write(asset.bytes, 0, asset.bytes.Length);
        fileWrite.Close();
        Myutility.SetNobackupDeviceFlag(pathFile);

        return true;
    }

    /// <summary>
    /// 압축 해제
    /// </summary>
    public static bool DeComPressAsset(WWW asset, string targetDir)
    {
        // Only the URL's file name is checked, so ".zip" in a folder name does not count.
        string url = Path.GetFileName(asset.url);
        if (!url.Contains(".zip"))
            return false;

        MemoryStream memStream = new MemoryStream(asset.bytes);//memStream에 바이트배열을 변환
        ZipInputStream zipStream = new ZipInputStream(memStream);//다시 .zip으로 변환
        ZipEntry ze;
        // Replace removes every ".zip" in the name, so a.zip unpacks into targetDir/a.
        string unCompressPath = targetDir + "/" + url.Replace(".zip", string.Empty);//번들 풀경로

        if (!Directory.Exists(unCompressPath))//만약 번들의 경로에 폴더가 없다면 객체에서 경로를 새로 만듬
        {
            Directory.CreateDirectory(unCompressPath);
            Myutility.SetNobackupDeviceFlag(unCompressPath);
        }

        // index.dat is recreated on every unpack and lists each extracted file's entry name and
        // size, in the layout IndexInfo reads back. Files left in the folder from earlier unpacks
        // stay on disk but are absent from the new index.
        FileStream indexFs = new FileStream(unCompressPath + "/index.dat", FileMode.Create, FileAccess.Write);
        BinaryWriter indexBw = new BinaryWriter(indexFs);//파일 쓸준비

        while ((ze = zipStream.GetNextEntry()) != null)//Zip 엔트리가 끝날때까지 반복한다. null이 뜨면 끝
        {
            // Directory entries are skipped, and files are written to unCompressPath plus the
            // entry name.
            if (!ze.IsDirectory)//폴더가 아닌파일인지
            {
                string path = unCompressPath + "/" + ze.Name;//이름이 ze.Name인 풀경로를 목표로삼는다

                if (path != string.Empty)
                {
                    FileStream fs = File.Create(path);//파일만들기

                    byte[] buffer = new byte[2048];//버퍼만들기

                    // Copies in 2048-byte chunks until Read returns 0 at the end of the entry.
                    int len = zipStream.Read(buffer, 0, buffer.Length);

                    while (len > 0)
                    {
                        fs.Write(buffer, 0, len);//버퍼len바이트만큼 현재 위치에 리소스를 저장한다. 
                        len = zipStream.Read(buffer, 0, buffer.Length);
                    }

                    // ze.Size is the size stored in the zip entry, which CheckFiles later compares
                    // with the length on disk.
                    Myutility.WriteAttribute(ze.Name, ref indexBw);
                    Myutility.WriteAttribute(ze.Size, ref indexBw);
                    fs.Close();
                    Myutility.SetNobackupDeviceFlag(path);
                }
            }
        }

        indexBw.Close();
        indexFs.Close();
        Myutility.SetNobackupDeviceFlag(unCompressPath + "/index.dat");

        zipStream.Close();
        memStream.Close();

        return true;
    }
}
