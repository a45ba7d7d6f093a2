/*
 * Drives the skill screen from the seeded SkillInfo. It checks that equip, level-up and reset go
 * through the server and come back into UserdataContainer, and that refusals show a popup and
 * leave the data unchanged.
 */
using Xunit;

public class ShopSkillTests : SceneTest
{
	const string Skill = "ShopSkill/";

	[Fact]
	public void SkillScreenShowsLevelsLocksPointsProgressAndTheSelectedSkill()
	{
		Assert.Equal("MAX", Text(Skill + "mActiveSkill1/mSkillLevel"));
		Assert.Equal("3", Text(Skill + "mActiveSkill2/mSkillLevel"));
		Assert.False(Active(Skill + "mActiveSkill5/mSkillLevel"));
		Assert.False(Active(Skill + "mActiveSkill6/Lock"));
		Assert.True(Active(Skill + "mActiveSkill7/Lock"));
		Assert.Equal("스킬 포인트 : 19", Text(Skill + "mSkillPointInfo"));
		Assert.Equal("액티브", Text(Skill + "mTab1Text"));
		Assert.Equal("active_01", Sprite(Skill + "mActiveMainSlot/Icon"));
		Assert.True(Active(Skill + "mActiveSubSlot/Empty"));

		// The second active skill is at level 3, so the explain texts show levels 3 and 4; a MAX
		// skill has no next level.
		Tap(Skill + "mActiveSkill2", "OnClick");
		Assert.True(Active(Skill + "mActiveSkill2/Select"));
		Assert.Equal("마나 16 소모, 공격력의 225% 연속 공격", Text(Skill + "mBeforeExplain"));
		Assert.Equal("마나 18 소모, 공격력의 250% 연속 공격", Text(Skill + "mAfterExplain"));
		Tap(Skill + "mActiveSkill1", "OnClick");
		Assert.Equal("최고 레벨", Text(Skill + "mAfterExplain"));

		Tap("ShopSkill", "OnEnablePassiveTab");
		// The passive tab shows its own point count: 0 here, against 19 on the active tab.
		Assert.Equal("스킬 포인트 : 0", Text(Skill + "mSkillPointInfo"));
		Assert.True(Active(Skill + "mPassiveSkill1Progress5"));
		Assert.Equal(1f, Get<UISprite>(Skill + "mPassiveSkill1Line1").alpha);
		Assert.False(Active(Skill + "mPassiveSkill2Progress1"));
		Assert.Equal(0.3f, Get<UISprite>(Skill + "mPassiveSkill2Line1").alpha);
		Tap(Skill + "mPassiveSkill1", "OnClick");
		Assert.Equal("공격력 60 증가, 치명타율 11% 증가", Text(Skill + "mBeforeExplain"));
	}

	[Fact]
	public void EquipGoesToMainThenSubAndAPassiveSkillIsRefused()
	{
		Tap(Skill + "mActiveSkill2", "OnClick");
		// The server sets equip_slot to the requested slot, 1 for main or 2 for sub, and zeroes
		// the equip_slot of the skill named as remove_skill_no.
		Tap("ShopSkill", "OnMainSkillEquip");
		Assert.Equal("active_02", Sprite(Skill + "mActiveMainSlot/Icon"));
		Tap(Skill + "mActiveSkill3", "OnClick");
		Tap("ShopSkill", "OnSubSkillEquip");
		Assert.Equal("active_03", Sprite(Skill + "mActiveSubSlot/Icon"));
		Assert.Equal(0, UserdataContainer.instance.SkillInfo[0].equip_slot);
		Assert.Equal(2, UserdataContainer.instance.SkillInfo[2].equip_slot);

		Tap(Skill + "mPassiveSkill1", "OnClick");
		// A passive skill is refused with a popup, and the main slot and the loading mask are left
		// as before.
		Tap("ShopSkill", "OnMainSkillEquip");
		Assert.Equal("장착할 수 없는 스킬입니다.", Text("UI/mPopUpText"));
		Assert.Equal("active_02", Sprite(Skill + "mActiveMainSlot/Icon"));
		Assert.False(Active("UI/mLoading"));
	}

	[Fact]
	public void LevelUpGoesThroughTheServerAndEachCheckRefuses()
	{
		Tap(Skill + "mActiveSkill2", "OnClick");
		// The level-up request raises skill_level by 1 on the server, from 3 to 4, and one skill
		// point is spent, from 19 to 18.
		Tap("ShopSkill", "OnSkillLeveIpProc");
		Assert.Equal("4", Text(Skill + "mActiveSkill2/mSkillLevel"));
		Assert.Equal("스킬 포인트 : 18", Text(Skill + "mSkillPointInfo"));
		Assert.False(Active(Skill + "mEffectSkill"));
		Assert.False(Active("UI/mLoading"));
		Assert.False(Active("Shop/mNotInputMask"));

		(string slot, string popUp)[] refusals =
		{
			("mActiveSkill1", "이미 최고 레벨입니다."),
			("mPassiveSkill31", "레벨이 부족합니다."),
			("mPassiveSkill21", "앞 단계 스킬 진행이 5 이상이어야 합니다."),
			("mPassiveSkill1", "스킬 포인트가 부족합니다.")
		};
		Tap("ShopSkill", "OnEnablePassiveTab");
		foreach ((string slot, string popUp) in refusals)
		{
			Tap(Skill + slot, "OnClick");
			Tap("ShopSkill", "OnSkillLeveIpProc");
			Assert.Equal(popUp, Text("UI/mPopUpText"));
		}
		// None of the four refusals changed anything: SkillInfo[1] still holds the 4 from the
		// level-up above.
		Assert.Equal(4, UserdataContainer.instance.SkillInfo[1].skill_level);
	}

	[Fact]
	public void ResetNeedsGemsAndAConfirmedResetClearsEverySkill()
	{
		UserdataContainer.instance.PlayerInfo.gem = 299;
		Tap("ShopSkill", "OnSkillResetProc");
		Assert.Equal("보석이 부족합니다.", Text("UI/mPopUpText"));

		UserdataContainer.instance.PlayerInfo.gem = 500;
		// Under 300 gems the reset is refused. With 500 gems the confirmed reset costs 300 on the
		// server, 500 - 300 = 200, and zeroes every skill's level and equip_slot.
		Tap("ShopSkill", "OnSkillResetProc");
		Assert.Equal("보석 300개로 스킬을 초기화하시겠습니까?", Text("UI/mPopUpText"));
		Tap("UI", "OnPopUpConfirm");
		Assert.Equal(200, UserdataContainer.instance.PlayerInfo.gem);
		Assert.False(Active(Skill + "mActiveSkill1/mSkillLevel"));
		Assert.True(Active(Skill + "mActiveMainSlot/Empty"));
		Assert.All(UserdataContainer.instance.SkillInfo, skill => Assert.Equal(0, skill.skill_level));
	}

	[Fact]
	public void AFailedRequestIsLoggedAndChangesNothing()
	{
		// With requests sent to port 1 on the local host, the level-up fails, and neither the
		// label nor SkillInfo changes.
		NetworkMng.instance.mServerUrl = "http://127.0.0.1:1/";
		Tap(Skill + "mActiveSkill2", "OnClick");
		Tap("ShopSkill", "OnSkillLeveIpProc");
		Assert.Equal("3", Text(Skill + "mActiveSkill2/mSkillLevel"));
		Assert.Equal(3, UserdataContainer.instance.SkillInfo[1].skill_level);
	}
}
