using UnityEngine;

public class ScoreAnimator : MonoBehaviour {

    private GlobalPointsPanel gpp;
    public ScoreAnimator()    {    }
    
	public void animateNextPoint()	{
        gpp.startAnimation();
    }

    /// <summary>
    /// Must be called before animateNextPoint, which uses the panel without checking it.
    /// </summary>
    public void setGlobalPointsPanel(GlobalPointsPanel globalPointsPanel) {
        this.gpp = globalPointsPanel;
    }
}
