using UnityEngine;

/// <summary>
/// 현금 교환 UI
/// </summary>
public class UI2_CashChargeView : MonoBehaviour
{
    public GameObject btnClose;

    /// <summary>
    /// List the controller fills with one cell per charge entry.
    /// </summary>
    public UIDraggablePanel2 dragPanel;

    public UILabel title;
}
