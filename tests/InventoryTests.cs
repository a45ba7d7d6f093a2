/*
 * Drives the inventory, rank-popup and temp-storage screens built from the seeded user data. Each
 * test taps objects by path, sometimes edits UserdataContainer and calls DataMng.ApplyData itself,
 * then checks labels, sprites, positions and active flags. Bag card numbers follow the order
 * RefreshInventory gives: equipment sorted by inven_id, with worn items included.
 */
using UnityEngine;
using Xunit;

public class InventoryTests : SceneTest
{
	const string Status = "Inventory/mUiInventoryStatusMng/";
	const string Compare = "Inventory/mUiItemCompareMng/";

	[Fact]
	public void StatusPanelShowsWornStatsAndDoublesStrengthWithBothHands()
	{
		Assert.Equal("공격력", Text(Status + "mAttack_name"));
		Assert.Equal("힘", Text(Status + "mStatus_1"));
		Assert.Equal("50", Text(Status + "mAttack"));
		Assert.Equal("30", Text(Status + "mDefence"));
		Assert.Equal("10", Text(Status + "mStatus_val_1"));
		Assert.Equal("500", Text(Status + "mStatus_val_9"));
		Assert.Equal("5", Text(Status + "mStatus_val_10"));
		Assert.Equal("610", Text(Status + "mStatus_val_18"));

		// Wears the item with inven_id 4 in the right hand as well. The change shows only after
		// ApplyData and a RefreshStatus message, raising strength from 10 to 36 and attack from 50
		// to 90.
		UserdataContainer.instance.PlayerEquipment[4].state = (int)Constant.EquipState.EquipRightHand;
		DataMng.instance.ApplyData(Constant.DataEvent.None);
		Tap("Inventory/mUiInventoryStatusMng", "RefreshStatus");
		Assert.Equal("36", Text(Status + "mStatus_val_1"));
		Assert.Equal("90", Text(Status + "mAttack"));
	}

	[Fact]
	public void ItemCardShowsWornSocketedItemEmptySlotsAndRankComponent()
	{
		const string head = "Inventory/mEquipHead/";
		Assert.Equal("+5", Text(head + "mItemLevel"));
		Assert.Equal("helmet_01", Sprite(head + "mItemImg"));
		Assert.Equal("mItemEquipAtlas", Get<UISprite>(head + "mItemImg").atlas.name);
		Assert.Equal(0.8f, Get<UISprite>(head + "mItemBackground").color.b);
		Assert.Equal("stone_fire", Sprite(head + "mComponent1"));
		Assert.True(Get<UISprite>(head + "mComponent2").enabled);
		Assert.False(Get<UISprite>(head + "mComponent3").enabled);
		// Worn items stay in the bag list, so bag card 0, the worn helmet with the lowest
		// inven_id, also carries the worn mark.
		Assert.True(Active(head + "mItemEquipImg"));
		Assert.True(Active("Inventory/mInvenCards0/mItemEquipImg"));
		Assert.False(Active("Inventory/mInvenCards3/mItemEquipImg"));

		Assert.True(Active("Inventory/mEquipNecklace/mItemEmpty"));
		Assert.Equal("empty_ring", Sprite("Inventory/mEquipNecklace/mEquipSlotImg"));
		Assert.Equal("empty_glove", Sprite("Inventory/mEquipRightHand/mEquipSlotImg"));
		// The empty right-hand slot reuses the glove image, mirrored by a negative x scale.
		Assert.Equal(-1f, GameObject.Find("Inventory/mEquipRightHand/mEquipSlotImg").transform.localScale.x);
		// Card 9 is past the end of the equipment list, so it shows the empty bag slot.
		Assert.Equal("inventoryslot", Sprite("Inventory/mInvenCards9/mEmptyImg"));

		Assert.Equal("stone_ice", Sprite("RankPopup/mRankCards0/mComponent1"));
	}

