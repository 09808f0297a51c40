using UnityEngine;

/// <summary>
/// The fight has started: the actor plays the waiting-to-aim clip, then runs to the nearest free
/// fighting point.
/// </summary>
public class ActorWarningState : ActorState
{
    public override void InitState(ActorEntity actor)
    {
        actor.MoveToStop();
        actor.PlayAnimation(AnimationString.EnemyIdle2, WrapMode.Once);
    }

    public override void UpdateState(ActorEntity actor)
    {
        if (!actor.IsPlayingAnimation(AnimationString.EnemyIdle2))
        {
            Vector3 pos = ShootMgr.Instance.GetNearestFightingPos(actor.GetPosition());
            actor.ChangeNextPointFight(ActorEntity.STATE_RUN, pos);
        }
    }
}
