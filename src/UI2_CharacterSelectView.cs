/*
 * Holds the prefab references for the character-select screen: back, select, create, next and
 * previous buttons, zoom buttons, a lock overlay with its unlock button and required-level label,
 * and a price display. Each reference is exposed through a get/set property so the controller can
 * wire click handlers and toggle visibility. The view has no logic of its own. The controller
 * decides which of these objects are active for the character currently shown.
 */
using UnityEngine;

public class UI2_CharacterSelectView : MonoBehaviour
{
    #region Prefab Mapping
    /// <summary>
    /// The controller hides this at Init when the UI manager has no stack to return to.
    /// </summary>
    [SerializeField] private GameObject m_btnBack;
    [SerializeField] private GameObject m_btnSelectCharacter;
    [SerializeField] private GameObject m_btnCreateCharacter;
    [SerializeField] private GameObject m_btnNext;
    [SerializeField] private GameObject m_btnPreviouse;

    /// <summary>
    /// The zoom buttons are turned off while the shown character is locked.
    /// </summary>
    [SerializeField] private GameObject m_btnZoomOut;
    [SerializeField] private GameObject m_btnZoomIn;

    /// <summary>
    /// The controller shows this overlay, holding the unlock button and level label, only for a
    /// locked character.
    /// </summary>
    [SerializeField] private GameObject m_LockObject;
    [SerializeField] private GameObject m_btnLock;
    /// <summary>
    /// Filled with the localized NEED_LEVEL text formatted with the character's open level.
    /// </summary>
    [SerializeField] private UILabel   m_labelUnLockLevel;

    /// <summary>
    /// Shows the cash cost of unlocking the displayed character.
    /// </summary>
    [SerializeField] private UI2_Price m_price;
    #endregion

    #region Property
    /// <summary>
    /// Every property is a plain pass-through; a setter replaces the serialized reference the
    /// controller reads.
    /// </summary>
    public GameObject BtnBack
    {
        get
        {
            return m_btnBack;
        }
        set
        {
            m_btnBack = value;
        }
    }

    public GameObject BtnSelectCharacter
    {
        get
        {
            return m_btnSelectCharacter;
        }
        set
        {
            m_btnSelectCharacter = value;
        }
    }

    public GameObject BtnCreateCharacter
    {
        get
        {
            return m_btnCreateCharacter;
        }
        set
        {
            m_btnCreateCharacter = value;
        }
    }

    public GameObject BtnNext
    {
        get
        {
            return m_btnNext;
        }
        set
        {
            m_btnNext = value;
        }
    }

    public GameObject BtnPreviouse
    {
        get
        {
            return m_btnPreviouse;
        }
        set
        {
            m_btnPreviouse = value;
        }
    }

    public GameObject BtnZoomOut
    {
        get
        {
            return m_btnZoomOut;
        }
        set
        {
            m_btnZoomOut = value;
        }
    }

    public GameObject BtnZoomIn
    {
        get
        {
            return m_btnZoomIn;
        }
        set
        {
            m_btnZoomIn = value;
        }
    }

    public GameObject LockObject
    {
        get
        {
            return m_LockObject;
        }
        set
        {
            m_LockObject = value;
        }
    }

    public GameObject BtnLock
    {
        get
        {
            return m_btnLock;
        }
        set
        {
            m_btnLock = value;
        }
    }

    public UILabel LabelUnLockLevel
    {
        get
        {
            return m_labelUnLockLevel;
        }
        set
        {
            m_labelUnLockLevel = value;
        }
    }

    public UI2_Price Price
    {
        get
        {
            return m_price;
        }
        set
        {
            m_price = value;
        }
    }
    #endregion
}