	[Fact]
	public void SelectingABagCardOpensTheCompareWindowAndDeselectsTheOthers()
	{
		// Outside decomposition mode, one selection opens the compare window with a single item at
		// x -180.
		Tap("Inventory/mInvenCards4", "OnItemCardSelect");
		Assert.True(Active("Inventory/mInvenCards4/mItemSelect"));
		Assert.True(Active("Inventory/mUiItemCompareMng"));
		Assert.Equal("ring_02", Sprite(Compare + "mBeforeItemDetailInfo/mItemCard/mItemImg"));
		Assert.Equal(-180f, GameObject.Find(Compare + "mBeforeItemDetailInfo").transform.localPosition.x);
		Assert.False(Active(Compare + "mAfterItemDetailInfo"));
		Assert.True(Active(Compare + "mBeforeItemDetailInfo/mComponuntEquipBtn"));

		// Selecting card 5 deselects card 4. Tapping card 5 again clears the selection and hides
		// the window.
		Tap("Inventory/mInvenCards5", "OnItemCardSelect");
		Assert.False(Active("Inventory/mInvenCards4/mItemSelect"));
		Assert.Equal("armor_01", Sprite(Compare + "mBeforeItemDetailInfo/mItemCard/mItemImg"));

		Tap("Inventory/mInvenCards5", "OnItemCardSelect");
		Assert.False(Active("Inventory/mInvenCards5/mItemSelect"));
		Assert.False(Active("Inventory/mUiItemCompareMng"));
	}

	[Fact]
	public void DecompositionModeSelectsSeveralCards()
	{
		// In DecompositionMode SetSelectItemArrayIndex deselects nothing, so both picks stay
		// selected.
		Tap("Inventory", "SetInventoryMode", (int)Constant.InventoryMode.DecompositionMode);
		Tap("Inventory/mInvenCards3", "OnItemCardSelect");
		Tap("Inventory/mInvenCards4", "OnItemCardSelect");
		Assert.True(Active("Inventory/mInvenCards3/mItemSelect"));
		Assert.True(Active("Inventory/mInvenCards4/mItemSelect"));
	}

	[Fact]
	public void ShopMaterialTabTakesMaterialsIntoFreeSlotsAndGivesThemBack()
	{
		// ShopMode switches to the Material tab, where card 0 is iron ore with a count of 5.
		Tap("Inventory", "SetInventoryMode", (int)Constant.InventoryMode.ShopMode);
		Assert.Equal("ore_iron", Sprite("Inventory/mInvenCards0/mItemImg"));
		Assert.Equal("mItemMaterialAtlas", Get<UISprite>("Inventory/mInvenCards0/mItemImg").atlas.name);
		Assert.Equal("+5", Text("Inventory/mInvenCards0/mItemCount"));
		Assert.Equal("enhanceweapon_empty", Sprite("Inventory/mMaterialSlotCards0/mEmptyImg"));

		// 슬롯 셋이 차면 더 가져가지 않는다
		for (int i = 0; i < 4; i++)
			Tap("Inventory/mInvenCards0", "OnItemCardSelect");
		// The count of 5 minus the 3 taps that found a slot gives +2, and a slot card shows no
		// count.
		Assert.Equal("+2", Text("Inventory/mInvenCards0/mItemCount"));
		Assert.Equal("ore_iron", Sprite("Inventory/mMaterialSlotCards2/mItemImg"));
		Assert.Equal("", Text("Inventory/mMaterialSlotCards2/mItemCount"));

		// Tapping a filled slot empties it, and RemoveMaterialSelectItem gives one back: 2 + 1 =
		// 3.
		Tap("Inventory/mMaterialSlotCards0", "OnItemCardSelect");
		Assert.True(Active("Inventory/mMaterialSlotCards0/mItemEmpty"));
		Assert.Equal("+3", Text("Inventory/mInvenCards0/mItemCount"));
	}

	[Fact]
	public void RankCardOpensItsDetailAndTempStoragePicksRunOut()
	{
		Tap("RankPopup/mRankCards0", "OnItemCardSelect");
		Assert.True(Active("RankPopup/mItemDetailInfo"));
		Assert.Equal("sword_01", Sprite("RankPopup/mItemDetailInfo/mItemCard/mItemImg"));
		Assert.Equal("120", Text("RankPopup/mItemDetailInfo/mBattlePoint"));

		// The seed allows two temp-storage picks. After two the counter reads 0 and the third tap
		// is refused; dropping card 0 gives one pick back.
		Tap("TempStorage/mTempCards0", "OnItemCardSelect");
		Tap("TempStorage/mTempCards1", "OnItemCardSelect");
		Tap("TempStorage/mTempCards2", "OnItemCardSelect");
		Assert.False(Active("TempStorage/mTempCards2/mItemSelect"));
		Assert.Equal("0", Text("TempStorage/mSelectCountText"));
		Tap("TempStorage/mTempCards0", "OnItemCardSelect");
		Assert.False(Active("TempStorage/mTempCards0/mItemSelect"));
		Assert.Equal("1", Text("TempStorage/mSelectCountText"));
	}

