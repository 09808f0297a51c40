/*
 * Spawns a random enemy prefab, attaches a weapon and a hidden muzzle effect to its right hand,
 * and runs its behaviour through shared state objects. Each Update hands the actor to the current
 * state's UpdateState. Movement goes through the NavMeshAgent on the entity object. SetState
 * refuses any change except to death once hp is zero, and entering an attack state stops the
 * agent. OnHurt subtracts defence and, at zero hp, counts the kill and switches to death. Shot
 * chance and damage spread both read a 0..100 percentage from GameData.
 */
using UnityEngine;

/*
 * character actor
 * data, animation, move
 * */

public class ActorEntity : GameEntity
{
	public const float walk_speed = 5.0f;
	public const float run_speed = 7.0f;
	public const int ENEMY_GUN_PISTOL = 0;
	public const int ENEMY_GUN_RIFLE = 1;
	public const int SHOOT_STAND = 0;
	public const int SHOOT_SQUAT = 1;

	//state machine
	public ActorState e_state;
	/// <summary>
	/// These state instances are static and shared by every actor, so any per-actor data lives on
	/// the ActorEntity passed to InitState and UpdateState.
	/// </summary>
	public static ActorIdleState STATE_IDLE = new ActorIdleState();
	public static ActorWalkState STATE_WALK = new ActorWalkState();
	public static ActorRunState STATE_RUN = new ActorRunState();
	public static ActorAttack1State STATE_ATTACK_1 = new ActorAttack1State();
	public static ActorAttack2State STATE_ATTACK_2 = new ActorAttack2State();
	public static ActorAttack3State STATE_ATTACK_3 = new ActorAttack3State();
	public static ActorDeathState STATE_DEATH = new ActorDeathState();
	public static ActorReloadState STATE_RELOAD = new ActorReloadState();
	public static ActorWarningState STATE_WARNING = new ActorWarningState();
	public static float e_intelligence;
	
	public float e_hp;
	public float e_attack_damage;
	public float e_defence;
	public float e_hurt_damage;
	public Vector3 e_curPos; 
	public Vector3 e_curDir;
	public Vector3 e_dstPos;
	public float e_initHp;
	public int e_gunType;
	public int e_shootActionType;
	public Weapon e_weapon;
	public GameObject weaponObject;
	public GameObject shootEffectObject; //attack1 effect
	public const string player_right_point_path = "Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/right_hand_point";
	/// <summary>
	/// Path to the hand attach point used by AttachWeaponObject. If the prefab lacks this bone, the
	/// weapon is spawned but left unparented and gets no shoot effect.
	/// </summary>
	public const string right_point_path = "Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/right_hand_point";

	private bool e_readyFight;

	public virtual void LoadObject()
	{
		// The integer Random.Range excludes its maximum, so num is already 1..3 and the clamp
		// below never fires; this picks Enemy1, Enemy2 or Enemy3.
		int num = UnityEngine.Random.Range(1, 4);
		if (num < 1 || num > 3) {
			num = 1;
		}
		GameObject prefab = Resources.Load("Character/Enemy/Enemy" + num) as GameObject;
		entityObject = Instantiate(prefab) as GameObject;
	}

	public virtual void InitBasicData()
	{

	}

	public virtual void Update()
	{		
		// e_state must already be set through SetState, otherwise this throws on null.
		e_state.UpdateState(this);
	}

	public bool IsCanShootPlayer()
	{
		int intelligent_num = GameData.GetEnemyIntelligentNum();
		// The roll is 0..99, so the GameData number works as a percent chance: with 30, rolls
		// 0..29 return true.
		int rand_num = Random.Range(0, 100);
		if (rand_num < intelligent_num) {
			return true;
		} else {
			return false;
		}
	}

	public void UpdateIdleAI()
	{

	}

	//停下来
	public void MoveToStop()
	{
		NavMeshAgent agent = GetObject().GetComponent<NavMeshAgent>();
		// A disabled agent is skipped, since stopping it is not allowed.
		if(agent != null && agent.enabled)
		{
			agent.Stop();
		}		
	}

	public NavMeshAgent GetNavObject()
	{
		NavMeshAgent agent = GetObject().GetComponent<NavMeshAgent>();
		return agent;
	}

	public void SetNavObjectEnable(bool _active)
	{
		NavMeshAgent agent = GetNavObject();
		if(agent != null){
			agent.enabled = _active;
		}
	}

	public void SetReadyFight(bool _readyMove)
	{
		e_readyFight = _readyMove;
	}

