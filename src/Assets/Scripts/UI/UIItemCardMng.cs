/*
 * Drives one item card used in inventory, equipment, shop, temporary-storage and rank-popup views.
 * A caller stores an Equipment record and a slot type with SetItemCardInfo, or swaps only the
 * record with ChangeItemCardInfo. OnRefreshItemCardInfo then redraws the card from that record and
 * from metadata looked up by item id, and sums the record's option battle points. Clicks arrive in
 * OnItemCardSelect, which routes by slot type to the inventory manager, the rank popup or the
 * temporary inventory manager. It may also lower the record's item_count, which AddItemCount
 * raises again one step at a time.
 */
using UnityEngine;

public class UIItemCardMng : MonoBehaviour {
	public UIInventoryMng mUiInventoryMng;
	public UIInGameTempInventoryMng mUiInGameTempInventoryMng;
	public UIRankPopupMng mUiRankPopupMng;

	// 아이템이 있을때 표시되는 오브젝트(Transform 루트)
	public GameObject mItemExist;

	// 아이템이 없을때 표시되는 오브젝트(Transform 루트)
	public GameObject mItemEmpty;

	// 아이템 강화 레벨
	public UILabel mItemLevel;

	// 아이템 이미지
	public UISprite mItemImg;

	// 아이템 배경 색상
	public UISprite mItemBackground;

	// 아이템 착용 이미지
	public GameObject mItemEquipImg;

	// 아이템 선택 이미지
	public GameObject mItemSelect;

	// 소켓 이미지
	public UISprite  mComponent1;
	public UISprite  mComponent2;
	public UISprite  mComponent3;

	// 가운데 추가 이미지 (+모양)
	public UISprite mEmptyImg;

	public UISprite mEquipSlotImg;

	// 재료 아이템 보유 개수
	public UILabel mItemCount;

	public UIAtlas mItemEquipAtlas;
	public UIAtlas mItemMaterialAtlas;

	public BoxCollider mItemCollider;

	public GameObject mIdentify;

	/// <summary>
	/// Record the card shows; null means an empty slot. Count changes in OnItemCardSelect and
	/// AddItemCount are made on this stored record.
	/// </summary>
	private Equipment mItemCardInfo;
	/// <summary>
	/// Chooses which refresh and click branches apply; only SetItemCardInfo changes it, so
	/// ChangeItemCardInfo keeps the previous slot type.
	/// </summary>
	private Constant.EquipState mSlotType;
	/// <summary>
	/// Sum of option battle points for the current record, reset to 0 for an empty card.
	/// </summary>
	private int mBattlePoint;

	void OnDestroy()
	{
		mItemLevel = null;
		mItemImg = null; 
		mItemBackground = null;
		mItemSelect = null;
		mComponent1 = null;
		mComponent2 = null;
		mComponent3 = null;
	}
	
	/// <summary>
	/// Stores both values before redrawing, since the refresh reads mSlotType as well as the
	/// record.
	/// </summary>
	public void SetItemCardInfo(Equipment setItemCardInfo, Constant.EquipState setSlotType)
	{
		mItemCardInfo = setItemCardInfo;
		mSlotType = setSlotType;

		OnRefreshItemCardInfo();
	}

	/// <summary>
	/// Swaps only the record; the card keeps its slot type and is redrawn immediately.
	/// </summary>
	public void ChangeItemCardInfo(Equipment setItemCardInfo)
	{
		mItemCardInfo = setItemCardInfo;
		OnRefreshItemCardInfo();
	}

