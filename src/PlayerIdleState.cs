/*
 * Picks the idle clip pair for the player's weapon type, starting from the pistol's, hides the
 * muzzle flash and loops both clips; the update does nothing.
 */
using UnityEngine;

/// <summary>
/// Idle state: loops the current weapon's idle clips with the muzzle flash hidden.
/// </summary>
public class PlayerIdleState : PlayerState
{
    public override void InitState(FPSPlayer _player)
    {
        int type = _player.GetWeaponType();
        string player_anim = AnimationString.playeridlePistol;
        string gun_anim = AnimationString.pistolIdle;
        // Types for which Weapon.IsWeaponSpy is true get the sniper clips; a type that is neither
        // that nor the grenade keeps the pistol clips.
        if (Weapon.IsWeaponSpy(type))
        {
            player_anim = AnimationString.playeridleSniper;
            gun_anim = AnimationString.sniperIdle;
        }
        else if (type == Weapon.WEAPON_GRENADE)
        {
            player_anim = AnimationString.playeridleGrenade;
            gun_anim = AnimationString.grenadeIdle;
        }

        _player.SetShootEffectShow(false);
        _player.PlayAnim(player_anim, gun_anim, WrapMode.Loop);
    }

    public override void UpdateState(FPSPlayer _player)
    {
    }
}