	public bool GetReadyFight()
	{
		return e_readyFight;
	}

	public void ChangeNextPointFight(ActorState _state, Vector3 _dstPos)
	{
		// SetState runs InitState first, then the destination is set at walk speed.
		SetReadyFight(true);
		SetState(_state);
		SetMoveDestination(walk_speed, _dstPos);
	}

	public void SetMoveDestination(float _speed, Vector3 _dstPos)
	{
		NavMeshAgent agent = GetObject().GetComponent<NavMeshAgent>();
		if (agent != null)
		{
			agent.updateRotation = true;
			agent.updatePosition = true;
			// The destination is flattened to the actor's current height, and that flattened point
			// is what gets stored in e_dstPos.
			_dstPos = new Vector3(_dstPos.x, GetPosition().y, _dstPos.z);
			agent.speed = _speed;
			agent.SetDestination(_dstPos);
			SetDstPos(_dstPos);
		}
	}

	public void SetMoveDestNotChangeAnim(float _speed, Vector3 _dstPos)
	{
		SetMoveDestination(_speed, _dstPos);
		// SetMoveDestination turned updateRotation on; it is switched off again here so facing
		// stays with SetDirection.
		NavMeshAgent agent = GetObject().GetComponent<NavMeshAgent>();
		if (agent != null)
		{
			agent.updatePosition = true; //利用node agent的位移
			agent.updateRotation = false; //方向控制在脚本
		}
	}

	public override void SetPosition(Vector3 _pos)
	{
		// e_curPos is only refreshed here and in SetInitPosition. GetPosition reads the live
		// transform, so e_curPos can lag while the agent moves the object.
		e_curPos = _pos;
		entityObject.transform.position = e_curPos;
	}

	//有nodePath情况下
	public void SetInitPosition(Vector3 _pos)
	{
		e_curPos = _pos;
		NavMeshAgent agent = entityObject.GetComponent<NavMeshAgent>();
		if(agent != null)
		{
			// Setting the destination to the spawn point itself leaves the agent no pending move
			// toward an older target.
			agent.SetDestination(_pos);
		}
		entityObject.transform.position = e_curPos;
	}

	public Vector3 GetTopPosition()
	{
		Vector3 targetPos = Vector3.zero;
		Vector3 pos = GetObject().transform.position;
		// Returns a point 5 units above the object's current position.
		targetPos = new Vector3(pos.x, pos.y + 5.0f, pos.z );
		return targetPos;
	}
	
	public override Vector3 GetPosition()
	{
		return entityObject.transform.position;
	}

	public void SetDstPos(Vector3 _dstPos)
	{
		e_dstPos = _dstPos;
	}

	public Vector3 GetDstPos()
	{
		return e_dstPos;
	}

	public void SetGunType(int _type)
	{
		e_gunType = _type;
		// Pistol is compared against ENEMY_GUN_PISTOL (0) and submachine against
		// Weapon.WEAPON_SUBMACHINE; any other value gets WeaponSpy, while AttachWeaponObject only
		// distinguishes pistol from rifle models.
		if(_type == ENEMY_GUN_PISTOL){
			e_weapon = new WeaponHeadGun();
		}else if(_type == Weapon.WEAPON_SUBMACHINE){
			e_weapon = new WeaponSubMachine();
		}
		else
		{
			e_weapon = new WeaponSpy();
		}
		e_weapon.SetTotalBullet(10000000);
		int maxBulletNum = e_weapon.GetBulletMagazineNum();
		// The integer range excludes the maximum, so a 30-round magazine starts with 15..29
		// rounds.
		int curBullet = Random.Range(maxBulletNum / 2, maxBulletNum);
		e_weapon.SetCurBullet(curBullet);
		AttachWeaponObject(_type);
	}

	public void SetShootActionType(int _type) //站立 首先设定
	{
		e_shootActionType = _type;
	}

	public int GetShootActionType()
	{
		return e_shootActionType;
	}

	private void AttachWeaponObject(int _type)
	{
		string weaponPath = string.Empty;
		if(_type == ENEMY_GUN_PISTOL){
			weaponPath = "Character/Enemy/Enemy_pistol";
		}else{
			weaponPath = "Character/Enemy/Enemy_rifle";
		}

		GameObject prefab = Resources.Load(weaponPath) as GameObject;
		GameObject weaponObject = Instantiate(prefab) as GameObject;

		// Find follows the full bone path from the entity root. A null result leaves the weapon at
		// its spawn point.
		Transform att = entityObject.transform.Find(right_point_path);
		if(att == null){
			return;
		}
		weaponObject.transform.parent = att;
		weaponObject.transform.localPosition = Vector3.zero;
		InitGunShootEffect(weaponObject);
	}

