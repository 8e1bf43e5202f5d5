/*
 * Builds and runs the ability screen: a library of 21 action slots and a learned panel of 9, both
 * filled from the saved action list in GameStatus. Awake registers the panel, then builds and
 * loads the slots once. A click on a slot goes through showDescription or showDescriptionBook,
 * which store that slot in actionSlot. learn, unlearn, forget and addToLibrary then act on
 * whichever slot was stored last. A learned slot and its library slot point at each other through
 * learnedActionSlot, and changes are written back with gameStatus.saveActions and
 * PlayerPrefs.Save.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AbilityPanel : MonoBehaviour {

    public GameStatus gameStatus;
    public GameObject actionSlotPrefab;
    public Transform learnedSlotPanel;
    public GameObject actionDescriptionObject;
    public GameObject buttonPanel;
    public GameObject bookButtonPanel;
    private SavedAction[] savedActionList;
    /// <summary>
    /// Library slots. addActionToPanel shows a new action and stores it in the saved list at the
    /// same index, and it reads the saved list by slot index when it raises a duplicate's level.
    /// </summary>
    private ActionSlot[] actionSlotList = new ActionSlot[21];
    /// <summary>
    /// Learned slots. loadActions hides the first four, and refreshSlots unlocks only indices 4 to
    /// 3 plus the ability value.
    /// </summary>
    private ActionSlot[] learnedActionSlotList = new ActionSlot[9];
    public Sprite emptySprite;
    public Sprite lockedSprite;

    /// <summary>
    /// The slot last passed to showDescription or showDescriptionBook, or set by loadActions and
    /// unlearnLast. learn, unlearn, forget, addToLibrary and both slot searches read it, so it must
    /// be set before they run.
    /// </summary>
    private ActionSlot actionSlot = null;
    public CameraController cameraController;

    public GameObject abilityButtonArrow;
    /// <summary>
    /// Stops initiate from building a second set of slots when it is called again after Awake.
    /// </summary>
    private bool isInitiated = false;
    
    /// <summary>
    /// Each saved entry is placed in the library at its slotID, including empty ones (ID -1). A
    /// learned entry first sets actionSlot to its library slot, so loadLearnedAction can link the
    /// pair.
    /// </summary>
    void loadActions() {
        savedActionList = gameStatus.getSavedActionList();
        for (int i = 0; i < savedActionList.Length; i++) {
            if (savedActionList[i].getActionID() != -1) {
                loadAction(savedActionList[i]); // LOAD EVERY Action
                if (savedActionList[i].isLearned) {
                    actionSlot = actionSlotList[savedActionList[i].slotID];
                    loadLearnedAction(savedActionList[i]); // Load LEARNED Action
                }
            } else {
                loadAction(savedActionList[i]); // LOAD EVERY Action
            }
        }

        // The first four learned slots are hidden after loading. They stay in the list and
        // findEmptyLearnedSlotID still searches them.
        for (int i = 0; i < 4; i++) {
            learnedActionSlotList[i].gameObject.SetActive(false);
        }
    }

    private void updateText(string str, string color) {
        if (gameStatus == null) {
            return;
        }
        gameStatus.updateHistoryText(str, color);
    }


    /// <summary>
    /// Returns the library index used, or -1 when the library is full or already holds the action;
    /// in the duplicate case the existing entry gains a level instead. Duplicates are found by
    /// comparing with actionSlot, so actionSlot must hold this same action.
    /// </summary>
    private int addActionToPanel(SavedAction savedAction) {
        int emptySlot = findEmptySlotID();

        Debug.Log("EMPTY SLOT at: " + emptySlot);

        // -100 means the library is full. Any other negative value is the negated index, less
        // one, of the slot already holding this action.
        if (emptySlot == -100) {
            // NO KNOWLEDGE SLOT IS EMPTY!
            Debug.Log("NO EMPTY ACTION SLOTS");
            return -1;
        } else if (emptySlot < 0) {
            // KNOWLEDGE ALREADY LEARNED
            emptySlot = -emptySlot - 1;
            // Example: a match in library slot 3 comes back as -4 and turns into 3 again, so the
            // saved entry at index 3 is levelled.
            gameStatus.getSavedActionList()[emptySlot].addLevel();
            this.updateText(string.Format("Your knowledge of {0} has improved.", gameStatus.getAction(savedAction.getActionID()).getTitle()), "lime");
            return -1;
        }

        this.updateText(string.Format(gameStatus.translator.translate("successful_learned"),
            gameStatus.getAction(savedAction.getActionID()).getTitle()), "lime");

        // The action takes the free index as its slot before it is shown, stored at that same
        // index in the saved list and saved at once.
        savedAction.initiate(emptySlot, 0, savedAction.getActionID());
        actionSlotList[emptySlot].addActionToSlot(savedAction);
        actionSlotList[emptySlot].setLocation(0);
        gameStatus.getSavedActionList()[emptySlot] = savedAction;
        gameStatus.saveActions();
        PlayerPrefs.Save();
        return emptySlot;
    }

    /// <summary>
    /// Links the shown library slot (actionSlot) with the first free learned slot and saves. A full
    /// panel, or an action that is already learned, is only logged.
    /// </summary>
    private void addActionToLearnedPanel(SavedAction savedAction) {
        int emptyLearnedSlot = findEmptyLearnedSlotID();

        if (emptyLearnedSlot == -1) {
            // NO KNOWLEDGE SLOT IS EMPTY!
            Debug.Log("NO EMPTY LEARNED ACTION SLOTS");
        } else if (emptyLearnedSlot == -2) {
            // KNOWLEDGE ALREADY LEARNED
            Debug.Log("ABILITY " + savedAction.getActionID() + " ALREADY LEARNED");
        } else {
            savedAction.learnAction(emptyLearnedSlot);
            learnedActionSlotList[emptyLearnedSlot].addActionToSlot(savedAction);
            // Both links are set before setLocation(1), because setLocation highlights the learned
            // slot's linked library slot and needs that link to exist.
            learnedActionSlotList[emptyLearnedSlot].learnedActionSlot = actionSlot;
            actionSlot.learnedActionSlot = learnedActionSlotList[emptyLearnedSlot];
            learnedActionSlotList[emptyLearnedSlot].setLocation(1);
            gameStatus.saveActions();
            PlayerPrefs.Save();
        }
    }


    /// <summary>
    /// Unlearns every learned slot at index 4 plus the ability value or higher, which are the ones
    /// refreshSlots leaves locked. With ability 2, slots 6 to 8 are checked.
    /// </summary>
    public void unlearnLast()
    {

        int slot = 4 + gameStatus.getAbility();
        try
        {

            for (int i = slot; i < learnedActionSlotList.Length; i++)
            {
                // actionSlot is reused as the loop cursor because unlearnCurrentSlot acts on it. A
                // learned slot counts as filled when it links back to a library slot.
                actionSlot = learnedActionSlotList[i];
                if (!actionSlot.isLearnedSlotEmpty())
                {
                    Debug.Log("Slot: " + i + " is NOT EMPTY");

                    unlearnCurrentSlot();
                }
            }

        } catch (System.Exception) { }
    }
    
    
    /// <summary>
    /// The saved slotID indexes actionSlotList directly, so it must lie in 0 to 20.
    /// </summary>
    void loadAction(SavedAction savedAction) {
        int slot = savedAction.slotID;
        savedAction.initiate(slot, 0, savedAction.getActionID());
        actionSlotList[slot].addActionToSlot(savedAction);
        actionSlotList[slot].setLocation(0);
    }

    void loadLearnedAction(SavedAction savedAction) {
        int slot = savedAction.learnedSlotID;

        savedAction.learnAction(slot);
        learnedActionSlotList[slot].addActionToSlot(savedAction);
        // loadActions must point actionSlot at the matching library slot beforehand. Both links
        // are made before setLocation(1), which highlights the linked library slot.
        learnedActionSlotList[slot].learnedActionSlot = actionSlot;
        actionSlot.learnedActionSlot = learnedActionSlotList[slot];
        learnedActionSlotList[slot].setLocation(1);
    }

    /// <summary>
    /// Builds the 21 library slots under this object and gives each one a reference back to this
    /// panel for its click handling.
    /// </summary>
    void generateActionSlots() {
        for (int i = 0; i < 21; i++) {
            GameObject actionSlot = Instantiate(actionSlotPrefab);
            Transform transform = actionSlot.GetComponent<Transform>();
            transform.SetParent(this.transform);
            // SetParent keeps the world transform by default, so local scale is reset to 1 under
            // the new parent.
            transform.localScale = new Vector3(1, 1, 1);
            ActionSlot actionSlotScript = transform.GetComponent<ActionSlot>();
            actionSlotScript.abilityPanel = this;
            actionSlotList[i] = actionSlotScript;
        }
    }

    void generateLearnedSlots() {
        for (int i = 0; i < 9; i++) {
            GameObject actionSlot = Instantiate(actionSlotPrefab);
            Transform transform = actionSlot.GetComponent<Transform>();
            transform.SetParent(learnedSlotPanel);
            transform.localScale = new Vector3(1, 1, 1);
            ActionSlot actionSlotScript = transform.GetComponent<ActionSlot>();
            actionSlotScript.abilityPanel = this;
            learnedActionSlotList[i] = actionSlotScript;
        }
    }

    /// <summary>
    /// Refreshes the level text on every slot, locks all learned slots, then unlocks indices 4 to 3
    /// plus the ability value. With ability 2, slots 4 and 5 open, while 0 to 3 and 6 to 8 keep the
    /// locked sprite.
    /// </summary>
    public void refreshSlots() {
        for (int i = 0; i < actionSlotList.Length; i++) {
            actionSlotList[i].updateText();
        }

        int ability = gameStatus.getAbility();
        for (int i = 0; i < learnedActionSlotList.Length; i++) {
            learnedActionSlotList[i].updateText();
            learnedActionSlotList[i].setLock();
            if (i > 3 && i < 4 + ability) {
                learnedActionSlotList[i].setUnlock();
            }
        }
    }

    /// <summary>
    /// Returns -2 if the action in actionSlot already fills a learned slot, otherwise the first
    /// empty index among the allowed ones, otherwise -1.
    /// </summary>
    int findEmptyLearnedSlotID() {
        for (int i = 0; i < learnedActionSlotList.Length; i++) {
            if (!learnedActionSlotList[i].isEmptySlot() && actionSlot != null && actionSlot.savedAction != null) {
                if (learnedActionSlotList[i].savedAction.getActionID() == actionSlot.savedAction.getActionID()) {
                    return -2;
                }
            }
        }

        // The bound is 9 minus (5 minus ability), which equals 4 plus ability. With ability 2,
        // slots 0 to 5 are searched: the four hidden ones and the unlocked ones.
        for (int i = 0; i < learnedActionSlotList.Length - (5 - gameStatus.getAbility()); i++) {
            if (learnedActionSlotList[i].isEmptySlot()) {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// The duplicate search runs before the free-slot search, so an action already in the library
    /// is never stored twice. With no match and no free slot, the method returns -100.
    /// </summary>
    int findEmptySlotID () {
        for (int i = 0; i < actionSlotList.Length; i++) {
            if (!actionSlotList[i].isEmptySlot() && actionSlot != null && actionSlot.savedAction != null) {
                if (actionSlotList[i].savedAction.getActionID() == actionSlot.savedAction.getActionID()) {
                    // Returns the negated index less one (slot 0 gives -1) so the caller can tell
                    // a duplicate from a free slot.
                    return -i - 1;
                }
            }
        }

        for(int i = 0; i < actionSlotList.Length; i++) {
            if (actionSlotList[i].isEmptySlot()) {
                return i;
            }
        }
        return -100;
    }

    /// <summary>
    /// Registers this panel with GameStatus, then builds and loads the slots.
    /// </summary>
    void Awake() {
        gameStatus.setAbilityPanel(this);
        initiate();
    }

    /// <summary>
    /// Public and guarded by isInitiated, so it can be called before or after Awake and the slots
    /// are built and loaded only once.
    /// </summary>
    public void initiate()  {
        
        if (isInitiated == true)
            return;

        generateActionSlots();
        generateLearnedSlots();
        loadActions();
        isInitiated = true;
    }

    //FOR EQUIPPED Abilities
    public void showDescription(ActionSlot actionSlot)  {
        // Opens the description with the equipped-ability buttons. actionSlot is a library slot
        // here, because a learned slot passes its linked library slot.
        Debug.Log("Show Description for " + actionSlot);
        this.actionSlot = actionSlot;
        actionDescriptionObject.SetActive(true);
        buttonPanel.SetActive(true);
        initiateAbilityDescription();
    }

    public void hideDescription() {
        actionDescriptionObject.SetActive(false);
        buttonPanel.SetActive(false);
    }

    /// <summary>
    /// Looks up the Action for the slot's saved ID and hands both to the two-argument
    /// ActionDescription overload.
    /// </summary>
    void initiateAbilityDescription() {
        int actionID = actionSlot.savedAction.getActionID();
        Action action = gameStatus.getActionByID(actionID);
        actionDescriptionObject.GetComponent<ActionDescription>().initiateDescription(action, actionSlot.savedAction);
    }

    //FOR BOOKS 

    public void addToLibrary() {
        // actionSlot here is the book slot chosen in showDescriptionBook. The book effect runs
        // only when a new library slot was filled, not when a duplicate was levelled.
        Debug.Log("ADDING TO LIB" + actionSlot.savedAction);
        int slotIndex = addActionToPanel(actionSlot.savedAction);
        Debug.Log("Value:" + slotIndex);

        if (slotIndex < 0) {
            // Something was wrong
            Debug.Log("Could not add to library");
            return;
        }
        


        createBookEffect();
    }

    public void hideButtonArrow() {
        // The arrow shown by createBookEffect stays visible until this is called.
        abilityButtonArrow.SetActive(false);
    }

    public void showDescriptionBook(ActionSlot actionSlot) {
        Debug.Log("Show Description for " + actionSlot);
        this.actionSlot = actionSlot;
        actionDescriptionObject.SetActive(true);
        bookButtonPanel.SetActive(true);
        initiateAbilityDescription();
    }

    public void hideDescriptionBook() { 
        actionDescriptionObject.SetActive(false);
        bookButtonPanel.SetActive(false);
    }

    public void learn() {
        // Learns the action of the shown library slot, then closes the description.
        gameStatus.playSound("book");
        addActionToLearnedPanel(actionSlot.savedAction); 
        hideDescription();
    }

    public void unlearn() {
        // Refuses when the shown action is not learned, or when the learned copy's ID is below 4.
        // Otherwise it clears the learned slot, drops the link and removes the library slot's
        // highlight.
        gameStatus.playSound("book");
        Debug.Log("Trying to UNLEARN");
        if (actionSlot.savedAction == null) {
            Debug.Log("ERROR savedAction is NULL");
            return;
        }
        Debug.Log("Unlearning " + actionSlot.savedAction);
        if (!actionSlot.savedAction.isLearned) {
            Debug.Log("Action is NOT learned.");
            return;
        }
        if (actionSlot.learnedActionSlot.savedAction.getActionID() < 4) {
            Debug.Log("Cannot unlearn main abilities.");
            return;
        }


        actionSlot.learnedActionSlot.savedAction.unlearnAction();
        actionSlot.learnedActionSlot.unlearn();
        actionSlot.learnedActionSlot = null;
        actionSlot.deselect();
        hideDescription();

    }


    public void forget()
    {
        // Runs the same checks and steps as unlearn.
        gameStatus.playSound("book");

        Debug.Log("Trying to Forget");
        if (actionSlot.savedAction == null)
        {
            Debug.Log("ERROR savedAction is NULL");
            return;
        }
        Debug.Log("Unlearning " + actionSlot.savedAction);
        if (!actionSlot.savedAction.isLearned)
        {
            Debug.Log("Action is NOT learned.");
            return;
        }
        if (actionSlot.learnedActionSlot.savedAction.getActionID() < 4)
        {
            Debug.Log("Cannot unlearn main abilities.");
            return;
        }


        actionSlot.learnedActionSlot.savedAction.unlearnAction();
        actionSlot.learnedActionSlot.unlearn();
        actionSlot.learnedActionSlot = null;
        actionSlot.deselect();
        hideDescription();
    }



    void unlearnCurrentSlot()
    {
        // Unlearns from the learned-slot side, since unlearnLast sets actionSlot to a learned
        // slot. The library slot is reached through the link and only deselected, and actionSlot
        // is cleared afterwards.
        Debug.Log("Trying to UNLEARN");
        if (actionSlot.savedAction == null)
        {
            Debug.Log("ERROR savedAction is NULL");
            return;
        }
        Debug.Log("Unlearning " + actionSlot.savedAction);
        if (!actionSlot.savedAction.isLearned)
        {
            Debug.Log("Action is NOT learned.");
            return;
        }
        // The ID check reads this slot's own action, because this is the learned slot.
        if (actionSlot.savedAction.getActionID() < 4)
        {
            Debug.Log("Cannot unlearn main abilities.");
            return;
        }


        actionSlot.savedAction.unlearnAction();
        actionSlot.unlearn();
        actionSlot.learnedActionSlot.deselect();
        actionSlot = null;

    }

    private void createBookEffect() {
        // Closes the inventory's book screen and item description, plays the player effect and a
        // vertical shake, returns to the main menu and shows the ability button arrow.
        Inventory inventory = gameStatus.inventory.GetComponent<Inventory>();
        inventory.floatItemSprite();
        inventory.readBookScreen.hide();
        inventory.menuFinder.closeItemDescription();

        gameStatus.getPlayer().createBookExplosion();

        cameraController.verticalShake();
        hideDescriptionBook();
        gameStatus.Canvas.GetComponent<MenuManager>().goToMainMenu();

        abilityButtonArrow.SetActive(true);
    }

    public void cancelBook() {
        // Closes the same screens as createBookEffect without learning anything, with an error
        // sound and a horizontal shake instead.
        Inventory inventory = gameStatus.inventory.GetComponent<Inventory>();
        inventory.floatItemSprite();
        inventory.readBookScreen.hide();
        inventory.menuFinder.closeItemDescription();
        hideDescriptionBook();
        gameStatus.Canvas.GetComponent<MenuManager>().goToMainMenu();
        GameStatus.playError();
        cameraController.horizontalShake();
    }
}
