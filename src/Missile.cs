using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A thrown item or a spell in flight, on the pooled "throwablePrefab" and "&lt;spell&gt;SpellPrefab"
/// objects. GameStatus.Update moves every missile in missileList. It flies from where the caster
/// placed it to its target ("Player", "Opponent" or the player's own name), and on arrival hands its
/// damage and effect to the target's Player, then goes back to the pool.
/// </summary>
public class Missile : MonoBehaviour {

    public static List<Missile> missileList = new List<Missile>();

    // Seconds from the caster to the target.
    public float flightTime = 0.4f;
    // Pool key of the effect played where it lands; empty for none.
    public string collisionPrefab;

    private GameStatus gameStatus;
    private Player target;
    private string type;          // the spell name, or the item type ("bomb", "spear", "potion")
    private float damage;
    private int direction;        // 1 or -1 for a throw or a cast; 0 for a potion drunk on the spot
    private int turns;
    private int isMagic;
    private int chance;
    private string potionEffect;
    private Transform stuckTo;
    private bool isFlying;
    private bool hasBounced;
    private bool hasCollided;
    private float flownTime;
    private Vector3 startPosition;
    private Vector3 childScale;
    private Vector3 childAngles;

    void Awake() {
        // Inventory.throwItem flips and turns the child sprite for items drawn sideways; finish
        // puts it back before the next throw.
        childScale = getChildSprite().localScale;
        childAngles = getChildSprite().localEulerAngles;
    }

    public void castMissile(GameStatus gameStatus, string target, string spellOrItemType, float damage, int direction, int turns, int isMagic) {
        this.gameStatus = gameStatus;
        this.target = findPlayer(target);
        this.type = spellOrItemType;
        this.damage = damage;
        this.direction = direction;
        this.turns = turns;
        this.isMagic = isMagic;
        chance = -1;
        potionEffect = null;
        isFlying = false;
        hasBounced = false;
        hasCollided = false;
        flownTime = 0;

        // Starts at the caster; the callers may then move it to the caster's hand.
        Player caster = getCaster();
        if (caster != null) {
            transform.position = caster.transform.position;
        }
        if (direction != 0) {
            Vector3 scale = transform.localScale;
            transform.localScale = new Vector3(Mathf.Abs(scale.x) * direction, scale.y, scale.z);
        }
        if (!missileList.Contains(this)) {
            missileList.Add(this);
        }
    }

    /// <summary>
    /// The action's chance, in percent, that its effect lands; a thrown item has none.
    /// </summary>
    public void setChance(int chance) {
        this.chance = chance;
    }

    public void setPotionEffect(string potionEffect) {
        this.potionEffect = potionEffect;
    }

    /// <summary>
    /// The missile stays on that transform (the caster's sprite) instead of flying, and strikes
    /// when its flight time is up.
    /// </summary>
    public void stickTo(Transform stuckTo) {
        this.stuckTo = stuckTo;
    }

    public Transform getChildSprite() {
        return transform.GetChild(0);
    }

    /// <summary>
    /// Plays the hit effect at where, once per cast.
    /// </summary>
    public void createCollisionEffect(Transform where) {
        if (hasCollided) {
            return;
        }
        hasCollided = true;
        if (string.IsNullOrEmpty(collisionPrefab)) {
            return;
        }
        try {
            GameObject effect = ObjectPooler.instantiate(collisionPrefab);
            effect.transform.position = where.position;
            effect.SetActive(true);
        } catch (ArgumentException) {
        }
    }

    public void update(float deltaTime) {
        if (target == null) {
            finish();
            return;
        }
        // A potion is drunk where it is.
        if (direction == 0) {
            arrive();
            return;
        }
        if (!isFlying) {
            // The callers place the missile after castMissile, so the start is taken here.
            isFlying = true;
            startPosition = transform.position;
        }
        flownTime += deltaTime;
        float progress = flightTime > 0 ? Mathf.Clamp01(flownTime / flightTime) : 1f;
        if (stuckTo != null) {
            transform.position = stuckTo.position;
        } else {
            transform.position = Vector3.Lerp(startPosition, target.transform.position, progress);
        }
        if (progress >= 1f) {
            arrive();
        }
    }

    /// <summary>
    /// A thrown or cast missile may bounce off a target with a bounce chance, once, and fly back at
    /// the caster. Otherwise the target takes the damage (its armour by isMagic, the item type or
    /// spell name deciding the hit's sound and knock-back), then the potion's effect (3 turns, as a
    /// drunk potion) or, by the action's chance, the spell's effect for its turns. The chance is
    /// rolled as Player.getChance does: p succeeds on p+1 of 100 rolls.
    /// </summary>
    private void arrive() {
        Player caster = getCaster();
        if (direction != 0 && !hasBounced && caster != null && caster != target && target.isBounce()) {
            target.bounce(type);
            hasBounced = true;
            target = caster;
            startPosition = transform.position;
            flownTime = 0;
            stuckTo = null;
            direction = -direction;
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
            return;
        }

        if (damage > 0) {
            target.applyDamage((int)damage, isMagic == 0 ? "red" : "orange", type, isMagic);
        }
        if (!string.IsNullOrEmpty(potionEffect)) {
            target.setEffect(potionEffect, 3);
        } else if (UnityEngine.Random.Range(0, 100) <= chance) {
            target.setEffect(type, turns);
        }
        if (direction != 0) {
            target.playSound("missile_collision_0");
        }
        createCollisionEffect(target.transform);
        finish();
    }

    private void finish() {
        missileList.Remove(this);
        stuckTo = null;
        getChildSprite().localScale = childScale;
        getChildSprite().localEulerAngles = childAngles;
        ObjectPooler.Destroy(gameObject);
    }

    private Player getCaster() {
        if (target == null) {
            return null;
        }
        if (direction == 0 || target.getOpponent() == null) {
            return target;
        }
        return target.getOpponent();
    }

    private Player findPlayer(string name) {
        Player player = gameStatus.getPlayer();
        if (player != null && player.gameObject.name == name) {
            return player;
        }
        Player opponent = gameStatus.getOpp();
        if (opponent != null && opponent.gameObject.name == name) {
            return opponent;
        }
        GameObject found = GameObject.Find(name);
        return found != null ? found.GetComponent<Player>() : null;
    }
}
