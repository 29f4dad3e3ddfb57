using UnityEngine;

// A ball the dad putts. The hole is a trigger tagged or named "GolfHole"; reaching it is a good putt
// (his cheer; the ball's EmotionTrigger is left to the collision scripts, for when the pet knocks it).
public class GolfBall : MonoBehaviour
{
	const string Hole = "GolfHole";
	public DadBehavior DadBehavior;
	private bool holed;

	void OnTriggerEnter(Collider other)
	{
		if (holed || (other.tag != Hole && other.name != Hole))
		{
			return;
		}
		holed = true;
		// The dad may have stopped putting (his behaviour removed) while the ball rolled.
		if (DadBehavior != null)
		{
			DadBehavior.HandleGoodPutt();
		}
	}
}
