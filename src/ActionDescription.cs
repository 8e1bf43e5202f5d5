/*
 * Fills a description panel's title, text, cost and image from an Action. Only the title field is
 * required; the other three are skipped when unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActionDescription : MonoBehaviour {

    public Text actionTitle;
    public Text actionDescription;
    public Text actionCost;
    public Image actionImage;
    public GameStatus gameStatus;

    public void initiateDescription(Action action) {

        
        // This overload also sets each text it fills to Translator.currentFont.
        actionTitle.text = action.getTitle();
        actionTitle.font = Translator.currentFont;

        if (actionDescription != null) {
            actionDescription.text = action.getDescription();
            actionDescription.font = Translator.currentFont;
        }

        if (actionCost != null) {
            actionCost.font = Translator.currentFont;
            actionCost.text = action.getActionCost();
        }
            

        if (actionImage != null) {
            actionImage.sprite = gameStatus.getActionSprite(action.getName());
        }
    }

    public void initiateDescription(Action action, SavedAction savedAction)
    {
        // AbilityPanel uses this overload, which sets the same fields but leaves fonts unchanged.
        actionTitle.text = action.getTitle();

        if (actionDescription != null)
            actionDescription.text = action.getDescription();

        if (actionCost != null)
            actionCost.text = action.getActionCost();

        if (actionImage != null) {
            actionImage.sprite = gameStatus.getActionSprite(action.getName());
        }
    }


}
