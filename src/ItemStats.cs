/*
 * Holds an item's effective stat bonuses. The first constructor takes each value directly. The
 * second derives them from an Item: levelBonus -1 gives all zeros, -2 gives only halved base
 * damage and defense, and any other value adds the bonus to most nonzero stats and scales defense
 * or damage by item.perLevel. Enchantment flags are kept only when at least one is set.
 */
using UnityEngine;

public class ItemStats {
	public int strength, agility, intellect, luck;
	public int hp, mp, sp;
	public int dmg, def;
	public int ability, stun, bleed, crit, evade, lifesteal, bounce, miss, resistance;
	public int[] enchantment;
	public bool isWeapon = false, isArmor = false;
	public int bonus; // Amount of levels beyond the item level

	public ItemStats (int strength, int agility, int intellect, int luck, int hp, int mp, int sp, int dmg, int def, int ability, int stun, int bleed, int crit, int evade, int lifesteal, int bounce, int miss, int resistance) {
		this.strength = strength;
		this.agility = agility;
		this.intellect = intellect;
		this.luck = luck;
		this.hp = hp;
		this.mp = mp;
		this.sp = sp;
		this.dmg = dmg;
		this.def = def;
		this.ability = ability;
		this.stun = stun;
		this.bleed = bleed;
		this.crit = crit;
		this.evade = evade;
		this.lifesteal = lifesteal;
		this.bounce = bounce;
		this.miss = miss;
		this.resistance = resistance;
	}

	/// <summary>
	/// Stats the item doesn't have stay 0 rather than gaining the bonus. Health, mana, stamina and
	/// resistance gain five per bonus level, e.g. hp 20 with bonus 2 gives 30. Defense and ability
	/// don't gain the bonus.
	/// </summary>
	public ItemStats (Item item, int[] enchantment, string type, int levelBonus) {
		if (levelBonus == -1) {
			levelBonus = 0;
		} else if (levelBonus == -2){
			// Gives truncated halves of base damage and defense, e.g. dmg 7 gives 3.
			levelBonus = 0;
			this.dmg = (int)(item.dmg / 2f + levelBonus);
			this.def = (int)(item.def / 2f + levelBonus);
		} else {
			this.bonus = levelBonus;
			if (item.strength != 0) {
				this.strength = item.strength + levelBonus;
			}
			if (item.agility != 0) {
				this.agility = item.agility + levelBonus;
			}
			if (item.intellect != 0) {
				this.intellect = item.intellect + levelBonus;
			}
			if (item.luck != 0) {
				this.luck = item.luck + levelBonus;
			}
			if (item.hp != 0) {
				this.hp = item.hp + (levelBonus * 5);
			}
			if (item.mp != 0) {
				this.mp = item.mp + (levelBonus * 5);
			}
			if (item.sp != 0) {
				this.sp = item.sp + (levelBonus * 5);
			}
			if (item.dmg != 0) {
				this.dmg = item.dmg + levelBonus;
			}
			if (item.def != 0) {
				this.def = item.def;
			}
			if (item.ability != 0) {
				this.ability = item.ability;
			}
			if (item.stun != 0) {
				this.stun = item.stun + levelBonus;
			}
			if (item.bleed != 0) {
				this.bleed = item.bleed + levelBonus;
			}
			if (item.critical != 0) {
				this.crit = item.critical + levelBonus;
			}
			if (item.evade != 0) {
				this.evade = item.evade + levelBonus;
			}
			if (item.lifesteal != 0) {
				this.lifesteal = item.lifesteal + levelBonus;
			}
			if (item.bounce != 0) {
				this.bounce = item.bounce + levelBonus;
			}
			if (item.resistance != 0) {
				this.resistance = item.resistance + (levelBonus * 5);
			}
			this.miss = item.accuracy;
			this.enchantment = enchantment;
			checkEnchantment ();
			// The scaling truncates, so armor def 3 with perLevel 0.2 gives 0, which is then
			// raised to the minimum of 1.
			if (type == "armor") {
				this.def = (int)(this.def * item.perLevel);
				if (this.def == 0) {
					this.def += 1;
				}
				isArmor = true;
			} else if(type == "helmet" || type == "shield") {
				this.def = (int)(this.def * item.perLevel);
				if (this.def == 0) {
					this.def = 1;
				}
			} else if (type == "weapon"){
				// Damage is scaled after the bonus is added, e.g. dmg 10 with bonus 2 and perLevel
				// 1.5 gives 18.
				dmg = (int)(dmg * item.perLevel);
				isWeapon = true;
			}
		}
	}
	/// <summary>
	/// Replaces an array with no set flags by null, so a null enchantment means no enchantments.
	/// </summary>
	private void checkEnchantment () {
		bool enchanted = false;
		for (int i = 0; i < enchantment.Length; i++) {
			if (enchantment[i] == 1) {
				enchanted = true;
				break;
			}
		}
		if (!enchanted) {
			enchantment = null;
		}
	}
	private void getArmorEnchantment () {
		if (enchantment != null) {
			for (int i = 0; i < enchantment.Length; i++) {
				if (i == 0) {
					if (enchantment[0] != 0) {
						resistance += 25;
					}
				}else if (i == 1) {
					if (enchantment [1] != 0) {
						bounce += 25;
					}
				}else if (i == 2) {
					if (enchantment [2] != 0) {
						evade += 25;
					}
				}
			}
		}
	}
}
