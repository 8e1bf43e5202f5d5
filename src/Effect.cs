/*
 * Tracks one status effect on a Player and keeps its icon, the player's flags and the shared
 * effect list in step. Each constructor spawns an icon under the player's effect panel and keeps a
 * reference to the player's own effect list. Hunger effects only show a sprite. Passive and timed
 * effects also apply their flag or stat at creation. Timed effects count down through addTurn, and
 * removeEffect destroys the icon and visual, reverts the flag and drops the instance from the
 * list. removeEffect ignores hunger and passive effects, so removeHunger clears the hunger mark
 * before calling it.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class Effect {
	private GameObject effect;
	private GameStatus gameStatus;
	public int turns;
	private int initialTurns;
	public String effectName;
	private GameObject effectImage;
	private Player player;
	private bool isPlayer;
	/// <summary>
	/// Same list object the player holds, so removing this instance here changes the player's list
	/// directly.
	/// </summary>
	private List<Effect> effectList;
	private bool isHunger = false;
	private bool isPassive = false;
	private bool isNonCurable = false;

	/// <summary>
	/// Hunger effect: the sprite is picked by hungerID, nothing is applied to the player, turns
	/// stays 0, and only removeHunger can take it off.
	/// </summary>
	public Effect (String effectName, int hungerID, GameStatus gameStatus, Player player) {
		this.isPlayer = player.getIsPlayer ();
		this.gameStatus = gameStatus;
		this.effectName = effectName;
		this.player = player;
		this.effectList = player.getEffectList ();
		GameObject effectImage = gameStatus.instantiate (player.effectImagePrefab);
		Transform effectImageTransform = effectImage.GetComponent<Transform> ();
		effectImageTransform.SetParent (player.effectPanel);
		// Scale is set back to 1 after SetParent, because reparenting keeps world scale and can
		// leave the icon at the wrong local size.
		effectImageTransform.localScale = new Vector3 (1, 1, 1);
		effectImageTransform.GetComponent<Image> ().sprite = gameStatus.getHungerSprite (hungerID);
		this.effectImage = effectImage;
		this.isHunger = true;
		checkIfNonCurable ();
	}

	/// <summary>
	/// Passive effect: applied at once, but isPassive makes removeEffect return early, so whatever
	/// applyEffectOnPlayer set stays in place.
	/// </summary>
	public Effect (String effectName, GameStatus gameStatus, Player player) {
		this.isPlayer = player.getIsPlayer ();
		this.gameStatus = gameStatus;
		this.effectName = effectName;
		this.player = player;
		this.effectList = player.getEffectList ();
		GameObject effectImage = gameStatus.instantiate (player.effectImagePrefab);
		Transform effectImageTransform = effectImage.GetComponent<Transform> ();
		effectImageTransform.SetParent (player.effectPanel);
		effectImageTransform.localScale = new Vector3 (1, 1, 1);
		effectImageTransform.GetComponent<Image> ().sprite = gameStatus.getActionSprite (effectName);
		this.effectImage = effectImage;
		this.isPassive = true;
		applyEffectOnPlayer ();
		checkIfNonCurable ();
	}

	/// <summary>
	/// Timed effect: initialTurns keeps the starting count so reset() can restore it later.
	/// </summary>
	public Effect (GameObject effect, int turns, String effectName, GameStatus gameStatus, Player player) {
		this.isPlayer = player.getIsPlayer ();
		this.gameStatus = gameStatus;
		this.effect = effect;
		this.turns = this.initialTurns = turns;
		this.effectName = effectName;
		this.player = player;
		this.effectList = player.getEffectList ();
		GameObject effectImage = gameStatus.instantiate (player.effectImagePrefab);
		Transform effectImageTransform = effectImage.GetComponent<Transform> ();
		effectImageTransform.SetParent (player.effectPanel);
		effectImageTransform.localScale = new Vector3 (1, 1, 1);
		effectImageTransform.GetComponent<Image> ().sprite = gameStatus.getActionSprite (effectName);
		this.effectImage = effectImage;
		applyEffectOnPlayer ();
		checkIfNonCurable ();
	}

	/// <summary>
	/// Names listed here are skipped by removeNonPassiveEffect, but addTurn and a direct
	/// removeEffect call still remove them.
	/// </summary>
	private void checkIfNonCurable() {
		switch (effectName) {
			case "sleep":
			case "cure":
			case "charge":
			case "block":
				isNonCurable = true;
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Names without a case here, such as berserk, haste, frostball or block, set nothing at
	/// creation and have only a revert in removeEffect.
	/// </summary>
	private void applyEffectOnPlayer() {
		switch (effectName) {
			case "rogue":
				player.setRogue (true);
				break;
			case "manaburn":
				player.setManaBurn (true);
				break;
			case "spike":
				player.setSpike (true);
				break;
			case "strenghten":
				player.setStrengthen (true);
				break;
			case "magicshield":
				// if is player
				if(isPlayer) {
					// Adds +30 to the bounce chance of the player's side or the current enemy;
					// removal subtracts the same 30, so two overlapping shields give +60 and each
					// removal takes 30 back.
					gameStatus.chanceToBounce += 30;
				} else
				{
					gameStatus.currentEnemy.chanceToBounce += 30;
				}
				break;
			case "weaken":
				player.setWeaken (true);
				break;
			case "breakshield":
				player.setBreakShield (true);
				break;
			case "sing":
				player.setAsleep (true);
				break;
			case "bash":
				player.setStunned (true);
				break;
			default:
				break;
		}
	}
		
	private void Destroy(GameObject gameObject) {
		gameStatus.destroy (gameObject);
	}

	public void reset() {
		this.turns = initialTurns;
	}

	public void reset(int turns) {
		this.turns = turns;
	}

	public override String ToString() {
		return this.effectName;
	}

	/// <summary>
	/// Decrements before testing: with turns 3, the calls return true, true, then false, and the
	/// third call removes the effect. Returns false whenever the count reaches 0 or below,
	/// including for hunger or passive effects that removeEffect ignores.
	/// </summary>
	public bool addTurn() {
		turns--;
		if(turns <= 0) {
			removeEffect ();
			return false;
		}
		return true;
	}

	public void removeHunger() {
		if (this.isHunger == false) {
			return;
		}
		this.isHunger = false;
		removeEffect ();
	}

	public void removeNonPassiveEffect() {
		if (isNonCurable) {
			return;
		}
		removeEffect ();
	}

	/// <summary>
	/// Destroys the icon first. An effect with no visual object leaves the list at once and skips
	/// the flag reverts below.
	/// </summary>
	public void removeEffect() {
		if (this.isHunger == true || this.isPassive == true) {
			return;
		}

		if (effectImage != null) {
			Destroy (effectImage);
		}

		if (this.effect == null) {
			effectList.Remove (this);
			return;
		}

		Transform effectTransform = effect.GetComponent<Transform> ();
		//PARTICLE EFFECT DOES NOT HAVE TTL, OTHERWIST THE EFFECT LOOP FOREVER BECAUSE PARTICLE WONT BE PHASED OUT
		if (effectTransform.GetComponent<SplashEffect> () != null) {
			effectTransform.GetComponent<SplashEffect> ().setLiveOnce ();
		} else {
			// Visuals without a SplashEffect go back through the pooler right away.
			ObjectPooler.Destroy (this.effect);
		}

		switch (effectName) {
		case "rogue":
			player.setRogue (false);
			break;
		case "berserk":
			// Berserk and strengthen revert both indices 0 and 1, whichever player owns the
			// effect.
			gameStatus.revertFromBerserk (0);
			gameStatus.revertFromBerserk (1);
			player.setBerserk (false);
			break;
		case "strenghten":
			gameStatus.revertFromStrengthen (0);
			gameStatus.revertFromStrengthen (1);
			player.setStrengthen (false);
			break;
		case "magicshield":
			if (isPlayer) {
				gameStatus.chanceToBounce -= 30;
			} else {
				gameStatus.currentEnemy.chanceToBounce -= 30;
			}
			break;
		case "frostball":
			player.freeze (false);
			break;
		case "haste":
			player.setHaste (false);
				break;
		case "weaken":
			player.setWeaken (false);
			break;
		case "breakshield":
			player.setBreakShield (false);
			break;
		case "block":
			player.setBlock (false);
			break;
		case "sing":
			player.setAsleep (false);
			break;
		case "bash":
			player.setStunned (false);
			break;
		default:
			break;
		}
		// Removed from the list only after the reverts, so the player's flags are restored before
		// it leaves the list.
		effectList.Remove (this);
	}
}
