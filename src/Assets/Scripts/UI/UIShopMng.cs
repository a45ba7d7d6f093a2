using UnityEngine;

public class UIShopMng : MonoBehaviour
{
	public UIMng mUiMng;

	// 연출 중 입력을 막는 오브젝트
	public GameObject mNotInputMask;

	public void NotInputMaskCtrl(bool setActive)
	{
		mNotInputMask.SetActive(setActive);
	}
}
