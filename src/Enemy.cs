/*
 * Builds, saves, loads and queries one opponent's stats, equipment, actions and rewards.
 * generateEnemyStats derives a level from where the ID falls among the chapter ranges and rolls a
 * random class with attribute points. It then applies fixed overrides for the boss and critter ID
 * ranges, or draws combat actions for ordinary enemies. generateItem later rolls gear by class and
 * zone, adds item and action bonuses once (guarded by loaded), updates the linked display
 * character and saves. saveEnemy and loadEnemy mirror the fields to PlayerPrefs under keys
 * suffixed with ID, so ID and setGameStatus must be in place before most other calls.
 */
using UnityEngine;
using System;

[Serializable]
public class Enemy
{
	/// <summary>
	/// Maximum health, mana and stamina; currentHP, currentMP and currentSP hold the live values
	/// and are clipped to these maxima by updateHealth, updateMana and updateStamina.
	/// </summary>
	public float HP;
	public float MP;
	public float SP;
	public float armor;
	public float magicArmor;
	public float attack;
	/// <summary>
	/// loadEnemy replaces this default with 1.5 + agility/10, e.g. agility 12 gives 2.7.
	/// </summary>
	public float speed = 1.5f;
	public int ability;
	public int strength;
	public int agility;
	public int intellect;
	public int luck;
	public int level;
	/// <summary>
	/// Filled by initiateGold and drawn down by getGold; never negative after a getGold call.
	/// </summary>
	private int gold = 0;
	/// <summary>
	/// Chance values are integers; updateStats caps crit and evade at 75 and stun at 50, while the
	/// others are only summed here.
	/// </summary>
	public int chanceToLifeSteal = 0;
	public int chanceToBleed = 0;
	public int chanceToStun = 0;
	public int chanceToMiss = 0;
	public int chanceToEvade = 0;
	public int chanceToCrit = 0;
	public int chanceToBounce = 0;
	public int chanceToResist = 0;
	/// <summary>
	/// Switched on throughout as "Warrior", "Rogue", "Mage", "Boss" or "Critter", and also passed
	/// to the translator for display.
	/// </summary>
	public string enemyClass;
	public float currentHP;
	public float currentMP;
	public float currentSP;
	public GameStatus gameStatus;
	private ItemDatabase database;
	/// <summary>
	/// Suffix for every PlayerPrefs key and the lookup key for the saved character;
	/// generateEnemyStats treats IDs below GameStatus.enemyCount as ordinary, the next bossCount
	/// IDs as bosses, and higher ones as critters.
	/// </summary>
	public int ID;
	/// <summary>
	/// 0 until generateItem has rolled gear and added bonuses, then 1 and persisted, so a reloaded
	/// enemy keeps its items and does not receive the bonuses a second time.
	/// </summary>
	private int loaded;
	public bool isAlive = true;
	/// <summary>
	/// Action IDs by slot, with -1 marking an empty slot; generateEnemyStats clears all 31 and
	/// fills only the first 4 + ability for ordinary enemies.
	/// </summary>
	public int[] availableAction = new int[31];
	/// <summary>
	/// Slot order is weapon, helmet, shield, armor; -1 means nothing equipped in that slot.
	/// </summary>
	public int[] items = new int[4] {-1, -1, -1, -1};
	public int[] helmets = new int[14] {20, 21, 22, 24, 25, 26, 27, 28, 30, 31, 32, 33, 35, 37};
	private SavedCharacterDisplay savedCharater;
	public string enemyName;
	public bool isBoss = false;
	public bool isCritter = false;
	public bool isRandom = false;
	public int weaponID;

	public Enemy()
	{

	}

	/// <summary>
	/// Fraction of maximum health left, e.g. 45 of 60 gives 0.75; same computation as getHPRatio.
	/// </summary>
	public float getPercentHP()
	{
		return this.currentHP / this.HP;
	}

	public SavedCharacterDisplay getCharacter()
	{
		return this.savedCharater;
	}

	public bool hasResurect()
	{
		return false;
	}

	public bool isLastEnemy()
	{
		// True only for the ID one below GameStatus.getChapterSum(); generateEnemyStats uses it to
		// keep that ID out of the boss and critter branches.
		return ID == (GameStatus.getChapterSum() - 1);
	}

