public interface IWeapon
{
    /// <summary>
    /// Weapon type numbers, equal to Weapon's constants.
    /// </summary>
    enum WeaponType
    {
        w_headgun = Weapon.WEAPON_HEAD_GUN,
    }
}
