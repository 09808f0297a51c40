using UnityEngine;

/// <summary>
/// Enemy attack from a squat: ActorAttack1State with the squat clips.
/// </summary>
public class ActorAttack2State : ActorAttack1State
{
    public ActorAttack2State()
    {
        actionType = ActorEntity.SHOOT_SQUAT;
    }

    protected override void SetAnimName(ActorEntity actor)
    {
        animName = actor.GetGunType() == ActorEntity.ENEMY_GUN_PISTOL ? AnimationString.Enemy_Attack2_Gun1 : AnimationString.Enemy_Attack2_Gun2;
    }
}
