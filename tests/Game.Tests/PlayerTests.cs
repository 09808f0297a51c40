/*
 * Checks the player's controls in level 1: the weapon shown at start, firing, reloading, changing
 * weapons, turning the view, screen blood and head shots. Tests get to the level through
 * GameTest's helpers and then check FPSPlayer's state, the animation playing on the player model,
 * the clip on the sound source, the camera angles and the "show" dump.
 */
using System.Globalization;
using Xunit;
using UnityEngine;

public class PlayerTests : GameTest
{
    private static FPSPlayer Player { get { return ShootMgr.m_curPlayer; } }

    private static float Yaw { get { return Camera.main.transform.eulerAngles.y; } }

    /// <summary>
    /// Returns the clip name when it is playing and otherwise "not " plus the name, so a failed
    /// Assert.Equal shows which clip was missing.
    /// </summary>
    private static string PlayerClip(string _clip)
    {
        return Player.player_obj.animation.IsPlaying(_clip) ? _clip : "not " + _clip;
    }

    private static string SoundName()
    {
        return AudioManager.GetInstance().sound_source.clip.name;
    }

    [Fact]
    public void SavedWeaponShowsAfterTheGrenade()
    {
        Run("click btn_play");
        Run("click btn_option");
        // Gun1 is selected before the level loads. The level first shows the grenade, and within
        // 0.3 seconds the saved sniper, with only one weapon object active.
        Run("click Gun1/btn_selectGun");
        Run("click btn_level1");
        while (Application.loadedLevelName != "Level1")
        {
            Run("wait 0.034");
        }
        Assert.Equal("player_grenade(Clone)", Player.player_gun_obj.name);
        Assert.True(Player.player_gun_obj.activeInHierarchy);
        Assert.Contains("label_weapon: Grenade", Run("show"));

        Run("wait 0.3");
        Assert.Equal("player_sniper(Clone)", Player.player_gun_obj.name);
        Assert.True(Player.player_gun_obj.activeInHierarchy);
        Assert.Single(Player.list_weapon_obj, w => w.weapon_obj.activeSelf);
        Assert.Contains("label_weapon: Sniper", Run("show"));
    }

    [Fact]
    public void ShootingHitsTheEnemyUnderTheCrosshair()
    {
        EnterLevelReady();
        // The pistol fires at Enemy0, then the weapon changes and the sniper fires at Enemy1; each
        // pass waits 1.1 seconds first, which also covers the previous change.
        string[] clips = { "shoot_pistol_hand", "shoot_sniper_shou" };
        string[] sounds = { "pistol_fire", "sniper_fire" };
        for (int i = 0; i < 2; i++)
        {
            Run("wait 1.1");
            int bullets = Player.curWeapon.GetCurBullet();
            Run("aim Enemy" + i);
            Run("click btn_fire");
            Assert.True(ShootMgr.Instance.GetAllEnemies()[i].GetHp() < 100);
            Assert.Equal(bullets - 1, Player.curWeapon.GetCurBullet());
            Assert.Equal(clips[i], PlayerClip(clips[i]));
            Assert.Equal(sounds[i], SoundName());
            Run("click btn_change_weapon");
        }
    }

    [Fact]
    public void EmptyMagazineReloadsByItselfAndEmptyGunDoesNotFire()
    {
        EnterLevelReady();
        Weapon pistol = Player.curWeapon;
        // Firing with an empty magazine starts a reload instead of a shot. With 40 in reserve, the
        // reload moves 20 rounds, leaving 20/20.
        pistol.SetCurBullet(0);
        Run("aim Enemy0");
        Run("click btn_fire");
        Assert.Same(FPSPlayer.STATE_RELOAD_BULLET, Player.curPlayerState);
        Assert.Equal("reload_pistol_hand", PlayerClip("reload_pistol_hand"));
        Assert.Equal("pistol_reload", SoundName());
        Run("wait 1.1");
        Assert.Same(FPSPlayer.STATE_IDLE, Player.curPlayerState);
        Assert.Equal(20, pistol.GetCurBullet());
        Assert.Contains("label_bullet: 20/20", Run("show"));

        // With no reserve and an empty magazine, firing hurts nobody, plays no fire sound and does
        // not start the fight, so the state stays READY.
        pistol.SetTotalBullet(0);
        pistol.SetCurBullet(0);
        Run("click btn_fire");
        Run("wait 1.1");
        Assert.Equal(100, ShootMgr.Instance.GetAllEnemies()[0].GetHp());
        Assert.Equal("pistol_reload", SoundName());
        Assert.True(pistol.IsBulletEmpty());
        Assert.Equal(ShootMgr.STATE_READY, ShootMgr.Instance.GetState());
    }

    [Fact]
    public void ReloadButtonRefillsTheMagazine()
    {
        EnterLevelReady();
        // One shot leaves 19/40; the label stays the same while reloading, and the finished reload
        // moves the one missing round from the reserve, giving 20/39.
        Run("aim Ground");
        Run("click btn_fire");
        Run("wait 1.1");
        Assert.Contains("label_bullet: 19/40", Run("show"));
        Run("click btn_reload");
        Assert.Same(FPSPlayer.STATE_RELOAD_BULLET, Player.curPlayerState);
        Assert.Contains("label_bullet: 19/40", Run("show"));
        Run("wait 1.1");
        Assert.Same(FPSPlayer.STATE_IDLE, Player.curPlayerState);
        Assert.Contains("label_bullet: 20/39", Run("show"));
    }

