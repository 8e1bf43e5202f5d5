// Scene setup helper, stand-in for the raycast of a full-screen panel: while it is active, the buttons drawn
// before it (beneath it) take no clicks, so `screen` and `click` leave them out.
using UnityEngine;

public class Cover : MonoBehaviour
{
}
