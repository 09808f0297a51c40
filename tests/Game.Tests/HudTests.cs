/*
 * Checks the in-level HUD and ShootMgr's round flow by driving level 1 through the example
 * commands that GameTest wraps. Each test enters level 1, then clicks, aims, waits and reads the
 * result in two ways: from the text dump of "show", with one "kind name: text" line per visible
 * element, or straight from the ShootMgr, FPSPlayer and GameData statics. Waits are given in
 * seconds and advance game time, so the timing limits asserted here are the HUD's own timings.
 */
using System.Collections.Generic;
using Xunit;
using UnityEngine;

public class HudTests : GameTest
{
    /// <summary>
    /// Mgr, Player and Enemies read the statics again on every access, so they always see the
    /// objects of the level that was loaded last.
    /// </summary>
    private static ShootMgr Mgr { get { return ShootMgr.Instance; } }

    private static FPSPlayer Player { get { return ShootMgr.m_curPlayer; } }

    private static List<ActorEntity> Enemies { get { return ShootMgr.Instance.GetAllEnemies(); } }

    /// <summary>
    /// Aim comes before the click because the fire button shoots at whatever sits under the
    /// crosshair at that moment.
    /// </summary>
    private static void ShootAt(string _path)
    {
        Run("aim " + _path);
        Run("click btn_fire");
    }

    [Fact]
    public void RoundHintShowsThenTheRoundIsReady()
    {
        EnterLevel(1);
        // Right after the level loads, the hint is visible and the manager is still in
        // STATE_ROUND; 2.5 seconds later it is READY and the hint is gone.
        Assert.Contains("label label_round_hint: Round 1\n", Run("show"));
        Assert.Equal(ShootMgr.STATE_ROUND, Mgr.GetState());

        Run("wait 2.5");
        Assert.Equal(ShootMgr.STATE_READY, Mgr.GetState());
        Assert.DoesNotContain("label_round_hint", Run("show"));
    }

    [Fact]
    public void FirstShotStartsTheFightAndEnemiesWarn()
    {
        EnterLevel(1);
        // At 1.4 seconds the round is still running, so a shot there must use no bullet and leave
        // every enemy idle.
        Run("wait 1.4");
        Run("aim Ground");
        Assert.Equal(ShootMgr.STATE_ROUND, Mgr.GetState());
        Assert.Same(FPSPlayer.STATE_IDLE, Player.curPlayerState);
        int bullets = Player.curWeapon.GetCurBullet();
        Run("click btn_fire");
        Assert.Equal(ShootMgr.STATE_ROUND, Mgr.GetState());
        Assert.Equal(bullets, Player.curWeapon.GetCurBullet());
        Assert.All(Enemies, e => Assert.Same(ActorEntity.STATE_IDLE, e.GetState()));

        // At 2.4 seconds in all, the round is over, and the first shot moves the state to
        // FIGHTING, uses one bullet and puts every enemy into warning.
        Run("wait 1");
        ShootAt("Ground");
        Assert.Equal(ShootMgr.STATE_FIGHTING, Mgr.GetState());
        Assert.Equal(bullets - 1, Player.curWeapon.GetCurBullet());
        Assert.All(Enemies, e => Assert.Same(ActorEntity.STATE_WARNING, e.GetState()));
    }

    [Fact]
    public void KillAddsTenCoinsAndShowsTheScoreForAMoment()
    {
        EnterLevelReady();
        int coins = GameData.GetCoinNum();
        ActorEntity enemy = Enemies[0];
        // Shoots up to eight times and stops as soon as the enemy dies; the assertion after the
        // loop fails if eight shots did not kill it.
        for (int i = 0; i < 8 && enemy.IsLive(); i++)
        {
            ShootAt("Enemy0");
        }
        Assert.False(enemy.IsLive());
        Assert.Equal(coins + 10, GameData.GetCoinNum());
        string screen = Run("show");
        Assert.Contains("label label_coin: " + (coins + 10) + "\n", screen);
        Assert.Contains("label label_enemy_score: +10\n", screen);

        // The score label lasts less than 1.2 seconds.
        Run("wait 1.2");
        Assert.DoesNotContain("label_enemy_score", Run("show"));
    }