	/// <summary>
	/// Each call on a critter rerolls and saves its stats first, and every call then reloads from
	/// PlayerPrefs, so the text shows persisted values rather than unsaved in-memory changes.
	/// </summary>
	public override string ToString()
	{
		if (enemyClass == "Critter")
		{
			generateEnemyStats(ID);
			saveEnemy();
		}
		
		loadEnemy();
		
		// Height grows with strength and is truncated, e.g. strength 15 gives 65 + 15.49 = 80.
		int height = (int)(65f + 1.0333333f * strength);
		int weight = 0;
		int formula = 0;
		string firstColumn = String.Empty;
		string secondColumn = String.Empty;
		string thirdColumn = String.Empty;
		string baseClass = String.Empty;
		switch(enemyClass)
		{
			case "Warrior":
				int baseStrength = 16;
				// Warrior weight is 29 whenever 16 + strength exceeds 14; e.g. strength 15 with
				// height 80 gives 80*80*29 = 185600, and 185600/703 truncates to 264.
				weight = (baseStrength+strength) > 14 ? (baseStrength + 13) : (baseStrength+strength);
				formula =(int) ((height*height*weight)/703f);
                break;
			case "Rogue":
				int baseAgility = 16;
				// Integer division makes strength/3 drop remainders, e.g. strength 7 gives 2*2 =
				// 4, so 16 + 4 > 8 and weight becomes 24.
				weight = ((baseAgility+((strength/3)*2)) > 8 ? (baseAgility + 8) : (baseAgility+strength));
				formula = (int) ((height*height*weight)/703f);
				break;
			case "Mage":
				int baseIntellect = 12;
				// Same shape as the Rogue case with base 12 and weight capped at 18 when the test
				// passes.
				weight = ((baseIntellect+((strength/3)*2)) > 6 ? (baseIntellect + 6) : (baseIntellect+strength));
				formula =(int) ((height*height*weight)/703f);
				break;
			// Fixed height and weight per boss slot; the bossID[4] slot gets zeros, which the boss
			// text later shows as "?", and a boss ID matching no slot keeps the strength height
			// with formula 0.
			case "Boss":
				if(ID == GameStatus.bossID[0])
				{
					height = 100;
					formula = 520;
				}
				else if(ID == GameStatus.bossID[1])
				{
					height = 90;
					formula = 250;
				}
				else if(ID == GameStatus.bossID[2])
				{
					height = 71;
					formula =185;
				}
				else if(ID == GameStatus.bossID[3])
				{
					height = 74;
					formula = 180;
				}
				else if(ID == GameStatus.bossID[4])
				{
					height = 0;
					formula = 0;
				}
				break;
			// The first two critter slots use height*1.5, e.g. critterID[0] at level 4 gives
			// height 24 and 36; the rest use the same squared-height formula as the classes with a
			// fixed weight.
			case "Critter":
				if(ID == GameStatus.critterID[0])
				{
					height = 20+level;
					formula = (int)(height*1.5f);
				}
				else if(ID == GameStatus.critterID[1])
				{
					height = 21 +level;
					formula = (int)(height*1.5f);
				}
				else if(ID == GameStatus.critterID[2])
				{
					height = 65 +level*2;
					weight = 20;
					formula =(int) ((height*height*weight)/703f);
				}
				else if(ID == GameStatus.critterID[3])
				{
					height = 30+level*3;
					weight= 5;
					formula = (int) ((height*height*weight)/703f);
				}
				else if(ID == GameStatus.critterID[4])
				{
					height = 40+level*3;
					weight = 18;
					formula =(int) ((height*height*weight)/703f);
				}
				else if(ID == GameStatus.critterID[5])
				{
					height = 65 +level*3;
					weight = 35;
					formula =(int) ((height*height*weight)/703f);
				}
				else if(ID == GameStatus.critterID[6])
				{
					height = 40+level*3;
					weight = 18;
					formula =(int) ((height*height*weight)/703f);
				}
				else if(ID == GameStatus.critterID[7])
				{
					height = 40+level*3;
					weight = 18;
					formula =(int) ((height*height*weight)/703f);
				}
				break;
		}
		
		// Requires gameStatus to have been set by setGameStatus, otherwise this dereference fails.
		Translator translator = this.gameStatus.translator;
		string weightStirng = translator.translate("Weight");
		string heightString = translator.translate("Height");
		string critterString = translator.translate("Critter");
		string strStr = translator.translate("Str");
		string agiStr = translator.translate("Agi");
		string intStr = translator.translate("Int");
		string lucStr = translator.translate("Luc");
		string healthStr = translator.translate("Health");
		string manaStr = translator.translate("Mana");
		string staminaStr = translator.translate("Stamina");
		baseClass = translator.translate(enemyClass);
		
		// The critter test runs before the boss test, so an ID that satisfies both is shown as a
		// critter.
		if(getIsCritter())
		{
			// Height is split into feet and inches: height/12 feet and the remainder as inches,
			// with the inch part omitted when it is zero, e.g. 80 shows 6'8" and 72 shows 6'.
			firstColumn = string.Format("<color=lime>Level {0}</color>\n<color=aqua>{1}</color>\n\n{5}:\n<color=\"#FFF154FF\">{2} lbs</color>\n\n{6}:\n<color=\"#FFF154FF\">{3}\'{4}</color>\n", 
			                            this.level, 
			                            baseClass, 
			                            formula, 
			                            height/12, 
			                            (height%12==0 ? string.Empty : (height%12)+"\""),
			                            weightStirng,
			                            heightString);
			
			secondColumn = string.Format("\n");
			thirdColumn = string.Format("<color=\"#FFF154FF\">\"{0}\"</color>", critterString);
		}
		else if(getIsBoss())
		{
			// A zero formula or zero height is printed as "?", and a zero height also leaves the
			// inch part empty.
			firstColumn = string.Format("<color=lime>Level {0}</color>\n<color=aqua>{1}</color>\n\n{5}:\n<color=\"#FFF154FF\">{2} lbs</color>\n\n{6}:\n<color=\"#FFF154FF\">{3}\'{4}</color>\n", 
			                            this.level, 
			                            baseClass, 
			                            formula != 0 ? string.Empty + formula : "?", 
			                            height != 0 ? string.Empty + height/12 : "?", 
			                            height%12==0 ? string.Empty : (height%12)+"\"",
			                            weightStirng,
			                            heightString);
			
			secondColumn = string.Format("\n");
			thirdColumn = string.Format("<color=\"#FFF154FF\">\"{0}\"</color>", "BOSS");
		}
		else{
			firstColumn = string.Format("<color=lime>Level {0}</color>\n<color=aqua>{1}</color>\n\n{5}:\n<color=\"#FFF154FF\">{2} lbs</color>\n\n{6}:\n<color=\"#FFF154FF\">{3}\'{4}</color>\n\n", 
			                            this.level, 
			                            baseClass, 
			                            formula, 
			                            height/12,
			                            (height%12==0 ? string.Empty : (height%12)+"\""),
			                            weightStirng,
			                            heightString);
			
			// Only ordinary enemies list maximum health, mana and stamina here and their four
			// attributes in the third column.
			secondColumn = string.Format("<color=red>{3}:</color><color=\"#FFF154FF\">{0}</color>\n<color=aqua>{4}:</color> <color=\"#FFF154FF\">{1}</color>\n<color=lime>{5}:</color> <color=\"#FFF154FF\">{2}</color>\n\n", 
			                             this.HP, 
			                             this.MP, 
			                             this.SP, 
			                             healthStr,
			                             manaStr,
			                             staminaStr);
			
			thirdColumn = string.Format("{4}: <color=\"#FFF154FF\">{0}</color>\n{5}: <color=\"#FFF154FF\">{1}</color>\n{6}: <color=\"#FFF154FF\">{2}</color>\n{7}: <color=\"#FFF154FF\">{3}</color>", 
			                            this.strength, 
			                            this.agility, 
			                            this.intellect, 
			                            this.luck,
			                            strStr,
			                            agiStr,
			                            intStr,
			                            lucStr);
		}
		
		return firstColumn+secondColumn+thirdColumn;
	}

	/// <summary>
	/// Boss and critter slots get fixed amounts, checked in order; any other ID gets 30 + 2*ID,
	/// e.g. ID 10 gives 50.
	/// </summary>
	public void initiateGold()
	{
		if(ID == GameStatus.bossID[0])
		{
			this.gold = 100;
		}
		else if(ID == GameStatus.bossID[1])
		{
			this.gold = 140;
		}
		else if(ID == GameStatus.bossID[2])
		{
			this.gold = 900;
		}
		else if(ID == GameStatus.bossID[3])
		{
			this.gold = 900;
		}
		else if(ID == GameStatus.bossID[4])
		{
			this.gold = 900;
		}
		else if(ID == GameStatus.critterID[0])
		{
			this.gold = 10;
		}
		else if(ID == GameStatus.critterID[1])
		{
			this.gold = 10;
		}
		else if(ID == GameStatus.critterID[2])
		{
			this.gold = 100;
		}
		else if(ID == GameStatus.critterID[3])
		{
			this.gold = 15;
		}
		else if(ID == GameStatus.critterID[4])
		{
			this.gold = 15;
		}
		else if(ID == GameStatus.critterID[5])
		{
			this.gold = 150;
		}
		else if(ID == GameStatus.critterID[6])
		{
			this.gold = 25;
		}
		else if(ID == GameStatus.critterID[7])
		{
			this.gold = 30;
		}
		else
		{
			this.gold = 30+(2*ID);
		}
	}
	/// <summary>
	/// Withdraws up to val and returns what was actually taken, e.g. gold 50 and val 20 returns 20
	/// leaving 30, while val 80 returns 50 leaving 0.
	/// </summary>
	public int getGold(int val)
	{
		if(gold > val)
		{
			gold -=val;
			return val;
		}
		else
		{
			int temp = gold;
			gold = 0;
			return temp;
		}
	}

