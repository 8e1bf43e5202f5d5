using UnityEngine;

/*
    When someone sells a character on the store, a callback method is
    called to create a gold animation above the character playing this animation,
    adding to the gold visual feedback.
*/

public class SellAnimation : MonoBehaviour {
    
    /* 
        called once the animation is done. This destroys the animation object to spare resources 
    */
    public void destroy () {
        // Meant to be called from an animation event at the end of the clip, removing the whole
        // object.
        Destroy(gameObject);
    }

}
