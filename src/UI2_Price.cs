/*
 * Shows a price in one of several currency widgets. Each setter activates the widget at the given
 * index in m_moneyType and deactivates all the others, then writes the price text. Plain prices go
 * to a Widget2_Price component if the widget has one, or else to a child UILabel at "TEXT" or
 * "PRICE". Sale and real-money prices go to a Widget2_SalePrice component. Copy takes over the
 * widget list of another instance.
 */
using UnityEngine;

public class UI2_Price : UI_VersionPrefab
{
	private const string NONTEXT = "-";
	[SerializeField]
	private GameObject[] m_moneyType;

	public void SetPrice(int type, int price)
	{
		// Calls SetActive only on widgets whose state differs, so a widget already in the right
		// state is left alone. A type outside the array's range leaves every non-null widget
		// inactive.
		for (int i = 0; i < m_moneyType.Length; i++)
		{
			if (!(m_moneyType[i] == null))
			{
				if (i == type && !m_moneyType[i].activeSelf)
				{
					m_moneyType[i].SetActive(value: true);
				}
				else if (i != type && m_moneyType[i].activeSelf)
				{
					m_moneyType[i].SetActive(value: false);
				}
			}
		}
		if (type >= m_moneyType.Length) return;	// a prefab without this money's widget
		Widget2_Price component = m_moneyType[type].GetComponent<Widget2_Price>();
		if (component != null)
		{
			// "#,0" groups thousands and drops decimals, so 1234567 becomes "1,234,567" with the
			// current culture's separator.
			component.SetPrice(price.ToString("#,0"));
			return;
		}
		// Without a Widget2_Price, the label is looked up under the child path "TEXT" first, then
		// "PRICE"; if neither exists, no text is written.
		UILabel uILabel = Myutility.FindChildrenByPath<UILabel>(m_moneyType[type], "TEXT");
		if (uILabel == null)
		{
			uILabel = Myutility.FindChildrenByPath<UILabel>(m_moneyType[type], "PRICE");
		}
		if (uILabel != null)
		{
			uILabel.text = price.ToString("#,0");
		}
	}

	public void SetNonPrice(int type)
	{
		for (int i = 0; i < m_moneyType.Length; i++)
		{
			if (!(m_moneyType[i] == null))
			{
				if (i == type && !m_moneyType[i].activeSelf)
				{
					m_moneyType[i].SetActive(value: true);
				}
				else if (i != type && m_moneyType[i].activeSelf)
				{
					m_moneyType[i].SetActive(value: false);
				}
			}
		}
		if (type >= m_moneyType.Length) return;	// a prefab without this money's widget
		Widget2_Price component = m_moneyType[type].GetComponent<Widget2_Price>();
		if (component != null)
		{
			// Same lookup as SetPrice, but writes "-" in place of a number.
			component.SetPrice("-");
			return;
		}
		UILabel uILabel = Myutility.FindChildrenByPath<UILabel>(m_moneyType[type], "TEXT");
		if (uILabel == null)
		{
			uILabel = Myutility.FindChildrenByPath<UILabel>(m_moneyType[type], "PRICE");
		}
		if (uILabel != null)
		{
			uILabel.text = "-";
		}
	}

	public void SetPrice(int type, int saleRate, int originPrice, int afterPrice)
	{
		for (int i = 0; i < m_moneyType.Length; i++)
		{
			if (!(m_moneyType[i] == null))
			{
				if (i == type && !m_moneyType[i].activeSelf)
				{
					m_moneyType[i].SetActive(value: true);
				}
				else if (i != type && m_moneyType[i].activeSelf)
				{
					m_moneyType[i].SetActive(value: false);
				}
			}
		}
		// Only a Widget2_SalePrice receives the sale rate and both prices; a widget without one is
		// just activated.
		Widget2_SalePrice component = m_moneyType[type].GetComponent<Widget2_SalePrice>();
		if (component != null)
		{
			component.SetPrice(saleRate, originPrice, afterPrice);
		}
	}

	public void SetRealMoneyPrice(string value)
	{
		// Real-money prices always use the widget at index 4, whatever type the caller has in
		// mind.
		int num = 4;
		for (int i = 0; i < m_moneyType.Length; i++)
		{
			if (!(m_moneyType[i] == null))
			{
				if (i == num && !m_moneyType[i].activeSelf)
				{
					m_moneyType[i].SetActive(value: true);
				}
				else if (i != num && m_moneyType[i].activeSelf)
				{
					m_moneyType[i].SetActive(value: false);
				}
			}
		}
		Widget2_SalePrice component = m_moneyType[num].GetComponent<Widget2_SalePrice>();
		if (component != null && num == 4)
		{
			component.SetRealMoneyPrice(value);
		}
	}

	public void SetRealMoneyPrice(int realType, int saleRate, int originPrice, int afterPrice)
	{
		int num = 4;
		for (int i = 0; i < m_moneyType.Length; i++)
		{
			if (!(m_moneyType[i] == null))
			{
				if (i == num && !m_moneyType[i].activeSelf)
				{
					m_moneyType[i].SetActive(value: true);
				}
				else if (i != num && m_moneyType[i].activeSelf)
				{
					m_moneyType[i].SetActive(value: false);
				}
			}
		}
		Widget2_SalePrice component = m_moneyType[num].GetComponent<Widget2_SalePrice>();
		if (component != null && num == 4)
		{
			component.SetRealMoneyPrice(realType, saleRate, originPrice, afterPrice);
		}
	}

	public override void Copy(UI_VersionPrefab a)
	{
		base.Copy(a);
		UI2_Price uI2_Price = (UI2_Price)(object)a;
		// Builds a new array but copies the element references, so both instances point at the
		// same widget objects.
		m_moneyType = new GameObject[uI2_Price.m_moneyType.Length];
		for (int i = 0; i < m_moneyType.Length; i++)
		{
			m_moneyType[i] = uI2_Price.m_moneyType[i];
		}
	}
}