	/// <summary>
	/// Every field is stored under its key plus ID, and array slots under key + ID + "#" + index,
	/// e.g. "enemyAction12#3"; loadEnemy reads the same keys.
	/// </summary>
	public void saveEnemy()
	{
		PlayerPrefs.SetInt("weapId"+ID, weaponID);
		PlayerPrefs.SetInt("chanceToStun"+ID, chanceToStun);
		PlayerPrefs.SetInt("chanceToMiss"+ID, chanceToMiss);
		PlayerPrefs.SetInt("chanceToEvade"+ID, chanceToEvade);
		PlayerPrefs.SetInt("chanceToCrit"+ID, chanceToCrit);
		PlayerPrefs.SetInt("chanceToLifeSteal"+ID, chanceToLifeSteal);
		PlayerPrefs.SetInt("chanceToBounce"+ID, chanceToBounce);
		PlayerPrefs.SetInt("chanceToResist"+ID, chanceToResist);
		PlayerPrefs.SetInt("chanceToBleed"+ID, chanceToBleed);

		PlayerPrefs.SetFloat("enemyHP"+ID, HP);
		PlayerPrefs.SetFloat("enemyMP"+ID, MP);
		PlayerPrefs.SetFloat("enemySP"+ID, SP);
		PlayerPrefs.SetFloat("enemyArm"+ID, armor);
		PlayerPrefs.SetFloat("enemyMagicArm"+ID, magicArmor);
		PlayerPrefs.SetFloat("enemyAtk"+ID, attack);
		PlayerPrefs.SetFloat("enemyCurrentHP"+ID, currentHP);
		PlayerPrefs.SetFloat("enemyCurrentMP"+ID, currentMP);
		PlayerPrefs.SetFloat("enemyCurrentSP"+ID, currentSP);
		PlayerPrefs.SetInt("enemyAbility"+ID, ability);
		PlayerPrefs.SetInt("enemyStrength"+ID, strength);
		PlayerPrefs.SetInt("enemyAgility"+ID, agility);
		PlayerPrefs.SetInt("enemyIntellect"+ID, intellect);
		PlayerPrefs.SetInt("enemyLuck"+ID, luck);
		PlayerPrefs.SetInt("enemyLevel"+ID, level);
		PlayerPrefs.SetInt("enemyIsAlive"+ID, isAlive ? 1 : 0);
		PlayerPrefs.SetInt("enemyLoaded"+ID, loaded);
		PlayerPrefs.SetString("enemyClass"+ID, enemyClass);

		for(int i = 0; i < availableAction.Length; i++)
		{
			PlayerPrefs.SetInt("enemyAction"+ID+"#"+i, availableAction[i]);
		}

		for(int i = 0; i < items.Length; i++)
		{
			PlayerPrefs.SetInt("enemyItems"+ID+"#"+i, items[i]);
		}
	}

	/// <summary>
	/// The chance fields are read without a fallback, so a missing key yields Unity's default of 0.
	/// The other fields fall back to their current in-memory values, and isAlive falls back to
	/// alive.
	/// </summary>
	public void loadEnemy()
	{

		weaponID = PlayerPrefs.GetInt("weapId"+ID);
		chanceToStun =PlayerPrefs.GetInt("chanceToStun"+ID);
		chanceToMiss = PlayerPrefs.GetInt("chanceToMiss"+ID);
		chanceToEvade = PlayerPrefs.GetInt("chanceToEvade"+ID);
		chanceToCrit = PlayerPrefs.GetInt("chanceToCrit"+ID);
		chanceToBleed = PlayerPrefs.GetInt("chanceToBleed"+ID);
		chanceToBounce = PlayerPrefs.GetInt("chanceToBounce"+ID);
		chanceToResist = PlayerPrefs.GetInt("chanceToResist"+ID);
		chanceToLifeSteal = PlayerPrefs.GetInt("chanceToLifeSteal"+ID);
		HP = PlayerPrefs.GetFloat("enemyHP"+ID, HP);
		MP = PlayerPrefs.GetFloat("enemyMP"+ID, MP);
		SP = PlayerPrefs.GetFloat("enemySP"+ID, SP);
		armor = PlayerPrefs.GetFloat("enemyArm"+ID, armor);
		magicArmor = PlayerPrefs.GetFloat("enemyMagicArm"+ID, magicArmor);
		attack = PlayerPrefs.GetFloat("enemyAtk"+ID, attack);
		currentHP = PlayerPrefs.GetFloat("enemyCurrentHP"+ID, currentHP);
		currentMP = PlayerPrefs.GetFloat("enemyCurrentMP"+ID, currentMP);
		currentSP = PlayerPrefs.GetFloat("enemyCurrentSP"+ID, currentSP);
		ability = PlayerPrefs.GetInt("enemyAbility"+ID, ability);
		strength = PlayerPrefs.GetInt("enemyStrength"+ID, strength);
		agility = PlayerPrefs.GetInt("enemyAgility"+ID, agility);
		intellect = PlayerPrefs.GetInt("enemyIntellect"+ID, intellect);
		luck = PlayerPrefs.GetInt("enemyLuck"+ID, luck);
		level = PlayerPrefs.GetInt("enemyLevel"+ID, level);
		loaded = PlayerPrefs.GetInt("enemyLoaded"+ID, loaded);
		isAlive = PlayerPrefs.GetInt("enemyIsAlive"+ID, 1) == 1 ? true : false;
		enemyClass = PlayerPrefs.GetString("enemyClass"+ID, enemyClass);

		for(int i = 0; i < availableAction.Length; i++)
		{
			availableAction[i] = PlayerPrefs.GetInt("enemyAction"+ID+"#"+i, availableAction[i]);
		}
		
		for(int i = 0; i < items.Length; i++)
		{
			items[i] = PlayerPrefs.GetInt("enemyItems"+ID+"#"+i, items[i]);
		}

		// Speed is recomputed here rather than stored, so it always follows the loaded agility.
		speed = 1.5f + ((float)agility)/10;
	}

