using UnityEngine;

// The "new" mark on a button: it stands for one kind of alert and shows while NewAlertHandler counts any.
public class UI2_NewAlert : MonoBehaviour
{
    public NewAlertHandler.eAlert alertType;
    public int _alertID;

    void Awake()
    {
        NewAlertHandler.RegistAlertUI(this, alertType);
    }

    void OnDestroy()
    {
        NewAlertHandler.ReleaseAlertUI(this);
    }

    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }
}
