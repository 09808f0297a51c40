/*
 * Base sniper weapon: tags the spy type, and InitWeapon sets damage 100 and a ten-round magazine
 * before the base fills it.
 */
using UnityEngine;

/// <summary>
/// 狙击枪
/// </summary>
public class WeaponSpy : Weapon
{
    private const int WEAPON_DAMAGE = 100;
    private const int MAGAZINE_BULLET_NUM = 10;

    public WeaponSpy()
    {
        w_type = Weapon.WEAPON_SPY;
    }
    public override void InitWeapon()
    {
        w_damage = WEAPON_DAMAGE;
        w_magazine_num = MAGAZINE_BULLET_NUM;
        base.InitWeapon();
    }
}
