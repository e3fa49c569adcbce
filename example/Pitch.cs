using UnityEngine;

/// <summary>
/// The game levels, built as their scene files hold them: one pitch that every mode shares, with
/// each mode's own parts. Prefabs the levels instantiate are in Prefabs.
/// </summary>
public static class Pitch
{
	// Wall: 4 players side by side over x in [-2, 0], 9.15 m in front of the ball.
	const int WallPlayers = 4;

	public static void Tutorial()
	{
		TutorialM game = Field<TutorialM>(0, false, false, false);
		game.m_timeUntilRestart = 0f;
		game.m_goalAnimation = Prefabs.Flash("Goal Animation", "Goal", "GOAL!", 2f);
		game.m_missAnimation = Prefabs.Flash("Miss Animation", "Miss", "MISS", 2f);
		game.m_win = Prefabs.Panel("Win Prompt", "Prompt", "Well done! Your first goal.").AddComponent<Prompt>();
		Build.Prefab(game.m_win.gameObject);

		// Across the ball's path 4 m in front of it, wide and tall enough for every kick.
		TutorialPhase phase = Prefabs.Box(Build.Object("Tutorial Phase", null, new Vector3(0, 5, -16)), new Vector3(90, 10, 0.5f), true).gameObject.AddComponent<TutorialPhase>();
		phase.m_animationFirst = Build.Prefab(Prefabs.Panel("Hint Kick", "Hint", "Swipe up from the ball to kick it"));
		phase.m_animationSecond = Build.Prefab(Prefabs.Panel("Hint Release", "Hint", "Swipe again to let the ball fly on"));
		Build.Set(phase, "m_minimunDrag", 0.1f);
	}

	public static void Targets()
	{
		WallM game = Field<WallM>(0, false, true, false);
		Balls(game);
		game.m_targetSpawners = new TargetSpawner[] { TargetArea() };
	}

	public static void TimeAttack()
	{
		TimeAttackM game = Field<TimeAttackM>(0, false, true, true);
		Results(game);
		game.m_timeLeft = 60f;
		game.m_timePerGoal = 5f;
		game.m_scorePerGoal = 100;
		game.m_targetSpawners = new TargetSpawner[] { TargetArea() };

		GameIntro intro = Build.Object("Game Intro").AddComponent<GameIntro>();
		Build.Text("Intro", intro.transform, "Ready... Go!");
		intro.animation.clip = Host.Clip("Intro", 3f, "Finished");
		intro.audio.clip = Build.Sound("Whistle", 1f);
		game.m_intro = intro;
	}

	public static void Wall()
	{
		Balls(Field<WallM>(WallPlayers, true, true, false));
	}

	public static void Shootout()
	{
		Balls(Field<WallM>(0, true, true, false));
	}

	static void Balls(WallM game)
	{
		Results(game);
		game.m_ballsLeft = 5;
		game.m_scorePerGoal = 100;
		game.m_ballsPerGoal = 0;
		game.m_ballsPerGoalMissed = -1;
	}

	// What WallM and TimeAttackM hold alike: results, continue offer and the three animations.
	static void Results(Game game)
	{
		Build.Set(game, "m_results", Prefabs.Results());
		GameObject offer = Prefabs.Continue();
		Build.Set(game, "m_continueUIPRFB", offer);
		Build.Set(game.m_hud, "m_continueUIPRFB", offer);
		Build.Set(game, "m_goalAnimation", Prefabs.Flash("Goal Animation", "Goal", "GOAL!", 2f));
		Build.Set(game, "m_missAnimation", Prefabs.Flash("Miss Animation", "Miss", "MISS", 2f));
		Build.Set(game, "m_greatAnimation", Prefabs.Flash("Great Animation", "Great", "GREAT!", 2f));
	}

