/*
 * Checks the level scene by terminal commands and by reaching into components: where targets spawn
 * and how they move, target hits with their score and time, the pause, continue and results menus,
 * consent, the teams' looks, goal sounds and markers, how camera and GUI fit the screen,
 * MoveSample and the unscaled physics contacts. Helpers move targets out of the way or onto the
 * kick's path, read the clock from the screen text and change the host's screen size, clearing
 * Surface's cached instance so it is rebuilt. Tests that change the size restore 960 by 640 in
 * finally blocks.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;
using UnityEngine;
using Market;

public class SceneTests
{
	// Crosses z = -0.6 at x 2.97, y 1.58, then scores in the goal's right side.
	const string Kick = "swipe 480 100 640 460";
	const string Wide = "swipe 480 100 900 400";

	static GameObject Named(string name)
	{
		return System.Array.Find(Object.FindObjectsOfType<GameObject>(), o => o.name == name);
	}

	/// <summary>
	/// Turns the first mm:ss after "Time: " into seconds, 01:11 giving 71; a screen without a clock
	/// makes int.Parse throw on the empty group.
	/// </summary>
	static int Clock(string screen)
	{
		Match time = Regex.Match(screen, @"Time: (\d\d):(\d\d)");
		return int.Parse(time.Groups[1].Value) * 60 + int.Parse(time.Groups[2].Value);
	}

	static void Aside()
	{
		foreach(Target t in Object.FindObjectsOfType<Target>()) {
			// Stacks every target at x -2.5, across the goal from where Kick crosses at x 2.97, so
			// a kick scores without hitting one.
			t.transform.position = new Vector3(-2.5f, 1.2f, -0.6f);
		}
	}

	// Puts a still small target (rings 0.105, 0.245, 0.525, or largest first) 0.18 from the kick's path,
	// kicks through it, and makes it trigger a second time as soon as it bursts.
	static string KickThroughTarget(bool largestFirst)
	{
		Target target = System.Array.Find(Object.FindObjectsOfType<Target>(), t => t.name == "Target Small(Clone)");
		Aside();
		// Same height and depth as Kick's crossing, a little to its right.
		target.transform.position = new Vector3(3.12f, 1.58f, -0.6f);
		if(largestFirst) {
			// Reversing the rings checks that the score goes to the smallest ring holding the hit,
			// not the first one listed; both orders give 400.
			System.Array.Reverse(target.m_bonus);
		}
		Play.Run(Kick);
		// Steps up to 120 frames until the target bursts and turns its collider off.
		for(int i = 0; i < 120 && target.collider.enabled; i++) {
			Host.Frame();
		}
		Assert.False(target.collider.enabled);
		Assert.True(target.audio.isPlaying);
		// A second trigger from the ball after the burst; the score expected by the callers shows
		// it is not counted again.
		target.SendMessage("OnTriggerEnter", Object.FindObjectOfType<DraggingPhysics>().collider);
		return Play.Run("wait 1");
	}

	static void SetScreen(int width, int height)
	{
		Host.SetScreen(width, height);
		// Clears the cached instance so the next GetInstance reads the new screen size.
		typeof(Surface).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	static void AssertApartInTheirArea(Target[] targets)
	{
		Bounds area = Object.FindObjectOfType<TargetSpawner>().m_area.bounds;
		Assert.InRange(targets.Length, 1, 3);
		foreach(Target t in targets) {
			Bounds b = t.collider.bounds;
			// Only x and y are checked against the area; depth is left free.
			Assert.True(b.min.x >= area.min.x && b.max.x <= area.max.x && b.min.y >= area.min.y && b.max.y <= area.max.y);
			Assert.All(targets, other => Assert.True(other == t || !b.Intersects(other.collider.bounds)));
		}
	}

	[Fact]
	public void TargetsSpawnApartInTheirAreaAndMovingOnesBounceInsideTheirBounds()
	{
		Play.Mode("Targets");
		Target[] targets = Object.FindObjectsOfType<Target>();
		AssertApartInTheirArea(targets);
		Vector3[] last = System.Array.ConvertAll(targets, t => t.transform.position), step = new Vector3[targets.Length];
		int moves = 0, turns = 0;
		for(int i = 0; i < 100; i++) {
			Host.Run(0.1f);
			for(int j = 0; j < targets.Length; j++) {
				Target t = targets[j];
				Vector3 d = t.transform.position - last[j];
				// moves counts target steps with any movement and turns counts a sign change of
				// the x or y step, a bounce; the first step compares against zero and never counts
				// as a turn.
				moves += d == Vector3.zero ? 0 : 1;
				turns += d.x * step[j].x < 0 || d.y * step[j].y < 0 ? 1 : 0;
				Bounds b = t.collider.bounds;
				Assert.True(b.min.x > t.m_movementBoundsMin.x - 0.05f && b.max.x < t.m_movementBoundsMax.x + 0.05f);
				Assert.True(b.min.y > t.m_movementBoundsMin.y - 0.05f && b.max.y < t.m_movementBoundsMax.y + 0.05f);
				last[j] = t.transform.position;
				step[j] = d;
			}
		}
		// Some steps move, and at least one target step does not.
		Assert.True(moves > 0 && moves < 100 * targets.Length);
		Assert.True(turns > 0);
		for(int i = 0; i < 20; i++) {
			// Twenty further spawns, with null entries dropped, each give 1 to 3 targets that lie
			// apart inside the area.
			AssertApartInTheirArea(System.Array.FindAll(Object.FindObjectOfType<TargetSpawner>().Spawn(), t => t != null));
		}
	}

	[Fact]
	public void ATargetHitScoresTheSmallestRingHoldingItOncePerKickAndANewKickClearsTheHits()
	{
		Play.Mode("Targets");
		Target[] first = Object.FindObjectsOfType<Target>();
		string screen = KickThroughTarget(true);
		Assert.Contains("Score: 400", screen);
		Assert.Contains("Targets: 1", screen);
		Assert.Contains("Great: GREAT!", screen);
		Assert.DoesNotContain("GOAL!", screen);
		// Two seconds on, the hit count is back to 0, the hit targets are destroyed, which Unity's
		// == reports as null, and new ones exist.
		screen = Play.Run("wait 2");
		Assert.Contains("Targets: 0", screen);
		Assert.All(first, t => Assert.True(t == null));
		Assert.NotEmpty(Object.FindObjectsOfType<Target>());
	}

	[Fact]
	public void ATargetHitInTimeAttackAddsItsRingsScoreAndTimeOnce()
	{
		Play.Mode("Time Attack");
		int before = Clock(Play.Run("wait 3"));
		string screen = KickThroughTarget(false);
		Assert.Contains("Score: 400", screen);
		// The clock was read at 3 s; the hit adds enough that, with the seconds ticking during
		// flight and wait, it stands 17 to 19 s higher.
		Assert.InRange(Clock(screen) - before, 17, 19);
	}

	[Fact]
	public void PauseOpensOneMenuThatStopsTimeAndSoundUntilResumeOrEscape()
	{
		Play.Mode("Time Attack");
		string screen = Play.Run("wait 4", "tap Pause", "tap Pause");
		Assert.Matches(@"Time: 00:5\d\nScore: 0\nHigh Score: 0\nTargets: 0\n", screen);
		Assert.Single(Object.FindObjectsOfType<MenuPause>());
		Assert.True(Time.timeScale == 0 && AudioListener.pause);
		// Five seconds in pause leave the clock unchanged.
		Assert.Equal(Clock(screen), Clock(Play.Run("wait 5")));
		Play.Run("tap Resume");
		Assert.Empty(Object.FindObjectsOfType<MenuPause>());
		Assert.True(Time.timeScale == 1 && !AudioListener.pause);
		Assert.True(Clock(Play.Run("wait 2")) < Clock(screen));
		// The back key opens the pause menu, and a second back closes it.
		Play.Run("back");
		Assert.Single(Object.FindObjectsOfType<MenuPause>());
		Assert.True(Time.timeScale == 0 && AudioListener.pause);
		Play.Run("back");
		Assert.Empty(Object.FindObjectsOfType<MenuPause>());
		Assert.True(Time.timeScale == 1 && !AudioListener.pause);
	}

	[Fact]
	public void PauseMenuTogglesSoundRatesRestartsTheLevelAndOpensTheMainMenu()
	{
		Play.Mode("Targets");
		Aside();
		// With the targets aside the kick scores 100 and sets the high score that Restart keeps.
		Play.Run(Kick, "wait 1", "tap Pause", "tap Sound On");
		Assert.Equal(0f, AudioListener.volume);
		Play.Run("tap Sound Off", "tap Rate");
		Assert.Equal(1f, AudioListener.volume);
		Assert.Contains("https://play.google.com/store/apps/details?id=com.example.penalty", Play.Printed);
		string screen = Play.Run("tap Restart");
		Assert.StartsWith("[Targets]", screen);
		Assert.Contains("Score: 0", screen);
		Assert.Contains("High Score: 100", screen);
		Assert.EndsWith("buttons: Pause", screen);
		Assert.True(Time.timeScale == 1 && !AudioListener.pause);
		Assert.StartsWith("[Menu Main]", Play.Run("tap Pause", "tap Main Menu"));
		Assert.True(Time.timeScale == 1 && !AudioListener.pause);
	}

	[Fact]
	public void PrivacyAndRevokeShowOnlyWhileConsentIsAcceptedAndRevokeAsksFirst()
	{
		Play.Mode("Targets");
		Play.Run("tap Pause", "tap Privacy");
		Assert.Contains("https://privacy.example/privacy-policy/", Play.Printed);
		Assert.Contains("Revoke Question", Play.Run("tap Revoke"));
		Assert.DoesNotContain("Revoke Question", Play.Run("tap No"));
		Assert.True(AlbeTix.IxviRo.IxviRo.GetInstance().isConsentAccepted());
		Play.Run("tap Revoke", "tap Yes");
		Assert.False(AlbeTix.IxviRo.IxviRo.GetInstance().isConsentAccepted());
		// Once consent is revoked, a newly opened pause menu shows neither Privacy nor Revoke.
		string screen = Play.Run("tap Resume", "tap Pause");
		Assert.Contains("Resume", screen);
		Assert.DoesNotContain("Privacy", screen);
		Assert.DoesNotContain("Revoke", screen);
	}

	[Fact]
	public void ContinueHidesTheBallAndPauseAndTheRewardedAdGivesThirtySeconds()
	{
		Play.Mode("Time Attack");
		Assert.EndsWith("buttons: Continue, Skip", Play.Run("wait 64"));
		// The ball is hidden, so FindObjectOfType misses it, while Game still holds it with drag
		// off.
		Assert.Null(Object.FindObjectOfType<DraggingPhysics>());
		Assert.False(Object.FindObjectOfType<Game>().ball.DragEnabled);
		string screen = Play.Run("tap Continue");
		Assert.InRange(Clock(screen), 29, 30);
		Assert.EndsWith("buttons: Pause", screen);
		Aside();
		screen = Play.Run(Kick, "wait 1");
		Assert.Contains("Score: 100", screen);
		// A goal a second later takes the clock from about 30 to 33.
		Assert.Equal(33, Clock(screen));
	}

	[Fact]
	public void ContinueInWallGivesTenBallsAndSkipOrEscapeEndTheGame()
	{
		Play.Mode("Wall");
		for(int i = 0; i < 5; i++) {
			Play.Run(Wide, "wait 3");
		}
		Assert.EndsWith("buttons: Continue, Skip", Play.Run());
		Assert.Contains("Balls: 10", Play.Run("tap Continue"));
		for(int i = 0; i < 10; i++) {
			Play.Run(Wide, "wait 3");
		}
		Assert.Contains("Results Score: 0", Play.Run("tap Skip"));
		Play.Mode("Time Attack");
		// In Time Attack the back key at the continue offer goes straight to the results.
		Assert.Contains("Results Score: 0", Play.Run("wait 64", "back"));
	}

	[Fact]
	public void ResultsShowScoreAndCoinsAndRestartSavesTheStoreFirst()
	{
		Play.Mode("Time Attack");
		// Ten coins are given before play; the 100-point game's one coin makes 11.
		Store.GetInstance().Give(Store.GetInstance().FindCurrency("coin"), 10);
		string screen = Play.Run("wait 3", Kick, "wait 70", "tap Skip");
		Assert.Contains("Results Score: 100\nResults High Score: 100\nResults Coins: +1\n", screen);
		Assert.EndsWith("buttons: Results Restart, Results Menu, Results Leaderboard", screen);
		Play.Run("tap Results Leaderboard");
		Assert.Contains("IxviRo: GPGShowLeaderboards", Play.Printed);
		string store = Path.Combine(Application.persistentDataPath, "store.xml");
		// Deleting the store file first shows that Restart writes it, with the stock of 11.
		File.Delete(store);
		Assert.Contains("High Score: 100", Play.Run("tap Results Restart"));
		Assert.Contains("ID=\"coin\" Stock=\"11\"", File.ReadAllText(store));
	}

	[Fact]
	public void ResultsEscapeOpensModesAndMenuSavesTheStoreFirst()
	{
		Play.Mode("Time Attack");
		Assert.StartsWith("[Menu Modes]", Play.Run("wait 64", "tap Skip", "back"));
		Play.Run("tap Time Attack", "tap Play", "wait 64", "tap Skip");
		string store = Path.Combine(Application.persistentDataPath, "store.xml");
		File.Delete(store);
		Assert.StartsWith("[Menu Main]", Play.Run("tap Results Menu"));
		Assert.True(File.Exists(store));
	}

	[Fact]
	public void TheTeamsDressTheKickTheFlagAndTheCrowd()
	{
		Play.Mode("Wall");
		Store store = Store.GetInstance();
		store.Oponent = store.FindTeam(TeamIds.Brazil);
		PowerupTicket power = store.FindPowerup(PowerupIds.Power);
		store.Give(power, 1);
		store.Equip(power);
		// Restart applies the new opponent and powerup to the level.
		Play.Run("tap Pause", "tap Restart", "wait 5");
		DraggingPhysics ball = Object.FindObjectOfType<DraggingPhysics>();
		// Ball, flag and crowd show Argentina, while the five players are Brazil, the opponent;
		// with Power equipped, Fire hangs from the ball.
		Assert.Equal("Ball Argentina(Clone)", ball.name);
		Assert.NotNull(ball.transform.FindChild("Fire(Clone)"));
		Assert.NotNull(Named("Flag Argentina(Clone)"));
		Assert.StartsWith("Crowd Argentina", Object.FindObjectOfType<Ambient>().audio.clip.name);
		Player[] players = Object.FindObjectsOfType<Player>();
		Assert.Equal(5, players.Length);
		Assert.All(players, p => Assert.Contains("Brazil", p.name));
		// The players face toward smaller z, toward the kicker.
		Assert.All(players, p => Assert.True(p.transform.forward.z < -0.99f));
		Assert.All(players, p => Assert.InRange(p.transform.childCount, 1, 2));
		Assert.Contains(players, p => p.transform.childCount == 2);
		Assert.Contains(players, p => p.transform.childCount == 1);
	}

	[Fact]
	public void GoalPostAndNearMissPlayTheirSoundsAndLeaveMarkers()
	{
		Play.Mode("Targets");
		Assert.Equal(0, Object.FindObjectOfType<DraggingPhysics>().transform.childCount);
		Play.Run(Kick, "wait 1");
		// A goal plays the goal and net sounds and leaves a success marker.
		Assert.True(Object.FindObjectOfType<Goal>().audio.isPlaying);
		Assert.True(Named("Net Back").audio.isPlaying);
		Assert.NotNull(Named("Marker Success(Clone)"));
		// The next kick, ending at x 680, hits the right post and clears the marker.
		Play.Run("wait 2.5", "swipe 480 100 680 460", "wait 1");
		Assert.Null(Named("Marker Success(Clone)"));
		Assert.True(Named("Post Right").audio.isPlaying);
		// Ending at x 720 is a near miss: text and sound at once, the marker 0.8 s later, and the
		// text gone a second after that.
		string screen = Play.Run("wait 3", "swipe 480 100 720 460", "wait 1");
		Assert.Contains("Near Miss: SO CLOSE!", screen);
		Assert.True(Named("Near Miss Right").audio.isPlaying);
		Play.Run("wait 0.8");
		Assert.NotNull(Named("Marker Miss(Clone)"));
		Assert.DoesNotContain("SO CLOSE!", Play.Run("wait 1"));
	}

	[Fact]
	public void TheCameraLetterboxesAndFitsTheScreen()
	{
		try {
			SetScreen(800, 600);
			Play.Mode("Wall");
			Rect rect = Camera.main.rect;
			// Both cases match a 16:9 view: 800 wide fills 450 of 600 rows, 0.75 tall and centred
			// at 0.125; 1280 by 600 fills 1067 of 1280 columns, 0.8333 wide at 0.0833.
			Assert.Equal(new float[] { 0, 0.125f, 1, 0.75f, 67.5f }, new float[] { rect.x, rect.y, rect.width, rect.height, Camera.main.fieldOfView });
			SetScreen(1280, 600);
			Play.Mode("Wall");
			rect = Camera.main.rect;
			Assert.Equal(0.0833f, rect.x, 3);
			Assert.Equal(0.8333f, rect.width, 3);
			Assert.Equal(1f, rect.height);
			Assert.Equal(60f, Camera.main.fieldOfView);
		} finally {
			// Restores the default size, and clears Surface's cache, even when an assertion fails.
			SetScreen(960, 640);
		}
	}

	[Fact]
	public void SurfaceScalesTheGuiToTheScreen()
	{
		try {
			SetScreen(1440, 1280);
			// Scale is relative to 960 by 640: 1440/960 = 1.5 and 1280/640 = 2; m11 is the y
			// scale.
			Assert.Equal(new Vector3(1.5f, 2f, 1f), Surface.GetInstance().Scale);
			Assert.Equal(2f, Surface.GetInstance().Matrix.m11);
		} finally {
			SetScreen(960, 640);
		}
	}

	[Fact]
	public void MoveSampleEasesToXTwoAndPingPongs()
	{
		Play.Start();
		Play.Run("wait 6");
		GameObject mover = new GameObject("Sample");
		mover.transform.position = new Vector3(-2, 1, 0);
		mover.AddComponent<MoveSample>();
		Host.Run(0.6f);
		// Starting at x -2, after 0.6 s it is near 1.5, at 1.1 s exactly 2, and a second later
		// back near -2.
		Assert.Equal(1.5f, mover.transform.position.x, 1);
		Host.Run(0.5f);
		Assert.Equal(new Vector3(2, 1, 0), mover.transform.position);
		Host.Run(1f);
		Assert.Equal(-2f, mover.transform.position.x, 1);
	}

	class Contacts : MonoBehaviour
	{
		public List<string> seen = new List<string>();
		void OnUnscaledCollisionEnter(UnscaledCollision c) { Add("Enter"); }
		void OnUnscaledCollisionStay(UnscaledCollision c) { Add("Stay"); }
		void OnUnscaledCollisionExit(UnscaledCollision c) { Add("Exit"); }
		/// <summary>
		/// Collapses repeats, so a run of Stay calls records one Stay.
		/// </summary>
		void Add(string what) { if(seen.Count == 0 || seen[seen.Count - 1] != what) seen.Add(what); }
	}

	static UnscaledPhysicsObject Sphere(float x)
	{
		GameObject o = new GameObject("Sphere");
		o.transform.position = new Vector3(x, 0, 0);
		o.AddComponent<SphereCollider>().radius = 0.5f;
		o.AddComponent<Contacts>();
		return o.AddComponent<UnscaledPhysicsObject>();
	}

	[Fact]
	public void UnscaledSpheresReportEnterStayExitWhilePausedAndAKinematicOneNothing()
	{
		Play.Start();
		Play.Run("wait 6");
		new GameObject("Unscaled Physics").AddComponent<UnscaledPhysicsController>();
		UnscaledPhysicsObject mover = Sphere(-3), still = Sphere(0), kinematic = Sphere(-1.5f);
		// Time is frozen, yet the unscaled objects move and report contacts all the same.
		Time.timeScale = 0;
		Host.Frame();
		kinematic.SetCollisionDisabled(true);
		mover.velocity = new Vector3(1, 0, 0);
		// At 1 m/s for 2.5 s the mover goes from -3 to -0.5, meeting still once their centres are
		// 1 apart at x -1, then it turns back.
		Host.Run(2.5f);
		float reached = mover.transform.position.x;
		mover.velocity = new Vector3(-1, 0, 0);
		Host.Run(2.5f);
		Time.timeScale = 1;
		Assert.Equal(-0.5f, reached, 1);
		// A single Enter, Stay, Exit run on the mover also shows that the disabled sphere at -1.5,
		// which it passes through, added no contacts.
		Assert.Equal(new[] { "Enter", "Stay", "Exit" }, mover.GetComponent<Contacts>().seen);
		Assert.Equal(new[] { "Enter", "Stay", "Exit" }, still.GetComponent<Contacts>().seen);
		Assert.Empty(kinematic.GetComponent<Contacts>().seen);
	}

	[Fact]
	public void AnUnscaledCircleOverlappingABoxFromAboveBelowOrTheRightMeetsTheFaceItOverlaps()
	{
		Play.Start();
		GameObject box = new GameObject("Box");
		box.AddComponent<BoxCollider2D>();
		UnscaledPhysicsObject boxObject = box.AddComponent<UnscaledPhysicsObject>();
		GameObject circle = new GameObject("Circle");
		circle.AddComponent<CircleCollider2D>();
		UnscaledPhysicsObject ball = circle.AddComponent<UnscaledPhysicsObject>();
		ball.Is3D = false;
		// From below and from the right, a ray that starts inside the box must not stop the search.
		Vector3[] centres = { new Vector3(0.2f, 0.8f, 0), new Vector3(0.2f, -0.8f, 0), new Vector3(0.8f, 0.2f, 0) };
		Vector3[] points = { new Vector3(0.2f, 0.5f, 0), new Vector3(0.2f, -0.5f, 0), new Vector3(0.5f, 0.2f, 0) };
		Vector3[] normals = { Vector3.up, Vector3.down, Vector3.right };
		for (int i = 0; i < centres.Length; i++)
		{
			circle.transform.position = centres[i];
			UnscaledCollision contact = ball.CheckCollision(new List<UnscaledPhysicsObject> { boxObject })[0];
			// Each circle centre sits 0.3 from a face of the box, whose faces lie at ±0.5, so the
			// contact lands on that face at the circle's other coordinate.
			Assert.True((contact.point - points[i]).magnitude < 0.001f, "point " + i + ": " + contact.point);
			Assert.Equal(normals[i], contact.normal);
		}
	}
}
