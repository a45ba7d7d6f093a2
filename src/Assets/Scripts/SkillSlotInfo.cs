/*
 * Pairs a skill slot's GameObject with its UserSkillnfo. ChangeEquipFlag writes equip_slot on that
 * same object, so every holder of the reference sees the change.
 */
using UnityEngine;

// 스킬 슬롯 오브젝트와 그 스킬 정보
public class SkillSlotInfo
{
	private GameObject mSlotObject;
	private UserSkillnfo mSkillInfo;

	public void SetObject(GameObject setSlotObject, UserSkillnfo setSkillInfo)
	{
		mSlotObject = setSlotObject;
		mSkillInfo = setSkillInfo;
	}

	public GameObject GetSlotInfo()
	{
		return mSlotObject;
	}

	public UserSkillnfo GetSkillInfo()
	{
		return mSkillInfo;
	}

	public void ChangeEquipFlag(int setEquipSlot)
	{
		mSkillInfo.equip_slot = setEquipSlot;
	}
}
