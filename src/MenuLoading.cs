/*
 * On Start, sends the player to "Tutorial" until it is complete. Otherwise it loads the scene for
 * the configured mode, and any unlisted mode falls back to "Menu Modes".
 */
using UnityEngine;

public class MenuLoading : MonoBehaviour
{
	void Start ()
	{
		if (!Configuration.GetInstance().TutorialComplete)
		{
			Application.LoadLevel("Tutorial");
		}
		else
		{
			switch (Configuration.GetInstance().Mode)
			{
				// Penalty loads nothing, so this scene stays loaded.
				case ModeIds.Penalty:
					break;

				case ModeIds.Target:
					Application.LoadLevel("Targets");
					break;
					
				case ModeIds.TimeAttack:
					Application.LoadLevel("Time Attack");
					break;
					
				case ModeIds.Wall:
					Application.LoadLevel("Wall");
					break;
					
				case ModeIds.Shootout:
					Application.LoadLevel("Shootout");
					break;

				default:
					Application.LoadLevel("Menu Modes");
					break;
			}
		}
	}
}
