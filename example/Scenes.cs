// The example host that does Unity's part: the scenes and placeholder prefabs, built in C# as a
// Unity scene or prefab would hold them, with every public field wired. No game logic lives here.
using System.Collections.Generic;
using UnityEngine;
using Game;

/// <summary>
/// Builds in code every scene and resource the game loads. Register gives EngineHost a builder for
/// each scene name and each resource path. Each builder creates objects through Obj, adds the
/// game's components and sets their public fields to the children it created, so game code finds
/// every reference it needs already wired. All three levels share BuildLevel, moved to a point p
/// chosen per level. Enemies, guns, effects and pop-up menus come from the resource builders, and
/// each audio path yields an empty clip named after the path. The object names given here are the
/// names the text host matches paths against.
/// </summary>
public static class GameScenes
{
    /// <summary>
    /// Every Audio/ path the game code names; each gets a blank clip.
    /// </summary>
    private static readonly string[] audio_paths =
    {
        "Audio/BGM_main_menu", "Audio/BGM_i0_i1_i4", "Audio/grenade_boom", "Audio/player_killed_1",
        "Audio/pistol_fire", "Audio/sniper_fire", "Audio/pistol_reload", "Audio/sniper_reload",
    };

    /// <summary>
    /// Each of these names gets a gun resource with an Animation and an EffectPoint child.
    /// </summary>
    private static readonly string[] player_guns =
    {
        "player_sniper", "player_grenade", "player_pistol", "player_sniperLv2", "player_sniperLv3",
    };

    public static void Register()
    {
        // "Empty" builds only the level-loading screen with its play button.
        EngineHost.RegisterScene("Menu", BuildMenu);
        EngineHost.RegisterScene("Empty", BuildEmpty);
        // ShootMgr puts the field HP box at a fixed point per level; the player stands 12 units
        // behind it, looking along +z.
        EngineHost.RegisterScene("Level1", () => BuildLevel(new Vector3(-13, 0, -42 - 12)));
        EngineHost.RegisterScene("Level2", () => BuildLevel(new Vector3(-32, 0, 30 - 12)));
        EngineHost.RegisterScene("Level3", () => BuildLevel(new Vector3(-10, 0, 31 - 12)));

        EngineHost.RegisterResource("UI/UIMenuSelectLevel", BuildSelectLevelPrefab);
        EngineHost.RegisterResource("UI/UIMenuOption", BuildOptionPrefab);
        EngineHost.RegisterResource("UI/UIMenuPopMsgBox", BuildPopMsgBoxPrefab);

        // Effects are bare named objects, except EnemyFireEffect, which also gets EffectPlay.
        EngineHost.RegisterResource("Effect/GrenadeShot", () => Obj("GrenadeShot"));
        EngineHost.RegisterResource("RPG_effect/RPG_explosion_fire_001", () => Obj("RPG_explosion_fire_001"));
        EngineHost.RegisterResource("Effect/NormalFireEffect", () => Obj("NormalFireEffect"));
        EngineHost.RegisterResource("Effect/EnemyFireEffect", () =>
        {
            GameObject go = Obj("EnemyFireEffect");
            go.AddComponent<EffectPlay>();
            return go;
        });
        EngineHost.RegisterResource("Character/HpBox", () =>
        {
            GameObject go = Obj("HpBox");
            // The HP box shares the Enemy layer with the enemies and carries a 1×1×1 box collider.
            go.layer = LayerMask.NameToLayer("Enemy");
            go.AddComponent<BoxCollider>().size = Vector3.one;
            return go;
        });
        foreach (string gun in player_guns)
        {
            // Copying the loop variable gives each lambda its own name, since a lambda may run
            // after the loop has ended.
            string name = gun;
            EngineHost.RegisterResource("Character/Player/Gun/" + name, () =>
            {
                GameObject go = Obj(name);
                go.AddComponent<Animation>();
                Obj("EffectPoint", go);
                return go;
            });
        }
        for (int i = 1; i <= 3; i++)
        {
            // name is declared inside the body, so each lambda keeps its own value. Capturing i
            // instead would read 4 once the loop had finished.
            string name = "Enemy" + i;
            EngineHost.RegisterResource("Character/Enemy/" + name, () => BuildEnemy(name));
        }
        foreach (string gun in new string[] { "Enemy_pistol", "Enemy_rifle" })
        {
            string name = gun;
            EngineHost.RegisterResource("Character/Enemy/" + name, () =>
            {
                GameObject go = Obj(name);
                Obj("EffectPoint", go);
                return go;
            });
        }
        foreach (string path in audio_paths)
        {
            // The clip name is the part after the last slash: "Audio/pistol_fire" gives
            // "pistol_fire".
            string name = path.Substring(path.LastIndexOf('/') + 1);
            EngineHost.RegisterResource(path, () => new AudioClip(name));
        }
    }

