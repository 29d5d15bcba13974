using UnityEngine;

// A mail cell's screen: sender, title, its attachment, the button that takes the attachment (gone once taken).
[System.Serializable]
public class UI2_MailCellView
{
	public UILabel _lbSender;
	public UILabel _lbTitle;
	public UI2_Reward _reward;
	public GameObject _btnReceive;

	public void SetViewData(MailData mail)
	{
		_lbSender.text = mail.m_senderNickname;
		_lbTitle.text = mail.m_headText;
		BasicItemData item = new BasicItemData(GameMgr.Instance.Database, mail.m_itemcode, 0);
		_reward.SetReward(item.itemType, item.iconCode, item.grade, mail.m_itemCount);
		Myutility.SafeActive(_btnReceive, mail.m_isRead != 2);
	}
}
