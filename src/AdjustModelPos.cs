/*
 * Each frame, moves this object so it sits on screen where relativeObject appears:
 * relativeObject's position goes to a screen point through uiCamera, and that point goes back to
 * world space through threedCamera.
 */
using UnityEngine;

public class AdjustModelPos : MonoBehaviour {

	public GameObject relativeObject;	
	public Camera uiCamera;
	public Camera threedCamera;
	// Use this for initialization
	void Start () {		
	}
	
	// Update is called once per frame
	void Update () {
        if (uiCamera == null || threedCamera == null) {
			return ;
		}
		Vector3 ui_pos = uiCamera.WorldToScreenPoint (relativeObject.transform.position);
		this.transform.position = threedCamera.ScreenToWorldPoint (ui_pos);
		// ScreenToWorldPoint uses the depth of the UI camera's screen point, so local z is forced
		// to 0 to keep the object on its parent's plane.
		this.transform.localPosition = new Vector3(this.transform.localPosition.x , this.transform.localPosition.y , 0);
	}	
}