    // ---- helpers -------------------------------------------------------------------------------

    /// <summary>
    /// A new object, as a child of parent (at local position zero) or at the root.
    /// </summary>
    private static GameObject Obj(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        // Only parented objects have their local transform reset, so they sit exactly at the
        // parent's position; root objects keep the transform a new GameObject starts with.
        if (parent != null)
        {
            go.transform.parent = parent.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
        }
        return go;
    }

    private static GameObject Obj(string name, GameObject parent, Vector3 localPos)
    {
        GameObject go = Obj(name, parent);
        // This is set after Obj's reset and so overrides the zero position; with a null parent it
        // becomes the world position.
        go.transform.localPosition = localPos;
        return go;
    }

    private static UILabel Label(string name, GameObject parent, string text = "")
    {
        UILabel label = Obj(name, parent).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Nested children along a slash path; returns the last one.
    /// </summary>
    private static GameObject Chain(GameObject root, string path)
    {
        GameObject cur = root;
        // "a/b/c" creates a under root, b under a and c under b, then returns c.
        foreach (string seg in path.Split('/'))
        {
            cur = Obj(seg, cur);
        }
        return cur;
    }

    private static GameObject UICameraObj(GameObject uiRoot)
    {
        GameObject go = Obj("Camera", uiRoot);
        Camera cam = go.AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 1;
        go.AddComponent<UICamera>();
        return go;
    }

    private static GameObject UIRootObj()
    {
        GameObject go = Obj("UI Root", null, new Vector3(0, 1000, 0));
        go.AddComponent<UIRoot>().manualHeight = 720;
        return go;
    }

    // ---- scenes ---------------------------------------------------------------------------------

    private static void BuildMenu()
    {
        GameObject root = UIRootObj();
        UICameraObj(root);
        // UIMenuManager sits at the scene root, outside UI Root.
        Obj("UIMenuManager").AddComponent<UIMenuManager>();
        GameObject start = Obj("UIMenuMainStart", root);
        UIMenuMainStart menu = start.AddComponent<UIMenuMainStart>();
        menu.menu_objSelf = start;
        menu.btn_play = Obj("btn_play", start);
    }

    private static void BuildEmpty()
    {
        // The loading screen has no UI Root or camera; it is a single object with its btn_play
        // child.
        GameObject go = Obj("UIMenuLoadLevel");
        UIMenuLoadLevel menu = go.AddComponent<UIMenuLoadLevel>();
        menu.menu_objSelf = go;
        menu.btn_play = Obj("btn_play", go);
    }

    private static void BuildLevel(Vector3 p)
    {
        int ground_layer = LayerMask.NameToLayer("Ground");

        GameObject ground = Obj("Ground", null, p + new Vector3(0, 0, 20));
        ground.layer = ground_layer;
        // The 200×200 box, with centre y -0.5 and height 1, spans y -1 to 0 in its own space, so
        // its top face lies at the ground object's height. The ground itself is centred 20 units
        // ahead of p along +z.
        BoxCollider groundBox = ground.AddComponent<BoxCollider>();
        groundBox.center = new Vector3(0, -0.5f, 0);
        groundBox.size = new Vector3(200, 1, 200);

        // The main camera and the Player both start 4 units above p. ShakeCamera and the
        // screen-blood object, 1 unit in front, belong to the camera.
        GameObject mainCam = Obj("Main Camera", null, p + new Vector3(0, 4, 0));
        mainCam.tag = "MainCamera";
        mainCam.AddComponent<Camera>().fieldOfView = 60;
        mainCam.AddComponent<ShakeCamera>();
        GameObject blood = Obj("Screen_Blood", mainCam, new Vector3(0, 0, 1));
        blood.AddComponent<Renderer>();
        blood.AddComponent<ScreenBloodScript>();

        GameObject player = Obj("Player", null, p + new Vector3(0, 4, 0));
        FPSCameraCtrl ctrl = player.AddComponent<FPSCameraCtrl>();
        // Vertical look is limited to ±40 degrees.
        ctrl.minAngelV = -40;
        ctrl.maxAngelV = 40;
        GameObject arms = Obj("Arms", player);
        // Arms is scaled to a hundredth, which also scales all its children, including the nested
        // chain built by Chain.
        arms.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        GameObject playerObj = Obj("player_obj", arms);
        playerObj.AddComponent<Animation>();
        Chain(playerObj, ActorEntity.player_right_point_path);

        // This marker stands 1.5 units above p and is not a child of the Player.
        GameObject stop = Obj("player_stop_obj", null, p + new Vector3(0, 1.5f, 0));

        // There are five spawn points, alternating between 32 and 34 units ahead of p and spaced 4
        // apart from x -8 to 8. The seven fighting points alternate between 20 and 22 ahead, from
        // x -12 to 12.
        List<GameObject> initPos = Points("list_init_pos", "init_pos", p,
            new float[] { -8, 32, -4, 34, 0, 32, 4, 34, 8, 32 });
        List<GameObject> fightPos = Points("list_fighting_pos", "fighting_pos", p,
            new float[] { -12, 20, -8, 22, -4, 20, 0, 22, 4, 20, 8, 22, 12, 20 });

        GameObject groundEffect = Obj("player_shoot_ground_effect");
        GameObject bombEffect = Obj("player_bomb_explosion_effect");

        GameObject uiRoot = UIRootObj();
        GameObject uiCam = UICameraObj(uiRoot);
        BuildFightHUD(uiCam);

        // ShootMgr is added last, so every object assigned to its fields already exists when they
        // are set.
        ShootMgr mgr = Obj("ShootMgr").AddComponent<ShootMgr>();
        mgr.list_init_pos = initPos;
        mgr.list_fighting_pos = fightPos;
        mgr.player_stop_obj = stop;
        mgr.player_obj = playerObj;
        mgr.player_shoot_ground_effect = groundEffect;
        mgr.player_bomb_explosion_effect = bombEffect;
    }

    /// <summary>
    /// A parent holding children NAME0, NAME1, ... at p + (x, 0, z) for each pair in xz.
    /// </summary>
    private static List<GameObject> Points(string listName, string name, Vector3 p, float[] xz)
    {
        GameObject list = Obj(listName);
        List<GameObject> points = new List<GameObject>();
        // Values are read as (x, z) pairs, and the count is Length / 2, so an odd trailing value
        // is ignored. The ten numbers for init_pos give init_pos0 to init_pos4.
        for (int i = 0; i < xz.Length / 2; i++)
        {
            GameObject point = Obj(name + i, list);
            // Setting the world position after parenting places each point relative to p, whatever
            // the list parent's own position is.
            point.transform.position = p + new Vector3(xz[2 * i], 0, xz[2 * i + 1]);
            points.Add(point);
        }
        return points;
    }

    private static void BuildFightHUD(GameObject uiCam)
    {
        // The HUD is a child of the UI camera, one unit in front of it on local z.
        GameObject go = Obj("UIMenuFightHUD", uiCam, new Vector3(0, 0, 1));
        UIMenuFightHUD hud = go.AddComponent<UIMenuFightHUD>();
        hud.menu_objSelf = go;
        hud.shoot_focus_point = Obj("shoot_focus_point", go);
        hud.label_round_hint = Label("label_round_hint", go);
        hud.label_weapon = Label("label_weapon", go);
        hud.label_bullet = Label("label_bullet", go);
        hud.label_coin = Label("label_coin", go);
        hud.label_player_hp = Label("label_player_hp", go);
        hud.label_hp_box = Label("label_hp_box", go);
        hud.label_enemy_hp = Label("label_enemy_hp", go);
        hud.label_enemy_score = Label("label_enemy_score", go);
        hud.btn_fire = Obj("btn_fire", go);
        hud.btn_change_weapon = Obj("btn_change_weapon", go);
        hud.btn_zoom = Obj("btn_zoom", go);
        hud.btn_reload = Obj("btn_reload", go);
        hud.btn_hp_box = Obj("btn_hp_box", go);
        hud.btn_pause = Obj("btn_pause", go);
        // The failure window holds its own label and the back-to-menu button, so both follow it
        // when it is activated or deactivated.
        hud.failure_window = Obj("failure_window", go);
        Label("label_failure", hud.failure_window, "Mission failed");
        hud.btn_back_menu = Obj("btn_back_menu", hud.failure_window);
    }

    // ---- prefabs --------------------------------------------------------------------------------

    private static GameObject BuildSelectLevelPrefab()
    {
        GameObject root = Obj("UIMenuSelectLevel");
        GameObject go = Obj("SelectLevel", root);
        UIMenuSelectLevel menu = go.AddComponent<UIMenuSelectLevel>();
        // menu_objSelf is the prefab root, not the SelectLevel child that holds the component.
        menu.menu_objSelf = root;
        menu.btn_option = Obj("btn_option", go);
        menu.list_btn_level = new List<GameObject>
        {
            Obj("btn_level1", go), Obj("btn_level2", go), Obj("btn_level3", go),
        };
        menu.label_hp_box_num = Label("label_hp_box_num", go);
        menu.label_coin_num = Label("label_coin_num", go);
        menu.sound_on = Obj("sound_on", go);
        // sound_on carries a UISlicedSprite, so Show lists its sprite name.
        menu.sound_on.AddComponent<UISlicedSprite>();
        menu.btn_freeCoin = Obj("btn_freeCoin", go);
        menu.option_button_buy_hp = Obj("option_button_buy_hp", go);
        menu.option_button_buy_coin = Obj("option_button_buy_coin", go);

        // The option screen is built beside SelectLevel under the same root and given SelectLevel
        // to return to. It starts inactive, so the host cannot resolve its controls until the game
        // activates it.
        GameObject option = BuildOption(root, go);
        menu.ui_option_menu = option;
        option.SetActive(false);
        return root;
    }

    /// <summary>
    /// Loaded by UIMenuOption.Instance when no option screen exists; a plain placeholder stands in
    /// for the level select that closing would show again.
    /// </summary>
    private static GameObject BuildOptionPrefab()
    {
        GameObject root = Obj("UIMenuOption");
        GameObject selectLevel = Obj("SelectLevel", root);
        selectLevel.SetActive(false);
        BuildOption(root, selectLevel);
        return root;
    }

    private static GameObject BuildOption(GameObject parent, GameObject selectLevel)
    {
        GameObject go = Obj("Option", parent);
        UIMenuOption menu = go.AddComponent<UIMenuOption>();
        menu.menu_objSelf = go;
        menu.ui_menu_select_level = selectLevel;
        // Several option fields take the label's GameObject rather than the UILabel itself.
        menu.hp_box_num = Label("hp_box_num", go).gameObject;
        menu.coin_num = Label("coin_num", go).gameObject;
        menu.panel_money = Obj("panel_money", go);
        menu.option_sensitivity = Obj("option_sensitivity", go);
        menu.option_sensitivity.AddComponent<UISlider>();
        menu.option_sensitivity_num = Label("option_sensitivity_num", go).gameObject;
        menu.option_enemy_intelli = Obj("option_enemy_intelli", go);
        menu.option_enemy_intelli.AddComponent<UISlider>();
        menu.option_intelli_num = Label("option_intelli_num", go).gameObject;
        menu.option_button_add = Obj("option_button_add", go);
        menu.option_button_plus = Obj("option_button_plus", go);
        // This UIInput is the kind of field the host's type command writes to.
        menu.option_enemy_cnt_input = Obj("option_enemy_cnt_input", go).AddComponent<UIInput>();
        menu.option_enemy_num = Label("option_enemy_num", go);
        menu.btn_close = Obj("btn_close", go);
        menu.btn_play = Obj("btn_play", go);

        GameObject bulletsObj = Obj("BuyBullets", go);
        UIMenuOptionBuyBullets bullets = bulletsObj.AddComponent<UIMenuOptionBuyBullets>();
        bullets.menu_objSelf = bulletsObj;
        bullets.btn_buy_bullets = Obj("btn_buy_bullets", bulletsObj);
        bullets.btn_add_bullets = Obj("btn_add_bullets", bulletsObj);
        bullets.btn_plus_bullets = Obj("btn_plus_bullets", bulletsObj);
        bullets.btn_close = Obj("btn_close", bulletsObj);
        bullets.label_bullet_num = Label("label_bullet_num", bulletsObj);
        bullets.label_bullet_money = Label("label_bullet_money", bulletsObj);
        bullets.label_bullet_price = Label("label_bullet_price", bulletsObj);
        // option_buy_bullets is wired, but it is left out of list_panel_contents below, which
        // holds only the HP and gun panels.
        menu.option_buy_bullets = bulletsObj;

        GameObject hpObj = Obj("AddHp", go);
        UIMenuOptionAddHp hp = hpObj.AddComponent<UIMenuOptionAddHp>();
        hp.menu_objSelf = hpObj;
        hp.btn_buy_hpBox = Obj("btn_buy_hpBox", hpObj);
        hp.btn_add_hpBox = Obj("btn_add_hpBox", hpObj);
        hp.btn_plus_hpBox = Obj("btn_plus_hpBox", hpObj);
        hp.lable_hp_box_num = Label("lable_hp_box_num", hpObj);
        hp.label_hp_box_money = Label("label_hp_box_money", hpObj);
        hp.lable_defence_num = Label("lable_defence_num", hpObj);
        hp.lable_defence_add_num = Label("lable_defence_add_num", hpObj);
        hp.btn_add_defence = Obj("btn_add_defence", hpObj);
        hp.btn_plus_defence = Obj("btn_plus_defence", hpObj);
        hp.btn_upgrade_defence = Obj("btn_upgrade_defence", hpObj);

        GameObject guns = Obj("Guns", go);
        // One panel is built per weapon, Gun0 up to GameData.WEAPON_NUM - 1, and each is told its
        // index through gun_type. The panels share child names such as btn_buy, so host paths need
        // the Gun parent, as in "Gun0/btn_buy".
        for (int i = 0; i < GameData.WEAPON_NUM; i++)
        {
            GameObject gunObj = Obj("Gun" + i, guns);
            UIMenuOptionBuyGun gun = gunObj.AddComponent<UIMenuOptionBuyGun>();
            gun.menu_objSelf = gunObj;
            gun.gun_type = i;
            gun.btn_buy = Obj("btn_buy", gunObj);
            gun.btn_bullet = Obj("btn_bullet", gunObj);
            // The bullet_num label sits under btn_bullet and is not assigned to any field.
            Label("bullet_num", gun.btn_bullet);
            gun.btn_selectGun = Obj("btn_selectGun", gunObj);
            gun.gun_object = Obj("gun_object", gunObj);
            gun.gun_lock = Obj("gun_lock", gunObj);
            gun.label_god = Label("label_god", gunObj);
        }
        menu.list_panel_contents = new List<GameObject> { hpObj, guns };
        return go;
    }

    private static GameObject BuildPopMsgBoxPrefab()
    {
        GameObject go = Obj("UIMenuPopMsgBox");
        UIMenuPopMsgBox box = go.AddComponent<UIMenuPopMsgBox>();
        box.menu_objSelf = go;
        box.btn_close = Obj("btn_close", go);
        box.btn_yes = Obj("btn_yes", go);
        box.btn_no = Obj("btn_no", go);
        box.label_hint = Label("label_hint", go);
        return go;
    }

    private static GameObject BuildEnemy(string name)
    {
        GameObject go = Obj(name);
        // Enemies use the Enemy layer, like the HP box.
        go.layer = LayerMask.NameToLayer("Enemy");
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<Animation>();
        // The capsule, with centre 0.9, height 1.8 and radius 0.3, spans y 0 to 1.8. The head box,
        // centred at 1.95 with sides of 0.3, spans 1.8 to 2.1 and rests on top. Both colliders sit
        // on one object.
        CapsuleCollider body = go.AddComponent<CapsuleCollider>();
        body.center = new Vector3(0, 0.9f, 0);
        body.radius = 0.3f;
        body.height = 1.8f;
        BoxCollider head = go.AddComponent<BoxCollider>();
        head.center = new Vector3(0, 1.95f, 0);
        head.size = new Vector3(0.3f, 0.3f, 0.3f);
        // Chain adds the nested children named in ActorEntity.right_point_path.
        Chain(go, ActorEntity.right_point_path);
        return go;
    }
}
