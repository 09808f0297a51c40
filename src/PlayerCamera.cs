using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
    public GameObject fps_controller;
    public GameObject fps_camera_object;

   static PlayerCamera _instance;

    public static PlayerCamera Instance
    {
        get
        {
            return _instance;
        }
    }

	// Use this for initialization
	void Start () 
    {
         // Instance stays null until this Start runs, so earlier readers get null.
         _instance = this;
	}
	
	// Update is called once per frame
	void Update () 
    {
	}
}
