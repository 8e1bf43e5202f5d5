/*
 * Forwards animation calls to a GlobalPointsPanel, which setGlobalPointsPanel must supply before
 * animateNextPoint runs.
 */
using UnityEngine;

public class ScoreAnimator : MonoBehaviour {

    private GlobalPointsPanel globalPointsPanel;
    
	public void animateNextPoint()	{
        globalPointsPanel.startAnimation();
    }

    public void setGlobalPointsPanel(GlobalPointsPanel globalPointsPanel) {
        this.globalPointsPanel = globalPointsPanel;
    }
}
