/*
 * Keeps the inventory screen's cards in step with UserdataContainer.PlayerEquipment.
 * RefreshInventory fills the eight worn-slot cards by matching item state, and fills the bag cards
 * with the current tab's items sorted by inven_id. mInvenList is rebuilt on every refresh and
 * serves as the shared index for the selection, the compare window, quick equip and the material
 * slots. Mode changes clear the picks and the selection before refreshing, and quick equip edits
 * item states before redrawing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIInventoryMng : MonoBehaviour, IObserver
{
	public UIMng mUiMng;

	// 착용 슬롯 카드
	public GameObject mEquipHead;
	public GameObject mEquipChest;
	public GameObject mEquipHands;
	public GameObject mEquipLegs;
	public GameObject mEquipNecklace;
	public GameObject mEquipRing;
	public GameObject mEquipLeftHand;
	public GameObject mEquipRightHand;

	// 가방 카드
	public UIItemCardMng[] mInvenCards;

	// 상점 재료 슬롯 카드
	public UIItemCardMng[] mMaterialSlotCards;

	public UIItemCompareMng mUiItemCompareMng;
	public UIInventoryStatusMng mUiInventoryStatusMng;

	/// <summary>
	/// Set only by SetInventoryMode: ShopMode gives the Material tab, and every other mode gives
	/// Equip.
	/// </summary>
	private Constant.InventoryMode mInventoryMode;
	private Constant.InventoryTab mInventoryTab;

	// 가방 위치 순서의 아이템
	private List<Equipment> mInvenList = new List<Equipment>();
	/// <summary>
	/// These are inven_ids picked for decomposition. Add keeps duplicates, Remove drops only the
	/// first match or does nothing, and every SetInventoryMode empties the list.
	/// </summary>
	private List<int> mDecompositionList = new List<int>();
	/// <summary>
	/// The worn item handed to OnEquipItemChange; SetSelectItemArrayIndex shows it beside the
	/// selection only in ItemEquipMode.
	/// </summary>
	private Equipment mChangeItem;
	/// <summary>
	/// An index into mInvenList, with -1 for none. RefreshInventory does not reset it.
	/// </summary>
	private int mSelectArrayIndex = -1;

	void OnEnable()
	{
		DataMng.instance.AddObserver(this);
		foreach (UIItemCardMng card in mMaterialSlotCards)
		{
			card.SetItemCardInfo(null, Constant.EquipState.ShopMaterialSlot);
		}
		RefreshInventory();
	}

	public void OnNotify(Constant.DataEvent e)
	{
		if (e == Constant.DataEvent.Componunt_Remove_Finish)
		{
			mUiMng.OnLoading(Constant.LodingMode.Loding, false);
			RefreshInventory();
			if (mSelectArrayIndex >= 0)
			{
				mUiItemCompareMng.SetItemInfo(mInvenList[mSelectArrayIndex], null);
			}
		}
	}

	private void RefreshInventory()
	{
		Dictionary<int, Equipment>.ValueCollection items = UserdataContainer.instance.PlayerEquipment.Values;
		GameObject[] slots = { mEquipHead, mEquipChest, mEquipHands, mEquipLegs, mEquipNecklace, mEquipRing, mEquipLeftHand, mEquipRightHand };
		Constant.EquipState[] slotStates = { Constant.EquipState.EquipHead, Constant.EquipState.EquipChest, Constant.EquipState.EquipHands, Constant.EquipState.EquipLegs,
			Constant.EquipState.EquipNecklace, Constant.EquipState.EquipRing, Constant.EquipState.EquipLeftHand, Constant.EquipState.EquipRightHand };
		for (int i = 0; i < slots.Length; i++)
		{
			// An empty slot gets null. If two items share a slot state, the first one the
			// dictionary yields wins.
			slots[i].GetComponent<UIItemCardMng>().SetItemCardInfo(items.FirstOrDefault(item => item.state == (int)slotStates[i]), slotStates[i]);
		}

		// 가방에는 탭의 아이템이 모두 (착용 중인 것도) 보인다. 소켓에 채워진 것은 빼고
		bool materialTab = mInventoryTab == Constant.InventoryTab.Material;
		// An item with category 100 is listed only on the Material tab, a worn helmet still
		// appears on the Equip tab, and a socketed item (EquipHole) appears on neither. An id
		// absent from EquipMetas throws KeyNotFoundException.
		mInvenList = items.Where(item => item.state != (int)Constant.EquipState.EquipHole && (MetadataContainer.instance.EquipMetas[item.id].category == 100) == materialTab)
			.OrderBy(item => item.inven_id).ToList();
		// With 7 items and 10 cards, cards 7 to 9 get null. Items past the last card are not shown
		// and keep their old array_id.
		for (int i = 0; i < mInvenCards.Length; i++)
		{
			Equipment item = null;
			if (i < mInvenList.Count)
			{
				item = mInvenList[i];
				item.array_id = i;
			}
			mInvenCards[i].SetItemCardInfo(item, Constant.EquipState.Inven);
		}
	}

	public Constant.InventoryMode GetInventoryMode()
	{
		return mInventoryMode;
	}

	public Constant.InventoryTab GetInventoryTab()
	{
		return mInventoryTab;
	}

	// 상점, 분해 화면이 가방을 열 때 (상점은 재료 탭)
	public void SetInventoryMode(Constant.InventoryMode setInventoryMode)
	{
		mInventoryMode = setInventoryMode;
		mInventoryTab = (setInventoryMode == Constant.InventoryMode.ShopMode) ? Constant.InventoryTab.Material : Constant.InventoryTab.Equip;
		mDecompositionList.Clear();
		foreach (UIItemCardMng card in mInvenCards)
		{
			card.OnItemCardDeSelect();
		}
		SetSelectItemArrayIndex(-1);
		RefreshInventory();
	}

	/// <summary>
	/// In DecompositionMode earlier picks stay selected; otherwise every card but setArrayIndex is
	/// deselected. A non-negative index must be below mInvenList.Count.
	/// </summary>
	public void SetSelectItemArrayIndex(int setArrayIndex)
	{
		// 분해 모드가 아니면 하나만 선택
		if (mInventoryMode != Constant.InventoryMode.DecompositionMode)
		{
			for (int i = 0; i < mInvenCards.Length; i++)
			{
				if (i != setArrayIndex)
					mInvenCards[i].OnItemCardDeSelect();
			}
		}

		mSelectArrayIndex = setArrayIndex;
		if (setArrayIndex >= 0)
		{
			mUiItemCompareMng.gameObject.SetActive(true);
			mUiItemCompareMng.SetItemInfo(mInvenList[setArrayIndex], (mInventoryMode == Constant.InventoryMode.ItemEquipMode) ? mChangeItem : null);
		}
		else
		{
			mUiItemCompareMng.SetWindowActive(false);
			mUiItemCompareMng.gameObject.SetActive(false);
		}
	}

	// 착용 슬롯 아이템 교체 (선택한 가방 아이템과 비교)
	public void OnEquipItemChange(Equipment setEquipItem, Constant.EquipState setSlotType)
	{
		mInventoryMode = Constant.InventoryMode.ItemEquipMode;
		mChangeItem = setEquipItem;
		mUiItemCompareMng.gameObject.SetActive(true);
		mUiItemCompareMng.SetItemInfo((mSelectArrayIndex >= 0) ? mInvenList[mSelectArrayIndex] : null, setEquipItem);
	}

	// 선택한 가방 아이템을 그 슬롯에 착용, 있던 아이템은 가방으로
	public void OnQuickEquipChange(Equipment setEquipItem, Constant.EquipState setSlotType)
	{
		// Needs a selection: with mSelectArrayIndex at -1 this indexing throws.
		Equipment selectItem = mInvenList[mSelectArrayIndex];
		if (setEquipItem != null)
		{
			// The swap is done by state: the worn item, if any, goes back to the bag, and the
			// selected item takes the slot's state.
			setEquipItem.state = (int)Constant.EquipState.Inven;
		}
		selectItem.state = (int)setSlotType;

		DataMng.instance.ApplyData(Constant.DataEvent.None);
		SetSelectItemArrayIndex(-1);
		RefreshInventory();
		mUiInventoryStatusMng.RefreshStatus();
	}

	public void OnComponuntEquipProc(Equipment setItem)
	{
		mInventoryMode = Constant.InventoryMode.ComponuntEquipMode;
		mUiItemCompareMng.SetItemInfo(setItem, null);
	}

	// 빈 재료 슬롯에 재료를 넣는다. 빈 슬롯이 없으면 false
	public bool AddMaterialSelectItem(int setArrayIndex)
	{
		// Takes the first slot, in array order, whose card holds no item. When every slot is full
		// it returns false and nothing changes.
		UIItemCardMng slot = mMaterialSlotCards.FirstOrDefault(card => card.GetItemCardInfo() == null);
		if (slot == null)
			return false;

		slot.SetItemCardInfo(mInvenList[setArrayIndex], Constant.EquipState.ShopMaterialSlot);
		return true;
	}

	// 재료 슬롯을 비우고 가방 카드 개수를 되돌린다
	public void RemoveMaterialSelectItem(int setInvenId)
	{
		// The slot is found by inven_id, and First throws if no filled slot holds it. An inven_id
		// not in mInvenList makes FindIndex give -1, and the indexing then throws.
		mMaterialSlotCards.First(card => card.GetItemCardInfo() != null && card.GetInvenId() == setInvenId).SetItemCardInfo(null, Constant.EquipState.ShopMaterialSlot);
		mInvenCards[mInvenList.FindIndex(item => item.inven_id == setInvenId)].AddItemCount();
	}

	public void AddDecompositionItem(int setInvenId)
	{
		mDecompositionList.Add(setInvenId);
	}

	public void RemoveDecompositionItem(int setInvenId)
	{
		mDecompositionList.Remove(setInvenId);
	}
}
