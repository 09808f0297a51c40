using UnityEngine;

/// <summary>
/// Reload state: plays the reload clips and sound, then refills the magazine from the reserve and
/// goes to idle when the clip ends.
/// </summary>
public class PlayerReloadBulletsState : PlayerState
{
    string player_cur_anim_name = string.Empty;

    public override void InitState(FPSPlayer _player)
    {
        // The grenade has no reload clips, so it refills on the next update.
        string player_anim = string.Empty;
        string gun_anim = string.Empty;
        if (Weapon.IsWeaponSpy(_player.GetWeaponType()))
        {
            player_anim = AnimationString.playerReloadSniper;
            gun_anim = AnimationString.sniperReloadBullet;
        }
        else if (_player.GetWeaponType() == Weapon.WEAPON_HEAD_GUN)
        {
            player_anim = AnimationString.playereloadPistol;
            gun_anim = AnimationString.pistolReload;
        }

        _player.SetShootEffectShow(false);
        _player.PlayAnim(player_anim, gun_anim, WrapMode.Once);
        _player.PlayReloadSound();
        player_cur_anim_name = player_anim;
    }

    public override void UpdateState(FPSPlayer _player)
    {
        if (!_player.player_obj.animation.IsPlaying(player_cur_anim_name))
        {
            ShootMgr.Instance.ReFillBullets();
            UIMenuFightHUD.Instance.SetWeaponBulletInfo();
            _player.SetState(FPSPlayer.STATE_IDLE);
        }
    }
}
