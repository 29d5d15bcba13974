/*
 * A static manager that creates and tracks popups. Each CreatePopup overload instantiates a prefab
 * chosen by POPUPTYPE under one of two layers and adds a view component. It then registers that
 * view in a shared list and hands it the current index before incrementing the counter.
 * DestroyedPopup removes an entry, renumbers the rest to their list positions and resets the
 * counter to the list count. Because of this, a popup's index always matches its list position.
 * Back forwards to a popup's own Back only when that popup is a MonoUI.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System;

public class UI_PopupMgr
{
	/// <summary>
	/// Values are cast to int to index GameMgr.Instance.PopupType, so their order must match that
	/// prefab array.
	/// </summary>
	public enum POPUPTYPE
	{
		POPUP_ONE = 0,
		POPUP_TWO,
		POPUP_TWO_PRICE,
		POPUP_THREE,
		POPUP_COUNT,
		POPUP_ZERO,
		POPUP_TWO_REVERSE,
		END,
	};

	public const int POPUP_OK = 0;	// the layer of a plain one-button popup
	/// <summary>
	/// Open popups in creation order; a popup's position here is the ZIndex it holds.
	/// </summary>
	static List<IF_UIZIndex> m_zIndexList = new List<IF_UIZIndex>();
	/// <summary>
	/// Next index to hand out. Creation increments it and DestroyedPopup resets it, which keeps it
	/// equal to the list count.
	/// </summary>
	static int m_zIndex = 0;
	public static List<IF_UIZIndex> IndexList
	{
		get{ return m_zIndexList;}
		set{ m_zIndexList = value;}
	}
	
	/// <summary>
	/// Does nothing when playAni is false; otherwise the strings go to the label alert.
	/// </summary>
	public static void	ChangeManual(bool playAni, params string[] str)
	{
		if (playAni)
		{
			GameMgr.Instance.LabelAlert.PlayLabelAni(str);
		}
	}
	
	public static void	SetPlayableManual(bool state)
	{
		GameMgr.Instance.LabelAlert.SetPlayAble(state);
	}
	
	//함수정의--------------------------------------------------//
	public static void CreatePopup(string bodyText, int layer = 0)
	{
		// The popup is added to the list before SetPopup, so the index it receives (the old
		// m_zIndex) is its list position.
		UI2_NoButtonPopupView popup = Myutility.SafeAddComponentByPath<UI2_NoButtonPopupView>(InstantiatePopup(POPUPTYPE.POPUP_ZERO, layer), string.Empty);
		popup.SetActive(true);
		m_zIndexList.Add(popup);
		popup.SetPopup(m_zIndex, bodyText);

		m_zIndex++;
	}
	
	public static void CreatePopup(string headText, string bodyText, int layer = 0)
	{
		// headText is not passed to the popup in this overload or in any of the other overloads
		// below.
		UI2_OneButtonPopupView popup = Myutility.SafeAddComponentByPath<UI2_OneButtonPopupView>(InstantiatePopup(POPUPTYPE.POPUP_ONE, layer), string.Empty);
		popup.SetActive(true);
		m_zIndexList.Add(popup);
		popup.SetPopup(m_zIndex, bodyText);

		m_zIndex++;
	}

	public static void CreatePopup(string headText, string bodyText, System.Action callbacks, bool isTutoFinger = false, int layer = 0)
	{
		UI2_OneButtonPopupView popup = Myutility.SafeAddComponentByPath<UI2_OneButtonPopupView>(InstantiatePopup(POPUPTYPE.POPUP_ONE, layer), string.Empty);	
		popup.SetActive(true);
		m_zIndexList.Add(popup);
		popup.SetPopup(m_zIndex, bodyText, callbacks, isTutoFinger);

		m_zIndex++; 
	}

	public static void CreatePopup(string headText, string bodyText, System.Collections.IEnumerator callbacks, int layer = 0)
	{
		UI2_OneButtonPopupView popup = Myutility.SafeAddComponentByPath<UI2_OneButtonPopupView>(InstantiatePopup(POPUPTYPE.POPUP_ONE, layer), string.Empty);
		popup.SetActive(true);
		m_zIndexList.Add(popup);
		popup.SetPopup(m_zIndex, bodyText, callbacks);

		m_zIndex++; 
	}

    public static void CreatePopup(string headText, string bodyText, string subBodyText, string okText, string cancleText, int layer = 0)
    {
		UI2_TwoButtonPopupView popup = Myutility.SafeAddComponentByPath<UI2_TwoButtonPopupView>(InstantiatePopup(POPUPTYPE.POPUP_TWO, layer), string.Empty);
		popup.SetActive(true);
		m_zIndexList.Add(popup);
		popup.SetPopup(m_zIndex, bodyText, subBodyText, okText, cancleText);

		m_zIndex++;
    }

	public static void CreatePopup(string headText, string bodyText, string subBodyText, string okText, string cancleText, System.Action callbackMain, System.Action callbackSub, int layer = 0)
	{
		UI2_TwoButtonPopupView popup = Myutility.SafeAddComponentByPath<UI2_TwoButtonPopupView>(InstantiatePopup(POPUPTYPE.POPUP_TWO, layer), string.Empty);
		popup.SetActive(true);
		m_zIndexList.Add(popup);
		popup.SetPopup(m_zIndex, bodyText, subBodyText, okText, cancleText, callbackMain, callbackSub);

		m_zIndex++;
	}

	public static void CreatePopup(string headText, string bodyText, string subBodyText, string okText, string cancleText, System.Action callbackMain, int layer = 0)
	{
		// Delegates to the two-callback Action overload with no sub callback.
		CreatePopup(headText, bodyText, subBodyText, okText, cancleText, callbackMain, null, layer);
	}

	public static void CreatePopup(string headText, string bodyText, string subBodyText, string okText, string cancleText, System.Collections.IEnumerator callbackMain, int layer = 0)
	{
		// The cast keeps overload resolution on the two-callback IEnumerator version, with no sub
		// callback.
		CreatePopup(headText, bodyText, subBodyText, okText, cancleText, callbackMain, (System.Collections.IEnumerator)null, layer);
	}

	public static void CreatePopup(string headText, string bodyText, string subBodyText, string okText, string cancleText, int price, DefineEnum.eCashType type, System.Collections.IEnumerator callbackOk, int layer = 0)
	{
		// Delegates to the price overload that takes two IEnumerator callbacks, with no cancel
		// callback.
		CreatePopup(headText, bodyText, subBodyText, okText, cancleText, price, type, callbackOk, (System.Collections.IEnumerator)null, layer);
	}

	public static void CreateReversePopup(string headText, string bodyText, string subBodyText, string okText, string cancleText, System.Action callbackMain, System.Action callbackSub, int layer = 0)
	{
		// Same as the two-callback Action overload, except that it uses the POPUP_TWO_REVERSE
		// prefab.
		UI2_TwoButtonPopupView popup = Myutility.SafeAddComponentByPath<UI2_TwoButtonPopupView>(InstantiatePopup(POPUPTYPE.POPUP_TWO_REVERSE, layer), string.Empty);
		popup.SetActive(true);
		m_zIndexList.Add(popup);
		popup.SetPopup(m_zIndex, bodyText, subBodyText, okText, cancleText, callbackMain, callbackSub);

		m_zIndex++;
	}

    public static void CreatePopup(string headText, string bodyText, string subBodyText, string okText, string cancleText, System.Collections.IEnumerator callbackMain, System.Collections.IEnumerator callbackSub, int layer = 0)
    {
        UI2_TwoButtonPopupView popup = Myutility.SafeAddComponentByPath<UI2_TwoButtonPopupView>(InstantiatePopup(POPUPTYPE.POPUP_TWO, layer), string.Empty);
        popup.SetActive(true);
        m_zIndexList.Add(popup);
        popup.SetPopup(m_zIndex, bodyText, subBodyText, okText, cancleText, callbackMain, callbackSub);

        m_zIndex++;
    }

	public static void CreatePopup(string headText, string bodyText, string subBodyText, string okText, string cancleText, int price, DefineEnum.eCashType type, System.Action callbackOk, System.Action callbackCancle, int layer = 0)
	{
		UI2_TwoButtonPricePopupView popup = Myutility.SafeAddComponentByPath<UI2_TwoButtonPricePopupView>(InstantiatePopup(POPUPTYPE.POPUP_TWO_PRICE, layer), string.Empty);
		popup.SetActive(true);
		m_zIndexList.Add(popup);
		popup.SetPopup(m_zIndex, bodyText, subBodyText, okText, cancleText, type, price, callbackOk, callbackCancle);

		m_zIndex++;
	}

    public static void CreatePopup(string headText, string bodyText, string subBodyText, string okText, string cancleText, PriceInfo priceInfo, System.Action callbackOk, System.Action callbackCancle, int layer = 0)
    {
        UI2_TwoButtonPricePopupView popup = Myutility.SafeAddComponentByPath<UI2_TwoButtonPricePopupView>(InstantiatePopup(POPUPTYPE.POPUP_TWO_PRICE, layer), string.Empty);
        popup.SetActive(true);
        m_zIndexList.Add(popup);
        // The PriceInfo fields are unpacked, with the price converted by an explicit int cast, to
        // reach the same SetPopup as the int-price overload.
        popup.SetPopup(m_zIndex, bodyText, subBodyText, okText, cancleText, priceInfo._type, (int)priceInfo._price, callbackOk, callbackCancle);

        m_zIndex++;
    }

    public static void CreatePopup(string headText, string bodyText, string subBodyText, string okText, string cancleText, int price, DefineEnum.eCashType type, System.Collections.IEnumerator callbackOk, System.Collections.IEnumerator callbackCancle, int layer = 0)
    {
        UI2_TwoButtonPricePopupView popup = Myutility.SafeAddComponentByPath<UI2_TwoButtonPricePopupView>(InstantiatePopup(POPUPTYPE.POPUP_TWO_PRICE, layer), string.Empty);
        popup.SetActive(true);
        m_zIndexList.Add(popup);
        popup.SetPopup(m_zIndex, bodyText, subBodyText, okText, cancleText, type, price, callbackOk, callbackCancle);

        m_zIndex++;
    }

    public static void CreatePopup(string headText, string bodyText, string subBodyText, string okText, string cancleText, PriceInfo priceInfo, System.Collections.IEnumerator callbackOk, System.Collections.IEnumerator callbackCancle, int layer = 0)
    {
        UI2_TwoButtonPricePopupView popup = Myutility.SafeAddComponentByPath<UI2_TwoButtonPricePopupView>(InstantiatePopup(POPUPTYPE.POPUP_TWO_PRICE, layer), string.Empty);
        popup.SetActive(true);
        m_zIndexList.Add(popup);
        popup.SetPopup(m_zIndex, bodyText, subBodyText, okText, cancleText, priceInfo._type, (int)priceInfo._price, callbackOk, callbackCancle);

        m_zIndex++;
    }
	
	public static void CreatePopup(string headText, string bodyText, string subBodyText, string okText, string centerText, string cancleText, System.Action callbackMain, System.Action callbackCenter, System.Action callbackSub, int layer = 0)
	{
		UI2_ThreeButtonPopupView popup = Myutility.SafeAddComponentByPath<UI2_ThreeButtonPopupView>(InstantiatePopup(POPUPTYPE.POPUP_THREE, layer), string.Empty);
		popup.SetActive(true);
		m_zIndexList.Add(popup);
		popup.SetPopup(m_zIndex, bodyText, subBodyText, okText, centerText, cancleText, callbackMain, callbackCenter, callbackSub);
		
		m_zIndex++;
	}
	
	public static void CreateCounterPopup(string headText, string bodyText, string okText, string cancleText, int current, int min, int max, System.Action<int> callbackOk, System.Action callbackCancle, int layer = 0)
	{
		UI2_CounterPopupViewController popup = Myutility.SafeAddComponentByPath<UI2_CounterPopupViewController>(InstantiatePopup(POPUPTYPE.POPUP_COUNT, layer), string.Empty);
		popup.SetActive(true);
		m_zIndexList.Add(popup);
		// current, min and max are handed to the counter controller, which passes the chosen value
		// to callbackOk.
		popup.SetPopup(m_zIndex, bodyText, okText, cancleText, callbackOk, callbackCancle, current, min, max);
		
		m_zIndex++;
	}

	static GameObject InstantiatePopup(POPUPTYPE type, int layer)
	{
		// A layer of 0 uses PopupLayer80; any other value, not only 99, uses PopupLayer99.
		var parent = (layer == 0) ? GameMgr.Instance.PopupLayer80 : GameMgr.Instance.PopupLayer99;
		GameObject obj = NGUITools.AddChild(parent.gameObject, GameMgr.Instance.PopupType[(int)type]);
		obj.layer = LayerMask.NameToLayer("GUI");	
		{
			var localPosition = obj.transform.localPosition;
			// Example: a popup created while m_zIndex is 2 sits 40 units lower in local z than the
			// prefab places it.
			localPosition.z -= m_zIndex * 20;
			obj.transform.localPosition = localPosition;
		}
		// Appends an underscore and the index to the clone's name.
		obj.name = string.Format("{0}_{1}", obj.name, m_zIndex.ToString());
		return obj;
	}
	
	public static void ClearPopup()
	{
		// The loop walks backward so each removal keeps lower indexes valid. Afterwards the list
		// is empty and m_zIndex is 0.
		for(int i = m_zIndexList.Count-1; i >= 0; i--)
		{
			DestroyedPopup(i);
		}
	}
	
	public static void DestroyedPopup(int zIndex)
	{
		// -1 means there is no popup to remove; other out-of-range values throw from the list
		// indexer.
		if(zIndex == -1)
			return;
	 
		IF_UIZIndex ui = m_zIndexList[zIndex];
		m_zIndexList.RemoveAt(zIndex);
		// Unity's Destroy takes effect at the end of the frame, but the entry leaves the list at
		// once.
		GameObject.Destroy(((ui as MonoBehaviour)).gameObject);
		
		var count = m_zIndexList.Count;
		// Example: removing index 1 from popups 0, 1, 2 renumbers the old 2 to 1.
		for(int i = 0; i < count; i++)
		{
			m_zIndexList[i].ZIndex = i;
		}
		
		m_zIndex = count;
	}
	
	public static void Back(int zIndex)
	{
		IF_UIZIndex ui = m_zIndexList[zIndex];
		// The as cast yields null for non-MonoUI popups, and the is check keeps those from being
		// called.
		MonoUI m = ui as MonoUI;
		
		if(ui is MonoUI)
		{
			m.Back();
		}
	}

	#region BasicPopups
	public static void CreateBasicNetError(System.Action callback)
	{
		CreatePopup("Error", SYSMgr_Localize.GetText(1137), callback);
	}

	public static void CreateBasicNetError(int commandCode, int result, System.Action callback)
	{
		// Example: command 255 and result 16 append "Command:0xFF Error:0x10" after the localized
		// line.
		CreatePopup("Error", string.Format("{0}\n Command:0x{1} Error:0x{2}", SYSMgr_Localize.GetText(1137), commandCode.ToString("X"),result.ToString("X")), callback);
	}
	#endregion
}
