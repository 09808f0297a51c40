/*
 * Shakes the camera's position and rotation for a few frames, then restores its pose. `Instance`
 * is set in `Start`. `DoShake` saves the current pose and sets the intensity, and `Update` decays
 * it each frame.
 */
using UnityEngine;

public class ShakeCamera: MonoBehaviour {
	
	private static ShakeCamera _instance = null;

	public static ShakeCamera Instance {
		get {
			return _instance;
		}
	}
	
	private bool Shaking;
	private float ShakeDecay;
	private float ShakeIntensity;
	private float ShakePosFactor = 4.0f;
	private float ShakeRotateFactor;
	private Vector3 OriginalPos;
	private Quaternion OriginalRot;
	// Use this for initialization
	void Start () {
		_instance = this;
		
		Shaking = false;
	}
	
	void Update(){
		if(ShakeIntensity > 0){
			// With intensity 0.2 and factor 4, the position moves by up to 0.8 units around the
			// saved position.
			transform.position = OriginalPos + Random.insideUnitSphere * ShakeIntensity * ShakePosFactor;
	        transform.rotation = new Quaternion(OriginalRot.x + Random.Range(-ShakeIntensity, ShakeIntensity) * ShakeRotateFactor,
	                                            OriginalRot.y + Random.Range(-ShakeIntensity, ShakeIntensity) * ShakeRotateFactor,
	                                            OriginalRot.z + Random.Range(-ShakeIntensity, ShakeIntensity) * ShakeRotateFactor,
	                                            OriginalRot.w + Random.Range(-ShakeIntensity, ShakeIntensity) * ShakeRotateFactor);
			// The decay is subtracted once per frame, so 0.2 falls by 0.02 per frame and drops to
			// about zero after roughly 10 frames.
			ShakeIntensity -= ShakeDecay;
		}else if( Shaking )
		{
			Shaking = false;
			transform.position = OriginalPos;
			transform.rotation = OriginalRot;
		}
	}
	
	public bool GetShaking()
	{
		return Shaking;
	}
	/// <summary>
	/// Calling this again while shaking saves the already offset pose as the pose to return to.
	/// </summary>
	public void DoShake(){
		
		OriginalPos = transform.position;
	    OriginalRot = transform.rotation;
		ShakeIntensity = 0.2f;
		ShakeDecay = 0.02f;
		ShakeRotateFactor = 0.1f;
		Shaking = true;
	}
}
