/*
 * A bar with a trailing second image. initiate sets a new target ratio, moving one image at once
 * and leaving the other to catch up. update, called each frame by other code, moves the trailing
 * value toward the target after a 0.2s pause and returns false when it arrives.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrailingBar : MonoBehaviour {

    public Image trailImage;
    public Image selfImage;
    float timeAlive;
    float trailSpeed=1;
    float targetRatio=1;
    float currentRatio=1;
	// Use this for initialization
	public TrailingBar initiate (float targetRatio) {
        // An unchanged target returns null, telling the caller there is nothing to animate.
        if (targetRatio == currentRatio) {
            selfImage.fillAmount = targetRatio;
            return null;
        }
        this.targetRatio = targetRatio;        
        // On a decrease, the main bar drops at once and the trail image shrinks after it. On an
        // increase, the trail jumps to the target and the main bar grows up to it.
        if (targetRatio < currentRatio) {
            selfImage.fillAmount = targetRatio;            
        }else{
            trailImage.fillAmount = targetRatio;
        }
        trailImage.enabled = true;
        timeAlive = 0;
        return this;
	}
	
	public bool update (float deltaTime) {
        timeAlive += deltaTime;
        // At trailSpeed 1, the value moves one full bar per second; for example, a drop from 1.0
        // to 0.6 takes the 0.2s pause plus about 0.4s.
        if (timeAlive >= 0.2f) {
            if (currentRatio > targetRatio) {
                currentRatio -= deltaTime * trailSpeed;
                trailImage.fillAmount = currentRatio;
                if (currentRatio <= targetRatio) {                    
                    trailImage.enabled = false;
                    return false;
                }
            }
            if (currentRatio < targetRatio) {
                currentRatio += deltaTime * trailSpeed;
                selfImage.fillAmount = currentRatio;
                if (currentRatio >= targetRatio) {
                    // The fill snaps to the exact target, while currentRatio keeps its small
                    // overshoot for the next initiate comparison.
                    selfImage.fillAmount = targetRatio;
                    trailImage.enabled = false;
                    return false;
                }
            }            
        }
        return true;
	}
}
