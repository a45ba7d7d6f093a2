using System.Collections.Generic;

// 서버 응답의 유저 데이터
public class UserdataContainer
{
	public static UserdataContainer instance = new UserdataContainer();

	public Player PlayerInfo = new Player();
	public Dictionary<int, Equipment> PlayerEquipment = new Dictionary<int, Equipment>();		// inven_id -> 아이템
	public List<Equipment> RankUserEquipInfo = new List<Equipment>();		// 랭킹 유저의 아이템
	public List<UserSkillnfo> SkillInfo = new List<UserSkillnfo>();		// 슬롯 순서

	public class Player
	{
		public int level;
		public int gold;
		public int gem;
	}
}
