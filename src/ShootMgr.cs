/*
 * Runs one shooting level. Start builds a pool of five enemies, the player, a health box and the
 * grenade objects. A per-frame state machine then moves from IDLE to ROUND to READY, and during
 * FIGHTING it respawns the same pooled enemies each time five have died. Player shots go through
 * ProcessShotLogic, which raycasts through the HUD aim point and sends each hit to grenade
 * targeting, health-box pickup, enemy damage or a ground impact effect. Enemies hurt the player on
 * a timed random roll in ShootPlayer. State is shared through the static Instance, the static
 * FPSPlayer and the GameData counters, and Instance stays null until Start runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShootMgr : MonoBehaviour
{
    /// <summary>
    /// Distance pulled back along the shot ray from a non-enemy hit point, so the ground effect
    /// sits in front of the surface that was hit.
    /// </summary>
    public const float BODY_SIZE = 3f;
    private const float ENTITY_SIZE = 1f;

    /// <summary>
    /// State numbers are ordered, and IsFightStart treats every value from STATE_READY upward as
    /// started.
    /// </summary>
    public const int STATE_SPAWN = 0;
    public const int STATE_IDLE = 1;
    public const int STATE_ROUND = 2;
    public const int STATE_READY = 3;
    public const int STATE_FIGHTING = 4;
    public const int STATE_END = 5;

    /// <summary>
    /// Cast to int and used as a spacing radius: a spot within 1 unit of any enemy's destination
    /// counts as taken.
    /// </summary>
    public static int entitySize = (int)ENTITY_SIZE;
    public static FPSPlayer m_curPlayer = new FPSPlayer();

    /// <summary>
    /// Size of the enemy pool, and also the kill count that ends a round in IsCurRoundEnd.
    /// </summary>
    private const int MAX_ENTITY = 5;
    /// <summary>
    /// Ray length for shots and line-of-sight checks, default search radius for random spots, and
    /// starting bound in the nearest-spot search.
    /// </summary>
    private const int MAX_DISTANCE = 10000;
    private int curState = STATE_SPAWN;

    private const float PLAYER_INIT_HP = 1000000;
    private const float PLAYER_DAMAGE = 30;
    private const float PLAYER_DEFENCE = 3;

    private const float ENEMY_INIT_HP = 100;
    private const float ENEMY_DAMAGE = 5;
    private const float ENEMY_DEFENCE = 0;
    private const int ENEMY_SCORE = 10;
	
	/// <summary>
	/// last_hurt_time paces enemy attack rolls (one every 1.5 s) and also times the first weapon
	/// swap. last_damage_time forces a hit after 20 s without damage.
	/// </summary>
	private float last_hurt_time;
	private float last_damage_time;

    /// <summary>
    /// Set by ProcessShotLogic: true when the shot hit a BoxCollider, false for any other collider.
    /// </summary>
    public static bool isHitHead = false;

    private Vector3 hpBoxPos = Vector3.zero;

    public List<GameObject> list_init_pos;
    public List<GameObject> list_fighting_pos;
    public GameObject player_stop_obj;
    public GameObject player_obj;
    private GameObject player_gun_obj;
    public GameObject player_shoot_ground_effect;
    public GameObject player_bomb_explosion_effect;

    public ActorEntity curHitActor = null;
    public GameObject bomb_object;
    public GameObject bomb_effect;

    public GameObject player_hpBox;
    /// <summary>
    /// Counts health boxes taken; after three, UpdateHpBox stops showing the box.
    /// </summary>
    private int hp_index = 0;
    private int curHitScore = 0;

    /// <summary>
    /// Assigned in Start and null before then.
    /// </summary>
    private static ShootMgr _instance;

    public static ShootMgr Instance
    {
        get
        {
            return _instance;
        }
    }

    public int curCamerFov = 60;
    private int FOV_LARGE = 60;
    private int FOV_SMALL = 35;
    private bool isFovLarging;

    private Vector3 player_initPos;
    private Vector3 player_initAngle;

    /// <summary>
    /// Last enemy entity that Shoot returned for a shot handled by ProcessShotLogic.
    /// </summary>
    public static ActorEntity a_actorEntity;
    private int enemy_layer;
    private int ground_layer;
	/// <summary>
	/// Startup swap stage: 2 waits in Update for the delay, and 3 means the swap is done.
	/// </summary>
	private int swap_stage = 1;
    private List<ActorEntity> list_all_enemy = new List<ActorEntity>();

    private void Start()
    {
        // Set first so that code reached from the calls below can already use Instance.
        _instance = this;
        swap_stage = 1;
        hp_index = 0;
        // Captured before InitPlayer moves the model for the starting weapon. InitPlayerObjectPos
        // restores this pose for weapons that have no fixed pose.
        player_initPos = player_obj.transform.localPosition;
        player_initAngle = player_obj.transform.eulerAngles;

        InitEnemys();
        InitPlayer();
        UIMenuFightHUD.Instance.SetWeaponInfo();
        // Entering IDLE has no side effect; the first Update moves on to ROUND.
        SetState(STATE_IDLE);

        GameData.SetRoundNum(0);
        player_shoot_ground_effect.SetActive(false);

        enemy_layer = LayerMask.NameToLayer("Enemy");
        ground_layer = LayerMask.NameToLayer("Ground");
		

        Camera.main.fieldOfView = FOV_LARGE;
        curCamerFov = FOV_LARGE;

        player_bomb_explosion_effect.SetActive(false);
        InitBombInfo();
		
		// Starting both clocks here also means the forced enemy hit in ShootPlayer counts its 20 s
		// from level start.
		last_hurt_time = Time.time; 
		last_damage_time = Time.time;
		
		AudioManager.GetInstance().SetMusicMute(!GameData.GetSoundOn());
		AudioManager.GetInstance().SetSoundMute(!GameData.GetSoundOn());
		AudioManager.GetInstance().PlayMusic("Audio/BGM_i0_i1_i4");
		// The player first holds the grenade. About 0.2 seconds later Update swaps to GameData's
		// current weapon and sets swap_stage to 3, so the swap happens once.
		if(swap_stage == 1)
		{
			ChangeWeapon(Weapon.WEAPON_GRENADE);
			swap_stage = 2;
		}
    }

    private void OnDestroy()
    {
        GameData.SetGamePause(false);
    }

    private void Update()
    {
        // A pause freezes the state machine, enemy updates, player state and health-box rolls
        // together.
        if (GameData.GetGamePause())
        {
            return;
        }
		if(swap_stage == 2 && Time.time - last_hurt_time > 0.2f)
		{
			ChangeWeapon(GameData.GetCurWeaponType());
			swap_stage = 3;
		}
        switch (curState)
        {
            case STATE_SPAWN:
                break;
            // IDLE passes straight to ROUND, and entering ROUND resets the HUD round hint.
            case STATE_IDLE:
				UpdateEnemyIdle();
				SetState(STATE_ROUND);
                break;
            case STATE_ROUND:
                // Waits until the HUD countdown reports done, then shows the player model and
                // enters READY.
                bool isTimer = UIMenuFightHUD.Instance.UpdateRoundHint();

                if (isTimer)
                {
                    player_obj.SetActive(true);
                    SetState(STATE_READY);
                }
                break;
            // READY does nothing per frame and stays until SetState is called with another state.
            case STATE_READY:
                break;
            case STATE_FIGHTING:
                // Five deaths end the round: the same pooled enemies are reset, the round counter
                // goes up and the countdown runs again. ShootPlayer still runs once in this frame.
                if (IsCurRoundEnd())
                {
                    RespawnEnemies();
                    SetState(STATE_ROUND);
                }
                ShootPlayer();
                break;
            case STATE_END:
                break;
            default:
                break;
        }

        // Enemies are updated on every unpaused frame, whatever the state.
        for (int i = 0; i < list_all_enemy.Count; i++)
        {
            ActorEntity enemy = list_all_enemy[i];
            enemy.Update();
        }

        m_curPlayer.UpdateState();
        UpdateHpBox();
    }

    private void UpdateHpBox()
    {
        // Rolled every frame while player HP is at or below 30% of its total and fewer than three
        // boxes were taken. Random.Range(0, 99) gives 0..98, so about 30 frames in 99 activate the
        // box, and a box already shown stays active.
        if (m_curPlayer.m_curHp <= 0.3f * m_curPlayer.m_totalHp && hp_index < 3)
        {
            int randNum = Random.Range(0, 99);
            if (randNum < 30)
            {
                Instance.player_hpBox.SetActive(true);
            }
        }

    }

    private void InitBombInfo()
    {
        // The grenade projectile and explosion are instantiated once here and reused for every
        // throw by toggling them active.
        GameObject bombPrefab1 = Resources.Load("Effect/GrenadeShot") as GameObject;
        bomb_object = Instantiate(bombPrefab1) as GameObject;
        bomb_object.SetActive(false);

        GameObject bombPrefab2 = Resources.Load("RPG_effect/RPG_explosion_fire_001") as GameObject;
        bomb_effect = Instantiate(bombPrefab2) as GameObject;
        bomb_effect.SetActive(false);
    }

    public void BombEffect()
    {
        // Places the explosion at the projectile's current spot and kills living enemies within 20
        // units of it.
        bomb_effect.SetActive(true);
        bomb_effect.transform.position = bomb_object.transform.position;
        BombAllEnemies(bomb_object.transform.position, 20);
		AudioManager.GetInstance().PlaySound("Audio/grenade_boom");
		
		ShakeCamera.Instance.DoShake();
    }

    /// <summary>
    /// 爆炸范围内的怪物一定死
    /// </summary>
    public void BombAllEnemies(Vector3 _bombPos, float _bombRange)
    {
        player_bomb_explosion_effect.SetActive(true);
        player_bomb_explosion_effect.transform.position = _bombPos;

        // Every living enemy in range takes a hit far above any HP set here. The count and the
        // last enemy hit feed the score below.
        ActorEntity lastEnemy = null;
        int deadEnemyNum = 0;
        for (int i = 0; i < list_all_enemy.Count; i++)
        {
            ActorEntity enemy = list_all_enemy[i];
            if (!enemy.IsLive())
            {
                continue;
            }

            float distance = Vector3.Distance(enemy.GetPosition(), _bombPos);
            
            if (distance <= _bombRange)
            {
                deadEnemyNum += 1;
                lastEnemy = enemy;
                enemy.OnHurt(10000000000f);
            }
        }


        // Score is awarded only when the last enemy hit is in STATE_DEATH; the whole in-range
        // count is then passed, so three enemies in range give AddGameScore(3).
        if (lastEnemy != null && lastEnemy.GetState() == ActorEntity.STATE_DEATH)
        {
            GameData.AddGameScore(deadEnemyNum);
            UIMenuFightHUD.Instance.SetEnemyScoreInfo(GameData.GetCoinNum());
            UIMenuFightHUD.Instance.SetEnemyScoreActive(lastEnemy, deadEnemyNum);
        }
        
    }

    private void OnDrawGizmos()
    {

    }

    /// <summary>
    /// 超过最大距离的，调整到最大距离
    /// </summary>
    private Vector3 AdjustPos(Vector3 _dstPos, Vector3 _initPos, float _maxDist)
    {
        // Returns the offset from _initPos, not a position. With _initPos at the origin, _dstPos
        // (30,0,40) and _maxDist 10, the 50-unit offset is cut to (6,0,8).
        Vector3 offset = _dstPos - _initPos;
        float dist = offset.magnitude;

        if (dist > _maxDist)
        {
            Vector3 clampedPos = _initPos + offset.normalized * _maxDist;
            offset = clampedPos - _initPos;
        }

        return offset;
    }

    private void SetForceValue(float _distance, GrenadePhysicsScript gps)
    {
        // Distance is capped at ENEMY_INIT_HP (100) and then halved, so 150 gives a forceValue of
        // 50 and 40 gives 20.
        if (_distance > ENEMY_INIT_HP)
        {
            _distance = ENEMY_INIT_HP;
        }
        gps.forceValue = _distance / 2f;
    }

    public void SpawnBoomb(Vector3 _initPos, Vector3 _dstPos)
    {
        Vector3 dir = (_dstPos - _initPos).normalized;
        float distance = Vector3.Distance(_initPos, _dstPos);

        // Adding 0.5 on y after normalizing tilts the projectile's starting facing upward; the
        // vector is not renormalized.
        dir.y += 0.5f;
        bomb_object.SetActive(true);
        bomb_object.transform.position = _initPos;
        bomb_object.transform.rotation = Quaternion.LookRotation(dir);

        ProjectileBomb pb = bomb_object.AddComponent<ProjectileBomb>();
        if (pb != null)
        {
            // The target is a new empty GameObject placed at _dstPos, and Init runs only after the
            // target is assigned.
            GameObject bombDst = new GameObject("BombDst");
            bombDst.transform.position = _dstPos;
            pb.target = bombDst;
            pb.Init();
        }
    }

    public void PlayShootGunAnim(int _weaponType)
    {

        // Only spy-type weapons play the sniper animations on the hands and gun; the effect call
        // runs for every weapon.
        if (Weapon.IsWeaponSpy(_weaponType))
        {
            GameEntity.PlayEntityAnimation(player_obj, "shoot_sniper_shou", WrapMode.Once, 1f);
            GameEntity.PlayEntityAnimation(player_gun_obj, "shoot_sniper_sniper", WrapMode.Once, 1f);
        }

        SetShootEffectShow(true);
    }

    public bool ProcessShotLogic()
    {
        // 从摄像机发出到点击坐标的射线
        GameObject targetPoint = UIMenuFightHUD.Instance.shoot_focus_point;
        // The aim point lives in UI space: its screen position, taken from the UI camera, becomes
        // a ray from the main camera.
        Vector3 screenAimPointPos = UICamera.currentCamera.WorldToScreenPoint(targetPoint.transform.position);
        screenAimPointPos.z = 0f;
        Ray ray = Camera.main.ScreenPointToRay(screenAimPointPos);


        Vector3 initCenterPoint = TouchLine.GetPhyWorldPoint(Screen.width / 2, 0);

        // 做射线碰撞测试
        RaycastHit hitInfo = new RaycastHit();
        bool raycastResult = false;

        // 射线碰撞点
        if(Physics.Raycast(ray, out hitInfo, MAX_DISTANCE))
        {
            raycastResult = true;
        }

        // 射线没有碰撞点
        if (!raycastResult)
        {
            return false;
        }
        isHitHead = false;

        // 点击位置 碰撞到的物体
        GameObject hitObj = hitInfo.transform.gameObject;
        Collider hitCollider = hitInfo.collider;
        // Collider type decides the hit zone: a BoxCollider counts as head, and anything else as
        // not head.
        BoxCollider bCollier = hitCollider as BoxCollider;
        CapsuleCollider cCollier = hitCollider as CapsuleCollider;
        if (bCollier != null)
        {
            isHitHead = true;
        }
        else if (cCollier != null)
        {
            isHitHead = false;
        }


        // 当前武器是手雷
        if (m_curPlayer.GetWeaponType() == Weapon.WEAPON_GRENADE)
        {
            m_curPlayer.throw_dst_pos = hitInfo.point;
            return true;
        }


        // 碰撞到的物体是敌人
        if (hitObj.layer == enemy_layer)
        {
            // The health box sits on the enemy layer and is told apart by name. Taking it restores
            // full HP, hides the box and adds one to hp_index.
            if (hitObj.name.Contains("HpBox"))
            {
                hp_index += 1;
                player_hpBox.SetActive(false);
                m_curPlayer.SetFullHp();
                return true;
            }

            // Shoot also damages the enemy and updates the HUD. Objects on the enemy layer that
            // match no pooled enemy give null.
            ActorEntity hitActorEntity = Shoot(hitObj);

            if (hitActorEntity != null)
            {
                a_actorEntity = hitActorEntity;
                if (hitActorEntity.e_hp != hitActorEntity.e_initHp)
                {
                    return true;
                }
            }
        }
        else
        {
            // Non-enemy hits show the impact effect BODY_SIZE units back toward the camera from
            // the hit point.
            Vector3 pos = ray.GetPoint(hitInfo.distance - BODY_SIZE);
            SetShootGroundEffecShow(true, pos);
        }

        return true;
    }

    /// <summary>
    /// 射击动画效果
    /// </summary>
    public void SetShootEffectShow(bool isActive)
    {
    }

    public void SetShootGroundEffecShow(bool _isActive, Vector3 _initPos)
    {
        player_shoot_ground_effect.SetActive(_isActive);

        // EffectPlay is added on first use only, and its 0.1 s duration is set only then.
        EffectPlay ep = player_shoot_ground_effect.GetComponent<EffectPlay>();
        if (ep == null)
        {
            player_shoot_ground_effect.AddComponent<EffectPlay>();
            ep = player_shoot_ground_effect.GetComponent<EffectPlay>();
            if (ep != null)
            {
                ep.playing_duration = 0.1f;
            }
        }

        player_shoot_ground_effect.transform.position = _initPos;

    }

    /// <summary>
    /// 杀死所有的敌人，就算结束
    /// </summary>
    public bool IsCurRoundEnd()
    {
        // InitEnemys and RespawnEnemies reset GameData's dead-enemy count to zero; five or more
        // ends the round.
        if (GameData.GetDeadEnemyNum() >= MAX_ENTITY)
        {
            return true;
        }
        return false;
    }

    public bool IsFightStart()
    {
        // READY, FIGHTING and END all count as started.
        return curState >= STATE_READY;
    }

    public void RespawnEnemies()
    {
        // The pool is reused: each enemy is re-enabled, renamed, moved to a free idle spot and
        // given full HP, idle state and attack damage.
        GameData.SetDeadEnemyNum(0);
        GameData.AddRoundNum();
        for (int i = 0; i < list_all_enemy.Count; i++)
        {
            Vector3 idlePos = GetRandomIdlePos();
            ActorEntity enemy = list_all_enemy[i];
            enemy.GetObject().SetActive(true);
            enemy.SetNavObjectEnable(true);
            enemy.GetObject().name = "Enemy" + i;

            enemy.SetInitPosition(idlePos);
            enemy.SetInitHp(ENEMY_INIT_HP);
            enemy.SetState(ActorEntity.STATE_IDLE);
            enemy.SetAttackDamage(ENEMY_DAMAGE);
        }
    }

    private void OnApplicationQuit()
    {
        GameData.SaveGameData();
    }

    public void SetCameraFov()
    {
        // Toggles between 60 and 35; any other curCamerFov value leaves the camera unchanged.
        if (curCamerFov == FOV_LARGE)
        {
            Camera.main.fieldOfView = FOV_SMALL;
            curCamerFov = FOV_SMALL;
        }
        else if (curCamerFov == FOV_SMALL)
        {
            Camera.main.fieldOfView = FOV_LARGE;
            curCamerFov = FOV_LARGE;
        }
    }

    public void AddHitEnemyScore()
    {
        // Adds ENEMY_SCORE (10) per call; this total is kept apart from GameData's score.
        curHitScore += ENEMY_SCORE;
    }

    public int GetHitEnemyScore()
    {
        return curHitScore;
    }

    public void ChangeWeapon()
    {
        // Cycle: head gun goes to the owned spy type if IsHaveWeaponSpyType returns one other than
        // -1, and stays head gun otherwise. Grenade goes to head gun, and anything else, such as
        // spy or submachine, goes to grenade.
        int type = m_curPlayer.curWeapon.GetWeaponType();
        if (type == Weapon.WEAPON_HEAD_GUN)
        {
            int type1 = m_curPlayer.IsHaveWeaponSpyType();
            if (type1 != -1)
            {
                type = type1;
            }
        }
        else if (type == Weapon.WEAPON_GRENADE)
        {
            type = Weapon.WEAPON_HEAD_GUN;
        }
        else
        {
            type = Weapon.WEAPON_GRENADE;
        }

        ChangeWeapon(type);
    }

    public void ChangeWeapon(int _type)
    {
        // The weapon object comes from GameData, then the player enters the swap state and the
        // model moves to that weapon's pose.
        m_curPlayer.curWeapon = GameData.GetCurWeapon(_type);

        m_curPlayer.SetCurWeapon();
        m_curPlayer.SetState(FPSPlayer.STATE_SWAP_GUN);

        // 修改枪的位置
        InitPlayerObjectPos(_type);
    }

    public void InitPlayerObjectPos(int _type)
    {
        // Head gun and spy types have fixed poses; every other type, such as the grenade, gets the
        // pose captured in Start.
        if (_type == Weapon.WEAPON_HEAD_GUN)
        {
            player_obj.transform.localPosition = new Vector3(5.7f, -65.59f, 15.54f);
            player_obj.transform.eulerAngles = new Vector3(352.5f, 337f, 0);
        }
        else if (Weapon.IsWeaponSpy(_type))
        {
            player_obj.transform.localPosition = new Vector3(2.4f, -67.14f, 6.8f);
            player_obj.transform.eulerAngles = new Vector3(356.8f, 0, 0);
        }
        else
        {
            player_obj.transform.localPosition = player_initPos;
            player_obj.transform.eulerAngles = player_initAngle;
        }
    }

    /// <summary>
    /// 补充子弹
    /// </summary>
    public void ReFillBullets()
    {
        m_curPlayer.curWeapon.ChangeMagazineBullet();
    }

    public void EatHpBox()
    {
        m_curPlayer.EatHpBox();
    }

    private void InitFightState()
    {
        // Entering FIGHTING puts every living enemy into STATE_WARNING; dead ones are skipped.
        for (int i = 0; i < list_all_enemy.Count; i++)
        {
            ActorEntity enemy = list_all_enemy[i];
            if (!enemy.IsLive())
            {
                continue;
            }

            enemy.SetState(ActorEntity.STATE_WARNING);
        }
    }

    public void SetState(int _state)
    {
        // The state is stored first, then the entry effects run: FIGHTING alerts enemies, END
        // opens the failure window and ROUND resets the round hint. Other states have no effect.
        curState = _state;
        if (curState == STATE_FIGHTING)
        {
            InitFightState();
        }
        else if (curState == STATE_END)
        {
            UIMenuFightHUD.Instance.PopUpFailureWindow();
        }
        else if (curState == STATE_ROUND)
        {
            UIMenuFightHUD.Instance.ResetRoundHint();
        }
    }

    public int GetState()
    {
        return curState;
    }

    public List<ActorEntity> GetAllEnemies()
    {
        // Returns the live list itself, so callers see and change the same pool.
        return list_all_enemy;
    }

    public void UpdateEnemyIdle()
    {
    }

    public void UpdateEnemyFighting()
    {
    }

    private void InitPlayer()
    {
        m_curPlayer.InitPlayerData(player_obj);
        ChangeWeapon(m_curPlayer.curWeapon.GetWeaponType());
        m_curPlayer.SetShootEffectShow(false);

        // One health box per level, hidden until UpdateHpBox rolls it. Its position depends on the
        // scene name, Level2 also rotates and stretches it, and an unmatched name leaves it at the
        // origin.
        GameObject hpBoxPrefab = Resources.Load("Character/HpBox") as GameObject;
        player_hpBox = Instantiate(hpBoxPrefab) as GameObject;

        if (Application.loadedLevelName.Contains("Level1"))
        {
            hpBoxPos = new Vector3(-13, 1.35f, -42);
        }
        else if (Application.loadedLevelName.Contains("Level2"))
        {
            hpBoxPos = new Vector3(-32, 1.35f, 30);
            player_hpBox.transform.eulerAngles = new Vector3(0, 90, 0);
            player_hpBox.transform.localScale = new Vector3(2, 0.5f, 1);
        }
        else if (Application.loadedLevelName.Contains("Level3"))
        {
            hpBoxPos = new Vector3(-10, 1.35f, 31);
        }

        player_hpBox.transform.localPosition = hpBoxPos;
        player_hpBox.SetActive(false);

    }

    private void InitGunShootEffect(int _weaponType)
    {

    }

    private GameObject GetPlayerGunObject(int _weaponType)
    {
        string resPath = "Character/Player/Gun/player_sniper";
        if (_weaponType == Weapon.WEAPON_SPY)
        {
            resPath = "Character/Player/Gun/player_sniper";
        }

        GameObject gunPrefab = Resources.Load("Character/Player/Gun/player_sniper") as GameObject;
        GameObject gunObj = Instantiate(gunPrefab) as GameObject;

        return gunObj;
    }

    private void InitEnemys()
    {
        GameData.SetDeadEnemyNum(0);
        // Creates MAX_ENTITY (5) enemies, each with an even chance of head gun or submachine and
        // scaled 3x, at a free random idle spot checked against the enemies already added.
        for (int i = 0; i < MAX_ENTITY; i++)
        {
            Vector3 idlePos = GetRandomIdlePos();
            ActorEntity actor = new ActorEntity();

            actor.LoadObject();
            actor.GetObject().name = "Enemy" + i;

            int randNum = Random.Range(0, 100);
            if (randNum < 50)
            {
                actor.SetGunType(Weapon.WEAPON_HEAD_GUN);
            }
            else
            {
                actor.SetGunType(Weapon.WEAPON_SUBMACHINE);
            }
            actor.SetInitPosition(idlePos);
            actor.SetInitHp(ENEMY_INIT_HP);
            actor.SetState(ActorEntity.STATE_IDLE);
            actor.SetAttackDamage(ENEMY_DAMAGE);
            actor.GetObject().transform.localScale = new Vector3(3f, 3f, 3f);
            list_all_enemy.Add(actor);
        }
    }

    /// <summary>
    /// 当前点是否可达
    /// </summary>
    public bool IsDstPosCanReach(ActorEntity _actor, Vector3 _targetPos, float _offset)
    {
        // False when any enemy other than _actor has its destination within _offset of _targetPos.
        // A null _actor checks every enemy.
        for (int i = 0; i < list_all_enemy.Count; i++)
        {
            if (_actor != null && list_all_enemy[i] == _actor)
            {
                continue;
            }

            float distance = GameApp.Distance(list_all_enemy[i].GetDstPos(), _targetPos);
            if (distance <= _offset)
            {
                return false;
            }
        }
        return true;
    }
	
    public Vector3 GetRandomIdlePos()
    {
        Vector3 pos = GetRandomIdlePos(MAX_DISTANCE, Vector3.zero);
        return pos;
    }

    public Vector3 GetRandomIdlePos(float _distance, Vector3 _curPos)
    {
        return GetRandomPos(list_init_pos, _distance, _curPos);
    }

    public Vector3 GetRandomFightingPos()
    {
        return GetRandomFightingPos(MAX_DISTANCE, Vector3.zero);
    }

    public Vector3 GetRandomFightingPos(float _distance, Vector3 _curPos)
    {
        return GetRandomPos(list_fighting_pos, _distance, _curPos);
    }

    
    public Vector3 GetRandomPos(List<GameObject> _list_obj, float _distance, Vector3 _curPos)
    {
        // Makes as many random draws as the list has entries, and the same entry may come up
        // twice. A draw is skipped when it is farther than _distance from _curPos or taken by an
        // enemy's destination. If every draw fails, or the list is empty, the result is
        // Vector3.zero.
        int objNum = _list_obj.Count;
        for (int i = 0; i < objNum; i++)
        {
            int index = Random.Range(0, objNum);
            Vector3 pos = _list_obj[index].transform.position;
            float distance = GameApp.Distance(pos, _curPos);

            if (distance > _distance)
            {
                continue;
            }

            if (!IsDstPosCanReach(null, pos, entitySize))
            {
                continue;
            }
            
            return pos;
        }

        return Vector3.zero;
    }

    public Vector3 GetNearestFightingPos(Vector3 curPos)
    {
        return GetNearestRandomPos(list_fighting_pos, curPos);
    }

    public Vector3 GetNearestRandomPos(List<GameObject> _list_obj, Vector3 _curPos)
    {
        int objNum = _list_obj.Count;
        // With MAX_DISTANCE as the starting bound, spots 10000 or more away never win. If no spot
        // qualifies, index 0 is returned even when taken, and an empty list throws.
        float minDistance = MAX_DISTANCE;
        int minIndex = 0;

        for (int i = 0; i < objNum; i++)
        {
            Vector3 pos = _list_obj[i].transform.position;
            if (!IsDstPosCanReach(null, pos, entitySize))
            {
                continue;
            }

            float distance = GameApp.Distance(pos, _curPos);
            if (distance < minDistance)
            {
                minDistance = distance;
                minIndex = i;
            }
        }

        return _list_obj[minIndex].transform.position;
    }

    public void ShootPlayer()
    {
        // One roll every 1.5 s. With GameData enemy intelligence 20 in round 2 the value is 30, so
        // randHurtNum 0..99 below 15 hits (15%), and after 20 s without damage a hit is forced.
        // Damage is 18 scaled by a factor between 1 and 1.5.
        float damage = 18f;

        int enemyIntelligentNum = GameData.GetEnemyIntelligentNum();
        enemyIntelligentNum += GameData.GetRoundNum() * 5;

        int randHurtNum = UnityEngine.Random.Range(0, 100);
        float randDamage = UnityEngine.Random.Range(1f, 1.5f);
        if (Time.time - last_hurt_time > 1.5f)
        {
            last_hurt_time = Time.time;
            if (randHurtNum < enemyIntelligentNum / 2 || (Time.time - last_damage_time > 20))
            {
                damage *= randDamage;
                float playerHp = m_curPlayer.OnHurt(damage);
                last_damage_time = Time.time;
                if (damage > 0)
                {
                    UpdateScreenBlood(damage);
                }
                // HP at or below zero ends the game through STATE_END.
                if (playerHp <= 0)
                {
                    SetState(STATE_END);
                }
            }
        } 
    }

    private void UpdateScreenBlood(float damage)
    {
        Transform camaraTran = Camera.mainCamera.transform.Find("Screen_Blood");
        if(camaraTran != null)
        {
            // Scales the blood overlay to the screen's aspect: at 1920x1080 the x scale is
            // 2.4*1920/1080 ≈ 4.27, and y stays 2.4.
            camaraTran.localScale = new Vector3(2.4f*Screen.width/Screen.height, 2.4f, 1);
            ScreenBloodScript sbs = camaraTran.GetComponent<ScreenBloodScript>();
            sbs.NewBlood(damage);
        }
    }

    public ActorEntity Shoot(GameObject _obj)
    {
        ActorEntity hitActorEntity = null;
        // Matches by GameObject identity. The found enemy becomes curHitActor, which ShootEnemy
        // reads, and only enemies with HP above zero take damage; dead matches are still returned.
        for (int i = 0; i < list_all_enemy.Count; i++)
        {
            if (list_all_enemy[i].GetObject() == _obj)
            {
                hitActorEntity = list_all_enemy[i];
                break;
            }
        }

        if (hitActorEntity != null)
        {
            curHitActor = hitActorEntity;
            if (hitActorEntity.e_hp > 0)
            {
                ShootEnemy();
            }
            
        }

        return hitActorEntity;
    }

    private void ShootEnemy()
    {
        // The grenade check reads GameData's current weapon type. Otherwise player attack damage
        // is applied, a kill calls AddGameScore and shows the score popup, and the HP bar is shown
        // either way.
        if (GameData.GetCurWeaponType() == Weapon.WEAPON_GRENADE)
        {
            return;
        }
        curHitActor.OnHurt(m_curPlayer.GetAttackDamage());
        if (curHitActor.GetState() == ActorEntity.STATE_DEATH)
        {
            GameData.AddGameScore();
            UIMenuFightHUD.Instance.SetEnemyScoreInfo(GameData.GetCoinNum());
            UIMenuFightHUD.Instance.SetEnemyScoreActive(curHitActor, 1);
        }
        UIMenuFightHUD.Instance.SetHpBarActive(curHitActor);
    }

    /// <summary>
    /// 检查玩家到Actor对象是否有阻挡物
    /// </summary>
    public bool IsCanShootPlayer(Vector3 _curPos)
    {
        Vector3 stopPos = player_stop_obj.transform.position;

        // Line of sight from _curPos toward player_stop_obj is blocked only when the first thing
        // hit is on the Ground layer; a miss or any other hit counts as clear.
        Vector3 dir = stopPos - _curPos;
        dir = Vector3.Normalize(dir);
        Ray ray = new Ray(_curPos, dir);

        RaycastHit hitInfo = new RaycastHit();
        if (Physics.Raycast(ray, out hitInfo, MAX_DISTANCE))
        {
            GameObject obj = hitInfo.transform.gameObject;
            if (obj.layer == ground_layer)
            {
                return false;
            }
        }

        return true;
    }
}
