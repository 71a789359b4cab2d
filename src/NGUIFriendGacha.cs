/*
 * Fills a gacha news row. It shows the GET label and the monster icon from the cache, then the
 * monster's block, attribute, rarity and name from the master data. It also sets star width by
 * rarity and shows the user name and creation date.
 */
using UnityEngine;

public class NGUIFriendGacha : NGUIQuestFriend {
	public	UITiledSprite	m_Star;
	public	UILabel			m_CreateDate;
	public	UILabel			m_UserName;
	public	UILabel			m_getLabel;

	public void	m_SetParam( SocialGachaNewsJsonContainer.m_News _response )
	{
		m_getLabel.text		= "GET！";
		// モンスターアイコンをTextureとして生成する
		SingleObject<CacheManager>.instance.m_GetCacheMonsterIcon( _response.monster_id, FriendIconParent, new Vector3(0, 14f, -30f), 1.3f );
		// The level board is always given 1 and 99999, whatever the monster.
		levelBoard.m_SetLevelValue(1, 99999, 2, false );
		
		// masterdataを取得
		MasterMonsterData _masterData	= new MasterMonsterData();
		MasterMonsterData.s_Monster _monster	= _masterData.m_GetMonsterData( _response.monster_id );

		NGUIHelper.g_SetBlockType(m_block, _monster.type_id);
		NGUIHelper.g_GetDetailAttribute(attribute, _monster.type_id);
		NGUIHelper.g_SetLocationNumbers( rareSprite , _monster.rarity );
		this.name.text		= _monster.name;
		// Star width is multiplied by rarity: an x scale of 20 with rarity 3 becomes 60. A second
		// call multiplies the already stretched value again.
		m_Star.transform.localScale	= new Vector3( m_Star.transform.localScale.x * _monster.rarity, m_Star.transform.localScale.y, m_Star.transform.localScale.z );
		
		m_UserName.text		= _response.user_name;
		// The date is shown as year/month/day, for example 2000/01/31.
		m_CreateDate.text	= _response.created.ToString("yyyy/MM/dd");
	}

	void	OnDestory()
	{
		m_Star				= null;
		m_CreateDate		= null;
		m_UserName			= null;
	}
}
