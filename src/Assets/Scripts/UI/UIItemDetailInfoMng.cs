/*
 * Fills a detail panel: it draws the item on its card, shows that card's battle point and shows
 * the socket-equip button only when setComponuntEquip is true.
 */
using UnityEngine;

public class UIItemDetailInfoMng : MonoBehaviour
{
	public UIItemCardMng mItemCard;
	public UILabel mBattlePoint;
	public GameObject mComponuntEquipBtn;		// 제작서 장착 버튼

	public void SetItemDetailInfo(Equipment setItemInfo, Equipment setCompareItemInfo, Constant.EquipState setSlotType, bool setComponuntEquip = false)
	{
		mItemCard.SetItemCardInfo(setItemInfo, setSlotType);
		mBattlePoint.text = mItemCard.GetBattlePoint().ToString();
		mComponuntEquipBtn.SetActive(setComponuntEquip);
	}
}
