/*
 * Unity component that, after a 0.1-second delay on start, uses iTween to move its object to x = 2
 * and back in a ping-pong loop, one second each way.
 */
using UnityEngine;

public class MoveSample : MonoBehaviour
{
	// Use this for initialization
	private 	void	Start ()
	{
		iTween.MoveTo (gameObject, iTween.Hash ("x", 2, "time", 1, "loopType", iTween.LoopType.pingPong, "easeType",iTween.EaseType.easeOutCubic , "delay", 0.1f));
	}
}
