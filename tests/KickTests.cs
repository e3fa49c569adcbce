/*
 * Plays kicks through the terminal and checks the ball's spot and speed, player reactions, camera,
 * score, balls, coins and equipped powerups. Each test boots afresh through Play.Mode or Enter,
 * then sends swipes written as start x, y and end x, y in screen pixels, or builds touches frame
 * by frame as BentCorner does. The helpers read live objects, so they only work once a level is
 * running.
 */
using Xunit;
using UnityEngine;
using Market;

public class KickTests
{
	/// <summary>
	/// Ends 160 px right of its start; it scores 100 in Wall and is frozen mid-flight in the
	/// tutorial.
	/// </summary>
	const string Corner = "swipe 480 100 640 460";
	const string Wide = "swipe 480 100 900 400";
	/// <summary>
	/// Straight up: it stops before z -10.9 in Wall and before z -0.5 in Shootout, and in the
	/// tutorial it releases the frozen ball.
	/// </summary>
	const string Middle = "swipe 480 100 480 460";

	static DraggingPhysics Ball
	{
		get { return Object.FindObjectOfType<Game>().ball; }
	}

	static Player Find(string name)
	{
		foreach(Player player in Object.FindObjectsOfType<Player>()) {
			if(player.name.StartsWith(name)) {
				return player;
			}
		}
		return null;
	}

	// 4 m behind the ball on the line from the goal, 1.6 m above it.
	static bool BehindTheBall()
	{
		Vector3 camera = Camera.main.transform.position;
		Vector3 ball = Ball.transform.position;
		// The offset (0, 1.6, -4) puts the camera on the side of smaller z, the goal lying toward
		// larger z; the height must match within 0.001.
		return Mathf.Abs(camera.y - ball.y - 1.6f) < 0.001f && (camera - ball - new Vector3(0, 1.6f, -4)).magnitude < 0.01f;
	}

	static int State(Player player)
	{
		return player.AnimatorController.GetCurrentAnimatorStateInfo(0).nameHash;
	}

	// Boots with the tutorial done and the power-ups given and equipped, then plays the mode from the menus.
	static string Enter(string mode, params PowerupIds[] equipped)
	{
		Play.Start();
		Play.Run("wait 6");
		// Set after the boot wait and before Play is tapped, so the mode menu leads to the mode
		// rather than to the tutorial, as the first test shows it does otherwise.
		Configuration.GetInstance().TutorialComplete = true;
		foreach(PowerupIds id in equipped) {
			PowerupTicket powerup = Store.GetInstance().FindPowerup(id);
			Store.GetInstance().Give(powerup, 1);
			Store.GetInstance().Equip(powerup);
		}
		return Play.Run("tap Play", "tap " + mode, "tap Play", "wait 0.2");
	}

	[Fact]
	public void TutorialFreezesTheKickUntilASwipeAndAfterAGoalOpensTheChosenMode()
	{
		Play.Start();
		Play.Run("wait 6", "tap Play", "tap Wall");
		Assert.Contains("Hint: Swipe up from the ball to kick it", Play.Run("tap Play"));
		Assert.Contains("Hint: Swipe again to let the ball fly on", Play.Run(Corner, "wait 0.5"));
		// Half a second after the corner kick the ball is held kinematic, and it stays put for a
		// further second.
		Vector3 frozen = Ball.transform.position;
		Assert.True(Ball.rigidbody.isKinematic);
		Play.Run("wait 1");
		Assert.Equal(frozen, Ball.transform.position);
		Assert.DoesNotContain("Hint:", Play.Run(Middle));
		Assert.Contains("Prompt: Well done! Your first goal.", Play.Run("wait 2"));
		// Still false at the goal prompt; it turns true only when Wall opens four seconds later.
		Assert.False(Configuration.GetInstance().TutorialComplete);
		Assert.StartsWith("[Wall]", Play.Run("wait 4"));
		Assert.True(Configuration.GetInstance().TutorialComplete);
	}

