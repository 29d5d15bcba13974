using UnityEngine;

// An icon by its icon code (main code index and sub code, as the data tables hold it): it shows the
// texture "Icon/<code>" ("BD001" for ConvertCodeToInt(19, 1)); code 0 shows none.
public class UIIcon : MonoBehaviour
{
    [SerializeField] UITexture m_texture;

    int m_iconCode;

    public int IconCode
    {
        get { return m_iconCode; }
    }

    public void SetIcon(int iconCode)
    {
        m_iconCode = iconCode;

        if (m_texture == null)
            m_texture = GetComponent<UITexture>();

        if (m_texture != null)
            m_texture.mainTexture = iconCode == 0 ? null : Resources.Load("Icon/" + Myutility.ConvetIntCodeToStrCode(iconCode), typeof(Texture)) as Texture;
    }
}