    [Fact]
    public void ChangeWeaponCyclesPistolSniperGrenade()
    {
        EnterLevelReady();
        // The cycle order is sniper, grenade, pistol, each with its own local position for the
        // player model; every change is over within 1.1 seconds.
        string[] clips = { "exchange_sniper_shou", "exchange_grenade", "exchange_pistol_hand" };
        string[] labels = { "Sniper", "Grenade", "Pistol" };
        Vector3[] poses = { new Vector3(2.4f, -67.14f, 6.8f), Vector3.zero, new Vector3(5.7f, -65.59f, 15.54f) };
        for (int i = 0; i < 3; i++)
        {
            Run("click btn_change_weapon");
            Assert.Equal(clips[i], PlayerClip(clips[i]));
            Assert.Contains("label_weapon: " + labels[i], Run("show"));
            Assert.Equal(poses[i], Player.player_obj.transform.localPosition);
            Run("wait 1.1");
            Assert.Same(FPSPlayer.STATE_IDLE, Player.curPlayerState);
        }
    }

    [Fact]
    public void DragTurnsTheViewScaledBySensitivity()
    {
        // The first drag runs at the default sensitivity of 0.5 and the second at 1, so the second
        // turn must be twice the first, to three decimals.
        EnterLevel(1);
        float yaw = Yaw;
        Run("drag 100 0");
        float slow = Yaw - yaw;
        GameData.SetSensitivityNum(1f);
        Run("drag 100 0");
        Assert.True(slow > 1f);
        Assert.Equal(2 * slow, Yaw - yaw - slow, 3);

        // A huge upward drag stops at a pitch of 320 degrees.
        Run("drag 0 10000");
        Assert.Equal(320f, Camera.main.transform.eulerAngles.x, 3);
    }

    [Fact]
    public void MouseTurnsTheViewOnDesktop()
    {
        EnterLevel(1);
        // On a desktop platform, touch drags turn nothing; a Mouse X axis of 2 for one frame turns
        // the view by 10 degrees.
        EngineHost.Platform = RuntimePlatform.WindowsPlayer;
        float yaw = Yaw;
        Run("drag 100 0");
        Assert.Equal(yaw, Yaw, 3);
        EngineHost.SetAxis("Mouse X", 2);
        EngineHost.Frame(ExampleHost.FRAME_TIME);
        Assert.Equal(yaw + 10f, Yaw, 3);
    }

    [Fact]
    public void EnemyFireShowsScreenBloodThatFades()
    {
        EnterLevelReady();
        Run("aim Enemy0");
        Run("click btn_fire");
        // The shot starts the fight; the test then waits up to 30 seconds for enemy fire to lower
        // HP, which must show the blood overlay.
        for (int i = 0; i < 300 && Player.m_curHp == 100; i++)
        {
            Run("wait 0.1");
        }
        Assert.True(Player.m_curHp < 100);
        Transform blood = Camera.main.transform.Find("Screen_Blood");
        ScreenBloodScript script = blood.GetComponent<ScreenBloodScript>();
        Assert.True(script.blood_alpha > 0);
        Assert.True(blood.renderer.enabled);

        // The overlay fades to zero alpha within 10 seconds and its renderer is switched off.
        for (int i = 0; i < 100 && script.blood_alpha > 0; i++)
        {
            Run("wait 0.1");
        }
        Assert.Equal(0f, script.blood_alpha);
        Assert.False(blood.renderer.enabled);
    }

    [Fact]
    public void HeadShotSetsIsHitHeadAndBodyShotClearsIt()
    {
        EnterLevelReady();
        Run("aim Enemy0");
        Transform cam = Camera.main.transform;
        // Finds the pitch that points the camera at the collider's centre and the current pitch
        // (Euler x above 180 means looking up), then turns the difference into drag units with the
        // same 0.2 × sensitivity degrees per unit; for example, 6 degrees at sensitivity 0.5 needs
        // 60 units.
        Vector3 d = ShootMgr.Instance.GetAllEnemies()[0].GetObject().GetComponent<BoxCollider>().bounds.center - cam.position;
        float pitch = Mathf.Atan2(d.y, Mathf.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg;
        float curPitch = cam.eulerAngles.x > 180 ? 360 - cam.eulerAngles.x : -cam.eulerAngles.x;
        float dy = (pitch - curPitch) / (GameData.GetSensitivityNum() * 0.2f);
        Run("drag 0 " + dy.ToString(CultureInfo.InvariantCulture));
        Run("click btn_fire");
        Assert.True(ShootMgr.isHitHead);

        // Aiming at Enemy1 without that correction hits the body, so isHitHead is cleared while
        // the enemy still loses HP.
        Run("aim Enemy1");
        Run("click btn_fire");
        Assert.False(ShootMgr.isHitHead);
        Assert.True(ShootMgr.Instance.GetAllEnemies()[1].GetHp() < 100);
    }
}
