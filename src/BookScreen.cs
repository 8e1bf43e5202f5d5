/*
 * Shows a book page with three random actions for the book's type. The slots are set to location
 * 2, so their clicks open AbilityPanel's book description.
 */
using UnityEngine;
using UnityEngine.UI;

public class BookScreen : MonoBehaviour {

    public GameStatus gameStatus;

    public Image bookImage;
    string bookName;
    public ActionSlot[] actionSlots = new ActionSlot[3];
    public GameObject descriptionObject;

    public void readBook(string bookName, Sprite bookSprite) {
        this.gameObject.SetActive(true);
        this.bookName = bookName;
        this.bookImage.sprite = bookSprite;
        generateAbilities();
    }

    void generateAbilities() {
        // Known tome names map to types 0, 1, 2 and 4; any other name leaves the slots as they
        // were.
        switch (bookName){
            case "Tome of Telum":
                this.addAbilitiesToPanel(0);
                break;
            case "Tome of Salutem":
                this.addAbilitiesToPanel(1);
                break;
            case "Tome of Infernum":
                this.addAbilitiesToPanel(2);
                break;
            case "Tome of Power":
                this.addAbilitiesToPanel(4);
                break;
        }
    }

    public void addAbilitiesToPanel(int type) {
        if (type == 3)
            return;

        
        int value = RandomValue.getRandomValueFromArray(new int[] { 0, 1, 2 });
        // getRandomActions must return at least as many entries as there are slots.
        SavedAction[] savedActionList = gameStatus.getRandomActions(type, 3);

        for (int i = 0; i < actionSlots.Length; i++) {
            actionSlots[i].addActionToSlot(savedActionList[i]);
            actionSlots[i].setLocation(2);
        }
    }

    public static int getClassType(string className) {
        // Picks a type at random, and repeated entries make a value more likely if each entry is
        // equally likely to be drawn. For example, Warrior gets 1 from three of six entries and 2
        // from one.
        switch(className) {
            case "Warrior":
                return RandomValue.getRandomValueFromArray(new int[] { 0, 0, 1, 1, 1, 2 });
            case "Rogue":
                return RandomValue.getRandomValueFromArray(new int[] { 0, 0, 1, 1, 1, 1, 2 });
           default:
                return RandomValue.getRandomValueFromArray(new int[] { 0, 1, 2, 2, 2 });


        }
    }

    public void hide() {
        this.gameObject.SetActive(false);
    }
}
