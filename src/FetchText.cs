/*
 * Defines only an empty Start, so the component does nothing at runtime.
 */
using UnityEngine;

public class FetchText : MonoBehaviour {

	private void Start(){
	}
}
