/*
 * Shows one skill slot's level label: "MAX" at or above the maximum level, otherwise the number.
 * The label is hidden for a skill at level zero.
 */
using UnityEngine;

public class UIShopSkillSlotMng : MonoBehaviour
{
    public UIShopSkillMng mUiShopSkillMng;

    public UILabel mSkillLevel;

    private UserSkillnfo mSkillSlotInfo;

    public void SetSlotInfo(UserSkillnfo setSkillInfo)
    {
        mSkillSlotInfo = setSkillInfo;
        if (setSkillInfo.skill_level >= setSkillInfo.skill_max_level)
        {
            mSkillLevel.text = "MAX";
        }
        else
        {
            mSkillLevel.text = setSkillInfo.skill_level.ToString();
        }
        if (setSkillInfo.skill_level > 0)
        {
            mSkillLevel.gameObject.SetActive(true);
        }
        else
        {
            mSkillLevel.gameObject.SetActive(false);
        }
    }
}
