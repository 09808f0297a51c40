/*
 * Plays the reload clip that matches the actor's gun and current shooting stance and waits each
 * frame until it stops. It then refills the magazine and chooses the next attack state.
 * GetShootActionType decides both the clip and the next state.
 */
using UnityEngine;

/// <summary>
/// Reloads in the stance the actor shot from, then attacks again in that stance.
/// </summary>
public class ActorReloadState : ActorState
{
    /// <summary>
    /// With WrapMode.Once the clip ends by itself, which is what UpdateState waits for.
    /// </summary>
    public override void InitState(ActorEntity actor)
    {
        actor.PlayAnimation(GetAnimName(actor), WrapMode.Once);
    }

    public override void UpdateState(ActorEntity actor)
    {
        if (actor.IsPlayingAnimation(GetAnimName(actor)))
        {
            return;
        }

        // The magazine is refilled only after the clip has finished. Any stance other than
        // SHOOT_STAND leads to STATE_ATTACK_2.
        actor.e_weapon.ChangeMagazineBullet();
        if (actor.GetShootActionType() == ActorEntity.SHOOT_STAND)
        {
            actor.SetState(ActorEntity.STATE_ATTACK_1);
        }
        else
        {
            actor.SetState(ActorEntity.STATE_ATTACK_2);
        }
    }

    string GetAnimName(ActorEntity actor)
    {
        bool is_pistol = actor.GetGunType() == ActorEntity.ENEMY_GUN_PISTOL;
        if (actor.GetShootActionType() == ActorEntity.SHOOT_STAND)
        {
            return is_pistol ? AnimationString.EnemyReload1_Gun1 : AnimationString.EnemyReload1_Gun2;
        }
        return is_pistol ? AnimationString.EnemyReload2_Gun1 : AnimationString.EnemyReload2_Gun2;
    }
}
