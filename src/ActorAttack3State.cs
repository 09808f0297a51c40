/// <summary>
/// Nothing selects this attack; it behaves as ActorAttack1State.
/// </summary>
public class ActorAttack3State : ActorAttack1State
{
}
