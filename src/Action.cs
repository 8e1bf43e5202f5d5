using System.Globalization;
using UnityEngine;
using LitJson;

/// <summary>
/// One game action (attack, block, spell, ...) read from one entry of Resources/Setup/Actions; its
/// position in that array is the action id. Enemies and bosses cast a copy bound to their own stats
/// (new Action(template, enemy)).
/// </summary>
public class Action
{
    // Category codes (see AvailableAction.initialize): -1 passive, 0 damage, 1 support, 2 HP based,
    // 3 buff, 4 opponent fixed, 5 frozen, 6 self fixed, 103 MP supply, 104 SP supply.
    public int category;
    // School offered by the books: 0 Telum, 1 Salutem, 2 Infernum.
    public int type;
    // 0 physical armour, 1 magic armour, 2 no armour (Player.applyDamage).
    public int isMagic;
    public bool isSelf;
    public bool sticks;
    public int chargingTime;
    public int chance;

    private string name;
    private string title;
    private string description;
    private float damage;
    private float staminaCost;
    private float manaCost;
    private float castTime;
    private int turns;
    private int[] stats = new int[18];

    private GameStatus gameStatus;

    private static readonly string[] statKeys = { "strength", "agility", "intellect", "luck", "hp", "mp", "sp",
        "dmg", "def", "ability", "stun", "bleed", "crit", "evade", "lifesteal", "bounce", "miss", "resistance" };

    public Action(JsonData action, GameStatus gameStatus)
    {
        this.gameStatus = gameStatus;
        this.name = action["name"].ToString();
        this.title = action["title"].ToString();
        this.description = action["description"].ToString();
        this.damage = readFloat(action, "damage");
        this.staminaCost = readFloat(action, "staminaCost");
        this.manaCost = readFloat(action, "manaCost");
        this.castTime = readFloat(action, "castTime");
        this.turns = (int)action["turns"];
        this.chance = (int)action["chance"];
        this.category = (int)action["category"];
        this.type = (int)action["type"];
        this.isMagic = (int)action["isMagic"];
        this.isSelf = (bool)action["isSelf"];
        this.sticks = (bool)action["sticks"];
        this.chargingTime = (int)action["chargingTime"];

        JsonData statData = action["stats"];
        for (int i = 0; i < statKeys.Length; i++)
        {
            stats[i] = (int)statData[statKeys[i]];
        }
    }

    /// <summary>
    /// The template cast by an enemy: same costs, timing and effects, with the damage raised by the
    /// caster's intellect the way Player scales charge (1 + intellect / 100), e.g. 20 damage at
    /// intellect 50 becomes 30.
    /// </summary>
    public Action(Action action, Enemy caster)
    {
        this.gameStatus = action.gameStatus;
        this.name = action.name;
        this.title = action.title;
        this.description = action.description;
        this.damage = action.damage * (1f + (caster.intellect / 100f));
        this.staminaCost = action.staminaCost;
        this.manaCost = action.manaCost;
        this.castTime = action.castTime;
        this.turns = action.turns;
        this.chance = action.chance;
        this.category = action.category;
        this.type = action.type;
        this.isMagic = action.isMagic;
        this.isSelf = action.isSelf;
        this.sticks = action.sticks;
        this.chargingTime = action.chargingTime;
        this.stats = action.stats;
    }

    private static float readFloat(JsonData data, string key)
    {
        return float.Parse(data[key].ToString(), CultureInfo.InvariantCulture);
    }

    public string getName()
    {
        return name;
    }

    /// <summary>
    /// Title and description go through the translator when there is one, so they follow the
    /// chosen language; an unknown code comes back unchanged.
    /// </summary>
    public string getTitle()
    {
        return translate(title);
    }

    public string getDescription()
    {
        return translate(description);
    }

    private string translate(string text)
    {
        if (gameStatus == null || gameStatus.translator == null)
        {
            return text;
        }
        return gameStatus.translator.translate(text);
    }

    /// <summary>
    /// The cost line shown under the description, e.g. "15 MP", "10 SP" or "15 MP 10 SP"; empty
    /// when the action is free.
    /// </summary>
    public string getActionCost()
    {
        string cost = string.Empty;
        if (manaCost > 0)
        {
            cost = manaCost.ToString("0.#", CultureInfo.InvariantCulture) + " MP";
        }
        if (staminaCost > 0)
        {
            cost += (cost.Length > 0 ? " " : string.Empty) + staminaCost.ToString("0.#", CultureInfo.InvariantCulture) + " SP";
        }
        return cost;
    }

    public float getDamage()
    {
        return damage;
    }

    public float getStaminaCost()
    {
        return staminaCost;
    }

    public float getManaCost()
    {
        return manaCost;
    }

    public float getCastTime()
    {
        return castTime;
    }

    public int getTurns()
    {
        return turns;
    }

    public int getChance()
    {
        return chance;
    }

    /// <summary>
    /// The stat bonus that owning this action gives (GameStatus.updateItemStats, Enemy.updateStats).
    /// </summary>
    public ItemStats getActionStats()
    {
        return new ItemStats(stats[0], stats[1], stats[2], stats[3], stats[4], stats[5], stats[6], stats[7], stats[8],
            stats[9], stats[10], stats[11], stats[12], stats[13], stats[14], stats[15], stats[16], stats[17]);
    }
}
