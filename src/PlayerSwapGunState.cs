using UnityEngine;

/// <summary>
/// Swap state: plays the current weapon's exchange clip and shows its info on the HUD, then goes
/// to idle when the clip ends.
/// </summary>
public class PlayerSwapGunState : PlayerState
{
    string player_cur_anim_name = string.Empty;

    public override void InitState(FPSPlayer _player)
    {
        int type = _player.GetWeaponType();
        string player_anim = AnimationString.playerSwapPistol;
        string gun_anim = AnimationString.pistolSwap;
        if (Weapon.IsWeaponSpy(type))
        {
            player_anim = AnimationString.playerSwapSniper;
            gun_anim = AnimationString.sniperSwap;
        }
        else if (type == Weapon.WEAPON_GRENADE)
        {
            player_anim = AnimationString.playerSwapGrenade;
            gun_anim = AnimationString.grenadeSwap;
        }

        _player.PlayAnim(player_anim, gun_anim, WrapMode.Once);
        player_cur_anim_name = player_anim;
        UIMenuFightHUD.Instance.SetWeaponInfo();
        UIMenuFightHUD.Instance.SetWeaponBulletInfo();
    }

    public override void UpdateState(FPSPlayer _player)
    {
        if (!_player.player_obj.animation.IsPlaying(player_cur_anim_name))
        {
            _player.SetState(FPSPlayer.STATE_IDLE);
        }
    }
}
