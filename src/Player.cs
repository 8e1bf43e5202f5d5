/*
 * Runs one fighter in a turn-based duel. Each instance plays either the left-side player or the
 * mirrored right-side opponent, and the two instances pass the turn back and forth: finishTurn on
 * one calls startTurn on the other. A host calls update and lateUpdate every frame; update either
 * counts down a wait timer, after which a queued delegate runs, or moves the fighter toward the
 * opponent and back, while outside battle it only plays idle animations and ticks effects.
 * Attacks, casts, shouts and blocks pay stamina or mana held in GameStatus or its current Enemy,
 * then start animations and pooled visuals; public methods such as hitPlayer, critPlayer and
 * setBashEffect carry out the hit itself once called. All damage passes through applyDamage, which
 * stacks modifiers, armor, reflection and sounds before checkIfAlive picks death, resurrection or
 * victory, and effects live in a per-fighter list that setEffect fills, createEffect keys by name
 * and updateEffectList ticks.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Player : MonoBehaviour
{
    /// <summary>
    /// Maximum health. Awake copies it into currentHealth, and getHealth divides by it.
    /// </summary>
    public int health;
    /// <summary>
    /// Set from health in Awake and used by getHealth as the numerator of a fraction.
    /// </summary>
    private int currentHealth;
    public GameStatus gameStatus;
    public GameObject dimBlock;
    public characterPicture characterPicture;
    private Moving movement;
    /// <summary>
    /// True from the end of startTurn until finishTurn. freeze, setAsleep and setStunned check it
    /// to end the turn of a fighter that is disabled mid-turn.
    /// </summary>
    public bool turn;
    public State currentState;
    private float accelerationX;
    private MenuManager menuManager;
    public float angularSpeed, maxAngle;
    /// <summary>
    /// The opposing fighter's object, taken from GameStatus in Awake. It stays null for a palace
    /// fighter, so opponentPlayer is never cached in that case.
    /// </summary>
    private GameObject opponent;
    /// <summary>
    /// The opposing Player component, cached in Start. finishTurn hands the turn to it, and damage
    /// reflection and the strengthen check in applyDamage read it.
    /// </summary>
    private Player opponentPlayer;
    private GameObject floatingTextObject;
    public GameObject buttonsToHidePanel;
    /// <summary>
    /// Home position recorded in Awake. Walking back snaps to it, evading pulls toward it, and
    /// moveShaddow measures the shadow's vertical gap from it.
    /// </summary>
    private Vector2 initialPosition;
    private Vector2 opponentPosition;
    /// <summary>
    /// Sign of the current walk. move sets it to forward or -forward, stop resets it to forward,
    /// and moving multiplies the translation by it.
    /// </summary>
    private int direction = 1;
    /// <summary>
    /// +1 for the left-side player and -1 for the mirrored opponent. Position comparisons, text
    /// scales and dust rotation multiply by it so that the same logic works on both sides.
    /// </summary>
    private int forward = 1;
    /// <summary>
    /// World units per second for the forward and back walks. setBoss lowers it to 0.8 for the
    /// first boss.
    /// </summary>
    private float speed = 2f;
    public Transform playerTransform;
    public Transform spriteTransform;
    public Transform spriteShaddow;
    /// <summary>
    /// Cleared by checkIfAlive on death and set again on resurrection. applyDamage ignores hits
    /// while it is false, and kill only acts while it is true.
    /// </summary>
    private bool alive = true;
    private string playerString;
    private string opponentString;
    private bool isPlayer;
    private float timeToWait;//deltaTime to wait till timer is over
    /// <summary>
    /// Seconds accumulated since waitFor started. wait compares it with timeToWait.
    /// </summary>
    private float dT;
    /// <summary>
    /// While true, update runs the wait timer instead of movement, so a waiting fighter never
    /// walks.
    /// </summary>
    private bool isWaiting;
    /// <summary>
    /// Halves incoming damage and makes checkIfTurnIsOver end the turn. setBlockEffect sets it,
    /// startTurn clears it, and with isSpike it reflects hits back to the attacker.
    /// </summary>
    private bool isBlocking;
    /// <summary>
    /// Set by shout. When the shout's 0.5 second wait expires, wait clears it and calls
    /// receiveShout on the opponent.
    /// </summary>
    private bool isShouting;
    private bool isFrozen;
    /// <summary>
    /// When set, an attack that cannot be paid for becomes a forced rest, and sleep doubles the
    /// amount rested.
    /// </summary>
    private bool isBerserk;
    private bool isHaste;
    private bool isWeaken;
    /// <summary>
    /// When set, checkIfAlive revives the fighter instead of ending the game, and
    /// killPlayerAnimation takes its resurrect branch.
    /// </summary>
    private bool isResurrect;
    /// <summary>
    /// Halves armor in applyArmor. setBreakShield also strips any block effect when it turns this
    /// on.
    /// </summary>
    private bool isBroken;
    /// <summary>
    /// Halves incoming damage while a spell charges. startTurn releases the charged spell when it
    /// sees this flag.
    /// </summary>
    private bool isCharging;
    private bool isAsleep;
    /// <summary>
    /// Multiplies damage taken by 0.7. The opponent reads it through getStrengthen to double the
    /// damage it deals.
    /// </summary>
    private bool isStrong;
    private bool isStunned;
    private bool isSpike;
    /// <summary>
    /// Makes each landed melee hit burn the target's mana through applyManaBurn.
    /// </summary>
    private bool isManaBurn;
    /// <summary>
    /// Adds agility-based unarmored damage on hits. It also raises crit and evade chance by the
    /// damage value of action 29.
    /// </summary>
    private bool isRogue;

    /// <summary>
    /// Set by applyEnchantmentArmor from the armor enchantment slots. The Energy flag makes every
    /// hit taken reflect a quarter of the damage back.
    /// </summary>
    private bool armorEnchantmentFire;
    private bool armorEnchantmentEnergy;
    private bool armorEnchantmentPoison;

    private int turnsToCharge;

    /// <summary>
    /// Every active effect on this fighter. Effects are matched by effectName, and the loops that
    /// call into Effect walk it from the last index down.
    /// </summary>
    private List<Effect> effectList = new List<Effect>();

    /// <summary>
    /// Damage for the next melee hit. attack loads it from GameStatus; hitPlayer uses it as is,
    /// critPlayer doubles it, and both then zero it.
    /// </summary>
    private float nextDamage;
    /// <summary>
    /// Delegate run once when the wait timer expires, then cleared. waitFor(seconds, method) fills
    /// it.
    /// </summary>
    public actionInQueue nextAction;
    private bool isInPosition = true;
    public actionInQueue spellCharged;
    public delegate void actionInQueue();//delegate for the queue
    /// <summary>
    /// Starts true and is cleared by the first hit that deals more than zero damage. When the
    /// opponent dies, killPlayerAnimation reads it from the winner for a trophy.
    /// </summary>
    private bool untouchable = true;

    public bool isPalace;//is palace level, we dont need opponents
    /// <summary>
    /// Incremented by startTurn and by the initiative and boss paths in startFirst. Zero means no
    /// turn has been taken yet.
    /// </summary>
    private int turnCount;
    public Transform effectPanel;
    public GameObject effectImagePrefab;
    /// <summary>
    /// nextCastString, nextCastTime and nextActionToCast are staged together by setNextCast.
    /// opponentCast and cast with actionID -1 use them.
    /// </summary>
    private string nextCastString;
    private float nextCastTime;

    /// <summary>
    /// X coordinate past which a forward walk counts as reaching the opponent. Start derives it
    /// from the opponent's position, and setBoss overrides it for the first boss.
    /// </summary>
    private float hitPositionX;
    public bool isBoss;
    public bool isCritter;
    private int bossID;
    public GameObject pivotObject;
    /// <summary>
    /// Five pooled text objects. floatText writes into the first inactive one, so at most five
    /// texts show at once.
    /// </summary>
    private GameObject[] CBTprefab = new GameObject[5];
    private bool isGameOver;
    private Transform playerCanvas;
    /// <summary>
    /// Base font size of the floating texts. floatText multiplies it by a per-call scale.
    /// </summary>
    private int CBTsize;
    private GameObject DUSTprefab;
    private GameObject textBubblePrefab;
    private AudioSource audioSource;
    private int[] enchantmentWeapon;
    private int[] enchantmentArmor;
    private bool isBattleScene;
    /// <summary>
    /// Outside battle, idleTime accumulates until it passes idleInterval, which triggers a random
    /// idle animation.
    /// </summary>
    private float idleTime;
    private float idleInterval = 5f;
    /// <summary>
    /// Makes startFirst run the player's hunger check with sound only once per fighter.
    /// </summary>
    private bool checkHunger;
    /// <summary>
    /// Shadow position saved by moveShaddow(Vector2) and restored by moveShaddow().
    /// </summary>
    private Vector2 shaddowInitialPosition;
    private Action nextActionToCast;
    /// <summary>
    /// Counts the startTurn calls that got past startFirst. The winner's count of exactly 1 unlocks
    /// the rampage trophy in killPlayerAnimation.
    /// </summary>
    private int rampageCount;
    /// <summary>
    /// Action held while charging. castChargedSpell fires it through chargedCast.
    /// </summary>
    private Action chargingAction;
    /// <summary>
    /// The action most recently cast. The opponent's setPierceEffect, setBackStabEffect and
    /// setBashEffect read it through getCurrentAction to size damage and chance.
    /// </summary>
    private Action currentAction;
    /// <summary>
    /// Hunger level from 0 to 3, set by checkForHunger. It scales damage taken and the player's
    /// miss chance, and picks getHungerColor.
    /// </summary>
    private int hungerLevel;
    /// <summary>
    /// Counts the damage calls that reach a living fighter. If the one that kills the opponent is
    /// its first, the instakill trophy unlocks.
    /// </summary>
    private int instakill;
    /// <summary>
    /// Death splash object, destroyed through the pooler when resurrect runs.
    /// </summary>
    private GameObject deadExplosionObject;
    /// <summary>
    /// thinking means awaiting a choice, which isTurn requires. moving and castingSelf make
    /// isMoving true, and casting or castingSelf make OnTriggerEnter2D ignore contacts.
    /// </summary>
    public enum State
    {
      
        casting,
        castingSelf,
        thinking,
        moving,
        waiting,
        finished,
        charging,
        dead
    }

    /// <summary>
    /// Forward, Back and Evade are walk modes handled in moving. Jump and Stop leave the fighter in
    /// place.
    /// </summary>
    public enum Moving
    {
        Forward,
        Back,
        Jump,
        Stop,
        Evade
    }


    /// <summary>
    /// Own Update method.
    /// </summary>
    /// <param name="deltaTime"></param>
    public void update(float deltaTime)
    {

        // In battle the wait timer takes priority: movement only advances while no wait is
        // running.
        if (isBattleScene)
        {
            if (isWaiting)
            {
                wait(deltaTime);

            }
            else
            {
                moving(deltaTime);
            }
        }
        else
        {
            //update the jumping and other behavior in the palace scene
            idleTime += deltaTime;
            // getChance(p) is true on p+1 of the 100 possible rolls. So each idle check jumps on
            // 51 percent of rolls, and flips on 26 percent of the remaining 49, about 12.7 percent
            // overall.
            if (idleTime > idleInterval)
            {
                //50% chance of jumping, 25% chance of backflipping
                if (getChance(50))
                {
                    spriteTransform.GetComponent<Animator>().SetTrigger("jump");
                }
                else if (getChance(25))
                {
                    spriteTransform.GetComponent<Animator>().SetTrigger("flip");
                }
                idleTime = 0;//reset time
                // Random float between 3 and 6 seconds until the next idle check.
                idleInterval = UnityEngine.Random.Range(3f, 6f); //get the interval again
            }
            //gets the update picture
            updateEffectList();
        }
    }

    public void lateUpdate(float deltaTime)
    {

        // Keeps the shadow under the sprite horizontally while leaving its own height, so jumps do
        // not lift it.
        if (spriteTransform != null)
        {
            spriteShaddow.position = new Vector2(spriteTransform.position.x, spriteShaddow.position.y);
        }
    }

    public void moveShaddow(Vector2 position)
    {
        // Saves the current shadow spot for moveShaddow() to restore. The shadow then goes to the
        // given x and sits half the home-to-shadow gap below the given y; for example home y 0 and
        // shadow y -1 give a gap of 1, so the shadow lands at position.y - 0.5.
        shaddowInitialPosition = spriteShaddow.position;
        float difY = initialPosition.y - spriteShaddow.position.y;
        spriteShaddow.position = new Vector2(position.x, position.y - difY / 2);
    }
    public void moveShaddow()
    {
        // Only meaningful after the Vector2 overload has stored a position.
        spriteShaddow.position = shaddowInitialPosition;
    }

    // Use this for initialization
    void Awake()
    {
        //caches things for faster exec.
        audioSource = GetComponent<AudioSource>();
        // Fresh fighters start idle, in thinking state, at full health, with no turns counted.
        turnCount = 0;
        movement = Moving.Stop;
        currentState = State.thinking;
        currentHealth = health;
        // The root RectTransform is playerTransform, and its first child is the animated sprite.
        // Most animator calls go through spriteTransform.
        playerTransform = this.gameObject.GetComponent<RectTransform>();
        spriteTransform = playerTransform.GetChild(0).GetComponent<Transform>();
        initialPosition = new Vector2(this.gameObject.transform.position.x, this.gameObject.transform.position.y);
        // Only the scene named BattleScene sets isBattleScene and uses a PlayerCanvas child. Any
        // other scene takes the canvas from characterPicture instead.
        if (gameStatus.scene == "BattleScene")
        {
            playerCanvas = playerTransform.FindChild("PlayerCanvas");
            isBattleScene = true;
        }
        else
        {
            playerCanvas = characterPicture.getPlayerCanvas();
        }
        //if this is the player / left side of the screen
        if (this.gameObject.name == "Player")
        {
            //set the enemy to be the enemy from the gamestatus class
            opponent = gameStatus.Opponent;
            opponentString = "Opponent";//other string - "Opponent"
            playerString = "Player";//player string - "Player"
            forward = 1;//inverts the actions to go forwarded instead of backwads, all actions are based upon this variable.
            isPlayer = true;//defining the player
        }
        else if (!isPalace)
        {
            //set the enemy to be the player
            opponent = gameStatus.Player;
            // The right side swaps the two name strings, so getTarget and collision tags point at
            // the player.
            playerString = "Opponent";//player string - "Opponent"
            opponentString = "Player";//other string - "Player"
            forward = -1;//inverts the actions so they go the other direction
            playerTransform.localScale = new Vector3(-1f, 1f, 1f);//Does the op the same thing, flips the enemy horizontaly
            playerTransform.GetChild(0).localScale = new Vector3(-1f, 1f, 1f);//flips the sprite as well
            // Children 1 and 2 are turned 180 degrees about the vertical axis, so that they also
            // face the left side.
            playerTransform.GetChild(1).Rotate(Vector3.up, 180);
            playerTransform.GetChild(2).Rotate(Vector3.up, 180);
        }
        // Outside battle the fighter always counts as the player, and the root itself receives the
        // animator calls.
        if (!isBattleScene)
        {
            isPlayer = true;
            spriteTransform = playerTransform;
        }
        // Needs playerCanvas and forward, so it has to run after both are set above.
        setUpExtras();
    }

    public int getTurnCount()
    {
        return turnCount;
    }

    public bool getUntouchable()
    {
        return untouchable;
    }
    public int[] getEnchantmentWeapon()
    {
        return enchantmentWeapon;
    }

    public int[] getEnchantmentArmor()
    {
        return enchantmentArmor;
    }
    private void setUpExtras()
    {
        // Each pooled text is parented to the fighter's canvas and mirrored by forward, so text on
        // the flipped side still reads left to right.
        CBTsize = 40;
        for (int i = 0; i < CBTprefab.Length; i++)
        {
            CBTprefab[i] = ObjectPooler.getPrefab("CBT");//gets the propertly instaiated floating combat text from an object pooler
            Transform prefabT = CBTprefab[i].GetComponent<Transform>();//We cache other frequnetly altered ones
            prefabT.SetParent(playerCanvas);
            // The local position is set from the canvas's world position.
            prefabT.localPosition = playerCanvas.transform.position;
            prefabT.localScale = new Vector3(forward * 1f, 1f, 1f);//Trnasform for the floting text so it doesnt show up backwards and move in the right direction.
            CBTprefab[i].GetComponent<UnityEngine.UI.Text>().text = string.Empty;//just intitilaize the text to be empty
            CBTprefab[i].GetComponent<UnityEngine.UI.Text>().fontSize = CBTsize; ;//Set the size
        }
        // One dust object and one text bubble are taken from the pooler per fighter and reused for
        // every later use.
        DUSTprefab = ObjectPooler.getPrefab("dust");
        textBubblePrefab = ObjectPooler.getPrefab("textBubble");
        Transform textBubbleT = textBubblePrefab.GetComponent<Transform>();
        textBubbleT.SetParent(playerCanvas);
        // The bubble sits at the canvas origin with unit scale. Only its inner image is mirrored,
        // on the line below.
        textBubbleT.position = playerCanvas.transform.position;

        textBubbleT.localScale = new Vector3(1f, 1f, 1f);
        Transform textBubbleImageT = textBubblePrefab.GetComponent<Transform>().GetChild(0).GetChild(0);
        textBubbleImageT.localScale = new Vector3(forward * textBubbleImageT.localScale.x, 1f, 1f);//Flipped so it doesnt look weird
    }
    /// <summary>
    /// Standard Unity Start function
    /// </summary>
    void Start()
    {
        //caches Components needed for faster computation
        menuManager = GameObject.Find("Canvas").transform.GetComponent<MenuManager>();
        if (opponent != null)
        {
            // The hit limit is 1.5 times the opponent's x. An opponent at x = 3 gives a limit of
            // 4.5, and a player at x = -3 gives -4.5, which the right side reaches when its x
            // drops below -4.5 because moving multiplies both sides by forward.
            opponentPosition = opponent.transform.position;
            opponentPlayer = opponent.GetComponent<Player>();
            hitPositionX = opponentPosition.x * 1.5f;//so an arbitray number, it workds, you can pick other numbers as well
        }
    }

    public void setSpeed(float speed)
    {
        this.speed = speed;
    }

    public void setBoss(int val)
    {
        // Any call marks the fighter as a boss. IDs that match none of the known bosses also mark
        // it as a critter.
        isBoss = true;
        bossID = val;
        // Each recognized boss unlocks its trophy. Bosses 0 to 3 also call finishTurn on the
        // opponent, which ends the opponent's turn and starts this fighter's, so these bosses act
        // first.
        if (bossID == GameStatus.bossID[0])
        {
            // The first boss stops 0.35 units left of its parent's x and walks at 0.8 units per
            // second.
            hitPositionX = GetComponent<Transform>().parent.position.x - 0.35f;
            speed = 0.8f;
            GameStatus.unlockTrophy("boss_0");
            opponentPlayer.finishTurn();
        }
        else if (bossID == GameStatus.bossID[1])
        {
            GameStatus.unlockTrophy("boss_1");
            opponentPlayer.finishTurn();
        }
        else if (bossID == GameStatus.bossID[2] || bossID == (GameStatus.bossID[2] * 10 + 1))
        {
            GameStatus.unlockTrophy("boss_2");
            opponentPlayer.finishTurn();
        }
        else if (bossID == GameStatus.bossID[3])
        {
            GameStatus.unlockTrophy("boss_3");
            opponentPlayer.finishTurn();
        }
        else if (bossID == GameStatus.bossID[4] || bossID == (GameStatus.bossID[4] * 10 + 1))
        {
            GameStatus.unlockTrophy("boss_4");
        }
        else
        {
            // A critter has special cases elsewhere: it always goes second in startFirst, it skips
            // stamina in attack, and contact plays its hit animation without miss, evade or crit
            // rolls.
            isCritter = true;
        }
    }
    public void updatePicture(int id)
    {
        // Both overloads do nothing when no characterPicture is assigned.
        if (characterPicture != null)
        {
            characterPicture.update(id);
        }
    }
    public void updatePicture(SpriteRenderer[] spriteRenderer)
    {
        if (characterPicture != null)
        {
            characterPicture.update(spriteRenderer);
        }
    }
    public void setEnemy()
    {
        // Ending the opponent's turn calls this fighter's startTurn.
        opponentPlayer.finishTurn();
    }

    /// <summary>
    /// Returns the own Gamestatus
    /// </summary>
    public GameStatus getGameStatus()
    {
        return gameStatus;
    }

    private void castFor(float seconds)
    {
        // A cast time of zero means a default wait of 1.5 seconds. Both branches overwrite the
        // waiting state that waitFor sets with casting, while isWaiting stays true so the timer
        // still runs.
        if (seconds == 0)
        {
            waitFor(1.5f);
            currentState = State.casting;
        }
        else
        {
            waitFor(seconds);//just make the computer wait
            currentState = State.casting;
        }
    }

    /// <summary>
    /// go to waiting state
    /// </summary>
    /// <param name="seconds"></param>
    private void waitFor(float seconds)
    {//iniaties seconds for delay
        // Restarts the timer from zero, so a second call replaces any wait in progress.
        timeToWait = seconds;
        dT = 0;
        isWaiting = true;
        currentState = State.waiting;//go into this state
        // The player's buttons are dimmed for the whole wait.
        if (isPlayer)
        {
            blockButtons();
        }
    }

    public void waitFor(float seconds, actionInQueue someMethode)
    {
        // The delegate is stored before the wait starts. wait runs it once the timer expires.
        nextAction = someMethode;
        waitFor(seconds);
    }

    public void setNextCast(float castTime, string spellName, Action actionToCast)
    {
        // All three overloads fill the same trio of cast time, name and action that opponentCast
        // and cast with actionID -1 use.
        nextCastTime = castTime;
        nextCastString = spellName;
        nextActionToCast = actionToCast;
    }
    public void setNextCast(string spellName)
    {
        nextCastString = spellName;
		// The string overload looks the action up in GameStatus and takes its cast time from it.
		nextActionToCast = gameStatus.getAction(spellName);
		nextCastTime = nextActionToCast.getCastTime();
    }

    public void setNextCast(Action action)
    {
        nextCastString = action.getName();
        nextActionToCast = action;
		nextCastTime = nextActionToCast.getCastTime();
    }

    public void opponentCast()
    {
		// actionID -1 makes cast use the staged action instead of looking one up by name, and it
		// skips lockAction.
		cast(nextCastTime, nextCastString, -1, false);
    }



    /// <summary>
    /// method to call when the speed is low and if the player has an action prepared
    /// </summary>
    public void opponentDoAction(actionInQueue method)
    {
        // The action runs after a fixed 1.25 second wait.
        waitFor(1.25f, method);
    }

    public void setPauseOpponent(bool val)
    {
        // Holds or releases the animator's isPaused flag.
        spriteTransform.GetComponent<Animator>().SetBool("isPaused", val);
    }

    public void opponentTransform()
    {
        // Boss face 11 becomes 12 with a new enemy name, and 12 becomes 13. Any other face is left
        // as is, but the goToNext trigger still fires.
        switch (gameStatus.getBossFace())
        {
			case 11:
				gameStatus.changeEnemyName("Demonus the Game Master");
				gameStatus.getOpp().updatePicture(12);
				gameStatus.setBossFace(12);
				break;
            case 12:
                gameStatus.getOpp().updatePicture(13);
                gameStatus.setBossFace(13);
                break;
        }

        Debug.Log("GO TO NEXT");
        // Resetting before setting discards a trigger still pending from an earlier call, so only
        // one transition fires.
        spriteTransform.GetComponent<Animator>().ResetTrigger("goToNext");
        spriteTransform.GetComponent<Animator>().SetTrigger("goToNext");
    }


    public void hideButtons()
    {
        // Only the player side has buttons. The panel is hidden, the dim overlay turned off and
        // focus removed.
        if (isPlayer)
        {
            gameStatus.setFocus(false);
            buttonsToHidePanel.SetActive(false);
            dimBlock.SetActive(false);
        }
    }

    /// <summary>
    /// show the hidden buttons
    /// </summary>
    private void showButtons()
    {
        if (isPlayer)
        {
            buttonsToHidePanel.SetActive(true);
            dimBlock.SetActive(false);
            gameStatus.setFocus(true);
        }
    }

    /// <summary>
    /// Gray out the buttons that are not clickable and set flag for item selection
    /// </summary>
    public void blockButtons()
    {
        // Returns early when no dim overlay is assigned.
        if (dimBlock == null)
        {
            return;
        }
        // Turns the overlay on, sets the canAttack flag in GameStatus to true and removes focus.
        // unBlockButtons reverses all three.
        if (isPlayer)
        {
            dimBlock.SetActive(true);
            gameStatus.setCanAttack(true);
            gameStatus.setFocus(false);
        }
    }

    /// <summary>
    /// Reumse normal colors on buttons and unset flag to activate items again
    /// </summary>
    public void unBlockButtons()
    {
        // unBlockButtons returns early for the same missing overlay.
        if (dimBlock == null)
        {
            return;
        }
        if (isPlayer)
        {
            dimBlock.SetActive(false);
            gameStatus.setCanAttack(false);
            gameStatus.setFocus(true);
        }
    }



    public Player getOpponent()
    {
        return opponentPlayer;
    }
    /// <summary>
    /// Timer to hold casting animation for a short amount of time
    /// </summary>
    /// <param name="deltaTime"></param>
    private void wait(float deltaTime)
    {
        // Accumulates frame time. For example a 0.5 second wait with 0.2 second frames expires on
        // the third frame, at 0.6.
        dT += deltaTime;
        if (dT >= timeToWait)
        {
            // isWaiting is cleared first so that anything called below may start a new wait.
            isWaiting = false;
            // A pending shout reaches the opponent only once its wait has elapsed.
            if (isShouting)
            {
                isShouting = false;
                opponentPlayer.receiveShout();
            }
            // Runs before the queued action. A blocking fighter therefore ends its turn here, and
            // any other fighter returns to thinking with its buttons shown.
            checkIfTurnIsOver();
            if (nextAction == null)
            {
                Debug.Log("next action NOT found!!!!");
            }
            else
            {
                // The action runs, then the slot is cleared.
                nextAction();
                nextAction = null;
            }

        }
    }

    public bool getIsPlayer()
    {
        return isPlayer;
    }

    /// <summary>
    /// Gets the string "Player" or "Opponent" depending on whose turn it is.  Is used to name targets for spells.
    /// </summary>
    public string getTarget()
    {
        // Returns the other side's name as set in Awake. cast hands it to the missile as the
        // target.
        return opponentString;
    }

    private void updateEffectList()
    {
        // Returns early when there are no effects.
        if (effectList.Count == 0)
        {
            return;
        }
        // Each effect's per-turn result is applied by name, then the effect advances a turn.
        // Walking from the end keeps the indices valid for entries still to be visited.
        for (int i = effectList.Count - 1; i >= 0; i--)
        {
            Effect currentEffect = effectList[i];
            applyEffect(currentEffect.effectName);
            // If a tick killed the fighter, ticking stops. applyDamage has already run the death
            // through checkIfAlive, so this kill call does nothing more.
            if (alive)
            {
                currentEffect.addTurn();
            }
            else
            {
                kill();
                break;
            }
        }
    }

    private void applyEffect(string effectName)
    {
        bool isAlive = true;
        // getOpponentLevel returns the level of the side it is called on, so this is the opposing
        // fighter's level, or 0 without an opponent.
        int opponentLevel = getOpponent() != null ? getOpponent().getOpponentLevel() : 0;
        switch (effectName)
        {
            case "pierce":
                if (isPlayer)
                {
                    // Bleed takes 5 percent of the player's max health per tick, for example 10
                    // from 200.
                    int damagePlayer = (int)(gameStatus.health * 0.05f);
                    isAlive = applyDamage(damagePlayer, "red", "effect", 1);
                    if (!isAlive)
                    {
                        // applyDamage has already recorded a generic death reason, and this call
                        // replaces it with the specific one.
                        gameStatus.reasonOfDeath("bleed");
                    }
                }
                else
                {
                    // An enemy loses 5 percent of its HP per tick, or 2.5 percent if it is a boss.
                    int damage = (int)(gameStatus.currentEnemy.HP * (isBoss ? 0.025f : 0.05f));
                    applyDamage(damage, "red", "effect", 1);
                }
                break;
            case "fireball":
                if (isPlayer)
                {
                    float opponentIntellect = gameStatus.currentEnemy != null ? gameStatus.currentEnemy.intellect : 0;
                    // A burn on the player deals 4 + enemy level / 2 + enemy intellect / 5. Level
                    // 10 and intellect 23 give 4 + 5 + 4 = 13, as magic damage.
                    isAlive = applyDamage(4 + opponentLevel / 2 + (int)(opponentIntellect / 5f), "orange", "effect", 1);
                    if (!isAlive)
                    {
                        gameStatus.reasonOfDeath("fire");
                    }
                }
                else
                {
                    applyDamage(4 + opponentLevel / 2 + (int)(gameStatus.getIntellect() / 5f), "orange", "effect", 1);
                }
                break;
            case "greenfireball":
                if (isPlayer)
                {
                    float opponentIntellect = gameStatus.currentEnemy != null ? gameStatus.currentEnemy.intellect : 0;
                    // Green fire scales harder: enemy level plus half the enemy's intellect, for
                    // example 10 + 11 = 21 with intellect 23.
                    isAlive = applyDamage(opponentLevel + (int)(opponentIntellect / 2f), "lime", "effect", 1);
                    if (!isAlive)
                    {
                        gameStatus.reasonOfDeath("wildfire");
                    }
                }
                else
                {
                    applyDamage((int)(opponentLevel + gameStatus.getIntellect() / 2f), "lime", "effect", 1);
                }
                break;
            case "poisonball":
                if (isPlayer)
                {
                    float opponentIntellect = gameStatus.currentEnemy != null ? gameStatus.currentEnemy.intellect : 0;
                    isAlive = applyDamage(4 + opponentLevel / 2 + (int)(opponentIntellect / 6f), "lime", "effect", 1);
                    if (!isAlive)
                    {
                        gameStatus.reasonOfDeath("poison");
                    }
                }
                else
                {
                    applyDamage(4 + opponentLevel / 2 + (int)(gameStatus.getIntellect() / 6f), "lime", "effect", 1);
                }
                break;
            case "regen":
                if (isPlayer)
                {
                    // Regen heals half the level, plus 4 percent of max health and a tenth of
                    // intellect. Level 8, health 250 and intellect 30 heal 4 + 13 = 17.
                    int regenHealthPlayer = opponentLevel / 2 + (int)(gameStatus.health * 0.04f + gameStatus.getIntellect() / 10f);
                    gameStatus.updateHealth(regenHealthPlayer);
                    gameStatus.updateHistoryText(string.Format(getString("you_recover"), regenHealthPlayer), "lime");
                }
                else
                {
                    int regenHealthOpp = opponentLevel / 2 + (int)(gameStatus.currentEnemy.HP * 0.04f + gameStatus.currentEnemy.intellect / 10f);
                    gameStatus.currentEnemy.updateHealth(regenHealthOpp);
                    gameStatus.updateHistoryText(string.Format(getString("opponent_recover"), regenHealthOpp), "yellowish");
                }
                // Regen plays its sound on every tick, whichever side it is on.
                playSound("cure", 0.05f);
                break;
        }
    }

    private bool startFirst()
    {
        // The player's first startFirst call runs a hunger check with sound, once.
        if (isPlayer && !checkHunger)
        {
            checkForHunger(true);
            checkHunger = true;
        }

        // Against a critter this fighter always goes, and the start message is logged on its first
        // turn.
        if (getOpponent().isCritter)
        {
            if (turnCount == 0)
            {
                updateHistoryText(getString("you_start"), "lime");
            }
            return true;
        }
        // Against a boss the very first turn is passed straight back, so the boss acts first.
        if (getOpponent().isBoss && turnCount == 0)
        {
            finishTurn();
            turnCount++;
            return false;
        }
        if (isPlayer && turnCount == 0)
        {
            // Initiative is (agility + 3 x luck) x 1.15 against the enemy's agility plus luck.
            // Agility 10 and luck 5 give (10 + 15) x 1.15 = 28.75, which truncates to 28; that
            // beats an enemy with 12 + 8 = 20, and a tie also favors the player.
            int playerScore = (int)((gameStatus.getAgility() + gameStatus.getLuck() * 3) * 1.15f);//Compete agailist your opponent
            int opponentScore = gameStatus.currentEnemy.agility + gameStatus.currentEnemy.luck;
            if (playerScore >= opponentScore)
            {
                updateHistoryText(getString("you_start"), "lime");
                // When the player wins initiative, the opponent starts with a free block effect
                // that costs it no stamina.
                getOpponent().setBlockEffect();
                return true;
            }
            // When the player loses initiative, it spends its first turn blocking. block pays
            // stamina and rests, and its sleep call ends the turn so the enemy moves.
            turnCount++;
            updateHistoryText(string.Format(getString("opponent_start"), gameStatus.currentEnemy.enemyName), "orange");
            block();
            return false;

        }
        return true;
    }

    public void addTurn()
    {
        turnCount++;
    }
    /// <summary>
    /// Runs at the start of first turns
    /// </summary>
    public void startTurn()
    {
        Debug.Log("STARTING " + getNameString());
        if (!startFirst())
        {
            Debug.Log("!startFirst");
            return;
        }
        // Counts every turn that got past startFirst, including one that stops at the game-over
        // check just below.
        rampageCount++;
        if (isGameOver)
        {
            return;
        }
        // The parameter is not used; GameStatus is told this fighter's own side.
        bringToFront(isPlayer);
        turnCount++;
        // The block lasts only until this fighter's next turn, so it is cleared before effect
        // ticks deal damage.
        isBlocking = false;
        updateEffectList();

        showButtons();
        // A sleeping or stunned fighter does nothing for one second and then passes the turn. The
        // buttons shown just above are dimmed again by that wait.
        if (isAsleep || isStunned)
        {
            waitFor(1f, finishTurn);
            createTextBubble("Zzz");
            return;
        }
        // A charge started on an earlier turn fires at the start of this one, unless
        // interruptCharge cleared it in between.
        if (isCharging)
        {
            castChargedSpell();
        }
        // The player gets one hunger point per turn, and the action buttons are refreshed. The
        // opponent's controller rebuilds its action list instead.
        if (isPlayer)
        {
            gameStatus.updateHunger(1);
            gameStatus.refreshActionButtons();
        }
        else if (gameStatus.getOpponentController() != null)
        {
            gameStatus.getOpponentController().refreshActionList();
        }

        // Effect ticks or the charged spell above can end the game, so the turn is not opened in
        // that case.
        if (isGameOver)
        {
            return;
        }
        // Only now do isTurn and isMoving treat the fighter as active.
        currentState = State.thinking;
        turn = true;
        Debug.Log("name:" + getNameString() + " turn: " + turn);
    }

    private void interruptCharge()
    {
        // Dropping a charge clears the animation, the flag and the turn count, and removes the
        // charge effect that channeling created under that name.
        if (isCharging)
        {
            spriteTransform.GetComponent<Animator>().SetBool("isCharging", false);
            isCharging = false;
            turnsToCharge = 0;
            getEffect("charge").removeEffect();
        }
    }

    private void startCharging(Action action, int turnsToCharge, string spellName)
    {
        // Stores the action, flags the charge, logs it, and then ends the turn; the spell itself
        // fires on this fighter's next turn.
        floatText("Charging!", "aqua", 1.5f);
        chargingAction = action;
        this.turnsToCharge = turnsToCharge;
        isCharging = true;
        spriteTransform.GetComponent<Animator>().SetBool("isCharging", true);

        if (isPlayer)
        {
            updateHistoryText(string.Format(getString("you_charge"), chargingAction.getTitle()), "aqua");
        }
        else
        {
            updateHistoryText(string.Format(getString("opponent_charge"), gameStatus.currentEnemy.enemyName, chargingAction.getTitle()), "red");
        }
        // Charging uses up the current turn.
        finishTurn();
    }

    private void castChargedSpell()
    {
        // The flags are cleared before chargedCast, and cast receives charged = true, so the spell
        // fires instead of starting a new charge.
        turnsToCharge = 0;
        isCharging = false;
        spriteTransform.GetComponent<Animator>().SetBool("isCharging", false);

        // The charge effect is removed after the cast.
        chargedCast();
        playSound("charge", 1f, 0.9f);
        getEffect("charge").removeEffect();
    }



    /// <summary>
    /// masks the background
    /// </summary>
    public void bringToFront(bool boolIsPlayer)
    {
        // The parameter is not used; the fighter's own side is sent.
        gameStatus.bringToFront(isPlayer);
    }



    /// <summary>
    /// Called when player stops moving
    /// </summary>
    public void startAction()
    {
        // Moving state is what isMoving reports on the fighter's turn and what OnTriggerEnter2D
        // needs before it resolves a contact.
        currentState = State.moving;
    }

    public void backStab()
    {
        // The melee skills (backstab, pickpocket, bash, breakshield, pierce and the critter
        // attack) each fire their animation trigger and enter moving state. toss0 only plays the
        // knock-back animation.
        spriteTransform.GetComponent<Animator>().SetTrigger("backStab");
        startAction();
    }

    public void pickpocket()
    {
        spriteTransform.GetComponent<Animator>().SetTrigger("pickpocket");
        startAction();
    }

    public void bash()
    {
        spriteTransform.GetComponent<Animator>().SetTrigger("bash");
        startAction();
    }

    public void toss0()
    {
        spriteTransform.GetComponent<Animator>().SetTrigger("toss0");
    }
    //Boss Animtation 2 Events----
    public void boss2Pull()
    {
        // Being pulled cancels this fighter's own charge.
        interruptCharge();
        spriteTransform.GetComponent<Animator>().SetTrigger("boss2Pull");
        gameStatus.shakeCameraHorizontal();
    }
    public void boss2ThrowUp()
    {
        spriteTransform.GetComponent<Animator>().SetTrigger("boss2TossUp");
    }
    public void boss2ThrowDown()
    {
        spriteTransform.GetComponent<Animator>().SetTrigger("boss2TossDown");
    }

    public void boss2ThrowBack()
    {
        spriteTransform.GetComponent<Animator>().SetTrigger("boss2TossBack");
        gameStatus.shakeCameraHorizontal();
    }
    //----
    public void bossSmash()
    {
        // Boss animators use a Charging bool that is separate from the isCharging bool used in
        // startCharging.
        spriteTransform.GetComponent<Animator>().SetBool("Charging", false);
        spriteTransform.GetComponent<Animator>().SetTrigger("smash");
    }

    public void boss2heal()
    {
        spriteTransform.GetComponent<Animator>().SetBool("Charging", false);
        spriteTransform.GetComponent<Animator>().SetTrigger("Cast");
    }

    public void bossCastDarkMissile()
    {
        spriteTransform.GetComponent<Animator>().SetTrigger("shoot");
    }

    public void bossScream()
    {
        spriteTransform.GetComponent<Animator>().SetTrigger("scream");
    }

    public void bossCharge()
    {
        spriteTransform.GetComponent<Animator>().SetBool("Charging", true);
        initDust();
        playSound("charge_boss");
        gameStatus.shakeCameraVertical();
    }

    public void bossStartTransform()
    {
        spriteTransform.GetComponent<Animator>().SetTrigger("Transform");
    }
    //these aare the events called in the animtor
    public void bossTransform()
    {
        // Spawns the second form of boss 2 with the ID setBoss recognizes as bossID[2] x 10 + 1.
        gameStatus.createBoss(GameStatus.bossID[2] * 10 + 1);
    }

    public void finalBossTransform()
    {
        // Does the same for boss 4 and tells the opponent controller that the transform happened.
        gameStatus.createBoss(GameStatus.bossID[4] * 10 + 1);
        gameStatus.getOpponentController().setTransform();

    }

    public void goInvisible()
    {
        spriteTransform.GetComponent<Animator>().SetBool("invulnerable", true);
    }

    public bool goVisible()
    {
        Animator animator = spriteTransform.GetComponent<Animator>();
        // Returns whether the fighter was invulnerable before clearing the flag.
        bool wasInvulnerable = animator.GetBool("invulnerable");
        animator.SetBool("invulnerable", false);
        return wasInvulnerable;
    }
    public void bossShoot()
    {
        spriteTransform.GetComponent<Animator>().SetTrigger("shoot");
    }
    public void bossUlt()
    {
        spriteTransform.GetComponent<Animator>().SetTrigger("ultimate");
        spriteTransform.GetComponent<Animator>().SetBool("Charging", false);
    }

    public void breakshield()
    {
        spriteTransform.GetComponent<Animator>().SetTrigger("breakshield");
        startAction();
    }
    //---- called after hit and effect is applied
    public void pierce()
    {
        spriteTransform.GetComponent<Animator>().SetTrigger("pierce");
        startAction();
    }
    public void setPierceEffect()
    {
        // Called on the fighter being hit: the damage, chance and turns come from the attacker's
        // current action.
        createSplashEffect("backstabExplosionPrefab");
        Action action = getOpponent().getCurrentAction();
        // The immediate damage is followed by a chance roll for a bleed, stored as pierce.
        applyDamage((int)action.getDamage(), "red", "effect", action.isMagic);
        if (getChance(action.chance))
        {
            setEffect("pierce", action.getTurns());
        }

    }
    public void setBackStabEffect()
    {
        createSplashEffect("backstabExplosionPrefab");
        Action action = getOpponent().getCurrentAction();
        applyDamage((int)action.getDamage(), "red", "effect", action.isMagic);
        if (getChance(action.chance))
        {
            setEffect("pierce", action.getTurns());
        }
    }

    public void setBashEffect()
    {
        // Bash works like pierce, but the lingering effect is a stun and the camera shakes.
        Action action = getOpponent().getCurrentAction();
        applyDamage((int)action.getDamage(), "red", "effect", action.isMagic);
        if (getChance(action.chance))
        {
            setEffect("bash", action.getTurns());
        }
        gameStatus.shakeCameraVertical();
    }
    public void critterAttack()
    {
        spriteTransform.GetComponent<Animator>().SetTrigger("Hit_0");
        startAction();
    }
    public void boss2Shoot()
    {
        spriteTransform.GetComponent<Animator>().SetTrigger("shoot");
        spriteTransform.GetComponent<Animator>().SetBool("Charging", false);
    }
    public void boss3Attack()
    {
        spriteTransform.GetComponent<Animator>().SetTrigger("Hit_0");
        // Random.Range with integer bounds excludes the maximum, so hitType is 0 or 1.
        spriteTransform.GetComponent<Animator>().SetInteger("hitType", UnityEngine.Random.Range(0, 2));
    }
    public void bossCast()
    {
        Debug.Log("BOss cast");
        spriteTransform.GetComponent<Animator>().SetTrigger("Cast");
        spriteTransform.GetComponent<Animator>().SetBool("Charging", false);
    }

    //this is the general animation when the player attakcs
    public void attack()
    {
        Action action;
        float stamina;
        // The player always pays the basic attack cost. updateStamina returns false when stamina
        // is short, and the attack is then refused.
        if (isPlayer)
        {
            action = gameStatus.getAction("attack_normal");
            stamina = action.getStaminaCost();
            if (!gameStatus.updateStamina(-stamina))
            {
                // A berserk fighter that cannot pay rests instead, which ends its turn. Otherwise
                // only a bubble and a shake show the refusal.
                if (isBerserk)
                {
                    sleep();
                }
                else
                {
                    createTextBubble("Need stamina!");
                }
                gameStatus.shakeCameraHorizontal();
                return;
            }
        }
        else
        {
            // The opponent uses a staged action if setNextCast provided one, otherwise the basic
            // attack.
            if (nextActionToCast != null)
            {
                action = nextActionToCast;
            }
            else
            {
                action = gameStatus.getAction("attack_normal");
            }
            stamina = action.getStaminaCost();
            // Critters never pay stamina for attacks.
            if (!isCritter && !gameStatus.currentEnemy.updateStamina(-stamina))
            {
                if (isBerserk)
                {
                    sleep();
                }
                else
                {
                    createTextBubble("Need stamina!");
                }
                gameStatus.shakeCameraHorizontal();
                return;
            }
        }
        // The damage is fixed now, before the walk, and the player's buttons stay dimmed until the
        // attack resolves.
        if (isPlayer) { blockButtons(); nextDamage = gameStatus.getDamage(); } else { nextDamage = gameStatus.getOpponentDamage(); }
        move("forward");
        startAction();
        // The staged action is used only once.
        nextActionToCast = null;
    }

    public void setNextDamage(int dmg)
    {
        nextDamage = dmg;
    }

    public Action getCurrentAction()
    {
        return currentAction;
    }
	
    public void cast(float timeSeconds, string spellName, int actionID, bool charged)
    {
        // actionID -1 takes the staged action. Any other ID looks the action up by spellName;
        // chargedCast passes 1.
        if (actionID != -1)
        {
            currentAction = gameStatus.getAction(spellName);
        }
        else
        {
            currentAction = nextActionToCast;
        }

        // The missile prefab name is the spell name plus SpellPrefab, for example fireball becomes
        // fireballSpellPrefab.
        string gameObjectString = spellName + "SpellPrefab";
        Enemy enemy = gameStatus.currentEnemy;

        // Only uncharged casts pay; a charged spell was paid for when the charge began.
        if (!charged)
        {
            if (isPlayer)
            {
                float manaCost = currentAction.getManaCost();
                if (!gameStatus.checkForMana(manaCost))
                {
                    createTextBubble("Need Mana!");
                    gameStatus.shakeCameraHorizontal();
                    return;
                }
                // Mana and stamina are both checked before either is spent, so failing the stamina
                // check leaves mana untouched.
                float stamina = currentAction.getStaminaCost();
                if (!gameStatus.checkForStamina(stamina))
                {
                    createTextBubble("Need stamina!");
                    gameStatus.shakeCameraHorizontal();
                    return;
                }
                gameStatus.updateMana(-manaCost);
                gameStatus.updateStamina(-stamina);
                updateHistoryText(string.Format(getString("you_cast"), currentAction.getTitle()), "white");
            } //if its the enemy and not the player, next text happens
            else
            {
                // The enemy side checks and spends the same way but without a camera shake.
                float manaCost = currentAction.getManaCost();//get mana cost
                if (!enemy.checkForMana(manaCost))
                {
                    createTextBubble("Need Mana!");
                    return;
                }
                float stamina = currentAction.getStaminaCost();//get stamina cost
                if (!enemy.checkForStamina(stamina))
                {
                    createTextBubble("Need stamina!");
                    return;
                }
                //next is todo the updates, i.e using the miana or stamina up
                enemy.updateMana(-manaCost);
                enemy.updateStamina(-stamina);
                updateHistoryText(string.Format(getString("opponent_cast"), currentAction.getTitle(), enemy.enemyName), "white");
            }
        }
        else if (isPlayer)
        {
            // A charged player cast only logs the message.
            updateHistoryText(string.Format(getString("you_cast"), currentAction.getTitle()), "white");
        }
        else
        {
        }
        // Casting state makes OnTriggerEnter2D ignore contacts while the spell resolves.
        currentState = State.casting;
        // Only casts with a real action ID lock the action.
        if (actionID != -1)
        {
            gameStatus.lockAction(actionID);
        }
        float damage = currentAction.getDamage();
        bool isSelf = currentAction.isSelf;
        bool sticks = currentAction.sticks;

        // An action with a charging time does not fire now: it starts charging, which ends the
        // turn, and shows a channeling effect for that many turns.
        if (!charged && currentAction.chargingTime > 0)
        {
            Debug.Log("Finish!");
            startCharging(currentAction, currentAction.chargingTime, currentAction.getTitle());
            setEffect("channeling", currentAction.chargingTime);
            return;
        }
        //Extra things you can do
        switch (spellName) //This is for specific cases, indiviudal spells
        {
            // Heal restores the action's damage value plus intellect, for example 30 + 12 = 42.
            case "heal":
                int healAmount = 0; ;
                if (isPlayer)
                {
                    healAmount = (int)currentAction.getDamage() + gameStatus.getIntellect();
                    gameStatus.updateHealth(healAmount);
                }
                else
                {
                    healAmount = (int)currentAction.getDamage() + enemy.intellect;
                    enemy.updateHealth(healAmount);
                }
                playSound("heal");
                break;
            // Charge turns stamina into mana: the stamina cost is scaled up by intellect percent,
            // so a cost of 20 with intellect 25 grants 20 x 1.25 = 25 mana.
            case "charge":
                int chargeStaminaAmount = 0;
                float playerCurrentStamina = 0;
                int casterIntellect = 0;
                if (isPlayer)
                {
                    casterIntellect = gameStatus.getIntellect();
                    playerCurrentStamina = gameStatus.currentStamina;
                    gameStatus.refreshActionButtonsCharge();
                    chargeStaminaAmount = (int)(currentAction.getStaminaCost() * (1f + (casterIntellect / 100f)));
                    gameStatus.updateMana(chargeStaminaAmount);
                }
                else
                {
                    casterIntellect = enemy.intellect;
                    playerCurrentStamina = enemy.currentSP;
                    chargeStaminaAmount = (int)(currentAction.getStaminaCost() * (1f + (casterIntellect / 100f)));
                    enemy.updateMana(chargeStaminaAmount);
                    gameStatus.getOpponentController().rechargeActionList();
                }
                break;
            // Rogue does the reverse: the mana cost is scaled by agility / 110 into stamina, so a
            // cost of 22 with agility 55 grants 33.
            case "rogue":
                int rogueManaAmount = 0;
                float playerCurrentMana = 0;
                int casterAgility = 0;
                if (isPlayer)
                {
                    casterAgility = gameStatus.getAgility();
                    playerCurrentMana = gameStatus.currentMana;
                    rogueManaAmount = (int)(currentAction.getManaCost() * (1f + (casterAgility / 110f)));
                    gameStatus.updateStamina(rogueManaAmount);
                }
                else
                {
                    casterAgility = enemy.agility;
                    playerCurrentMana = enemy.currentMP;
                    rogueManaAmount = (int)(currentAction.getManaCost() * (1f + (casterAgility / 110f)));
                    enemy.updateStamina(rogueManaAmount);
                }
                break;
            case "haste":
                playSound("charge");
                isHaste = true;
                break;
            // Mana steal takes damage + intellect, capped at the target's current mana. 10 + 15 =
            // 25 against 18 mana takes 18.
            case "manasteal":
                playSound("woosh");
                int playerIntellect = 0;
                int enemyIntellect = 0;
                int manaStealAmount = 0;
                int opponentMana = 0;
                if (isPlayer)
                {
                    playerIntellect = gameStatus.getIntellect();
                    manaStealAmount = (int)currentAction.getDamage() + playerIntellect;
                    opponentMana = (int)enemy.currentMP;
                    if (opponentMana < manaStealAmount)
                    {
                        manaStealAmount = opponentMana;
                    }
                    enemy.updateMana(-manaStealAmount);
                    gameStatus.updateMana(manaStealAmount);
                }
                else
                {
                    enemyIntellect = enemy.intellect;
                    manaStealAmount = (int)currentAction.getDamage() + enemyIntellect;
                    opponentMana = (int)gameStatus.currentMana;
                    if (opponentMana < manaStealAmount)
                    {
                        manaStealAmount = opponentMana;
                    }
                    gameStatus.updateMana(-manaStealAmount);
                    enemy.updateMana(manaStealAmount);
                }
                // The target also takes half the stolen amount as magic damage (9 in the example,
                // by integer division) and gets the manasteal effect.
                getOpponent().applyDamage(manaStealAmount / 2, "white", "magic", 1);
                getOpponent().setEffect(spellName, currentAction.getTurns());
                break;
        }



        // A spell without a pooled missile prefab throws ArgumentException, which is swallowed so
        // the cast continues.
        try
        {
            GameObject magicMissileGameObject = ObjectPooler.instantiate(gameObjectString);
            if (magicMissileGameObject != null)
            {
                Transform magicMissileTransform = magicMissileGameObject.transform;
                Missile missile = magicMissileTransform.GetComponent<Missile>();
                // Sticky missiles follow the caster's sprite.
                if (sticks)
                {
                    magicMissileTransform.GetComponent<Missile>().stickTo(spriteTransform);
                }
                missile.castMissile(gameStatus, getTarget(), spellName, damage, forward, currentAction.getTurns(), currentAction.isMagic);
                missile.setChance(currentAction.getChance());
                // The missile starts at the sprite and is activated only after it has been
                // configured.
                magicMissileTransform.position = playerTransform.GetChild(0).position;
                magicMissileGameObject.SetActive(true);
            }
            playSound("cast_missile_0");
        }
        catch (ArgumentException)
        {
        }
        finally
        {
            // The dust puff and its sound play whether or not a missile was spawned.
            GameObject missileDust = ObjectPooler.instantiate("dustmissile");
            if (missileDust != null)
            {
                Transform missileDustTransform = missileDust.transform;
                rePosition(missileDustTransform, playerTransform, false);
                missileDust.SetActive(true);
            }
            playSound("dust", 0.05f);
        }

		// Melee-style spells play their own animation and move. For the opponent the controller's
		// isWait flag is set.
		switch (spellName)
		{
            case "backstab":
                backStab();
                if (!isPlayer)
                {
                    gameStatus.getOpponentController().isWait = true;
                }
                break;
            case "pickpocket":
                pickpocket();
                if (!isPlayer)
                {
                    gameStatus.getOpponentController().isWait = true;
                }
                break;
            case "bash":
                bash();
                if (!isPlayer)
                {
                    gameStatus.getOpponentController().isWait = true;
                }
                break;
            case "breakshield":
                breakshield();
                if (!isPlayer)
                {
                    gameStatus.getOpponentController().isWait = true;
                }
                break;
            case "pierce":
                pierce();
                if (!isPlayer)
                {
                    gameStatus.getOpponentController().isWait = true;
                }
                break;
            default:
	            // Other spells animate only for non-bosses. Self spells apply their effect at once
	            // and shout; others cast at the opponent with a catch phrase.
	            if (!isBoss)
	            {
	                if (isSelf)
	                {
	                    setEffect(spellName, currentAction.getTurns());
	                    playerTransform.GetChild(0).GetComponent<Animator>().SetTrigger("shout");
	                    currentState = State.castingSelf;
	                    createTextBubble(getSelfString());
	                }
	                else
	                {
	                    playerTransform.GetChild(0).GetComponent<Animator>().SetTrigger("Cast");
	                    currentState = State.casting;
	                    createTextBubble(getCatchString());
	                }
	            }
	            break;
		}
        // Every path that reaches here ends in castFor. It leaves the state at casting with the
        // wait timer running, after which wait calls checkIfTurnIsOver.
        castFor(timeSeconds);
    }

    /// <summary>
    /// Applies hunger effects.
    /// </summary>
    /// <param name="sound">Should sound (eating noises) be played?</param>
    public void checkForHunger(bool sound)
    {
        // The zero-damage option turns hunger off entirely.
        if (Option.zeroDamage)
        {
            return;
        }

        int hungerPoints = gameStatus.getHunger();
        // Clears the previous level and hunger effects first, so levels replace each other instead
        // of stacking.
        removeHunger();
        // Thresholds: above 184 points is level 3, above 149 level 2, above 109 level 1. The
        // logged figure is 100 minus the percent of 220, so 160 points show 100 - 72 = 28.
        if (hungerPoints > 184)
        {
            setEffect("hunger", 3);
            hungerLevel = 3;
            updateHistoryText(string.Format(getString("hunger_2"), 100 - (int)(getHungerPercent() * 100)), "red");
            if (sound) playSound("hunger", 0.08f);
        }
        else if (hungerPoints > 149)
        { //if hungry, 
            setEffect("hunger", 2);
            hungerLevel = 2;
            updateHistoryText(string.Format(getString("hunger_1"), 100 - (int)(getHungerPercent() * 100)), "orange"); //tells you that you are hungry
            if (sound) playSound("hunger", 0.06f);//different sounds for diff, let you know how hungry you are and how much damage
        }
        else if (hungerPoints > 109)
        {
            hungerLevel = 1;
            updateHistoryText(string.Format(getString("hunger_0"), 100 - (int)(getHungerPercent() * 100)), "white");
            setEffect("hunger", 1);
        }
        else
        {
            hungerLevel = 0;
        }
        // At 220 points or more the fighter dies of hunger, after the level 3 effect has already
        // been added.
        if (hungerPoints > 219)
        {
            gameStatus.reasonOfDeath("hunger");
            kill();
        }

    }

    public float getHungerPercent()
    {
        // 220 hunger points count as 100 percent.
        return gameStatus.getHunger() / 220.0f;
    }

    public string getHungerColor()
    {
        switch (hungerLevel)
        {
            case 1:
                return "white";
            case 2:
                return "orange";
            case 3:
                return "red";
            default:
                return "lime";
        }
    }

    private void chargedCast()
    {
        // Re-enters cast with the stored action's name and cast time, ID 1 and charged = true.
        cast(chargingAction.getCastTime(), chargingAction.getName(), 1, true);
    }

    /// <summary>
    /// Finds a string to call out to another player ("You there!", "Hey!", "Boy!"...).
    /// </summary>
    /// <returns></returns>
    private string getCatchString()
    {
        // Both phrase lookups ask the translator for a gladiator string by key.
        return gameStatus.translator.getGladiatorString("gladiator_cast");
    }

    /// <summary>
    /// Finds a string to call to oneself ("What!", "Get up!"...)
    /// </summary>
    /// <returns></returns>
    private string getSelfString()
    {
        return gameStatus.translator.getGladiatorString("gladiator_self");
    }

    /// <summary>
    /// Calles by the opponent when the player has recieved the shout.
    /// </summary>
    public void receiveShout()
    {
        // The strengths are compared from the receiver's side. currentStrength is this fighter's,
        // and opponentStrength is the shouter's.
        int currentStrength = 0;
        int opponentStrength = 0;
        if (isPlayer)
        {
            currentStrength = gameStatus.getStrength();
            opponentStrength = gameStatus.currentEnemy.strength;
        }
        else
        {
            opponentStrength = gameStatus.getStrength();
            currentStrength = gameStatus.currentEnemy.strength;
        }
        // Damage is 1.5 times the strength gap in the shouter's favor, floored at 0. Shouter 30
        // against receiver 20 gives 15.
        int damage = (int)((opponentStrength - currentStrength) * 1.5f);
        if (damage < 0)
        {
            damage = 0;
        }
        // Willpower is 20 plus the receiver's strength plus the damage. In the example 20 + 20 +
        // 15 = 55, so a roll under 55 knocks the receiver back.
        int willpower = 10 + (10 + currentStrength) + damage;
        if (damage > 0)
        {
            // On a successful roll that is not resisted, the receiver is tossed, loses its charge
            // and block, and hands stamina to the shouter. The shout damage applies either way.
            if (UnityEngine.Random.Range(0, 100) < willpower && !resistSpell())
            {
                toss0();
                interrupt();
                gameStatus.shakeCameraVertical();
                createTextBubble("!");
                GiveStaminaToOpponent(damage);
            }
            applyDamage(damage, "white", "shout", 1);
        }
        else if (damage == 0)
        {
            // With no strength gap, a lost roll only shows a failed-shout line, and no damage is
            // dealt.
            if (UnityEngine.Random.Range(0, 100) < willpower)
            {
                if (!resistSpell())
                {
                    toss0();
                    interrupt();
                    gameStatus.shakeCameraVertical();
                    createTextBubble("!");
                }
            }
            else
            {
                createTextBubble(findFailedShout());
            }
        }
        else
        {
            applyDamage(damage, "white", "shout", 1);
        }
    }

    private void GiveStaminaToOpponent(int gap)
    {
        // Reads this fighter's stamina, which is what it gives away.
        float playerStamina = 0f;
        if (isPlayer)
        {
            playerStamina = gameStatus.currentStamina;
        }
        else
        {
            playerStamina = gameStatus.currentEnemy.currentSP;
        }
        // The transfer is capped at 10 and at the stamina on hand. A gap of 15 with 6 stamina
        // moves 6.
        if (gap >= 10)
        {
            gap = 10;
        }
        if (playerStamina < gap)
        {
            gap = (int)playerStamina;
        }
        // Stamina moves from this fighter to the other side.
        if (isPlayer)
        {
            gameStatus.currentEnemy.updateStamina(gap);
            gameStatus.updateStamina(-gap);
        }
        else
        {
            gameStatus.currentEnemy.updateStamina(-gap);
            gameStatus.updateStamina(gap);
        }
    }

    /// <summary>
    /// When the effect is applied
    /// </summary>
    public void interrupt()
    {
        // An interruption cancels any charge and block.
        interruptCharge();
        stopBlocking();
        // Bosses also drop their charging animation, and the opponent controller is told.
        if (isBoss)
        {
            playerTransform.GetChild(0).GetComponent<Animator>().SetBool("Charging", false);
            gameStatus.getOpponentController().interrupt();
        }
    }

    /// <summary>
    /// Cast a shout
    /// </summary>
    public void shout()
    {
        // Shout has a fixed stamina cost. The player checks before paying; the enemy pays through
        // updateStamina, which fails when stamina is short.
        Action action = gameStatus.getAction("shout");
        float stamina = action.getStaminaCost();
        if (isPlayer)
        {
            if (!gameStatus.checkForStamina(stamina))
            {
                createTextBubble("Need stamina!");
                gameStatus.shakeCameraHorizontal();
                return;
            }
            updateHistoryText(string.Format(getString("you_shout")), "white");

            gameStatus.updateStamina(-stamina);
        }
        else
        {
            // A failed enemy payment shows the same refusal as the player's.
            if (!gameStatus.currentEnemy.updateStamina(-stamina))
            {
                createTextBubble("Need stamina!");
                gameStatus.shakeCameraHorizontal();
                return;
            }
            updateHistoryText(string.Format(getString("opponent_shout"), gameStatus.currentEnemy.enemyName), "white");
        }
        playSound("shout");

        // Locks action 2 for the player's buttons, whichever side shouted.
        gameStatus.lockAction(2);
        // The shout's effect is deferred: wait delivers it to the opponent after the 0.5 second
        // wait below.
        isShouting = true;
        createTextBubble(findShout());
        playerTransform.FindChild("Sprite").GetComponent<Animator>().SetTrigger("shout");
        initSplash();
        blockButtons();
        // The animation, splash and wait all start before the opponent reacts.
        waitFor(0.5f);
    }

    public void bossShout()
    {
        playerTransform.GetChild(0).GetComponent<Animator>().SetTrigger("bossShout");
        initSplash();
    }


    public void addGold()
    {
        if (!isPlayer)
        {
            return;
        }
    }

    /// <summary>
    /// Adopt a defensive position
    /// </summary>
    public void block()
    {
        // Blocking pays its stamina cost, raises the block effect, and then rests half a unit,
        // which ends the turn.
        Action action = gameStatus.getAction("block");
        float stamina = action.getStaminaCost();
        if (isPlayer)
        {

            if (!gameStatus.updateStamina(-stamina))
            {
                createTextBubble("Need stamina!");
                gameStatus.shakeCameraHorizontal();
                return;
            }
            updateHistoryText(string.Format(getString("you_adopt_defense")), "white");
        }
        else
        {
            if (!gameStatus.currentEnemy.updateStamina(-stamina))
            {
                createTextBubble("Need stamina!");
                gameStatus.shakeCameraHorizontal();
                return;
            }
            updateHistoryText(string.Format(getString("opponent_adopt_defense"), gameStatus.currentEnemy.enemyName), "white");
        }
        // The rest ends the turn, so the block protects through the opponent's turn until
        // startTurn clears it.
        setBlockEffect();
        sleep(0.5f);
    }

    private void setBlockEffect()
    {
        // Used directly by startFirst to give a free block, without a stamina cost or a turn
        // change.
        playerTransform.GetChild(0).GetComponent<Animator>().SetTrigger("shout");
        setEffect("block", 1);
        isBlocking = true;
    }

    /// <summary>
    /// Rest for a round
    /// </summary>
    public void sleep()
    {
        // The one-unit rest ends the turn first, so the opponent's turn has already started when
        // the sleep_self effect is added.
        sleep(1f);
        // sleep_self with 0 turns skips the resist roll that the sleep effect gets.
        setEffect("sleep_self", 0);
    }

    public void sleep(float r)
    {

        // A berserk fighter rests twice as much, so 1 becomes 2, before GameStatus or the enemy
        // applies it.
        if (isPlayer)
        {
            if (isBerserk)
            {
                r = r * 2f;
            }
            gameStatus.sleep(r);
            updateHistoryText(string.Format(getString("you_rest")), "lime");
        }
        else
        {
            if (isBerserk)
            {
                r = r * 2f;
            }
            gameStatus.currentEnemy.sleep(r);
            updateHistoryText(string.Format(getString("opponent_rest"), gameStatus.currentEnemy.enemyName), "white");
        }
        playSound("snore");

        playerTransform.GetChild(0).GetComponent<Animator>().SetTrigger("shout");
        finishTurn();
    }





    /// <summary>
    /// hides the buttons, sets this state to finished and calls for the startTurn method of the opponent
    /// </summary>
    public void finishTurn()
    {
        // The state is parked at waiting so the choice panel stays hidden until this fighter's
        // next startTurn.
        hideButtons();
        currentState = State.finished;
        currentState = State.waiting;//so the pannel wont show up
        turn = false;
        // The opponent's startTurn runs inside this call, so its whole turn-start logic finishes
        // before the next line.
        opponentPlayer.startTurn();

        // isWaiting is cleared only after the opponent has started, which cancels any wait timer
        // still running on this fighter.
        isWaiting = false;
    }

    /// <summary>
    /// move to a New Position
    /// </summary>
    /// <param name="str"> a string that tells tells the character where to go </param>
    public void move(string str)
    {
        if (isGameOver)
        {
            return;
        }
        Debug.Log("Moving " + str);
        // Forward walks in the forward sign with dust and the walk animation.
        if (str == "forward")
        {
            movement = Moving.Forward;
            direction = forward;
            initDust();
            spriteTransform.GetComponent<Animator>().SetBool("Walk", true);
        }
        else if (str == "back")
        {
            // The collider is off while walking back, so passing the opponent cannot start another
            // hit. stop turns it back on.
            GetComponent<Transform>().GetComponent<BoxCollider2D>().enabled = false;
            movement = Moving.Back;
            direction = -forward;
            spriteTransform.GetComponent<Animator>().SetBool("Walk", true);
        }
        else if (str == "evade")
        {
            // Evade moves away from the opponent without the walk animation.
            movement = Moving.Evade;
            direction = -forward;
        }
        currentState = State.moving;
        // The sprite snaps to the root so that any offset left over from an animation does not
        // carry into the walk.
        spriteTransform.position = playerTransform.position;
    }

    public bool isMoving()
    {
        // Any walk mode counts as moving, and so does moving or castingSelf state during the
        // fighter's own turn.
        if (movement == Moving.Forward || movement == Moving.Back || movement == Moving.Evade)
        {
            return true;
        }
        else if (turn)
        {
            if (currentState == State.moving || currentState == State.castingSelf)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Stops the players movement
    /// </summary>
    public void stop()
    {
        if (!isBattleScene)
        {
            return;
        }
        // Outside battle stop does nothing, since that scene has no walk or collider handling.
        spriteTransform.GetComponent<Animator>().SetBool("Walk", false);
        GetComponent<Transform>().GetComponent<BoxCollider2D>().enabled = true;
        movement = Moving.Stop;
        direction = forward;
    }
    /// <summary>
    /// <returns> returns True if it is this player's turn</returns>
    /// </summary>
    public bool isTurn()
    {
        if (isGameOver)
        {
            return false;
        }
        // Only a live turn in thinking state lets the fighter choose an action.
        if (turn && currentState == State.thinking)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Player moving graph - happening when a player is moving on the game screen
    /// </summary>
    /// <param name="deltaTime">it is the displacement</param>
    private void moving(float deltaTime)
    {
        // Runs each frame while no wait is active.
        switch (movement)
        {
            case Moving.Forward:
                // Each frame moves speed x deltaTime in the current direction, for example 2 x
                // 0.016 = 0.032 units.
                playerTransform.Translate(Vector2.right * deltaTime * speed * direction, Space.World);

                // Multiplying both sides by forward makes this test mean past the limit on either
                // side of the arena.
                if (transform.position.x * forward > hitPositionX * forward)//the arbitray number above
                {
                    // A boss stops at the limit and plays its hit animation. Anyone else still
                    // walking forward there turns back.
                    if (isBoss)
                    {
                        stop();
                        Debug.Log("Stop - Hit");
                        //Boss moves
                        spriteTransform.GetComponent<Animator>().SetTrigger("Hit_0");
                    }
                    else
                    {
                        move("back");//when you reach the limit, comes back
                    }
                    Debug.Log(playerString + " has reached the limit...");
                }
                break;

            case Moving.Back:
                playerTransform.Translate(Vector2.right * deltaTime * speed * direction, Space.World);
                // Crossing the home x means the fighter is back. It snaps exactly home, stops, and
                // decides the turn.
                if (forward * playerTransform.position.x < forward * initialPosition.x)//if you reached back home
                {
                    playerTransform.position = initialPosition;
                    stop();
                    checkIfTurnIsOver();
                }
                break;

            case Moving.Evade:
                // Each frame shifts 0.03 units away and then pulls 5 percent of the way home. This
                // mode does not end by itself; stop or move replaces it.
                transform.position = Vector3.Lerp(new Vector3(transform.position.x + .03f * direction, transform.position.y, transform.position.z), initialPosition, 0.05f);
                break;

            case Moving.Stop:
                break;
        }
    }

    public int getDirection()
    {
        return direction;
    }
    /// <summary>
    /// checks if the turn is over
    /// </summary>
    public void checkIfTurnIsOver()
    {
        if (isGameOver)
        {
            return;
        }
        // A blocking fighter ends its turn when an action resolves.
        if (isBlocking)
        {
            finishTurn();
            return;
        }
        // Otherwise the fighter returns to thinking with its buttons shown, and turn still true.
        showButtons();
        currentState = State.thinking;
    }
    /// <summary>
    /// attacks the other player
    /// </summary>
    public void hitPlayer()
    {
        // The stored damage lands as a physical hit (isMagic 0). Mana burn, rogue damage and
        // weapon enchantments follow as separate damage calls.
        opponentPlayer.applyDamage((int)nextDamage, "white", "hit", 0);
        applyManaBurn();
        applyRogueEffect();
        applyEnchantmentWeapon();
        nextDamage = 0;
    }

    public void critPlayer()
    {
        playSound("hit_sword", 1f);
        applyManaBurn();
        // A critical doubles the stored damage, so 17 becomes 34, and uses the critical damage
        // type.
        opponentPlayer.applyDamage((int)(nextDamage * 2f), "red", "critical", 0);
        applyEnchantmentWeapon();
        applyRogueEffect();
        nextDamage = 0;
    }

    private void applyManaBurn()
    {
        // Does nothing without mana burn or when a resist roll on this fighter succeeds.
        if (!isManaBurn || resistSpell())
        {
            return;
        }
        float currentMana = 0;
        float manaBurn = 0;
        // Burns mana equal to the attacker's level, capped at the target's mana, and deals the
        // same amount as magic damage. Level 12 against 5 mana burns 5 and deals 5.
        if (isPlayer)
        {
            currentMana = gameStatus.currentEnemy.currentMP;
            manaBurn = gameStatus.getLevel();
            if (manaBurn > currentMana)
            {
                manaBurn = currentMana;
            }
            gameStatus.currentEnemy.updateMana(-manaBurn);
        }
        else
        {
            currentMana = gameStatus.currentMana;
            manaBurn = gameStatus.currentEnemy.level;
            if (manaBurn > currentMana)
            {
                manaBurn = currentMana;
            }
            gameStatus.updateMana(-manaBurn);
        }
        // The burned amount is dealt as a separate magic damage call on the opponent.
        opponentPlayer.applyDamage((int)manaBurn, "aqua", "effect", 1);
    }

    private void applyRogueEffect()
    {
        if (!isRogue)
        {
            return;
        }
        int agility = 0;
        if (isPlayer)
        {
            agility = gameStatus.getAgility();
        }
        else
        {
            agility = gameStatus.currentEnemy.agility;
        }
        // Rogue damage equals the attacker's agility and uses isMagic 2, which skips both armor
        // types.
        getOpponent().applyDamage(agility, "red", "hit", 2);
    }

    /// <summary>
    /// MISS animation
    /// </summary>
    public void miss()
    {
        // MISS is shown over the opponent.
        opponentPlayer.floatText("MISS", "white", 0f);
    }

    public void evade()
    {
        playerTransform.GetChild(0).GetComponent<Animator>().SetTrigger("evade1");
    }

    public bool isCritical()
    {
        int chance = 0;
        // Rogues add the damage value of action 29 to the crit chance.
        int crit = (int)(isRogue ? gameStatus.getActionByID(29).getDamage() : 0);
        if (isPlayer)
        {
            chance += (gameStatus.chanceToCrit + crit);
        }
        else
        {
            chance += (gameStatus.currentEnemy.chanceToCrit + crit);
        }
        // Rolls 0 to 99, and any roll up to the chance crits, so a chance of 10 succeeds on 11 of
        // 100 rolls.
        if (UnityEngine.Random.Range(0, 100) > chance)
        {
            return false;
        }
        return true;
    }

    public bool isBleed()
    {
        int chance = 0;
        if (isPlayer)
        {
            chance = gameStatus.chanceToBleed;
        }
        else
        {
            chance = gameStatus.currentEnemy.chanceToBleed;
        }
        // Same roll rule as isCritical. A success also plays a crowd cheer.
        if (UnityEngine.Random.Range(0, 100) > chance)
        {
            return false;
        }
        // The bubbles are chosen by the negation of this fighter's side.
        crowdCheer(!isPlayer);
        return true;
    }

    public bool isStun()
    {
        // A fighter that is already stunned cannot cause a new stun.
        if (isStunned)
        {
            return false;
        }
        int chance = 0;
        if (isPlayer)
        {
            chance = gameStatus.chanceToStun;
        }
        else
        {
            chance = gameStatus.currentEnemy.chanceToStun;
        }
        if (UnityEngine.Random.Range(0, 100) > chance)
        {
            return false;
        }
        crowdCheer(!isPlayer);
        return true;
    }

    public void bounce(string name)
    {
        // Plays the bounce reaction on this fighter. The message is green for the player and red
        // for the opponent.
        playSound("cast_missile_0");
        crowdCheer(isPlayer);
        floatText("Bounce", "white", 1.2f);
        spriteTransform.GetComponent<Animator>().SetTrigger("onHit");

        if (isPlayer)
        {
            updateHistoryText(getString("missile_bounce"), "lime");
        }
        else
        {
            updateHistoryText(getString("missile_bounce"), "red");
        }

    }

    public bool isBounce()
    {
        int chance = 0;
        if (isPlayer)
        {
            chance = gameStatus.chanceToBounce;
        }
        else
        {
            chance = gameStatus.currentEnemy.chanceToBounce;
        }
        // Unlike the other rolls this one uses strictly less than, so a chance of 15 succeeds on
        // exactly 15 of 100 rolls.
        return UnityEngine.Random.Range(0, 100) < chance;
    }

    public bool isMiss()
    {
        int chance = 0;
        if (isPlayer)
        {
            chance = gameStatus.chanceToMiss; //read hunger to see if the player or enemy is miss
            //the more hungry, the eay it is to miss
            switch (hungerLevel)
            {
                // Hunger makes the player miss more: +8, +14 or +20 for levels 1 to 3. Base 5 at
                // level 2 gives 19, which is rolls 0 to 19, so 20 percent.
                case 1:
                    chance += 8;
                    break;
                case 2:
                    chance += 14;
                    break;
                case 3:
                    chance += 20;
                    break;
            }
        }
        else
        {
            chance = gameStatus.currentEnemy.chanceToMiss;
        }
        // Same roll rule as the other chances: any roll up to the chance succeeds.
        if (UnityEngine.Random.Range(0, 100) > chance)
        {
            return false;
        }
        playSound("miss");
        if (isPlayer)
        {
            updateHistoryText(getString("you_miss"), "red");
        }
        else
        {
            updateHistoryText(string.Format(getString("opponent_miss"), gameStatus.currentEnemy.enemyName), "lime");

        }
        return true;
    }

    public bool isEvade()
    {
        // A sleeping or stunned fighter never evades.
        if (isAsleep || isStunned)
        {
            return false;
        }
        int chance = 0;
        // Rogues get the damage value of action 29 as an evade bonus.
        int roguePassiveBuff = (int)(isRogue ? gameStatus.getActionByID(29).getDamage() : 0);
        if (isPlayer)
        {
            chance = gameStatus.chanceToEvade + roguePassiveBuff;
        }
        else
        {
            chance = gameStatus.currentEnemy.chanceToEvade + roguePassiveBuff;
        }
        // Evade is capped at 65, which with the inclusive roll is 66 of 100 rolls.
        if (chance >= 65)
        {
            chance = 65;
        }
        if (UnityEngine.Random.Range(0, 100) > chance)
        {
            return false;
        }

        floatText("EVADE", "red", 0f);
        playSound("miss");
        crowdCheer(isPlayer);
        if (isPlayer)
        {
            updateHistoryText(getString("you_evade"), "lime");
        }
        else
        {
            updateHistoryText(string.Format(getString("opponent_evade"), gameStatus.currentEnemy.enemyName), "red");
        }
        evade();
        return true;
    }

    private bool getChance(int percent)
    {
        // Any roll up to the percent succeeds, so getChance(p) succeeds on p+1 of 100 rolls: 0
        // still succeeds 1 percent of the time, and 99 or more always does.
        if (UnityEngine.Random.Range(0, 100) > percent)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// when you hit the other player
    /// </summary>
    /// <param name="col">in this case, the collider is the other player</param>
    private void OnTriggerEnter2D(Collider2D col)
    {
        // Contacts during casts are ignored, so a spell animation cannot start a melee hit.
        if (currentState == State.casting || currentState == State.castingSelf)
        {
            return;
        }
        if (isGameOver)
        {
            return;
        }
        // Only a walking attacker touching an object tagged with the opponent's side name resolves
        // a hit.
        if (currentState == State.moving && col.tag == opponentString)
        {

            stop();
            // Critters skip miss, evade and crit and just play their hit animation.
            if (isCritter)
            {
                spriteTransform.GetComponent<Animator>().SetTrigger("Hit_0");
                return;
            }
            // The order is the attacker's miss roll, then the defender's evade, then the
            // attacker's crit roll.
            if (!isMiss())
            {
                if (!opponentPlayer.isEvade())
                {
                    if (isCritical())
                    {
                        spriteTransform.GetComponent<Animator>().SetTrigger("Hit_1");
                        if (isPlayer)
                        {
                            updateHistoryText(getString("you_crit"), "lime");
                        }
                        else
                        {
                            updateHistoryText(string.Format(getString("opponent_crit"), gameStatus.currentEnemy.enemyName), "red");
                        }
                    }
                    else
                    {
                        spriteTransform.GetComponent<Animator>().SetTrigger("Hit_0");
                    }
                    // Jump parks the fighter at the contact point. The hit animation takes over
                    // from there.
                    movement = Moving.Jump;
                }
                else
                {
                    // On an evade the attacker walks straight back with no damage.
                    move("back");
                }
            }
            else
            {
                spriteTransform.GetComponent<Animator>().SetTrigger("miss");
                movement = Moving.Jump;
            }
        }


    }


    /// <summary>
    /// converts the string passed, which is used to create a new color data structure just find it at runtime
    /// </summary>
    /// <returns>Returns the color</returns>
    private Color getColor(string colorString)
    {
        Color newColor;
        newColor = new Color();

        switch (colorString)
        {
            case "red":
                newColor.r = 1f;
                newColor.g = 0f;
                newColor.b = 0f;
                newColor.a = 1f;
                break;
            case "blue":
                newColor.r = 0f;
                newColor.g = 0f;
                newColor.b = 1f;
                newColor.a = 1f;
                break;
            case "green":
                newColor.r = 0f;
                newColor.g = 1f;
                newColor.b = 0f;
                newColor.a = 1f;
                break;
            case "white":
                newColor.r = 1f;
                newColor.g = 1f;
                newColor.b = 1f;
                newColor.a = 1f;
                break;
            case "orange":
                newColor.r = 1f;
                newColor.g = 0.5f;
                newColor.b = 0.016f;
                newColor.a = 1f;
                break;
        }
        return newColor;
    }
    /// <summary>
    /// tell the text to flow and sets it parent to be the Game object.
    /// reason for this method: this is cool
    /// </summary>
    /// <param name="text">text to be shown</param>
    /// <param name="color">the text color</param>
    public void floatText(string text, string color, float textSize)
    {
        // The font size is 40 times the scale, so 1.5 gives 60.
        int size = (int)(CBTsize * textSize);
        string newlines = string.Empty;
        // Every active slot before the free one adds two newlines, pushing the new text below the
        // ones showing. With all five slots active the text is dropped.
        for (int i = 0; i < CBTprefab.Length; i++)
        {
            if (CBTprefab[i].activeSelf)
            {
                newlines += "\n\n";
            }
            else
            {
                UnityEngine.UI.Text combatText = CBTprefab[i].GetComponent<UnityEngine.UI.Text>();
                combatText.fontSize = size;
                // The color name goes into a rich-text color tag, so it has to be a name the text
                // renderer accepts.
                combatText.text = string.Format("{2}\n<color={0}>{1}</color>", color, text, newlines);
                CBTprefab[i].SetActive(true);
                break;
            }
        }
    }

    public void createTextBubble(string str)
    {
        // There is one bubble per fighter, so a new text replaces the current one.
        textBubblePrefab.SetActive(true);
        Transform textBubbleImageT = textBubblePrefab.GetComponent<Transform>().GetChild(0).GetChild(0);
        textBubbleImageT.GetComponent<UnityEngine.UI.Text>().text = str;
        // Each call queues its own hide after one second, so an earlier queued hide can close a
        // newer bubble early.
        GameStatus.objectsInQueueList.Add(new QueueObject(1f, hideTextBubble));
        GameStatus.playBubbleSound();
    }
    public void hideTextBubble()
    {
        textBubblePrefab.SetActive(false);
    }
    /// <summary>
    /// A moving dust that goes right beind the character
    /// </summary>
    public void initDust()//---
    {
        GameObject dust = DUSTprefab;
        playSound("dust", 0.1f);
        dust.transform.position = transform.position;
        if (forward == -1)
        {
            // The right side's dust faces the other way, the same on every use.
            dust.transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        // Toggling an active dust object off and on restarts its animation at the new spot.
        if (DUSTprefab.activeSelf)
        {
            //relocating
            DUSTprefab.SetActive(false);
            DUSTprefab.SetActive(true);
        }
        else
        {

            DUSTprefab.SetActive(true);
        }
    }

    public void initDust(Transform positionTransform)
    {
        GameObject dust = DUSTprefab;
        playSound("dust", 0.1f);
        // Same as initDust, but placed at the given transform.
        dust.transform.position = positionTransform.position;
        if (forward == -1)
        {
            dust.transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        if (DUSTprefab.activeSelf)
        {
            //relocating
            DUSTprefab.SetActive(false);
            DUSTprefab.SetActive(true);
        }
        else
        {

            DUSTprefab.SetActive(true);
        }
    }

    private void initSplash()
    {
        // The shout splash comes from the pool and appears at the fighter's root.
        GameObject dust = ObjectPooler.instantiate("shoutPrefab");
        if (dust != null)
        {
            rePosition(dust.transform, playerTransform, false);
            dust.SetActive(true);
        }
    }
    private void updateHistoryText(string str, string color)
    {
        // All history lines go through GameStatus.
        gameStatus.updateHistoryText(str, color);
    }

    public bool applyDamage(int damage, string color, string type, int isMagic)
    {
        // The power-overwhelming option fixes damage on the opponent at 300 before any modifier.
        if (!isPlayer && Option.powerOverWhelming)
        {
            damage = 300;
        }

        // A dead fighter takes nothing and reports false.
        if (!alive)
        {
            return false;
        }
        // A strengthened attacker doubles the damage, and a strengthened target then takes 70
        // percent, so 20 becomes 40 and then 28.
        if (opponentPlayer != null && opponentPlayer.getStrengthen())
        {
            damage = damage * 2;
        }
        // Integer truncation applies after each multiplier.
        if (isStrong)
        {
            damage = (int)(damage * .7f);
        }
        // Counted only for damage that reaches a living fighter.
        instakill++;
        bool isAlive = true;
        Enemy enemy = gameStatus.currentEnemy;
        
        string prefix = string.Empty;
        // Hunger raises damage taken by 5, 10 or 15 percent, for example 40 becomes 44 at level 2.
        switch (hungerLevel)
        {
            case 1:
                damage = (int)(damage * 1.05f);
                break;
            case 2:
                damage = (int)(damage * 1.1f);
                break;
            case 3:
                damage = (int)(damage * 1.15f);
                break;
        }
        // Blocking or charging halves with integer division, so 27 becomes 13.
        if (isBlocking || isCharging)
        {
            //if its charging or blocking, damage taken is halved
            damage = damage / 2;
        }
        if (isPlayer)
        {
            // Magic shield divides by the integer part of 1.5 + intellect / 50. Intellect under 25
            // divides by 1, which changes nothing; 25 to 74 divides by 2; 75 to 124 by 3.
            if (hasEffect("magicshield"))
            {
                // Integer division by the truncated divisor.
                damage /= (int)(1.5f + (gameStatus.getIntellect() / 50f));
            }
            //Armor calculation: the damage IS calculated in reference to the armor
            // a = 3e-05x^2 - 0.0097x + 1.0097, x <= 134
            // a = 1 - x * 0.05 / (1 + 0.06x), x > 134
            if (isMagic != 2)
            {
                // isMagic 0 uses physical armor and 2 skips armor. Any other value, including 4,
                // goes through magic armor.
                if (isMagic == 0)
                {
                    damage = applyArmor(damage, isPlayer); //player is taking the damage in the scenarion
                }
                else
                {
                    damage = applyMagicArmor(damage, isPlayer);
                }
            }

            // Weaken multiplies by 1.75 after armor.
            if (isWeaken)
            {
                damage = (int)(damage * 1.75f);
            }

            // The invincible option shields only the player, and zero damage shields both sides.
            // The history still logs the computed amount.
            if (!Option.invinsible && !Option.zeroDamage)
            {
                isAlive = gameStatus.updateHealth(-damage);
            }
            // The player's history line shows the final damage in red.
            gameStatus.updateHistoryText(string.Format(getString("you_receive_damage"), damage), "red");
        }
        else
        {
            // The enemy's magic shield divides by its own intellect the same way.
            if (hasEffect("magicshield"))
            {
                damage /= (int)(1.5f + (gameStatus.currentEnemy.intellect / 50f));
            }
            if (isMagic != 2)
            {
                if (isMagic == 0)
                {
                    damage = applyArmor(damage, isPlayer);//enemy is taking the damage in the scenario
                }
                else
                {
                    damage = applyMagicArmor(damage, isPlayer);
                }
            }
            if (isWeaken)
            {
                damage = (int)(damage * 1.75f);
            }

            // Only the zero-damage option keeps the enemy's health unchanged.
            if (!Option.zeroDamage)
            {
                isAlive = enemy.updateHealth(-damage);
            }

            gameStatus.updateHistoryText(string.Format(getString("opponent_receive_damage"), damage, gameStatus.currentEnemy.enemyName), "white" );
        }

        // Reflected damage is sent with isMagic 4, so a reflected hit never reflects again and two
        // spiked or energy-armored fighters cannot bounce damage back and forth forever.
        if (isMagic != 4)
        {
            if (isBlocking && isSpike && opponentPlayer != null)
            {
                // Spike while blocking returns the full final damage. Energy armor returns a
                // quarter, for example 10 of 40.
                opponentPlayer.applyDamage(damage, "aqua", string.Empty, 4);
            }
            if (opponentPlayer != null && armorEnchantmentEnergy)
            {
                opponentPlayer.applyDamage(damage / 4, "aqua", string.Empty, 4);
            }
        }

        // Text scale grows with damage above 50: 80 gives 1 + 30/100 = 1.3.
        float scale = 1;
        if (damage > 50)
        {
            scale *= 1 + ((damage * 1f - 50f) / 100f);
        }
        // A normal hit adds blood if damage landed, the weapon sound, life steal for the attacker,
        // and the attacker's bleed and stun rolls.
        if (type == "hit")
        {
            if (damage > 0)
            {
                createSplashEffect("bloodSplatter");
            }
            getCurrentWeaponSound();
            // Called on the fighter that was hit, so life steal feeds the other side.
            applyLifeSteal(damage, enemy);
            // The bleed and stun chances belong to the attacker; getOpponent is the attacker here.
            if (getOpponent().isBleed())
            {
                setEffect("bleed", 3);
            }
            // The stun roll happens only if this fighter fails its resist first.
            if (!resistSpell() && getOpponent().isStun())
            {
                setEffect("stun", 2);
            }
            // When the opponent is hit GameStatus.updateWeapon runs, and when the player is hit
            // GameStatus.updateArmor runs.
            if (!isPlayer)
            {
                gameStatus.updateWeapon();
            }
            else
            {
                gameStatus.updateArmor();
            }

        }
        else if (type == "critical")
        {
            // A critical always knocks back and interrupts. It bleeds on 51 percent of rolls,
            // shakes the camera, doubles the text scale and adds a CRITICAL prefix.
            if (damage > 0)
            {
                createSplashEffect("bloodSplatter");
            }
            crowdCheer(!isPlayer);
            getCurrentWeaponSound();
            // The toss and interrupt apply even when the final damage is 0.
            toss0();
            interrupt();
            applyLifeSteal(damage, enemy);
            // getChance(50) succeeds on 51 of 100 rolls.
            if (getChance(50))
            {
                setEffect("bleed", 4);
            }
            prefix = "CRITICAL\n";
            scale *= 2;
            gameStatus.shakeCameraHorizontal();
            if (!isPlayer)
            {
                gameStatus.updateWeapon();
            }
            else
            {
                gameStatus.updateArmor();
            }
        }
        else if (type == "bomb")
        {
            scale *= 2;
            playSound("bomb_explosion_0");
            crowdCheer(!isPlayer);
            toss0();
            interrupt();
            // Bomb and spear kills of the opponent unlock their trophies.
            if (!isAlive && !isPlayer)
            {
                Trophy.unlockTrophy("explode");
            }
            gameStatus.shakeCameraHorizontal();
        }
        else if (type == "spear")
        {
            interrupt();
            toss0();

            if (!isAlive && !isPlayer)
            {
                Trophy.unlockTrophy("impale");
            }
        }
        // The floating number is the final damage after every step above.
        string str = prefix + damage;
        // Scale above 3 is cut to 2. A 150 damage critical, scale 4, therefore shows at size 2,
        // while 130 without a crit shows at 1.8.
        float textSize = scale > 3 ? 2 : scale;
        floatText(str, color, textSize);

        // Only positive damage ends untouchable, plays a reaction, and checks for death.
        if (damage > 0)
        {
            untouchable = false;
            // Enchantment damage plays no grunt, and effect damage grunts but does not wake a
            // sleeper.
            switch (type)
            {
                case "enchantment":
                    //Enchantment effect give their own sound effect
                    break;
                case "effect":
                    playGruntSound();
                    break;
                case "sing":
                    playSound("snore");
                    gameStatus.shakeCameraVertical();
                    break;
                case "missile":
                case "spear":
                    playGruntSound();
                    // Missile, spear and any other type wake a sleeping target.
                    wakeUp();
                    break;
                default:
                    playGruntSound();
                    wakeUp();
                    break;
            }
            spriteTransform.GetComponent<Animator>().SetTrigger("onHit");
            // A lethal hit of zero damage skips checkIfAlive.
            checkIfAlive(isAlive);
        }

        // A kill made by the first damage call on the opponent unlocks the instakill trophy.
        if (!isPlayer && !isAlive && instakill == 1)
            Trophy.unlockTrophy("instakill");

        if (!isAlive)
        {
            // A generic reason is recorded. Callers such as applyEffect replace it with a specific
            // one after this returns.
            gameStatus.reasonOfDeath("You died...");
        }
        return isAlive;

    }

    /// <summary>
    /// Shows cheering or booing bubbles in the crowd
    /// </summary>
    private void showCrowdBubbles(bool isGood)
    {
        // true shows cheering bubbles, false shows booing.
        if (isGood)
        {
            gameStatus.makeBubbles();
        }
        else
        {
            gameStatus.makeBooBubbles();
        }
    }

    private void playGruntSound()
    {
        // The grunt sound depends on whether this fighter is a critter, a boss or neither.
        if (isCritter)
        {
            playSound("gruntsound_critter");
        }
        else if (isBoss)
        {
            playSound("gruntsound_boss", 0.5f);
        }
        else
        {
            playSound("gruntsound");
        }
    }

    private void applyLifeSteal(int damage, Enemy currentEnemy)
    {
        // Runs on the fighter that was hit: here the opponent was hit, so the player's life steal
        // heals the player.
        if (!isPlayer)
        {

            int chanceToLifeSteal = gameStatus.chanceToLifeSteal;
            if (chanceToLifeSteal <= 0)
            {
                return;
            }
            // The steal percent is the life-steal chance plus intellect.
            int lifeSteal = gameStatus.chanceToLifeSteal + gameStatus.getIntellect();
            // Damage 40 at 5 + 15 = 20 percent heals 8. Any positive chance heals at least 1.
            int lifeHP = (int)(damage * lifeSteal / 100f) > 0 ? (int)(damage * lifeSteal / 100f) : 1;
            if (lifeSteal > 0)
            {
                gameStatus.updateHealth(lifeHP);

            }
        }
        else
        {
            // The mirror case: the player was hit, and the enemy's life steal heals the enemy.
            int chanceToLifeSteal = currentEnemy.chanceToLifeSteal;
            if (chanceToLifeSteal <= 0)
            {
                return;
            }
            int lifeSteal = currentEnemy.chanceToLifeSteal + currentEnemy.intellect;
            int lifeHP = (int)(damage * lifeSteal / 100f) > 0 ? (int)(damage * lifeSteal / 100f) : 1;
            if (lifeSteal > 0)
            {
                currentEnemy.updateHealth(lifeHP);
            }
        }
    }


    public void resetEnchantments()
    {
        // Null arrays turn off both weapon and armor enchantment handling.
        enchantmentWeapon = null;
        enchantmentArmor = null;
    }
    public void setEnchantments(int[] enchantmentWeapon, int[] enchantmentArmor)
    {
        // Slot 0 is fire, 1 energy and 2 poison. A non-zero entry turns that slot on.
        this.enchantmentWeapon = enchantmentWeapon;
        this.enchantmentArmor = enchantmentArmor;
    }

    private void applyEnchantmentWeapon()
    {
        // Without weapon enchantments nothing happens and no sound plays.
        if (enchantmentWeapon == null)
        {
            return;
        }
        Player opponent = getOpponent();
        // The opponent instance reports its own level, so this is the target's level.
        int opponentLevel = opponent.getOpponentLevel();
        for (int i = 0; i < enchantmentWeapon.Length; i++)
        {
            // Zero slots are skipped. Each enabled slot deals its own magic damage call.
            if (enchantmentWeapon[i] == 0)
            {
                continue;
            }
            switch (i)
            {
                case 0:
                    // Each slot deals 5 plus half the level, for example 5 + 4 = 9 at level 9, as
                    // enchantment damage, which plays no grunt and wakes nobody. Fire may burn for
                    // 3 turns and poison lasts 5, each on 21 percent of rolls.
                    opponent.applyDamage(5 + opponentLevel / 2, "orange", "enchantment", 1);
                    if (getChance(20))
                    {
                        opponent.setEffect("fireball", 3);
                    }
                    break;
                case 1:
                    opponent.applyDamage(5 + opponentLevel / 2, "aqua", "enchantment", 1);
                    break;
                case 2:
                    opponent.applyDamage(5 + opponentLevel / 2, "lime", "enchantment", 1);
                    if (getChance(20))
                    {
                        opponent.setEffect("poisonball", 5);
                    }
                    break;
            }
        }
        // One collision sound plays after all slots, even when every slot was zero.
        playSound("missile_collision_0");
    }

    public void applyEnchantmentArmor()
    {
        // The flags are rebuilt from the array on every call.
        armorEnchantmentFire = armorEnchantmentEnergy = armorEnchantmentPoison = false;
        if (enchantmentArmor == null)
        {
            return;
        }
        for (int i = 0; i < enchantmentArmor.Length; i++)
        {
            if (enchantmentArmor[i] == 0)
            {
                continue;
            }
            switch (i)
            {
                case 0:
                    armorEnchantmentFire = true;
                    // The fire and poison bonuses are added to the GameStatus stats each time this
                    // runs.
                    gameStatus.chanceToEvade += 25;
                    break;
                case 1:
                    armorEnchantmentEnergy = true;
                    break;
                case 2:
                    armorEnchantmentPoison = true;
                    gameStatus.chanceToResist += 25;
                    gameStatus.chanceToBounce += 15;
                    break;
            }
        }
    }

    public int getOpponentLevel()
    {
        // Returns the level of the side this instance plays. Callers ask the opponent instance
        // when they need the opponent's level.
        if (isPlayer)
        {
            return gameStatus.getLevel();
        }
        return gameStatus.currentEnemy.level;
    }

    public void getCurrentWeaponSound()
    {
        // The hit sound comes from the weapon name GameStatus returns for the other side. Axe
        // shares the sword sound, and any unknown name sounds like a fist.
        switch (gameStatus.getWeapon(!isPlayer))
        {
            case "Sword":
                playSound("hit_sword");
                break;
            case "Dagger":
                playSound("hit_dagger");
                break;
            case "Axe":
                playSound("hit_sword");
                break;
            case "Mace":
                playSound("hit_hammer");
                break;
            case "Staff":
                playSound("hit_wood");
                break;
            default:
                playSound("hit_fist");
                break;
        }
    }

    private int applyArmor(int dmg, bool isPlayer)
    {
        // The armor value is read from the side this method was told is taking the damage.
        float armor = 0;
        if (isPlayer)
        {
            armor = gameStatus.armor;
        }
        else
        {
            armor = gameStatus.currentEnemy.armor;
        }
        // A broken shield halves armor, rounding down.
        if (isBroken)
        {
            armor = (int)(armor / 2);
        }
        float armorReduction = 0;

        if (armor < 0)
        {
            armorReduction = 1;
        }
        // Above 134 armor a hyperbolic curve applies: armor 200 gives 1 - 10/13 = 0.23.
        if (armor > 134)
        {
            armorReduction = 1f - ((armor * .05f) / (1f + .06f * armor));
        }
        else
        {
            // Up to 134 a quadratic curve applies: armor 0 gives 1.0097, armor 50 gives 0.075 -
            // 0.485 + 1.0097 = 0.5997, so 100 damage becomes 59.
            armorReduction = 0.00003f * armor * armor - 0.0097f * armor + 1.0097f;
        }
        dmg = (int)(armorReduction * dmg);
        // Any hit, even one that arrived as 0, deals at least 1 after armor.
        if (dmg <= 0)
        {
            dmg = 1;
        }
        return dmg;
    }

    private int applyMagicArmor(int dmg, bool isPlayer)
    {
        float armor = 0;
        if (isPlayer)
        {
            armor = gameStatus.magicArmor;
        }
        else
        {
            armor = gameStatus.currentEnemy.magicArmor;
        }
        // Magic armor uses its own curve. Armor 50 gives 1 - 2/4 = 0.5, and high armor approaches
        // a floor of about one third.
        float armorReduction = 1f - ((armor * .04f) / (1f + .06f * armor));
        dmg = (int)(armorReduction * dmg);
        // Magic damage also never drops below 1.
        if (dmg <= 0)
        {
            dmg = 1;
        }
        return dmg;
    }

    /// <summary>
    /// creates a splash of pigment
    /// </summary>
    public GameObject createSplashEffect(string effect)
    {
        // The splash appears at the sprite. The other overloads anchor it at a given transform or
        // at the root.
        GameObject splash = ObjectPooler.instantiate(effect);
        if (splash)
        {
            rePosition(splash.GetComponent<Transform>(), spriteTransform, false);
            splash.SetActive(true);
        }
        return splash;
    }

    public void createSplashEffect(string effect, Transform positionTransform)
    {
        // Placed at the given transform instead of the sprite.
        GameObject splash = ObjectPooler.instantiate(effect);
        if (splash != null)
        {
            rePosition(splash.GetComponent<Transform>(), positionTransform, false);
            splash.SetActive(true);
        }
    }

    /// <summary>
    /// Plays a splash animation for player
    /// </summary>
    public GameObject createSplashEffect(string effect, int direction)
    {
        Debug.Log("effect name:" + effect);
        GameObject splash = ObjectPooler.instantiate(effect);
        if (splash)
        {
            // Anchored at the root and mirrored against forward.
            rePosition(splash.GetComponent<Transform>(), playerTransform, false);
            // The x scale is -forward.
            splash.transform.localScale = new Vector3(-forward, 1, 1);
            splash.SetActive(true);
        }
        return splash;
    }

    /// <summary>
    /// reusable method for animations and renaming purposes
    /// </summary>
    private void rePosition(Transform child, Transform parent, bool setAsParent)
    {
        // Copies world position and local scale from the anchor. Reparenting, which setEffect asks
        // for, makes the object follow the fighter afterwards.
        if (setAsParent)
        {
            child.SetParent(parent);
        }
        // The position is always copied from the parent.
        child.position = parent.position;
        child.localScale = parent.localScale;
    }

    public void playSound(string soundName, Vector3 location)
    {
        // Every overload is silent when the sound option is off.
        if (!Option.soundOn)
        {
            return;
        }
        // Clips load from Resources under Audio/ and play at the world origin at volume 0.2.
        AudioClip sound = (AudioClip)Resources.Load("Audio/" + soundName);
        AudioSource.PlayClipAtPoint(sound, location, 0.2f);
    }

    public void playSound(string soundName)
    {
        if (!Option.soundOn)
        {
            return;
        }
        AudioClip sound = (AudioClip)Resources.Load("Audio/" + soundName);
        AudioSource.PlayClipAtPoint(sound, new Vector3(0f, 0f, 0f), 0.2f);
    }

    public void playSound(string soundName, float volume)
    {
        if (!Option.soundOn)
        {
            return;
        }
        AudioClip sound = (AudioClip)Resources.Load("Audio/" + soundName);
        AudioSource.PlayClipAtPoint(sound, new Vector3(0f, 0f, 0f), volume);
    }

    public void playSound(string soundName, float volume, float pitch)
    {
        if (!Option.soundOn)
        {
            return;
        }
        AudioClip sound = (AudioClip)Resources.Load("Audio/" + soundName);
        // The pitch overload plays through the fighter's own AudioSource, and the pitch it sets
        // stays on that source for later clips.
        audioSource.clip = sound;
        audioSource.pitch = pitch;
        audioSource.PlayOneShot(sound, volume);
    }
    /// <summary>
    /// Death Animation
    /// </summary>
    public void killPlayerAnimation()
    {
        stop();
        // The death splash is kept so resurrect can destroy it.
        deadExplosionObject = createSplashEffect("deadExplosionPrefab", forward);
        playSound("bomb_explosion_1", 0.1f);
        // A pending resurrection skips every game-over step. In battle it waits one second, with
        // the player's buttons dimmed, before reviving.
        if (isResurrect)
        {
            Debug.Log("RESURECT!");
            if (isPlayer)
            {
                blockButtons();
            }
            // Outside battle the fighter revives at once.
            if (isBattleScene)
            {
                waitFor(1f, resurrect);
            }
            else
            {
                resurrect();
            }
            // The shadow is hidden on both the resurrect and the death paths.
            spriteShaddow.GetComponent<SpriteRenderer>().enabled = false;
            return;
        }
        // Both fighters are flagged game over, so no further moves or turns run.
        setGameOver();
        if (opponentPlayer != null)
        {
            opponentPlayer.setGameOver();
        }

        if (isPlayer)
        {
            setGameOverScreen();

        }
        else
        {
            opponentPlayer.stop();
            // The win sequence runs only if the winner is not also dead. The won screen follows
            // half a second later.
            if (opponentPlayer.currentState != State.dead)
            {
                waitFor(.5f, callGameWonScreen);
                blockButtons();
                updateHistoryText(string.Format(getString("you_defeat"), gameStatus.getEnemyName()), "lime");
                // The winner's untouchable and rampage states unlock trophies.
                if (opponentPlayer.getUntouchable())
                {
                    GameStatus.unlockTrophy("untouchable");
                }
                if (opponentPlayer.getRampageCount() == 1)
                {
                    GameStatus.unlockTrophy("rampage");
                }

                gameStatus.inventory.GetComponent<Inventory>().updateItemBattleHistory();
            }
        }
        spriteShaddow.GetComponent<SpriteRenderer>().enabled = false;
    }

    public int getRampageCount()
    {
        return rampageCount;
    }

    private void setGameOverScreen()
    {
        Debug.Log("GAME OVER SCREEN");
        // Passes isPlayer, which is true on this path, so the crowd shows cheering bubbles.
        showCrowdBubbles(isPlayer);
        if (opponentPlayer != null)
        {
            opponentPlayer.stop();
            opponentPlayer.spriteTransform.GetComponent<Animator>().SetBool("dance", true);
            // The winning opponent dances and ends its turn. That calls startTurn here, which
            // returns early because the game is over.
            opponentPlayer.finishTurn();
        }
        // The game-over menu shows, the music pauses, and trophies, score and class stats are
        // recorded.
        menuManager.ShowGameOverMenu();
        if (gameStatus.currentMusicSource != null)
        {
            gameStatus.currentMusicSource.Pause();
        }
        playSound("gameover");
        GameStatus.unlockTrophy("first_death");
        Trophy.addGame();
        Trophy.playAs(gameStatus.getClass());
        updateHistoryText(getString("you_dead"), "red");
        currentState = State.dead;
        gameStatus.saveScore();
        // Stores 1 under GameStatus.GAME_TO_RESET in PlayerPrefs.
        PlayerPrefs.SetInt(GameStatus.GAME_TO_RESET, 1);
    }

    private string getString(string str)
    {
        // Localized text comes from GameStatus by key.
        return gameStatus.getString(str);
    }

    public void setGameOver()
    {
        // The overload with a bool can also clear the flag.
        isGameOver = true;
    }

    public void setGameOver(bool val)
    {
        isGameOver = val;
    }

    private void crowdCheer(bool is_player)
    {
        // Every cheer plays the crowd sound, raises the crowd counter in GameStatus, and shows
        // bubbles for the given side.
        playSound("crowd_victory", 0.5f);
        gameStatus.addCrowdCheer();
        showCrowdBubbles(is_player);
    }

    private void callGameWonScreen()
    {
        // Stops if this fighter entered dead state during the half-second wait.
        if (currentState == State.dead)
        {
            return;
        }
        crowdCheer(true);
        gameStatus.saveWin();
        gameStatus.prepareLoot();
        gameStatus.unlockNextOpponent();
        // When a boss movie plays, the loot menu is not opened here.
        if (gameStatus.showBossMovie())
        {

        }
        else
        {
            showLootMenu();
        }
        GameStatus.unlockTrophy("first_blood");
    }
    /// <summary>
    /// Loot menu
    /// </summary>
    public void showLootMenu()
    {
        gameStatus.showLootMenu();
    }

    public MenuManager getMenuManager()
    {
        return menuManager;
    }


    public void killOpponent()
    {
        // Kills the opposing fighter through its own kill.
        opponentPlayer.kill();
    }
    public void kill()
    {
        // A fighter already dead (a damage tick that killed it ran the death through applyDamage)
        // is not killed a second time.
        if (alive)
            checkIfAlive(false);
    }

    private void removeHunger()
    {
        // Resets the level and asks every effect to drop hunger, walking backward.
        hungerLevel = 0;
        for (int i = effectList.Count - 1; i >= 0; i--)
        {
            effectList[i].removeHunger();
        }
    }

    public bool getGameOver()
    {
        return isGameOver;
    }

    public bool isPlayerAlive()
    {
        return alive;
    }

    private void checkIfAlive(bool isAlive)
    {
        // Boss 4 never dies here: it only plays its kill animation.
        if (bossID == GameStatus.bossID[4] && !isAlive)
        {
            Debug.Log("BOSS 4 Dont't KILL!!!");
            spriteTransform.GetComponent<Animator>().SetTrigger("kill");
            return;
        }
        if (!isAlive) //The player dies if healed below 0
        {
            // A death sets game over, marks the fighter dead and plays the kill animation before
            // anything else.
            isGameOver = true;
            alive = false;

            spriteTransform.GetComponent<Animator>().SetTrigger("kill");

            // Every effect is removed on death, walking backward.
            for (int i = effectList.Count - 1; i >= 0; i--)
            {
                effectList[i].removeEffect();
            }
            if (isCritter)
            {
                playSound("deadsound_critter");
            }
            else if (isBoss)
            {
                playSound("bossdeath");
            }
            else
            {
                playSound("deathsound", 0.8f);
            }
            // The player asks the inventory for a resurrection item once. Any other fighter only
            // revives if isResurrect was already set.
            if (isPlayer && !isResurrect)
            {
                isResurrect = checkResurrect(); // check for ressurection
            }
            // A revive undoes the death flags and ends the opponent's turn, which starts this
            // fighter's. isResurrect stays set, so killPlayerAnimation takes its resurrect branch.
            if (isResurrect)
            {
                isGameOver = false;
                alive = true;
                // The opponent's finishTurn is skipped when there is no opponent.
                if (getOpponent() != null)
                {
                    getOpponent().finishTurn();
                }
                Debug.Log("Resurrecting");
                return;
            }

            // An enemy death passes the turn to the player, marks the game won, and flags the
            // enemy dead.
            if (!isPlayer)
            {
                //Player has a stop in the killplayeranimation
                finishTurn();
                gameStatus.setGameWon();
                gameStatus.currentEnemy.isAlive = false;
                // Killing the last enemy increases lastEnemyID in PlayerPrefs (starting from 0
                // when absent) and regenerates the roster.
                if (gameStatus.currentEnemy.isLastEnemy())
                {
                    Debug.Log("Killed Last!!!");
                    //regenerate enemies, increase ID
                    int lastEnemyID = PlayerPrefs.GetInt("lastEnemyID", 0);
                    // The pre-increment stores the new value.
                    PlayerPrefs.SetInt("lastEnemyID", ++lastEnemyID);
                    gameStatus.regeneratEnemies();
                }
            }
        }

    }

    public void removeEffects()
    {
        // Walks backward, removing each effect.
        for (int i = effectList.Count - 1; i >= 0; i--)
        {
            effectList[i].removeEffect();
        }
    }

    public void resurrect()
    {
        Debug.Log("RESSURECT PLAYER");
        // The death splash is destroyed through the pooler.
        ObjectPooler.Destroy(deadExplosionObject);
        createSplashEffect("strenghtenSpellPrefab");
        playSound("woosh");
        crowdCheer(isPlayer);
        // Only the player side clears the pending resurrection, restores its buttons, zeroes
        // hunger and unmarks death here.
        if (isPlayer)
        {
            isResurrect = false;
            unBlockButtons();
            // Zeroing hunger and rechecking silently leaves hungerLevel at 0.
            gameStatus.setHunger(0);
            checkForHunger(false);
            isGameOver = false;
            alive = true;
        }
        spriteTransform.GetComponent<Animator>().SetTrigger("resurrect");

        // Both sides receive 1000 health, stamina and mana through their update methods.
        if (isPlayer)
        {
            gameStatus.updateHealth(1000);
            gameStatus.updateStamina(1000f);
            gameStatus.updateMana(1000f);
        }
        else
        {
            gameStatus.currentEnemy.updateHealth(1000);
            gameStatus.currentEnemy.updateStamina(1000f);
            gameStatus.currentEnemy.updateMana(1000f);
        }
        spriteShaddow.GetComponent<SpriteRenderer>().enabled = true;
        createTextBubble("I'm back!!!");
    }

    public string getNameString()
    {
        return playerString;
    }

    public float getHealth()
    {
        // Returns currentHealth as a fraction of health.
        return (float)currentHealth / health;
    }

    private void consume(string itemEffect)
    {
        Debug.Log("You consumed potion with a " + itemEffect + " effect.");
        // Consuming an item effect applies it for 3 turns.
        setEffect(itemEffect, 3);
    }

    /// <summary>
    /// Called when the effect is about to be applied
    /// </summary>
    /// <param name="newEffect"> the vfx game object for the effect</param>
    /// <param name="turns"> life span</param>
    /// <param name="effectString">the effect</param>
    private void createEffect(GameObject newEffect, int turns, string effectString)
    {
        // A missing prefab adds nothing.
        if (newEffect == null)
        {
            return;
        }
        // Effects are keyed by name, so at most one entry per name exists.
        int effectID = findEffectID(effectString);
        if (effectID == -1)
        {
            //this is the effect class for when the effect is applied

            Effect newFX = new Effect(newEffect, turns, effectString, gameStatus, this);
            effectList.Add(newFX);
            newEffect.GetComponent<Transform>().SetParent(spriteTransform);
            newEffect.SetActive(true);
        }
        else
        {//if its already appkied, then it resets it
            // An existing effect only has its turns reset. The freshly pooled object is neither
            // activated nor stored.
            effectList[effectID].reset(turns);
        }
    }

    private void createHungerEffect(int hungerLevel)
    {
        // A hunger effect has no visual, and its turn count is the hunger level.
        Effect newFX = new Effect("hunger", hungerLevel, gameStatus, this);//extra effect for eating
        effectList.Add(newFX);
    }

    public void createLevelUpEffect()
    {
        // Skipped for a dead fighter unless a resurrection is pending.
        if (!alive && !isResurrect)
        {
            return;
        }
        GameObject levelUpObject = ObjectPooler.instantiate("levelUpPrefab");//looking up an anim
        if (levelUpObject != null)
        {
            rePosition(levelUpObject.GetComponent<Transform>(), transform, false);
            levelUpObject.SetActive(true);
        }
        gameStatus.updateHistoryText(getString("level_up"), "yellow");
        playSound("woosh");
    }
    public void createVisualEffect(string prefabName)
    {
        // Always shows the pooled attribute prefab at the root with the cure sound.
        GameObject effectObject = ObjectPooler.instantiate("attributePrefab");//looking up an anim
        if (effectObject != null)
        {
            rePosition(effectObject.GetComponent<Transform>(), transform, false);
            effectObject.SetActive(true);
        }
        playSound("cure");
    }

    public void createBookExplosion()
    {
        // The strengthen prefab serves as the book explosion.
        GameObject effectObject = ObjectPooler.instantiate("strenghtenSpellPrefab");//looking up an anim
        if (effectObject != null)
        {
            rePosition(effectObject.GetComponent<Transform>(), transform, false);
            effectObject.SetActive(true);
        }
        playSound("woosh");
    }

    public List<Effect> getEffectList()
    {
        // Returns the live list, so callers see later changes.
        return effectList;
    }

    //(visual effect, length in turns)
    public bool setEffect(string effectString, int turnLength)
    {
        // Stays null for the instant cases that have no visual.
        GameObject newEffect = null;  //The new effect to be added
        Debug.Log("Looking for effect: " + effectString);
        // A prefab name the pooler cannot supply leaves newEffect null. The GetComponent call then
        // throws, and the exception is caught and logged.
        try
        {
            switch (effectString)
            {
                // turnLength is the hunger level here.
                case "hunger": //Depending on how many "hunger points" the character has
                    createHungerEffect(turnLength);
                    break;

                case "pickpocket":
                    // Stealing works only on the opponent: it gives up gold for 20 plus the
                    // player's luck, and the player gains it.
                    if (!getIsPlayer())
                    {
                        int gold = gameStatus.currentEnemy.getGold(20 + gameStatus.getLuck());
                        gameStatus.AddGold(gold);

                        gameStatus.updateHistoryText(string.Format(getString("you_steal"), gold), "lime");

                        playSound("coin");
                    }
                    break;
                // Charge only shows text and sound; no list entry is created.
                case "charge":
                    playSound("charge", 1f);
                    floatText("CHARGE", "aqua", 1.5f);

                    break;
                case "rogue":
                    playSound("charge", 1f);
                    floatText("ROGUE", "purple", 1.5f);

                    newEffect = ObjectPooler.instantiate("roguePrefab");
                    rePosition(newEffect.GetComponent<Transform>(), transform, true);
                    createEffect(newEffect, turnLength, effectString);
                    playSound("effect");
                    applyEffect(effectString);
                    break;
                case "channeling":
                    // Channeling is stored under the name charge with a fixed 5 turns, which is
                    // the entry interruptCharge and castChargedSpell remove.
                    newEffect = ObjectPooler.instantiate("channelingPrefab");
                    rePosition(newEffect.GetComponent<Transform>(), transform, true);
                    // The turnLength argument is not used for channeling.
                    createEffect(newEffect, 5, "charge");
                    playSound("charge", 1f);
                    break;
                case "slash":
                case "pierce":
                case "bleed":
                    // Slash, pierce and bleed share one resist roll and are all stored as pierce,
                    // so applyEffect's pierce tick drives them.
                    if (resistSpell())
                    {
                        break;
                    }

                    floatText("BLEED", "red", 1.5f);

                    newEffect = ObjectPooler.instantiate("bleedingPrefab");    //Create a new effect
                    rePosition(newEffect.GetComponent<Transform>(), transform, true);
                    // Stored as pierce whatever alias was used.
                    createEffect(newEffect, turnLength, "pierce");   //Adds the effect to the list
                    playSound("effect");
                    break;
                case "stun":
                case "thunderball":
                case "bash":
                    if (resistSpell())
                    {
                        break;
                    }
                    floatText("STUN", "aqua", 1.5f);
                    newEffect = ObjectPooler.instantiate("stunPrefab");    //Create a new effect
                    rePosition(newEffect.GetComponent<Transform>(), transform, true);
                    // Stun, thunderball and bash are all stored as bash.
                    createEffect(newEffect, turnLength, "bash");
                    playSound("effect");
                    toss0();
                    break;
                case "fireball":
                    if (resistSpell())
                    {
                        break;
                    }
                    floatText("BURN", "orange", 1.5f);

                    newEffect = ObjectPooler.instantiate("burnPrefab");    //Create a new effect
                    rePosition(newEffect.GetComponent<Transform>(), transform, true);
                    createEffect(newEffect, turnLength, effectString);   //Adds the effect to the list
                    playSound("effect");
                    // Burns tick once immediately, on top of their per-turn ticks.
                    applyEffect(effectString);
                    break;
                case "greenfireball":
                    if (resistSpell())
                    {
                        break;
                    }
                    floatText("BURN", "lime", 1.5f);

                    newEffect = ObjectPooler.instantiate("greenburnPrefab");    //Create a new effect
                    rePosition(newEffect.GetComponent<Transform>(), transform, true);
                    createEffect(newEffect, turnLength, effectString);   //Adds the effect to the list
                    // Green fire also interrupts and knocks back.
                    interrupt();
                    playSound("effect");
                    toss0();
                    applyEffect(effectString);
                    break;
                case "poisonball":
                    if (resistSpell())
                    {
                        break;
                    }
                    floatText("POISON", "lime", 1.5f);

                    newEffect = ObjectPooler.instantiate("poisonPrefab");    //Create a new effect
                    rePosition(newEffect.GetComponent<Transform>(), transform, true);
                    createEffect(newEffect, turnLength, effectString);   //Adds the effect to the list
                    playSound("effect");
                    applyEffect(effectString);
                    break;
                case "frostball":
                    if (resistSpell())
                    {
                        break;
                    }
                    floatText("FREEZE", "aqua", 1.5f);

                    newEffect = ObjectPooler.instantiate("freezePrefab");    //Create a new effect
                    rePosition(newEffect.GetComponent<Transform>(), transform, true);
                    createEffect(newEffect, turnLength, effectString);   //Adds the effect to the list
                    // Freezing interrupts, and ends the turn if the frozen fighter is acting.
                    freeze(true);
                    playSound("effect");
                    break;
                case "sleep":
                case "sleep_self":
                    // Only sleep cast by the other side gets a resist roll. Self-sleep always
                    // lands and is stored as sleep too.
                    if (effectString == "sleep" && resistSpell())
                    {
                        break;
                    }
                    effectString = "sleep";

                    newEffect = ObjectPooler.instantiate("sleepPrefab");    //Create a new effect
                    rePosition(newEffect.GetComponent<Transform>(), transform, true);
                    // The sleep visual plays once.
                    newEffect.GetComponent<Transform>().GetComponent<SplashEffect>().setLiveOnce();
                    createEffect(newEffect, turnLength, effectString);   //Adds the effect to the list

                    break;
                case "block":
                    // Block has no resist roll and plays the shield sound.
                    newEffect = ObjectPooler.instantiate("shieldPrefab");    //Create a new effect
                    rePosition(newEffect.GetComponent<Transform>(), transform, true);
                    createEffect(newEffect, turnLength, effectString);   //Adds the effect to the list
                    playSound("shield");
                    break;

                case "berserk":
                    floatText("BERSERK", "red", 1.5f);
                    newEffect = ObjectPooler.instantiate(effectString + "Prefab");    //Create a new effect
                    rePosition(newEffect.GetComponent<Transform>(), transform, true);
                    // The berserk transform in GameStatus takes 0 for the player and 1 for the
                    // opponent.
                    gameStatus.transformBerserk(isPlayer ? 0 : 1);
                    createEffect(newEffect, turnLength, effectString);   //Adds the effect to the list
                    isBerserk = true;
                    playSound("berserk");  //Plays berserk sound. Only success
                    if (isPlayer)
                    {
                        gameStatus.refreshActionButtons();
                    }
                    break;
                case "power":
                case "strenghten":
                    // power is stored as strenghten.
                    effectString = "strenghten";
                    floatText("STRENGTHEN", "yellow", 1.5f);
                    newEffect = ObjectPooler.instantiate(effectString + "Prefab");    //Create a new effect
                    rePosition(newEffect.GetComponent<Transform>(), transform, true);
                    gameStatus.transformStrengthen(isPlayer ? 0 : 1);
                    playSound("self_empower");
                    crowdCheer(isPlayer);
                    createEffect(newEffect, turnLength, effectString);   //Adds the effect to the list
                    break;
                case "cure":
                    floatText("CURE", "aqua", 1.5f);
                    newEffect = ObjectPooler.instantiate(effectString + "Prefab");    //Create a new effect
                    rePosition(newEffect.GetComponent<Transform>(), transform, true);
                    // Cure clears non-passive effects before adding itself. While cure is present,
                    // resistSpell always succeeds.
                    removeNonPassiveEffects();
                    gameStatus.revert(isPlayer ? 0 : 1);
                    createEffect(newEffect, turnLength, effectString);   //Adds the effect to the list
                    playSound("cure");
                    break;
                case "magicshield":
                    // applyDamage checks for this entry by name.
                    floatText("SHIELD", "aqua", 1.2f);
                    newEffect = ObjectPooler.instantiate(effectString + "Prefab");    //Create a new effect
                    rePosition(newEffect.GetComponent<Transform>(), transform, true);
                    createEffect(newEffect, turnLength, effectString);   //Adds the effect to the list
                    playSound("cure");
                    break;
                case "regen":
                    floatText("REGEN", "lime", 1.5f);
                    newEffect = ObjectPooler.instantiate(effectString + "Prefab");    //Create a new effect
                    rePosition(newEffect.GetComponent<Transform>(), transform, true);
                    createEffect(newEffect, turnLength, effectString);   //Adds the effect to the list
                    playSound("heal");
                    applyEffect(effectString);
                    break;
                case "breakshield":

                    if (resistSpell())
                    {
                        break;
                    }
                    floatText("BROKEN", "white", 1.5f);
                    newEffect = ObjectPooler.instantiate(effectString + "Prefab");    //Create a new effect
                    rePosition(newEffect.GetComponent<Transform>(), transform, true);
                    createEffect(newEffect, turnLength, effectString);
                    interrupt();
                    toss0();
                    playSound("effect");
                    break;
                case "manasteal":
                    newEffect = ObjectPooler.instantiate(effectString + "Prefab");
                    rePosition(newEffect.GetComponent<Transform>(), transform, true);
                    if (isPlayer)
                    {
                        newEffect.GetComponent<Transform>().GetComponent<SplashEffect>().switchDirectionX();
                    }
                    createEffect(newEffect, turnLength, effectString);
                    break;

                            //persistant (no visual effect)
                case "heal":

                    // The instant restores are skipped while casting. Heal gives 100 health and
                    // mana 60 to either side; stamina gives the player 1000 and the enemy 100.
                    if (currentState != State.casting && currentState != State.castingSelf)
                    {
                        if (isPlayer)
                        {
                            gameStatus.updateHealth(100);
                        }
                        else
                        {
                            gameStatus.currentEnemy.updateHealth(100);
                        }
                    }
                    break;
                case "stamina":
                    if (currentState != State.casting && currentState != State.castingSelf)
                    {
                        if (isPlayer)
                        {
                            gameStatus.updateStamina(1000);
                        }
                        else
                        {
                            gameStatus.currentEnemy.updateStamina(100);
                        }
                    }
                    break;
                case "mana":
                    if (currentState != State.casting && currentState != State.castingSelf)
                    {
                        if (isPlayer)
                        {
                            gameStatus.updateMana(60);
                        }
                        else
                        {
                            gameStatus.currentEnemy.updateMana(60);
                        }
                    }
                    break;
                case "experience":
                    if (isPlayer)
                    {
                        // Experience is 40 plus 3 times luck, for the player only.
                        gameStatus.addExperience(40 + gameStatus.getLuck() * 3);

                    }
                    break;
                default:
                    // Any other name loads a prefab named after it and is stored under that name.
                    newEffect = ObjectPooler.instantiate(effectString + "Prefab");    //Create a new effect
                    rePosition(newEffect.GetComponent<Transform>(), transform, true);
                    createEffect(newEffect, turnLength, effectString);
                    break;

            }
        }
        catch (Exception e)
        {
            Debug.Log("ERROR NO SUCH EFFECT");
            Debug.Log(e);
        }
        // Returns false on every path.
        return false;
    }

    public void removeNonPassiveEffects()
    {
        // Walks backward so removals do not skip entries.
        for (int i = effectList.Count - 1; i >= 0; i--)
        {
            effectList[i].removeNonPassiveEffect();
        }
    }

    public void applyPassive()
    {
        // Each learned action with category -1 becomes a permanent effect. The constructor used
        // takes no turn count.
        if (isPlayer)
        {
            for (int i = 0; i < gameStatus.getSavedActionList().Length; i++)
            {
                SavedAction savedAction = gameStatus.getSavedActionList()[i];
                if (savedAction.isLearned)
                {
                    Action action = gameStatus.getAction(savedAction.getActionID());
                    // Only actions with category -1 are turned into effects.
                    if (action.category == -1)
                    {
                        Effect newEffect = new Effect(action.getName(), gameStatus, this);
                        effectList.Add(newEffect);
                    }
                }
            }


        }

    }

    public void applyPassive(int[] actionIDs)
    {
        // The overload does the same for a given ID list, on either side.
        for (int i = 0; i < actionIDs.Length; i++)
        {
            Action action = gameStatus.getAction(actionIDs[i]);
            if (action.category == -1)
            {
                Effect newEffect = new Effect(action.getName(), gameStatus, this);
                effectList.Add(newEffect);
            }
        }
    }
    public bool resistSpell()
    {
        int chanceToResist = 0;
        if (isPlayer)
        {
            // The player resists with resist + luck / 2, so 10 + 7.5 truncates to 17, which is 17
            // of 100 rolls. The enemy uses resist + luck / 3.
            chanceToResist = (int)(gameStatus.chanceToResist + (gameStatus.getLuck() / 2f));
        }
        else
        {
            chanceToResist = (int)(gameStatus.currentEnemy.chanceToResist + (gameStatus.currentEnemy.luck / 3f));
        }
        // An active cure always resists, without a roll.
        if (hasEffect("cure") || UnityEngine.Random.Range(0, 100) < chanceToResist)
        {
            floatText("Resist", "aqua", 2f);
            playSound("woosh");
            return true;
        }
        return false;
    }

    public void setBerserk(bool val)
    {
        isBerserk = false;
    }

    public bool getBerserk()
    {
        return isBerserk;
    }

    public void setStrengthen(bool val)
    {
        // Read by the opponent's applyDamage to double the damage it deals, and used here to take
        // 70 percent.
        isStrong = val;
    }

    public bool getStrengthen()
    {
        return isStrong;
    }

    public void freeze(bool val)
    {
        // The flag, the animation and the interrupt change together.
        spriteTransform.GetComponent<Animator>().SetBool("isFrozen", val);
        isFrozen = val;
        if (val)
        {
            interrupt();
        }
        // A freeze during the fighter's own turn ends that turn.
        if (val && turn)
        {
            finishTurn();
        }
        gameStatus.setChangeOccured();
    }

    public bool canMove()
    {
        // Sleep, stun and freeze each prevent movement.
        if (isAsleep || isStunned || isFrozen)
        {
            return false;
        }
        return true;
    }

    public bool getIsFrozen()
    {
        return isFrozen;
    }

    public bool checkResurrect()
    {
        // The inventory decides whether a resurrection is available.
        bool resurrect = gameStatus.getInventory().checkRessurect();
        Debug.Log("check for resurrect:" + resurrect);
        return resurrect;
    }

    public void setRogue(bool val)
    {
        isRogue = val;
    }

    public void setHaste(bool val)
    {
        isHaste = val;
    }

    public void setBlock(bool val)
    {
        isBlocking = val;
    }

    public void setWeaken(bool val)
    {
        isWeaken = val;
    }

    public void setAsleep(bool val)
    {
        Debug.Log("SetAsleep " + val);
        isAsleep = val;
        // Sleep and stun share the isStunned animator bool, which is cleared only when both are
        // off.
        if (isAsleep)
        {
            spriteTransform.GetComponent<Animator>().SetBool("isStunned", isAsleep);
        }
        else if (isAsleep == isStunned && !isAsleep)
        {
            // Cleared only when neither sleep nor stun remains.
            spriteTransform.GetComponent<Animator>().SetBool("isStunned", isAsleep);
        }
        if (isAsleep)
        {
            interrupt();
        }
        if (val && turn)
        {
            finishTurn();
        }
    }

    public void setStunned(bool val)
    {
        isStunned = val;
        // Same shared-bool rule as setAsleep; being stunned also interrupts and ends the turn if
        // the fighter is acting.
        if (isStunned)
        {
            spriteTransform.GetComponent<Animator>().SetBool("isStunned", isStunned);
        }
        else if (isAsleep == isStunned && !isStunned)
        {
            spriteTransform.GetComponent<Animator>().SetBool("isStunned", isStunned);
        }
        if (isStunned)
        {
            interrupt();
        }
        if (val && turn)
        {
            finishTurn();
        }
    }

    public void setManaBurn(bool val)
    {
        isManaBurn = val;
    }

    public void setSpike(bool val)
    {
        isSpike = val;
    }

    public bool getSpike()
    {
        return isSpike;
    }

    public void wakeUp()
    {
        // Waking removes the effect named sing, if present.
        if (isAsleep)
        {
            Effect sleepEffect = getEffect("sing");
            if (sleepEffect != null)
            {
                sleepEffect.removeEffect();
            }
        }
    }

    public bool getIsAsleep()
    {
        return isAsleep;
    }

    public void setBreakShield(bool val)
    {
        // Breaking the shield also strips any active block.
        isBroken = val;
        if (isBroken)
        {
            Effect blockEffect = getEffect("block");
            if (blockEffect != null)
            {
                blockEffect.removeEffect();
            }
        }
    }

    public void stopBlocking()
    {
        // Removes the block effect if there is one.
        Effect blockEffect = getEffect("block");
        if (blockEffect != null)
        {
            blockEffect.removeEffect();
        }
    }

    public bool getHaste()
    {
        return isHaste;
    }

    public bool getWeaken()
    {
        return isWeaken;
    }

    /// <summary>
    /// Finds an effect ID that helps keep it organized in the array
    /// </summary>
    /// <param name="effectName">Name of the effect</param>
    private int findEffectID(string effectName)
    {
        // Returns the first index with that name, or -1.
        for (int i = 0; i < effectList.Count; i++)
        {
            if (effectList[i].effectName == effectName)
            {
                return i;
            }
        }
        return -1;
    }

    public bool hasEffect(string effectName)
    {
        // True as soon as one entry with that name is found.
        for (int i = 0; i < effectList.Count; i++)
        {
            if (effectList[i].effectName == effectName)
            {
                Debug.Log("Effect already exists at+i");
                return true;
            }
        }
        return false;
    }

    public Effect getEffect(string effectName)
    {
        // Returns the first entry with that name, or null.
        for (int i = 0; i < effectList.Count; i++)
        {
            if (effectList[i].effectName == effectName)
            {
                return effectList[i];
            }
        }
        return null;
    }

    private string findFailedShout()
    {
        // Range(0, 8) gives 0 to 7: the ellipsis comes up on 2 of 8 rolls, and each other line on
        // 1.
        int random = UnityEngine.Random.Range(0, 8);

        switch (random)
        {
            case 0:
                return "...";
            case 1:
                return "...";
            case 2:
                return "Stop!";
            case 3:
                return "???";
            case 4:
                return "lol...";
            case 5:
                return ":D";
            case 6:
                return "Zzz...";
            default:
                return "Need practice...";
        }
    }

    private string findShout()
    {
        // Range(0, 5) gives five equally likely lines.
        int random = UnityEngine.Random.Range(0, 5);

        switch (random)
        {
            case 0:
                return "GRAAA!";
            case 1:
                return "HAAAA!";
            case 2:
                return "WOOF!";
            case 3:
                return "AAHOOO!";
            default:
                return "FOR SPARTA!";
        }
    }
}
