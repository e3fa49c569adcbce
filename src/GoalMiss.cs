/*
 * Destroys its own GameObject when AnimationFinished is called.
 */
using UnityEngine;

public class GoalMiss : MonoBehaviour {
    
	public void AnimationFinished()
	{
		Destroy(gameObject);
	}
}
