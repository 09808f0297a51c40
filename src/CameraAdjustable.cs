/*
 * Each frame, narrows mCamera's viewport to a full-height strip BackWidth UI units wide that
 * starts DistanceFromLeftSide units left of the strip's centered position. UI units are turned
 * into pixels by the screen height over the UIRoot's manualHeight.
 */
using UnityEngine;

public class CameraAdjustable : MonoBehaviour {
	

	public UIRoot mUIroot;
	public Camera mCamera;
	public float BackWidth = 666;

	public float DistanceFromLeftSide = 120;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    Calculate();
	}
	
	void Calculate() {
		if(mUIroot != null && mCamera != null)
		{
			float ratio = (float)Screen.height / mUIroot.manualHeight;
			float BackWidthInPixel = BackWidth * ratio;
			// Example: a 1280x720 screen with manualHeight 720 gives ratio 1, so left = (640 -
			// (333 + 120)) / 1280 ≈ 0.146 and width = 666 / 1280 ≈ 0.52.
			float left= (Screen.width / 2 - (BackWidth / 2 + DistanceFromLeftSide) * ratio) / Screen.width;
			float width = BackWidthInPixel / Screen.width;
			mCamera.rect = new Rect(left,
			                       0,
			                       width ,
			                       1);			 
		}
	}
	  
}
