/*
 * Holds a player's combat stats and scene objects. InitPlayerData takes the current weapon and the
 * defence value from GameData and sets hit points to 100. It then builds the gun model under the
 * right-hand bone of player_obj and attaches a hidden muzzle-flash effect beside it, so player_obj
 * must be assigned before that call. The static state objects are single instances shared by every
 * Player1, and SetState only swaps which one is current. Incoming damage is reduced by a flat
 * defence and kept between zero and the total, and a health box refills hit points to full.
 */
using UnityEngine;

public class Player1
{
    const int PLAYER_INIT_HP = 100;

    public static PlayerShootState STATE_SHOOT = new PlayerShootState();
    public static PlayerIdleState STATE_IDLE = new PlayerIdleState();
    public static PlayerSwapGunState STATE_SWAP_GUN = new PlayerSwapGunState();
    public static PlayerReloadBulletsState STATE_RELOAD_BULLET = new PlayerReloadBulletsState();

    public float m_attackDamage;
    public float m_defence;
    public float m_hurt;

    public float m_curHp;
    public float m_totalHp;

    public Weapon curWeapon;
    public PlayerState curPlayerState;

    public GameObject player_obj;
    public GameObject player_gun_obj;
    public GameObject player_gun_shoot_effect;

    public void InitPlayerData()
    {
        Debug.Log("000000000");
        curWeapon = GameData.GetCurWeapon();
        SetInitHp(PLAYER_INIT_HP);
        SetAttackDamage(curWeapon.GetWeaponDamage());

        float defence_num_add = GameData.GetDefenceNum();//装备后的防御数值	
        SetDefence(defence_num_add);
        Debug.Log("11111111111111");
        InitPlayerGun();
    }

    void InitPlayerGun()
    {
        Debug.Log("2222222222");
        // The bone is found by its full path from the model root, so the model must have exactly
        // this rig hierarchy or the lookup gets no object.
        GameObject right_hand_point = player_obj.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/right_hand_point").gameObject;
        GameObject gun_obj = GetPlayerGunObject(curWeapon.GetWeaponType());
        gun_obj.transform.parent = right_hand_point.transform;
        gun_obj.transform.localPosition = Vector3.zero;
        // Rotation is set in world space, while position and scale are local to the hand.
        gun_obj.transform.eulerAngles = new Vector3(3f, 356f, 0f);
        gun_obj.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
        player_gun_obj = gun_obj;
        // The effect is parented to the gun's parent and placed by the gun's EffectPoint child, so
        // the gun must already be attached and stored in player_gun_obj.
        InitGunShootEffect(0);
        SetShootEffectShow(false);
    }

    void InitGunShootEffect(int _weaponType)
    {
        string effect_name = "Effect/NormalFireEffect";
        GameObject obj = Resources.Load(effect_name) as GameObject;
        GameObject Instance_Obj = Object.Instantiate(obj) as GameObject;
        player_gun_shoot_effect = Instance_Obj;
        player_gun_shoot_effect.transform.parent = player_gun_obj.transform.parent;
        GameObject effect_point_obj = player_gun_obj.transform.FindChild("EffectPoint").gameObject;
        player_gun_shoot_effect.transform.localPosition = effect_point_obj.transform.localPosition;
    }


    GameObject GetPlayerGunObject(int _weaponType)
    {
        string path_name = "Character/Player/Gun/player_sniper";
        if (_weaponType == Weapon.WEAPON_SPY)
        {
            path_name = "Character/Player/Gun/player_sniper";
        }

        GameObject ori_obj = Resources.Load("Character/Player/Gun/player_sniper") as GameObject;
        GameObject Instance_Obj = Object.Instantiate(ori_obj) as GameObject;
        return Instance_Obj;
    }

    public void SetShootEffectShow(bool isActive)
    {
        player_gun_shoot_effect.SetActive(isActive);
    }

    public void PlayAnim(string _player_anim, string _gun_anim, WrapMode _mode)
    {
       
        // An empty name skips that object, so callers can animate only the body or only the gun.
        if (_player_anim != string.Empty)
        {
            GameEntity.PlayEntityAnimation(player_obj, _player_anim, _mode, 1f);
        }
        if (_gun_anim != string.Empty)
        {
            GameEntity.PlayEntityAnimation(player_gun_obj, _gun_anim, _mode, 1f);
        }
    }

    #region Player's Basic Attribute

    public int GetWeaponType() { return curWeapon.GetWeaponType(); }

    public void SetState(PlayerState _state) { curPlayerState = _state; }

    public void SetInitHp(float _hp) { m_totalHp = _hp; m_curHp = _hp; }

    public void SetAttackDamage(float _damage) { m_attackDamage = _damage; }

    public void SetDefence(float _defence) { m_defence = _defence; }
    
    /// <summary>
    /// 受到攻击时调用的函数
    /// </summary>
    /// <param name="_hurt">攻击方的伤害数值</param>
    /// <returns>返回剩余血量</returns>
    public float OnHurt(float _hurt)
    {
        // Example: a hit of 30 with defence 10 removes 20; with defence 40 the difference is
        // negative and is clamped to 0, so a weak hit never adds hit points.
        float totalHurt = _hurt - m_defence;
        Debug.Log("hurt is==="+_hurt+"m_defence is============"+m_defence);
        if (totalHurt < 0) { totalHurt = 0f; }

        m_curHp -= totalHurt;
        // Hit points never go below zero, so a returned 0 means they are used up.
        if (m_curHp <= 0)
        {
            m_curHp = 0;
        }

        return m_curHp;
    }
    #endregion

    #region Player's EatHpBox
    bool isNeedEatHp()
    {
        if (m_curHp >= m_totalHp) return false;
        return true;
    }

    public void EatHpBox()
    {

        if (isNeedEatHp())
        {
            // The refill only happens below the total; at full health the box changes nothing.
            m_curHp = m_totalHp;
        }
      
    }
    #endregion

   

}
