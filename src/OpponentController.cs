/*
 * Runs the enemy side of a turn-based battle. Each frame, update(deltaTime) waits one second once
 * the opponent's turn begins. Then, while the Player is in its thinking state and neither isPause
 * nor isWait is set, it picks one move and queues it on the Player through opponentDoAction.
 * Regular enemies pick from AvailableAction entries built in Start; each entry scores itself in
 * initialize, and the sorted list is sampled by a weighted random rank. Bosses (ID at or above
 * GameStatus.enemyCount) instead run scripted per-ID branches in doBossAction: charge then
 * release, one-shot cinematics through the isDialog flag, and a second phase entered through
 * setTransform.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class OpponentController : MonoBehaviour
{
    /// <summary>
    /// Phase labels for the controller; the decision code below switches on Player.State, not on
    /// this enum.
    /// </summary>
    public enum State
    {
        think,
        play,
        wait,
        finish
    }

    //ACCESSIBLE
    private GameObject opObj;

    //EXCHANGE
    private GameStatus gameStatus;
    /// <summary>
    /// Player component on the scene object named Opponent; every decision is queued through it and
    /// read back from it (turn, state, frozen, berserk).
    /// </summary>
    private Player opponent;
    /// <summary>
    /// Becomes true when the one-second delay for the current decision is started, and goes back to
    /// false after a decision, so every decision in a turn gets its own delay.
    /// </summary>
    private bool startAction = false;      //START AN ACTION
    private bool isWaiting = false;        //IF IS WAITING BEFORE TAKING ACTION
    private float timeToWait = 0.0f;       //TIME TO WAIT BEFORE TAKING ACTION
    /// <summary>
    /// Accumulates deltaTime in wait until it reaches timeToWait.
    /// </summary>
    private float dT = 0.0f;               //COUNTER

    //INITIALIZE
    private Enemy currentEnemy;        //CURRENT OPPONENT
    /// <summary>
    /// Indexed by the values held in possibleAction, so each of those values must be a valid index
    /// into this list.
    /// </summary>
    private List<Action> actionList;    //LIST OF ALL ACTION AVAILABLE

    /// <summary>
    /// The enemy's availableAction entries with every -1 removed, in their original order; e.g.
    /// {5,-1,2,-1} becomes {5,2}.
    /// </summary>
    private int[] possibleAction;                 //ALLOWED ACTION MAX COUNT 4
    private int[] turnActions;
    private int[] actionsAllowed;

    /// <summary>
    /// Compared against GameStatus.enemyCount, bossID and critterID to choose between the scored
    /// list and a scripted boss or critter branch.
    /// </summary>
    private int ID;                                                         //ID OPPONENT
    /// <summary>
    /// Counts boss decisions; it is incremented before use, so the first boss decision sees 0,
    /// which the exorcist branch uses to show its opening cinematic only once.
    /// </summary>
    private int actionNumber = -1;

    private bool isBoss = false;
    /// <summary>
    /// Set when a boss queues a charge move, so the next boss decision releases a strong move;
    /// interrupt and setTransform clear it.
    /// </summary>
    private bool isCharging = false;
    /// <summary>
    /// When true, the next boss decision is a forced sleep. It is set at the end of doBossAction
    /// and by every release branch, so most moves are followed by a resting turn.
    /// </summary>
    private bool actionDone = false;
    /// <summary>
    /// Selects the second phase of the bossID[2] and bossID[4] scripts; set directly by the tank's
    /// transform step or through setTransform.
    /// </summary>
    private bool isTransformed = false;
    /// <summary>
    /// While true, update skips decisions, and startAction stays true so the decision is retried
    /// every frame.
    /// </summary>
    public bool isPause = false;
    /// <summary>
    /// Blocks decisions like isPause. Many boss moves set it here, and this class never clears it,
    /// so further decisions depend on it being reset to false elsewhere.
    /// </summary>
    public bool isWait = false;

    /// <summary>
    /// Number of entries in currentEnemy.availableAction that are not -1; it sizes possibleAction.
    /// </summary>
    private int actionCount;
    /// <summary>
    /// Built only for regular enemies, so it stays null for bosses; refreshActionList and
    /// rechargeActionList check for that.
    /// </summary>
    private List<AvailableAction> actionsInQueueList;

    /// <summary>
    /// One-shot flag read by hasDialog. It is true at start for bosses and set again on
    /// transformation, so each phase shows its opening cinematic once.
    /// </summary>
    private bool isDialog;
    private bool justTransformed = false;
    // Use this for initialization

    void Start()
    {
        // Start requires a scene object named Opponent with a Player whose GameStatus already
        // holds currentEnemy and the action list.
        actionNumber = -1;
        opObj = GameObject.Find("Opponent");
        opponent = opObj.GetComponent<Player>();
        gameStatus = opponent.getGameStatus();
        // Registers this controller with GameStatus before anything else reads from it.
        gameStatus.setOpponentController(this);
        currentEnemy = gameStatus.currentEnemy;
        actionList = gameStatus.getActionList();
        ID = currentEnemy.ID;
        actionCount = 0;
        // Two passes over the array: the first counts the entries that are not -1 to size
        // possibleAction, the second copies them in order.
        int[] arr = currentEnemy.availableAction;
        for (int i = 0; i < arr.Length; i++)
        {
            if (arr[i] != -1)
            {
                actionCount++;
            }
        }

        possibleAction = new int[actionCount];
        int j = 0;
        int k = 0;
        for (j = 0; j < arr.Length; j++)
        {
            if (arr[j]!=-1)
            {
                possibleAction[k] = arr[j];
                k++;
            }
        }

        // Boss IDs start at GameStatus.enemyCount; bosses also begin with dialog pending, so their
        // first decision shows a cinematic instead of attacking.
        if (ID >= GameStatus.enemyCount)
        {
            isBoss = true;
            isDialog = true;
        }

        // Only regular enemies get the scored action list and have their passives applied; bosses
        // rely entirely on the scripts in doBossAction.
        if (!isBoss)
        {
            createActionList();
            opponent.applyPassive(possibleAction);
        }
    }

    /// <summary>
    /// Called with the frame time. On the opponent's turn, the first call arms a one-second wait;
    /// once it expires and the Player is thinking, one decision is made and startAction resets, so
    /// a later decision waits again.
    /// </summary>
    public void update(float deltaTime)
    {
        if (isWaiting)
        {
            wait(deltaTime);
        }
        else
        {
            if (opponent.turn)
            {
                // First frame of a decision: arm the one-second delay. The actual choice happens
                // on the first frame after the delay when startAction is already true.
                if (!startAction)
                {
                    startAction = true;
                    timeToWait = 1.0f;
                    isWaiting = true;
                    dT = 0;
                }
                else
                {
                    // Any state other than thinking leaves startAction true, so the decision is
                    // taken as soon as the Player returns to thinking, without a second delay.
                    switch (opponent.currentState)
                    {
                        case Player.State.thinking:
                            if (!isPause)
                            {
                                if (!isWait)
                                {
                                    //DECISION
                                    if (!isBoss)
                                    {
                                        doAction();
                                    }
                                    else
                                    {
                                        doBossAction();
                                    }

                                    // Cleared only after a decision is actually made, so the next
                                    // decision in this turn waits another second.
                                    startAction = false;
                                }
                            }
                            break;
                        default:

                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Drops a pending charge, so the next boss decision picks a fresh move instead of the release.
    /// </summary>
    public void interrupt()
    {
        isCharging = false;
    }

    /// <summary>
    /// Ends the waiting period once the accumulated time reaches timeToWait; e.g. frames of 0.4 s
    /// reach 1.0 s on the third call (0.4, 0.8, 1.2).
    /// </summary>
    private void wait(float deltaTime)
    {
        dT += deltaTime;
        if (dT >= timeToWait)
        {
            isWaiting = false;
        }
    }

    /// <summary>
    /// Scripted boss and critter logic. It sleeps after a completed move or when the opponent
    /// cannot move, then branches on ID. Each boss shows its cinematic once, alternates charge and
    /// release, and weights random choices by health percent.
    /// </summary>
    private void doBossAction()
    {
        actionNumber++;
        Debug.Log("----------------------------------------->OPPONENT ACTION IN PROGRESS for #" + ID + " " + isBoss + "--------------------------------- Action#" + actionNumber);
        //GET INFORMATION
        float currentStamina = currentEnemy.currentSP;
        float currentMana = currentEnemy.currentMP;
        float currentHealth = currentEnemy.currentHP;
        float currentHealthPercent = currentEnemy.getPercentHP();

        //ATTACK or REST?v
        if (actionDone)
        {
            opponent.opponentDoAction(new Player.actionInQueue(opponent.sleep));
            actionDone = false;
            return;
        }

        // Sleeps without touching actionDone, so a blocked opponent keeps its charge for the next
        // turn it can move.
        if (!opponent.canMove())
        {
            opponent.opponentDoAction(new Player.actionInQueue(opponent.sleep));
            return;
        }

        if (ID == GameStatus.bossID[0])
        {
            //GLADIATOR
            if (hasDialog())
            {
                gameStatus.showCinematic("boss_1_start");
                opponent.opponentDoAction(new Player.actionInQueue(opponent.sleep));
                return;
            }

            // Releases the charge queued on the previous active turn.
            if (isCharging)
            {
                opponent.opponentDoAction(new Player.actionInQueue(opponent.bossSmash));
                opponent.createTextBubble("SMASH!");
                isCharging = false;
                actionDone = true;
                isWait = true;
                return;
            }
            else
            {
                int val;
                // Above 40% health, charge and basic attack are equally likely; at or below 40%,
                // the gladiator only attacks, so it can no longer charge.
                if (currentHealthPercent > 0.4f)
                {
                    val = getRandomValueFromArray(new int[] { 0, 1 });
                }
                else
                {
                    val = getRandomValueFromArray(new int[] { 1 });
                }

                switch (val)
                {
                    case 0:
                        opponent.opponentDoAction(new Player.actionInQueue(opponent.bossCharge));
                        opponent.createTextBubble(getDialog("gladiator_charge"));
                        isCharging = true;
                        break;
                    case 1:
                        opponent.opponentDoAction(new Player.actionInQueue(opponent.attack));
                        opponent.createTextBubble(getDialog("gladiator_attack"));
                        break;
                }
            }
        }
        else if (ID == GameStatus.bossID[1])
        {
            //PLATFORMER
            if (hasDialog())
            {
                gameStatus.showCinematic("boss_2_start");
                opponent.opponentDoAction(new Player.actionInQueue(opponent.sleep));
                return;
            }

            // Release step. Above 40% health it shoots 3 times in 4; from above 20% up to 40% it
            // is even; at 20% or less it always casts. Both outcomes show a line from the same
            // gladiator_cast set.
            if (isCharging)
            {
                int val;
                if (currentHealthPercent > 0.4f)
                {
                    val = getRandomValueFromArray(new int[] { 0, 0, 0, 1 });
                }
                else if (currentHealthPercent > 0.2f)
                {
                    val = getRandomValueFromArray(new int[] { 1, 1, 0, 0 });
                }
                else
                {
                    val = 1;
                }

                if (val == 0)
                {
                    opponent.opponentDoAction(new Player.actionInQueue(opponent.boss2Shoot));
                    opponent.createTextBubble(getDialog("gladiator_cast"));
                }
                else
                {
                    opponent.opponentDoAction(new Player.actionInQueue(opponent.bossCast));
                    opponent.createTextBubble(getDialog("gladiator_cast"));
                }

                isCharging = false;
                actionDone = true;
                isWait = true;
                return;
            }
            else
            {
                // Not charging: above 40% health, ultimate and charge are equally likely;
                // otherwise always the ultimate.
                int val;
                if (currentHealthPercent > 0.4f)
                {
                    val = getRandomValueFromArray(new int[] { 0, 0, 1, 1 });
                }
                else
                {
                    val = getRandomValueFromArray(new int[] { 0 });
                }

                switch (val)
                {
                    case 0:
                        opponent.opponentDoAction(new Player.actionInQueue(opponent.bossUlt));
                        opponent.createTextBubble(getDialog("gladiator_attack"));
                        isWait = true;
                        break;
                    case 1:
                        opponent.opponentDoAction(new Player.actionInQueue(opponent.bossCharge));
                        opponent.createTextBubble(getDialog("gladiator_charge"));
                        isCharging = true;
                        break;
                }
            }
        }
        else if (ID == GameStatus.bossID[2])
        {
            //ULT TANK
            if (!isTransformed)
            {
                if (hasDialog())
                {
                    gameStatus.showCinematic("boss_3a_start");
                    return;
                }

                // This return does not set actionDone, so the transform comes right after the
                // charge with no resting turn between them.
                if (isCharging)
                {
                    opponent.opponentDoAction(new Player.actionInQueue(opponent.bossStartTransform));
                    isCharging = false;
                    isTransformed = true;
                    isDialog = true;
                    isWait = true;
                    return;
                }
                else
                {
                    opponent.opponentDoAction(new Player.actionInQueue(opponent.bossCharge));
                    isCharging = true;
                    return;
                }
            }
            else
            {
                bool dialogPending = hasDialog();
                Debug.Log("TRANSFORMED:" + dialogPending);
                if (dialogPending)
                {
                    gameStatus.showCinematic("boss_3b_start");
                    opponent.opponentDoAction(new Player.actionInQueue(opponent.sleep));
                    return;
                }

                // Second-phase release: above 20% health, ultimate and cast are equally likely; at
                // or below 20%, the ultimate comes 4 times in 5.
                if (isCharging)
                {
                    int val;
                    if (currentHealthPercent > 0.2f)
                    {
                        val = getRandomValueFromArray(new int[] { 0, 0, 1, 1 });
                    }
                    else
                    {
                        val = getRandomValueFromArray(new int[] { 1, 1, 1, 1, 0 });
                    }

                    if (val == 1)
                    {
                        opponent.opponentDoAction(new Player.actionInQueue(opponent.bossUlt));
                    }
                    else
                    {
                        opponent.opponentDoAction(new Player.actionInQueue(opponent.bossCast));
                    }

                    opponent.createTextBubble("SMASH");
                    isCharging = false;
                    actionDone = true;
                    isWait = true;
                    return;
                }
                else
                {
                    // Above 40% health, a 50/50 choice between attack and charge; at or below 40%,
                    // always the attack.
                    int val;
                    if (currentHealthPercent > 0.4f)
                    {
                        val = getRandomValueFromArray(new int[] { 0, 0, 1, 1 });
                    }
                    else
                    {
                        val = getRandomValueFromArray(new int[] { 0 });
                    }

                    switch (val)
                    {
                        case 0:
                            opponent.opponentDoAction(new Player.actionInQueue(opponent.boss3Attack));
                            opponent.createTextBubble("DIE!");
                            isWait = true;
                            break;
                        case 1:
                            opponent.opponentDoAction(new Player.actionInQueue(opponent.bossCharge));
                            opponent.createTextBubble(getDialog("gladiator_charge"));
                            isCharging = true;
                            Debug.Log("Decide to: Block");
                            break;
                    }
                }
            }
        }
        else if (ID == GameStatus.bossID[3])
        {
            //HEALER
            if (hasDialog())
            {
                gameStatus.showCinematic("boss_4_start");
                opponent.opponentDoAction(new Player.actionInQueue(opponent.sleep));
                return;
            }

            // Coming back from invisibility shows a bubble but does not use up the turn; the
            // decision below still runs.
            if (opponent.goVisible())
            {
                opponent.createTextBubble(":D");
            }

            if (isCharging)
            {
                opponent.opponentDoAction(new Player.actionInQueue(opponent.bossCast));
                opponent.createTextBubble(getDialog("gladiator_cast"));
                isCharging = false;
                actionDone = true;
                isWait = true;
                return;
            }
            else
            {
                // Above 40% health: shoot 2 in 5, charge 2 in 5, vanish 1 in 5. At or below 40%:
                // shoot 3 in 4, vanish 1 in 4, never charge.
                int val;
                if (currentHealthPercent > 0.4f)
                {
                    val = getRandomValueFromArray(new int[] { 0, 0, 1, 1,2});
                }
                else
                {
                    val =getRandomValueFromArray(new int[] { 0,0,0,2 });
                }

                switch (val)
                {
                    case 0:
                        opponent.opponentDoAction(new Player.actionInQueue(opponent.bossShoot));
                        opponent.createTextBubble(getDialog("gladiator_attack"));
                        isWait = true;
                        break;
                    case 1:
                        opponent.opponentDoAction(new Player.actionInQueue(opponent.bossCharge));
                        opponent.createTextBubble(getDialog("gladiator_charge"));
                        isCharging = true;
                        break;
                    case 2:
                        // Vanishing queues no action; "!!!" is not a known key, so getDialog
                        // returns it unchanged as the bubble text.
                        opponent.goInvisible();
                        opponent.createTextBubble(getDialog("!!!"));
                        break;
                }
            }
        }
        else if (ID == GameStatus.bossID[4])
        {
            //EXORCIST
            Debug.Log("HERE:" + isTransformed);
            Debug.Log("isCharging:" + isCharging);
            // Before transformation, while dialog is pending, each decision asks for the transform
            // through goToNext and sets isWait. The cinematic plays only when actionNumber is 0.
            if (!isTransformed)
            {
                if (hasDialog())
                {
                    if (actionNumber == 0)
                    {
                        gameStatus.showCinematic("boss_5a_start_0");
                    }
                    Debug.Log("//////////////////Has dialog! ///////////////");
                    goToNext();
                    isWait = true;
                    return;
                }
                else
                {
                    if (isCharging)
                    {
                        opponent.opponentDoAction(new Player.actionInQueue(opponent.bossCast));
                        opponent.createTextBubble(getDialog("gladiator_cast"));
                        isCharging = false;
                        actionDone = true;
                        isWait = true;
                        return;
                    }
                    else
                    {
                        int val;
                        // Uses >= where the other bosses use >. At 30% health or more, attack and
                        // charge are even; below that, always attack.
                        if (currentHealthPercent >= 0.3f)
                        {
                            val = getRandomValueFromArray(new int[] { 0, 1, 0, 1 });
                        }
                        else
                        {
                            val = getRandomValueFromArray(new int[] { 0 });
                        }

                        switch (val)
                        {
                            case 0:
                                opponent.opponentDoAction(new Player.actionInQueue(opponent.boss3Attack));
                                opponent.createTextBubble(getDialog("gladiator_attack"));
                                isWait = true;
                                break;
                            case 1:
                                opponent.opponentDoAction(new Player.actionInQueue(opponent.bossCharge));
                                opponent.createTextBubble(getDialog("gladiator_charge"));
                                isCharging = true;
                                break;
                        }
                    }
                }
            }
            else
            {
                // Second phase. The release is the same cast as in the first phase, and it sets
                // actionDone so a rest follows.
                if (isCharging)
                {
                    opponent.opponentDoAction(new Player.actionInQueue(opponent.bossCast));
                    opponent.createTextBubble(getDialog("gladiator_cast"));
                    isCharging = false;
                    isWait = true;
                    actionDone = true;
                    return;
                }
                else
                {
                    // At 40% health or more, the weights are attack 2/6, shout 1/6, charge 1/6,
                    // scream 2/6. Below 40%: attack 1/4, shout 1/2, charge 1/4.
                    int val;
                    if (currentHealthPercent >= 0.4f)
                    {
                        val = getRandomValueFromArray(new int[] { 0, 0, 1, 2, 3, 3 });
                    }
                    else
                    {
                        val = getRandomValueFromArray(new int[] { 0, 1, 1, 2 });
                    }

                    switch (val)
                    {
                        case 0:
                            opponent.opponentDoAction(new Player.actionInQueue(opponent.boss3Attack));
                            opponent.createTextBubble(getDialog("gladiator_attack"));
                            isWait = true;
                            break;
                        case 1:
                            opponent.opponentDoAction(new Player.actionInQueue(opponent.bossShout));
                            isWait = true;
                            break;
                        case 2:
                            opponent.opponentDoAction(new Player.actionInQueue(opponent.bossCharge));
                            opponent.createTextBubble(getDialog("gladiator_charge"));
                            isCharging = true;
                            break;
                        case 3:
                            opponent.opponentDoAction(new Player.actionInQueue(opponent.bossScream));
                            opponent.createTextBubble(getDialog("gladiator_attack"));
                            isWait = true;
                            break;
                    }
                }
            }
        }
        else if (ID == GameStatus.critterID[0])
        {
            // Random.Range with integers excludes the upper bound, so this yields only 0 or 1,
            // both handled the same: the critter always attacks.
            switch (Random.Range(0, 2))
            {
                case 0:
                case 1:
                    opponent.opponentDoAction(new Player.actionInQueue(opponent.critterAttack));
                    opponent.createTextBubble("Grr!");
                    break;
            }
        }
        else if (ID == GameStatus.critterID[1])
        {
            switch (Random.Range(0, 2))
            {
                case 0:
                case 1:
                    opponent.opponentDoAction(new Player.actionInQueue(opponent.attack));
                    opponent.createTextBubble("Grr!");
                    break;
            }
        }
        else if (ID == GameStatus.critterID[2])
        {
            switch (Random.Range(0, 2))
            {
                case 0:
                case 1:
                    opponent.opponentDoAction(new Player.actionInQueue(opponent.attack));
                    opponent.createTextBubble("Graw!");
                    break;
            }
        }
        else if (ID == GameStatus.critterID[3])
        {
            // Range(0, 3): two times in three it attacks; one time in three it only shows a bubble
            // and queues no action.
            switch (Random.Range(0, 3))
            {
                case 0:
                case 1:
                    opponent.opponentDoAction(new Player.actionInQueue(opponent.critterAttack));
                    opponent.createTextBubble("Whooo!");
                    break;
                case 2:

                    opponent.createTextBubble("Muhahah!");
                    break;
            }
        }
        else if (ID == GameStatus.critterID[4])
        {
            // One time in five it only shows a sleep line with no action queued; otherwise it
            // attacks with no bubble.
            switch (Random.Range(0, 5))
            {

                case 0:
                    opponent.createTextBubble(getDialog("gladiator_sleep"));
                    break;
                default:
                    opponent.opponentDoAction(new Player.actionInQueue(opponent.attack));
                    break;
            }
        }
        else if (ID == GameStatus.critterID[5])
        {
            switch (Random.Range(0, 2))
            {
                case 0:
                case 1:
                    opponent.opponentDoAction(new Player.actionInQueue(opponent.attack));
                    opponent.createTextBubble("Graw!");
                    break;
            }
        }
        else if (ID == GameStatus.critterID[6])
        {
            switch (Random.Range(0, 2))
            {
                case 0:
                case 1:
                    opponent.opponentDoAction(new Player.actionInQueue(opponent.critterAttack));
                    opponent.createTextBubble("Graw!");
                    break;
            }
        }
        else if (ID == GameStatus.critterID[7])
        {
            switch (Random.Range(0, 2))
            {
                case 0:
                case 1:
                    opponent.opponentDoAction(new Player.actionInQueue(opponent.critterAttack));
                    opponent.createTextBubble("Graw!");
                    break;
            }
        }
        // Reached by every critter branch and by boss branches that do not return early, so each
        // of those moves is followed by a forced sleep on the next decision.
        actionDone = true;
    }

    /// <summary>
    /// Queues the Player's opponentTransform step after a 0.1 second wait instead of acting this
    /// turn.
    /// </summary>
    public void goToNext()
    {
        Debug.Log("GO NEXT - CALLED FROM CONTROLLER @ actionNumber:" + actionNumber);
        opponent.waitFor(0.1f, new Player.actionInQueue(opponent.opponentTransform));
    }
    /// <summary>
    /// Creates one AvailableAction per entry of possibleAction. Its actionID is the index into
    /// actionList, its ID is the position in possibleAction, and it holds a fresh Action built from
    /// that entry for this enemy.
    /// </summary>
    private void createActionList()
    {
        actionsInQueueList = new List<AvailableAction>();
        for (int i = 0; i < possibleAction.Length; i++)
        {
            Action action = new Action(actionList[possibleAction[i]], currentEnemy);
            actionsInQueueList.Add(new AvailableAction(possibleAction[i], i, action, currentEnemy,opponent));
        }
    }

    /// <summary>
    /// Read-and-clear: returns true once after isDialog is set, then false until setDialog or
    /// setTransform set it again.
    /// </summary>
    private bool hasDialog()
    {
        if (isDialog)
        {
            isDialog = false;
            return true;
        }
        return false;
    }

    public void setDialog(bool val)
    {
        isDialog = val;
    }

    /// <summary>
    /// Enters the second phase with a cinematic pending and any held charge dropped, so the next
    /// boss decision plays the phase-two opening.
    /// </summary>
    public void setTransform()
    {
        isTransformed = true;
        isDialog = true;
        justTransformed = true;
        isCharging = false;
    }

    /// <summary>
    /// Case 0 returns one of three random lines; every other id falls through to "LINE!". The class
    /// name argument is used only by the first format string.
    /// </summary>
    private string getBossSpeech(int id)
    {
        switch (id)
        {
            case 0:
                switch (getRandom(3))
                {
                    case 0:
                        return string.Format("Die {0}!", gameStatus.getClass().ToLower());
                    case 1:
                        return string.Format("Here I'come!", gameStatus.getClass().ToLower());
                    case 2:
                        return string.Format("HaHaHa!", gameStatus.getClass().ToLower());
                }
                break;
            case 1:

                break;
            case 2:

                break;
        }
        return "LINE!";
    }

    private int getRandom(int possibilities)
    {
        return Random.Range(0, possibilities);
    }

    /// <summary>
    /// Uniform over positions, so repeated values act as weights; e.g. {0,0,0,1} gives 0 three
    /// times out of four. The array must not be empty.
    /// </summary>
    private int getRandomValueFromArray(int[] array)
    {
        return array[Random.Range(0, array.Length)];
    }

    /// <summary>
    /// Clears justCast and sets priority to -100 on every non-passive entry; does nothing for
    /// bosses, whose list is null.
    /// </summary>
    public void refreshActionList()
    {
        if (actionsInQueueList == null)
        {
            return;
        }
        for (int i =0; i<actionsInQueueList.Count; i++)
        {
            actionsInQueueList[i].reset();
        }
    }

    /// <summary>
    /// Same as refreshActionList, except entries with actionID 30 keep their justCast flag and
    /// priority.
    /// </summary>
    public void rechargeActionList()
    {
        if (actionsInQueueList == null)
        {
            return;
        }
        for (int i = 0; i < actionsInQueueList.Count; i++)
        {
            actionsInQueueList[i].recharge();
        }
    }

    /// <summary>
    /// Scores every entry with initialize, keeps the usable ones, and sorts them by descending
    /// priority. It then applies a two-option special case, a random rank, and frozen and berserk
    /// overrides before casting the chosen entry. It assumes at least one usable entry.
    /// </summary>
    private void doAction()
    {
        int size = 0;
        List<AvailableAction> list = new List<AvailableAction>();
        for (int i = 0; i < actionsInQueueList.Count; i++)
        {
            AvailableAction candidate = actionsInQueueList[i];
            // initialize both recomputes the entry's priority and reports whether it can be used
            // this turn; passive and already-cast entries are excluded.
            if (candidate.initialize())
            {
                size++;
                list.Add(candidate);
            }
        }
        // CompareTo is reversed, so after sorting list[0] holds the highest priority.
        list.Sort();

        // With exactly two usable entries, the list is ignored: sleep 2 times in 3, block 1 time
        // in 3.
        if (size == 2)
        {
            int[] choice = new int[] {0,0,1};
            int actionChoice = choice[Random.Range(0, choice.Length)];
            if (actionChoice == 0)
            {
                opponent.opponentDoAction(new Player.actionInQueue(opponent.sleep));
            }
            else
            {
                opponent.opponentDoAction(new Player.actionInQueue(opponent.block));
                opponent.createTextBubble(getDialog("gladiator_block"));
            }
            return;
        }

        // randomValue is 0..999. From 901 to 999 (9.9%) the second-best entry is picked when there
        // are at least two. From 51 to 900 (85%) the best is picked. From 0 to 50 (5.1%) the
        // lowest-ranked is picked. With one entry, a roll above 900 also falls to the best.
        int randomValue = Random.Range(0, 1000);
        int rankIndex = 0;
        if (randomValue > 900 && size > 1)
        {
            rankIndex = 1;
        }
        else if (randomValue > 50)
        {
            rankIndex = 0;
        }
        else
        {
            rankIndex = size - 1;
        }

        int actionID = 0;

        // While frozen, the only action allowed is a top entry scored exactly 9000 (the category 5
        // unfreeze); otherwise the turn is a sleep.
        if (opponent.getIsFrozen())
        {
            if (list[0].getPriority() == 9000)
            {
                rankIndex = 0;
            }
            else
            {
                opponent.opponentDoAction(new Player.actionInQueue(opponent.sleep));
                return;
            }
        }else if (list[0].getPriority()> 9000)
        {
            rankIndex = 0;
        }

        // Under berserk, the turn is spent sleeping unless the top entry scores 10000 or more,
        // which in practice means the berserk basic attack is usable.
        if (opponent.getBerserk()&&!opponent.getIsFrozen() && list[0].getPriority()<10000)
        {
            opponent.opponentDoAction(new Player.actionInQueue(opponent.sleep));
            return;
        }

        AvailableAction action = list[rankIndex];

        // cast flags every entry except actionID 0 as just cast, so the basic attack stays
        // available each turn while others wait for reset or recharge.
        actionID = action.cast();
        // The action-list index picks the Player move: 0 attack, 1 block, 2 shout, 3 sleep; any
        // other index is a cast prepared through setNextCast.
        switch (actionID)
        {
            case 0:
                opponent.setNextCast(action.getCastTime(), action.getActionName(),action.getAction());
                opponent.opponentDoAction(new Player.actionInQueue(opponent.attack));
                opponent.createTextBubble(getDialog("gladiator_attack"));
                break;
            case 1:
                opponent.opponentDoAction(new Player.actionInQueue(opponent.block));
                opponent.createTextBubble(getDialog("gladiator_block"));
                break;
            case 2:
                opponent.setNextCast(action.getCastTime(), action.getActionName(), action.getAction());
                opponent.opponentDoAction(new Player.actionInQueue(opponent.shout));
                break;
            case 3:
                opponent.opponentDoAction(new Player.actionInQueue(opponent.sleep));
                opponent.createTextBubble(getDialog("gladiator_sleep"));
                break;
            default:
                opponent.setNextCast(action.getCastTime(), action.getActionName(), action.getAction());
                opponent.opponentDoAction(new Player.actionInQueue(opponent.opponentCast));
                break;
        }
    }
    /// <summary>
    /// Known keys return a random line from the translator's array for that key; any other string
    /// comes back unchanged. The full-name placeholder is then replaced in either case.
    /// </summary>
    private string getDialog(string str)
    {
        string val = string.Empty;
        switch (str)
        {
            case "gladiator_attack":
                val =getRandom(gameStatus.translator.getGladiatorStringArray("gladiator_attack"));
                break;
            case "gladiator_cast":
                val =getRandom(gameStatus.translator.getGladiatorStringArray("gladiator_cast"));
                break;

            case "gladiator_self":
                val =getRandom(gameStatus.translator.getGladiatorStringArray("gladiator_self"));
                break;

            case "gladiator_charge":
                val =getRandom(gameStatus.translator.getGladiatorStringArray("gladiator_charge"));
                break;

            case "gladiator_sleep":
                val =getRandom(gameStatus.translator.getGladiatorStringArray("gladiator_sleep"));
                break;

            case "gladiator_block":
                val =getRandom(gameStatus.translator.getGladiatorStringArray("gladiator_block"));
                break;
            default:
                val=str;
                break;
        }

        val = val.Replace("##gladiator_name_full##", string.Empty + GladiatorNamer.getFullName());
        return val;
    }

    /// <summary>
    /// Uniform random element; the array must not be empty.
    /// </summary>
    private string getRandom(string[] array)
    {
        return array[Random.Range(0, array.Length)];
    }
}

/// <summary>
/// Wraps one enemy action for decision making, holding a priority recomputed each turn and a
/// just-cast flag that keeps it out of the choice until reset or recharge. Sorting orders entries
/// by descending priority.
/// </summary>
public class AvailableAction : System.IComparable<AvailableAction>
{
    //READONLY / READ TO / ACCESS FROM OpponentController
    public int actionID;

    //GIVEN
    private bool justCast;
    public int ID;
    private bool isPassive;

    //SET OR GIVEN THROUGHOUT BATTLE
    private Action action;
    private Enemy currentEnemy;
    private Player opponent;

    //SET ON INITIALISATION
    private int priority;

    /// <summary>
    /// Category -1 marks the action as passive; passive entries are never offered by initialize and
    /// are untouched by reset and recharge.
    /// </summary>
    public AvailableAction(int actionID,int ID, Action action,Enemy currentEnemy,Player opponent)
    {
        this.opponent = opponent;
        this.action = action;
        this.actionID = actionID;
        this.ID = ID;
        this.currentEnemy = currentEnemy;
        if (action.category == -1)
        {
            isPassive = true;
        }
    }

    public Action getAction()
    {
        return action;
    }

    /// <summary>
    /// Marks the entry as used unless it is the basic attack (actionID 0), and returns the
    /// action-list index for the caller's switch.
    /// </summary>
    public int cast()
    {
        if (actionID != 0)
        {
            justCast = true;
        }
        return actionID;
    }
    public bool getCast()
    {
        return justCast;
    }

    /// <summary>
    /// Makes the entry usable again and lowers its priority to -100 until the next initialize
    /// rescores it.
    /// </summary>
    public void reset()
    {
        if (isPassive)
        {
            return;
        }
        justCast = false;
        priority = -100;
    }

    /// <summary>
    /// Like reset, but entries with actionID 30 are skipped as well as passives.
    /// </summary>
    public void recharge()
    {
        if (isPassive || actionID==30)
        {
            return;
        }
        justCast = false;
        priority = -100;
    }

    public float getCastTime()
    {
        return action.getCastTime();
    }

    public string getActionName()
    {
        return action.getName();
    }

    public string getActionTitle()
    {
        return action.getTitle();
    }

    /// <summary>
    /// Reversed comparison: an entry with higher priority compares as smaller, so List.Sort puts it
    /// first; e.g. 300 sorts before 150.
    /// </summary>
    public int CompareTo(AvailableAction other)
    {
        if (other.priority > priority)
        {
            return 1;
        }

        if (other.priority < priority)
        {
            return -1;
        }
        return 0;
    }

    public override string ToString()
    {
        return string.Format("ID: {0} - Action: {1}",ID,action.getTitle());
    }

    public int getPriority()
    {
        return priority;
    }

    /// <summary>
    /// Returns whether the action is usable now and sets its priority. Passive or just-cast entries
    /// lose 1000 more priority on every call until reset. When the enemy cannot afford the action,
    /// or its condition fails, the previous priority is kept and false is returned.
    /// </summary>
    public bool initialize()
    {
        if (isPassive||justCast)
        {
            priority -= 1000;
            return false;
        }

        bool val = false;
        // Index 3 (sleep in doAction) is always usable and keeps its current priority unchanged.
        if (actionID==3)
        {
            val = true;
            return true;
        }

        float currentStamina = currentEnemy.currentSP;
        float currentMana = currentEnemy.currentMP;
        float currentHealth = currentEnemy.currentHP;
        float currentHealthPercent = currentEnemy.getPercentHP();

        if (action.getStaminaCost() <= currentStamina && action.getManaCost() <= currentMana)
        {
            if (opponent.getBerserk())
            {
                Debug.Log("Has Berserk - 9000000");
                // Under berserk the basic attack gets 9000000, which doAction treats as a forced
                // choice; other actions go on to normal scoring.
                if (actionID == 0)
                {
                    val =  true;
                    priority = 9000000;
                    return val;
                }
            }

            switch (action.category)
            {
                case 0:                     //DAMAGE BASED
                    priority =150;
                    val = true;
                    break;
                case 1:
                    priority = 10;              //SUPPORT BASED
                    val = true;
                    break;
                case 2:                         //HP BASED (HEAL/BLOCK/ABSORB)
                    // Health-driven scoring: at 90% or more the action is withheld; above 80% it
                    // gets 10, above 50% it gets 100, otherwise 200. E.g. at 60% health it scores
                    // 100.
                    if (currentHealthPercent >= 0.9f)
                    {
                        priority = -100;
                        val = false;
                    }else if(currentHealthPercent>0.8f){
                        priority = 10;
                        val = true;
                    }else if(currentHealthPercent>0.5f){
                        priority = 100;
                        val = true;
                    }else{
                        priority = 200;
                        val = true;
                    }

                    break;
                case 3:                             //BUFF (OPPONENT FIXED)
                    // Offered at 300 only while the opponent does not already have an effect with
                    // this action's name.
                    if (!opponent.hasEffect(action.getName()))
                    {
                        priority = 300;
                        val = true;
                    }
                    break;
                case 4:                             //OPPONENT FIXED
                    // Same rule as category 3, but it checks for the effect on the opposing side.
                    if (!opponent.getOpponent().hasEffect(action.getName()))
                    {
                        priority = 300;
                        val = true;
                    }
                    break;
                case 5:                             //FROZEN
                    // Scores exactly 9000 when frozen, which is the value doAction accepts while
                    // frozen.
                    if (opponent.getIsFrozen())
                    {
                        priority = 9000;
                        val = true;
                    }
                    break;
                case 6:                             //SELF FIXED
                    if (!opponent.hasEffect(action.getName()))
                    {
                        priority = 100;
                        val = true;
                    }
                    break;
                case 103:                                   //MP supply
                    // MP at or below 30% scores 1000, up to 70% scores 100, above that the action
                    // is withheld.
                    if (currentEnemy.getMPRatio() <= 0.3f)
                    {
                        priority = 1000;
                        val = true;
                    }else if (currentEnemy.getMPRatio() <= 0.7f)
                    {
                        priority = 100;
                        val = true;
                    }
                    else
                    {
                        priority = -100;
                        val = false;
                    }
                    break;
                case 104:                                   //SP supply
                    // Always usable: 1000 when SP is at or below 90%, otherwise 100.
                    if (currentEnemy.getSPRatio() <= 0.9f)
                    {
                        priority = 1000;
                        val = true;
                    }
                    else
                    {
                        priority = 100;
                        val = true;
                    }
                    break;

            }
        }
        // Any category not listed above leaves val false, so such actions are never offered.
        return val;
    }

}
