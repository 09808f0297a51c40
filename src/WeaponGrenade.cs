/*
 * Grenade weapon: tags its type, and InitWeapon sets damage 500000 and a five-round magazine
 * before the base fills it.
 */
using UnityEngine;

public class WeaponGrenade : Weapon
{
    private const int WEAPON_DAMAGE = 500000;
    private const int MAGAZINE_BULLET_NUM = 5;

    public WeaponGrenade()
    {
        w_type = Weapon.WEAPON_GRENADE;
    }

    public override void InitWeapon()
    {
        w_damage = WEAPON_DAMAGE;
        w_magazine_num = MAGAZINE_BULLET_NUM;
        base.InitWeapon();
    }
}
