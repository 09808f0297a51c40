using UnityEngine;

/// <summary>
/// Walks with the walk clip while the agent moves to the destination, then idles there.
/// </summary>
public class ActorWalkState : ActorState
{
    private const float ARRIVE_DISTANCE = 0.5f;

    public override void InitState(ActorEntity actor)
    {
        actor.SetNavObjectEnable(true);
        string anim_name = actor.GetGunType() == ActorEntity.ENEMY_GUN_PISTOL ? AnimationString.EnemyWalk_Gun1 : AnimationString.EnemyWalk_Gun2;
        actor.PlayAnimation(anim_name, WrapMode.Loop);
    }

    public override void UpdateState(ActorEntity actor)
    {
        if (Vector3.Distance(actor.GetPosition(), actor.GetDstPos()) <= ARRIVE_DISTANCE)
        {
            actor.SetState(ActorEntity.STATE_IDLE);
        }
    }
}
