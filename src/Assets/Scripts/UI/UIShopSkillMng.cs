/*
 * Drives the skill page of the shop. It lists the player's skills as clickable slots, shows skill
 * points and passive progress, previews a skill's values before and after a level-up, and sends
 * level-up, reset and equip requests to the server. ShopSkillInit pairs slot i with
 * UserdataContainer.instance.SkillInfo[i], so the two orders must match. SkillDataRefresh rebuilds
 * mSkillList and the point totals that ShowSkillPoint, ObjectSelect and the level-up checks then
 * read. Each request registers this object as a DataMng observer, and OnNotify removes it on the
 * finish or equip-fail events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIShopSkillMng : MonoBehaviour, IObserver
{
    public UIShopMng mUiShopMng;

    public GameObject mActiveTab;

    public GameObject mPassiveTab;

    public UILabel mSkillBeforeExplain;

    public UILabel mSkillAfterExplain;

    public GameObject mSkillExplainImg;

    public GameObject mActiveMainSlot;

    public GameObject mActiveSubSlot;

    public UILabel mSkillPointInfo;

    public GameObject mActiveSkill1;

    public GameObject mActiveSkill2;

    public GameObject mActiveSkill3;

    public GameObject mActiveSkill4;

    public GameObject mActiveSkill5;

    public GameObject mActiveSkill6;

    public GameObject mActiveSkill7;

    public GameObject mActiveSkill8;

    public GameObject mPassiveSkill1;

    public GameObject mPassiveSkill11;

    public GameObject mPassiveSkill12;

    public GameObject mPassiveSkill13;

    public UISprite mPassiveSkill1Line1;

    public UISprite mPassiveSkill1Line2;

    public UISprite mPassiveSkill1Line3;

    public GameObject mPassiveSkill1Progress1;

    public GameObject mPassiveSkill1Progress2;

    public GameObject mPassiveSkill1Progress3;

    public GameObject mPassiveSkill1Progress4;

    public GameObject mPassiveSkill1Progress5;

    public GameObject mPassiveSkill2;

    public GameObject mPassiveSkill21;

    public GameObject mPassiveSkill22;

    public GameObject mPassiveSkill23;

    public UISprite mPassiveSkill2Line1;

    public UISprite mPassiveSkill2Line2;

    public UISprite mPassiveSkill2Line3;

    public GameObject mPassiveSkill2Progress1;

    public GameObject mPassiveSkill2Progress2;

    public GameObject mPassiveSkill2Progress3;

    public GameObject mPassiveSkill2Progress4;

    public GameObject mPassiveSkill2Progress5;

    public GameObject mPassiveSkill3;

    public GameObject mPassiveSkill31;

    public GameObject mPassiveSkill32;

    public GameObject mPassiveSkill33;

    public UISprite mPassiveSkill3Line1;

    public UISprite mPassiveSkill3Line2;

    public UISprite mPassiveSkill3Line3;

    public GameObject mPassiveSkill3Progress1;

    public GameObject mPassiveSkill3Progress2;

    public GameObject mPassiveSkill3Progress3;

    public GameObject mPassiveSkill3Progress4;

    public GameObject mPassiveSkill3Progress5;

    public UILabel mBeforeExplain;

    public UILabel mAfterExplain;

    public GameObject mExplainArrow;

    public UIAtlas mOutGameAtlas;

    public UIAtlas mSkillIconAtals;

    public GameObject mEffectSkill;

    public UILabel mTab1Text;

    public UILabel mTab2Text;

    public UILabel mLeftBtnSkillText;

    public UILabel mRightBtnSkillText;

    public UILabel mPassiveAttackText;

    public UILabel mPassiveDefenseText;

    public UILabel mPassiveAdventureText;

    public UILabel mBtnLevelUpText;

    public UILabel mBtnResetText;

    /// <summary>
    /// Sum of skill levels for category 1 skills; the active tab's free points are player level
    /// minus this.
    /// </summary>
    private int mActiveSkillPoint;

    /// <summary>
    /// Sum of levels of passive skills whose skill_sub_group is 1; the passive tab's free points
    /// are player level minus this.
    /// </summary>
    private int mPassiveSkillPoint;

    /// <summary>
    /// Free points for the current tab, set by ShowSkillPoint; OnSkillLeveIpProc refuses a
    /// sub_group 1 level-up when this is zero or below.
    /// </summary>
    private int mSkillPoint;

    /// <summary>
    /// Per-group passive progress (groups 8, 9 and 10): plus the level of the sub_group 1 skill,
    /// minus five per level of the group's other skills.
    /// </summary>
    private int mPassiveSkill1ProgressCount;

    private int mPassiveSkill2ProgressCount;

    private int mPassiveSkill3ProgressCount;

    /// <summary>
    /// Index into mSkillList and mSlotList of the highlighted skill, or -1 when nothing is
    /// selected.
    /// </summary>
    private int mSelectSkillArrayId = -1;

    /// <summary>
    /// 0 while the active tab is shown, 1 for the passive tab; it chooses which point total
    /// ShowSkillPoint uses.
    /// </summary>
    private int mTabActiveFlag;

    /// <summary>
    /// Skill index pushed out of the target slot by the pending equip request, or -1; OnNotify
    /// clears its equip flag on success.
    /// </summary>
    private int mRemoveSkillArrayId = -1;

    /// <summary>
    /// Slot (1 main, 2 sub) of the pending equip request, kept until OnNotify applies it locally.
    /// </summary>
    private int mEquipSlot;

    /// <summary>
    /// True when the pending UserSkillManage request is a reset, which makes OnNotify skip the
    /// level-up effect.
    /// </summary>
    private bool mIsSkillReset;

    /// <summary>
    /// Twenty slot objects in a fixed order: indices 0-7 are active skills, and 8-19 are three
    /// passive groups of four.
    /// </summary>
    private List<GameObject> mSlotList = new List<GameObject>();

    /// <summary>
    /// One entry per skill, holding its slot object and data, in the same order as mSlotList.
    /// </summary>
    private List<SkillSlotInfo> mSkillList = new List<SkillSlotInfo>();

    private List<GameObject> mPassiveProgressList1 = new List<GameObject>();

    private List<GameObject> mPassiveProgressList2 = new List<GameObject>();

    private List<GameObject> mPassiveProgressList3 = new List<GameObject>();

    /// <summary>
    /// Skill indices currently shown in the main and sub equip slots, or -1 when a slot is empty.
    /// </summary>
    private int mActiveMainSkillArrayId = -1;

    private int mActiveSubSkillArrayId = -1;

    private void Start()
    {
        ShopSkillInit();
    }

    /// <summary>
    /// Unity calls OnEnable before Start on the first activation, so this first call runs while
    /// mSlotList and mSkillList are still empty.
    /// </summary>
    private void OnEnable()
    {
        ShopSkillReset();
        ObjectSelect(-1);
    }

    public void OnNotify(Constant.DataEvent e)
    {
        // Both finish events share the teardown: close the loading screen and stop observing.
        if (e.Equals(Constant.DataEvent.User_Skill_Manage_Finish) || e.Equals(Constant.DataEvent.User_Skill_Equip_Finish))
        {
            mUiShopMng.mUiMng.OnLoading(Constant.LodingMode.ServerConnect, false);
            if (e.Equals(Constant.DataEvent.User_Skill_Manage_Finish))
            {
                // Commits the server response to local data before SkillDataRefresh reads it
                // again.
                DataMng.instance.ApplyData(Constant.DataEvent.None);
                if (mIsSkillReset)
                {
                    // A reset refreshes at once and redraws the equip slots, with no effect or
                    // one-second delay.
                    OnSkillLevelupComplete();
                    SkillEquipProc();
                }
                else
                {
                    OnSkillLevelupEffectOn();
                }
            }
            else if (e.Equals(Constant.DataEvent.User_Skill_Equip_Finish))
            {
                // Equipping into an occupied slot first clears the flag of the skill it replaced.
                if (mRemoveSkillArrayId >= 0)
                {
                    mSkillList[mRemoveSkillArrayId].ChangeEquipFlag(0);
                }
                mSkillList[mSelectSkillArrayId].ChangeEquipFlag(mEquipSlot);
                ObjectSelect(-1);
                SkillEquipProc();
            }
            DataMng.instance.RemoveObserver(this);
        }
        else if (e.Equals(Constant.DataEvent.User_Skill_Equip_Fail))
        {
            mUiShopMng.mUiMng.OnLoading(Constant.LodingMode.ServerConnect, false);
            mUiShopMng.mUiMng.OnPopUpOpen(90, Constant.DataEvent.None, Constant.MoneyType.None, 0, 0, 0f);
            DataMng.instance.RemoveObserver(this);
        }
    }

    /// <summary>
    /// Plays the level-up effect on the selected slot and blocks input until OnSkillLevelupComplete
    /// runs one second later.
    /// </summary>
    private void OnSkillLevelupEffectOn()
    {
        mUiShopMng.NotInputMaskCtrl(true);
        // Moves the effect under the slot's parent and copies its local position so it overlays
        // that slot.
        mEffectSkill.transform.parent = mSlotList[mSelectSkillArrayId].transform.parent;
        mEffectSkill.transform.localPosition = mSlotList[mSelectSkillArrayId].transform.localPosition;
        mEffectSkill.SetActive(true);
        SoundMng.instance.PlayEfx(Constant.SoundType.UISkillMaster);
        // Invoke looks the method up by name, so renaming OnSkillLevelupComplete would silently
        // stop the refresh and leave the input mask on.
        Invoke("OnSkillLevelupComplete", 1f);
    }

    private void OnSkillLevelupComplete()
    {
        SkillDataRefresh();
        ShowSkillExplain();
        mEffectSkill.SetActive(false);
        mUiShopMng.NotInputMaskCtrl(false);
    }

    private void ShopSkillInit()
    {
        mSlotList.Add(mActiveSkill1);
        mSlotList.Add(mActiveSkill2);
        mSlotList.Add(mActiveSkill3);
        mSlotList.Add(mActiveSkill4);
        mSlotList.Add(mActiveSkill5);
        mSlotList.Add(mActiveSkill6);
        mSlotList.Add(mActiveSkill7);
        mSlotList.Add(mActiveSkill8);
        mSlotList.Add(mPassiveSkill1);
        mSlotList.Add(mPassiveSkill11);
        mSlotList.Add(mPassiveSkill12);
        mSlotList.Add(mPassiveSkill13);
        mSlotList.Add(mPassiveSkill2);
        mSlotList.Add(mPassiveSkill21);
        mSlotList.Add(mPassiveSkill22);
        mSlotList.Add(mPassiveSkill23);
        mSlotList.Add(mPassiveSkill3);
        mSlotList.Add(mPassiveSkill31);
        mSlotList.Add(mPassiveSkill32);
        mSlotList.Add(mPassiveSkill33);
        mPassiveProgressList1.Add(mPassiveSkill1Progress1);
        mPassiveProgressList1.Add(mPassiveSkill1Progress2);
        mPassiveProgressList1.Add(mPassiveSkill1Progress3);
        mPassiveProgressList1.Add(mPassiveSkill1Progress4);
        mPassiveProgressList1.Add(mPassiveSkill1Progress5);
        mPassiveProgressList2.Add(mPassiveSkill2Progress1);
        mPassiveProgressList2.Add(mPassiveSkill2Progress2);
        mPassiveProgressList2.Add(mPassiveSkill2Progress3);
        mPassiveProgressList2.Add(mPassiveSkill2Progress4);
        mPassiveProgressList2.Add(mPassiveSkill2Progress5);
        mPassiveProgressList3.Add(mPassiveSkill3Progress1);
        mPassiveProgressList3.Add(mPassiveSkill3Progress2);
        mPassiveProgressList3.Add(mPassiveSkill3Progress3);
        mPassiveProgressList3.Add(mPassiveSkill3Progress4);
        mPassiveProgressList3.Add(mPassiveSkill3Progress5);
        // Binds each button to OnClick by name, with its list index as the one int argument; for
        // example, clicking mPassiveSkill2 calls OnClick(12).
        for (int i = 0; i < mSlotList.Count; i++)
        {
            mSlotList[i].GetComponent<UIButton>().onClick.Clear();
            EventDelegate eventDelegate = new EventDelegate(this, "OnClick");
            EventDelegate.Parameter parameter = new EventDelegate.Parameter();
            parameter.value = i;
            parameter.expectedType = typeof(int);
            eventDelegate.parameters[0] = parameter;
            EventDelegate.Add(mSlotList[i].GetComponent<UIButton>().onClick, eventDelegate);
        }
        // Refresh must run before ShopSkillReset so that SkillEquipProc and ShowSkillPoint see
        // filled lists.
        SkillDataRefresh();
        ShopSkillReset();
    }

    private void SkillDataRefresh()
    {
        // Totals are zeroed together with the clear; the first call starts from the field
        // defaults.
        if (mSkillList.Count > 0)
        {
            mSkillList.Clear();
            mActiveSkillPoint = 0;
            mPassiveSkillPoint = 0;
            mPassiveSkill1ProgressCount = 0;
            mPassiveSkill2ProgressCount = 0;
            mPassiveSkill3ProgressCount = 0;
        }
        // SkillInfo[i] is bound to mSlotList[i], so more than twenty entries would index past the
        // slot list.
        for (int i = 0; i < UserdataContainer.instance.SkillInfo.Count; i++)
        {
            SkillSlotInfo skillSlotInfo = new SkillSlotInfo();
            UserSkillnfo skillInfo = UserdataContainer.instance.SkillInfo[i];
            mSlotList[i].GetComponent<UIShopSkillSlotMng>().SetSlotInfo(skillInfo);
            skillSlotInfo.SetObject(mSlotList[i], skillInfo);
            if (skillInfo.skill_category == 1)
            {
                mActiveSkillPoint += skillInfo.skill_level;
            }
            else
            {
                if (skillInfo.skill_sub_group == 1)
                {
                    mPassiveSkillPoint += skillInfo.skill_level;
                }
                // Example for group 8: sub_group 1 at level 7 plus one other skill at level 1
                // gives 7 - 5 = 2, which lights two progress marks.
                switch (skillInfo.skill_group)
                {
                case 8:
                    mPassiveSkill1ProgressCount += ((skillInfo.skill_sub_group != 1) ? (skillInfo.skill_level * 5 * -1) : skillInfo.skill_level);
                    break;
                case 9:
                    mPassiveSkill2ProgressCount += ((skillInfo.skill_sub_group != 1) ? (skillInfo.skill_level * 5 * -1) : skillInfo.skill_level);
                    break;
                case 10:
                    mPassiveSkill3ProgressCount += ((skillInfo.skill_sub_group != 1) ? (skillInfo.skill_level * 5 * -1) : skillInfo.skill_level);
                    break;
                }
            }
            mSkillList.Add(skillSlotInfo);
        }
        ShowSkillPoint();
    }

    private void ShowSkillPoint()
    {
        // On the active tab, slots 2 to 7 whose limit_level the player has reached hide their
        // fourth child; slots 0 and 1 are never checked here.
        if (mTabActiveFlag == 0)
        {
            mSkillPoint = UserdataContainer.instance.PlayerInfo.level - mActiveSkillPoint;
            for (int i = 2; i <= 7; i++)
            {
                // The Count check skips this loop when OnEnable runs before ShopSkillInit has
                // filled mSlotList.
                if (UserdataContainer.instance.SkillInfo[i].limit_level <= UserdataContainer.instance.PlayerInfo.level && mSlotList.Count > 0)
                {
                    mSlotList[i].transform.GetChild(3).gameObject.SetActive(false);
                }
            }
        }
        else
        {
            mSkillPoint = UserdataContainer.instance.PlayerInfo.level - mPassiveSkillPoint;
            // Mark j is on when progress is at least j + 1, so a progress of 3 shows marks 1-3,
            // and zero or negative shows none.
            for (int j = 0; j < mPassiveProgressList1.Count; j++)
            {
                if (mPassiveSkill1ProgressCount >= j + 1)
                {
                    mPassiveProgressList1[j].SetActive(true);
                }
                else
                {
                    mPassiveProgressList1[j].SetActive(false);
                }
            }
            // At 5 or more the group's lines are drawn fully opaque; OnSkillLeveIpProc uses the
            // same threshold to unlock the group's other skills.
            if (mPassiveSkill1ProgressCount >= 5)
            {
                mPassiveSkill1Line1.alpha = 1f;
                mPassiveSkill1Line2.alpha = 1f;
                mPassiveSkill1Line3.alpha = 1f;
            }
            else
            {
                mPassiveSkill1Line1.alpha = 0.3f;
                mPassiveSkill1Line2.alpha = 0.3f;
                mPassiveSkill1Line3.alpha = 0.3f;
            }
            for (int k = 0; k < mPassiveProgressList2.Count; k++)
            {
                if (mPassiveSkill2ProgressCount >= k + 1)
                {
                    mPassiveProgressList2[k].SetActive(true);
                }
                else
                {
                    mPassiveProgressList2[k].SetActive(false);
                }
            }
            if (mPassiveSkill2ProgressCount >= 5)
            {
                mPassiveSkill2Line1.alpha = 1f;
                mPassiveSkill2Line2.alpha = 1f;
                mPassiveSkill2Line3.alpha = 1f;
            }
            else
            {
                mPassiveSkill2Line1.alpha = 0.3f;
                mPassiveSkill2Line2.alpha = 0.3f;
                mPassiveSkill2Line3.alpha = 0.3f;
            }
            for (int l = 0; l < mPassiveProgressList3.Count; l++)
            {
                if (mPassiveSkill3ProgressCount >= l + 1)
                {
                    mPassiveProgressList3[l].SetActive(true);
                }
                else
                {
                    mPassiveProgressList3[l].SetActive(false);
                }
            }
            if (mPassiveSkill3ProgressCount >= 5)
            {
                mPassiveSkill3Line1.alpha = 1f;
                mPassiveSkill3Line2.alpha = 1f;
                mPassiveSkill3Line3.alpha = 1f;
            }
            else
            {
                mPassiveSkill3Line1.alpha = 0.3f;
                mPassiveSkill3Line2.alpha = 0.3f;
                mPassiveSkill3Line3.alpha = 0.3f;
            }
        }
        mSkillPointInfo.text = Constant.LoadLanguageText("UI_Shop_Skill_4") + " : " + mSkillPoint;
    }

    /// <summary>
    /// Returns the page to the active tab with no selection and redraws the equip slots from
    /// mSkillList.
    /// </summary>
    public void ShopSkillReset()
    {
        mSkillBeforeExplain.text = string.Empty;
        mSkillAfterExplain.text = string.Empty;
        mSkillExplainImg.SetActive(false);
        mTabActiveFlag = 0;
        SkillEquipProc();
        OnEnableActiveTab();
        TextSetting();
    }

    /// <summary>
    /// Uses each label's current text as the language key and replaces it with the looked-up
    /// result.
    /// </summary>
    private void TextSetting()
    {
        mTab1Text.text = Constant.LoadLanguageText(mTab1Text.text);
        mTab2Text.text = Constant.LoadLanguageText(mTab2Text.text);
        mLeftBtnSkillText.text = Constant.LoadLanguageText(mLeftBtnSkillText.text);
        mRightBtnSkillText.text = Constant.LoadLanguageText(mRightBtnSkillText.text);
        mPassiveAttackText.text = Constant.LoadLanguageText(mPassiveAttackText.text);
        mPassiveDefenseText.text = Constant.LoadLanguageText(mPassiveDefenseText.text);
        mPassiveAdventureText.text = Constant.LoadLanguageText(mPassiveAdventureText.text);
        mBtnLevelUpText.text = Constant.LoadLanguageText(mBtnLevelUpText.text);
        mBtnResetText.text = Constant.LoadLanguageText(mBtnResetText.text);
    }

    /// <summary>
    /// Clears both equip slots, then fills them from every skill whose equip_slot is above zero.
    /// </summary>
    private void SkillEquipProc()
    {
        EquipSlotInit(-1);
        for (int i = 0; i < mSkillList.Count; i++)
        {
            if (mSkillList[i].GetSkillInfo().equip_slot > 0)
            {
                EquipSlotInit(i);
            }
        }
    }

    private void EquipSlotInit(int setArrayId)
    {
        // Only equip_slot values 1 and 2 are drawn; any other positive value is ignored.
        if (setArrayId >= 0)
        {
            if (mSkillList[setArrayId].GetSkillInfo().equip_slot == 1)
            {
                mActiveMainSkillArrayId = setArrayId;
                mActiveMainSlot.transform.GetChild(1).gameObject.SetActive(true);
                mActiveMainSlot.transform.GetChild(2).gameObject.SetActive(false);
                UISprite mainSkillIcon = mActiveMainSlot.transform.GetChild(1).gameObject.GetComponent<UISprite>();
                mainSkillIcon.atlas = mSkillIconAtals;
                // The icon sprite name is "active_0" followed by the skill number, for example
                // skill_no 3 gives "active_03".
                mainSkillIcon.spriteName = "active_0" + mSkillList[setArrayId].GetSkillInfo().skill_no;
            }
            else if (mSkillList[setArrayId].GetSkillInfo().equip_slot == 2)
            {
                mActiveSubSkillArrayId = setArrayId;
                mActiveSubSlot.transform.GetChild(1).gameObject.SetActive(true);
                mActiveSubSlot.transform.GetChild(2).gameObject.SetActive(false);
                UISprite subSkillIcon = mActiveSubSlot.transform.GetChild(1).gameObject.GetComponent<UISprite>();
                subSkillIcon.atlas = mSkillIconAtals;
                subSkillIcon.spriteName = "active_0" + mSkillList[setArrayId].GetSkillInfo().skill_no;
            }
        }
        else
        {
            // Empty state for both slots: child 0 and the icon (child 1) hidden, child 2 shown.
            mActiveMainSkillArrayId = -1;
            mActiveMainSlot.transform.GetChild(0).gameObject.SetActive(false);
            mActiveMainSlot.transform.GetChild(1).gameObject.SetActive(false);
            mActiveMainSlot.transform.GetChild(2).gameObject.SetActive(true);
            mActiveSubSkillArrayId = -1;
            mActiveSubSlot.transform.GetChild(0).gameObject.SetActive(false);
            mActiveSubSlot.transform.GetChild(1).gameObject.SetActive(false);
            mActiveSubSlot.transform.GetChild(2).gameObject.SetActive(true);
        }
    }

    public void OnEnableActiveTab()
    {
        mActiveTab.SetActive(true);
        mPassiveTab.SetActive(false);
        mTabActiveFlag = 0;
        ObjectSelect(-1);
        ShowSkillPoint();
    }

    public void OnEnablePassiveTab()
    {
        mActiveTab.SetActive(false);
        mPassiveTab.SetActive(true);
        mTabActiveFlag = 1;
        ObjectSelect(-1);
        ShowSkillPoint();
    }

    /// <summary>
    /// Passing -1, or any index outside the list, clears the selection and empties the explanation.
    /// </summary>
    private void ObjectSelect(int objIndex)
    {
        mSelectSkillArrayId = -1;
        mActiveMainSlot.transform.GetChild(0).gameObject.SetActive(false);
        mActiveSubSlot.transform.GetChild(0).gameObject.SetActive(false);
        for (int i = 0; i < mSkillList.Count; i++)
        {
            if (i == objIndex)
            {
                mSkillList[i].GetSlotInfo().transform.GetChild(0).gameObject.SetActive(true);
                UserSkillnfo skillInfo = mSkillList[i].GetSkillInfo();
                // The equip slots' child 0 is shown only for a learned skill that is not already
                // in that slot.
                if (mActiveMainSkillArrayId != i && skillInfo.skill_level > 0)
                {
                    mActiveMainSlot.transform.GetChild(0).gameObject.SetActive(true);
                }
                if (mActiveSubSkillArrayId != i && skillInfo.skill_level > 0)
                {
                    mActiveSubSlot.transform.GetChild(0).gameObject.SetActive(true);
                }
                mSelectSkillArrayId = i;
            }
            else
            {
                mSkillList[i].GetSlotInfo().transform.GetChild(0).gameObject.SetActive(false);
            }
        }
        ShowSkillExplain();
    }

    private void ShowSkillExplain()
    {
        if (mSelectSkillArrayId >= 0)
        {
            UserSkillnfo skillInfo = mSkillList[mSelectSkillArrayId].GetSkillInfo();
            float beforeValue1 = 0f;
            float beforeValue2 = 0f;
            float afterValue1 = 0f;
            float afterValue2 = 0f;
            mExplainArrow.SetActive(true);
            // Indices below 8 are active skills and read ActiveSkillMetas, where "before" is level
            // - 1 and "after" is the current level. For example, MpBase 10, MpByLv 2 and level 3
            // give 14 before and 16 after.
            if (mSelectSkillArrayId < 8)
            {
                beforeValue1 = Constant.ActiveSkillMetas[mSelectSkillArrayId].MpBase + Constant.ActiveSkillMetas[mSelectSkillArrayId].MpByLv * (skillInfo.skill_level - 1);
                afterValue1 = Constant.ActiveSkillMetas[mSelectSkillArrayId].MpBase + Constant.ActiveSkillMetas[mSelectSkillArrayId].MpByLv * skillInfo.skill_level;
                // The second value is multiplied by 100 for display, so ValBase 0.2 is shown as
                // 20.
                beforeValue2 = Constant.ActiveSkillMetas[mSelectSkillArrayId].ValBase * 100f + Constant.ActiveSkillMetas[mSelectSkillArrayId].ValByLv * (skillInfo.skill_level - 1) * 100f;
                afterValue2 = Constant.ActiveSkillMetas[mSelectSkillArrayId].ValBase * 100f + Constant.ActiveSkillMetas[mSelectSkillArrayId].ValByLv * skillInfo.skill_level * 100f;
            }
            else
            {
                // Passive skills read arrays indexed by the full slot index (8-19). Here "before"
                // is the current level and "after" is level + 1.
                beforeValue1 = Constant.SKILL_DEFAULT_VALUE1[mSelectSkillArrayId] + Constant.SKILL_GROWTH_VALUE1[mSelectSkillArrayId] * skillInfo.skill_level;
                beforeValue2 = Constant.SKILL_DEFAULT_VALUE2[mSelectSkillArrayId] + Constant.SKILL_GROWTH_VALUE2[mSelectSkillArrayId] * skillInfo.skill_level;
                afterValue1 = Constant.SKILL_DEFAULT_VALUE1[mSelectSkillArrayId] + Constant.SKILL_GROWTH_VALUE1[mSelectSkillArrayId] * (skillInfo.skill_level + 1);
                afterValue2 = Constant.SKILL_DEFAULT_VALUE2[mSelectSkillArrayId] + Constant.SKILL_GROWTH_VALUE2[mSelectSkillArrayId] * (skillInfo.skill_level + 1);
            }
            // The text key is "UI_Skill_" plus the one-based index, and {v1} and {v2} are replaced
            // with the computed values.
            mBeforeExplain.text = Constant.LoadLanguageText("UI_Skill_" + (mSelectSkillArrayId + 1).ToString()).Replace("{v1}", beforeValue1.ToString()).Replace("{v2}", beforeValue2.ToString());
            if (skillInfo.skill_level >= skillInfo.skill_max_level)
            {
                mAfterExplain.text = Constant.LoadLanguageText("UI_Shop_Skill_11");
            }
            else
            {
                mAfterExplain.text = Constant.LoadLanguageText("UI_Skill_" + (mSelectSkillArrayId + 1).ToString()).Replace("{v1}", afterValue1.ToString()).Replace("{v2}", afterValue2.ToString());
            }
        }
        else
        {
            mBeforeExplain.text = string.Empty;
            mAfterExplain.text = string.Empty;
            mExplainArrow.SetActive(false);
        }
    }

    public void OnMainSkillEquip()
    {
        if (mSelectSkillArrayId >= 0)
        {
            OnSkillEquip(1);
        }
    }

    public void OnSubSkillEquip()
    {
        if (mSelectSkillArrayId >= 0)
        {
            OnSkillEquip(2);
        }
    }

    /// <summary>
    /// Sends an equip request for the selected skill if it has a level above zero. The form names
    /// the skill currently in the target slot as the one removed, or 0 when that slot is empty.
    /// </summary>
    private void OnSkillEquip(int equipSlot)
    {
        WWWForm sendForm = new WWWForm();
        mEquipSlot = 0;
        mRemoveSkillArrayId = -1;
        if (mSelectSkillArrayId >= 0 && mSkillList[mSelectSkillArrayId].GetSkillInfo().skill_level > 0)
        {
            sendForm.AddField("equip_skill_no", mSkillList[mSelectSkillArrayId].GetSkillInfo().skill_no);
            if (equipSlot == 1 && mActiveMainSkillArrayId >= 0)
            {
                sendForm.AddField("remove_skill_no", mSkillList[mActiveMainSkillArrayId].GetSkillInfo().skill_no);
                mRemoveSkillArrayId = mActiveMainSkillArrayId;
            }
            else if (equipSlot == 2 && mActiveSubSkillArrayId >= 0)
            {
                sendForm.AddField("remove_skill_no", mSkillList[mActiveSubSkillArrayId].GetSkillInfo().skill_no);
                mRemoveSkillArrayId = mActiveSubSkillArrayId;
            }
            else
            {
                sendForm.AddField("remove_skill_no", 0);
            }
            sendForm.AddField("equip_slot", equipSlot);
            mEquipSlot = equipSlot;
            // Choosing the slot that already holds the selected skill sends nothing.
            if (mSelectSkillArrayId != mRemoveSkillArrayId)
            {
                DataMng.instance.AddObserver(this);
                mUiShopMng.mUiMng.OnLoading(Constant.LodingMode.ServerConnect, true);
                NetworkMng.instance.OnServerRequest(Constant.ServerRequestType.UserSkillEquip, sendForm);
            }
        }
    }

    public void OnClick(int objIndex)
    {
        ObjectSelect(objIndex);
    }

    /// <summary>
    /// Checks run in order: max level (popup 47), free points for sub_group 1 skills (6), group
    /// progress of 5 for other skills in groups 8-10 (14), then the level requirement (46).
    /// </summary>
    public void OnSkillLeveIpProc()
    {
        if (mSelectSkillArrayId == -1)
        {
            return;
        }
        UserSkillnfo skillInfo = mSkillList[mSelectSkillArrayId].GetSkillInfo();
        if (skillInfo.skill_level >= skillInfo.skill_max_level)
        {
            mUiShopMng.mUiMng.OnPopUpOpen(47, Constant.DataEvent.None, Constant.MoneyType.None, 0, 0, 0f);
            return;
        }
        if (skillInfo.skill_sub_group == 1)
        {
            // mSkillPoint belongs to whichever tab ShowSkillPoint last computed.
            if (mSkillPoint <= 0)
            {
                mUiShopMng.mUiMng.OnPopUpOpen(6, Constant.DataEvent.None, Constant.MoneyType.None, 0, 0, 0f);
                return;
            }
        }
        else if (skillInfo.skill_group == 8)
        {
            if (mPassiveSkill1ProgressCount < 5)
            {
                mUiShopMng.mUiMng.OnPopUpOpen(14, Constant.DataEvent.None, Constant.MoneyType.None, 0, 0, 0f);
                return;
            }
        }
        else if (skillInfo.skill_group == 9)
        {
            if (mPassiveSkill2ProgressCount < 5)
            {
                mUiShopMng.mUiMng.OnPopUpOpen(14, Constant.DataEvent.None, Constant.MoneyType.None, 0, 0, 0f);
                return;
            }
        }
        else if (skillInfo.skill_group == 10 && mPassiveSkill3ProgressCount < 5)
        {
            mUiShopMng.mUiMng.OnPopUpOpen(14, Constant.DataEvent.None, Constant.MoneyType.None, 0, 0, 0f);
            return;
        }
        if (skillInfo.limit_level > UserdataContainer.instance.PlayerInfo.level)
        {
            mUiShopMng.mUiMng.OnPopUpOpen(46, Constant.DataEvent.None, Constant.MoneyType.None, 0, 0, 0f);
            return;
        }
        WWWForm sendForm = new WWWForm();
        // manage_type 1 requests a level-up of the skill given by skill_no.
        sendForm.AddField("manage_type", 1);
        sendForm.AddField("skill_no", skillInfo.skill_no);
        DataMng.instance.AddObserver(this);
        mIsSkillReset = false;
        mUiShopMng.mUiMng.OnLoading(Constant.LodingMode.ServerConnect, true);
        NetworkMng.instance.OnServerRequest(Constant.ServerRequestType.UserSkillManage, sendForm);
    }

    /// <summary>
    /// Opens popup 52 with a gem cost of 300 when the player holds at least 300 gems, and popup 4
    /// otherwise; no request is sent here.
    /// </summary>
    public void OnSkillResetProc()
    {
        if (UserdataContainer.instance.PlayerInfo.gem >= 300)
        {
            mUiShopMng.mUiMng.OnPopUpOpen(52, Constant.DataEvent.None, Constant.MoneyType.Gem, 300, 0, 0f);
        }
        else
        {
            mUiShopMng.mUiMng.OnPopUpOpen(4, Constant.DataEvent.None, Constant.MoneyType.None, 0, 0, 0f);
        }
    }

    /// <summary>
    /// manage_type 2 with skill_no 0 requests a reset; OnNotify then refreshes without the effect
    /// and redraws the equip slots.
    /// </summary>
    public void ResetSkill()
    {
        WWWForm sendForm = new WWWForm();
        sendForm.AddField("manage_type", 2);
        sendForm.AddField("skill_no", 0);
        DataMng.instance.AddObserver(this);
        mIsSkillReset = true;
        mUiShopMng.mUiMng.OnLoading(Constant.LodingMode.ServerConnect, true);
        NetworkMng.instance.OnServerRequest(Constant.ServerRequestType.UserSkillManage, sendForm);
    }
}
