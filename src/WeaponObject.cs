/*
 * Plain holder that pairs a weapon type id with its model and effect GameObjects; SetWeaponObject
 * fills all three in one call.
 */
using UnityEngine;

public class WeaponObject
{
    public int weapon_type;
    public GameObject weapon_obj;
    public GameObject weapon_effect_obj;

    public WeaponObject()
    {

    }

    public void SetWeaponObject(int _type, GameObject _weapon, GameObject _effect)
    {
        weapon_type = _type;
        weapon_obj = _weapon;
        weapon_effect_obj = _effect;
    }
}
