/*
 * Shows a ranking user's item in the detail panel with slot type RankPopup, first making that
 * hidden panel visible.
 */
using UnityEngine;

public class UIRankPopupMng : MonoBehaviour
{
	public UIItemDetailInfoMng mItemDetailInfo;

	// 랭킹 유저 아이템 상세 보기
	public void ItemDetailInfo(Equipment setItemInfo)
	{
		mItemDetailInfo.gameObject.SetActive(true);
		mItemDetailInfo.SetItemDetailInfo(setItemInfo, null, Constant.EquipState.RankPopup);
	}
}
