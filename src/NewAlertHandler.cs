/*
 * Tracks a pending-alert count for each alert kind and shows or hides the badge widgets registered
 * for that kind. A widget registers once under a kind, counts are added or reset by kind, and each
 * count change updates every widget in that kind's list. Lists are created lazily on first use, so
 * the calls can come in any order.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewAlertHandler
{
    public enum eAlert
    {
        NONE,

        MAIL,
        CHAT,
        FRIEND,
        GUILD,
        INVEN,
        LOTTO,
        AQUARIUM,
        TREASURE,
        RAID,
        RACE,
        VSMODE,
        FISHING,
        DUELREWARD,
        STAGEREWARD,
        RACEREWARD,
        FRMATCHINVEITE,
        RANKUP,

        WORLDRAIDREWARD,
        OTHER_MISSION,//미션

        END,
    }

    /// <summary>
    /// 얼러트를 위한 리스트의 클래스
    /// </summary>
    class NewAlertList
    {
        int _count;

        public int Count
        {
            get { return _count; }
            // Assigning Count, even to the same value, refreshes every widget; any nonzero value,
            // including a negative one, shows them.
            set 
            {
                _count = value;
                SetUIState();
            }
        }

        List<UI2_NewAlert> _uiList;

        public NewAlertList()
        {
            _count = 0;
            _uiList = new List<UI2_NewAlert>();
        }
        
        public void AddUI(UI2_NewAlert ui)
        {
            _uiList.Add(ui);
            // A widget added after counts already exist picks up the current visibility at once.
            ui.SetActive(_count == 0 ? false : true);
        }

        public void RemoveUI(UI2_NewAlert ui)
        {
            _uiList.Remove(ui);
        }

        void SetUIState()
        {
            bool isActive = (_count == 0 ? false : true);

            int length = _uiList.Count;

            for(int i = 0; i < length; i++)
            {
                _uiList[i].SetActive(isActive);
            }
        }
    }

    static int currID = 1;
    /// <summary>
    /// Indexed by enum value: slots 0 to 19 cover NONE through OTHER_MISSION, so END (20) has no
    /// slot.
    /// </summary>
    static NewAlertList[] alertEventList = new NewAlertList[20];

    /// <summary>
    /// UI에 얼러트 준비
    /// </summary>
    public static void RegistAlertUI(UI2_NewAlert ui, eAlert alert)
    {
        // A nonzero _alertID marks a widget that is already registered; ids start at 1, so zero
        // means unregistered.
        if (ui._alertID != 0)
            return;

        ui._alertID = currID++;

        InitAlertEventList(alert);

        alertEventList[(int)alert].AddUI(ui);
    }

    public static void ReleaseAlertUI(UI2_NewAlert ui)
    {
        // Looks up the list by the widget's own alertType and does nothing if that list was never
        // created.
        if (alertEventList[(int)ui.alertType] == null)
            return;

        alertEventList[(int)ui.alertType].RemoveUI(ui);
    }

    static void InitAlertEventList(eAlert alert)
    {
        if (alertEventList[(int)alert] == null)
            alertEventList[(int)alert] = new NewAlertList();
    }

    public static int GetAlertCount(eAlert alertEnum)
    {
        InitAlertEventList(alertEnum);
        return alertEventList[(int)alertEnum].Count;
    }

    public static void AddAlertCount(eAlert alertEnum, int count)
    {
        InitAlertEventList(alertEnum);

        int amount = alertEventList[(int)alertEnum].Count;

        // count may be negative; for example, 3 plus -3 gives 0 and hides the widgets.
        amount += count;

        alertEventList[(int)alertEnum].Count = amount;
    }

    public static void ResetAlertCount(eAlert alertEnum)
    {
        InitAlertEventList(alertEnum);
        alertEventList[(int)alertEnum].Count = 0;
    }



}
