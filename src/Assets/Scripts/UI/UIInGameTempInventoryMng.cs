/*
 * Counts how many more cards may be picked. SelectGetCard adds its argument, where a negative
 * value lowers the count, and redraws it; Start passes 0 just to draw it.
 */
using UnityEngine;

public class UIInGameTempInventoryMng : MonoBehaviour
{
	public int mSelectCount;			// 더 고를 수 있는 카드 수
	public UILabel mSelectCountText;

	void Start()
	{
		SelectGetCard(0);
	}

	public bool CheckSelectCard()
	{
		return mSelectCount > 0;
	}

	public void SelectGetCard(int setCount)
	{
		mSelectCount += setCount;
		mSelectCountText.text = mSelectCount.ToString();
	}
}
