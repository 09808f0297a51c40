/*
 * Runs one attack by an enemy actor. On entry it picks the clip for the actor's gun, plays it
 * once, stops navigation, turns toward the player's stop point and fires. Each update checks
 * whether that clip has ended; the actor then reloads if its weapon reports a magazine change is
 * due, or otherwise re-enters this state.
 */
using UnityEngine;

public class ActorAttack1State : ActorState
{
    protected int actionType = ActorEntity.SHOOT_STAND;

    float init_time;

    protected string animName = AnimationString.Enemy_Attack;

    public override void InitState(ActorEntity actor)
    {
        SetAnimName(actor);
        actor.SetShootActionType(actionType);
        actor.PlayAnimation(animName, WrapMode.Once);
        actor.SetNavObjectEnable(false);
        actor.GetObject().transform.LookAt(ShootMgr.Instance.player_stop_obj.transform.position);//朝向
        // Firing happens only on entry, so each pass through this state gives one shot.
        Shoot(actor);
        init_time = Time.time;
    }

    /// <summary>
    /// The state is shared by every actor, so the clip is picked for the actor at hand.
    /// </summary>
    protected virtual void SetAnimName(ActorEntity actor)
    {
        // A gun that matches neither branch keeps the clip from the previous call, which may have
        // been set for another actor.
        if (actor.GetGunType() == ActorEntity.ENEMY_GUN_PISTOL)
        {
            animName = AnimationString.Enemy_Attack_Gun1;
        }
        else if (actor.GetGunType() == Weapon.WEAPON_SUBMACHINE)
        {
            animName = AnimationString.Enemy_Attack_Gun2;
        }
    }

    public override void UpdateState(ActorEntity actor)
    {
        SetAnimName(actor);
        if (!actor.IsPlayingAnimation(animName))
        {
            if (actor.e_weapon.IsReadyChangeMagzine())
            {
                actor.SetState(ActorEntity.STATE_RELOAD);
            }
            else
            {
                // Attacks again in the same stance.
                actor.SetState(this);
            }
        }
    }

    protected void Shoot(ActorEntity actor)
    {
        actor.PlayEffect();
        actor.e_weapon.Shoot();
    }
}
