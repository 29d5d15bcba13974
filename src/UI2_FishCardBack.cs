/*
 * Fills the back face of a fish card: the fish name, the player's best length and weight, gold
 * earned per five minutes, the world record with holder and date, and the taste and species
 * details.
 */
using UnityEngine;

public class UI2_FishCardBack : MonoBehaviour {

	[SerializeField] UILabel m_labelFishName;
	[SerializeField] UILabel m_labelMyBestRecord;
	[SerializeField] UILabel m_labelGoldGenerateInfo;
	[SerializeField] UILabel m_labelWordBestRecord;
	[SerializeField] UILabel m_labelWordBestRecorderNickname;
	[SerializeField] UILabel m_labelWordBestRecordDate;

	public UIObjectSelect _baitSelect;
	public UILabel _labelTaste;
	public UILabel _labelSpecies;

	public void SetViewData (string fishName, int length, int weight, int generateGold, FishRankStruct wordRecord, string zoneName)
	{
		m_labelFishName.text = fishName;

		// A length and weight of 0 both count as no personal record, and localized text 1328 is
		// shown instead.
		if ( length == 0 && weight == 0 )
		{
			m_labelMyBestRecord.text = SYSMgr_Localize.GetText (1328);
		}
		else
			m_labelMyBestRecord.text = string.Format("{0} / {1}", Define.GetFishLengthText (length), Define.GetFishWeightText(weight) );

		// The "#,0" format groups thousands, so 12345 becomes "12,345G / 5Min", using the current
		// culture's group separator.
		m_labelGoldGenerateInfo.text = string.Format("{0}G / 5Min", generateGold.ToString("#,0"));

		// A world record with Grade 0 is treated as absent; its nickname and date labels are
		// cleared.
		if( wordRecord.Grade != 0)
		{
			m_labelWordBestRecord.text = string.Format("{0} / {1}", Define.GetFishLengthText( wordRecord.Length), Define.GetFishWeightText( wordRecord.Weight));

			m_labelWordBestRecorderNickname.text = wordRecord.NickName;

			m_labelWordBestRecordDate.text = wordRecord.Date.ToString("yyyy/MM/dd");
		}
		else 
		{
			m_labelWordBestRecord.text = SYSMgr_Localize.GetText (1328);
			m_labelWordBestRecorderNickname.text = string.Empty;
			m_labelWordBestRecordDate.text = string.Empty;
		}
	}

	/// <summary>
	/// Taste 5 selects slot 0 of the bait selector, as on the card front; other values select their
	/// own slot. The text arguments are shown as given.
	/// </summary>
	public void SetAddFishData(int taste, string tastText, string species)
	{
		if(taste == 5)
		{
			taste = 0;
		}
		_baitSelect.SetSelect(taste);
		_labelTaste.text = tastText;
		_labelSpecies.text = species;
	}
}
