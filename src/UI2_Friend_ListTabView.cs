/*
 * Shows one friend's details and picture beside the friend list and exposes its buttons and list
 * read-only. The picture loader keeps only the texture for the most recently requested address, so
 * a slow load cannot overwrite a newer choice.
 */
using UnityEngine;

public class UI2_Friend_ListTabView : MonoBehaviour
{
	[SerializeField] GameObject m_btnAquaium;
	[SerializeField] GameObject m_btnVisit;
	[SerializeField] GameObject m_btnDelete;
	[SerializeField] UIDraggablePanel2 m_dragPanel;
	[SerializeField] UITexture m_texturePicture;
	[SerializeField] UILabel m_labelName;
	[SerializeField] UILabel m_labelLevel;
	[SerializeField] UILabel m_labelLicence;
	[SerializeField] UILabel m_labelLastAccess;
	[SerializeField] UILabel m_labelBigFish;
	[SerializeField] UILabel m_labelBigFishRecord;

	private string profileImgURL;

	public GameObject BtnAquaium { get { return m_btnAquaium; } }
	public GameObject BtnVisit { get { return m_btnVisit; } }
	public GameObject BtnDelete { get { return m_btnDelete; } }
	public UIDraggablePanel2 DragPanel { get { return m_dragPanel; } }

	// 선택한 친구의 정보. 이름이 비었으면 모두 비운다.
	public void SetViewData(string name, int level, int licence, int hourDiff, string bigFish, int length, int weight)
	{
		bool isEmpty = string.IsNullOrEmpty(name);

		m_labelName.text = name;
		m_labelLevel.text = isEmpty ? string.Empty : string.Format("Lv.{0}", level);
		m_labelLicence.text = isEmpty ? string.Empty : Define.GetLicenecText(licence);
		m_labelLastAccess.text = isEmpty ? string.Empty : Define.ConvertLastAccessTimeToTextTime(hourDiff);
		// The record depends on the fish name, not the friend's name. For example, a friend with
		// no big fish keeps the level text but shows an empty record.
		m_labelBigFish.text = bigFish;
		m_labelBigFishRecord.text = string.IsNullOrEmpty(bigFish) ? string.Empty :
			string.Format("{0} / {1}", Define.GetFishLengthText(length), Define.GetFishWeightText(weight));

		// A non-empty name leaves the picture alone; the picture changes only through
		// SetProfileImange.
		if(isEmpty)
		{
			SetProfileImange(string.Empty);
		}
	}

	public void SetProfileImange(string imgURL)
	{
		profileImgURL = imgURL;
		// The old picture is cleared first, so it never stays while a new one loads or when the
		// address is empty.
		m_texturePicture.mainTexture = null;

		if(string.IsNullOrEmpty(imgURL)) return;

		ProfileImangeManager.GetTexture(imgURL, ProfileImgCallback);
	}

	private void ProfileImgCallback(string imgURL, Texture tex)
	{
		if(profileImgURL == imgURL)
		{
			m_texturePicture.mainTexture = tex;
		}
	}
}
