/*
 * Each test starts a fresh run through Play.Run with the Practice or TimeAttack opening, then
 * feeds further commands with Play.Then and checks what the run left behind. That includes the
 * engine's draw list and log, labels found by their fixed HUD heights, statics such as
 * Global.score, gm_Controller.rem_time and SmoothFollow, and the ball's rigidbody. Every Then
 * continues from the state the previous commands produced, so the order and length of the waits
 * decide what is being observed.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests {
	/// <summary>
	/// Fixed world point that the distance label and the shot direction are measured against.
	/// </summary>
	static readonly Vector3 holePoint = new Vector3(998.9567f, 4.637825f, 1001.135f);

	/// <summary>
	/// Looked up on every access, so after a new tee is set up it yields the new ball rather than
	/// the destroyed one.
	/// </summary>
	static GameObject ball { get { return Host.Ball(); } }
	static Transform camera { get { return Camera.main.transform; } }
	static Transform Find(string name) { return Engine.objects.Find(o => o.name == name).transform; }
	/// <summary>
	/// Projects a world vector onto the camera's right axis: positive is to the camera's right,
	/// negative to its left.
	/// </summary>
	static float Right(Vector3 v) { return Vector3.Dot(v, camera.TransformDirection(Vector3.right)); }

	[Fact]
	public void Round_starts_at_a_random_tee_with_the_ball_and_the_hud() {
		Play.Run(Play.TimeAttack);
		// The tee is identified by the rig's yaw rounded to one decimal, which must be one of the
		// six listed values.
		Assert.Contains(Math.Round(Find("samaan").eulerAngles.y, 1), new[] { 347.5, 50, 111, 192, 236, 277 });
		Assert.Equal("golf ball-03(Clone)", ball.name);
		Assert.Equal(Mathf.FloorToInt(Vector3.Distance(ball.transform.position, holePoint)) + " y", Play.Label(635));
		Assert.All(new[] { "pause", "hit_btn", "pb_bg", "distance_bg", "Time", "SCORE", "Best" }, n => Assert.True(Play.Shows(n), n));
		// Exactly one wind arrow is drawn, never both or neither.
		Assert.True(Play.Shows("left") ^ Play.Shows("rite"));
		Assert.Equal("0", Play.Label(75));
		Assert.True(Play.Logged("sound: normal_bg"));
		Assert.False(AdsManager.SharedObject().bannerShown);
	}

	[Fact]
	public void Swipes_turn_the_rig_about_the_ball_within_the_yaw_band_and_not_during_a_shot() {
		Play.Run(Play.Practice);
		// This distance must survive the swipe, which shows the rig turns about the ball rather
		// than sliding.
		float reach = Vector3.Distance(Find("banda").position, ball.transform.position);
		Play.Then("swipe 400 1");
		Assert.InRange(camera.localEulerAngles.y, 226, 228.5f);
		Assert.Equal(reach, Vector3.Distance(Find("banda").position, ball.transform.position), 0.01);
		Play.Then("swipe -400 1");
		Assert.InRange(camera.localEulerAngles.y, 193.5f, 196);
		// Once a shot is under way, a swipe must leave the rig where it was.
		Play.Then(Play.Shot);
		Vector3 banda = Find("banda").position;
		Play.Then("swipe 400 0.5");
		Assert.Equal(0, Vector3.Distance(banda, Find("banda").position), 0.01);
	}

	[Fact]
	public void Holding_the_hit_button_sets_the_power_and_release_shoots_toward_the_hole() {
		Play.Run(Play.Practice);
		Vector3 toHole = holePoint - ball.transform.position;
		// The meter climbs to 5 in a second and falls back: 1.5 s held is about 2.5.
		Play.Then("hold 675 1155 1.5");
		// The power is the log line written just before the swing sound; if that sound was never
		// logged, the index becomes -2 and the lookup throws.
		float power = float.Parse(Engine.log[Engine.log.IndexOf("sound: danda_sound") - 1], CultureInfo.InvariantCulture);
		Assert.InRange(power, 2.4f, 2.7f);
		Assert.True(Play.Logged("vibrate"));
		// At 0.1 s after release the ball is still at rest, and by 0.22 s it has been hit, so the
		// hit comes after a short delay.
		Play.Then("wait 0.1");
		Assert.Equal(0, ball.rigidbody.velocity.magnitude);
		Play.Then("wait 0.12");
		Vector3 v = ball.rigidbody.velocity;
		Assert.True(Play.Logged("sound: hit_sound"));
		// The launch scales with power: for example, power 2.5 gives 20 upward and 60
		// horizontally.
		Assert.Equal(8 * power, v.y, 0.01);
		Assert.Equal(24 * power, new Vector3(v.x, 0, v.z).magnitude, 0.1);
		// A dot product above 0.999 keeps the flat direction within about 2.6 degrees of the line
		// to the hole.
		Assert.True(Vector3.Dot(new Vector3(v.x, 0, v.z).normalized, new Vector3(toHole.x, 0, toHole.z).normalized) > 0.999f);
		Assert.Equal("1", Play.Label(75));
		Play.Then("wait 0.5");
		// About 0.72 s after release the camera follows the ball, the stick is hidden and tilt is
		// still off; by 2.72 s tilt is on.
		Assert.Same(ball.transform, SmoothFollow.target);
		Assert.False(Find("danda").gameObject.activeInHierarchy);
		Assert.False(gm_Controller.tilt);
		Play.Then("wait 2");
		Assert.True(gm_Controller.tilt);
	}

	[Fact]
	public void Tilt_past_the_dead_zone_pushes_the_ball_along_the_camera_right() {
		Play.Run(Play.Practice);
		// A tilt of 0.1 lies inside the dead zone, so the velocity must not change over the next
		// second.
		Play.Then(Play.Shot, "wait 2.8", "tilt 0.1");
		Vector3 v = ball.rigidbody.velocity;
		Play.Then("wait 1");
		Assert.Equal(0, (ball.rigidbody.velocity - v).magnitude, 0.001);
		Play.Then("tilt -1", "wait 1");
		Assert.True(Right(ball.rigidbody.velocity - v) < -1);
	}

	[Fact]
	public void Wind_pushes_the_ball_only_within_half_the_tee_distance() {
		Play.Run(Play.Practice);
		// The wind label's magnitude is given a sign, negative when the left arrow shows, so it
		// can be compared with the push along the camera's right axis.
		float wind = float.Parse(Play.Label(620), CultureInfo.InvariantCulture) * (Play.Shows("left") ? -1 : 1);
		Play.Then(Play.Shot, "wait 1");
		Vector3 v = ball.rigidbody.velocity;
		// Between 1 and 2 s of flight the ball is still too far from the hole point for the wind
		// to act.
		Play.Then("wait 1");
		Assert.Equal(0, (ball.rigidbody.velocity - v).magnitude, 0.001);
		// From any tee, the ball is within half its distance of the hole point 9 to 11 s after this shot.
		Play.Then("wait 7.5");
		v = ball.rigidbody.velocity;
		Play.Then("wait 1");
		// Over one second the rightward velocity grows by the wind value, so the wind acts as a
		// rate per second.
		Assert.Equal(wind, Right(ball.rigidbody.velocity - v), 0.02);
	}

	[Fact]
	public void Zone_adds_its_bonus_then_its_value_at_rest_with_a_popup() {
		Play.Run(Play.TimeAttack);
		Play.Then(Play.Shot, "wait 0.3");
		float time = gm_Controller.rem_time;
		// Entering the 500 zone in flight adds a tenth of its value (50) and 5 s to the clock.
		Play.Then("enter 500");
		Assert.Equal(50, Global.score);
		Assert.Equal(time + 5 - 0.01f, gm_Controller.rem_time, 0.01);
		Assert.True(Play.Logged("sound: piano1"));
		Assert.Equal("fh_mat", ball.GetComponent<Ball>().mat.mainTexture.name);
		// At rest the zone's own value is added: 50 + 500 = 550. The popup is 128 wide and centred
		// at x = 400, so its left edge is 336.
		Play.Then("rest", "wait 0.98");
		Assert.Equal(550, Global.score);
		Assert.Equal("550", Play.Label(75));
		Draw popup = Engine.draws.Find(d => d.name == "p500");
		Assert.Equal(128, popup.rect.width, 0.5);
		Assert.Equal(400 - 64, popup.rect.x, 0.5);
	}

	/// <summary>
	/// The second row traces as: 2000 gives a bonus of 200, 3000 gives none, and at rest 3000 is
	/// scored, for 3200 in total.
	/// </summary>
	[Theory]
	[InlineData("enter 500,enter 1000", 50, 1050)]   // only the first zone earns the bonus; the last one entered scores
	[InlineData("enter 2000,enter 3000", 200, 3200)]
	[InlineData("hit Terrain,enter 3000", 0, 3000)]  // no bonus once the ball has touched the terrain
	[InlineData("hit Terrain,wait 3.1,enter 500", 50, 550)] // armed again once the camera has eased in
	[InlineData("enter 500,enter hole", 5050, 5050)] // the hole takes the ball: no zone score at rest
	public void Zone_rules(string contacts, int afterContacts, int atRest) {
		Play.Run(Play.TimeAttack);
		Play.Then(Play.Shot, "wait 0.3");
		Play.Then(contacts.Split(','));
		Assert.Equal(afterContacts, Global.score);
		Play.Then("rest");
		Assert.Equal(atRest, Global.score);
	}

	[Fact]
	public void Terrain_miss_shows_oops_and_eases_the_camera_in() {
		Play.Run(Play.TimeAttack);
		Play.Then(Play.Shot, "wait 1", "hit Terrain", "wait 1.5", "rest");
		Assert.True(Play.Shows("oops"));
		Assert.True(Play.Logged("sound: misoops"));
		Assert.Equal(0, Global.score);
		// Shortly after rest the camera distance is partway through easing, and 1.6 s later it has
		// settled at 20.
		Assert.InRange(SmoothFollow.distance, 20.1f, 29.9f);
		Play.Then("wait 1.6");
		Assert.Equal(20, SmoothFollow.distance);
		Assert.False(Ball.thapa);
	}

	[Fact]
	public void Hole_scores_5000_and_stops_the_ball_and_the_cameras() {
		Play.Run(Play.TimeAttack);
		Play.Then(Play.Shot, "wait 1", "enter hole", "wait 1");
		Assert.Equal(5000, Global.score);
		Assert.True(Play.Logged("sound: hole_sound"));
		Assert.True(Play.Shows("wonderful"));
		Assert.Null(SmoothFollow.target);
		Assert.Equal(0, ball.rigidbody.velocity.magnitude);
	}

	[Fact]
	public void Water_stops_the_ball_and_splashes_where_it_went_in() {
		Play.Run(Play.Practice);
		Play.Then(Play.Shot, "wait 1", "enter water");
		Assert.Equal(0, ball.rigidbody.velocity.magnitude);
		// The splash object is spawned within 0.1 of where the ball stopped.
		Assert.Equal(0, Vector3.Distance(ball.transform.position, Find("cheent(Clone)").position), 0.1);
	}

	[Fact]
	public void Two_seconds_after_a_landing_a_new_tee_and_ball_are_set_up() {
		Play.Run(Play.Practice);
		// The replacement comes between 1.9 and 2.1 s after rest.
		Play.Then(Play.Shot, "wait 1", "enter 2000", "rest", "wait 1.9");
		GameObject first = ball;
		Play.Then("wait 0.2");
		Assert.NotSame(first, ball);
		// Unity's bool conversion is false for a destroyed object, so the old ball must be gone.
		Assert.False(first);
		Assert.True(Find("danda").gameObject.activeInHierarchy);
		// The camera returns to a fixed local pose at yaw 211 before the next swipe.
		Assert.Equal(0, Vector3.Distance(new Vector3(2.960413f, -3.35012f, 6.129286f), camera.localPosition), 0.01);
		Assert.Equal(211, camera.localEulerAngles.y, 0.01);
		Assert.Equal("normal", ball.GetComponent<Ball>().mat.mainTexture.name);
		Assert.Equal(Mathf.FloorToInt(Vector3.Distance(ball.transform.position, holePoint)) + " y", Play.Label(635));
		Play.Then("swipe 400 0.2");
		Assert.True(camera.localEulerAngles.y > 215);
	}

	[Fact]
	public void Clock_runs_at_half_speed_to_game_over_which_saves_the_best() {
		Play.Run(Play.TimeAttack);
		// Twenty seconds take ten off the clock, because it runs at half speed.
		Assert.Equal("01 : 29", Play.Label(70));
		Play.Then("wait 20");
		Assert.Equal("01 : 19", Play.Label(70));
		// The clock started at 90 and gained 5 from the zone, so about 190 s at half speed is
		// needed, and this wait reaches game over.
		Play.Then(Play.Shot, "wait 1", "enter 500", "rest", "wait 190");
		Assert.All(new[] { "dark", "gameover", "mainmenu", "restart" }, n => Assert.True(Play.Shows(n), n));
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(550, PlayerPrefs.GetInt("gm_high"));
		// The banner has been shown twice by this point.
		Assert.Equal(2, Play.Count("ads: ShowBanner"));
		Play.Then("tap 508 702", "wait 0.02");
		Assert.Equal("0", Play.Label(75));
		Assert.Equal("550", Play.Label(215));
		// The restarted round is left to run out so that the game-over buttons appear again.
		Play.Then("wait 180", "tap 318 702", "wait 0.02");
		Assert.Equal("main_menu", Application.loadedLevelName);
		Assert.True(Play.Shows("play"));
	}

	[Fact]
	public void Pause_stops_time_until_resumed_and_offers_restart_and_main_menu() {
		Play.Run(Play.TimeAttack);
		Play.Then("tap 60 1220", "wait 1");
		Assert.All(new[] { "dark", "gamepaused", "mainmenu", "restart", "resume" }, n => Assert.True(Play.Shows(n), n));
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(2, Play.Count("ads: ShowBanner"));
		float time = gm_Controller.rem_time;
		Play.Then("wait 1");
		Assert.Equal(time, gm_Controller.rem_time);
		// Resuming brings back normal time, hides the banner, and lets the clock run again.
		Play.Then("tap 637 702", "wait 1");
		Assert.Equal(1, Time.timeScale);
		Assert.False(AdsManager.SharedObject().bannerShown);
		Assert.True(gm_Controller.rem_time < time);
		// Two Escapes pause and then resume, leaving the game running.
		Play.Then("key Escape", "wait 0.1", "key Escape", "wait 1");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Play.Shows("gamepaused"));
		Assert.False(AdsManager.SharedObject().bannerShown);
		Play.Then("key Escape", "wait 0.1", "tap 400 702");
		// Loads of either scene are counted together.
		Assert.Equal(3, Play.Count("load: green_meadows") + Play.Count("load: main_menu"));
		Play.Then("key Escape", "wait 0.1", "tap 158 702", "wait 0.02");
		Assert.Equal("main_menu", Application.loadedLevelName);
		Assert.True(Play.Shows("play"));
	}

	[Fact]
	public void Practice_counts_shots_and_runs_no_clock() {
		Play.Run(Play.Practice);
		Assert.Equal("SHOTS", Play.Label(10));
		Assert.False(Play.Shows("Time"));
		// Practice counts a terrain miss as a shot, so after two shots the label reads 2 and the
		// clock stays at 90.
		Play.Then(Play.Shot, "wait 1", "hit Terrain", "rest", "wait 2.1", Play.Shot, "wait 0.1");
		Assert.Equal("2", Play.Label(75));
		Assert.Equal(90, gm_Controller.rem_time);
	}
}
