/*
 * Draws one raid ranking row. SetParam builds a status proxy from the user's leader monster to
 * show its icon, level, attribute and rarity. It then writes the user's name, points and level.
 * The rank (list index plus one) is drawn with digit sprites chosen by how many decimal digits it
 * has.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUIRaidRankingItem : MonoBehaviour {
    public UISprite                 rankOneDigit;
    public List<UISprite>           rankTwoDigit;
    public List<UISprite>           rankThreeDigitOver;
    public Transform                rankThreeDigitTrans;

    public GameObject               iconParent;
    public NGUILevelBoard           levelBoard;
    public UISprite                 attributeIcon;
    public UISprite                 attributeBlock;
    public UISprite                 rareValue;
    public UILabel                  userName;
    public UILabel                  getPointLabel;
    public NGUILevelBoard           rankBoard;
    /// <summary>
    /// _index is zero-based, so the first row shows rank 1. The user level board is given 999 as
    /// its maximum.
    /// </summary>
    public void SetParam(SocialPartyData _data,int _index){
        //Social.leader_monster.monsterのIDでプレイヤーが使用しているモンスターのデータを取得
        ManagerStatusProxy monsterMaster = new ManagerStatusProxy();
        monsterMaster.m_SetFriendManagerStatusProxy(_data.user.leader_monster, true);
        //IconImageの取得
        SingleObject<CacheManager>.instance.m_GetCacheMonsterIcon(monsterMaster.data.id,iconParent,new Vector3(0,14,-30),0.6f);
        //Levelの取得
        levelBoard.m_SetLevelValue(monsterMaster.monster_level,monsterMaster.data.max_level,2,false,e_FontType.OutLine);

        NGUIHelper.g_GetDetailAttribute(attributeIcon,monsterMaster.data.type_id);
        NGUIHelper.g_SetBlockType(attributeBlock,monsterMaster.data.type_id);
        NGUIHelper.g_SetLocationNumbers(rareValue,monsterMaster.data.rarity);
        //Rank
        RankNumSet(_index+1);
        //Name
        userName.text = _data.user.name;
        //getPoint
        getPointLabel.text = _data.point.ToString();
        //UserLevel
        rankBoard.m_SetLevelValue(_data.user.level,999,2,false,e_FontType.OutLine);
    }
    /// <summary>
    /// Picks a sprite set by the length of the rank's decimal text. One digit uses rankOneDigit
    /// with prefix UI90007, and two digits use rankTwoDigit with prefix UI90008. Three and four
    /// digits use rankThreeDigitOver with prefix UI90001, so that list needs four entries. Ranks of
    /// five or more digits match no case, and no rank sprite is enabled.
    /// </summary>
    private void RankNumSet(int _num){
        switch(_num.ToString().Length){
            case 1:
                rankOneDigit.enabled    = true;
                rankOneDigit.spriteName = "UI90007_0"+_num;
                rankOneDigit.MakePixelPerfect();
            break;
            case 2:
                rankTwoDigit[0].enabled = true;
                rankTwoDigit[1].enabled = true;
                // Example: rank 42 gives sprites UI90008_04 and UI90008_02, left to right.
                rankTwoDigit[0].spriteName = "UI90008_0"+GetIntDigit(_num,1);
                rankTwoDigit[1].spriteName = "UI90008_0"+GetIntDigit(_num,2);
                rankTwoDigit[0].MakePixelPerfect();
                rankTwoDigit[1].MakePixelPerfect();
            break;
            case 3:
                // Only the three-digit layout shifts the digit group 2.5 units left; the
                // four-digit case keeps its current position.
                rankThreeDigitTrans.localPosition = new Vector3(-2.5f,0,0);
                for(int j = 0; j < 3; j++){
                    rankThreeDigitOver[j].enabled = true;
                    rankThreeDigitOver[j].spriteName = "UI90001_0"+GetIntDigit(_num,j+1);
                    rankThreeDigitOver[j].MakePixelPerfect();
                }
            break;
            case 4:
                for(int j = 0; j < 4; j++){
                    rankThreeDigitOver[j].enabled = true;
                    rankThreeDigitOver[j].spriteName = "UI90001_0"+GetIntDigit(_num,j+1);
                    rankThreeDigitOver[j].MakePixelPerfect();
                }
            break;
        }
    }
    /// <summary>
    /// digit is 1-based from the leftmost character. For example, GetIntDigit(305,2) returns "0". A
    /// digit beyond the number's length makes Substring throw.
    /// </summary>
    string GetIntDigit(int _num,int digit){
        return _num.ToString().Substring((digit-1),1);
    }
}
