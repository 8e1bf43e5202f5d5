using UnityEngine;

/// <summary>
/// Marks one screen of the Canvas that MenuManager shows, one at a time.
/// </summary>
public class Menu : MonoBehaviour {
}
