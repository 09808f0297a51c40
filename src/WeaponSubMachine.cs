/*
 * Submachine gun weapon: tags type 99, and InitWeapon sets damage 5 and a 50-round magazine before
 * the base fills it.
 */
using UnityEngine;
/// <summary>
/// 冲锋枪
/// </summary>
public class WeaponSubMachine : Weapon
{
    private const int WEAPON_DAMAGE = 5;
    private const int MAGAZINE_BULLET_NUM = 50;

    public WeaponSubMachine()
    {
        w_type = Weapon.WEAPON_SUBMACHINE;
    }
    public override void InitWeapon()
    {
        w_damage = WEAPON_DAMAGE;
        w_magazine_num = MAGAZINE_BULLET_NUM;
        base.InitWeapon();
    }
}
