// 아이템 (서버의 인벤토리 정보)
public class Equipment
{
	public int inven_id;		// 인벤토리 번호
	public int id;				// EquipMeta 번호
	public int array_id;		// 가방 안의 위치
	public int state;			// 놓인 곳 (Constant.EquipState), 가방은 100
	public int item_type;		// 10 미만은 장비
	public int grade;
	public int level;			// 강화 레벨
	public int identify;
	public int item_count;		// 재료 보유 개수
	public int hole_cnt;		// 소켓 수
	public int component_id1;	// 소켓에 채워진 아이템의 inven_id
	public int option_id1, option_id2, option_id3, option_id4, option_id5, option_id6, option_id7, option_id8, option_id9, option_id10;
	public float option_val1, option_val2, option_val3, option_val4, option_val5, option_val6, option_val7, option_val8, option_val9, option_val10;
}
