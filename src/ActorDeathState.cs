using UnityEngine;

/// <summary>
/// Plays the death clip with navigation off, then hides the actor until the next round respawns it.
/// </summary>
public class ActorDeathState : ActorState
{
    public override void InitState(ActorEntity actor)
    {
        actor.SetNavObjectEnable(false);
        actor.PlayAnimation(GetAnimName(actor), WrapMode.Once);
    }

    public override void UpdateState(ActorEntity actor)
    {
        if (!actor.IsPlayingAnimation(GetAnimName(actor)))
        {
            actor.GetObject().SetActive(false);
        }
    }

    string GetAnimName(ActorEntity actor)
    {
        return actor.GetGunType() == ActorEntity.ENEMY_GUN_PISTOL ? AnimationString.EnemyDeath_Gun1 : AnimationString.EnemyDeath_Gun2;
    }
}
