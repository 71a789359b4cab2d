/// <summary>
/// Response wrapper holding added monsters and an integer bonus array.
/// </summary>
public class SocialGachaResultJsonContainer : SocialResponseJsonContainer
{
	public class m_Result
	{
		public SocialUserMonster[]	add_monster;
		public	int[]				formation_book_bonus;
	}
	public m_Result value;
}
