/*
 * Holds the player's combat data and the gun models attached to the character's right hand.
 * InitPlayerData must run first: it reads the current weapon and defence from GameData, sets hp,
 * then builds one hidden gun model and fire effect for each entry in list_gun_type. SetCurWeapon
 * shows the chosen gun, and PlayAnim and SetShootEffectShow then act on it. State behaviour is
 * delegated to static PlayerState instances through SetState and UpdateState.
 */
using UnityEngine;
using System.Collections.Generic;

public class FPSPlayer
{
	/// <summary>
	/// These state objects are static, so every FPSPlayer shares them; IsCanShoot compares
	/// curPlayerState against them by reference.
	/// </summary>
	public static PlayerShootState STATE_SHOOT=new PlayerShootState();
	public static PlayerIdleState STATE_IDLE=new PlayerIdleState();
	public static PlayerSwapGunState STATE_SWAP_GUN=new PlayerSwapGunState();
	public static PlayerReloadBulletsState STATE_RELOAD_BULLET=new PlayerReloadBulletsState();
	
    private const int PLAYER_INIT_HP = 100;
    public float m_attackDamage;
    public float m_defence;
    public float m_hurt;
    public float m_curHp;
    public float m_totalHp;
    public Weapon curWeapon = null;
    /// <summary>
    /// Stays null until SetState is called, and UpdateState calls through it.
    /// </summary>
    public PlayerState curPlayerState = null;

    public GameObject player_obj;
    public GameObject player_gun_obj;
    public GameObject player_gun_shoot_effect;
    public List<WeaponObject> list_weapon_obj = new List<WeaponObject>();

    public Vector3 throw_dst_pos = Vector3.zero;
    
    public List<GameObject> list_player_gun_obj = new List<GameObject>();
    public List<int> list_gun_type = new List<int>();

    public void InitPlayerData(GameObject _player_obj)
    {
        player_obj = _player_obj;
        
        curWeapon = GameData.GetCurWeapon();
        SetInitHp(PLAYER_INIT_HP);
        // m_attackDamage keeps the base damage, but GetAttackDamage recomputes a randomized value
        // from curWeapon instead of reading this field.
        SetAttackDamage(curWeapon.GetWeaponDamage());
        float _fDefenceNum = GameData.GetDefenceNum();
        SetDefence(_fDefenceNum);

        InitPlayerGun();
    }


    void InitPlayerGun()
    {
        // The loadout is pistol, grenade, then one more slot: the current weapon type, or the
        // basic sniper when the current weapon is the pistol or grenade. Example: a current level
        // 2 sniper gives pistol, grenade, level 2 sniper.
        list_gun_type.Clear();

        list_gun_type.Add((int)EGameConstValue.WEAPON_TYPE_PISTOL);
        list_gun_type.Add((int)EGameConstValue.WEAPON_TYPE_GRENADE);
        if (GameData.GetCurWeaponType() == (int)EGameConstValue.WEAPON_TYPE_PISTOL ||
            GameData.GetCurWeaponType() == (int)EGameConstValue.WEAPON_TYPE_GRENADE)
        {
            list_gun_type.Add((int)EGameConstValue.WEAPON_TYPE_SNIPER);
        }
        else
        {
            list_gun_type.Add(GameData.GetCurWeaponType());
        }
        
        InitPlayerWeapons();
    }


    //判断玩家是否装备瞄准器 1 为SniperWeaponLvl1
    // 3 为 SniperWeaponLvl2 ,
    // 4 为 SniperWeaponLvl3
    // -1 为 没装备
    public int IsHaveWeaponSpyType()
    {
        // Checks basic, then level 2, then level 3 sniper and returns the first type present, or
        // -1 when none is held.
        if (list_gun_type.Contains((int)EGameConstValue.WEAPON_TYPE_SNIPER))
            return (int)EGameConstValue.WEAPON_TYPE_SNIPER;
        if (list_gun_type.Contains((int)EGameConstValue.WEAPON_TYPE_LV2_SNIPER))
            return (int)EGameConstValue.WEAPON_TYPE_LV2_SNIPER;
        if (list_gun_type.Contains((int)EGameConstValue.WEAPON_TYPE_LV3_SNIPER))
            return (int)EGameConstValue.WEAPON_TYPE_LV3_SNIPER;

        return -1;
    }

