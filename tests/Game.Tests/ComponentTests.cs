/*
 * Each test builds its objects inside EngineHost.Build, steps the engine with fixed 1/30-second
 * frames, and then checks camera rects, transforms, active flags or AI destinations. Frame counts
 * are picked to fall just before and just after each component's timer, so a test passes only if
 * the timer fires inside that window. The last test takes another route: it builds a bone chain
 * outside Build, constructs Player1 and Enemy with new, and runs no frames.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ComponentTests : GameTest
{
    /// <summary>
    /// Every helper object is named "Part", so a lookup by name cannot tell them apart. The
    /// position goes through the world-position setter, which for a root object is the same as its
    /// local position.
    /// </summary>
    private static GameObject Obj(float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject("Part");
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Each step advances 1/30 s, so N frames make N/30 seconds. For example, 12 frames are 0.4 s
    /// and 18 are 0.6 s.
    /// </summary>
    private static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            EngineHost.Frame(1 / 30f);
        }
    }

    [Fact]
    public void CameraComponentsFitViewportsAndModelsToTheScreen()
    {
        Camera fitted = null, viewport = null;
        GameObject model = null;
        // The scene is assembled inside the callback. One frame is then run before any assertion,
        // because the expected rects and model position are checked only after that frame.
        EngineHost.Build(() =>
        {
            CameraAdjustable adjust = Obj().AddComponent<CameraAdjustable>();
            adjust.mUIroot = Obj().AddComponent<UIRoot>();
            adjust.mUIroot.manualHeight = 360;
            adjust.mCamera = fitted = Obj().AddComponent<Camera>();

            Camera ui = Obj().AddComponent<Camera>();
            ui.orthographic = true;
            viewport = Obj().AddComponent<Camera>();
            UIViewport vp = viewport.gameObject.AddComponent<UIViewport>();
            vp.sourceCamera = ui;
            vp.fullSize = 2;
            vp.topLeft = Obj(-40f / 9, 2.5f, 10).transform;
            vp.bottomRight = Obj(40f / 9, -2.5f, 10).transform;

            Camera world = Obj(100).AddComponent<Camera>();
            world.orthographic = true;
            AdjustModelPos follow = (model = Obj()).AddComponent<AdjustModelPos>();
            follow.uiCamera = ui;
            follow.threedCamera = world;
            follow.relativeObject = Obj(1, 2, 3);
        });
        Frames(1);

        Rect fit = fitted.rect, view = viewport.rect;
        Assert.True(new Vector3(fit.x, fit.width, fit.height) == new Vector3(-266f / 1280, 1332f / 1280, 1));
        Assert.True(new Vector3(view.x, view.y, view.width) == new Vector3(0.25f, 0.25f, 0.5f));
        Assert.True(new Vector2(view.height, viewport.orthographicSize) == new Vector2(0.5f, 1));
        // The expected position adds the world camera's x of 100 to the reference object's x of 1
        // and keeps its y of 2, but has z at 0 rather than the reference's 3.
        Assert.True(model.transform.position == new Vector3(101, 2, 0));
    }

    [Fact]
    public void EffectHidesAfterItsDurationAndTheCameraShakeStops()
    {
        EffectPlay effect = null;
        ShakeCamera shake = null;
        EngineHost.Build(() =>
        {
            effect = Obj().AddComponent<EffectPlay>();
            effect.playing_duration = 0.5f;
            shake = Obj(1, 2, 3).AddComponent<ShakeCamera>();
        });
        // 12 frames are 0.4 s, short of the 0.5 s playing_duration, so the effect must still be
        // shown; 6 more frames reach 0.6 s, by which time it must have hidden itself. After
        // reactivation, another 0.4 s must leave it shown.
        Frames(12);
        Assert.True(effect.gameObject.activeSelf);
        Frames(6);
        Assert.False(effect.gameObject.activeSelf);
        effect.gameObject.SetActive(true);
        Frames(12);
        Assert.True(effect.gameObject.activeSelf);

        Assert.Same(shake, ShakeCamera.Instance);
        // One frame after DoShake the camera must have moved off its rest position (1, 2, 3), and
        // 15 more frames (0.5 s) must end the shake.
        shake.DoShake();
        Frames(1);
        Assert.True(shake.GetShaking());
        Assert.False(shake.transform.position == new Vector3(1, 2, 3));
        Frames(15);
        Assert.False(shake.GetShaking());
    }

    [Fact]
    public void GrenadeAndProjectileFlyThenEnd()
    {
        GrenadePhysicsScript grenade = null;
        Projectile[] shells = new Projectile[2];
        EngineHost.Build(() =>
        {
            GameObject go = Obj(0, 50);
            go.AddComponent<Rigidbody>();
            grenade = go.AddComponent<GrenadePhysicsScript>();
            grenade.dir = Vector3.forward;
            grenade.life = 0.5f;
            go.AddComponent<GrenadeShotScript>().life = 1;
            go.AddComponent<LoadLevelAsync>();
            // One shell flies along +z and one along -z; both rise first.
            for (int i = 0; i < 2; i++)
            {
                shells[i] = Obj(0, 2).AddComponent<Projectile>();
                shells[i].p_factor_a = -1;
                shells[i].SetDstObject(Obj(0, 0, 4 - 8 * i));
                shells[i].SetProjectileSpeed(6);
                shells[i].Init();
            }
        });
        Frames(1);
        // dir is +z, so after one frame the rigidbody's z velocity must equal the grenade's
        // forceValue exactly.
        Assert.Equal(grenade.forceValue, grenade.rigidbody.velocity.z);
        Assert.All(shells, p => Assert.True(Mathf.Abs(p.transform.position.z) > 0 && p.transform.position.y > 2));

        // Together with the first frame this makes 29 frames, about 0.97 s, and the object must
        // still be active. Five more frames reach about 1.13 s and it must be inactive, so the
        // deactivation falls near the shot script's life of 1, not near grenade.life of 0.5.
        Frames(28);
        Assert.True(grenade.gameObject.activeSelf);
        // p == null uses the overloaded equality in Object, which counts a destroyed object as
        // equal to null even though the array still holds the reference.
        Assert.All(shells, p => Assert.True(p == null));
        Frames(5);
        Assert.False(grenade.gameObject.activeSelf);
    }

    [Fact]
    public void ProjectileBombFliesToItsTargetAndExplodes()
    {
        EnterLevelReady();
        ProjectileBomb bomb = null;
        EngineHost.Build(() =>
        {
            bomb = Obj(-13, 1.5f, -54).AddComponent<ProjectileBomb>();
            bomb.target = Obj(-13, 1, -30);
        });
        // The bomb starts 24 units from its target along z. After 30 frames (1 s) it must be
        // within 10 units and still active; the loop then allows up to 45 more frames and stops
        // early once the bomb deactivates.
        bomb.Init();
        Frames(30);
        Assert.True(bomb.gameObject.activeSelf);
        Assert.True(Vector3.Distance(bomb.transform.position, bomb.target.transform.position) < 10);

        for (int i = 0; i < 45 && bomb.gameObject.activeSelf; i++)
        {
            Frames(1);
        }
        Assert.False(bomb.gameObject.activeSelf);
        Assert.True(ShootMgr.Instance.bomb_effect.activeSelf);
        Assert.True(ShakeCamera.Instance.GetShaking());
    }

    [Fact]
    public void EnemyAIAndPointComponentsServeTheirScene()
    {
        NavMeshAgent agent = null;
        NormalMovingPoints points = null;
        PlayerCamera player = null;
        EngineHost.Build(() =>
        {
            GameObject enemy = Obj();
            agent = enemy.AddComponent<NavMeshAgent>();
            enemy.AddComponent<EnemyAI>().time_frequence = 1;
            points = Obj().AddComponent<NormalMovingPoints>();
            points.normal_moving_points = new List<GameObject> { Obj(1, 0, 1), Obj(5, 0, 9) };
            player = Obj().AddComponent<PlayerCamera>();
        });
        Frames(1);
        Assert.Same(points, NormalMovingPoints.Instance);
        Assert.Same(player, PlayerCamera.Instance);
        // GetRandomPoints must return the world position of one of the two listed points.
        Assert.Contains(points.GetRandomPoints(), points.normal_moving_points.ConvertAll(p => p.transform.position));

        // With time_frequence of 1, there must be no path after 29 frames (about 0.97 s) and a
        // path after 33 frames (1.1 s). The destination must still be the same at frame 58 (about
        // 1.93 s) and must have changed by frame 65 (about 2.17 s).
        Frames(28);
        Assert.False(agent.hasPath);
        Frames(4);
        Assert.True(agent.hasPath);
        Vector3 first = agent.destination;
        Frames(25);
        Assert.True(agent.destination == first);
        Frames(7);
        Assert.False(agent.destination == first);
    }

    [Fact]
    public void Player1CarriesAGunWithAHiddenFlashAndEnemyKeepsItsState()
    {
        // One GameObject is made for each slash-separated segment of player_right_point_path, each
        // parented under the last, so hand ends at the deepest bone. Both the gun and its flash
        // must be parented to that bone.
        GameObject body = Obj();
        Transform hand = body.transform;
        foreach (string name in ActorEntity.player_right_point_path.Split('/'))
        {
            Transform bone = new GameObject(name).transform;
            bone.parent = hand;
            hand = bone;
        }
        Player1 player = new Player1 { player_obj = body };
        player.InitPlayerData();
        Assert.Same(hand, player.player_gun_obj.transform.parent);
        Assert.Same(hand, player.player_gun_shoot_effect.transform.parent);
        Assert.False(player.player_gun_shoot_effect.activeSelf);

        // Enemy is created with new and checked only for SetState storing the given state in
        // e_state.
        Enemy enemy = new Enemy();
        enemy.SetState(Enemy.STATE_RUN);
        Assert.Equal(Enemy.STATE_RUN, enemy.e_state);
    }
}
