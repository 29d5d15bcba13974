/*
 * Owns the yacht model instantiated under this object: ChangeYacht destroys any current model,
 * loads the prefab for an item code from an asset bundle, parents it here at unit scale on the
 * YachtPlayer layer, and rebinds effectScript to it. A code of 0 hides the model and this object
 * instead. YachtControlScript reads Yacht right after calling ChangeYacht.
 */
using UnityEngine;

public class YachtScript : MonoBehaviour 
{
	GameObject yacht;					// 현재요트. 강제고정 200

	public BoatEffectControlScript effectScript;	// 요트의 변신 위치정보를 전달할때 에셋이 로드된 후 다시 세팅 해줘야 함.
	
	public GameObject Yacht { get { return yacht; } }
	
	public void ChangeYachtByEquipment()
	{
		//카드 장착때문에 원래 transform을 주기적으로 리셋. 흩어지면 안됨.
		if(yacht != null)
		{
			Destroy(yacht);
			yacht = null;
			effectScript.ReleaseEffectTransform();
		}
		
		// Rebuilds from the item code of the inventory part found by parts index 7; a code of 0
		// hides the yacht.
		InventoryItemData p_InventoryData = GameMgr.Instance.Inventory.FindPartsItemByparsIndex(7);
		ChangeYacht(p_InventoryData.item_code);
	}

    public void ChangeYacht(int code)
    {
        // Code 0 deactivates the model and this object and detaches effects but keeps the model,
        // so a later nonzero code still destroys it before loading.
        if (code == 0)
        {

            if (yacht != null)
                yacht.gameObject.SetActive(false);

            this.gameObject.SetActive(false);
            effectScript.ReleaseEffectTransform();

            return;
        }

        ItemData data = GameMgr.Instance.Database.FindData<ItemData>(code);
        short firstObjectIndex = data.GetAttribute(ItemData.eShort.Obj_Firtst);
        short secobdObjectIndex = data.GetAttribute(ItemData.eShort.Obj_Second);

        string resourceName;

        if (yacht != null)
        {
            GameObject.Destroy(yacht);
            effectScript.ReleaseEffectTransform();
        }

            // The bundle path is "AI/" plus the name from the first index alone, while the asset
            // name uses both indices.
            resourceName = Myutility.GetResourceName("AI", firstObjectIndex, secobdObjectIndex);

            yacht = GameObject.Instantiate(AssetBundleMgr.LoadResource(string.Format("{0}/{1}",
                                                                                    "AI",
                                                                                    Myutility.GetResourceName("AI", firstObjectIndex)),
                                                                        resourceName),
                                                                            transform.position,
                                                                            transform.rotation) as GameObject;

            yacht.transform.parent = transform;
            yacht.transform.localScale = Vector3.one;
            Myutility.SetLayerRecursively(yacht, LayerMask.NameToLayer("YachtPlayer"));
        
        this.gameObject.SetActive(true);
        yacht.gameObject.SetActive(true);

        effectScript.SetEffectTransform(yacht);
        effectScript.SetActiveEffect(true);
        // Exhaust starts hidden at value 0 until driving sets it through SetVelocityEffect.
        effectScript.BackEffect.SetActive(false);

        effectScript.SetEffectValue(0);
		}

    public void DestroyYacht()
    {
        GameObject.Destroy(yacht);
    }
}
