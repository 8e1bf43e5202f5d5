/*
 * Mirrors the main HUD onto a second set of bars and labels. update copies the experience ratio,
 * plus GameStatus's own HP, MP and SP fill amounts and texts; other code must call it.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatusUpdater : MonoBehaviour {

    public Image expBar;
    public Image hpBar;
    public Image mpBar;
    public Image spBar;

    public Text hpText;
    public Text mpText;
    public Text spText;

    public GameStatus gameStatus;

    public StatusUpdater() {

    }

    public void update() {
        expBar.fillAmount = gameStatus.getExpRatio();
        hpBar.fillAmount = gameStatus.barHP.fillAmount;
        mpBar.fillAmount = gameStatus.barMP.fillAmount;
        spBar.fillAmount = gameStatus.barSP.fillAmount;
        hpText.text = gameStatus.txtHP.text;
        mpText.text = gameStatus.txtMana.text;
        spText.text = gameStatus.txtStamina.text;

    }
}
