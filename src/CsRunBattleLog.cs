/*
 * Shows a line of text on the child "BATTLE_TEXT". SetText resolves that child and its "Label" on
 * first use, then sets the text and activates the child.
 */
using System.Collections;
using UnityEngine;

public class CsRunBattleLog : MonoBehaviour
{
    #region 멤버

    private GameObject _obj;
    private UILabel _label;
    
    private bool _init;

    #endregion

    void Start()
    {
        
    }

    void Init()
    {
        // The guard makes the child lookups happen only on the first SetText.
        if (_init)
            return;

        _obj = Myutility.FindChildrenByPath(gameObject, "BATTLE_TEXT");
        _label = Myutility.FindChildrenByPath<UILabel>(_obj, "Label");
        _init = true;
    }

    /// <summary>
    /// 텍스트를 변경해준다.
    /// </summary>
    /// <param name="text"></param>
    /// <param name="speed"></param>
    public void SetText(string text, float speed)
    {
        Init();
        
        _label.text = text;
        _obj.SetActive(true);
    }

    IEnumerator WaitDeActive(float time)
    {
        // When run as a coroutine, this hides the whole object after the given delay.
        yield return new WaitForSeconds(time);
        gameObject.SetActive(false);
    }
}
