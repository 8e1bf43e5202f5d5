/*
 * Plays a one-shot sound when this object is enabled and another when it is disabled. Each is
 * gated by its own flag and by the global Option.soundOn switch. The name "click" goes to
 * GameStatus.playClick. Any other non-empty name is loaded as an AudioClip from Resources under
 * "Audio/" and played at the world origin at volume 0.4.
 */
using UnityEngine;

public class SoundPlayer : MonoBehaviour
{
    [SerializeField]
    private string SoundToPlayOnEnable;
    [SerializeField]
    private string SoundToPlayOnDisable;
    [SerializeField]
    private bool OnEnabled = true;
    [SerializeField]
    private bool OnDisabled = true;

    /// <summary>
    /// The checks run in order: the per-event flag, the global sound option, an empty or null name,
    /// the special click name, and finally the resource load.
    /// </summary>
    private void OnEnable()
    {
        if (!OnEnabled)
            return;
        if (Option.soundOn == false)
            return;
        if (SoundToPlayOnEnable == string.Empty || SoundToPlayOnEnable == null)
            return;
        if (SoundToPlayOnEnable == "click")
        {
            GameStatus.playClick();
            return;
        }
        AudioClip sound = null;
        // Only a UnityException is caught here; a name with no matching asset leaves sound null
        // rather than throwing, and then nothing plays.
        try {
            sound = (AudioClip)Resources.Load("Audio/" + SoundToPlayOnEnable);
        }catch(UnityException)
        {
            return;
        }
        if (sound == null)
            return;
        AudioSource.PlayClipAtPoint(sound, new Vector3(0, 0, 0),0.4f);
    }

    private void OnDisable()
    {
        if (!OnDisabled)
            return;
        if (Option.soundOn == false)
            return;
        if (SoundToPlayOnDisable == string.Empty || SoundToPlayOnDisable == null)
            return;
        if(SoundToPlayOnDisable == "click")
        {
            GameStatus.playClick();
            return;
        }

        AudioClip sound = null;
        try
        {
            sound = (AudioClip)Resources.Load("Audio/" + SoundToPlayOnDisable);
        }
        catch (UnityException)
        {
            return;
        }
        if (sound == null)
            return;
        // PlayClipAtPoint plays through a temporary source of its own, so the clip keeps playing
        // after this object has been disabled.
        AudioSource.PlayClipAtPoint(sound, new Vector3(0, 0, 0),0.4f);
    }
}
