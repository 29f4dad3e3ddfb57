// The people of a level (boy, classroom boy, dad): interactions that count as a behaviour when handled.
public abstract class PeopleBehavior : Interaction
{
	protected void CountBehaviourInteraction()
	{
		Game.Instance.CountBehaviourInteraction(this);
	}
}
