/*
 * Shows an item's icon slot. A lazy Init finds the icon, seven grade frames, the enchant, level
 * and count labels, the recommend marker and three sockets once, by child path. Every public
 * setter calls Init first, so a setter can be the first call. Missing children are allowed: labels
 * and the icon are skipped when absent.
 */
using UnityEngine;

// An item's icon slot: the icon, the frame of its grade, its enchant (+N) or marble level (Lv N), the count it holds and its sockets.
public class UI2_ItemSlotView : MonoBehaviour
{
	/// <summary>
	/// Grade index 0..6 lights frame GRADE_1..GRADE_7.
	/// </summary>
	const int MAXGRADE = 7;
	const int MAXSOCKET = 3;

	UIIcon _icon;
	GameObject[] _grade;
	UILabel _lbEnchant;
	UILabel _lbLevel;
	UILabel _lbCount;
	GameObject _recommend;
	ItemSocket[] _socketList;

	/// <summary>
	/// Set on the first Init, so the child lookups run only once.
	/// </summary>
	bool _init = false;

	void Init()
	{
		if( _init )
			return;

		_icon = Myutility.SafeAddComponentByPath<UIIcon>(gameObject, "ICON");
		_grade = new GameObject[MAXGRADE];
		for(int i = 0 ; i < MAXGRADE ; i++ )
			_grade[i] = Myutility.FindChildrenByPath(gameObject, string.Format("GRADE/GRADE_{0}", (i+1)));

		_lbEnchant = Myutility.FindChildrenByPath<UILabel>(gameObject, "ENCHANT/Label");
		_lbLevel = Myutility.FindChildrenByPath<UILabel>(gameObject, "LEVEL/Label");
		_lbCount = Myutility.FindChildrenByPath<UILabel>(gameObject, "COUNT/Label");
		_recommend = Myutility.FindChildrenByPath(gameObject, "RECOMMEND");

		_socketList = new ItemSocket[MAXSOCKET];
		for(int i = 0 ; i < MAXSOCKET ; i++ )
		{
			GameObject socket = Myutility.FindChildrenByPath(gameObject, string.Format("SOCKET/{0}", (i+1)));
			// If any of the three sockets, or its RED sprite, is missing, the whole socket list is
			// dropped and later socket calls do nothing.
			if( socket == null || Myutility.FindChildrenByPath<UISprite>(socket, "RED") == null )
			{
				_socketList = null;
				break;
			}
			_socketList[i] = new ItemSocket(socket);
		}
		_init = true;
	}

	public void SetActive(bool active)
	{
		Myutility.SafeActive(gameObject, active);
	}

	public void SetViewData(int iconCode, int grade, int enchant, int count)
	{
		Init();
		SetIconAndGrade(iconCode, grade);
		// The enchant shows as "+3" for 3; 0 or less leaves it blank. The level label is cleared
		// because only marbles use it.
		SetLabel(_lbEnchant, enchant > 0 ? string.Format("+{0}", enchant) : string.Empty);
		SetLabel(_lbLevel, string.Empty);
		// A count shows only above 1, for example "x5"; 0 or 1 shows nothing.
		SetLabel(_lbCount, count > 1 ? string.Format("x{0}", count) : string.Empty);
	}

	public void SetMarbleViewData(int iconCode, int grade, int level, int count)
	{
		Init();
		SetIconAndGrade(iconCode, grade);
		SetLabel(_lbEnchant, string.Empty);
		// A marble's level shows as "Lv 4", and its enchant label stays blank.
		SetLabel(_lbLevel, level > 0 ? string.Format("Lv {0}", level) : string.Empty);
		SetLabel(_lbCount, count > 1 ? string.Format("x{0}", count) : string.Empty);
	}

	public void SetEmpty()
	{
		Init();
		// Grade -1 matches no frame, so all seven are turned off.
		SetIconAndGrade(0, -1);
		SetLabel(_lbEnchant, string.Empty);
		SetLabel(_lbLevel, string.Empty);
		SetLabel(_lbCount, string.Empty);
		SetSocketData(null);
	}

	public void SetSocketData(SocketInfo info)
	{
		Init();
		if( _socketList == null )
			return;

		for(int i = 0 ; i < MAXSOCKET ; i++ )
			_socketList[i].SetSocket(info == null ? -1 : (int)info._socketState[i]);
	}

	public void SetRecommendIcon(bool isView)
	{
		Init();
		Myutility.SafeActive(_recommend, isView);
	}

	void SetIconAndGrade(int iconCode, int grade)
	{
		if( _icon != null )
			_icon.SetIcon(iconCode);
		for(int i = 0 ; i < MAXGRADE ; i++ )
			Myutility.SafeActive(_grade[i], i == grade);
	}

	void SetLabel(UILabel label, string text)
	{
		if( label != null )
			label.text = text;
	}
}
