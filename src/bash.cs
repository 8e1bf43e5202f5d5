/*
 * A StateMachineBehaviour with no members, keeping the default callbacks.
 */
using UnityEngine;

public class bash : StateMachineBehaviour {
}
