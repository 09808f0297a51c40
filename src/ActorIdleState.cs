using UnityEngine;

/// <summary>
/// Round start: the actor stands at its spawn point with the plain idle clip looping.
/// </summary>
public class ActorIdleState : ActorState
{
    public override void InitState(ActorEntity actor)
    {
        actor.MoveToStop();
        actor.PlayAnimation(AnimationString.EnemyIdle1, WrapMode.Loop);
    }

    public override void UpdateState(ActorEntity actor)
    {
    }
}
