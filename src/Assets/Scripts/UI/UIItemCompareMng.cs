/*
 * Runs the item comparison view: a "before" and an "after" detail window, shown side by side or
 * alone depending on the inventory mode. SetItemInfo decides which windows show and slides them in
 * once per opening. The mCompareWindowActive flag guards the slide, and the equip and compare
 * actions clear it. Button handlers look up the currently equipped item for the before item's
 * category and hand it to UIInventoryMng. The removal handlers instead start taking out a socketed
 * component after a gold check, ending in a server request.
 */
using UnityEngine;
using DG.Tweening;

public class UIItemCompareMng : MonoBehaviour {
	public UIInventoryMng mUiInventoryMng;

	// 비교 장비창에서 이동 표기를 보여줄 화살표 오브젝트
	public GameObject mCompareArrow;	

	// 비교하는 아이템 창들
	public UIItemDetailInfoMng mBeforeItemDetailInfo;
	public UIItemDetailInfoMng mAfterItemDetailInfo;

	// 비교 장비창에 넘겨줄 아이템 정보
	private Equipment mBeforeItemInfo;
	private Equipment mAfterItemInfo;

	/// <summary>
	/// True while the windows are on screen; while it is set, SetItemInfo refills the windows
	/// without replaying the slide-in.
	/// </summary>
	private bool mCompareWindowActive;

	/// <summary>
	/// Gold amount for the last removal prompt, stored by OnComponuntRemove.
	/// </summary>
	private int mComponuntRemoveGold;
	
	private struct ItemOptionInfo
	{
		public int option_id;
		public float option_value;
	}
	
	void Awake()
	{
		mCompareWindowActive = false;
	}

	public void SetItemInfo(Equipment setBeforeInfo, Equipment setAfterInfo)
	{
		bool componuntEquip = false;
		// 제작서 악세서리 장착/해제 여부 확인 플래그
		Constant.InventoryMode inventoryMode = mUiInventoryMng.GetInventoryMode();

		mBeforeItemInfo = setBeforeInfo;
		mAfterItemInfo = setAfterInfo;

		// 장판 시스템에서는 착용 할 수 있는 아이템이 없으면??
		if(mAfterItemInfo != null || inventoryMode == Constant.InventoryMode.ItemEquipMode || inventoryMode == Constant.InventoryMode.ComponuntEquipMode)
		{
			mAfterItemDetailInfo.SetItemDetailInfo(mAfterItemInfo, mBeforeItemInfo, Constant.EquipState.Temp);
			mCompareArrow.SetActive(true);
			mAfterItemDetailInfo.gameObject.SetActive(true);	
		}
		else
		{
			// 착용 할 수 없음을 표시해주는 윈도우] 보여주고 화살표, 착용 가능하면??
			if(inventoryMode != Constant.InventoryMode.ItemEquipMode)
			{
				// Otherwise the arrow and the after window are hidden, and the window's detail is
				// cleared with null records.
				mCompareArrow.SetActive(false);
				mAfterItemDetailInfo.gameObject.SetActive(false);	
			}		
			mAfterItemDetailInfo.SetItemDetailInfo(null, null, Constant.EquipState.Temp);
		}
		
		if(mBeforeItemInfo != null || inventoryMode == Constant.InventoryMode.ItemEquipMode || inventoryMode == Constant.InventoryMode.ComponuntEquipMode )
		{
			mBeforeItemDetailInfo.gameObject.SetActive(true);

			// The mode is tested first because in Normal mode the condition above guarantees
			// mBeforeItemInfo is non-null before its id is read.
			if(inventoryMode == Constant.InventoryMode.Normal && MetadataContainer.instance.EquipMetas[mBeforeItemInfo.id].category < 10 && mBeforeItemInfo.identify == 0)
			{
				componuntEquip = true;
			}
			
			if(inventoryMode == Constant.InventoryMode.ComponuntEquipMode)
			{
				mBeforeItemDetailInfo.SetItemDetailInfo(mBeforeItemInfo, mAfterItemInfo, Constant.EquipState.EquipHole);
			}
			else
			{
				// The slot type is the raw enum value 200 when componuntEquip is set, else 1, and
				// the flag itself is passed along too.
				mBeforeItemDetailInfo.SetItemDetailInfo(mBeforeItemInfo, mAfterItemInfo, (Constant.EquipState)((componuntEquip == true)? 200 : 1), componuntEquip);
			}
		}
		else if(inventoryMode == Constant.InventoryMode.ShopMode)
		{
			// In shop mode without a before item, the window is hidden and the flag cleared, so
			// the next call slides in again.
			mBeforeItemDetailInfo.gameObject.SetActive(false);
			mCompareWindowActive = false;
		}
		
		// 비교 가능한 아이템이라면?? 장착해 있던 아이템 이던지, 조각 제작중인 아이템이던지
		if(mBeforeItemDetailInfo.gameObject.activeSelf == true && mAfterItemDetailInfo.gameObject.activeSelf == true && mCompareWindowActive == false)
		{
			// 슬라이드 되어서 들어오게 처리
			mBeforeItemDetailInfo.gameObject.transform.localPosition = new Vector3(-800, 325, 0);
			mAfterItemDetailInfo.gameObject.transform.localPosition = new Vector3(800, 325, 0);
			
			// Both windows start 800 units out on either side and tween to x -375 and 0 over 0.2
			// seconds with snapping on. The flag is then set so repeat calls skip this.
			mBeforeItemDetailInfo.gameObject.transform.DOLocalMove(new Vector3(-375, 325, 0), 0.2f, true);
			mAfterItemDetailInfo.gameObject.transform.DOLocalMove(new Vector3(0, 325, 0), 0.2f, true);
			
			SetWindowActive(true);
		}
		// 아이템 정보에 장착, 해제만 가능한 아이템이라면??
		else if(mBeforeItemDetailInfo.gameObject.activeSelf == true && mAfterItemDetailInfo.gameObject.activeSelf == false && mCompareWindowActive == false)
		{
			// 슬라이드 되어서 들어오게 처리
			mBeforeItemDetailInfo.gameObject.transform.localPosition = new Vector3(-800, 325, 0);
			// A lone before window slides from x -800 to -180.
			mBeforeItemDetailInfo.gameObject.transform.DOLocalMove(new Vector3(-180, 325, 0), 0.2f, true);
			
			SetWindowActive(true);
		}
	}
	