	private void OnRefreshItemCardInfo()
	{
		// 아이템이 하나라도 장착되어 있을때 
		if(mItemCardInfo != null)
		{
			int equipId = mItemCardInfo.id;
			// Metadata is keyed by item id, not inventory id, so the record's id must exist in
			// EquipMetas.
			string img_name = MetadataContainer.instance.EquipMetas[equipId].img_name;
			int equip_Category = MetadataContainer.instance.EquipMetas[equipId].category;

			if( mItemCardInfo.identify == 1 )
			{
				mIdentify.SetActive(true);
			}
			else
			{
				mIdentify.SetActive(false);
			}

			// 타입이 슬롯일때 선택표시 비활성
			// 인벤토리에서 장비 아이템을 조정하는 스톡일때 선택표시 비활성
			if(mSlotType == Constant.EquipState.Temp || 
				mSlotType == Constant.EquipState.EquipHead || mSlotType == Constant.EquipState.EquipChest || 
				mSlotType == Constant.EquipState.EquipHands || mSlotType == Constant.EquipState.EquipLegs || 
				mSlotType == Constant.EquipState.EquipRing || mSlotType == Constant.EquipState.EquipAmulet || 
				mSlotType == Constant.EquipState.EquipNecklace || 
				mSlotType == Constant.EquipState.EquipLeftHand || mSlotType == Constant.EquipState.EquipRightHand || 
				mSlotType == Constant.EquipState.ShopEnchantSlot || mSlotType == Constant.EquipState.ShopMaterialSlot || 
				mSlotType == Constant.EquipState.ShopSmithSlot ||	mSlotType == Constant.EquipState.ShopPurificationSlot1 || 
				mSlotType == Constant.EquipState.ShopPurificationSlot2 || mSlotType == Constant.EquipState.ShopPurificationSlot3 || 
				mSlotType == Constant.EquipState.ShopPurificationSlot4 || mSlotType == Constant.EquipState.ShopPurificationSlot5 ||
				mSlotType == Constant.EquipState.TempStorage ||
				mSlotType == Constant.EquipState.RankPopup)
			{
				// This only hides the marker; slot types outside this list, such as Inven, keep
				// whatever selection state the card already had.
				mItemSelect.SetActive(false);
			}

			// 착용중 표시
			if(mItemCardInfo.state < 100)
			{
				// A state below 100 marks a worn item. The worn marker shows only on slot types
				// ordered below EquipHole or on Inven, so shop, storage and popup copies of a worn
				// item don't show it.
				if(mSlotType < Constant.EquipState.EquipHole || mSlotType == Constant.EquipState.Inven)
				{
					mItemEquipImg.SetActive(true);
				}
				else
				{
					mItemEquipImg.SetActive(false);
				}
			}
			else
			{
				mItemEquipImg.SetActive(false);
			}

			// 재료 아이템 표시
			if(equip_Category != 100)
			{
				// Category 100 marks material items, which take their sprites from the material
				// atlas instead of the equipment atlas.
				mItemImg.atlas = mItemEquipAtlas;
			}
			else
			{
				mItemImg.atlas = mItemMaterialAtlas;
			}

			mItemImg.spriteName = img_name;

			// 강화 아이템 표시

			if(mItemCardInfo.level > 0 && mItemCardInfo.item_type < 10)
			{
				// The level shows only when it is above zero and item_type is below 10, so level 3
				// becomes "+3". Otherwise the label is cleared, so a reused card drops its old
				// text.
				mItemLevel.text = "+" + mItemCardInfo.level.ToString();
			}
			else
			{
				mItemLevel.text = string.Empty;
			}

			// 드롭재료 아이템 등급에 따른 배경색 구분
			if(equip_Category != 100)
			{
				// 재료 아이템 재화 표시 삭제
				mItemCount.text = string.Empty;

				// Grades 0 to 3 each set a fixed background color; any other grade leaves the
				// color from whatever the card showed before.
				switch(mItemCardInfo.grade)
				{
				case 0:
					mItemBackground.color = new Color(0.7372549f, 0.7372549f, 0.7372549f, 1f);
					break;
				case 1:
					mItemBackground.color = new Color(0.7882353f, 0.7882353f, 0.13333334f, 1f);
					break;
				case 2:
					mItemBackground.color = new Color(0.6862745f, 0.23137255f, 0.8f, 1f);
					break;
				case 3:
					mItemBackground.color = new Color(0.64705884f, 0.36078432f, 0.07450981f, 1f);
					break;
				}
			}
			else
			{
				// Material counts are hidden in the smith and material shop slots; elsewhere a
				// count of 5 is shown as "+5".
				if(mSlotType == Constant.EquipState.ShopSmithSlot || mSlotType == Constant.EquipState.ShopMaterialSlot)
				{
					mItemCount.text = string.Empty;
				}
				else
				{
					mItemCount.text = "+" + mItemCardInfo.item_count.ToString();
				}
			}
			
			// 소켓 이미지 표시
			mComponent1.enabled = false;
			// With all three socket sprites disabled first, a card reused for an item with fewer
			// holes hides the extras; hole_cnt 2 then re-enables only the first two.
			mComponent2.enabled = false;
			mComponent3.enabled = false;
			
			if(mItemCardInfo.hole_cnt > 0)
			{
				mComponent1.enabled = true;
			}
			if(mItemCardInfo.hole_cnt > 1)
			{
				mComponent2.enabled = true;
			}
			if(mItemCardInfo.hole_cnt > 2)
			{
				mComponent3.enabled = true;
			}
			
			// 소켓에 채워진 재료 아이템 이미지 표시
			if(mItemCardInfo.component_id1 > 0)
			{
				// component_id1 holds an inventory id. In rank popups it is matched against the
				// ranked user's equipment list, and the last match wins. With no match the id
				// stays 0 and metadata entry 0 is used.
				if(mSlotType == Constant.EquipState.RankPopup)
				{
					int equipItemId = 0;
					for(int i=0;i<UserdataContainer.instance.RankUserEquipInfo.Count;i++)
					{
						if(mItemCardInfo.component_id1 == UserdataContainer.instance.RankUserEquipInfo[i].inven_id)
						{
							equipItemId = UserdataContainer.instance.RankUserEquipInfo[i].id;
						}
					}

					mComponent1.spriteName = MetadataContainer.instance.EquipMetas[equipItemId].img_name;
				}
				else
				{
					// For the player's own items, component_id1 indexes PlayerEquipment directly.
					int component_id = UserdataContainer.instance.PlayerEquipment[mItemCardInfo.component_id1].id;
					mComponent1.spriteName = MetadataContainer.instance.EquipMetas[component_id].img_name;
				}
				mComponent1.alpha = 1f;
			}
			else
			{
				// With nothing in the first socket, it shows the placeholder sprite at 0.6 alpha.
				mComponent1.spriteName = "socket_empty";
				mComponent1.alpha = 0.6f;
			}
			
			// 옵션 아이템 투력 계산
			mBattlePoint = 0;
			// Walks option slots 1 to 10 and adds BattlePointCalculator's result for each slot
			// whose option id is above 0; unused slots add nothing.
			for(int i=1; i<11 ; i++)
			{
				switch(i)
				{
				case 1:
					if(mItemCardInfo.option_id1 > 0)
						mBattlePoint += Constant.BattlePointCalculator(mItemCardInfo.option_id1, mItemCardInfo.option_val1);
					break;
				case 2:
					if(mItemCardInfo.option_id2 > 0)
						mBattlePoint += Constant.BattlePointCalculator(mItemCardInfo.option_id2, mItemCardInfo.option_val2);
					break;
				case 3:
					if(mItemCardInfo.option_id3 > 0)
						mBattlePoint += Constant.BattlePointCalculator(mItemCardInfo.option_id3, mItemCardInfo.option_val3);
					break;
				case 4:
					if(mItemCardInfo.option_id4 > 0)
						mBattlePoint += Constant.BattlePointCalculator(mItemCardInfo.option_id4, mItemCardInfo.option_val4);
					break;
				case 5:
					if(mItemCardInfo.option_id5 > 0)
						mBattlePoint += Constant.BattlePointCalculator(mItemCardInfo.option_id5, mItemCardInfo.option_val5);
					break;
				case 6:
					if(mItemCardInfo.option_id6 > 0)
						mBattlePoint += Constant.BattlePointCalculator(mItemCardInfo.option_id6, mItemCardInfo.option_val6);
					break;
				case 7:
					if(mItemCardInfo.option_id7 > 0)
						mBattlePoint += Constant.BattlePointCalculator(mItemCardInfo.option_id7, mItemCardInfo.option_val7);
					break;
				case 8:
					if(mItemCardInfo.option_id8 > 0)
						mBattlePoint += Constant.BattlePointCalculator(mItemCardInfo.option_id8, mItemCardInfo.option_val8);
					break;
				case 9:
					if(mItemCardInfo.option_id9 > 0)
						mBattlePoint += Constant.BattlePointCalculator(mItemCardInfo.option_id9, mItemCardInfo.option_val9);
					break;
				case 10:
					if(mItemCardInfo.option_id10 > 0)
						mBattlePoint += Constant.BattlePointCalculator(mItemCardInfo.option_id10, mItemCardInfo.option_val10);
					break;
				}
			}

			mItemExist.SetActive(true);
			mItemEmpty.SetActive(false);
		}
		else // 아이템 정보가 없음.
		{
			// Empty card: the roots are swapped and the battle point is zeroed, so GetBattlePoint
			// doesn't report the previous item.
			mItemExist.SetActive(false);
			mItemEmpty.SetActive(true);
			mBattlePoint = 0;

			// 장비 아이템 창인지 아닌지 판단
			if(mSlotType < Constant.EquipState.Inven)
			{
				switch(mSlotType)
				{
				case Constant.EquipState.EquipHead:
					mEquipSlotImg.spriteName = "empty_helmet";
					break;
				case Constant.EquipState.EquipChest:
					mEquipSlotImg.spriteName = "empty_body";
					break;
				case Constant.EquipState.EquipHands:
					mEquipSlotImg.spriteName = "empty_guntlet";
					break;
				case Constant.EquipState.EquipLegs:
					mEquipSlotImg.spriteName = "empty_shoes";
					break;
				case Constant.EquipState.EquipNecklace:
					mEquipSlotImg.spriteName = "empty_ring";
					break;
				case Constant.EquipState.EquipRing:
					mEquipSlotImg.spriteName = "empty_ring";
					break;
				case Constant.EquipState.EquipAmulet:
					mEquipSlotImg.spriteName = "empty_amulet";
					break;
				case Constant.EquipState.EquipLeftHand:
					mEquipSlotImg.spriteName = "empty_glove";
					break;
				case Constant.EquipState.EquipRightHand:
					mEquipSlotImg.spriteName = "empty_glove";
					// The right hand reuses the glove sprite, mirrored by a negative x scale.
					mEquipSlotImg.transform.localScale = new Vector3(-1f,1f,1f);
					break;
				case Constant.EquipState.ShopEnchantSlot:				// 인챈트 아이템 슬롯 이미지
				case Constant.EquipState.ShopSmithSlot:					// 대장기술 합성 아이템 슬롯 이미지
					// The shop slots set both sprite and draw depth: 4 here, 3 for the material
					// slot and 2 for inventory slots.
					mEmptyImg.spriteName = "slotplus";
					mEmptyImg.depth = 4;
					break;
				case Constant.EquipState.ShopMaterialSlot:				// 인챈트 재료 아이템 슬롯 감싼 빈 베이스
					mEmptyImg.spriteName = "enhanceweapon_empty";
					mEmptyImg.depth = 3;
					break;
				}
			}
			else
			{
				mEmptyImg.spriteName = "inventoryslot";
				mEmptyImg.depth = 2;
			}
		}
	}

