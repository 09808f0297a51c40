/*
 * Options panel. Each time it is enabled it copies sensitivity, enemy intelligence, enemy count,
 * coins and health boxes from GameData into its sliders and labels. UpdateMenu writes the slider
 * values and any typed enemy count back to GameData. Instance builds the panel from the
 * "UI/UIMenuOption" prefab when none exists, and OnDestroy clears it so the next access builds a
 * new one. The other shop panels call UpdateCoinNum and UpdateHpBoxNum after purchases to keep
 * this panel's labels current.
 */
using UnityEngine;
using System.Collections.Generic;
using Game;

public class UIMenuOption : UIMenuBase
{
	public GameObject ui_menu_select_level;
	public GameObject hp_box_num;
	public GameObject coin_num;
	public List<GameObject> list_panel_contents;
	public GameObject panel_money;
	public GameObject option_sensitivity;
	public GameObject option_sensitivity_num;
	public GameObject option_enemy_intelli;
	public GameObject option_intelli_num;
	public GameObject option_button_add;
	public GameObject option_button_plus;
	public GameObject option_buy_bullets;
	public UIInput option_enemy_cnt_input;
	public UILabel option_enemy_num;
	public GameObject btn_close;
	public GameObject btn_play;
	/// <summary>
	/// Enemy count changed by the +/- buttons, seeded from GameData on every enable and kept within
	/// 0..100 by those buttons.
	/// </summary>
	private int enemy_cnt;
	private UISlider sensitivity_slider;
	private UISlider intelligent_slider;

	public static UIMenuOption Instance {
        get
        {
            // Lazy creation: LoadObj instantiates the prefab and then looks the component up.
            if (_instance == null)
            {
                LoadObj();
            }
            return _instance;
        }
    }
    private static UIMenuOption _instance;

	void Awake()
	{		
		_instance = this;
		// The play button is hidden here, in OnEnable and in Start, so it stays hidden whichever
		// of them runs last.
		btn_play.SetActive (false);
	}

    void OnEnable()
    {
        // Handlers are added each time the panel is enabled, not once at start.
        AddBtnDelegateEvent(btn_close, BtnEvent_Close);
        AddBtnDelegateEvent(btn_play, BtnEvent_Play);
        AddBtnDelegateEvent(option_button_add, BtnEvent_AddEnemyCnt);
        AddBtnDelegateEvent(option_button_plus, BtnEvent_DecreaseEnemyCnt);
        sensitivity_slider = option_sensitivity.GetComponent<UISlider>();
        intelligent_slider = option_enemy_intelli.GetComponent<UISlider>();
        sensitivity_slider.sliderValue = GameData.GetSensitivityNum();
        // Intelligence is stored on a 0..100 scale and the slider runs 0..1, so a stored 60 sets
        // the slider to 0.6.
        intelligent_slider.sliderValue = ((float)GameData.GetEnemyIntelligentNum())/100;

        option_intelli_num.GetComponent<UILabel>().text = "" + GameData.GetEnemyIntelligentNum();
        enemy_cnt = GameData.GetEnemyNum();
        option_buy_bullets.SetActive(false);
        UpdateHpBoxNum();
        UpdateCoinNum();
        option_sensitivity_num.GetComponent<UILabel>().text = "" + GameData.GetSensitivityNum();

        btn_play.SetActive(false);
    }

    void OnDestroy()
    {
        // Clearing the static field makes the next Instance access load the prefab again.
        _instance = null;
        Destroy(menu_objSelf);
    }

	// Use this for initialization
	void Start () {
        btn_play.SetActive(false);
	}

	private static void LoadObj()
	{
		GameObject obj_prefab = (GameObject)Resources.Load("UI/UIMenuOption");
		GameObject obj = GameObject.Instantiate (obj_prefab)as GameObject;
		_instance = GameObject.FindObjectOfType(typeof(UIMenuOption)) as UIMenuOption;
		
		obj.transform.position = new Vector3(0,0,-70);		
	}
	
	public override void UpdateMenu ()
	{
		base.UpdateMenu ();
        // Sensitivity is rounded to two decimals for the label, and that rounded value, parsed
        // back, is what gets saved. For example, 0.456 shows as "0.46" and 0.46 is stored.
        string sen_t = sensitivity_slider.sliderValue.ToString("f2");
        option_sensitivity_num.GetComponent<UILabel>().text = sen_t;

        float sen_return = float.Parse(sen_t);
        GameData.SetSensitivityNum(sen_return);

        // Intelligence is rounded to one decimal before it is scaled, so it moves in steps of 10.
        // For example, slider 0.64 becomes "0.6", then 60.
        string inte_t = intelligent_slider.sliderValue.ToString("f1");
        float inte_r = float.Parse(inte_t) * 100;
        option_intelli_num.GetComponent<UILabel>().text = "" + (int)inte_r;
        GameData.SetEnemyIntelligentNum((int)inte_r);



        // A non-empty input field takes priority over the counter. Text that isn't a whole number
        // makes UpdateMenu return early, leaving the label and the stored count unchanged. Typed
        // values are not limited to 0..100 and do not update enemy_cnt.
        if (option_enemy_cnt_input.text != string.Empty)
        {
            int num = 0;
            bool rt = int.TryParse(option_enemy_cnt_input.text, out num);
            if (rt == false)
            {
                return;
            }
            option_enemy_num.text = option_enemy_cnt_input.text;
            GameData.SetEnemyNum(num);
        }
        else
        {
            // With the field empty, the label shows enemy_cnt, which the +/- buttons have already
            // saved to GameData.
            option_enemy_num.text = enemy_cnt.ToString();
        }
	}

	public override void InitMenuData ()
	{
		base.InitMenuData ();
	}

	public override void ReleaseMenuData ()
	{
		base.ReleaseMenuData ();
        // Runs the same teardown Unity runs on destruction: it clears the static instance and
        // destroys menu_objSelf.
        OnDestroy();
	}	

	public void UpdateCoinNum()
	{
		coin_num.GetComponent<UILabel> ().text = "" + GameData.GetCoinNum ();
	}

	public void UpdateHpBoxNum()
	{
		hp_box_num.GetComponent<UILabel> ().text = "" + GameData.GetHpBoxNum ();
	}

	public void BtnEvent_Play(GameObject _obj)
	{
		// Loads the scene "Level1" directly, not the level stored in GameData.
		Application.LoadLevel ("Level1");
	}

	public void BtnEvent_Close(GameObject _obj)
	{	    
        this.gameObject.SetActive (false);
        // Showing the level-select object again runs its OnEnable, which refreshes its coin and
        // health box labels.
        ui_menu_select_level.SetActive(true);
	}	

	public void BtnEvent_AddEnemyCnt(GameObject _obj)
	{
		enemy_cnt ++;
		// Example: at 100, pressing add gives 101, which is clamped back to 100, and the value is
		// saved either way.
		if (enemy_cnt > 100) {
			enemy_cnt = 100;		
		}
		GameData.SetEnemyNum (enemy_cnt);
	}

	public void BtnEvent_DecreaseEnemyCnt(GameObject _obj)
	{
		enemy_cnt --;
		if (enemy_cnt < 0) {
			enemy_cnt = 0;		
		}	
		GameData.SetEnemyNum (enemy_cnt);
	}
}
