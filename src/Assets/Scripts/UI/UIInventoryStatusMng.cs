/*
 * Shows the player's combined stats on the inventory status panel. Each name label is translated
 * once, and its own starting text is the lookup key. Value labels are refilled from the array
 * DataMng returns, on every enable and on Start. Each value label reads the array slot whose index
 * equals the option id passed to Constant.ConvertOptionValue, so label order and option ids are
 * independent: label 11 shows option 3 and label 18 shows option 21.
 */
using UnityEngine;

public class UIInventoryStatusMng : MonoBehaviour {

	/// <summary>
	/// Each pair below is a name label, whose Inspector text is the language key for
	/// StatusInfoInit, and a value label written by RefreshStatus.
	/// </summary>
	public UILabel mAttack_name;		// 공격력 이름
	public UILabel mAttack;				// 공격력 값
	public UILabel mDefence_name;		// 방어력 이름
	public UILabel mDefence;			// 방어력 값
	public UILabel mStatus_1;			// 힘 (이하 스텟 이름) 
	public UILabel mStatus_val_1;		// 힘 (이하 스텟 값)
	public UILabel mStatus_2;			// 민첩
	public UILabel mStatus_val_2;		// 민첩
	public UILabel mStatus_3;			// 지능
	public UILabel mStatus_val_3;		// 지능	
	public UILabel mStatus_4;			// 회피
	public UILabel mStatus_val_4;		// 회피
	public UILabel mStatus_5;			// 명중
	public UILabel mStatus_val_5;		// 명중
	public UILabel mStatus_6;			// 치명타율    
	public UILabel mStatus_val_6;		// 치명타율
	public UILabel mStatus_7;			// 치피
	public UILabel mStatus_val_7;		// 치피
	public UILabel mStatus_8;			// 스킬 데미지감소    
	public UILabel mStatus_val_8;		// 스킬 데미지감소
	public UILabel mStatus_9;			// 생명력
	public UILabel mStatus_val_9;		// 생명력
	public UILabel mStatus_10;			// 생명력회복량       
	public UILabel mStatus_val_10;		// 생명력회복량
	public UILabel mStatus_11;			// 마나게이지     
	public UILabel mStatus_val_11;		// 마나게이지
	public UILabel mStatus_12;			// 마나게이지 속도 
	public UILabel mStatus_val_12;		// 마나게이지 속도
	public UILabel mStatus_13;			// 마나게이지 회복량      
	public UILabel mStatus_val_13;		// 마나게이지 회복량
	public UILabel mStatus_14;			// 마나게이지 회복속도
	public UILabel mStatus_val_14;		// 마나게이지 회복속도
	public UILabel mStatus_15;			// (빈칸)      
	public UILabel mStatus_val_15;		// (빈칸)
	public UILabel mStatus_16;			// 미획득 전투력     
	public UILabel mStatus_val_16;		// 미획득 전투력
	public UILabel mStatus_17;			// 미획득 전투력     
	public UILabel mStatus_val_17;		// 미획득 전투력
	public UILabel mStatus_18;			// 전투력
	public UILabel mStatus_val_18;		// 전투력
	public UILabel mStatus_19;			// 레벨제한
	public UILabel mStatus_val_19;		// 레벨제한
	public UILabel mStatus_20;			// 빈칸
	public UILabel mStatus_val_20;		// 빈칸

	/// <summary>
	/// Player option values indexed by option id; the whole array is replaced on each refresh
	/// rather than updated in place.
	/// </summary>
	private float[] mPlayerStatus;

	/// <summary>
	/// Releases the Inspector-assigned label references when the panel object is destroyed.
	/// </summary>
	void OnDestroy()
	{
		mAttack_name = null;
		mAttack = null;		
		mDefence_name = null;
		mDefence = null;
		mStatus_1 = null;
		mStatus_val_1 = null;
		mStatus_2 = null;
		mStatus_val_2 = null;
		mStatus_3 = null;
		mStatus_val_3 = null;
		mStatus_4 = null;
		mStatus_val_4 = null;
		mStatus_5 = null;
		mStatus_val_5 = null;
		mStatus_6 = null;
		mStatus_val_6 = null;
		mStatus_7 = null;
		mStatus_val_7 = null;
		mStatus_8 = null;
		mStatus_val_8 = null;
		mStatus_9 = null;
		mStatus_val_9 = null;
		mStatus_10 = null;
		mStatus_val_10 = null;
		mStatus_11 = null;
		mStatus_val_11 = null;
		mStatus_12 = null;
		mStatus_val_12 = null;
		mStatus_13 = null;
		mStatus_val_13 = null;
		mStatus_14 = null;
		mStatus_val_14 = null;
		mStatus_15 = null;
		mStatus_val_15 = null;
		mStatus_16 = null;
		mStatus_val_16 = null;
		mStatus_17 = null;
		mStatus_val_17 = null;
		mStatus_18 = null;
		mStatus_val_18 = null;
		mStatus_19 = null;
		mStatus_val_19 = null;
		mStatus_20 = null;
		mStatus_val_20 = null;
	}

