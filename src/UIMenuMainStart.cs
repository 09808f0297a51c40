/*
 * Start menu. The play button opens the level-select menu through UIMenuManager. If GameData's
 * back-to-menu flag is set on Start, the level-select menu opens right away.
 */
using UnityEngine;
using Game;

public class UIMenuMainStart : UIMenuBase {

	public GameObject btn_play;
    public static UIMenuMainStart Instance
    {
        get
        {
            return _instance;
        }
    }
    private static UIMenuMainStart _instance;
    void Awake()
    {      
        // Instance has no lazy loading, so it stays null until this Awake runs.
        _instance = this;
    }
	// Use this for initialization
	void Start () {
        AddBtnDelegateEvent(btn_play , BtnEvent_Play);
        if (GameData.GetBackMenu())
        {
            // The flag is cleared before the popup so the jump to level select happens once per
            // setting of the flag.
            GameData.SetBackMenu(false);
            UIMenuManager.Instance.PopupMenu(UIMenuSelectLevel.Instance);
        }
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

    public void BtnEvent_Play(GameObject _obj)
    {
        UIMenuManager.Instance.PopupMenu(UIMenuSelectLevel.Instance);
    }
}
