/*
 * Level-two sniper weapon: tags its type, and InitWeapon sets damage 200 and a 15-round magazine
 * before the base fills it.
 */
using UnityEngine;

/// <summary>
/// 狙击枪
/// </summary>
public class WeaponSpyLv2 : Weapon
{
    private const int WEAPON_DAMAGE = 200;
    private const int MAGAZINE_BULLET_NUM = 15;

    public WeaponSpyLv2()
    {
        w_type = Weapon.WEAPON_SPYLV2;
    }
    public override void InitWeapon()
    {
        w_damage = WEAPON_DAMAGE;
        w_magazine_num = MAGAZINE_BULLET_NUM;
        base.InitWeapon();
    }
}
