// 유저 스킬 정보 (서버)
public class UserSkillnfo
{
	public int skill_no;
	public int skill_category;		// 1 액티브, 2 패시브
	public int skill_group;			// 패시브 묶음 8, 9, 10
	public int skill_sub_group;		// 1 기본, 나머지 상위
	public int skill_level;
	public int skill_max_level;
	public int limit_level;			// 배울 수 있는 플레이어 레벨
	public int equip_slot;			// 0 없음, 1 메인, 2 서브
}
