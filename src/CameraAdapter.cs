/*
 * Sets the orthographic size once at Start from the screen aspect: 1.35 at 16:9 or narrower, 1.1
 * at b_Ratio or wider, linear in between. For example, ratio 1.9716 gives v 0.5 and size 1.225.
 */
using UnityEngine;

public class CameraAdapter : MonoBehaviour
{
	
	public Camera camera;
	
	private float zoomSize = 1;

	private const float targetW = 1920;
	
	private const float targetH = 1080;

	/** 16:9 */
	private const float a_Ratio = 16.0f / 9;

	private const float a_Zoom = 1.35f;

	private const float b_Ratio = 2.1653333f;
	
	private const float b_Zoom = 1.1f;

	// Use this for initialization
	void Start ()
	{
	
		float ratio = camera.pixelWidth / (float)camera.pixelHeight;
		
		if (ratio >= b_Ratio) {
			zoomSize = b_Zoom;
		} else if (ratio <= a_Ratio) {
			zoomSize = a_Zoom;
		} else {
			float v = (ratio - a_Ratio) / (b_Ratio - a_Ratio);
			float c = a_Zoom - b_Zoom;
			
			zoomSize = a_Zoom - c * v;
		}

		Debug.Log ("Ratio = " + ratio);
		Debug.Log ("zoomSize = " + zoomSize);

		camera.orthographicSize = zoomSize;		
	}
}
