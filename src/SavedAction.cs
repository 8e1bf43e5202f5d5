using UnityEngine;

/// <summary>
/// One entry of the player's action library (GameStatus keeps 21; the first four are the base
/// actions 0..3, an empty entry has action id -1). slotID is its library slot; when learned it also
/// sits in one of the 9 learned positions (learnedSlotID), which are the battle buttons.
/// </summary>
public class SavedAction
{
    /// <summary>
    /// For each of the 9 learned positions, the library slot learned there, or -1 when free.
    /// Saved as savedActionStatic{i}.
    /// </summary>
    public static int[] learnedSlot = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1 };

    public int slotID;
    public int learnedSlotID = -1;
    public bool isLearned = false;

    private int actionID = -1;
    private int level = 1;
    private Sprite[] actionSpriteList;

    public SavedAction(Sprite[] actionSpriteList)
    {
        this.actionSpriteList = actionSpriteList;
    }

    /// <summary>
    /// Puts actionID into library slot slotID. The middle argument says where the entry comes from
    /// (0 the library, 3 a book offer); nothing reads it back. Re-initiating with the same action
    /// keeps its level and learned state (AbilityPanel reloads saved entries this way); a different
    /// action starts again at level 1.
    /// </summary>
    public void initiate(int slotID, int source, int actionID)
    {
        if (this.actionID != actionID)
        {
            this.level = 1;
        }
        this.slotID = slotID;
        this.actionID = actionID;
    }

    public int getActionID()
    {
        return actionID;
    }

    public void setActionID(int actionID)
    {
        this.actionID = actionID;
    }

    public int getLevel()
    {
        return level;
    }

    public void setLevel(int level)
    {
        this.level = level;
    }

    public void addLevel()
    {
        level++;
    }

    /// <summary>
    /// The action's icon, by action id as GameStatus.getActionSprite indexes it; null when empty.
    /// </summary>
    public Sprite getSprite()
    {
        if (actionSpriteList == null || actionID < 0 || actionID >= actionSpriteList.Length)
        {
            return null;
        }
        return actionSpriteList[actionID];
    }

    public void learnAction(int learnedSlot)
    {
        isLearned = true;
        learnedSlotID = learnedSlot;
        if (learnedSlot >= 0 && learnedSlot < SavedAction.learnedSlot.Length)
        {
            SavedAction.learnedSlot[learnedSlot] = slotID;
        }
    }

    /// <summary>
    /// Frees the learned position. Called twice on one unlearn (AbilityPanel, then ActionSlot), so
    /// the second call does nothing.
    /// </summary>
    public void unlearnAction()
    {
        if (!isLearned)
        {
            return;
        }
        if (learnedSlotID >= 0 && learnedSlotID < learnedSlot.Length && learnedSlot[learnedSlotID] == slotID)
        {
            learnedSlot[learnedSlotID] = -1;
        }
        isLearned = false;
        learnedSlotID = -1;
    }
}
