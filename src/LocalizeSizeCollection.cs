/*
 * Per-language size factor asset: GetSize returns the first size listed for a language, or 1.0
 * when that language has no entry.
 */
using System;
using UnityEngine;

public class LocalizeSizeCollection : ScriptableObject {
    [Serializable]
    public struct LocalizeSizeStruct {
        public SYSMgr_Localize.eLanguage lang;
        public float size;
    }

    [SerializeField]
    private LocalizeSizeStruct[]    relativeSize;

    public float GetSize(SYSMgr_Localize.eLanguage lang) {
        for (int i = 0, iCnt = relativeSize.Length; i < iCnt; ++i) {
            if (relativeSize[i].lang == lang) {
                return relativeSize[i].size;
            }
        }

        return 1.0f;
    }
}
