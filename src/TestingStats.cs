/*
 * A debug overlay that rewrites a Text every frame with either the player's or the current enemy's
 * vital and combat stats, chosen by isPlayer. Values are read straight from GameStatus or its
 * currentEnemy, and the chance values are shown as percentages.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestingStats : MonoBehaviour {
    public GameStatus gameStatus;
    public Text text;
    public bool isPlayer=true;

	// Update is called once per frame
	public void Update () {
        updateText();
	}
    
    void updateText() {
        // Float stats are truncated when cast; for example, 12.9 health shows as 12.
        int HP,MP,SP,ATK,DEF,AB,MISS,EVADE,CRIT,BASH,BOUNCE;
        if (isPlayer) {
            HP = (int)gameStatus.currentHealth;
            MP = (int)gameStatus.currentMana;
            SP = (int)gameStatus.currentStamina;
            ATK = (int)gameStatus.attack;
            DEF = (int)gameStatus.armor;
            AB = (int)gameStatus.ability;
            MISS = gameStatus.chanceToMiss;
            EVADE = gameStatus.chanceToEvade;
            CRIT = gameStatus.chanceToCrit;
            BASH = gameStatus.chanceToStun;
            BOUNCE = gameStatus.chanceToBounce;
        } else {
            // Requires gameStatus.currentEnemy to be set whenever isPlayer is false.
            HP = (int)gameStatus.currentEnemy.currentHP;
            MP = (int)gameStatus.currentEnemy.currentMP;
            SP = (int)gameStatus.currentEnemy.currentSP;
            ATK = (int)gameStatus.currentEnemy.attack;
            DEF = (int)gameStatus.currentEnemy.armor;
            AB = gameStatus.currentEnemy.ability;
            MISS = gameStatus.currentEnemy.chanceToMiss;
            EVADE = gameStatus.currentEnemy.chanceToEvade;
            CRIT = gameStatus.currentEnemy.chanceToCrit;
            BASH = gameStatus.currentEnemy.chanceToStun;
            BOUNCE = gameStatus.currentEnemy.chanceToBounce;
        }
        // Gives HP, MP and SP on the first line and ATK, DEF and AB on the second, then one
        // percentage per line; for example, "Crit:15%".
        text.text =string.Format("HP:"+HP +" MP:"+MP +" SP:"+SP+
                                    "\nATK:"+ATK+" DEF:"+DEF + " AB:"+AB + "\n" + 
                                    "Miss:"+MISS+"%\n" + "Evade:"+EVADE+"%\n" +
                                    "Crit:"+CRIT+"%\n"+ "Bash:"+BASH+"%\n"+ "Bounce:"+BOUNCE+"%\n");
       
    }
	
}
