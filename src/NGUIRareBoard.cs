/*
 * Sets the rarity board sprite and stretches a tiled star sprite sideways to show a star count.
 * For a player, the count comes from the social user's level through m_GetTaktLevel.
 */
using UnityEngine;

public class NGUIRareBoard: MonoBehaviour {
    public UITiledSprite star;
    public UISprite board;
    public float xScale;
    public void RareStarDisPosition(int rarity,bool _isPlayer){
        SocialHelper     socialHelper = SingleObject<SocialHelper>.instance;
        UserData userData             = SingleObject<UserData>.instance;

        // A non-player rarity below 1 returns before anything is changed.
        if(rarity < 1 && !_isPlayer) return;


        NGUIHelper.g_GetRareBoard(board, rarity, _isPlayer);


        rarity = _isPlayer==true?userData.m_GetTaktLevel(socialHelper.m_SocialUserData.level):rarity;
        // Width is xScale times the count; for example, xScale 20 and 3 stars give an x scale of
        // 60.
        star.transform.localScale = new Vector3(xScale*rarity,star.transform.localScale.y,star.transform.localScale.z);
    }
	void OnDestory () {
        star  = null;
        board = null;
	}
}
