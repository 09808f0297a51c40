/// <summary>
/// Weapon type numbers, equal to Weapon's constants.
/// </summary>
public enum EGameConstValue
{
    WEAPON_TYPE_PISTOL = Weapon.WEAPON_HEAD_GUN,
    WEAPON_TYPE_SNIPER = Weapon.WEAPON_SPY,
    WEAPON_TYPE_GRENADE = Weapon.WEAPON_GRENADE,
    WEAPON_TYPE_LV2_SNIPER = Weapon.WEAPON_SPYLV2,
    WEAPON_TYPE_LV3_SNIPER = Weapon.WEAPON_SPYLV3,
}
