using UnityEngine;

// The fish card screen: the card (its front and its back, turned over by a tap) and its close button.
public class UI2_AlmanacCardinfoView : MonoBehaviour
{
	[SerializeField] GameObject m_btnClose;
	public GameObject BtnClose   { get { return m_btnClose;  }  set { m_btnClose = value;  } }

	[SerializeField] GameObject m_btnCard;
	public GameObject BtnCard   { get { return m_btnCard;  }  set { m_btnCard = value;  } }

	[SerializeField] GameObject m_cardFront;
	public GameObject CardFront   { get { return m_cardFront;  }  set { m_cardFront = value;  } }

	[SerializeField] GameObject m_cardBack;
	public GameObject CardBack   { get { return m_cardBack;  }  set { m_cardBack = value;  } }
}
