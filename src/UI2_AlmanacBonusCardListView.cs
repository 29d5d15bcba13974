using UnityEngine;

// The fish that a collection bonus asks for: a card for each, on a background as wide as the cards.
public class UI2_AlmanacBonusCardListView : MonoBehaviour
{
	[SerializeField] GameObject m_btnClose;
	public GameObject BtnClose   { get { return m_btnClose;  }  set { m_btnClose = value;  } }

	[SerializeField] UISprite m_spBackGround_A;
	public UISprite SpBackGround_A   { get { return m_spBackGround_A;  }  set { m_spBackGround_A = value;  } }

	[SerializeField] UISprite m_spBackGround_B;
	public UISprite SpBackGround_B   { get { return m_spBackGround_B;  }  set { m_spBackGround_B = value;  } }

	[SerializeField] UIGrid m_grid;
	public UIGrid Grid   { get { return m_grid;  }  set { m_grid = value;  } }

	[SerializeField] UI2_FishCardFront[] m_cardList;
	public UI2_FishCardFront[] CardList   { get { return m_cardList;  }  set { m_cardList = value;  } }
}