	// The pitch every mode shares: ground, goal, camera, spawner, flag, crowd, HUD and the mode's game object.
	static T Field<T>(int wall, bool keeper, bool scored, bool timed) where T : Game
	{
		Prefabs.Box(Build.Object("Stadium", null, new Vector3(0, -0.5f, -10)), new Vector3(120, 1, 120), false).gameObject.tag = "Stadium";
		Goal goal = GoalFrame();

		// The keeper's raycast (layer 10) meets this plane on the goal line.
		GameObject line = Build.Object("Goal Line", null, new Vector3(0, 3, 0));
		line.layer = 10;
		Prefabs.Box(line, new Vector3(30, 6, 0.02f), true);

		GameObject eye = Build.Object("Main Camera", null, new Vector3(0, 1.7f, -24));
		eye.tag = "MainCamera";
		eye.AddComponent<Camera>().fieldOfView = 60f;
		CameraMotion motion = eye.AddComponent<CameraMotion>();
		motion.m_cameraDistance = 4f;
		motion.m_cameraHeight = 1.6f;
		motion.m_cameraKickDirection = new Vector3(0, 0.1f, 0);
		motion.m_cameraKickZoom = 0.25f;
		Build.Set(eye.AddComponent<AspectRatio>(), "m_aspectRatio", 16f / 9f);
		FitViewport fit = eye.AddComponent<FitViewport>();
		Build.Set(fit, "virtualAspectRatio", 1.5f);
		Build.Set(fit, "scaleMode", ScaleMode.ScaleToFit);
		eye.AddComponent<Animator>();

		Spawner spawner = Build.Object("Spawner").AddComponent<Spawner>();
		Build.Object("Ball", spawner.transform, new Vector3(0, 0.11f, -20));
		for(int i = 0; i < wall; i++) {
			Build.Object("Player", spawner.transform, new Vector3(-1.75f + 0.5f * i, 0, -10.85f));
		}
		// The keeper stands in front of the line (body z in [-0.5, -0.1]): a ball it stops must not reach the goal trigger.
		if(keeper) {
			Build.Object("Goal Keeper", spawner.transform, new Vector3(0, 0, -0.3f));
		}
		GameObject fire = Build.Prefab(Build.Object("Fire"));
		GameObject[] accessories = { Prefabs.Accessory("Headband", 1.75f), Prefabs.Accessory("Armband", 1.3f), Prefabs.Accessory("Cap", 1.85f) };
		spawner.m_generic = Prefabs.Costume("Generic", fire, accessories);
		foreach(string team in Prefabs.Teams) {
			Build.Set(spawner, "m_" + team.ToLowerInvariant(), Prefabs.Costume(team, fire, accessories));
		}

		FlagSpawner flags = Build.Object("Flag Spawner", null, new Vector3(-9, 0, 4)).AddComponent<FlagSpawner>();
		flags.m_animationMinSpeed = 0.5f;
		flags.m_animationMaxSpeed = 1f;
		foreach(string team in Prefabs.Teams) {
			GameObject flag = Build.Object("Flag " + team);
			flag.AddComponent<Animator>();
			Build.Set(flags, "m_" + team.ToLowerInvariant(), Build.Prefab(flag));
		}

		Ambient ambient = Build.Object("Ambient").AddComponent<Ambient>();
		foreach(string team in Prefabs.Teams) {
			Build.Set(ambient, "m_" + team.ToLowerInvariant() + "Crowd", new AudioClip[] { Build.Sound("Crowd " + team + " 1", 6f), Build.Sound("Crowd " + team + " 2", 8f) });
		}
		ambient.m_switchMinTime = 1f;
		ambient.m_switchMaxTime = 4f;

		T game = Build.Object("Game").AddComponent<T>();
		game.m_goal = goal;
		game.m_markerSuccess = Build.Prefab(Build.Object("Marker Success"));
		game.m_markerMiss = Build.Prefab(Build.Object("Marker Miss"));
		game.m_spawners = new Spawner[] { spawner };
		game.m_flagSpawners = new FlagSpawner[] { flags };
		game.m_timeUntilRestart = 3f;
		game.m_camera = motion;
		game.m_hud = Hud(scored, timed);
		return game;
	}

