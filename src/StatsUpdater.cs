/*
 * Refreshes a stats panel each time it is enabled. It highlights the attribute background and
 * main-attribute icon for the player's class, writes a coloured hunger line, and hides the plus
 * signs when no stat points are left to spend.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsUpdater : MonoBehaviour {

    public GameStatus gameStatus;
    public Image[] attributeBackgroundImage = new Image[3];
    public Image mainAttributeImage;
    public Sprite[] sprite=new Sprite[3];
    public Text hungerText;
    bool isCreated;
    public GameObject[] plusSigns;
    // Use this for initialization
    void OnEnable () {
        // Returns only when no GameStatus is assigned and no refresh has completed yet.
        if (gameStatus == null && !isCreated) {
            return;
        }

        for (int i = 0; i < attributeBackgroundImage.Length; i++) {
            attributeBackgroundImage[i].color = new Color(1, 1, 1);
        }

        // Warrior highlights slot 0, Rogue slot 1, and any other class string slot 2, after all
        // three have been reset to white.
        switch (gameStatus.getClass()) {
            case "Warrior": {
                    attributeBackgroundImage[0].color = new Color(1, 0.3f, 0.3f);
                    mainAttributeImage.sprite = sprite[0];
                    break;
                }
            case "Rogue": {
                    attributeBackgroundImage[1].color = new Color(1, 0.3f, 0.3f);
                    mainAttributeImage.sprite = sprite[1];
                    break;
                }
            default: {
                    attributeBackgroundImage[2].color = new Color(1, 0.3f, 0.3f);
                    mainAttributeImage.sprite = sprite[2];
                    break;
                }

        }

        if (hungerText != null) {            
            float percent = gameStatus.getPlayer().getHungerPercent() *100;
            string hungerColor = gameStatus.getPlayer().getHungerColor();
                       
            // The hunger fraction is scaled to a percentage, truncated, and shown as the
            // remainder; for example, 0.257 gives 25.7, truncated to 25, shown as 75%. The text is
            // wrapped in a rich-text colour tag.
            hungerText.text = string.Format("<color={1}>: {0}%</color>", (100-(int)percent), hungerColor);
        }
        isCreated = true;
        checkForPoints();
	}

    void checkForPoints() {
        if (plusSigns == null)        
            return;        
        int pointsToAllocate = gameStatus.getPointsToAllocate();
        // Plus signs are only ever hidden here; when points are available they keep whatever state
        // they already had.
        if (pointsToAllocate==0) {
            for (int i=0;i<plusSigns.Length;i++) {
                plusSigns[i].SetActive(false);
            }            
        }
        
    }
}
