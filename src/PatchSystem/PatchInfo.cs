/*
 * Keeps one PatchData record per patch code and decides which bundles or zipped folders must be
 * downloaded or removed. LoadLocalPatchInfo first fills the table from the saved binary index and
 * marks every entry DELETE. ComparePatchInfoWithLoadServerPatchInfo then applies the server's text
 * index, turning each listed code into NEW or EQUAL, so codes the server no longer lists stay
 * DELETE. Query methods list codes by state and type, SetUpdateComplete records a finished
 * download, and SavePatchInfo writes back every entry that is not DELETE. A separate list of
 * code/version lines, loaded from Resources at construction, tells which versions ship inside the
 * app.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

namespace PatchSystem 
{
    public class PatchInfo
    {
        /// <summary>
        /// Maps a patch code to its record; a code appears once, with local data loaded first and
        /// server data merged into it.
        /// </summary>
        private Dictionary<string, PatchData> patchIndexList;
        /// <summary>
        /// Raw "code,version" lines from the bundled index; empty when the asset is missing.
        /// </summary>
        string[] resourcesFolderPathInfos;

        //객체 인스턴스 생성시 patchIndexList정의하고 리소스 폴더에 넣어둔 버전정보를 불러온다
        public PatchInfo()
		{
            patchIndexList = new Dictionary<string, PatchData>();
            InitResourcesFolderPathInfos();
        }

        void InitResourcesFolderPathInfos()
        {
            TextAsset textAsset = Resources.Load<TextAsset>("PatchIndex/PatchIndex");// 리소스폴더에서 버전정보를 불러온다.
            if (textAsset == null)
            {
                Myutility.Log("streamingAssetsPath에 PatchIndex.txt이 없습니다.");
                resourcesFolderPathInfos = new string[0];
                return;
            }
			// The text is split on both CR and LF with empty entries removed, which handles either
			// line ending and drops the blank piece a CRLF pair would leave.
			string cmpString = textAsset.text;
			// 다시 줄단위로 나눔
            string[] iAssetTexts = cmpString.Split("\r\n".ToCharArray(),System.StringSplitOptions.RemoveEmptyEntries);
            resourcesFolderPathInfos = iAssetTexts;
        }

        public int GetResourcesFolderPathInfoVersion(string code)
        {
            // Linear scan over the bundled lines; returns -1 when the code is absent, which
            // DownloadResources treats as lower than any non-negative server version.
            for(int i = 0; i < resourcesFolderPathInfos.Length; i++)
            {
                string[] infod = resourcesFolderPathInfos[i].Split(new char[1]{ ',' });
                if (code == infod[0])
                {
                    return System.Convert.ToInt32(infod[1]);
                }
            }

            return -1;
        }

        //txt에서 받아온 버전과 App폴더에 있는 버전을 checkState를 기준으로 비교
        //여기서 번들의 다운을 Check한다고 보면 됨
        public void ComparePatchInfoWithLoadServerPatchInfo(byte[] datas)
        {
            MemoryStream memStream = new MemoryStream(datas);
            StreamReader sr = new StreamReader(memStream);
            string patchLineString;
            
            while ((patchLineString = sr.ReadLine()) != null) //리소스에서 읽어온 txt변수에 데이터가 있는한 계속 반복
            {
                if (patchLineString.Length == 0) { continue; }
                if (IsAnnotation(patchLineString[0])) { continue; }//주석에 해당하면 넘긴다.
                
                // Each line holds code,version,type,size; a line with fewer fields or non-numeric
                // values throws on the conversions below.
                string[] infod = patchLineString.Split(new char[1] { ',' });//txt에 있는 각 줄을 콤마 기준으로 데이타 분할

                string patchIndexCode = infod[0];
                int serverVersion = System.Convert.ToInt32(infod[1]);
                int type = System.Convert.ToInt32(infod[2]);
                long size = System.Convert.ToInt64(infod[3]);
                
                // A code already loaded from the local index: local version 3 with server version
                // 5 becomes NEW, while server version 3 or lower gives EQUAL. Only serverVersion
                // and checkState change here; type and size keep the values read locally.
                if (patchIndexList.ContainsKey(patchIndexCode))
                {
                    PatchData patchData = patchIndexList[patchIndexCode];
                    
                    patchData.serverVersion = serverVersion;
                    if (serverVersion > patchData.localVersion)
                    {//서버 버전이 로컬 버전보다 높으면 업데이트
                        patchData.checkState = eCheckState.NEW;
                    }
                    else
                    {
                        patchData.checkState = eCheckState.EQUAL;
                    }

                    patchIndexList[patchIndexCode] = patchData;
                }
                else
                {//번들이 없다면 NEW리스트에 추가
                    // A code the device never had is NEW with localVersion 0, so SavePatchInfo
                    // stores it with version 0 until SetUpdateComplete raises it.
                    PatchData patchData = new PatchData()
                    {
                        serverVersion = serverVersion,
                        localVersion = 0,
                        type = type,
                        checkState = eCheckState.NEW,
                        size = size,
                    };
                    patchIndexList.Add(patchIndexCode, patchData);
                }
            }
            
            sr.Close();
            
            memStream.Close();
        }

        public void LoadLocalPatchInfo(string path, string fileName)
        {
            // The directory is created here so that SavePatchInfo and the downloads written under
            // this path have somewhere to go, even on the first launch.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
                Myutility.SetNobackupDeviceFlag(path);
            }

            string filePath = string.Format("{0}/{1}", path, fileName);//로컬에 저장되어있는 data폴더

            if (File.Exists(filePath))
            {
                FileStream fs = File.Open(filePath, FileMode.Open, FileAccess.ReadWrite);
                BinaryReader br = new BinaryReader(fs);

                // Records are read until the stream ends, each as code, version, type and size, in
                // the order SavePatchInfo writes them.
                while (br.PeekChar() != -1)
                {
                    string patchIndexCode;
                    Myutility.ReadAttribute(out patchIndexCode, ref br);
                    int version;
                    Myutility.ReadAttribute(out version, ref br);
                    int type;
                    Myutility.ReadAttribute(out type, ref br);
                    long size;
                    Myutility.ReadAttribute(out size, ref br);
                        
                    // Every local entry starts as DELETE; the server comparison later promotes the
                    // ones the server still lists.
                    PatchData patchData = new PatchData()
                    {
                        serverVersion = 0,
                        localVersion = version,
                        type = type,
                        checkState = eCheckState.DELETE,
                        size = size,
                    };

                    // A repeated code keeps the first record read.
                    if (patchIndexList.ContainsKey(patchIndexCode))
                    {
                        continue;
                    }
                        
                    patchIndexList.Add(patchIndexCode, patchData);
                }

                br.Close();
                fs.Close();
            }
        }

        public void SavePatchInfo(string path, string fileName)
        {
            // FileMode.Create truncates the previous index, so the file always mirrors the current
            // table minus its DELETE entries.
            FileStream fs = new FileStream(string.Format("{0}/{1}", path, fileName), FileMode.Create, FileAccess.Write);
            BinaryWriter bw = new BinaryWriter(fs);

            // DELETE entries are left out, so removed content drops out of the saved index; NEW
            // entries are written with their old localVersion until SetUpdateComplete raises it.
            foreach (KeyValuePair<string, PatchData> keyValuePair in patchIndexList)
            {
                if (keyValuePair.Value.checkState == eCheckState.DELETE)
                    continue;
                
                Myutility.WriteAttribute(keyValuePair.Key, ref bw);
                Myutility.WriteAttribute(keyValuePair.Value.localVersion, ref bw);
                Myutility.WriteAttribute(keyValuePair.Value.type, ref bw);
                Myutility.WriteAttribute(keyValuePair.Value.size, ref bw);
            }

            bw.Close();
            fs.Close();
            Myutility.SetNobackupDeviceFlag(string.Format("{0}/{1}", path, fileName));
        }

        public string[] GetCodeListWithContainKey(string key)
        {
            List<string> resultCodeList = new List<string>();
            
            foreach (string keyData in patchIndexList.Keys)
            {
                // Substring match, so a key such as "TEXT_" returns every code that contains it
                // anywhere.
                if (!keyData.Contains(key))
                    continue;

                resultCodeList.Add(keyData);
            }

            return resultCodeList.ToArray();
        }

        public bool IsNewFile(string code, out long size)
        {
            // size stays 0 whenever the result is false, including for unknown codes.
            size = 0;
            
            if (patchIndexList.ContainsKey(code))
            {
                if (patchIndexList[code].checkState == eCheckState.NEW)
                {
                    size = patchIndexList[code].size;
                    return true;
                }

                return false;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns -1 for an unknown code.
        /// </summary>
        public int GetServerFilePathInfoVersion(string code)
        {
            if (patchIndexList.ContainsKey(code))
            {
                return patchIndexList[code].serverVersion;
            }

            return -1;
        }

        //파일 경로(번들의 경로 Resource(v1.1.1.16)/PCGame.AssetBundle 같은버전번호 표기 폴더에 내용도 같음)
        public string GetServerFilePath(string code)
        {
            // The path is relative to the server root and versioned: serverVersion 7, code "C" and
            // a FILE type give "7/C.assetbundle". A type matching neither case gives an empty
            // extension.
            if (patchIndexList.ContainsKey(code))
            {
                PatchData patchData = patchIndexList[code];
                return string.Format("{0}/{1}.{2}", patchData.serverVersion.ToString(), code, GetExtentionWithType(patchData.type));
            }

            return null;
        }

        private string GetExtentionWithType(int type)
        {
            switch ((ePatchType)type)
            {
                case ePatchType.FOLDER:
                    return "zip";
                case ePatchType.FILE:
                    return "assetbundle";
                default:
                    break;
            }

            return string.Empty;
        }

        public ePatchState GetFileState(string code)
        {
            return ePatchState.NEW;
        }

        public void SetUpdateComplete(string code)
        {
            // Only a NEW entry changes: it becomes EQUAL and takes the server version as its local
            // version, so the next SavePatchInfo records the download and IsNewFile stops
            // reporting it.
            if (patchIndexList.ContainsKey(code))
            {
                if (patchIndexList[code].checkState == eCheckState.NEW)
                {
                    PatchData temp = patchIndexList[code];
                    temp.checkState = eCheckState.EQUAL;
                    temp.localVersion = temp.serverVersion;
                    patchIndexList[code] = temp;
                }
            }
        }

        public void SetFileState(string code, ePatchState state)
        {
        }

        /// <summary>
        /// type is compared as the raw int stored in PatchData, so callers pass the ePatchType
        /// value cast to int.
        /// </summary>
        public string[] GetCodeListWithCheckStateAndType(eCheckState checkState, int type)
        {
            List<string> resultCodeList = new List<string>();
            foreach (KeyValuePair<string, PatchData> keyValuePair in patchIndexList)
            {
                if (keyValuePair.Value.checkState == checkState)
                {
                    if (keyValuePair.Value.type == type)
                    {
                        resultCodeList.Add(keyValuePair.Key);
                    }
                }
            }

            return resultCodeList.ToArray();
        }

        public string[] GetDeleteFolderList()
        {
            List<string> resultCodeList = new List<string>();
            foreach (KeyValuePair<string, PatchData> keyValuePair in patchIndexList)
            {
                if (keyValuePair.Value.checkState == eCheckState.DELETE)
                {
                    if (keyValuePair.Value.type == (int)ePatchType.FOLDER)
                    {
                        resultCodeList.Add(keyValuePair.Key);
                    }
                }
            }

            return resultCodeList.ToArray();
        }

        public string[] GetDeleteFileList()
        {
            List<string> resultCodeList = new List<string>();
            foreach (KeyValuePair<string, PatchData> keyValuePair in patchIndexList)
            {
                if (keyValuePair.Value.checkState == eCheckState.DELETE)
                {
                    if (keyValuePair.Value.type == (int)ePatchType.FILE)
                    {
                        resultCodeList.Add(keyValuePair.Key);
                    }
                }
            }

            return resultCodeList.ToArray();
        }

        /// <summary>
        /// Server index lines whose first character is '#' are treated as comments.
        /// </summary>
        private bool IsAnnotation(char ch)
        {
            if (ch == '#')
            {
                return true;
            }

            return false;
        }
    }
}
