/*
 * Drives the main menu through the host's typed commands and checks what the last frame drew, what
 * was logged, and which prefs and globals changed. Each test opens with Play.Run and continues
 * with Play.Then. A wait of s seconds runs Math.Round(s / 0.02) frames, while tap and key each run
 * one frame. Tap points are screen points on the fixed 800 by 1280 screen, tested against each
 * button's rect mapped through GUI.matrix.
 */
using UnityEngine;
using Xunit;

public class MenuTests {
	/// <summary>
	/// Assert.All passes each name as the message, so a failure says which item is missing.
	/// </summary>
	static readonly string[] playScreen = { "bg", "rg", "tryme", "play", "music_on", "sound_on", "help" };

	[Fact]
	public void Launch_shows_the_splash_for_three_seconds_then_the_play_screen_with_music() {
		// 2.9 s is 145 frames, still short of three seconds; the 0.2 s that follows adds 10 frames
		// and reaches 3.1 s.
		Play.Run("wait 2.9");
		Assert.True(Play.Shows("splash"));
		Assert.True(Play.Logged("ads: ShowBanner"));
		Assert.False(Play.Logged("sound: bg_music"));
		Play.Then("wait 0.2");
		Assert.All(playScreen, n => Assert.True(Play.Shows(n), n));
		Assert.False(Play.Shows("splash"));
		Assert.True(Play.Logged("sound: bg_music"));
	}

	[Fact]
	public void Launch_stays_silent_when_the_music_pref_is_off() {
		Play.Run();
		// The pref is set before the three seconds pass. The test expects the play screen to
		// honour it, with 1 meaning muted, as the toggle test also shows.
		PlayerPrefs.SetInt("music", 1);
		Play.Then("wait 3.1");
		Assert.True(Play.Shows("music_off"));
		Assert.False(Play.Logged("sound: bg_music"));
	}

	[Fact]
	public void Music_toggle_stops_and_starts_the_music() {
		Play.Run("wait 3.1", "tap 207 963", "wait 0.02");
		Assert.Equal(1, PlayerPrefs.GetInt("music"));
		Assert.True(Play.Logged("sound stopped"));
		Assert.True(Play.Shows("music_off"));
		Play.Then("tap 207 963", "wait 0.02");
		Assert.Equal(0, PlayerPrefs.GetInt("music"));
		// Two bg_music sounds are expected: one from launch and one from turning the music back
		// on.
		Assert.Equal(2, Play.Count("sound: bg_music"));
		Assert.True(Play.Shows("music_on"));
	}

	[Fact]
	public void Sound_toggle_silences_the_clicks_and_turns_them_back_on() {
		Play.Run("wait 3.1", "tap 400 963", "wait 0.02");
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
		Assert.True(Play.Shows("sound_off"));
		Assert.Equal(1, Play.Count("sound: click_sound"));
		Play.Then("tap 593 963", "key Escape", "tap 400 963", "wait 0.02");
		// The count stays at 1, so the help tap, Escape and the tap that turns sound back on must
		// add no click.
		Assert.Equal(1, Play.Count("sound: click_sound"));
		Assert.Equal(0, PlayerPrefs.GetInt("sound"));
		Assert.True(Play.Shows("sound_on"));
	}

	[Fact]
	public void Help_opens_and_closes_by_back_or_escape() {
		Play.Run("wait 3.1", "tap 593 963", "wait 0.02");
		Assert.All(new[] { "bg", "help_bg", "help_text", "back" }, n => Assert.True(Play.Shows(n), n));
		Assert.False(Play.Shows("play"));
		Play.Then("tap 400 1203", "wait 0.02");
		Assert.True(Play.Shows("play"));
		Play.Then("tap 593 963", "key Escape", "wait 0.02");
		Assert.True(Play.Shows("play"));
	}

	[Fact]
	public void Tryme_opens_the_store_from_the_play_mode_and_course_screens() {
		// Each tap runs its own frame, so no waits are needed. Tryme is tapped on three screens,
		// so three store openings are expected.
		Play.Run("wait 3.1", "tap 128 1152", "tap 400 640", "tap 128 1152", "tap 400 790", "tap 128 1152");
		Assert.Equal(3, Engine.log.FindAll(l => l.StartsWith("open url: https://store.example/")).Count);
	}

	[Fact]
	public void Practice_sets_mode_one_and_loads_the_course() {
		Play.Run("wait 3.1", "tap 400 640", "wait 0.02");
		Assert.True(Play.Shows("btn_practice"));
		Assert.Equal(1, PlayerPrefs.GetInt("HeyZapInterstitial"));
		// No wait is needed, because Engine.Frame runs a requested load at the end of the tap's
		// own frame.
		Play.Then("tap 400 606");
		Assert.Equal(1, Global.mode);
		Assert.Equal("green_meadows", Application.loadedLevelName);
	}

	[Fact]
	public void Time_attack_shows_the_courses_of_which_only_the_golf_ground_loads() {
		Play.Run("wait 3.1", "tap 400 640", "tap 400 790", "wait 0.02");
		Assert.Equal(0, Global.mode);
		Assert.True(Play.Shows("btn_golfground"));
		// Each locked course must open the unlock panel, and its back button must return to the
		// course list before the next course is tried.
		foreach (string locked in new[] { "tap 595 625", "tap 205 885", "tap 595 885" }) {
			Play.Then(locked, "wait 0.02");
			Assert.All(new[] { "dark", "unlock_bg", "back" }, n => Assert.True(Play.Shows(n), n));
			Assert.False(Play.Shows("btn_golfground"));
			Play.Then("tap 400 1133", "wait 0.02");
			Assert.True(Play.Shows("btn_golfground"));
		}
		Play.Then("tap 205 625");
		Assert.Equal("green_meadows", Application.loadedLevelName);
	}

	[Fact]
	public void Escape_steps_back_from_the_locked_panel_to_the_play_screen() {
		Play.Run("wait 3.1", "tap 400 640", "tap 400 790", "tap 595 625", "key Escape", "wait 0.02");
		Assert.True(Play.Shows("btn_golfground"));
		Play.Then("key Escape", "wait 0.02");
		Assert.True(Play.Shows("btn_practice"));
		Play.Then("key Escape", "wait 0.02");
		Assert.True(Play.Shows("play"));
		Play.Then("tap 400 640", "tap 400 790", "tap 400 1133", "wait 0.02");
		Assert.True(Play.Shows("btn_practice"));
	}

	[Fact]
	public void Escape_on_the_play_screen_asks_before_quitting() {
		Play.Run("wait 3.1", "key Escape", "wait 0.02");
		Assert.All(new[] { "bg", "dark", "quit_bg", "yes", "no" }, n => Assert.True(Play.Shows(n), n));
		Play.Then("tap 509 712", "wait 0.02");
		Assert.True(Play.Shows("play"));
		Assert.False(Engine.quit);
		// Application.Quit sets Engine.quit at once, so the tap's single frame is enough.
		Play.Then("key Escape", "tap 291 712");
		Assert.True(Engine.quit);
	}
}
