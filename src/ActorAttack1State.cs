using UnityEngine;

/// <summary>
/// Enemy attack: faces the player and fires once on entry. When the animation ends it either
/// reloads or attacks again.
/// </summary>
public class ActorAttack1State : ActorState
{
    int actionType = 0;

    float init_time;

    protected string animName = AnimationString.Enemy_Attack;

    public override void InitState(ActorEntity actor)
    {
        if (actor.GetGunType() == 0)
        {
            animName = AnimationString.Enemy_Attack_Gun1;
        }
        else if (actor.GetGunType() == 99)
        {
            animName = AnimationString.Enemy_Attack_Gun2;
        }
        actor.SetShootActionType(0);
        actor.PlayAnimation(animName, WrapMode.Once);
        // Navigation is turned off so the actor holds still while shooting.
        actor.SetNavObjectEnable(false);
        actor.GetObject().transform.LookAt(ShootMgr.Instance.player_stop_obj.transform.position);//朝向
        Shoot(actor);
        init_time = Time.time;
    }

    public override void UpdateState(ActorEntity actor)
    {
        if (!actor.IsPlayingAnimation(animName))
        {
            // When the clip ends, a pending magazine change takes priority over the next attack.
            if (actor.e_weapon.IsReadyChangeMagzine())
            {
                actor.SetState(ActorEntity.STATE_RELOAD);
            }
            else
            {
                actor.SetState(ActorEntity.STATE_ATTACK_1);
            }
        }
    }

    protected void Shoot(ActorEntity actor)
    {
        actor.PlayEffect();
        actor.e_weapon.Shoot();
    }
}