	// Goal trigger just behind the line, posts and bar on it, the net around it, near-miss zones beside the posts.
	static Goal GoalFrame()
	{
		Goal goal = Prefabs.Box(Build.Object("Goal", null, new Vector3(0, 1.22f, 1f)), new Vector3(7.2f, 2.4f, 1.6f), true).gameObject.AddComponent<Goal>();
		goal.audio.clip = Build.Sound("Goal", 3f);

		Solid<Post>("Post Left", new Vector3(-3.72f, 1.28f, 0), new Vector3(0.12f, 2.56f, 0.12f), "Post");
		Solid<Post>("Post Right", new Vector3(3.72f, 1.28f, 0), new Vector3(0.12f, 2.56f, 0.12f), "Post");
		Solid<Post>("Crossbar", new Vector3(0, 2.5f, 0), new Vector3(7.56f, 0.12f, 0.12f), "Post");
		Solid<Net>("Net Back", new Vector3(0, 1.25f, 2f), new Vector3(7.76f, 2.5f, 0.1f), "Net");
		Solid<Net>("Net Left", new Vector3(-3.83f, 1.25f, 1.03f), new Vector3(0.1f, 2.5f, 1.94f), "Net");
		Solid<Net>("Net Right", new Vector3(3.83f, 1.25f, 1.03f), new Vector3(0.1f, 2.5f, 1.94f), "Net");
		Solid<Net>("Net Top", new Vector3(0, 2.55f, 1.03f), new Vector3(7.76f, 0.1f, 1.94f), "Net");

		// GoalApproach keeps quiet while its parent (the goal) plays its sound.
		GameObject nearMiss = Prefabs.Flash("Near Miss Animation", "Near Miss", "SO CLOSE!", 2f);
		foreach(int side in new int[] { -1, 1 }) {
			GameObject zone = Build.Object(side < 0 ? "Near Miss Left" : "Near Miss Right", goal.transform, new Vector3(side * 6.4f, 2f, 0.5f));
			Prefabs.Box(zone, new Vector3(5, 4, 1), true);
			GoalApproach approach = zone.AddComponent<GoalApproach>();
			approach.audio.clip = Build.Sound("Near Miss", 1.5f);
			approach.m_goalMiss = nearMiss;
		}
		return goal;
	}

	static void Solid<T>(string name, Vector3 position, Vector3 size, string sound) where T : MonoBehaviour
	{
		GameObject o = Prefabs.Box(Build.Object(name, null, position), size, false).gameObject;
		o.AddComponent<T>();
		o.audio.clip = Build.Sound(sound, 1f);
	}

	// The HUD with the texts its mode shows, the pause button and the pause menu.
	static HUD Hud(bool scored, bool timed)
	{
		HUD hud = Build.Object("HUD").AddComponent<HUD>();
		hud.m_clock = Build.Sound("Clock", 1f);
		if(scored) {
			if(timed) {
				hud.m_time = Build.Text("Time", hud.transform, "00:00");
			} else {
				hud.m_ball = Build.Text("Balls", hud.transform, "0");
			}
			hud.m_score = Build.Text("Score", hud.transform, "0");
			hud.m_highScore = Build.Text("High Score", hud.transform, "0");
			hud.m_target = Build.Text("Targets", hud.transform, "0");
		}
		hud.m_pause = Build.Button("Pause", hud.transform);
		hud.m_pauseGUI = Prefabs.PauseMenu();
		return hud;
	}

	// Targets spawn in a thin area in front of the goal mouth.
	static TargetSpawner TargetArea()
	{
		TargetSpawner spawner = Build.Object("Target Spawner", null, new Vector3(0, 1.22f, -0.6f)).AddComponent<TargetSpawner>();
		spawner.m_area = Prefabs.Box(spawner.gameObject, new Vector3(7f, 2.2f, 0.2f), true);
		spawner.m_targets = new GameObject[] { Prefabs.Target("Target", 1f, 1f), Prefabs.Target("Target Small", 0.7f, 1.5f) };
		spawner.m_minCount = 1;
		spawner.m_maxCount = 3;
		spawner.m_freezeZ = true;
		spawner.m_minimun = new Vector3(0.3f, 0, 0);
		return spawner;
	}
}
