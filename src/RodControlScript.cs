/*
 * Sets up a fishing rod's tip and bait. InitEndPoint finds the tip child under a given root and
 * gives it a small box collider and a kinematic, fully position-frozen Rigidbody. InstantiateBait
 * loads a bait model from an asset bundle using the item's two object attributes, parents it under
 * m_baitParent, then points the ChainTracker at the tip body. InitEndPoint must run first for the
 * chain target to be set and for GetRodEndPoint to return a transform.
 */
using UnityEngine;

public class RodControlScript : MonoBehaviour {
	/// <summary>
	/// 릴 찾기용
	/// </summary>
	const string STR_REELPOSITIONTRANS = "_ReelTrans";

	/// <summary>
	/// 미끼부분 찾기용
	/// </summary>
	const string STR_RODEND = "_RodEndRigd";

	/// <summary>	
	/// 낚싯대 줄셋팅용
	/// </summary>
	const string STR_RODLINEPOINT = "_RodLinePoint";

	/// <summary>
	/// 릴 줄셋팅용
	/// </summary>
	const string STR_REELLINEPOINT = "_ReelLinePoint";

	[SerializeField]
	GameObject m_baitObj;

	ChainTracker m_chain;

    [SerializeField]
    GameObject m_chainEffect;


	/// <summary>
	/// 체인이펙트 pos
	/// </summary>
	readonly Vector3 VEC_CHAINPOS = new Vector3(0f, -0.1f, 0f);

    [SerializeField]
	Transform m_baitParent;

	[SerializeField]
	LineDraw m_rodAnReelLine;

	[SerializeField]
	LineDraw m_rodAnBaitLine;

	GameObject m_rodEndTrans;

	Rigidbody m_rodEndRigd;






    /// <summary>
    /// Lazily fetches the ChainTracker on this object the first time it is needed.
    /// </summary>
    public ChainTracker Chain
    {
        get
        {
            if (m_chain == null)
            {
                m_chain = gameObject.GetComponent<ChainTracker>();
            }
            return m_chain;
        }
    }

	/// <summary>
	/// 낚시대 앞쪽(바늘쪽) 시작 체인 위치 찾기
	/// </summary>
	public void InitEndPoint(GameObject root)
	{
		m_rodEndTrans = Myutility.FindChildrenByPath(root, STR_RODEND);
		if (m_rodEndTrans != null)
		{
			BoxCollider box = Myutility.SafeAddComponent<BoxCollider>(m_rodEndTrans);
			box.size = new Vector3(0.1f, 0.1f, 0.1f);

			Rigidbody rigd = Myutility.SafeAddComponent<Rigidbody>(m_rodEndTrans);
			rigd.isKinematic = true;
			rigd.useGravity = false;
			rigd.constraints	=	RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionY
								|	RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
			m_rodEndRigd = rigd;
		}
	}

	public void InstantiateBait(int baitCode)
	{
		// Code 0 means no bait, so neither the bait nor the chain target is set.
		if(baitCode == 0)
			return;

        ItemData itemData = GameMgr.Instance.Database.FindData<ItemData>(baitCode);


		short categoryIndex =  itemData.GetAttribute(ItemData.eShort.Obj_Firtst);
		short resourceIndex =  itemData.GetAttribute(ItemData.eShort.Obj_Second);

		// The resource name uses both attributes, and the folder uses only the category, giving a
		// load path of AJ/<folder>.
		string resName = Myutility.GetResourceName("AJ", categoryIndex, resourceIndex);
        string resFolder = Myutility.GetResourceName("AJ", categoryIndex);

        GameObject baitOrigin =AssetBundleMgr.LoadResource(string.Format("{0}/{1}", "AJ", resFolder), resName) as GameObject;

		// If the load fails, no bait is shown, but the chain is still attached to the tip below.
		if (baitOrigin != null)
		{
            m_baitObj  = Instantiate(baitOrigin) as GameObject;
            Myutility.SetTransformByParent(m_baitObj.transform, m_baitParent, false);
		}

		if (m_rodEndRigd)
		{
            Chain.SetTarget(m_rodEndRigd);
		}
	}

	public void ClearBait(bool destroy)
	{
		if (m_baitObj)
		{
	        // Destroying removes the bait for good; otherwise it is only hidden and keeps
	        // m_baitObj for later reuse.
	        if (destroy)
	        {
				Destroy(m_baitObj);
	        }
			else
			{
				m_baitObj.SetActive(false);
			}
		}
	}

	/// <summary>
	/// 체인을 해제합니다.
	/// </summary>
	public void ChainClear()
	{
		Chain.SetActiveChain(false);
	}

	/// <summary>
	/// This parameterless method only drops the tip body reference, after which GetRodEndPoint can
	/// no longer return it. The Destroy(m_baitObj) call in ClearBait still binds to Object.Destroy
	/// because it passes an argument.
	/// </summary>
	public void Destroy()
	{
        m_rodEndRigd = null;
	}

	public Transform GetRodEndPoint()
	{
		// Requires a tip found by InitEndPoint and not cleared by Destroy.
		return m_rodEndRigd.transform;
	}
}