	public int GetBattlePoint()
	{
		return mBattlePoint;
	}

	/// <summary>
	/// This reads the record directly, so callers must only use it and GetInvenId on a card that
	/// holds an item.
	/// </summary>
	public int GetArrayIndex()
	{
		return mItemCardInfo.array_id;
	}

	public Equipment GetItemCardInfo()
	{
		return mItemCardInfo;
	}

	public int GetInvenId()
	{
		return mItemCardInfo.inven_id;
	}
	
	/// <summary>
	/// Routes a click by slot type, then plays the button sound whichever branch ran.
	/// </summary>
	public void OnItemCardSelect()
	{
		// Equipment slots forward even when empty, passing a null record to OnEquipItemChange.
		if(mSlotType < Constant.EquipState.EquipHole)
		{
			mUiInventoryMng.OnEquipItemChange(mItemCardInfo, mSlotType);
		}
		// 인벤토리 아이템이 있다면??
		else if(mItemCardInfo != null)
		{
			if(mSlotType <= Constant.EquipState.Inven)
			{
				// 상점 인벤토리에서 재료 확인
				if(mUiInventoryMng.GetInventoryMode() == Constant.InventoryMode.ShopMode &&
				   mUiInventoryMng.GetInventoryTab() == Constant.InventoryTab.Material)
				{
					if(mSlotType == Constant.EquipState.Inven)
					{
						// AddMaterialSelectItem is only tried when the count is above 0, and the
						// count drops only when it returns true. A count of 2 becomes "+1", and a
						// count of 1 becomes "0".
						if(mItemCardInfo.item_count > 0 && mUiInventoryMng.AddMaterialSelectItem(mItemCardInfo.array_id) == true)
						{
							mItemCardInfo.item_count -= 1;
							
							if(mItemCardInfo.item_count > 0)
							{
								mItemCount.text = "+" + mItemCardInfo.item_count.ToString();
							}
							else
							{
								mItemCount.text = "0";
							}
						}
					}
					else
					{
						// In shop material mode, slot types other than Inven in this range hand a
						// material back by inventory id.
						mUiInventoryMng.RemoveMaterialSelectItem(mItemCardInfo.inven_id);
					}
				}
				else
				{
					// Toggles the selection. The manager keeps the selected array index, with -1
					// meaning none, and in decomposition mode the inventory id is added or removed
					// to match.
					if(mItemSelect.activeSelf == true)
					{
						mItemSelect.SetActive(false);
						if(mUiInventoryMng != null)
							mUiInventoryMng.SetSelectItemArrayIndex(-1);
						
						if(mUiInventoryMng.GetInventoryMode() == Constant.InventoryMode.DecompositionMode)
						{
							mUiInventoryMng. RemoveDecompositionItem(mItemCardInfo.inven_id);
						}				
					}
					else
					{
						mItemSelect.SetActive(true);
						if(mUiInventoryMng != null)
							mUiInventoryMng.SetSelectItemArrayIndex(mItemCardInfo.array_id);
						
						if(mUiInventoryMng.GetInventoryMode() == Constant.InventoryMode.DecompositionMode)
						{
							mUiInventoryMng. AddDecompositionItem(mItemCardInfo.inven_id);
						}
					}
				}
			}
			else if(mSlotType == Constant.EquipState.RankPopup)
			{
				if(mUiRankPopupMng)
				{
					mUiRankPopupMng.ItemDetailInfo(mItemCardInfo);
				}
			}
			// 광물채집 임시 저장함에서 장비 등급 선택
			else if(mSlotType == Constant.EquipState.TempStorage)	
			{
				// 이미 선택된 카드라면?
				if(mItemSelect.activeSelf == true)
				{
					mItemSelect.SetActive(false);
					// Deselecting passes 1 to SelectGetCard and selecting passes -1. A card is
					// selected only when CheckSelectCard returns true.
					mUiInGameTempInventoryMng.SelectGetCard(1);
				}
				else if(mUiInGameTempInventoryMng.CheckSelectCard() == true)
				{
					mItemSelect.SetActive(true);
					mUiInGameTempInventoryMng.SelectGetCard(-1);
					
					Debug.Log(mItemCardInfo.inven_id + " " + mItemCardInfo.id + " " + mItemCardInfo.grade);
				}
			}
		}
		else if(mSlotType != Constant.EquipState.RankPopup)
		{
			// Clicking an empty non-equipment card clears the inventory selection, except in rank
			// popups.
			mUiInventoryMng.SetSelectItemArrayIndex(-1);
		}
		SoundMng.instance.PlayEfx(Constant.SoundType.UIButton);
	}
	
	public void OnItemCardDeSelect()
	{
		mItemSelect.SetActive(false);
	}

	/// <summary>
	/// Reverses one step of the decrement in OnItemCardSelect and updates the label the same way,
	/// so 0 becomes "+1".
	/// </summary>
	public void AddItemCount()
	{
		mItemCardInfo.item_count += 1;
		if(mItemCardInfo.item_count > 0)
		{
			mItemCount.text = "+" + mItemCardInfo.item_count.ToString();
		}
		else
		{
			mItemCount.text = "0";
		}
	}
}