    public void PlayShootSound()
    {
        // Only the pistol and weapons that report IsWeaponSpy get a sound; any other weapon
        // returns without playing.
        string _strSound = string.Empty;

        if (curWeapon.GetWeaponType() == (int)EGameConstValue.WEAPON_TYPE_PISTOL)
        {
            _strSound = "Audio/pistol_fire";
        }
        else if (curWeapon.IsWeaponSpy())
            _strSound = "Audio/sniper_fire";
        else
            return;

        AudioManager.GetInstance().PlaySound(_strSound);
    }

    public void PlayReloadSound()
    {
        string _strSound = string.Empty;

        // Same selection as PlayShootSound, using the reload clips.
        if (curWeapon.GetWeaponType() == (int)EGameConstValue.WEAPON_TYPE_PISTOL)
            _strSound = "Audio/pistol_reload";
        else if (curWeapon.IsWeaponSpy())
            _strSound = "Audio/sniper_reload";
        else
            return;

        AudioManager.GetInstance().PlaySound(_strSound);
    }

    GameObject InitGunShootEffect(GameObject _gun_obj)
    {
        GameObject _shoot_effect = Resources.Load("Effect/NormalFireEffect") as GameObject;
        GameObject _shoot_effect_obj = Object.Instantiate(_shoot_effect) as GameObject;
        // The gun prefab needs a child named EffectPoint; the effect sits on it at zero offset and
        // moves with it.
        GameObject _effect_point_obj = _gun_obj.transform.FindChild("EffectPoint").gameObject;

        _shoot_effect_obj.transform.parent = _effect_point_obj.transform;
        _shoot_effect_obj.transform.localPosition = Vector3.zero;

        return _shoot_effect_obj;
    }

    GameObject InitPlayerGunObject(int _weaponType)
    {
        // The default is the basic sniper path, so any unlisted type loads the sniper model.
        string _strPlayerGunPath = "Character/Player/Gun/player_sniper";
        if (_weaponType == (int)EGameConstValue.WEAPON_TYPE_SNIPER)
            _strPlayerGunPath = "Character/Player/Gun/player_sniper";
        else if (_weaponType == (int)EGameConstValue.WEAPON_TYPE_GRENADE)
            _strPlayerGunPath = "Character/Player/Gun/player_grenade";
        else if (_weaponType == (int)EGameConstValue.WEAPON_TYPE_PISTOL)
            _strPlayerGunPath = "Character/Player/Gun/player_pistol";
        else if (_weaponType == (int)EGameConstValue.WEAPON_TYPE_LV2_SNIPER)
            _strPlayerGunPath = "Character/Player/Gun/player_sniperLv2";
        else if (_weaponType == (int)EGameConstValue.WEAPON_TYPE_LV3_SNIPER)
            _strPlayerGunPath = "Character/Player/Gun/player_sniperLv3";

        GameObject _gunRes = Resources.Load(_strPlayerGunPath) as GameObject;
        GameObject _gun_obj = Object.Instantiate(_gunRes) as GameObject;

        // player_obj must contain this exact bone path, or .gameObject on the null result throws.
        GameObject _post_obj = player_obj.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/right_hand_point").gameObject;
        _gun_obj.transform.parent = _post_obj.transform;
        _gun_obj.transform.localPosition = Vector3.zero;
        // eulerAngles sets the world rotation at creation; afterwards the gun turns with the hand
        // it is parented to.
        _gun_obj.transform.eulerAngles = new Vector3(3f, 356f, 0f);
       
        if (_weaponType == (int)EGameConstValue.WEAPON_TYPE_PISTOL)
            _gun_obj.transform.localScale = new Vector3(40, 40, 40);
        else
            _gun_obj.transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);


