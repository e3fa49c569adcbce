using UnityEngine;

/// <summary>
/// The prefabs the game levels instantiate (ball, players, targets, menus, animations) and the
/// small pieces they are made of.
/// </summary>
public static class Prefabs
{
	// In the order of the teams' fields on Spawner, FlagSpawner and Ambient (m_argentina, m_argentinaCrowd, ...).
	public static readonly string[] Teams = { "Argentina", "Brazil", "Chile", "England", "France", "Germany", "Holand", "Italy", "Korea", "Mexico", "Russia", "Spain", "USA" };

	public static BoxCollider Box(GameObject o, Vector3 size, bool trigger)
	{
		BoxCollider box = o.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	// An object showing one text (on a child, so the text keeps its name in a copy).
	public static GameObject Panel(string name, string textName, string text)
	{
		GameObject o = Build.Object(name);
		Build.Text(textName, o.transform, text);
		return o;
	}

	// An animation that removes itself when its clip ends (GoalMiss.AnimationFinished).
	public static GameObject Flash(string name, string textName, string text, float seconds)
	{
		GameObject o = Panel(name, textName, text);
		o.AddComponent<Animation>().clip = Host.Clip(name, seconds, "AnimationFinished");
		o.AddComponent<GoalMiss>();
		return Build.Prefab(o);
	}

	public static GameObject Accessory(string name, float height)
	{
		return Build.Prefab(Build.Object(name, null, new Vector3(0, height, 0)));
	}

	// A team's ball, wall player and keeper.
	public static TeamCostume Costume(string team, GameObject fire, GameObject[] accessories)
	{
		TeamCostume costume = new TeamCostume();

		GameObject ball = Build.Object("Ball " + team);
		ball.tag = "Ball";
		ball.AddComponent<SphereCollider>().radius = 0.11f;
		ball.AddComponent<Rigidbody>().mass = 0.45f;
		ball.AddComponent<DraggingPhysics>();
		Build.Set(ball.AddComponent<PowerupBehaviour>(), "m_fire", fire);
		costume.ball = new GameObject[] { Build.Prefab(ball) };

		Player player = Footballer("Player " + team, new Vector3(0.5f, 1.85f, 0.3f), accessories);
		player.m_tacticalPosition = PlayerPosition.Wall;
		player.m_range = 12f;
		player.m_reaction = 0.6f;
		player.m_jump = true;
		costume.player = new GameObject[] { Build.Prefab(player.gameObject) };

		Player keeper = Footballer("Goal Keeper " + team, new Vector3(0.8f, 1.9f, 0.4f), accessories);
		keeper.m_tacticalPosition = PlayerPosition.GoalKeeper;
		keeper.m_range = 25f;
		keeper.m_reaction = 3f;
		keeper.m_distanceForLongJump = 2f;
		keeper.m_distanceForShortJump = 0.6f;
		keeper.m_distanceForUpJump = 1.6f;
		keeper.m_distanceForMiddleJump = 0.8f;
		costume.keeper = new GameObject[] { Build.Prefab(keeper.gameObject) };
		return costume;
	}

	// A player standing on its spawn point, its body a box of that size.
	static Player Footballer(string name, Vector3 size, GameObject[] accessories)
	{
		GameObject o = Build.Object(name);
		o.tag = "Player";
		Player player = o.AddComponent<Player>();
		o.AddComponent<AudioSource>().clip = Build.Sound("Ball Hit", 0.5f);
		// The body's centre is raised by half its height so the box stands on the object's origin.
		// A 1.85-tall player spans y 0 to 1.85.
		GameObject body = Build.Object("Body", o.transform, new Vector3(0, size.y * 0.5f, 0));
		// Not a trigger, unlike the target boxes.
		Box(body, size, false);
		player.m_colliders = new ColliderEvents[] { body.AddComponent<ColliderEvents>() };
		PlayerAccesories dress = o.AddComponent<PlayerAccesories>();
		dress.m_accesories = accessories;
		dress.m_chanceOfSpawn = 0.3f;
		return player;
	}

	// A square target with bonus rings (smaller rings pay more) and four pieces that fly apart.
	public static GameObject Target(string name, float size, float bonus)
	{
		GameObject o = Build.Object(name);
		Box(o, new Vector3(size, size, 0.2f), true);
		Target target = o.AddComponent<Target>();
		// No AudioSource is added here. target.audio finds one only if Target declares it through
		// [RequireComponent], which AddComponent adds first.
		target.audio.clip = Build.Sound("Target Burst", 1f);
		// Rings run smallest first, each radius a share of size with a falling multiplier. For
		// size 1 and bonus 10, radii 0.15, 0.35 and 0.75 pay 30, 20 and 10.
		target.m_bonus = new TargetBonus[] { Ring(size * 0.15f, 3f * bonus), Ring(size * 0.35f, 2f * bonus), Ring(size * 0.75f, bonus) };
		target.m_movementBoundsMin = new Vector3(-3.5f, 0.1f, -1f);
		target.m_movementBoundsMax = new Vector3(3.5f, 2.4f, 0f);
		target.m_velocityMin = new Vector3(0.5f, 0.3f, 0);
		target.m_velocityMax = new Vector3(1.5f, 1f, 0);
		target.m_chanceOfMovement = 0.4f;
		target.m_freezeMovementZ = true;
		// Four pieces of half the size, centred at plus or minus size/4 on each axis, tile the
		// target exactly. For size 1 they sit at ±0.25 and each spans 0.5.
		foreach(Vector2 corner in new Vector2[] { new Vector2(-1, -1), new Vector2(1, -1), new Vector2(-1, 1), new Vector2(1, 1) }) {
			GameObject piece = Build.Object("Piece", o.transform, new Vector3(corner.x, corner.y, 0) * (size * 0.25f));
			// Piece colliders start disabled, leaving the target's own trigger box as the only
			// active one.
			Box(piece, new Vector3(size * 0.5f, size * 0.5f, 0.2f), true).enabled = false;
		}
		return Build.Prefab(o);
	}

	static TargetBonus Ring(float radius, float multiplier)
	{
		TargetBonus ring = new TargetBonus();
		ring.radius = radius;
		ring.multiplierScore = multiplier;
		ring.multiplierTime = multiplier;
		return ring;
	}

	public static MenuPause PauseMenu()
	{
		MenuPause menu = Build.Object("Pause Menu").AddComponent<MenuPause>();
		Transform root = menu.transform;
		menu.m_restart = Build.Button("Restart", root);
		menu.m_mainMenu = Build.Button("Main Menu", root);
		menu.m_resume = Build.Button("Resume", root);
		menu.m_rate = Build.Button("Rate", root);
		menu.m_sound = Build.Toggle("Sound", root, "Sound On", "Sound Off");
		// Found by the state names passed to Build.Toggle just above, so those strings must stay
		// equal.
		menu.m_soundOn = menu.m_sound.transform.FindChild("Sound On").GetComponent<Button>();
		menu.m_soundOff = menu.m_sound.transform.FindChild("Sound Off").GetComponent<Button>();
		menu.m_privacy = Hidden(Build.Button("Privacy", root));
		menu.m_revoke = Hidden(Build.Button("Revoke", root));
		menu.popUp = Build.Object("Revoke Popup", root);
		Build.Text("Revoke Question", menu.popUp.transform, "Revoke your consent?");
		menu.m_yes = Build.Button("Yes", menu.popUp.transform);
		menu.m_no = Build.Button("No", menu.popUp.transform);
		menu.popUp.SetActive(false);
		Build.Prefab(menu.gameObject);
		return menu;
	}

	// The results: buttons come back when the lose ad closes.
	public static GameObject Results()
	{
		MenuGameOver menu = Build.Object("Results").AddComponent<MenuGameOver>();
		Transform root = menu.transform;
		menu.m_score = Build.Text("Results Score", root, "0");
		menu.m_highScore = Build.Text("Results High Score", root, "0");
		menu.m_coins = Build.Text("Results Coins", root, "+0");
		menu.m_restart = Hidden(Build.Button("Results Restart", root));
		menu.m_menu = Hidden(Build.Button("Results Menu", root));
		menu.m_share = Hidden(Build.Button("Results Share", root));
		menu.m_leaderboard = Hidden(Build.Button("Results Leaderboard", root));
		return Build.Prefab(menu.gameObject);
	}

	public static GameObject Continue()
	{
		UIContinue offer = Build.Object("Continue Offer").AddComponent<UIContinue>();
		Build.Set(offer, "m_continue", Build.Button("Continue", offer.transform));
		Build.Set(offer, "m_skip", Build.Button("Skip", offer.transform));
		return Build.Prefab(offer.gameObject);
	}

	static Button Hidden(Button button)
	{
		// Returns the same button so the call can wrap Build.Button inline.
		button.gameObject.SetActive(false);
		return button;
	}
}
