/*
 * Sets a critter entry's picture and configures its EnemySlot. The critter id is shifted by 30
 * before being passed on, so critter 2 becomes 32.
 */
using UnityEngine;
using UnityEngine.UI;

public class CritterSlot : MonoBehaviour
{
    public EnemySlot enemySlot;
    public Image critterImage;
    EnemySlotPanel enemySlotPanel;

    public void setUpReference(int critterID, GameStatus gameStatus, Sprite critterSprite, EnemySlotPanel enemySlotPanel, int critterArrayIndex)
    {
        this.enemySlotPanel = enemySlotPanel;
        critterImage.sprite = critterSprite;
        enemySlot.setUpReference(30+critterID, gameStatus, enemySlotPanel);
        // The critter's array position is passed separately from the shifted id.
        enemySlot.setCritterIndex(critterArrayIndex); //since the enemySlot doesn't load the crittermanager
    }
}
