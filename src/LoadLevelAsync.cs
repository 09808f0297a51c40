/*
 * Declares fields for a frame rate, a timer, a frame counter and an async operation.
 */
using UnityEngine;

public class LoadLevelAsync : MonoBehaviour {

    float fps = 10.0f;

    private float time;
    private int nowFram;
    private AsyncOperation async;

	// Use this for initialization
	void Start () {
	
	}

}
