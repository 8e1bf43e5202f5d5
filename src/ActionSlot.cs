/*
 * One slot that shows a saved action's icon and level. It is used in the library, the learned
 * panel and the book screen, told apart by location (0, 1, or 2 as set by BookScreen). A click is
 * routed by location to AbilityPanel's description methods, and library and learned slots point at
 * each other through learnedActionSlot.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ActionSlot : MonoBehaviour {

    public AbilityPanel abilityPanel;
    public GameObject actionObject;
    public Image actionImage;
    public Text levelText;
    public GameObject emptyBackground;
    public Image backgroundImage;

    public SavedAction savedAction;       // the action saved in this slot
    public ActionSlot learnedActionSlot;  // if the saved action is in the LEARNED panel	
    int location; // if this button is a LEARNED button
    GameStatus gameStatus;
    bool isEmpty = true;    // if no action is saved in this slot	
    
   
    /*
        Location Code:
        0 - Action Panel
        1 - Learned Panel
    */

    void Awake() {
        // gameStatus is copied only when abilityPanel is already assigned.
        if (abilityPanel == null)
            return;
        gameStatus = abilityPanel.gameStatus;
    }

    public void addActionToSlot(SavedAction savedAction)   {
        // Stores the action and refreshes its level text. An ID of -1 returns early, so the icon
        // stays hidden and isEmpty keeps its previous value.
        this.savedAction = savedAction;

        updateText();
        
        if (savedAction.getActionID() == -1) {
            // Slot is EMPTY
            return;
        }
        actionImage.sprite = savedAction.getSprite();
        actionObject.SetActive(true);
        emptyBackground.SetActive(false);
        isEmpty = false;
    }

    public void updateText()    {

        // Shows "Lv N" only above level 1, so level 3 shows "Lv 3" and level 1 shows nothing. With
        // no action there is no change.
        if (savedAction == null) {
            return;
        }
        if (savedAction.getLevel() > 1) {
            if (actionObject.activeSelf)
                actionObject.SetActive(true);
            levelText.text = string.Format("Lv {0}", savedAction.getLevel());
        } else {
            levelText.text = string.Empty;
        }

    }

    public bool isEmptySlot() {
        return this.isEmpty;
    }
    /*
        In ability closed, ability open (not taking into account learned).
    */
    public void showActionDescription(){
        Debug.Log("Location " + this.location);
        //Book 
        if(location == 0) {
            Debug.Log("Location: 0 - Showing Description for " + this);
            abilityPanel.showDescription(this); //In library / other screen (0)
        } else if (location == 1) {
            Debug.Log("Location: 1 - Showing Description for " + learnedActionSlot);
            abilityPanel.showDescription(learnedActionSlot); // in ability open already learned (1)
        } else {
            abilityPanel.showDescriptionBook(this); //In book (2)
        }
        
    }

    public void learn(ActionSlot actionSlot) {
        this.learnedActionSlot = actionSlot;
    }

    public bool isLearnedSlotEmpty() {
        return this.learnedActionSlot == null;
    }

    public void unlearn() {
        // Marks library and learned slots empty, while book slots (location 2) keep their flag.
        // The icon is then hidden and the empty background shown.
        if (location == 0) {
            this.isEmpty = true;
        } else if (location == 1) {
            this.isEmpty = true; 
        }
        savedAction.unlearnAction();
        actionObject.SetActive(false);
        emptyBackground.SetActive(true);
    }
    public void setLocation(int i) {
        // Location 1 highlights the linked library slot, so learnedActionSlot must be set first.
        this.location = i;
        if (location == 1) {
            learnedActionSlot.select();
        }
    }

    public void select() {
        // Enables this object's Image, which serves as the highlight, and hides the empty
        // background.
        this.GetComponent<Image>().enabled = true;
        emptyBackground.SetActive(false);
    }

    public void deselect() {
        Debug.Log("Deselect child number: " + this.transform.parent.childCount);
        this.GetComponent<Image>().enabled = false;
    }

    public void setLock() {
        // The locked and empty sprites come from the panel, so abilityPanel must be set.
        this.backgroundImage.sprite = abilityPanel.lockedSprite;
    }

    public void setUnlock() {
        this.backgroundImage.sprite = abilityPanel.emptySprite;
    }

    public int getLocation() {
        return location;
    }

}
