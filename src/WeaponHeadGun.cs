/*
 * Head gun weapon: tags its type, and InitWeapon sets damage 35 and a 20-round magazine before the
 * base fills it.
 */
using UnityEngine;

public class WeaponHeadGun : Weapon
{
    private const int WEAPON_DAMAGE = 35;
    private const int MAGAZINE_BULLET_NUM = 20;

    public WeaponHeadGun()
    {
        w_type = Weapon.WEAPON_HEAD_GUN;
    }

    public override void InitWeapon()
    {
        w_damage = WEAPON_DAMAGE;
        w_magazine_num = MAGAZINE_BULLET_NUM;
        base.InitWeapon();
    }

}