    [Fact]
    public void HitShowsTheEnemyHp()
    {
        EnterLevelReady();
        Assert.DoesNotContain("label_enemy_hp", Run("show"));
        ShootAt("Enemy0");
        float hp = Enemies[0].GetHp();
        // After one shot the HP must lie strictly between 1 and 99, so the label shows the
        // rounded-up value, for example 63.2 shows as 64.
        Assert.InRange(hp, 1f, 99f);
        Assert.Contains("label label_enemy_hp: Enemy HP " + Mathf.CeilToInt(hp) + "\n", Run("show"));
    }

    [Fact]
    public void MissShowsTheGroundEffectForATenthOfASecond()
    {
        EnterLevelReady();
        Run("aim Ground");
        // The ground point under the screen centre is taken before firing; the effect must appear
        // 2.5 to 3.5 units from it, and no enemy HP label may show.
        Vector3 hit = TouchLine.GetPhyWorldPoint(Screen.width / 2, Screen.height / 2);
        Run("click btn_fire");
        GameObject effect = Mgr.player_shoot_ground_effect;
        Assert.True(effect.activeSelf);
        Assert.InRange(Vector3.Distance(effect.transform.position, hit), 2.5f, 3.5f);
        Assert.DoesNotContain("label_enemy_hp", Run("show"));

        Run("wait 0.2");
        Assert.False(effect.activeSelf);
    }

    [Fact]
    public void GrenadeFliesExplodesShakesAndKillsEveryEnemyNearby()
    {
        EnterLevelReady();
        // Two changes, a second apart, step from the pistol through the sniper to the grenade.
        Run("click btn_change_weapon");
        Run("wait 1");
        Run("click btn_change_weapon");
        Run("wait 1");
        Assert.Contains("label label_weapon: Grenade\n", Run("show"));
        int coins = GameData.GetCoinNum();

        ShootAt("Ground");
        // One second after the throw, the bomb is visible and more than one unit from
        // player_stop_obj, so it is in flight.
        Run("wait 1");
        Assert.True(Mgr.bomb_object.activeSelf);
        Vector3 from = Mgr.player_stop_obj.transform.position;
        Assert.True(Vector3.Distance(Mgr.bomb_object.transform.position, from) > 1f);

        // Polls in 0.034-second steps, at most 200 of them (about 6.8 seconds), until the
        // explosion effect shows.
        for (int i = 0; i < 200 && !Mgr.bomb_effect.activeSelf; i++)
        {
            Run("wait 0.034");
        }
        Assert.True(Mgr.bomb_effect.activeSelf);
        Assert.False(Mgr.bomb_object.activeSelf);
        Assert.True(ShakeCamera.Instance.GetShaking());
        Assert.All(Enemies, e => Assert.False(e.IsLive()));
        // The coin count and the score label rise by 50 for the blast as a whole.
        Assert.Equal(coins + 50, GameData.GetCoinNum());
        Assert.Contains("label label_enemy_score: +50\n", Run("show"));
    }

    [Fact]
    public void ZoomTogglesTheFieldOfView()
    {
        EnterLevel(1);
        // The field of view is 60 by default and 35 when zoomed; a second click restores 60.
        Assert.Contains("fov 60\n", Run("show"));
        Run("click btn_zoom");
        Assert.Contains("fov 35\n", Run("show"));
        Run("click btn_zoom");
        Assert.Contains("fov 60\n", Run("show"));
    }

