/*
 * Level-three sniper weapon: tags its type, and InitWeapon sets damage 300 and a 20-round magazine
 * before the base fills it.
 */
using UnityEngine;

/// <summary>
/// 狙击枪
/// </summary>
public class WeaponSpyLv3 : Weapon
{
    private const int WEAPON_DAMAGE = 300;
    private const int MAGAZINE_BULLET_NUM = 20;

    public WeaponSpyLv3()
    {
        w_type = Weapon.WEAPON_SPYLV3;
    }
    public override void InitWeapon()
    {
        w_damage = WEAPON_DAMAGE;
        w_magazine_num = MAGAZINE_BULLET_NUM;
        base.InitWeapon();
    }
}
