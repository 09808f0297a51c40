/*
 * Base for player states, each of which supplies an entry step and a repeated update step.
 */
using UnityEngine;

public abstract class PlayerState
{
    public abstract void InitState(FPSPlayer _player);
    public abstract void UpdateState(FPSPlayer _player);
}
