/*
 * Menu shown while a level loads: on Start it begins loading, in the background, the scene named
 * "Level" followed by the current level number from GameData.
 */
using UnityEngine;
using System.Collections;
using Game;

public class UIMenuLoadLevel : UIMenuBase {

	public GameObject btn_play;
    private float start_time;
    private bool isLoaded = false;
    public static UIMenuLoadLevel Instance
    {
        get
        {
            return _instance;
        }
    }
    private static UIMenuLoadLevel _instance;
    void Awake()
    {   
        // Instance is null until Awake runs, and any later instance replaces it.
        _instance = this;
    }
	// Use this for initialization
	void Start () {
        start_time = Time.time;
        isLoaded = false;
        StartCoroutine(LoadLevel());
	}
	
	// Update is called once per frame
	void Update () {
        
	}

    public IEnumerator LoadLevel()
    {
        // For level 3 this loads "Level3". The returned operation is not waited on, so the
        // coroutine ends on the next frame while loading carries on.
        Application.LoadLevelAsync("Level" + GameData.GetCurLv());   
        yield return null;
    }

	public override void UpdateMenu ()
	{
		base.UpdateMenu ();
	}

	public override void InitMenuData ()
	{
		base.InitMenuData ();
	}

	public override void ReleaseMenuData ()
	{
		base.ReleaseMenuData ();
	}
}