	/// <summary>
	/// Sets level from the ID's position. Each boss takes the count of ordinary IDs up to the end
	/// of its chapter, times a multiplier, plus an offset, plus one. Ordinary IDs find their
	/// chapter from the cumulative chapterCount totals and use ID*multiplier+offset. If
	/// chapterCount[0] were 10, boss[0] gets 9*0.7+0.75+1 = 8.05, so 8, and ordinary ID 5 gets
	/// 5*0.7+0.75 = 4.25, so 4.
	/// </summary>
	private void determineLevel(int i)
	{
		int sum = GameStatus.enemyCount;
		int[] boss = GameStatus.bossID;
		int[] levelLimits = GameStatus.chapterCount;
		float[] multiples =  new float[5] {.7f, .8f, .8f, .9f, 1.4f};
		// Offsets paired by index with multiples; the negative ones pull down the larger later
		// multipliers, and the (int) casts below truncate toward zero.
		float[] outlier = new float[5] {.75f, .4f, .3f, -3, -27};
		
		if(i >= GameStatus.enemyCount) //critter or boss
		{
			if(i == boss[0])
			{
				int enemiesInZone = (levelLimits[0]-1);
				level = (int)((enemiesInZone*multiples[0])+outlier[0] + 1);
			}
			else if(i == boss[1])
			{
				int enemiesInZone = (levelLimits[0]+levelLimits[1]-1);
				level = (int)((enemiesInZone*multiples[1])+outlier[1] + 1);
			}
			else if(i == boss[2])
			{
				int enemiesInZone = (levelLimits[0]+levelLimits[1]+levelLimits[2]-1);
				level = (int)((enemiesInZone*multiples[2])+outlier[2] + 1);
			}
			else if(i == boss[3])
			{
				int enemiesInZone = (levelLimits[0]+levelLimits[1]+levelLimits[2]+levelLimits[3]-1);
				level = (int)((enemiesInZone*multiples[3])+outlier[3] + 1);
			}
			else
			{
				int enemiesInZone = (levelLimits[0]+levelLimits[1]+levelLimits[2]+levelLimits[3]+levelLimits[4]-1);
				level = (int)((enemiesInZone*multiples[4])+outlier[4] + 1);
			}
		}
		else if(i >= (levelLimits[4]+levelLimits[3]+levelLimits[2]+levelLimits[1]+levelLimits[0]))
		{
			// Past the fifth chapter total, the ID is offset by GameStatus.getLastEnemyID() before
			// applying the last multiplier.
			level = (int)(((i + GameStatus.getLastEnemyID())*multiples[4])+outlier[4]);
		}
		else if(i >= (levelLimits[3]+levelLimits[2]+levelLimits[1]+levelLimits[0]))
		{
			level = (int)((i*multiples[4])+outlier[4]);
		}
		else if(i >= (levelLimits[2]+levelLimits[1]+levelLimits[0]))
		{
			level = (int)((i*multiples[3])+outlier[3]);
		}
		else if(i >= (levelLimits[1]+levelLimits[0]))
		{ 
			level = (int)((i*multiples[2])+outlier[2]);
		}
		else if(i >= (levelLimits[0]))
		{
			level = (int)((i*multiples[1])+outlier[1]);
		}
		else
		{
			level = (int)((i*multiples[0])+outlier[0]);
		}
		
		// E.g. ordinary ID 0 gives 0*0.7+0.75, which truncates to 0 and is raised to 1 here.
		if(level == 0)
			level = 1;
	}

