using UnityEngine;
using Game;

/// <summary>
/// The fight's HUD: round hint, weapon and bullets, coins, the player's HP and HP boxes, the last
/// hit enemy's HP and the score of a kill; the buttons that fire, change weapon, zoom, reload, use
/// an HP box and pause; the failure window with its way back to the menu.
/// </summary>
public class UIMenuFightHUD : UIMenuBase
{
    private const float ROUND_HINT_TIME = 2f;
    private const float ENEMY_SCORE_TIME = 1f;
    private const string MENU_LEVEL = "Menu";

    /// <summary>
    /// Indexed by weapon type.
    /// </summary>
    private static string[] weapon_names = new string[] { "Pistol", "Sniper", "Grenade", "Sniper Lv2", "Sniper Lv3" };

    public GameObject shoot_focus_point;
    public UILabel label_round_hint;
    public UILabel label_weapon;
    public UILabel label_bullet;
    public UILabel label_coin;
    public UILabel label_player_hp;
    public UILabel label_hp_box;
    public UILabel label_enemy_hp;
    public UILabel label_enemy_score;
    public GameObject btn_fire;
    public GameObject btn_change_weapon;
    public GameObject btn_zoom;
    public GameObject btn_reload;
    public GameObject btn_hp_box;
    public GameObject btn_pause;
    public GameObject failure_window;
    public GameObject btn_back_menu;

    private float round_hint_time;
    private float enemy_score_time;

    private static UIMenuFightHUD _instance;

    public static UIMenuFightHUD Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        Time.timeScale = 1;
    }

    void Start()
    {
        AddBtnDelegateEvent(btn_fire, BtnEvent_Fire);
        AddBtnDelegateEvent(btn_change_weapon, BtnEvent_ChangeWeapon);
        AddBtnDelegateEvent(btn_zoom, BtnEvent_Zoom);
        AddBtnDelegateEvent(btn_reload, BtnEvent_Reload);
        AddBtnDelegateEvent(btn_hp_box, BtnEvent_HpBox);
        AddBtnDelegateEvent(btn_pause, BtnEvent_Pause);
        AddBtnDelegateEvent(btn_back_menu, BtnEvent_BackMenu);

        failure_window.SetActive(false);
        label_enemy_hp.gameObject.SetActive(false);
        label_enemy_score.gameObject.SetActive(false);
        SetEnemyScoreInfo(GameData.GetCoinNum());
    }

    public override void UpdateMenu()
    {
        base.UpdateMenu();
        label_player_hp.text = "HP " + Mathf.CeilToInt(ShootMgr.m_curPlayer.m_curHp);
        label_hp_box.text = "" + GameData.GetHpBoxNum();
        if (Time.time - enemy_score_time > ENEMY_SCORE_TIME)
        {
            label_enemy_score.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the round hint and returns true once its time is up.
    /// </summary>
    public bool UpdateRoundHint()
    {
        if (Time.time - round_hint_time < ROUND_HINT_TIME)
        {
            return false;
        }
        label_round_hint.gameObject.SetActive(false);
        return true;
    }

    public void ResetRoundHint()
    {
        label_round_hint.gameObject.SetActive(true);
        label_round_hint.text = "Round " + (GameData.GetRoundNum() + 1);
        round_hint_time = Time.time;
    }

    public void SetWeaponInfo()
    {
        label_weapon.text = weapon_names[ShootMgr.m_curPlayer.GetWeaponType()];
    }

    public void SetWeaponBulletInfo()
    {
        Weapon weapon = ShootMgr.m_curPlayer.curWeapon;
        label_bullet.text = weapon.GetCurBullet() + "/" + weapon.GetLeftBulletNum();
    }

    public void SetEnemyScoreInfo(int _coin)
    {
        label_coin.text = "" + _coin;
    }

    /// <summary>
    /// Shows for a moment the coins that _kill_num kills brought.
    /// </summary>
    public void SetEnemyScoreActive(ActorEntity _enemy, int _kill_num)
    {
        label_enemy_score.gameObject.SetActive(true);
        label_enemy_score.text = "+" + GameData.GetEachEnemyScore(0) * _kill_num;
        enemy_score_time = Time.time;
    }

    public void SetHpBarActive(ActorEntity _enemy)
    {
        label_enemy_hp.gameObject.SetActive(true);
        label_enemy_hp.text = "Enemy HP " + Mathf.CeilToInt(_enemy.GetHp());
    }

    public void PopUpFailureWindow()
    {
        failure_window.SetActive(true);
    }

    public void BtnEvent_Fire(GameObject _obj)
    {
        if (!GameData.GetGamePause() && ShootMgr.Instance.IsFightStart() && ShootMgr.m_curPlayer.IsCanShoot())
        {
            ShootMgr.m_curPlayer.SetState(FPSPlayer.STATE_SHOOT);
        }
    }

    public void BtnEvent_ChangeWeapon(GameObject _obj)
    {
        ShootMgr.Instance.ChangeWeapon();
    }

    public void BtnEvent_Zoom(GameObject _obj)
    {
        ShootMgr.Instance.SetCameraFov();
    }

    public void BtnEvent_Reload(GameObject _obj)
    {
        ShootMgr.m_curPlayer.SetState(FPSPlayer.STATE_RELOAD_BULLET);
    }

    public void BtnEvent_HpBox(GameObject _obj)
    {
        if (GameData.GetHpBoxNum() > 0)
        {
            GameData.UseHpBox();
            ShootMgr.Instance.EatHpBox();
        }
    }

    /// <summary>
    /// Pausing also stops the clock, which freezes what the engine moves, such as the enemies'
    /// navigation and FPSCameraCtrl's turning.
    /// </summary>
    public void BtnEvent_Pause(GameObject _obj)
    {
        bool is_pause = !GameData.GetGamePause();
        GameData.SetGamePause(is_pause);
        Time.timeScale = is_pause ? 0 : 1;
    }

    public void BtnEvent_BackMenu(GameObject _obj)
    {
        GameData.SetBackMenu(true);
        Application.LoadLevel(MENU_LEVEL);
    }
}
