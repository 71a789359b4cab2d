/*
 * Marks the quest part as having no battle; Initialize only sets _Part to TYPE_NONE.
 */
using UnityEngine;

public class BattleQuestNone : BattleQuestBase {

    public override void Initialize(int currentQuest, params BattleQuestArrangeBase[] arrangeObjects)
    {
        _Part = QuestManager.QUEST_TYPE.TYPE_NONE;
    }
}