        return _gun_obj;
    }

    void InitPlayerWeapons()
    {
        list_weapon_obj.Clear();
        for (int i = 0; i < list_gun_type.Count; i++)
        {
            int _gunType = list_gun_type[i];
            GameObject _gun_obj = InitPlayerGunObject(_gunType);
            GameObject _shoot_effect = InitGunShootEffect(_gun_obj);

            // Every gun and effect starts hidden; SetCurWeapon later shows one gun.
            _gun_obj.SetActive(false);
            _shoot_effect.SetActive(false);

            // Each WeaponObject pairs a gun type with its model and effect, and GetPlayerGunObject
            // looks it up by that type.
            WeaponObject _wpObj = new WeaponObject();
            _wpObj.SetWeaponObject(_gunType, _gun_obj, _shoot_effect);
            list_weapon_obj.Add(_wpObj);
        }
    }

    void DisableOtherWeapon()
    {
        for (int i = 0; i < list_weapon_obj.Count; i++)
        {
            WeaponObject _wpObj = list_weapon_obj[i];
            _wpObj.weapon_obj.SetActive(false);
            _wpObj.weapon_effect_obj.SetActive(false);
        }
    }

    WeaponObject GetPlayerGunObject(int _type)
    {
        for (int i = 0; i < list_weapon_obj.Count; i++)
        {
            WeaponObject _wpObj = list_weapon_obj[i];
            // Returns the first match, or null if the type was not built into the loadout.
            if (_wpObj.weapon_type == _type)
                return _wpObj;
        }

        return null;
    }

    public void SetCurWeapon(int _wType)
    {        
        // Everything is hidden first; if the type is not in the loadout, no gun becomes visible
        // and player_gun_obj keeps its previous, now hidden, object.
        DisableOtherWeapon();
        WeaponObject _wObj = GetPlayerGunObject(_wType);
        if (_wObj != null)
        {
            player_gun_obj = _wObj.weapon_obj;
            player_gun_shoot_effect = _wObj.weapon_effect_obj;
            // Only the gun is shown; its effect stays hidden until SetShootEffectShow turns it on.
            player_gun_obj.SetActive(true);
        }
    }

    public void SetCurWeapon()
    {
        int _wType = GetWeaponType();
        SetCurWeapon(_wType);
    }

    public void SetShootEffectShow(bool isActive)
    {
        player_gun_shoot_effect.SetActive(isActive);
    }

    public void PlayAnim(string _player_anim, string _gun_anim, WrapMode _mode)
    {
        // An empty name skips that part, so a caller can animate only the player or only the gun.
        if (_player_anim != string.Empty)
        {
            GameEntity.PlayEntityAnimation(player_obj, _player_anim, _mode, 1.0f);
        }

        if (_gun_anim != string.Empty)
        {
            GameEntity.PlayEntityAnimation(player_gun_obj, _gun_anim, _mode, 1.0f);
        }
    }

    public int GetWeaponType()
    {
        return curWeapon.GetWeaponType();
    }

    public void UpdateState()
    {
        curPlayerState.UpdateState(this);
    }

    public void SetState(PlayerState _state)
    {
        // The state is assigned before InitState runs, so a SetState call made inside InitState
        // replaces it.
        curPlayerState = _state;
        _state.InitState(this);
    }

    public void SetInitHp(float _hp)
    {
        m_totalHp = _hp;
        m_curHp = _hp;
    }

    public void AddHp(float _hp)
    {
        // Healing is capped at m_totalHp.
        m_curHp += _hp;

        if (m_curHp > m_totalHp)
            m_curHp = m_totalHp;
    }

    public void SetFullHp()
    {
        m_curHp = m_totalHp;
    }

    public float GetAttackDamage()
    {
        // The float Range includes both ends, so damage varies by up to 10 percent: weapon damage
        // 50 gives 45 to 55.
        float _fRandNum = Random.Range(0.9f, 1.1f);
        float _attackDamage = _fRandNum * curWeapon.GetWeaponDamage();

        return _attackDamage;
    }

    public void SetAttackDamage(float _damage)
    {
        m_attackDamage = _damage;
    }

    public void SetDefence(float _defence)
    {
        m_defence = _defence;
    }

    public bool IsCanShoot()
    {
        //设置雷和spy的射击控制
        if (GetWeaponType() == (int)EGameConstValue.WEAPON_TYPE_GRENADE || Weapon.IsWeaponSpy(GetWeaponType()))
        {
            // Grenades and spy weapons fire only from idle; other weapons may also fire while
            // already shooting, which allows repeated shots.
            if (curPlayerState == STATE_IDLE)
                return true;
            else
                return false;
        }
        else
        {
            if (curPlayerState == STATE_IDLE || curPlayerState == STATE_SHOOT)
                return true;
            else
                return false;
        }
    }

    public float OnHurt(float _hurt)
    {
        // Defence is subtracted as a flat amount, with damage floored at 0 and hp floored at 0.
        // Example: hurt 30, defence 10, hp 15 gives 20 damage and hp 0.
        float _outpoint = _hurt - m_defence;

        if (_outpoint < 0)
            _outpoint = 0;

        m_curHp -= _outpoint;

        if (m_curHp <= 0)
            m_curHp = 0;


        return m_curHp;
    }

    bool isNeedEatHp()
    {
        return m_curHp < m_totalHp;
    }

    public void EatHpBox()
    {
        // Refills to full only when hp is below its maximum; at full hp nothing changes.
        if (isNeedEatHp())
            m_curHp = m_totalHp;
    }
}
