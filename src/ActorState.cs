/// <summary>
/// InitState runs on entry through SetState, and UpdateState runs from ActorEntity.Update.
/// </summary>
public abstract class ActorState  
{
	public abstract void InitState(ActorEntity actor);
	public abstract void UpdateState(ActorEntity actor);
}
