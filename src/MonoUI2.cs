using UnityEngine;

// The base of the UI2 screens' controllers: the screen's code, its named parts (its UIViewCollection),
// whether it takes input now (between its Show and its Hide), and the UI manager that shows and hides it.
public abstract class MonoUI2 : MonoUI
{
    [SerializeField] private UIViewCollection uicollection;

    private UI2_ViewCode m_viewCode = UI2_ViewCode.NONE;
    private bool m_isActiveAble;

    public UI2_ViewCode ViewCode
    {
        get { return m_viewCode; }
        set { m_viewCode = value; }
    }

    public bool IsActiveAble
    {
        get { return m_isActiveAble; }
        set { m_isActiveAble = value; }
    }

    // The scene's UI manager; none where the scene has none.
    public UI2_UIManager Uimgr
    {
        get { return UI2_UIManager.Instance; }
    }

    public abstract bool ViewActiveSelf { get; }

    public virtual void Init()
    {
        FindCollection();
    }

    // Shows the screen's data again.
    public abstract void UIRefresh();

    // Called when a task (a TaskCoroutine) that the screen started has run to its end.
    protected virtual void ActComplete(int result)
    {
    }

    protected GameObject GetUI(string name)
    {
        FindCollection();
        return uicollection != null ? uicollection.GetUI(name) : null;
    }

    private void FindCollection()
    {
        if (uicollection == null)
        {
            uicollection = GetComponent<UIViewCollection>();
        }
    }

    protected T GetUI<T>(string name) where T : Component
    {
        GameObject obj = GetUI(name);
        return obj != null ? obj.GetComponent<T>() : null;
    }
}