	public void InitGunShootEffect(GameObject _weaponObj)
	{
		GameObject prefab = Resources.Load("Effect/EnemyFireEffect") as GameObject;
		
		shootEffectObject = Instantiate(prefab) as GameObject;
		// The weapon prefab needs a direct child named EffectPoint, otherwise .gameObject on the
		// null result throws. The effect is placed beside EffectPoint under the same parent and
		// starts inactive until PlayEffect.
		GameObject effectPointObj = _weaponObj.transform.FindChild("EffectPoint").gameObject;
		shootEffectObject.transform.parent = effectPointObj.transform.parent;
		shootEffectObject.transform.localPosition = effectPointObj.transform.localPosition;

		shootEffectObject.SetActive(false);
	}

	public void PlayEffect()
	{
		if (shootEffectObject != null)
		{
			shootEffectObject.SetActive(true);
		}
	}
	
	public int GetGunType()
	{
		if(e_weapon != null){
			// This reports the weapon's own type, which can differ from e_gunType; with no weapon
			// it falls back to pistol (0).
			return e_weapon.GetWeaponType();
		}
		return ENEMY_GUN_PISTOL;
	}
	
	public void SetState(ActorState _state)
	{
		// Once hp is zero or below, only the death state is accepted.
		if (!IsLive() && _state != STATE_DEATH) {
			return; //死亡状态 不可转换
		}
		e_state = _state;
		e_state.InitState(this);

		// This checks the newly set state, after its InitState has run.
		if (IsAttackState()) {
			MoveToStop();
		}
	}

	public ActorState GetState()
	{
		return e_state;
	}

	public bool IsLive()
	{
		return e_hp > 0;
	}

	private bool IsAttackState()
	{
		return e_state == STATE_ATTACK_1 || e_state == STATE_ATTACK_2 || e_state == STATE_ATTACK_3;
	}

	public void OnHurt(float _hurt_damage)
	{
		// For example, hurt 25 against defence 10 deals 15. Defence above the damage deals 0, so a
		// hit never heals. Hp is clamped at 0.
		float real_damage = _hurt_damage - e_defence;
		if(real_damage < 0){
			real_damage = 0f;
		}
		
		e_hp = e_hp - real_damage;
		if(e_hp <= 0){
			e_hp = 0;
			
			GameData.AddDeadEnemyNum();
			SetState(STATE_DEATH);

			AudioManager.GetInstance().PlaySound("Audio/player_killed_1");
		}
	}

	public void SetInitHp(float _hp)
	{
		// Sets both the reference maximum and the current hp.
		e_initHp = _hp;
		e_hp = _hp;
	}

	public void SetHp(float _hp)
	{
		e_hp = _hp;
	}
	
	public float GetHp()
	{
		return e_hp;
	}

	public void SetAttackDamage(float _damage)
	{
		e_attack_damage = _damage;
	}

	public float GetAttackDamage()
	{
		int intelligent_num = GameData.GetEnemyIntelligentNum();
		int rand_num = Random.Range(0, 100);
		float damage_rate = 0.8f;
		// With an intelligence of 40, rolls 0..39 scale damage by 1.0..1.3 and the rest by
		// 0.7..1.0, so a base of 10 yields 7..13. The initial 0.8 is always overwritten.
		if (rand_num < intelligent_num) {
			damage_rate = Random.Range (1.0f, 1.3f);
		} else {
			damage_rate = Random.Range(0.7f, 1.0f);
		}
		return e_attack_damage * damage_rate;
	}

	public void SetHurtDamage(float _damage)
	{
		e_hurt_damage = _damage;
	}
	
	public float GetHurtDamage()
	{
		return e_hurt_damage;
	}

	public void SetDefence(float _defence)
	{
		e_defence = _defence;
	}

	public static void SetIntelligence(float _intelligence)
	{
		e_intelligence = _intelligence;
	}

	public void SetDirection(Vector3 targetPos)
	{
		Vector3 curPos  = e_curPos;
		// Giving the target the actor's own height keeps the direction horizontal. The cached
		// e_curPos is used rather than the live transform.
		targetPos = new Vector3(targetPos.x, curPos.y, targetPos.z); //规避nan的情况
		Vector3 targetDir = Vector3.Normalize(targetPos - curPos);
		e_curDir = targetDir;
		entityObject.transform.rotation = Quaternion.LookRotation(targetDir);
	}
}
