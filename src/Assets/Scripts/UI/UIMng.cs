/*
 * Owns the shared popup and the loading screen. OnPopUpOpen stores the popup id and shows the
 * localized text with {v1} replaced by the first value, and OnPopUpConfirm hides the popup and
 * acts on the stored id.
 */
using UnityEngine;

public class UIMng : MonoBehaviour
{
	public GameObject mPopUp;
	public UILabel mPopUpText;
	public GameObject mLoading;

	// 확인 버튼이 부르는 화면
	public UIItemCompareMng mUiItemCompareMng;
	public UIShopSkillMng mUiShopSkillMng;

	private int mPopUpId;

	// 팝업 글자는 "UI_PopUp_<번호>", {v1}은 금액
	public void OnPopUpOpen(int setPopUpId, Constant.DataEvent setEvent, Constant.MoneyType setMoneyType, int setValue1, int setValue2, float setValue3)
	{
		mPopUpId = setPopUpId;
		mPopUpText.text = Constant.LoadLanguageText("UI_PopUp_" + setPopUpId).Replace("{v1}", setValue1.ToString());
		mPopUp.SetActive(true);
	}

	// 팝업 확인 버튼
	public void OnPopUpConfirm()
	{
		mPopUp.SetActive(false);
		// Id 50 removes a socketed item through the compare screen and 52 resets skills; any other
		// id only closes the popup.
		if (mPopUpId == 50)
		{
			mUiItemCompareMng.OnComponuntRemoveProc();
		}
		else if (mPopUpId == 52)
		{
			mUiShopSkillMng.ResetSkill();
		}
	}

	public void OnLoading(Constant.LodingMode setLodingMode, bool setActive)
	{
		mLoading.SetActive(setActive);
	}
}