	// Use this for initialization
	void Start () {
		// Unity runs OnEnable before Start on the first activation, so the values are already
		// filled once before the names are translated; this refresh repeats that pass.
		StatusInfoInit();	
		RefreshStatus();
	}

	void OnEnable()
	{
		// Runs on every activation, so reopening the panel shows stats that changed while it was
		// hidden.
		RefreshStatus();
	}
	
	/// <summary>
	/// Replaces each name label's text with its translation. A second call would pass
	/// already-translated text back in as the key, so it belongs in a one-time path like Start.
	/// </summary>
	public void StatusInfoInit()
	{
		mAttack_name.text = Constant.LoadLanguageText(mAttack_name.text);
		mDefence_name.text = Constant.LoadLanguageText(mDefence_name.text);
		mStatus_1.text = Constant.LoadLanguageText(mStatus_1.text);	
		mStatus_2.text = Constant.LoadLanguageText(mStatus_2.text);
		mStatus_3.text = Constant.LoadLanguageText(mStatus_3.text);
		mStatus_4.text = Constant.LoadLanguageText(mStatus_4.text);
		mStatus_5.text = Constant.LoadLanguageText(mStatus_5.text);	
		mStatus_6.text = Constant.LoadLanguageText(mStatus_6.text);
		mStatus_7.text = Constant.LoadLanguageText(mStatus_7.text);
		mStatus_8.text = Constant.LoadLanguageText(mStatus_8.text);
		mStatus_9.text = Constant.LoadLanguageText(mStatus_9.text);	
		mStatus_10.text = Constant.LoadLanguageText(mStatus_10.text);
		mStatus_11.text = Constant.LoadLanguageText(mStatus_11.text);
		mStatus_12.text = Constant.LoadLanguageText(mStatus_12.text);
		mStatus_13.text = Constant.LoadLanguageText(mStatus_13.text);
		mStatus_14.text = Constant.LoadLanguageText(mStatus_14.text);
		mStatus_15.text = Constant.LoadLanguageText(mStatus_15.text);
		mStatus_16.text = Constant.LoadLanguageText(mStatus_16.text);
		mStatus_17.text = Constant.LoadLanguageText(mStatus_17.text);
		mStatus_18.text = Constant.LoadLanguageText(mStatus_18.text);
		mStatus_19.text = Constant.LoadLanguageText(mStatus_19.text);
		mStatus_20.text = Constant.LoadLanguageText(mStatus_20.text);
	}

	public void RefreshStatus()
	{
		// Indexes up to 22 are read below, so the returned array must hold at least 23 entries.
		mPlayerStatus = DataMng.instance.GetPlayerOptions();

		// Attack and defence values come from options 7 and 15 and are formatted by the same
		// converter as the other stats.
		mAttack.text = Constant.ConvertOptionValue(7, mPlayerStatus[7]);
		mDefence.text = Constant.ConvertOptionValue(15, mPlayerStatus[15]);

		// When IsBothhand is true, the option 8 value is doubled before formatting: a stored 40 is
		// converted as 80.
		if(DataMng.instance.IsBothhand() == true)
		{
			mStatus_val_1.text = Constant.ConvertOptionValue(8, mPlayerStatus[8] * 2f);
		}
		else
		{
			mStatus_val_1.text = Constant.ConvertOptionValue(8, mPlayerStatus[8]);
		}
		mStatus_val_2.text = Constant.ConvertOptionValue(9, mPlayerStatus[9]);
		mStatus_val_3.text = Constant.ConvertOptionValue(10, mPlayerStatus[10]);
		mStatus_val_4.text = Constant.ConvertOptionValue(11, mPlayerStatus[11]);
		mStatus_val_5.text = Constant.ConvertOptionValue(12, mPlayerStatus[12]);
		mStatus_val_6.text = Constant.ConvertOptionValue(13, mPlayerStatus[13]);
		mStatus_val_7.text = Constant.ConvertOptionValue(14, mPlayerStatus[14]);
		mStatus_val_9.text = Constant.ConvertOptionValue(16, mPlayerStatus[16]);
		mStatus_val_10.text = Constant.ConvertOptionValue(17, mPlayerStatus[17]);
		mStatus_val_11.text = Constant.ConvertOptionValue(3, mPlayerStatus[3]);
		mStatus_val_12.text = Constant.ConvertOptionValue(4, mPlayerStatus[4]);
		mStatus_val_13.text = Constant.ConvertOptionValue(18, mPlayerStatus[18]);
		mStatus_val_14.text = Constant.ConvertOptionValue(19, mPlayerStatus[19]);
		// Labels 15 and 20 are blank placeholders, emptied on every refresh.
		mStatus_val_15.text = string.Empty;
		mStatus_val_16.text = Constant.ConvertOptionValue(5, mPlayerStatus[5]);
		mStatus_val_17.text = Constant.ConvertOptionValue(6, mPlayerStatus[6]);
		mStatus_val_18.text = Constant.ConvertOptionValue(21, mPlayerStatus[21]);
		mStatus_val_19.text = Constant.ConvertOptionValue(22, mPlayerStatus[22]);
		mStatus_val_20.text = string.Empty;
	}
}
