using UnityEngine;
using System.Collections.Generic;

// The stages the game offers. The fishing stages are the MapData rows of main code 48 in code order
// (sub code = stage index), less the raid's stage (sub code 9999).
public class SYSMgr_Stage : MonoBehaviour
{
    const int FISHING_STAGE_MAINCODE = 48;
    const int RAID_STAGE_SUBCODE = 9999;

    List<int> m_fishingStageCodes;

    List<int> FishingStageCodes
    {
        get
        {
            if (m_fishingStageCodes == null)
            {
                m_fishingStageCodes = new List<int>(GameMgr.Instance.Database.GetCodeArray(FISHING_STAGE_MAINCODE));
                m_fishingStageCodes.Remove(Myutility.ConvertCodeToInt(FISHING_STAGE_MAINCODE, RAID_STAGE_SUBCODE));
            }
            return m_fishingStageCodes;
        }
    }

    public int GetCountFishingStage()
    {
        return FishingStageCodes.Count;
    }

    public int GetFishingStageCode(int index)
    {
        return FishingStageCodes[index];
    }

    // The racing stages are the RacingMapData rows (main code Define.MC_DATA_RACINGMAP) in code order.
    public int GetCountRacingStage()
    {
        return GameMgr.Instance.Database.GetCodeArray(Define.MC_DATA_RACINGMAP).Length;
    }

    public int GetRacingStageCode(int index)
    {
        return GameMgr.Instance.Database.GetCodeArray(Define.MC_DATA_RACINGMAP)[index];
    }

    // The treasure maps are the TreasureMapData rows (main code Define.MC_DATA_TREASUREMAP) in code order.
    public int[] GetCodeListTreasureStageMode()
    {
        return GameMgr.Instance.Database.GetCodeArray(Define.MC_DATA_TREASUREMAP);
    }
}
