// Scene setup helper, stand-in for an Animator controller's default state: in Unity a clip starts playing when
// the object is enabled, and its animation events carry a flow on (a cinematic's speaker appearing, a speech
// bubble opening, a pop-up closing). Here the object's enabling sets the trigger "enter" on its Animator, on which
// the scene setup registers those events (Animator.AddEvent).
using UnityEngine;

public class DefaultClip : MonoBehaviour
{
	public const string Parameter = "enter";
	public Animator animator;

	void OnEnable()
	{
		animator.SetTrigger(Parameter);
	}
}