    [Fact]
    public void ShotIntoTheFieldHpBoxRefillsHp()
    {
        EnterLevelReady();
        // HP 31 must not bring out the box within a second, while HP 30 must bring it out within
        // about 30 frames, so the limit lies between the two values.
        Player.m_curHp = 31;
        Run("wait 1");
        Assert.False(Mgr.player_hpBox.activeSelf);
        Player.m_curHp = 30;
        for (int i = 0; i < 30 && !Mgr.player_hpBox.activeSelf; i++)
        {
            Run("wait 0.034");
        }
        Assert.True(Mgr.player_hpBox.activeSelf);

        // The box is hit by its clone name; hitting it fills HP to m_totalHp, hides the box and
        // shows HP 100.
        ShootAt("HpBox(Clone)");
        Assert.Equal(Player.m_totalHp, Player.m_curHp);
        Assert.False(Mgr.player_hpBox.activeSelf);
        Assert.Contains("label label_player_hp: HP 100\n", Run("show"));
    }

    [Fact]
    public void HpBoxButtonRefillsHpFromTheInventory()
    {
        EnterLevelReady();
        int boxes = GameData.GetHpBoxNum();
        Player.m_curHp = 50;
        // From HP 50 the button fills HP to 100 and uses one box from the stock.
        Run("click btn_hp_box");
        Assert.Equal(100f, Player.m_curHp);
        Assert.Equal(boxes - 1, GameData.GetHpBoxNum());
        Assert.Contains("label label_hp_box: " + (boxes - 1) + "\n", Run("show"));

        // Once the stock is empty, the button leaves HP at 50 and the label at 0.
        while (GameData.GetHpBoxNum() > 0)
        {
            Run("click btn_hp_box");
        }
        Player.m_curHp = 50;
        Run("click btn_hp_box");
        Assert.Equal(50f, Player.m_curHp);
        Assert.Contains("label label_hp_box: 0\n", Run("show"));
    }

    [Fact]
    public void PauseFreezesTheRoundAndResumeGoesOn()
    {
        EnterLevelReady();
        // The shot starts the fight, and the 1.5-second wait lets the enemies start moving before
        // the pause.
        ShootAt("Ground");
        Run("wait 1.5");
        Run("aim Enemy0");
        Run("click btn_pause");
        Vector3 pos = Enemies[0].GetPosition();
        float hp = Player.m_curHp;
        int bullets = Player.curWeapon.GetCurBullet();
        // During three seconds of pause, neither the enemy position nor the player HP may change,
        // and firing must use no bullet and leave every enemy at 100.
        Run("wait 3");
        Assert.Equal(pos, Enemies[0].GetPosition());
        Assert.Equal(hp, Player.m_curHp);
        Run("click btn_fire");
        Assert.Equal(bullets, Player.curWeapon.GetCurBullet());
        Assert.All(Enemies, e => Assert.Equal(100f, e.GetHp()));

        Run("click btn_pause");
        // Half a second after resuming, the enemy must have moved.
        Run("wait 0.5");
        Assert.NotEqual(pos, Enemies[0].GetPosition());
    }

    [Fact]
    public void DeathShowsTheFailureWindowAndBackGoesToTheLevelSelect()
    {
        EnterLevelReady();
        Assert.DoesNotContain("btn_back_menu", Run("show"));
        ShootAt("Ground");
        // The shot starts the fight and HP is set low; the loop then waits up to 30 seconds, one
        // at a time, for STATE_END.
        Player.m_curHp = 10;
        for (int i = 0; i < 30 && Mgr.GetState() != ShootMgr.STATE_END; i++)
        {
            Run("wait 1");
        }
        // HP ends at exactly 0 and the label shows "HP 0", never a negative value.
        Assert.Equal(0f, Player.m_curHp);
        string screen = Run("show");
        Assert.Contains("label label_player_hp: HP 0\n", screen);
        Assert.Contains("button btn_back_menu\n", screen);

        // Back loads the Menu scene within 0.1 seconds and opens it on the level select.
        Run("click btn_back_menu");
        Run("wait 0.1");
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Contains("button btn_level1\n", Run("show"));
    }
}
