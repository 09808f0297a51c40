/*
 * Level-select menu, created from a prefab on demand. Each time it is enabled it wires its
 * buttons, refreshes the coin and health box labels, applies the saved sound setting and shows a
 * small banner ad. Start also plays the menu music and subscribes to the free-gold event, whose
 * handler stores the reported coins. A level button sets the current level in GameData, loads the
 * "Empty" scene and closes the banner.
 */
using UnityEngine;
using System.Collections.Generic;
using Game;

public class UIMenuSelectLevel : UIMenuBase
{
	public GameObject btn_option;	
	
	public List<GameObject> list_btn_level;

	public UILabel label_hp_box_num;

	public UILabel label_coin_num;	

	public GameObject ui_option_menu;

	public GameObject sound_on;

    public GameObject btn_freeCoin;

    public GameObject option_button_buy_hp;

    public GameObject option_button_buy_coin;

	public static UIMenuSelectLevel Instance
	{
		get
		{
			if (_instance == null)
			{
				LoadObj();
			}
			return _instance;
		}
	}
	
	private static UIMenuSelectLevel _instance;

	// Use this for initialization
	void Start () {
        // Both mutes are cleared, then InitSoundSprite reapplies the saved sound setting straight
        // away.
        AudioManager.GetInstance().SetSoundMute(false);
        AudioManager.GetInstance().SetMusicMute(false);
		InitSoundSprite ();
        InitGameCoin();
        AudioManager.GetInstance().PlayMusic("Audio/BGM_main_menu");
        TaltetixFacade.Instance.ShowAd(AD_MODE.SMALLBANNER, AD_POS.Home);
	}

	void OnEnable()
	{
		AddBtnDelegateEvent (btn_option, BtnEvent_Option);
		AddBtnDelegateEvent (sound_on , BtnEven_Sound);
		// The buy-health and buy-coin buttons open the same option menu as the option button.
		AddBtnDelegateEvent (option_button_buy_hp , BtnEvent_Option);
		AddBtnDelegateEvent (option_button_buy_coin , BtnEvent_Option);
        AddBtnDelegateEvent(btn_freeCoin, BtnEvent_FreeCoin);
        for (int i = 0; i < list_btn_level.Count; i++)
        {
            AddBtnDelegateEvent(list_btn_level[i], BtnEvent_SelectLevel);
        }
	
		label_hp_box_num.text = "" + GameData.GetHpBoxNum ();
		label_coin_num.text = "" + GameData.GetCoinNum();
		InitGameCoin ();
		InitSoundSprite ();
        TaltetixFacade.Instance.ShowAd(AD_MODE.SMALLBANNER, AD_POS.Home);
	}

	void InitGameCoin()
	{
		// Removing the handler before adding it keeps a single subscription, since both Start and
		// OnEnable call this.
		FacadeListener.GetFreeGoldSuccessEvent -= new System.Action<int>(GetFreeCoin);
        FacadeListener.GetFreeGoldSuccessEvent += new System.Action<int>(GetFreeCoin);
	}

	void GetFreeCoin(int gold) {
		GameData.SetAdCoinNum(gold);
	}

	void InitSoundSprite()
	{
		// The sprite name reflects the saved setting, and the sound and music mutes follow it
		// together.
		UISlicedSprite sp_sound_on = sound_on.GetComponent<UISlicedSprite> ();
		if (sp_sound_on != null) {
			if (GameData.GetSoundOn ()) {
				sp_sound_on.spriteName = "new_02";
			} else {
				sp_sound_on.spriteName = "new_new01";
			}		
		}

		bool is_sound_on = GameData.GetSoundOn ();
		AudioManager.GetInstance().SetSoundMute(!is_sound_on);
        AudioManager.GetInstance().SetMusicMute(!is_sound_on);
	
	}

	// Update is called once per frame
	void Update () {
        // UpdateMenu runs every frame from this Update.
        base.UpdateMenu();
	}

	private static void LoadObj()
	{
		GameObject obj_prefab = (GameObject)Resources.Load("UI/UIMenuSelectLevel");
		GameObject.Instantiate (obj_prefab);
		_instance = GameObject.FindObjectOfType(typeof(UIMenuSelectLevel)) as UIMenuSelectLevel;
	}

	public void BtnEvent_Option(GameObject _obj)
	{
		this.gameObject.SetActive (false);
		ui_option_menu.SetActive (true);
	}

	public void BtnEven_Sound(GameObject _obj)
	{
		bool sound_on = GameData.GetSoundOn ();   
		GameData.SetSoundOn (!sound_on);
		// The flag is read back after writing, so the mutes and the sprite follow the stored
		// value.
		sound_on = GameData.GetSoundOn ();
		AudioManager.GetInstance().SetSoundMute(!sound_on);
        AudioManager.GetInstance().SetMusicMute(!sound_on);
		InitSoundSprite ();    

	}

	public void BtnEvent_FreeCoin(GameObject _obj)
	{
        TaltetixFacade.Instance.ShowFreeCoin();
	}

	public void BtnEvent_SelectLevel(GameObject _obj)
	{
		for (int i=0; i<list_btn_level.Count; i++) {
			// The level is the list position plus one, so the third button sets level 3.
			int level = i+1;
			if (list_btn_level[i] == _obj){
				GameData.SetCurLv(level);
				Application.LoadLevel ("Empty");	
				TaltetixFacade.Instance.CloseBanner();
			}
		}
	}
	
}