	public void SetWindowActive(bool setBool)
	{
		mCompareWindowActive = setBool;
	}
	
	public void OnItemQuickEquip()
	{
		Equipment equipInfo = new Equipment();
		Equipment stoneComponentInfo = new Equipment();
		// The category is cast straight to EquipState, so equipment slot enum values must equal
		// the category numbers.
		Constant.EquipState equipType = (Constant.EquipState)MetadataContainer.instance.EquipMetas[mBeforeItemInfo.id].category;

		// Categories not listed leave equipInfo as the freshly created empty Equipment.
		switch(MetadataContainer.instance.EquipMetas[mBeforeItemInfo.id].category)
		{
		case 1:
			equipInfo = mUiInventoryMng.mEquipHead.GetComponent<UIItemCardMng>().GetItemCardInfo();
			break;
		case 2:
			equipInfo = mUiInventoryMng.mEquipChest.GetComponent<UIItemCardMng>().GetItemCardInfo();
			break;
		case 3:
			equipInfo = mUiInventoryMng.mEquipHands.GetComponent<UIItemCardMng>().GetItemCardInfo();
			break;
		case 4:
			equipInfo = mUiInventoryMng.mEquipLegs.GetComponent<UIItemCardMng>().GetItemCardInfo();
			break;
		case 5: // 목걸이
			equipInfo = mUiInventoryMng.mEquipNecklace.GetComponent<UIItemCardMng>().GetItemCardInfo();
			break;
		case 6: // 반지
			equipInfo = mUiInventoryMng.mEquipRing.GetComponent<UIItemCardMng>().GetItemCardInfo();
			// For a ring, if a ring is already worn and the necklace slot is empty, the target
			// switches to the necklace slot with a null current item.
			if(equipInfo != null){
				stoneComponentInfo = mUiInventoryMng.mEquipNecklace.GetComponent<UIItemCardMng>().GetItemCardInfo();
				if(stoneComponentInfo == null){
					equipInfo = stoneComponentInfo;
					equipType = Constant.EquipState.EquipNecklace;
				}
			}
			break;
		case 8: // 장갑
			equipInfo = mUiInventoryMng.mEquipLeftHand.GetComponent<UIItemCardMng>().GetItemCardInfo();
			break;
		case 9:
			equipInfo = mUiInventoryMng.mEquipRightHand.GetComponent<UIItemCardMng>().GetItemCardInfo();
			break;
		}
		
		// Clearing the flag lets the next SetItemInfo slide the windows in again.
		SetWindowActive(false);
		mUiInventoryMng.OnQuickEquipChange(equipInfo, equipType);
	}
	
