/*
 * Plays the victory screen's reward count-up in stages: the name appears on initiate, then gold,
 * crowd bonus and experience. Each is revealed and counted in 0.02 s steps by update, which the
 * caller drives with its frame time. textCount picks the stage, and every stage ends by clearing
 * isAnimating, so the sequence waits until startAnimation is called again, for example through
 * LootText.animateNext. Once experience reaches its total, finish reveals itemsToShow.
 */
using UnityEngine;
using UnityEngine.UI;

public class LootAnimator : MonoBehaviour {
    public GameObject textAnimator;
    public Text nameText;
    public Text goldBonusText;
    public Text crowdBonusText;
    public Text expText;
    /// <summary>
    /// Stage index: 0 reveals the gold line, 1 counts gold, 2 crowd, 3 experience; higher values do
    /// nothing.
    /// </summary>
    private int textCount;
    public GameObject[] itemsToShow;
    private const int max = 50;
    private const int min = 10;
    private float timeToChange = 0.02f;
    public GameStatus gameStatus;
    private bool isAnimating;
    private float timeSinceLastChange;
    private int goldBonus;
    private int crowdBonus;
    private int exp;
    private int currentGold;
    private int currentCrowd;
    private int currentExp;
    private int increment;


    public void initiate(string gladiatorName, int goldBonus, int crowdBonus, int exp)
    {
        this.goldBonus = goldBonus;
        this.crowdBonus = crowdBonus;
        this.exp = exp;
        // Steps of 0.02s: the count-up aims at about 2 s, 1% of goldBonus per step; gold 2000
        // gives 20. Experience reuses the gold increment.
        increment = (int)(goldBonus * timeToChange / 2);
        // Keeps the step at least 10 so small or zero bonuses still finish, and at most 50.
        if (increment < min)
            increment = min;
        else if (increment > max)
            increment = max;
        // Argument {1} is the translated phrase, so this reads "You defeated <name>!".
        nameText.text = string.Format("{1} {0}!", gladiatorName, gameStatus.translator.translate("You defeated"));
        nameText.gameObject.SetActive(true);
        GameStatus.playMiss();
    }

    public void startAnimation()
    {
        isAnimating = true;
        GameStatus.playMiss();
        
    }

    public void update(float deltaTime)
    {
        if (isAnimating == false)
            return;
        timeSinceLastChange += deltaTime;
        // At most one step per call: a long frame still advances a single step, and leftover time
        // is dropped by resetting to 0.
        if (timeSinceLastChange >= timeToChange)
        {
            timeSinceLastChange = 0;
            switch (textCount)
            {
                case 0:
                    goldBonusText.gameObject.SetActive(true);
                    isAnimating = false;
                    textCount++;
                    break;
                case 1:
                    currentGold += increment;
                    GameStatus.playPoint();
                    // Overshoot is clamped: with goldBonus 25 and increment 10 the text shows 10,
                    // 20, then 25.
                    if (currentGold >= goldBonus)
                    {
                        isAnimating = false;
                        textCount++;
                        currentGold = goldBonus;
                    }
                    goldBonusText.text = string.Format("{1}: +{0}", currentGold, gameStatus.translator.translate("Gold"));
                    if (isAnimating == false)
                        crowdBonusText.gameObject.SetActive(true);
                    break;
                case 2:
                    // Crowd counts by one per step, so a bonus of 30 takes 30 steps, about 0.6 s;
                    // a bonus of 0 ends on the first step, clamped back to 0.
                    currentCrowd++;
                    GameStatus.playPoint();
                    if (currentCrowd >= crowdBonus)
                    {
                        isAnimating = false;
                        textCount++;
                        currentCrowd = crowdBonus;
                    }
                    crowdBonusText.text = string.Format("{1}: +{0}", currentCrowd, gameStatus.translator.translate("Crowd Bonus"));
                    if (isAnimating == false)
                        expText.gameObject.SetActive(true);
                    break;
                case 3:
                    // Uses the gold-derived step, so 500 experience with a gold bonus of 2000
                    // (increment 20) takes 25 steps.
                    currentExp += increment;
                    GameStatus.playPoint();
                    if (currentExp >= exp)
                    {
                        isAnimating = false;
                        textCount++;
                        currentExp = exp;
                    }
                    expText.text = string.Format("{1}: +{0}", currentExp, gameStatus.translator.translate("Experience"));
                    if (isAnimating == false)
                        finish();
                    break;
                default:
                    break;
            }
            
        }
    }

    /// <summary>
    /// Plays a sound and shows every reward object.
    /// </summary>
    void finish()
    {
        GameStatus.playMiss();
        for (int i = 0; i < itemsToShow.Length; i++)
            itemsToShow[i].SetActive(true);
    }
}
