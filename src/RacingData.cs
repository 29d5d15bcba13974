/*
 * Holds race parameters for the yacht part found at inventory index 7. SetGameData reads that
 * item's row and its yacht table row and fills the fields. Max speed gets a skill percentage
 * added, and time values are scaled by 0.001.
 */
using UnityEngine;

public class RacingData : MonoBehaviour {		// 레이싱 씬 연출 관련 기본 데이타 클래스.
	public int firstObj;
	public int secondObj;
	public bool isBackward;
	public int maxHP;
	public int maxSpeed;
	public float maxSpeedTime;
	
	public int addSpeed;
	public float addSpeedTime;
	
	public int recoveryValue;
	 
	public int stageCode;

	public void SetGameData()
	{
		stageCode	= GameMgr.Instance.StageCode;
		LoadAllDataScript DB = GameMgr.Instance.Database;
		InventoryItemData invenItem = GameMgr.Instance.Inventory.FindPartsItemByparsIndex(7);
		
		// If that slot is empty, only stageCode changes and every other field keeps its previous
		// value.
		if (invenItem.itemID == 0) return;
		
		int itemCode = invenItem.item_code;
		ItemData itemData = DB.FindData<ItemData>(itemCode);
		
		YachtAddData yachtData = DB.FindData<YachtAddData>(Myutility.ConvertRefCode(
			(byte)eTableRefCode.YachtAddData, itemCode));
		// Only attribute value 1 marks the yacht as backward.
		isBackward = itemData.GetAttribute(ItemData.eShort.Etc) == 1 ? true : false;
		firstObj = itemData.GetAttribute(ItemData.eShort.Obj_Firtst);
		secondObj = itemData.GetAttribute(ItemData.eShort.Obj_Second);
		maxHP = yachtData.GetAttribute(YachtAddData.eInt.MaxHP);
		maxSpeed = yachtData.GetAttribute(YachtAddData.eInt.MaxSpeed);
		
		// The skill value acts as a rounded-up percentage: max speed 50 with skill 10 adds
		// ceil(5.0) = 5, giving 55.
		maxSpeed += Mathf.CeilToInt(maxSpeed * GameMgr.Instance.Player.MySkillMgr.GetSkillValue((eSkill)22) * 0.01f);		
		
		maxSpeedTime = yachtData.GetAttribute(YachtAddData.eInt.MaxSpeedTime)*0.001f;
		addSpeed = yachtData.GetAttribute(YachtAddData.eShort.AddSpeed);
		addSpeedTime = yachtData.GetAttribute(YachtAddData.eShort.JudgeTime)*0.001f;
		recoveryValue = yachtData.GetAttribute(YachtAddData.eInt.RecoveryValue);
	}
}
