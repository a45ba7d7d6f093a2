/*
 * Holds the shared enums, the skill tables, two option helpers and a language table that is loaded
 * on first use. EquipState values double as Equipment.state, and DataMng.ApplyData counts only
 * values below 10 as worn slots. LoadLanguageText reads the Language resource on its first call
 * and reuses the cached table for every later lookup.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class Constant
{
	// 아이템이 놓인 곳 (1~9는 EquipMeta의 category, 100은 가방)
	public enum EquipState
	{
		EquipHead = 1, EquipChest, EquipHands, EquipLegs, EquipNecklace, EquipRing, EquipAmulet, EquipLeftHand, EquipRightHand,
		/// <summary>
		/// Values from 10 up are not counted as worn by DataMng.ApplyData; for example
		/// ShopSmithSlot is 14 and ShopPurificationSlot5 is 19.
		/// </summary>
		EquipHole = 10, Temp, ShopEnchantSlot, ShopMaterialSlot, ShopSmithSlot,
		ShopPurificationSlot1, ShopPurificationSlot2, ShopPurificationSlot3, ShopPurificationSlot4, ShopPurificationSlot5,
		Inven = 100, TempStorage, RankPopup
	}

	public enum InventoryMode { Normal, ItemEquipMode, ComponuntEquipMode, ShopMode, DecompositionMode }

	public enum InventoryTab { Equip, Material }

	public enum SoundType { UIButton, UISkillMaster }

	public enum DataEvent { None, User_Skill_Manage_Finish, User_Skill_Equip_Finish, User_Skill_Equip_Fail, Componunt_Remove_Finish }

	public enum MoneyType { None, Gold, Gem }

	public enum LodingMode { Loding, ServerConnect }

	public enum ServerRequestType { UserInfo, UserSkillManage, UserSkillEquip, ComponuntRemove }

	// 액티브 스킬 마나 소모량, 효과 값 (레벨당 증가)
	public class ActiveSkillMeta
	{
		public int MpBase;
		public int MpByLv;
		public float ValBase;
		public float ValByLv;

		public ActiveSkillMeta(int setMpBase, int setMpByLv, float setValBase, float setValByLv)
		{
			MpBase = setMpBase;
			MpByLv = setMpByLv;
			ValBase = setValBase;
			ValByLv = setValByLv;
		}
	}

	public static ActiveSkillMeta[] ActiveSkillMetas =
	{
		new ActiveSkillMeta(10, 2, 1.5f, 0.25f), new ActiveSkillMeta(12, 2, 1.75f, 0.25f),
		new ActiveSkillMeta(15, 3, 2f, 0.25f), new ActiveSkillMeta(18, 3, 2.25f, 0.5f),
		new ActiveSkillMeta(20, 4, 2.5f, 0.5f), new ActiveSkillMeta(25, 4, 3f, 0.5f),
		new ActiveSkillMeta(30, 5, 3.5f, 0.75f), new ActiveSkillMeta(40, 5, 4f, 0.75f)
	};

	// 패시브 스킬 (슬롯 8~19) 기본 값, 레벨당 증가 값
	public static int[] SKILL_DEFAULT_VALUE1 = { 0, 0, 0, 0, 0, 0, 0, 0, 10, 20, 30, 40, 10, 20, 30, 40, 5, 10, 15, 20 };
	/// <summary>
	/// These use the same 20-slot layout as the first table, and slots 8–11, 12–15 and 16–19 each
	/// form a run of four values.
	/// </summary>
	public static int[] SKILL_DEFAULT_VALUE2 = { 0, 0, 0, 0, 0, 0, 0, 0, 1, 2, 3, 4, 1, 2, 3, 4, 1, 2, 3, 4 };
	public static int[] SKILL_GROWTH_VALUE1 = { 0, 0, 0, 0, 0, 0, 0, 0, 5, 10, 15, 20, 5, 10, 15, 20, 2, 4, 6, 8 };
	public static int[] SKILL_GROWTH_VALUE2 = { 0, 0, 0, 0, 0, 0, 0, 0, 1, 1, 2, 2, 1, 1, 2, 2, 1, 1, 2, 2 };

	private static Dictionary<string, string> mLanguageTable;

	// 없는 키는 그대로 돌려준다 (이미 바꾼 글자를 다시 바꿀 때)
	public static string LoadLanguageText(string key)
	{
		if (mLanguageTable == null)
			mLanguageTable = JsonConvert.DeserializeObject<Dictionary<string, string>>((Resources.Load("Language") as TextAsset).text);

		string text;
		return mLanguageTable.TryGetValue(key, out text) ? text : key;
	}

	// 옵션 값 표시
	public static string ConvertOptionValue(int optionId, float optionValue)
	{
		return optionValue.ToString();
	}

	// 옵션 하나의 전투력
	public static int BattlePointCalculator(int optionId, float optionValue)
	{
		// The cast truncates toward zero, so 12.9 scores 12 and -1.5 scores -1.
		return (int)optionValue;
	}
}