	public void generateEnemyStats (int i)
	{
		// The last enemy is revived in both the display character and isAlive; savedCharater must
		// already be set, and this runs before ID is reassigned.
		if(i == (GameStatus.getChapterSum() -1))
		{
			Debug.Log("Generate Last enemy!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
			this.savedCharater.alive = true;
			this.isAlive = true;
		}

		ID = i;

		// Clears every action slot so that unused slots above 4 + ability stay -1.
		for(int j = 0; j < availableAction.Length; j++)
		{
			availableAction[j] = -1;
		}

		determineLevel(i);
		// Points to distribute, e.g. level 2 gives 6; from level 3 on, the category from
		// GameStatus.getLevelCategory(i) is added before tripling.
		int totalAttribute = level < 3 ? level*3 : (level+GameStatus.getLevelCategory(i))*3;
		int[] levelIndex = new int[1];

		// The integer Random.Range excludes its upper bound, so this picks 0, 1 or 2 with equal
		// odds and every case below is reachable.
		switch(UnityEngine.Random.Range(0, 3))
		{
			case 0: //warrior
				enemyClass = "Warrior";
				strength = 5;
				agility = 3;
				intellect = 1;
				luck = 1;
				// Each point draws one entry of levelIndex uniformly, so a warrior's points go to
				// strength 4/8, agility 2/8, intellect 1/8 and luck 1/8 of the time.
				levelIndex = new int[8] {0, 0, 0, 0, 1, 1, 2, 3};
				break;
			case 1: //rogue
				enemyClass = "Rogue";
				strength = 2;
				agility = 5;
				intellect = 2;
				luck = 1;
				levelIndex = new int[10] {0, 0, 1, 1, 1, 1, 2, 2, 3, 3};
				break;
			case 2: //mage
				enemyClass = "Mage";
				strength = 1;
				agility = 2;
				intellect = 5;
				luck = 2;
				levelIndex = new int[10] {0, 0, 1, 1, 2, 2, 2, 2, 2, 3};
				break;
		}

		for(int k = 0; k < totalAttribute; k++)
		{
			switch(getRandomValueFromArray(levelIndex))
			{
				case 0:
					strength +=1;
					break;
				case 1:
					agility +=1;
					break;
				case 2:
					intellect +=1;
					break;
				case 3:
					luck +=1;
					break;
			}
		}

		int mainAtt = 0;
		switch(enemyClass)
		{
			case "Warrior":
				mainAtt = strength;
				break;
			case "Rogue":
				mainAtt = agility;
				break;
			default:
				mainAtt = intellect;
				break;
		}
		int hp = GameStatus.getPerLevelAdder("health", enemyClass);
		int mp = GameStatus.getPerLevelAdder("mana", enemyClass);
		int sp = GameStatus.getPerLevelAdder("stamina", enemyClass);
		// Health adds a per-point and per-level amount from GameStatus.getPerLevelAdder plus 50
		// per level category; here the category is computed from level, while totalAttribute used
		// the ID.
		HP = GameStatus.baseHealth + (strength*hp) + (hp*level) + (GameStatus.getLevelCategory(level)*50);
		MP = GameStatus.baseMana + (intellect*mp);
		SP = GameStatus.baseStamina + (agility*sp);
		// Stamina is clipped to GameStatus.maxStamina, while health and mana have no cap here.
		if(SP > GameStatus.maxStamina)
		{
			SP = GameStatus.maxStamina;
		}
		attack = GameStatus.baseAttack + (strength*GameStatus.perLevelAttack);
		armor = GameStatus.baseArmor + (agility*GameStatus.perLevelArmor);
		magicArmor = intellect;
		int baseAbility = (int)(GameStatus.baseAbility + intellect +GameStatus.perLevelAbility);
		
		// IDs 0 to 2 get no extra action slots. Others map baseAbility to 1-5 slots by thresholds,
		// e.g. baseAbility 20 exceeds 16 but not 26, so ability is 3 and an ordinary enemy fills 4
		// + 3 = 7 slots.
		if(this.ID > 2)
		{
			if(baseAbility > 35)
			{
				ability = 5;
			}
			else if(baseAbility > 26)
			{
				ability = 4;
			}
			else if(baseAbility > 16)
			{
				ability = 3;
			}
			else if(baseAbility > 6)
			{
				ability = 2;
			}
			else
			{
				ability = 1;
			}
		}
		else
			ability = 0;

		// Starts full; the critter and boss branches below overwrite HP and reassign currentHP
		// with it, while currentMP and currentSP keep these class-based values.
		currentHP = HP;
		currentMP = MP;
		currentSP = SP;

		// Critters sit after the enemies and bosses; the last chapter ID is excluded from both
		// special branches and so receives ordinary actions.
		if(ID >= GameStatus.bossCount+GameStatus.enemyCount && !isLastEnemy())
		{
			chanceToResist = chanceToLifeSteal = chanceToBleed = chanceToStun = chanceToMiss = chanceToEvade = chanceToCrit = chanceToBounce = chanceToResist = 0;
			enemyClass = "Critter";
			ability = strength = agility = intellect = luck = 0;
			// The critter slot is the offset past the boss range. Levels follow the player's level
			// from gameStatus.getLevel() plus a roll whose upper bound is excluded, e.g. Range(0,
			// 4) adds 0 to 3, so a player at level 5 meets slot 0 at level 5 to 8 with 40 to 55
			// health.
			switch(ID-(GameStatus.enemyCount+GameStatus.bossCount))
			{
				case 0://minka
					level = (gameStatus.getLevel()) + UnityEngine.Random.Range(0, 4);
					if(level<1)
					{
						level = 1;
					}
					// The chained assignment sets maximum and current health together so the
					// critter starts full.
					currentHP = HP = 15+level*5;
					attack = 10 + (level*4);
					armor = 1*level;
					chanceToEvade = 5;
					break;
				case 1://chubbs
					level = (gameStatus.getLevel()) + UnityEngine.Random.Range(1, 4);
					if(level<1)
					{
						level = 1;
					}
					currentHP = HP = 40+level*5;
					attack = 20 + (level*2);
					armor = 3 + level;
					chanceToBleed = 15+level*3;
					chanceToEvade = 25;
					break;
				case 2: //fallen angel
					level = (gameStatus.getLevel()) + UnityEngine.Random.Range(1, 6);
					currentHP = HP = 180+level*8;
					chanceToLifeSteal = (int)(20.0f + ((float)level/2.0f));
					armor = 5 + level;
					attack = 35 + (level*3);
					break;
				case 3://magewatch
					level = gameStatus.getLevel() + UnityEngine.Random.Range(1, 5);
					currentHP = HP = 150+level*5;
					chanceToEvade = 30;
					chanceToBounce = level;
					armor = level*1;
					attack = 35+ level;
					intellect = 40+level*7;
					break;
				case 4://legacyglip
					level = gameStatus.getLevel() + UnityEngine.Random.Range(1, 5);
					currentHP = HP = 1+level*1;
					chanceToEvade = 0;
					chanceToBounce = level;
					armor = level;
					attack = 110+ level*10;
					break;
				case 5://mercie
					level = gameStatus.getLevel()+1 + UnityEngine.Random.Range(1, 5);
					currentHP = HP = 600+level*10;
					chanceToEvade = 0;
					chanceToBounce = 0;
					armor = level*1;
					attack = 110 + level;
					break;
				case 6://flyingelvin
					level = gameStatus.getLevel() + UnityEngine.Random.Range(1, 4);
					if(level < 1)
					{
						level = 1;
					}
					currentHP = HP = 50+level*5;
					attack = 25 + (level*2);
					armor = 3 + level;
					chanceToBleed = 15+level*3;
					chanceToEvade = 25;
					break;
				case 7://utface
					level = gameStatus.getLevel()+1 + UnityEngine.Random.Range(1, 5);
					currentHP = HP = 100+level*5;
					currentHP = 100+level*5;
					chanceToEvade = 10;
					chanceToBounce = 25;//25%
					armor = level*1;
					intellect = 500 + level*4;
					break;
			}
		}
		else if(ID >= GameStatus.enemyCount && !isLastEnemy())
		{
			enemyClass = "Boss";
			chanceToResist = chanceToLifeSteal = chanceToBleed =chanceToStun = chanceToMiss =  chanceToEvade = chanceToCrit = chanceToBounce = 0;

			// The boss slot is the offset past the ordinary range; each slot assigns fixed stats,
			// and the level from determineLevel is left as is.
			switch(ID-GameStatus.enemyCount)
			{
				case 0:
					ability = 0;
					strength = 10;
					agility = 0;
					intellect = 20;
					luck = 0;
					chanceToResist = 40;
					currentHP = HP = 610f;
					chanceToStun = 8;
					armor = 14f;
					attack = 85f;
					break;
				case 1:
					ability = 0;
					strength = 10;
					agility = 00;
					intellect = 80;
					luck = 0;
					chanceToResist = 60;
					currentHP = HP = 10*100f;
					chanceToBounce = 5;
					chanceToStun = 10;
					armor = 18f;
					attack = 100f;
					break;
				case 2:
					ability = 0;
					strength = 100;
					agility = 30;
					intellect = 150;
					luck = 0;
					currentHP = HP = 32f*100;
					chanceToBleed = 25;
					chanceToStun = 15;
					chanceToResist = 65;
					armor = 50f;
					attack = 250f;
					break;
				case 3:
					ability = 0;
					strength = 30;
					agility = 30;
					intellect = 150;
					luck = 10;
					currentHP = HP = 42f*100;
					chanceToBleed = 10;
					chanceToStun = 5;
					chanceToResist = 70;
					armor = 110f;
					attack = 150f;
					break;
				case 4://last
					ability = 0;
					strength = 100;
					agility = 20;
					intellect = 150;
					luck = 0;
					currentHP = HP = 50f*100;
					chanceToBleed = 25;
					chanceToStun = 10;
					chanceToResist = 50;
					armor = 100f;
					attack = 300f;
					break;
			}
		}
		else
		{
			// Slots 0 to 3 get actions 0 to 3, except that slot 2 becomes 30 for a mage or 29 for
			// a rogue. Slots from 4 up to 3 + ability get random actions of a class-weighted type.
			for(int j = 0; j < (4+ability); j++)
			{
				if(j < 4)
				{
					if(j==2)
					{
						switch(enemyClass)
						{
							case "Mage":
								availableAction[j] = 30;
								break;
							case "Rogue":
								availableAction[j] = 29;
								break;
							default:
								availableAction[j] = j;
								break;
						}

					}
					else
					{
						availableAction[j] = j;
					}
				}
				else
				{
					int abilityType = generateAbilityType();
					int action = gameStatus.fetchRandomActionByType(abilityType, availableAction);
					// A duplicate draw or action 22 or 33 leaves the slot as -1, so an enemy can
					// end up with fewer usable actions than slots.
					if(isValueInArray(availableAction, action) || action == 22 || action == 33)
					{
						availableAction[j] = -1;
					}
					else
					{
						availableAction[j] = action;
					}
				}
			}
		}
	}

	/// <summary>
	/// Overwrites the attributes, health, armor and attack with a fixed set and refills currentHP
	/// to the new maximum; mana, stamina, level and the other chance fields are left as they were.
	/// </summary>
	public void transformDemonus()
	{
		ability = 0;
		strength = 100;
		agility = 20;
		intellect = 100;
		luck = 0;
		currentHP = HP = 55f*100;
		chanceToBleed = 25;
		chanceToStun = 10;
		chanceToResist = 85;
		armor = 150f;
		attack = 400f;
	}

	/// <summary>
	/// Linear scan; returns true on the first match, including -1, which empty action slots hold.
	/// </summary>
	private bool isValueInArray(int[] array, int val)
	{
		for(int i = 0; i < array.Length; i++)
		{
			if(array[i] == val)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the class's main attribute with a weighting, e.g. a rogue with agility 20 gives 18;
	/// boss, critter or unknown classes give 0.
	/// </summary>
	private float getMainAttribute()
	{
		switch(enemyClass)
		{
			case "Warrior":
				return strength;
			case "Rogue":
				return agility*.9f;
			case "Mage":
				return intellect*.8f;
			default:
				return 0;
		}
	}

	/// <summary>
	/// Inclusive range between the first and last entries of bossID, so any ID between them counts
	/// as a boss even if it is not listed.
	/// </summary>
	public bool getIsBoss()
	{
		if(ID >= GameStatus.bossID[0] && ID <= GameStatus.bossID[GameStatus.bossID.Length-1])
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Any ID at or above the first critter ID counts, with no upper bound.
	/// </summary>
	public bool getIsCritter()
	{
		if(ID >= GameStatus.critterID[0])
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Restores full health, mana and stamina and the alive flag in memory only; nothing is written
	/// to PlayerPrefs or the display character.
	/// </summary>
	public void refresh()
	{
		this.currentHP = this.HP;
		this.currentMP = this.MP;
		this.currentSP = this.SP;
		this.isAlive = true;
	}

	public void generateItem(int enemyId, ItemDatabase database)
	{
		// Any ID at or above bossID[0] returns immediately, leaving items, database and the
		// display character untouched.
		if(ID >= GameStatus.bossID[0])
		{
			return;
		}

		this.database = database;
		int zone = 0;
		
		// Gear is rolled only before the first successful pass; later calls reuse the items
		// restored by loadEnemy.
		if(this.loaded == 0)
		{
			// Zone thresholds are 2 and then the running chapter totals; zones 1 and 2 need ID
			// strictly above the threshold, while zones 3 to 5 accept equality. E.g. ID 2 is zone
			// 0 and ID 3 is zone 1.
			int[] sum = {2, GameStatus.chapterCount[0], GameStatus.chapterCount[0]+
					GameStatus.chapterCount[1], GameStatus.chapterCount[0]+
					GameStatus.chapterCount[1]+GameStatus.chapterCount[2],
					GameStatus.chapterCount[0]+GameStatus.chapterCount[1]+GameStatus.chapterCount[2]+GameStatus.chapterCount[3]};
			
			if(ID >= sum[4])
			{
				zone = 5;
			}
			else if(ID >= sum[3])
			{
				zone = 4;
			}
			else if(ID >= sum[2])
			{
				zone = 3;
			}
			else if(ID > sum[1])
			{
				zone = 2;
			}
			else if(ID > sum[0])
			{
				zone = 1;
			}
			else
			{
				zone = 0;
			}

			int[] weapon = new int[3];
			int[] helmet = new int[3];
			int[] shield = new int[3];
			int[] armor = new int[3];

			// Each class and zone picks candidate item lists; getArray keeps a list with the given
			// percent chance and otherwise substitutes {-1}, so a 50 leaves that slot empty about
			// half the time.
			switch(enemyClass)
			{
				case "Warrior":
					switch(zone)
					{
						case 0:
							weapon = new int[1] {-1};
							helmet = getArray(50,Inventory.heavyHelmetID[0]);
							shield = new int[1] {-1};
							armor = new int[1] {-1};
							break;
						case 1:
							weapon = getArray(100, Inventory.getWarriorWeaponID(0));
							helmet = getArray(50, Inventory.heavyHelmetID[0]);
							shield = getArray(10, Inventory.shieldID[0]);
							armor = getArray(51, Inventory.heavyArmorID[0]);
							break;
						case 2:
							weapon = getArray(100, Inventory.getWarriorWeaponID(1));
							helmet = getArray(75, Inventory.heavyHelmetID[1]);
							shield = getArray(50, Inventory.shieldID[1]);
							armor = getArray(75, Inventory.heavyArmorID[1]);
							break;
						case 3:
							weapon = getArray(100, Inventory.getWarriorWeaponID(2));
							helmet = getArray(90, Inventory.heavyHelmetID[2]);
							shield = getArray(70, Inventory.shieldID[2]);
							armor = getArray(90, Inventory.heavyArmorID[2]);
							break;
						case 4:
							weapon = getArray(100, Inventory.getWarriorWeaponID(3));
							helmet = getArray(90, Inventory.heavyHelmetID[3]);
							shield = getArray(80, Inventory.shieldID[3]);
							armor = getArray(90, Inventory.heavyArmorID[3]);
							break;
						case 5:
							weapon = getArray(100, Inventory.getWarriorWeaponID(4));
							helmet = getArray(90, Inventory.heavyHelmetID[4]);
							shield = getArray(90, Inventory.shieldID[4]);
							armor = getArray(90, Inventory.heavyArmorID[4]);
							break;
					}
					break;
				case "Rogue":
					switch(zone)
					{
						case 0:
							weapon = new int[1] {-1};
							helmet = getArray(50, Inventory.lightHelmetID[0]);
							shield = new int[1] {-1};
							armor = getArray(20, Inventory.lightArmorID[0]);
							break;
						case 1:
							weapon = getArray(100, Inventory.daggerID[0]);
							helmet = getArray(50, Inventory.lightHelmetID[0]);
							shield = new int[1] {-1};
							armor = getArray(51, Inventory.lightArmorID[0]);
							break;
						case 2:
							weapon = getArray(100, Inventory.daggerID[1]);
							helmet = getArray(60, Inventory.lightHelmetID[1]);
							shield = new int[1] {-1};
							armor = getArray(60, Inventory.lightArmorID[1]);
							break;
						case 3:
							weapon = getArray(100, Inventory.daggerID[2]);
							helmet = getArray(75, Inventory.lightHelmetID[2]);
							shield = new int[1] {-1};
							armor = getArray(75, Inventory.lightArmorID[2]);
							break;
						case 4:
							weapon = getArray(100, Inventory.daggerID[3]);
							helmet = getArray(80, Inventory.lightHelmetID[3]);
							shield = new int[1] {-1};
							armor = getArray(80, Inventory.lightArmorID[3]);
							break;
						case 5:
							weapon = getArray(100, Inventory.daggerID[4]);
							helmet = getArray(95, Inventory.lightHelmetID[4]);
							shield = new int[1] {-1};
							armor = getArray(95, Inventory.lightArmorID[4]);
							break;
					}
					break;
				case "Mage":
					switch(zone)
					{
						case 0:
							weapon = new int[1] {-1};
							helmet = new int[2] {-1, 20};
							shield = new int[1] {-1};
							armor = new int[3] {-1, 112, 124};
							break;
						case 1:
							weapon = getArray(100, Inventory.staffID[0]);
							helmet = getArray(50, Inventory.magicHelmetID[0]);
							shield = new int[1] {-1};
							armor = getArray(50, Inventory.magicArmorID[0]);
							break;
						case 2:
							weapon = getArray(100, Inventory.staffID[1]);
							helmet = getArray(50, Inventory.magicHelmetID[1]);
							shield = new int[1] {-1};
							armor = getArray(50, Inventory.magicArmorID[1]);
							break;
						case 3:
							weapon = getArray(100, Inventory.staffID[2]);
							helmet = getArray(60, Inventory.magicHelmetID[2]);
							shield = new int[1] {-1};
							armor = getArray(60, Inventory.magicArmorID[2]);
							break;
						case 4:
							weapon = getArray(100, Inventory.staffID[3]);
							helmet = getArray(75, Inventory.magicHelmetID[3]);
							shield = new int[1] {-1};
							armor = getArray(75, Inventory.magicArmorID[3]);
							break;
						case 5:
							weapon = getArray(100, Inventory.staffID[4]);
							helmet = getArray(90, Inventory.magicHelmetID[4]);
							shield = new int[1] {-1};
							armor = getArray(90, Inventory.magicArmorID[4]);
							break;
					}
					break;
			}

			// One random entry per slot, where -1 leaves the slot empty.
			items[0] = getRandomValueFromArray(weapon);
			items[1] = getRandomValueFromArray(helmet);
			items[2] = getRandomValueFromArray(shield);
			items[3] = getRandomValueFromArray(armor);
			// Chances set earlier by generateEnemyStats are discarded. Five of them then restart
			// from luck/5 using integer division, e.g. luck 12 gives 2, before item and action
			// bonuses are added below.
			this.chanceToLifeSteal = 0;
			this.chanceToBleed = 0;
			this.chanceToStun = 0;
			this.chanceToMiss = 0;
			this.chanceToEvade = 0;
			this.chanceToCrit = 0;
			this.chanceToBounce = 0;
			this.chanceToResist = 0;

			this.chanceToBleed = this.chanceToBounce = this.chanceToEvade = this.chanceToCrit = this.chanceToResist = this.luck/5;
		}

		{	
			// This block runs on every call, so weaponID and the sprite list are rebuilt from
			// items even when the enemy was loaded; only the helmet slot decides whether hair is
			// hidden.
			SavedCharacterDisplay character = gameStatus.getSavedCharacter(enemyId);
			bool hidesHair = false;
			int[] equipID = new int[4];
			for(int k = 0; k < 4; k++)
			{
				if(items[k] >=0)
				{
					if(k == 1)
						hidesHair = database.FetchItemByID(items[k]).hidesHair;

					Item tempItem = database.FetchItemByID(items[k]);
					if(k == 0)
					{
						weaponID = items[k];
					}
					equipID[k] = tempItem.spriteID;
					// Bonuses are added only on the first pass; loadEnemy restores the summed
					// stats, so adding them again would double them.
					if(this.loaded == 0)
						updateStats(tempItem);
				}
				else
				{
					equipID[k] = -1;
				}
			}
			
			if(this.loaded ==0)
			{
				// Stats from each equipped action are added as well, using the ItemStats overload.
				for(int a = 0; a < this.availableAction.Length; a++)
				{
					if(this.availableAction[a]!= -1)
						updateStats(gameStatus.getAction(availableAction[a]).getActionStats());
				}
			}

			// Marking loaded before saving persists the flag, so the next call, even after a
			// restart, skips rolling and bonuses.
			if(this.loaded == 0)
			{
				this.loaded = 1;
				character.updateEquipment(equipID, hidesHair);
				this.saveEnemy();
			}
		}
	}

	/// <summary>
	/// Random.Range(0, 100) yields 0 to 99, so 100 always returns the list, 50 does so half the
	/// time, and 0 never does.
	/// </summary>
	private int[] getArray(int percentChance, int[] array)
	{
		if(UnityEngine.Random.Range(0, 100) < percentChance)
		{
			return array;
		}
		return new int[1] {-1};
	}

	/// <summary>
	/// Adds every item bonus to the matching stat; item.accuracy goes to chanceToMiss, item.bounce
	/// to magicArmor and item.lifesteal to chanceToLifeSteal. Caps are reapplied after each item,
	/// e.g. crit 70 plus 10 becomes 75.
	/// </summary>
	private void updateStats(Item item)
	{
		if(item == null)
		{
			return;
		}

		HP += item.hp;
		MP += item.mp;
		SP += item.sp;
		attack += item.dmg;
		armor += item.def;
		
		ability += item.ability;
		strength += item.strength;
		intellect += item.intellect;
		agility += item.agility;
		luck += item.luck;
		
		this.chanceToStun += item.stun;
		this.chanceToEvade += item.evade;
		this.chanceToCrit += item.critical;
		this.chanceToMiss += item.accuracy;
		this.chanceToBleed += item.bleed;
		this.chanceToResist += item.resistance;

		chanceToCrit = GameStatus.setToCap(chanceToCrit, 75);
		chanceToEvade = GameStatus.setToCap(chanceToEvade, 75);
		chanceToStun =  GameStatus.setToCap(chanceToStun, 50);

		this.magicArmor += item.bounce;
		this.chanceToLifeSteal +=item.lifesteal;
	}

	/// <summary>
	/// Same accumulation for action stats, reading crit and miss where the Item overload reads
	/// critical and accuracy.
	/// </summary>
	private void updateStats(ItemStats item)
	{
		if(item == null)
		{
			return;
		}
		
		HP += item.hp;
		MP += item.mp;
		SP += item.sp;
		attack += item.dmg;
		armor += item.def;
		
		ability += item.ability;
		strength += item.strength;
		intellect += item.intellect;
		agility += item.agility;
		luck += item.luck;
		
		this.chanceToStun += item.stun;
		this.chanceToEvade += item.evade;
		this.chanceToCrit += item.crit;
		this.chanceToMiss += item.miss;
		this.chanceToBleed += item.bleed;
		this.chanceToResist += item.resistance;
		
		chanceToCrit = GameStatus.setToCap(chanceToCrit, 75);
		chanceToEvade = GameStatus.setToCap(chanceToEvade, 75);
		chanceToStun =  GameStatus.setToCap(chanceToStun, 50);
		
		this.magicArmor += item.bounce;
		this.chanceToLifeSteal +=item.lifesteal;
	}

	/// <summary>
	/// Rolls 1 to 100 and returns an action type. Warriors get type 1 59%, type 0 30% and type 2
	/// 11%. Rogues get 0 59%, 1 20% and 2 21%. Mages get 2 69%, 1 20% and 0 11%. Any other class
	/// gets 1.
	/// </summary>
	public int generateAbilityType()
	{
		int ran = UnityEngine.Random.Range(1, 101);
		switch(enemyClass)
		{
			case "Warrior":
				if (ran > 89)
					return 2;
				else if (ran > 59)
					return 0;
				else
					return 1;
			case "Rogue": 
				if (ran > 79)
					return 2;
				else if (ran > 59)
					return 1;
				else
					return 0;
			case "Mage": 
				if (ran > 89)
					return 0;
				else if (ran > 69)
					return 1;
				else
					return 2;
			default: 
				return 1; 
		}
	}

	/// <summary>
	/// Picks a uniform index because the integer Random.Range excludes array.Length.
	/// </summary>
	public int getRandomValueFromArray(int[] array)
	{
		return array[UnityEngine.Random.Range(0, array.Length)];
	}

	/// <summary>
	/// Restores by ratio: health by the sleep action's damage, mana by MP/10 + intellect/5
	/// truncated, and stamina by SP. E.g. MP 100, intellect 20 and ratio 0.5 give 14*0.5, so 7
	/// mana.
	/// </summary>
	public void sleep(float ratio)
	{
		Action action = gameStatus.getAction(gameStatus.getActionId("sleep"));
		float damageMana = (int)(this.MP/10f+this.intellect/ 5f);
		float staminaCost = 10f+action.getStaminaCost();
		float damageDeal = action.getDamage();
		updateHealth((int)(damageDeal * ratio));
		updateMana((int)(damageMana * ratio));
		updateStamina(this.SP * ratio);
	}

	/// <summary>
	/// Positive values heal and negative ones damage; death is tested on the truncated value, so
	/// 0.6 remaining counts as dead. Overhealing is clipped and only the real gain floats, e.g.
	/// 90/100 plus 25 shows +10.
	/// </summary>
	public bool updateHealth(int dmg)
	{
		currentHP +=  dmg;
		if((int)currentHP <= 0)
		{
			isAlive = false;
			currentHP = 0;
		}
		else
		{
			isAlive = true;
		}
		
		float dmgReal = dmg;
		float spillOver = 0;
		if(currentHP > this.HP)
		{
			spillOver = currentHP - HP;
			currentHP = HP;
			dmgReal -= spillOver;
		}
		
		if(dmgReal > 0)
		{
			string message = "+"+((int)dmgReal);
			gameStatus.getOpp().floatText(message, "lime", 1.4f);
		}
		
		gameStatus.updateBarHP(1);
		
		return isAlive;
	}
	
	/// <summary>
	/// True when the cost fits, including exactly draining mana to zero.
	/// </summary>
	public bool checkForMana(float manaCost)
	{
		if((currentMP - manaCost) < 0)
		{
			return false;
		}
		return true;
	}
	public bool checkForStamina(float staminaCost)
	{
		if((currentSP - staminaCost) < 0)
		{
			return false;
		}
		return true;
	}
	/// <summary>
	/// A change that would go below zero is refused with no effect and false; otherwise mana is
	/// clipped to the maximum and any real gain floats as text.
	/// </summary>
	public bool updateMana(float manaCost)
	{
		if(currentMP + manaCost < 0)
		{
			return false;
		}
		currentMP += manaCost;
		float mpReal = manaCost;
		float spillOver = 0;
		if(currentMP > this.MP)
		{
			spillOver = currentMP - MP;
			currentMP = MP;
			mpReal -= spillOver;
		}
		
		if(mpReal > 0)
		{
			string message = "+"+((int)mpReal);
			gameStatus.getOpp().floatText(message, "#00A5FFFF", 1f);
		}
		
		gameStatus.updateBarMP(1);
		
		return true;
	}
	/// <summary>
	/// Same rule as updateMana but without floating text.
	/// </summary>
	public bool updateStamina(float staminaCost)
	{
		if(currentSP + staminaCost < 0)
		{
			return false;
		}
		currentSP += staminaCost;
		float spReal = staminaCost;
		float spillOver = 0;
		if(currentSP > this.SP)
		{
			spillOver = currentSP - SP;
			currentSP = SP;
			spReal -= spillOver;
		}

		gameStatus.updateBarSP(1);
		return true;
	}

	/// <summary>
	/// ID must already be set, because the display character and name are looked up by it.
	/// </summary>
	public void setGameStatus(GameStatus gameStatus)
	{
		this.gameStatus = gameStatus;
		this.savedCharater = gameStatus.getSavedCharacter(ID);
		this.enemyName = savedCharater.characterName;
	}

	public SavedCharacterDisplay getSavedCharacter()
	{
		return savedCharater;
	}

	/// <summary>
	/// Ordinary enemies and bosses update trophies, bosses also by slot and the player's class, and
	/// critters record nothing; every class is then marked dead in both places.
	/// </summary>
	public void kill()
	{
		switch(enemyClass)
		{
			case "Warrior":
			case "Rogue":
			case "Mage":
				Trophy.killEnemy();
				break;
			case "Boss":
				if(ID == GameStatus.bossID[0])
				{
					Trophy.killBoss(0, this.gameStatus.getClass());
				}
				else if(ID ==  GameStatus.bossID[1])
				{
					Trophy.killBoss(1, this.gameStatus.getClass());
				}
				else if(ID ==  GameStatus.bossID[2])
				{
					Trophy.killBoss(2, this.gameStatus.getClass());
				}
				else if(ID ==  GameStatus.bossID[3])
				{
					Trophy.killBoss(3, this.gameStatus.getClass());
				}
				else if(ID ==  GameStatus.bossID[4])
				{
					Trophy.killBoss(4, this.gameStatus.getClass());
				}

				Trophy.killEnemy();
				break;
		}
		savedCharater.alive = false;
		isAlive = false;
	}

	public void unlock()
	{
		savedCharater.locked = false;
	}

	public float getMPRatio()
	{
		return this.currentMP/this.MP;
	}

	public float getHPRatio()
	{
		return this.currentHP/this.HP;
	}
	
	public float getSPRatio()
	{
		return this.currentSP/this.SP;
	}
	
	public int getEnemyExperience()
	{
		// Luck scales experience by 1 + luck/(20 to 25), e.g. luck 10 with a 0 roll gives 1.5, so
		// an ordinary level-5 enemy's 65 becomes 97.
		float XPpercent = 1 + ((float)this.gameStatus.getLuck()*1.0f/(20+(float)(UnityEngine.Random.Range(0, 6))));

		int val = 0;
		if(ID == GameStatus.bossID[0])
		{
			val = 185;
		}
		else if(ID == GameStatus.bossID[1])
		{
			val = 275;
		}
		else if(ID == GameStatus.bossID[2])
		{
			val = 400;
		}
		else if(ID == GameStatus.bossID[3])
		{
			val = 525;
		}
		else if(ID == GameStatus.bossID[4])
		{
			val = 650;
		}
		else if(ID == GameStatus.critterID[0])
		{
			val = 10;
		}
		else if(ID == GameStatus.critterID[1])
		{
			val = 20;
		}
		else if(ID == GameStatus.critterID[2])
		{
			val = 30;
		}
		else if(ID == GameStatus.critterID[3])
		{
			val = 50;
		}
		else if(ID == GameStatus.critterID[4])
		{
			val = 25;
		}
		else if(ID == GameStatus.critterID[5])
		{
			val = 75;
		}
		else if(ID == GameStatus.critterID[6])
		{
			val = 25;
		}
		else if(ID == GameStatus.critterID[7])
		{
			val = 50;
		}
		else
		{
			val = 25+(this.level)*8;
		}

		return (int)((val)*XPpercent);
	}

	/// <summary>
	/// Luck scales gold by 1 + luck/15 before a 0.9 factor, e.g. an ordinary level-8 enemy with
	/// luck 15 gives 32 + 5 = 37, then 37*2*0.9 = 66.6, so 66.
	/// </summary>
	public int getEnemyGold()
	{
		float goldPercent = 1 + ((float)this.gameStatus.getLuck()*1.0f/15);

		int val = 0;
		if(ID == GameStatus.bossID[0])
		{
			val = 200;
		}
		else if(ID == GameStatus.bossID[1])
		{
			val = 350;
		}
		
		else if(ID == GameStatus.bossID[2])
		{
			val = 350;
		}
		else if(ID == GameStatus.bossID[3])
		{
			val = 500;
		}
		else if(ID == GameStatus.bossID[4])
		{
			val = 500;
		}
		else if(ID == GameStatus.critterID[0])
		{
			val = 20;
		}
		else if(ID == GameStatus.critterID[1])
		{
			val = 30;
		}
		else if(ID == GameStatus.critterID[2])
		{
			val = 60;
		}
		else if(ID == GameStatus.critterID[3])
		{
			val = 100;
		}
		else if(ID == GameStatus.critterID[4])
		{
			val = 25;
		}
		else if(ID == GameStatus.critterID[5])
		{
			val = 85;
		}
		else if(ID == GameStatus.critterID[6])
		{
			val = 25;
		}
		else if(ID == GameStatus.critterID[7])
		{
			val = 50;
		}
		else
		{
			val = 32;
		}
		
		val = (int)(val+(this.level/8f*5));
		return (int)((val)*goldPercent*.9f);
	}
}