	[Fact]
	public void ASwipeKicksTheRestingBallThePlayersReactAndAGoalScoresOnce()
	{
		Play.Mode("Wall");
		Play.Run("wait 1");
		Vector3 spot = new Vector3(0, 0.11f, -20);
		Assert.True((Ball.transform.position - spot).magnitude < 0.01f);
		Assert.Equal(Vector3.zero, Ball.rigidbody.velocity);
		Assert.True(BehindTheBall());
		Assert.False(Find("Goal Keeper").BallDetection || Find("Player").BallDetection);

		Play.Run(Middle);
		Assert.True(Ball.rigidbody.velocity.z > 15);
		Assert.True(Find("Goal Keeper").BallDetection && Find("Player").BallDetection);
		Play.Run("wait 1");
		// A second after the straight kick the ball has stopped going forward before z -10.9, and
		// the camera, which began at z -24, has followed it past -23.
		Assert.True(Ball.transform.position.z < -10.9f && Ball.rigidbody.velocity.z == 0);
		Assert.True(Camera.main.transform.position.z > -23);

		// Three seconds after the kick the miss has taken a ball, 5 to 4, and the ball is back on
		// its spot, not marked as kicked.
		Assert.Contains("Balls: 4", Play.Run("wait 2"));
		Assert.True((Ball.transform.position - spot).magnitude < 0.01f && !Ball.Shooted);
		Assert.True(BehindTheBall());

		Assert.Contains("Score: 100", Play.Run(Corner, "wait 1"));
		Assert.Equal(Animator.StringToHash("Base Layer.Wall Up"), State(Find("Player")));
		Assert.NotEqual(0, State(Find("Goal Keeper")));
		// Another 1.5 s add no second goal and spend no ball: after a goal the count stays at 4.
		string screen = Play.Run("wait 1.5");
		Assert.Contains("Score: 100", screen);
		Assert.Contains("Balls: 4", screen);
	}

	[Fact]
	public void TheKeeperAndThePostsStopTheBallShortOfTheGoal()
	{
		Play.Mode("Shootout");
		Play.Run(Middle, "wait 1.5");
		Assert.True(Ball.transform.position.z < -0.5f);
		// A swipe ending at x 680 sends the ball past x 4 without crossing z 0.
		Play.Run("wait 1.5", "swipe 480 100 680 460", "wait 1.5");
		Assert.True(Ball.transform.position.x > 4 && Ball.transform.position.z < 0);
		string screen = Play.Run("wait 1.5");
		Assert.Contains("Balls: 3", screen);
		Assert.Contains("Score: 0", screen);
	}

	[Fact]
	public void ALowShotShortOfTheKeepersReachMakesHimDiveDownToThatSide()
	{
		Play.Mode("Shootout");
		// Swipes ending at y 260 stay low; one ending left of the start at x 440 draws the dive to
		// the keeper's right, one ending right at x 520 the dive to his left.
		Play.Run("wait 1", "swipe 480 100 440 260", "wait 1.5");
		Assert.Equal(Animator.StringToHash("Base Layer.Intercept Right Down"), State(Find("Goal Keeper")));
		Play.Run("wait 2", "swipe 480 100 520 260", "wait 1.5");
		Assert.Equal(Animator.StringToHash("Base Layer.Intercept Left Down"), State(Find("Goal Keeper")));
	}

	[Fact]
	public void WallModeCountsBallsAndScoresThenOffersAContinueAndPaysTwoCoinsPer100Points()
	{
		Assert.Contains("Balls: 5", Play.Mode("Wall"));
		string screen = Play.Run(Corner, "wait 3");
		Assert.Contains("Score: 100", screen);
		Assert.Contains("High Score: 100", screen);
		Assert.Contains("Balls: 5", screen);
		Assert.Contains("Balls: 4", Play.Run(Wide, "wait 3"));
		Assert.Equal(100, PlayerPrefs.GetInt("hs wall"));
		// Three more misses leave 1 ball; the fifth miss on the next line uses it up and brings
		// the continue offer.
		Play.Run(Wide, "wait 3", Wide, "wait 3", Wide, "wait 3");
		Assert.EndsWith("buttons: Continue, Skip", Play.Run(Wide, "wait 3"));
		screen = Play.Run("tap Skip");
		Assert.Contains("Results Score: 100", screen);
		Assert.Contains("Results Coins: +2", screen);
		Assert.Equal(2f, Store.GetInstance().FindCurrency("coin").Stock);
	}

	[Fact]
	public void AnEquippedPointsPowerupMultipliesWhatAGoalAdds()
	{
		Enter("Wall", PowerupIds.Points);
		Assert.Contains("Score: 200", Play.Run(Corner, "wait 3"));
	}

	[Fact]
	public void AnEquippedPowerPowerupMakesTheSameSwipeKickHarder()
	{
		// Each Enter reboots the game, so the two kicks start alike and differ only by the
		// equipped powerup.
		Enter("Wall");
		Play.Run(Corner);
		Vector3 plain = Ball.rigidbody.velocity;
		Enter("Wall", PowerupIds.Power);
		Play.Run(Corner);
		Vector3 powered = Ball.rigidbody.velocity;
		// Only the speed along the ground, x and z, is compared: the powered kick is 1.25 times
		// the plain one.
		Assert.Equal(1.25f, new Vector2(powered.x, powered.z).magnitude / new Vector2(plain.x, plain.z).magnitude, 3);
	}

