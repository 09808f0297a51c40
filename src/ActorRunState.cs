using UnityEngine;

/// <summary>
/// Runs to a fighting point. There the actor attacks standing or squatting when it can see the
/// player, else it runs on to another fighting point.
/// </summary>
public class ActorRunState : ActorState
{
    private const float ARRIVE_DISTANCE = 0.5f;

    public override void InitState(ActorEntity actor)
    {
        actor.SetNavObjectEnable(true);
        string anim_name = actor.GetGunType() == ActorEntity.ENEMY_GUN_PISTOL ? AnimationString.EnemyRun_Gun1 : AnimationString.EnemyRun_Gun2;
        actor.PlayAnimation(anim_name, WrapMode.Loop);
    }

    public override void UpdateState(ActorEntity actor)
    {
        if (Vector3.Distance(actor.GetPosition(), actor.GetDstPos()) > ARRIVE_DISTANCE)
        {
            return;
        }

        if (!ShootMgr.Instance.IsCanShootPlayer(actor.GetPosition()))
        {
            actor.ChangeNextPointFight(ActorEntity.STATE_RUN, ShootMgr.Instance.GetRandomFightingPos());
        }
        else if (Random.Range(0, 2) == 0)
        {
            actor.SetState(ActorEntity.STATE_ATTACK_1);
        }
        else
        {
            actor.SetState(ActorEntity.STATE_ATTACK_2);
        }
    }
}