	public void OnComponuntEquip()
	{
		// 제작 서를 장착하려고 했는데 조각이 비어 있놈??
		if(mBeforeItemInfo.component_id1 == 0)
		{
			// With nothing in the first socket, equipping proceeds directly without any gold
			// check.
			SetWindowActive(false);
			mUiInventoryMng.OnComponuntEquipProc(mBeforeItemInfo);
		}
		else
		{
			// The removal price is the socketed component's level times 5000, so level 3 costs
			// 15000 gold; component_id1 indexes PlayerEquipment.
			int removeGold = UserdataContainer.instance.PlayerEquipment[mBeforeItemInfo.component_id1].level * 5000;
			OnComponuntRemove(removeGold);
		}
	}
	
	public void OnComponuntRemove(int needGold)
	{
		mComponuntRemoveGold = needGold; 

		// Popup 3 opens when gold is short, and popup 50 with the gold amount otherwise. Neither
		// sends the request; OnComponuntRemoveProc does that.
		if(UserdataContainer.instance.PlayerInfo.gold < needGold)
		{
			mUiInventoryMng.mUiMng.OnPopUpOpen(3, Constant.DataEvent.None, Constant.MoneyType.None, 0, 0, 0);
		}
		else
		{
			mUiInventoryMng.mUiMng.OnPopUpOpen(50, Constant.DataEvent.None, Constant.MoneyType.Gold, needGold, 0, 0);
		}
	}
	
	public void OnComponuntRemoveProc()
	{
		WWWForm sendForm = new WWWForm();
		
		// The server receives the item's inventory id as inven_no, and the loading overlay is
		// raised before the request goes out.
		sendForm.AddField("inven_no", mBeforeItemInfo.inven_id);
		
		mUiInventoryMng.mUiMng.OnLoading(Constant.LodingMode.Loding, true);
		NetworkMng.instance.OnServerRequest(Constant.ServerRequestType.ComponuntRemove, sendForm);
	}
	
	public void OnItemCompare()
	{		
		Equipment equipInfo = new Equipment();
		// Same category-to-slot lookup as OnItemQuickEquip but without the necklace fallback, and
		// the result goes to OnEquipItemChange.
		Constant.EquipState equipType = (Constant.EquipState)MetadataContainer.instance.EquipMetas[mBeforeItemInfo.id].category;
		
		switch(MetadataContainer.instance.EquipMetas[mBeforeItemInfo.id].category)
		{
		case 1:
			equipInfo = mUiInventoryMng.mEquipHead.GetComponent<UIItemCardMng>().GetItemCardInfo();
			break;
		case 2:
			equipInfo = mUiInventoryMng.mEquipChest.GetComponent<UIItemCardMng>().GetItemCardInfo();
			break;
		case 3:
			equipInfo = mUiInventoryMng.mEquipHands.GetComponent<UIItemCardMng>().GetItemCardInfo();
			break;
		case 4:
			equipInfo = mUiInventoryMng.mEquipLegs.GetComponent<UIItemCardMng>().GetItemCardInfo();
			break;
		case 5: // 목걸이
			equipInfo = mUiInventoryMng.mEquipNecklace.GetComponent<UIItemCardMng>().GetItemCardInfo();
			break;
		case 6: // 반지
			equipInfo = mUiInventoryMng.mEquipRing.GetComponent<UIItemCardMng>().GetItemCardInfo();
			break;
		case 8: // 장갑
			equipInfo = mUiInventoryMng.mEquipLeftHand.GetComponent<UIItemCardMng>().GetItemCardInfo();
			break;
		case 9:
			equipInfo = mUiInventoryMng.mEquipRightHand.GetComponent<UIItemCardMng>().GetItemCardInfo();
			break;
		}
		
		SetWindowActive(false);
		
		SoundMng.instance.PlayEfx(Constant.SoundType.UIButton);
		mUiInventoryMng.OnEquipItemChange(equipInfo, equipType);
	}	
}
