/*
 * Takes an FPSPlayer through one shot. InitState checks ammo, picks body and gun clips by weapon
 * type, and, if ShootMgr allows the shot, plays them, spends a round, refreshes the HUD and puts
 * ShootMgr into the fighting state. UpdateState polls the body clip chosen in InitState and hands
 * over to another state once that clip stops.
 */
using UnityEngine;

/// <summary>
/// Shoot state: fires once on entry, then waits for the player animation to end. For the grenade
/// it also spawns the thrown bomb once during the animation.
/// </summary>
public class PlayerShootState : PlayerState
{
    string player_cur_anim_name = string.Empty;

    float start_time;
    bool throw_done;

    public override void InitState(FPSPlayer _player)
    {
        string player_anim = string.Empty;
        string gun_anim = string.Empty;
        
        start_time = Time.time;
        // Reset on every entry so that a previous shot's timer and throw flag do not carry over.
        throw_done = false;

            // An empty magazine with reserve ammo left sends the player to reload, and with no
            // ammo at all the method returns before any clip plays or any shot is fired.
            if (_player.curWeapon.GetCurBullet() <= 0 && !_player.curWeapon.IsBulletEmpty())
            {
                _player.SetState(FPSPlayer.STATE_RELOAD_BULLET);
                return;
            }
            else if (_player.curWeapon.IsBulletEmpty())
            {
                return;
            }

            if (Weapon.IsWeaponSpy(_player.GetWeaponType()))
            {
                player_anim = AnimationString.playerShootSniper;
                gun_anim = AnimationString.sniperShoot;
            }
            else if (_player.GetWeaponType() == Weapon.WEAPON_GRENADE)
            {
                player_anim = AnimationString.playerShootGrenade;
                gun_anim = AnimationString.grenadeShoot;
            }
            else if (_player.GetWeaponType() == Weapon.WEAPON_HEAD_GUN)
            {
                player_anim = AnimationString.playerShootPistol;
                gun_anim = AnimationString.pistolShoot;
            }

        // When ShootMgr refuses the shot, no clip is started, so the next update leaves this state
        // unless that clip is already playing.
        if (ShootMgr.Instance.ProcessShotLogic())
        {
            _player.PlayShootSound();
            _player.PlayAnim(player_anim, gun_anim,WrapMode.Once);
            // The grenade plays its own animations and gets no muzzle flash.
            if(_player.GetWeaponType() != Weapon.WEAPON_GRENADE)
            {
                _player.SetShootEffectShow(true);
            }
            _player.curWeapon.Shoot();
            UIMenuFightHUD.Instance.SetWeaponBulletInfo();
            if (ShootMgr.Instance.GetState() != ShootMgr.STATE_FIGHTING)
            {
                ShootMgr.Instance.SetState(ShootMgr.STATE_FIGHTING);
            }
        }
        // UpdateState waits on this body clip only; the length of the gun clip is never checked.
        player_cur_anim_name = player_anim;
    }

    public override void UpdateState(FPSPlayer _player)
    {
        bool is_playing = _player.player_obj.animation.IsPlaying(player_cur_anim_name);
        if (!is_playing)
        {
            // After a grenade throw the state moves to gun swap rather than idle.
            if (_player.GetWeaponType() == Weapon.WEAPON_GRENADE)
            {
                _player.SetState(FPSPlayer.STATE_SWAP_GUN);
            }
            else
            {
                _player.SetState(FPSPlayer.STATE_IDLE);
            }
           
        }
        else
        {

            if (_player.GetWeaponType() == Weapon.WEAPON_GRENADE)
            {
                // A moment 0.8 s after entry is taken as the release; if the clip ends sooner, the
                // else branch no longer runs and no bomb is spawned.
                if (Time.time - start_time > 0.80f)
                {
                    if (!throw_done)
                    {
                        throw_done = true;
                        Vector3 start_pos = ShootMgr.Instance.player_stop_obj.transform.position;
                        ShootMgr.Instance.SpawnBoomb(start_pos, _player.throw_dst_pos);
                    }
                }
            }
        }
    }
}