	[Fact]
	public void QuickEquipWearsTheItemAndASecondRingGoesToTheNecklaceSlot()
	{
		// Card 3 is the right-hand glove. Quick equip reaches the same strength of 36 as the first
		// test and closes the compare window through index -1.
		Tap("Inventory/mInvenCards3", "OnItemCardSelect");
		Tap("Inventory/mUiItemCompareMng", "OnItemQuickEquip");
		Assert.Equal("glove_right_01", Sprite("Inventory/mEquipRightHand/mItemImg"));
		Assert.Equal("36", Text(Status + "mStatus_val_1"));
		Assert.False(Active("Inventory/mUiItemCompareMng"));

		// With the ring slot taken by ring_01, the second ring lands in the necklace slot.
		Tap("Inventory/mInvenCards4", "OnItemCardSelect");
		Tap("Inventory/mUiItemCompareMng", "OnItemQuickEquip");
		Assert.Equal("ring_02", Sprite("Inventory/mEquipNecklace/mItemImg"));
		Assert.Equal("ring_01", Sprite("Inventory/mEquipRing/mItemImg"));
		Assert.Equal("20", Text(Status + "mStatus_val_7"));
	}

	[Fact]
	public void CompareShowsTheWornItemBesideTheSelectedOne()
	{
		// OnItemCompare leaves the manager in ItemEquipMode, the mode OnEquipItemChange sets, and
		// lays the two items side by side at x -375 and 0.
		Tap("Inventory/mInvenCards4", "OnItemCardSelect");
		Tap("Inventory/mUiItemCompareMng", "OnItemCompare");
		Assert.Equal(Constant.InventoryMode.ItemEquipMode, Get<UIInventoryMng>("Inventory").GetInventoryMode());
		Assert.Equal("ring_02", Sprite(Compare + "mBeforeItemDetailInfo/mItemCard/mItemImg"));
		Assert.Equal("ring_01", Sprite(Compare + "mAfterItemDetailInfo/mItemCard/mItemImg"));
		Assert.Equal(-375f, GameObject.Find(Compare + "mBeforeItemDetailInfo").transform.localPosition.x);
		Assert.Equal(0f, GameObject.Find(Compare + "mAfterItemDetailInfo").transform.localPosition.x);
		Assert.True(Active(Compare + "mCompareArrow"));
	}

	[Fact]
	public void EmptySocketOpensComponentEquipMode()
	{
		// Armor card 5 has an empty socket, so the socket button opens ComponuntEquipMode with no
		// popup.
		Tap("Inventory/mInvenCards5", "OnItemCardSelect");
		Tap("Inventory/mUiItemCompareMng", "OnComponuntEquip");
		Assert.Equal(Constant.InventoryMode.ComponuntEquipMode, Get<UIInventoryMng>("Inventory").GetInventoryMode());
		Assert.True(Active(Compare + "mAfterItemDetailInfo"));
		Assert.False(Active("UI/mPopUp"));
	}

	[Fact]
	public void FilledSocketAsksForGoldAndTheServerRemovesTheComponent()
	{
		// Card 0 is the worn helmet whose socket holds stone_fire. 9999 gold is refused, and 20000
		// covers the 10000 asked.
		UserdataContainer.instance.PlayerInfo.gold = 9999;
		Tap("Inventory/mInvenCards0", "OnItemCardSelect");
		Tap("Inventory/mUiItemCompareMng", "OnComponuntEquip");
		Assert.Equal("골드가 부족합니다.", Text("UI/mPopUpText"));

		UserdataContainer.instance.PlayerInfo.gold = 20000;
		Tap("Inventory/mUiItemCompareMng", "OnComponuntEquip");
		Assert.Equal("10000 골드로 제작서를 빼시겠습니까?", Text("UI/mPopUpText"));
		// On confirm the server subtracts the socketed item's level × 5000, so 20000 - 10000
		// leaves 10000, which means a level 2 component. The removal event then makes OnNotify
		// switch loading off and redraw both the head card and the compare card.
		Tap("UI", "OnPopUpConfirm");
		Assert.Equal(10000, UserdataContainer.instance.PlayerInfo.gold);
		Assert.Equal("socket_empty", Sprite("Inventory/mEquipHead/mComponent1"));
		Assert.Equal("socket_empty", Sprite(Compare + "mBeforeItemDetailInfo/mItemCard/mComponent1"));
		Assert.False(Active("UI/mLoading"));
		Assert.False(Active("UI/mPopUp"));
	}
}