	// The corner swipe with its middle pushed 40 px to the left, as a finger that bends.
	static void BentCorner()
	{
		Vector2 from = new Vector2(480, 100), bend = new Vector2(520, 280), to = new Vector2(640, 460);
		Press(from, TouchPhase.Began);
		for(int i = 1; i <= 12; i++) {
			float t = i / 12f;
			// A quadratic Bézier with bend as its control point: at t = 0.5 it passes (540, 280),
			// 20 px left of the straight line's midpoint (560, 280).
			Press(from * ((1 - t) * (1 - t)) + bend * (2 * (1 - t) * t) + to * (t * t), TouchPhase.Moved);
		}
		Press(to, TouchPhase.Ended);
	}

	static void Press(Vector2 position, TouchPhase phase)
	{
		Touch touch = new Touch();
		touch.position = position;
		touch.phase = phase;
		Host.Touches(touch);
		Host.Frame();
	}

	// How much the sideways speed changed over 0.3 s of flight.
	static float Curving(System.Action kick)
	{
		kick();
		// The kick's frames have already run, so this is the sideways speed at launch.
		float start = Ball.rigidbody.velocity.x;
		Host.Run(0.3f);
		return Ball.rigidbody.velocity.x - start;
	}

	[Fact]
	public void TheBendOfTheSwipeCurvesTheKickAndAnEquippedCurvePowerupCurvesItMore()
	{
		Enter("Wall");
		Assert.Equal(0f, Curving(() => Play.Run(Corner)));
		Enter("Wall");
		float bent = Curving(BentCorner);
		Assert.True(bent > 0.2f);
		Enter("Wall", PowerupIds.Curve);
		Assert.Equal(1.5f * bent, Curving(BentCorner), 3);
	}

	[Fact]
	public void ASwipeDoesNotKickWhileDragIsOffWhenTooShortOrOnAKickedBall()
	{
		Play.Mode("Time Attack");
		Assert.False(Ball.DragEnabled);
		// Drag is off at the start of Time Attack, so this swipe does nothing; by three seconds
		// drag is on, but a 20 px swipe is too short to kick.
		Play.Run(Corner);
		Assert.False(Ball.Shooted);
		Assert.Equal(Vector3.zero, Ball.rigidbody.velocity);
		Play.Run("wait 3", "swipe 480 100 480 120");
		Assert.True(Ball.DragEnabled);
		Assert.False(Ball.Shooted);
		Play.Run(Corner);
		Vector3 kick = Ball.rigidbody.velocity;
		// A swipe on the kicked ball leaves its x and z speed unchanged; y is not compared, as the
		// flight itself changes it.
		Play.Run(Wide);
		Assert.Equal(new Vector2(kick.x, kick.z), new Vector2(Ball.rigidbody.velocity.x, Ball.rigidbody.velocity.z));
	}

	[Fact]
	public void TimeAttackClockRunsAfterTheIntroGainsTimeFromGoalsAndTargetsAndTicksToTheEnd()
	{
		Assert.Contains("Time: 01:00", Play.Mode("Time Attack"));
		// The clock holds at 01:00 through the intro: still there at 2.7 s, at 00:59 by 3.2 s.
		Assert.Contains("Time: 01:00", Play.Run("wait 2.5"));
		Assert.Contains("Time: 00:59", Play.Run("wait 0.5"));
		// The goal brings the clock back up to 01:00 after 3.2 s more, so goals add time.
		string screen = Play.Run(Corner, "wait 3.2");
		Assert.Contains("Time: 01:00", screen);
		Assert.Contains("Score: 100", screen);
		// The swipe ending at x 578 hits a target: 250 points and the clock at 01:11.
		screen = Play.Run("swipe 480 100 578 460", "wait 1");
		Assert.Contains("Targets: 1", screen);
		Assert.Contains("Score: 350", screen);
		Assert.Contains("Time: 01:11", screen);
		AudioSource sound = Object.FindObjectOfType<HUD>().audio;
		Assert.False(sound.isPlaying);
		Assert.Contains("Time: 00:09", Play.Run("wait 62"));
		// The HUD stays silent until near the end; by 00:09 it plays the clock clip.
		Assert.True(sound.isPlaying && sound.clip == Object.FindObjectOfType<HUD>().m_clock);
		Assert.EndsWith("buttons: Continue, Skip", Play.Run("wait 10"));
		screen = Play.Run("tap Skip");
		Assert.Contains("Results Score: 350", screen);
		Assert.Contains("Results Coins: +3", screen);
		Assert.Equal(3f, Store.GetInstance().FindCurrency("coin").Stock);
		Assert.Equal(350, PlayerPrefs.GetInt("hs ta"));
	}
}
