/*
 * Test panel that builds a FishData from a typed fish code and grade. It keeps the fish in the
 * aquarium whose ID is set in the inspector, through the aquarium manager. The code is two leading
 * characters followed by a number, so "AB12" gives 'A', 'B' and 12.
 */
using UnityEngine;
using System.Collections;
using ICSharpCode.SharpZipLib.GZip;

public class AquariumNetworkTest : MonoBehaviour 
{
    public UIInput m_fishcodeInput;
    public UIInput m_gradeInput;
    public UIButton m_addBtn;
    public int m_AquariumID;

    void Awake()
    {
        Myutility.SafeAddComponent<UI_Button_Action>(m_addBtn.gameObject).Connect(Act_Add);
    }

    void Act_Add()
    {
        string fishCode = m_fishcodeInput.text;
        int len = fishCode.Length;
        // Needs at least two characters, and the rest must parse as an integer, or Convert throws.
        string number = fishCode.Substring(2, len - 2);

        int subCode = Myutility.ConvertCodeToInt(fishCode[0], fishCode[1], System.Convert.ToInt32(number));
        int grade = System.Convert.ToInt32(m_gradeInput.text);

        int fishID = 10000;
        int fishDBIndex = 1000;
        FishData addFish = new FishData(subCode, (short)grade, fishID, fishDBIndex);
        SYSMgr_Aquarium daoWrapper = GameMgr.Instance.Aquarium;
        daoWrapper.Keep_FishInAquarium(m_AquariumID, addFish);

        StartCoroutine(ReqestADDFish());
    }

    IEnumerator ReqestADDFish()
    {
        yield break;
    }
}
