/*
 * The level is driven through text commands passed to Run (wait, aim, click, show), and the tests
 * follow the five enemies ShootMgr reports as they idle, warn, run to fighting points, shoot,
 * reload, die and respawn. States are compared by reference with Assert.Same, and animations by
 * clip names built from each enemy's gun and stance. WaitUntil polls a condition frame by frame up
 * to a time limit and then asserts it, so a state that is never reached fails the test instead of
 * hanging it. Two tests change the level first: one replaces the enemy model loaders and one adds
 * a wall.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
    private static List<ActorEntity> Enemies => ShootMgr.Instance.GetAllEnemies();

    /// <summary>
    /// Only the head gun maps to "pistol"; every other gun type maps to "rifle". These strings are
    /// joined into clip names such as run_pistol.
    /// </summary>
    private static string Gun(ActorEntity e) => e.GetGunType() == Weapon.WEAPON_HEAD_GUN ? "pistol" : "rifle";

    private static string Stance(ActorEntity e) => e.GetShootActionType() == ActorEntity.SHOOT_STAND ? "stand" : "squat";

    private static bool IsAttacking(ActorEntity e) => e.GetState() == ActorEntity.STATE_ATTACK_1 || e.GetState() == ActorEntity.STATE_ATTACK_2;

    /// <summary>
    /// range is a world distance. The 0.01 default requires standing on a point, while callers pass
    /// 0.5 for enemies arriving at fighting points.
    /// </summary>
    private static bool Near(Vector3 pos, List<GameObject> points, float range = 0.01f)
    {
        return points.Exists(p => Vector3.Distance(pos, p.transform.position) <= range);
    }

    private static List<GameObject> FightingPoints => ShootMgr.Instance.list_fighting_pos;

    /// <summary>
    /// Each step waits 0.0334 s, about one 1/30 s frame, so the step limit is seconds × 30: 1.5 s
    /// gives 45 steps and 8 s gives 240. The final assert fails the test if the limit ran out
    /// before the condition held.
    /// </summary>
    private static void WaitUntil(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds * 30 && !done(); i++)
        {
            Run("wait 0.0334");
        }
        Assert.True(done());
    }

    private static void AssertIdleAtSpawnPoints()
    {
        Assert.Equal(5, Enemies.Count);
        foreach (ActorEntity enemy in Enemies)
        {
            Assert.Same(ActorEntity.STATE_IDLE, enemy.GetState());
            Assert.True(enemy.IsPlayingAnimation("idle01"));
            Assert.True(enemy.GetObject().activeSelf);
            Assert.True(Near(enemy.GetPosition(), ShootMgr.Instance.list_init_pos));
        }
    }

    private static void StartFightWithAMiss()
    {
        EnterLevelReady();
        // The first shot is aimed at the ground so that no enemy is hit; this miss is what starts
        // the fight in these tests.
        Run("aim Ground");
        Run("click btn_fire");
    }

    [Fact]
    public void EnemiesIdleAtSpawnPointsBeforeTheFirstShot()
    {
        EnterLevelReady();
        Run("wait 3");
        AssertIdleAtSpawnPoints();
    }

    [Fact]
    public void FirstShotMakesEnemiesWarnThenRunToFightingPointsAndShoot()
    {
        StartFightWithAMiss();
        // Bullet counts are recorded while the enemies are still warning, so the later check can
        // show that each one has fired since then.
        List<int> bullets = Enemies.ConvertAll(e => e.e_weapon.GetCurBullet());
        Assert.All(Enemies, e => Assert.Same(ActorEntity.STATE_WARNING, e.GetState()));
        Assert.All(Enemies, e => Assert.True(e.IsPlayingAnimation("idle02")));

        WaitUntil(() => Enemies.TrueForAll(e => e.GetState() == ActorEntity.STATE_RUN), 1.5f);
        Assert.All(Enemies, e => Assert.True(e.IsPlayingAnimation("run_" + Gun(e))));

        WaitUntil(() => Enemies.TrueForAll(IsAttacking), 8);
        for (int i = 0; i < 5; i++)
        {
            ActorEntity enemy = Enemies[i];
            Assert.True(Near(enemy.GetPosition(), FightingPoints, 0.5f));
            Assert.True(enemy.IsPlayingAnimation("shoot_" + Stance(enemy) + "_" + Gun(enemy)));
            Assert.True(enemy.e_weapon.GetCurBullet() < bullets[i]);
        }
    }

    [Fact]
    public void EnemiesReloadAfterAMagazineAndShootAgainFromTheSameStance()
    {
        StartFightWithAMiss();
        foreach (int gun in new[] { Weapon.WEAPON_HEAD_GUN, Weapon.WEAPON_SUBMACHINE })
        {
            ActorEntity enemy = Enemies.Find(e => e.GetGunType() == gun);
            WaitUntil(() => enemy.GetState() == ActorEntity.STATE_RELOAD, 60);
            // The stance is read while the enemy reloads. After the reload it must return to the
            // attack state of that same stance: standing maps to ATTACK_1 and squatting to
            // ATTACK_2.
            ActorState stance = enemy.GetShootActionType() == ActorEntity.SHOOT_STAND ? ActorEntity.STATE_ATTACK_1 : ActorEntity.STATE_ATTACK_2;
            Assert.True(enemy.IsPlayingAnimation("reload_" + Stance(enemy) + "_" + Gun(enemy)));
            Assert.Equal(0, enemy.e_weapon.GetCurBullet());

            WaitUntil(() => enemy.GetState() != ActorEntity.STATE_RELOAD, 1.5f);
            Assert.Same(stance, enemy.GetState());
            Assert.Equal(gun == Weapon.WEAPON_HEAD_GUN ? 19 : 49, enemy.e_weapon.GetCurBullet());
        }
    }

    private static ActorEntity KillEnemy1WithThePistol()
    {
        EnterLevelReady();
        ActorEntity enemy = Enemies[1];
        // Up to six shots are fired, one second apart, stopping as soon as the enemy is no longer
        // alive. The callers assert the death, so a kill that never happens fails there.
        for (int i = 0; i < 6 && enemy.IsLive(); i++)
        {
            Run("wait 1");
            Run("aim Enemy1");
            Run("click btn_fire");
        }
        return enemy;
    }

    [Fact]
    public void KilledEnemyPlaysItsDeathClipThenDisappears()
    {
        ActorEntity enemy = KillEnemy1WithThePistol();
        Assert.Same(ActorEntity.STATE_DEATH, enemy.GetState());
        Assert.True(enemy.IsPlayingAnimation(enemy.GetGunType() == Weapon.WEAPON_HEAD_GUN ? "death01" : "death02"));
        Assert.False(enemy.GetNavObject().enabled);
        Assert.Contains("label_enemy_hp: Enemy HP 0", Run("show"));

        // 1.1 s after the death the enemy's object must be hidden.
        Run("wait 1.1");
        Assert.False(enemy.GetObject().activeSelf);
    }

    [Fact]
    public void FiveKillsStartTheNextRoundWithAllEnemiesRespawned()
    {
        ActorEntity first = KillEnemy1WithThePistol();
        Run("wait 1.1");
        Assert.False(first.GetObject().activeSelf);
        Run("click btn_change_weapon");
        Run("wait 1");
        Run("click btn_change_weapon");
        Run("wait 1");
        Run("aim Ground");
        Run("click btn_fire");

        // GetRoundNum is zero-based here: a value of 1 is shown as "Round 2". The respawned
        // enemies must be idle at their spawn points with 100 HP.
        WaitUntil(() => GameData.GetRoundNum() == 1, 8);
        Assert.Contains("label_round_hint: Round 2", Run("show"));
        AssertIdleAtSpawnPoints();
        Assert.All(Enemies, e => Assert.Equal(100, e.GetHp()));
    }

    [Fact]
    public void EnemiesSharingTheAttackStateEachFireOncePerClip()
    {
        StartFightWithAMiss();
        WaitUntil(() => Enemies.TrueForAll(IsAttacking), 8);
        Assert.Contains(Enemies, e => e.GetGunType() == Weapon.WEAPON_HEAD_GUN);
        Assert.Contains(Enemies, e => e.GetGunType() == Weapon.WEAPON_SUBMACHINE);

        List<int> before = Enemies.ConvertAll(e => e.e_weapon.GetCurBullet());
        Run("wait 3");
        for (int i = 0; i < 5; i++)
        {
            // Over 3 s each enemy must spend between 2 and 4 bullets of its own, bounding every
            // enemy's firing separately even though all of them share an attack state.
            Assert.InRange(before[i] - Enemies[i].e_weapon.GetCurBullet(), 2, 4);
        }
    }

    [Fact]
    public void EnemyModelWithoutAHandPointShootsWithoutAFlash()
    {
        MethodInfo build_enemy = typeof(GameScenes).GetMethod("BuildEnemy", BindingFlags.NonPublic | BindingFlags.Static);
        for (int i = 1; i <= 3; i++)
        {
            string name = "Enemy" + i;
            // name is declared inside the loop body, so each loader captures its own "Enemy1" to
            // "Enemy3". Each loader builds the normal model through the private static BuildEnemy
            // and then removes its Bip01 child, leaving the model with no hand point.
            EngineHost.RegisterResource("Character/Enemy/" + name, () =>
            {
                GameObject go = (GameObject)build_enemy.Invoke(null, new object[] { name });
                UnityEngine.Object.DestroyImmediate(go.transform.Find("Bip01").gameObject);
                return go;
            });
        }
        StartFightWithAMiss();
        WaitUntil(() => Enemies.TrueForAll(IsAttacking), 8);
        // Without a hand point, every enemy must reach an attack state with shootEffectObject left
        // null.
        Assert.All(Enemies, e => Assert.Null(e.shootEffectObject));
    }

    [Fact]
    public void EnemyWithoutALineOfFireRunsOnInsteadOfAttacking()
    {
        EnterLevelReady();
        EngineHost.Build(() =>
        {
            // A box collider 100 wide, 20 high and 1 deep, on the Ground layer and centred at
            // (-13, 0, -40). The opening shot is aimed at this wall.
            GameObject wall = new GameObject("Wall");
            wall.layer = LayerMask.NameToLayer("Ground");
            wall.transform.position = new Vector3(-13, 0, -40);
            wall.AddComponent<BoxCollider>().size = new Vector3(100, 20, 1);
        });
        Run("aim Wall");
        Run("click btn_fire");

        WaitUntil(() => Enemies.TrueForAll(e => e.GetState() == ActorEntity.STATE_RUN), 1.5f);
        List<Vector3> first = Enemies.ConvertAll(e => e.GetDstPos());
        Vector3[] next = new Vector3[5];
        // next[i] stays Vector3.zero until enemy i picks a destination different from its first
        // one, and while it is zero that enemy must not be attacking. The wait ends once all five
        // have a second destination, and each of these must be a fighting point.
        WaitUntil(() =>
        {
            for (int i = 0; i < 5; i++)
            {
                Assert.False(next[i] == Vector3.zero && IsAttacking(Enemies[i]));
                if (next[i] == Vector3.zero && Enemies[i].GetDstPos() != first[i])
                {
                    next[i] = Enemies[i].GetDstPos();
                }
            }
            return Array.TrueForAll(next, p => p != Vector3.zero);
        }, 8);
        Assert.All(next, p => Assert.True(Near(p, FightingPoints)));
    }
}
