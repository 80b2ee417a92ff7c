// Jobs 6 to 11 (trampoline, jump rope, dance, random stunt, ear hold, help) played through the example's scene, and the rules they rest on.
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts a new Game and drives it with scripted commands, checking the frame's GUI.drawn
/// lines, the screen report and the marked output lines.
/// </summary>
public class PlayTests
{
	/// <summary>Runs frames one at a time until done() holds (at most max), doing each() before every frame; returns every line drawn meanwhile.</summary>
	static HashSet<string> Play(Game game, int max, Func<bool> done = null, Action each = null)
	{
		HashSet<string> seen = new HashSet<string>();
		// done is checked before each frame, so no frame runs if it already holds; max bounds the
		// wait when it never does.
		for (int i = 0; i < max && (done == null || !done()); i++)
		{
			each?.Invoke();
			game.Run("frames 1");
			// GUI.drawn is merged after every frame, so labels drawn for only a few frames, like
			// the countdown, are still caught.
			seen.UnionWith(GUI.drawn);
		}
		return seen;
	}

	/// <summary>
	/// Looks only at what the last frame drew.
	/// </summary>
	static bool Drawn(string start) { return GUI.drawn.Any(l => l.StartsWith(start)); }

	static List<string> Clips(Mark mark, string prefix) { return mark.Lines.Where(l => l.StartsWith("anim eltator: " + prefix)).ToList(); }

	/// <summary>
	/// Last matching object in the scene list, or null when there is none.
	/// </summary>
	static GameObject Newest(string name) { return Engine.SceneObjects().LastOrDefault(g => g.name == name); }

	/// <summary>Tilts the phone toward the newest launched carrot, as a player steers.</summary>
	static void Steer(Game game)
	{
		GameObject carrot = Newest("ball_carrot(Clone)");
		float x = Game.Pet.transform.position.x;
		// With no carrot in the air the target is the pet's own x, which levels the phone.
		float to = carrot ? carrot.transform.position.x : x;
		// A 0.05 dead band keeps the phone level near the target; beyond it, 0.5 either way on the
		// second axis pushes the pet toward it.
		game.Run(Math.Abs(to - x) < 0.05f ? "tilt 0 0 0" : to > x ? "tilt 0 0.5 0" : "tilt 0 -0.5 0");
	}

	static Action_Trampoline Trampoline { get { return (Action_Trampoline)Game.Pet.GetAction(ActionType.Trampoline); } }

	[Fact]
	public void TrampolineBouncesSteersCountsACaughtCarrotAndEndsOnItsButton()
	{
		Game game = new Game();
		Mark mark = game.From();
		game.Run("tap 60 208", "frames 1");
		Assert.Equal(ActionType.Trampoline, Game.Action);
		Assert.Contains("button EltatorUI.btnTrampoline.tex_on_hd at 12,160 96x96", GUI.drawn);
		Assert.Single(GUI.drawn, l => l.StartsWith("button EltatorUI.btn"));
		Assert.Contains("label \"HighScore:0\" at 10,920 640x40", GUI.drawn);

		// The help counts down while the pet bounces; the tilt drives it to one wall, then the other.
		float low = 9, high = 0, left = -10.7f, right = -10.7f;
		Action track = () =>
		{
			Vector3 p = Game.Pet.transform.position;
			low = Math.Min(low, p.y); high = Math.Max(high, p.y); left = Math.Min(left, p.x); right = Math.Max(right, p.x);
		};
		game.Run("tilt 0 0.5 0");
		// 180 frames tilted one way, then the other until the carrot texture appears, which marks
		// the end of the help.
		HashSet<string> seen = Play(game, 180, null, track);
		game.Run("tilt 0 -0.5 0");
		seen.UnionWith(Play(game, 600, () => Drawn("texture EltatorUI.trampoline_carrot_hd"), track));
		foreach (string count in new[] { "5", "4", "3", "2", "1", "Ready !" }) Assert.Contains(seen, l => l.StartsWith("label \"" + count + "\" at 220,"));
		// Bounces keep the pet between about 2.7 and 3.7 in height.
		Assert.InRange(low, 2.7f, 2.75f);
		Assert.InRange(high, 3.6f, 3.7f);
		Assert.True(mark.Lines.Count(l => l == "anim trampoline: trampoline_bounce") >= 5);
		// The tilt carries the pet 0.4 to each side of -10.7, to -10.3 and -11.1, and no further.
		Assert.Equal(-10.3f, right, 3);
		Assert.Equal(-11.1f, left, 3);
		// No clone exists yet: no carrot is launched during the help.
		Assert.DoesNotContain(Engine.SceneObjects(), g => g.name.Contains("(Clone)"));

		// After the help each bounce launches a carrot; steered under one, the pet catches it.
		mark = game.From();
		// Up to 1200 frames of steering under the newest carrot, until one is eaten.
		Play(game, 60 * 20, () => mark.Has("sound: trampoline_eat"), () => Steer(game));
		Assert.True(mark.Has("sound: trampoline_eat"));
		Assert.Equal(1, Game.Pet.carrot_count);
		// The next frame the in-game catch counter shows 1.
		game.Run("frames 1");
		Assert.Contains(GUI.drawn, l => l.StartsWith("label \"1\" at 3"));

		// Tapping the trampoline button again ends the game, and 0.3 s later the score window
		// shows.
		game.Run("tilt 0 0 0", "tap 60 208", "wait 0.3");
		Assert.Contains(GUI.drawn, l => l.StartsWith("window EltatorUI.score_window_hd"));
		Assert.Contains("label \"1\" at 182,485 265x73", GUI.drawn);
		// One catch beats the high score of 0, so it is saved.
		Assert.Equal(1, EtcModule.GetHighScore("trampoline"));
		Play(game, 300, () => Game.Action == ActionType.Normal);
		Assert.Equal(ActionType.Normal, Game.Action);
		Assert.True(mark.Has("anim eltator: ear_release_land") && mark.Has("sound: land"));
		game.Run("frames 1");
		// Back in the normal action, the carrot count label shows the caught carrot.
		Assert.Contains("label \"1\" at 574,262 1x1", GUI.drawn);
		Assert.Equal(Game.Pet.start_pos, Game.Pet.transform.position);
	}

	[Fact]
	public void TrampolineBallEndsTheGameAndTheHighScoreIsSavedOnlyWhenBeaten()
	{
		Game game = new Game();
		// The saved high score of 2 is drawn at start; two OnHitCarrot messages count two catches
		// without playing them.
		EtcModule.SaveHighScore("trampoline", 2);
		game.Run("tap 60 208", "frames 1");
		Assert.Contains("label \"HighScore:2\" at 10,920 640x40", GUI.drawn);
		Game.Pet.gameObject.SendMessage("OnHitCarrot");
		Game.Pet.gameObject.SendMessage("OnHitCarrot");

		// A ball sent up 0.2 s after a bounce, in the pet's lane, meets its body.
		Mark mark = game.From();
		Play(game, 120, () => mark.Has("anim trampoline: trampoline_bounce"));
		// 11 frames after the bounce is about 0.2 s at 60 frames a second.
		game.Run("frames 11");
		Trampoline.ShootBall(2, 0);
		Play(game, 60, () => mark.Has("sound: eltator_trampoline_hit"));
		Assert.True(mark.Has("sound: eltator_trampoline_hit"));
		game.Run("wait 0.3");
		Assert.Contains("label \"2\" at 182,485 265x73", GUI.drawn);
		Play(game, 300, () => Game.Action == ActionType.Normal);
		Assert.Equal(ActionType.Normal, Game.Action);
		// A score of 2 only equals the high score, so the saved one stays 2.
		Assert.Equal(2, EtcModule.GetHighScore("trampoline"));

		// Three beat it: saved, and drawn on the next start.
		game.Run("tap 60 208");
		for (int i = 0; i < 3; i++) Game.Pet.gameObject.SendMessage("OnHitCarrot");
		game.Run("tap 60 208", "frames 1");
		Assert.Equal(3, EtcModule.GetHighScore("trampoline"));
		// carrot_count keeps the two catches of the earlier game and adds the three of this one.
		Assert.Equal(2 + 3, Game.Pet.carrot_count);
		Play(game, 300, () => Game.Action == ActionType.Normal);
		game.Run("tap 60 208", "frames 1");
		Assert.Contains("label \"HighScore:3\" at 10,920 640x40", GUI.drawn);
	}

	/// <summary>Taps once a lap as the rope comes round to the feet, while jump() holds.</summary>
	static Action Skipper(Game game, Func<bool> jump)
	{
		// -1 is no lap, so the first lap can be tapped.
		int tapped = -1;
		return () =>
		{
			AnimationState rope = Game.Pet.object_jumprope.animation["jumprope"];
			// rope.time keeps growing over laps, so the whole lengths it holds give the lap index.
			int lap = (int)(rope.time / rope.length);
			// One touch and release on the body per lap, once 0.3 s of that lap have passed; with
			// length 1 and time 2.35, lap 2 is tapped unless it already was.
			if (rope.enabled && jump() && lap != tapped && rope.time % rope.length >= 0.3f) { tapped = lap; game.Run("touch 320 550", "release"); }
		};
	}

	static int Laps(Game game)
	{
		// The lap counter is the label at 0,118 640x80, its text between the first pair of quotes:
		// label "12" at 0,118 640x80 gives 12, and no such line gives -1.
		string count = GUI.drawn.FirstOrDefault(l => l.EndsWith(" at 0,118 640x80"));
		return count == null ? -1 : int.Parse(count.Split('"')[1]);
	}

	[Fact]
	public void JumpRopeCountsLapsJumpedAndAMissEndsIt()
	{
		Game game = new Game();
		Mark mark = game.From();
		game.Run("tap 60 328", "frames 1");
		Assert.Equal(ActionType.Jumprope, Game.Action);
		Assert.Contains("button EltatorUI.btnJumprope.tex_on_hd at 12,280 96x96", GUI.drawn);
		// The counter first shows 0 after the Ready prompt.
		HashSet<string> seen = Play(game, 600, () => Laps(game) == 0);
		Assert.Contains(seen, l => l.StartsWith("label \"Ready !\""));
		Assert.Contains("label \"HighScore:0\" at 10,920 640x40", GUI.drawn);
		Assert.Contains(game.Screen(), l => l.StartsWith("object Mesh1 at "));

		Play(game, 60 * 10, () => Laps(game) == 3, Skipper(game, () => true));
		Assert.Equal(3, Laps(game));
		Assert.Equal(3, Clips(mark, "jumprope_jump_01").Count);
		Assert.Equal(3, mark.Lines.Count(l => l == "sound: jumprope_jump"));

		// Without the skipper the pet misses the next lap, which ends the game.
		Play(game, 180, () => Game.Action == ActionType.Normal);
		Assert.Equal(ActionType.Normal, Game.Action);
		Assert.True(mark.Has("sound: jumprope_hit"));
		game.Run("wait 0.3");
		Assert.Contains("label \"3\" at 182,485 265x73", GUI.drawn);
		// Three laps beat the high score of 0, so they are saved.
		Assert.Equal(3, EtcModule.GetHighScore("jumprope"));
	}

	[Fact]
	public void JumpRopeSpeedsUpAndRecoloursAtTenTwentyThirtyAndKeepsABetterHighScore()
	{
		Game game = new Game();
		EtcModule.SaveHighScore("jumprope", 40);
		game.Run("tap 60 328");
		AnimationState rope = Game.Pet.object_jumprope.animation["jumprope"];
		// The counter's colour is read from the private label_style field by reflection.
		FieldInfo style = typeof(Action_Jumprope).GetField("label_style", BindingFlags.NonPublic | BindingFlags.Instance);
		Func<Color> colour = () => ((GUIStyle)style.GetValue(Game.Pet.GetAction(ActionType.Jumprope))).normal.textColor;
		// Jumps until the counter shows 31, then lets the rope hit.
		Action skip = Skipper(game, () => Laps(game) < 31);
		Play(game, 600, () => Laps(game) == 0);
		// Speed and colour at laps 9, 10, 20 and 30; at 30 the speed may be 0.5 or 0.9, so only
		// the colour is fixed there.
		foreach ((int laps, float speed, Color color) in new[] { (9, 0.5f, Color.white), (10, 0.75f, Color.green), (20, 0.9f, Color.yellow), (30, 0, Color.red) })
		{
			Play(game, 60 * 25, () => Laps(game) == laps, skip);
			Assert.Equal(laps, Laps(game));
			if (speed > 0) Assert.Equal(speed, rope.speed);
			else Assert.Contains(rope.speed, new[] { 0.5f, 0.9f });
			Assert.Equal(color, colour());
		}
		Play(game, 60 * 5, () => Game.Action == ActionType.Normal, skip);
		game.Run("wait 0.3");
		Assert.Contains("label \"31\" at 182,485 265x73", GUI.drawn);
		// 31 does not beat the saved 40, which stays.
		Assert.Equal(40, EtcModule.GetHighScore("jumprope"));
	}

	[Fact]
	public void DanceLoopsWithMovesOverItAndItsButtonStopsItAtTheStartPose()
	{
		Game game = new Game();
		Mark mark = game.From();
		game.Run("tap 592 328", "frames 1");
		Assert.Equal(ActionType.Dance, Game.Action);
		// Starting plays dance_01 alone, and only the dance button stays drawn.
		Assert.Equal(new[] { "anim eltator: dance_01" }, Clips(mark, "dance"));
		Assert.Single(GUI.drawn, l => l.StartsWith("button EltatorUI.btn"));
		Play(game, 60 * 5, () => Clips(mark, "dance").Count > 1);
		// A second clip, one of dance_02 to dance_04, plays over dance_01, which keeps playing.
		Assert.Matches("^anim eltator: dance_0[234]$", Clips(mark, "dance")[1]);
		Assert.True(Game.Pet.animation.IsPlaying("dance_01"));
		Assert.True(mark.Has("sound: hand_swing"));

		// A dance carries the pet off its spot; stopping sets it back.
		Game.Pet.transform.position += new Vector3(0.2f, 0, 0.1f);
		Game.Pet.transform.rotation = Quaternion.Euler(0, 30, 0);
		mark = game.From();
		game.Run("tap 592 328");
		Assert.Equal(ActionType.Normal, Game.Action);
		Assert.Equal(Game.Pet.start_pos, Game.Pet.transform.position);
		Assert.Equal(Game.Pet.start_rot, Game.Pet.transform.rotation);
		game.Run("frames 1");
		Assert.True(mark.Has("anim eltator: normal_stand_01"));
		// Back in the normal action, all eight action buttons are drawn again.
		Assert.Equal(8, GUI.drawn.Count(l => l.StartsWith("button EltatorUI.btn")));
	}

	[Fact]
	public void WithTheZombieSkinAboutHalfTheDancesAreTheZombieDanceWithNoMoves()
	{
		Game game = new Game();
		// The zombie skin is worn for 24 dance starts and taken off in the finally, so later tests
		// see the plain skin.
		UserData.EquipCostumeItem("skin_zombie", false);
		int zombie = 0, plain = 0;
		try
		{
			for (int i = 0; i < 24; i++)
			{
				Mark mark = game.From();
				game.Run("tap 592 328", "frames 1");
				if (mark.Has("anim eltator: dance_01")) plain++;
				// On the first zombie dance, 5 s pass without any dance_0 move clip.
				if (mark.Has("anim eltator: zombie_dance") && ++zombie == 1)
				{
					game.Run("wait 5");
					Assert.Empty(Clips(mark, "dance_0"));
				}
				game.Run("tap 592 328");
			}
		}
		finally { UserData.UnequipCostumeItem("skin_zombie", false); }
		// The two counts add up to 24 and each kind shows at least once.
		Assert.Equal(24, zombie + plain);
		Assert.InRange(zombie, 1, 23);
	}

	[Fact]
	public void RandomStuntPlaysAClipWithItsPropsAndSoundsZoomedOutThenReturns()
	{
		Game game = new Game();
		Mark mark = game.From();
		game.Run("tap 60 588", "frames 1");
		Assert.Equal(ActionType.Random, Game.Action);
		// Exactly one random_obj_0 clip starts, and its name picks the expected props, sound and
		// camera z: 2.312 for clip 03, 0.618 for the others; any other name is checked like clip
		// 02.
		string clip = Assert.Single(Clips(mark, "random_obj_0")).Substring("anim eltator: ".Length);
		(string[] props, string sound, float zoom) = clip switch
		{
			"random_obj_01" => (new[] { "eltator_ball_small" }, "sound: ball_hit", 0.618f),
			"random_obj_02" => (new[] { "skateboard" }, "sound: skate_roll", 0.618f),
			"random_obj_03" => (new[] { "10t" }, "sound: a10t_fall", 2.312f),
			"random_obj_04" => (new[] { "eltator_ball_small", "eltator_ball_small_01", "eltator_ball_small_02", "eltator_ball_small_03", "eltator_ball_small_04" }, "sound: ball_hit", 0.618f),
			_ => (new[] { "skateboard" }, "sound: skate_roll", 0.618f),
		};
		game.Run("wait 1");
		foreach (string prop in props) Assert.Contains(game.Screen(), l => l.StartsWith("object " + prop + " at "));
		Assert.True(mark.Has(sound));
		Assert.Equal(zoom, Camera.main.transform.position.z, 2);
		float length = Game.Pet.animation[clip].length, shake = 0;
		// Plays the clip's length at 60 frames a second plus 5; shake keeps the camera's largest y
		// offset from its rest height for that zoom.
		Play(game, (int)(length * 60) + 5, () => Game.Action == ActionType.Normal, () => shake = Math.Max(shake, Math.Abs(Camera.main.transform.position.y - (zoom > 1 ? 2.935901f : 2.771674f))));
		Assert.Equal(ActionType.Normal, Game.Action);
		// Only clip 03 shakes the camera, by 0.05, and clip 02, by 0.02; the others do not shake
		// it.
		Assert.Equal(clip == "random_obj_03" ? 0.05f : clip == "random_obj_02" ? 0.02f : 0, shake, 3);
		Assert.DoesNotContain(game.Screen(), l => props.Any(p => l.StartsWith("object " + p + " at ")));
		game.Run("wait 0.5");
		// Half a second after the stunt the camera is back at z -0.2589.
		Assert.Equal(-0.2589f, Camera.main.transform.position.z, 3);
	}

	[Fact]
	public void EarHoldLiftsThePetByItsEarAndAFlingThrowsItOffAndBack()
	{
		Game game = new Game();
		Mark mark = game.From();
		// A touch, not a tap, on the ear lifts the pet.
		game.Run("touch 320 305");
		Assert.Equal(ActionType.EarHold, Game.Action);
		Assert.True(mark.Has("anim eltator: ear_hold"));
		Transform handle = Game.Pet.ear_control.transform;
		game.Run("wait 0.3", "move 320 255", "move 320 205");
		Assert.True(mark.Has("anim eltator: ear_hold_idle"));
		// Dragging 100 px up raises the ear handle 0.3 to 0.5 above 3.71, and the pet hangs 0.96
		// below the handle.
		Assert.InRange(handle.position.y - 3.71f, 0.3f, 0.5f);
		Assert.Equal(handle.position, Game.Pet.transform.position + new Vector3(0, 0.96f, 0));

		// A quick rightward drag before the release is a fling that throws the pet off to the
		// right.
		game.Run("move 380 205", "move 460 205", "release");
		Assert.True(mark.Has("sound: ear_hold_throw"));
		game.Run("wait 0.6");
		Assert.True(mark.Has("sound: crash") && mark.Has("anim effect_crash_right: effect_crash_right"));
		Assert.Contains(game.Screen(), l => l.StartsWith("object effect_crash_right at "));
		// Waits for the clip that brings the pet back from the right; it plays once.
		Play(game, 120, () => Clips(mark, "apear_right_0").Any());
		Assert.Single(Clips(mark, "apear_right_0"));
		Play(game, 120, () => Game.Action == ActionType.Normal);
		Assert.Equal(ActionType.Normal, Game.Action);
		Assert.Equal(Game.Pet.start_pos, Game.Pet.transform.position);
		// The ear handle is back at its rest place.
		Assert.Equal(new Vector3(-10.7f, 3.71f, -2.25f), handle.position);
	}

	[Fact]
	public void EarTapReturnsAtOnceALiftedReleaseDropsAndLandsALeftFlingCrashesLeft()
	{
		Game game = new Game();
		Mark mark = game.From();
		// A quick tap on the ear starts the hold and ends it at once, with no fall.
		game.Run("tap 320 305");
		Assert.Equal(ActionType.Normal, Game.Action);
		Assert.True(mark.Has("anim eltator: ear_hold"));
		Assert.False(mark.Has("sound: eltator_fall"));

		// Lifted straight up and let go, the pet falls with a sound and lands back on its start
		// spot.
		game.Run("touch 320 305", "wait 0.3", "move 320 200", "frames 5", "release");
		Assert.True(mark.Has("sound: eltator_fall"));
		Assert.True(Game.Pet.rigidbody.isKinematic);
		Play(game, 60, () => Game.Action == ActionType.Normal);
		Assert.True(mark.Has("anim eltator: ear_release_land") && mark.Has("sound: land"));
		Assert.Equal(Game.Pet.start_pos, Game.Pet.transform.position);

		mark = game.From();
		// The same fling to the left crashes on the left and brings the pet back from the left,
		// with no fall sound.
		game.Run("wait 2", "touch 320 305", "wait 0.3", "move 260 305", "move 180 305", "release", "wait 0.6");
		Assert.True(mark.Has("anim effect_crash_left: effect_crash_left"));
		Play(game, 240, () => Game.Action == ActionType.Normal);
		Assert.Single(Clips(mark, "apear_left_0"));
		Assert.False(mark.Has("sound: eltator_fall"));

		// After a hold of over 2 s the fling is still read from the last moves.
		mark = game.From();
		game.Run("wait 2", "touch 320 305", "wait 2.5", "move 260 305", "move 180 305", "release", "wait 0.6");
		Assert.True(mark.Has("anim effect_crash_left: effect_crash_left"));
		Assert.False(mark.Has("sound: eltator_fall"));
	}

	[Fact]
	public void HelpDrawsTheLabelsAndGuidesAndATouchClosesItAsANormalTouch()
	{
		Game game = new Game();
		game.Run("tap 592 588", "frames 1");
		Assert.Equal(ActionType.Help, Game.Action);
		// Distinct label texts, each read between the first pair of quotes.
		string[] labels = GUI.drawn.Where(l => l.StartsWith("label ")).Select(l => l.Split('"')[1]).Distinct().ToArray();
		foreach (string text in new[] { "EARS:", "TOUCH & HOLD", "DRAG & THROW", "EYES:", "FACE:", "SWIPE", "BODY:", "TOUCH", "RUB", "HANDS:", "FEET:" })
			Assert.Contains(text, labels);
		Assert.Contains("label \"BODY:\" at 422,570 1x1", GUI.drawn);
		// Each part gets a ring of 8 strokes and two leader strokes, 4 lines thick.
		Assert.Equal(6 * 10 * 4, GUI.drawn.Count(l => l.StartsWith("line ")));
		// One leader stroke, running from x 522 to 422 at y 630.
		Assert.Contains("line 522,630 to 422,630", GUI.drawn);

		Mark mark = game.From();
		// The touch that closes the help also counts as a body tap.
		game.Run("tap 320 550", "frames 1");
		Assert.Equal(ActionType.Normal, Game.Action);
		Assert.True(mark.Has("anim eltator: body_hit_01") && mark.Has("sound: body_hit"));
		// No help lines are drawn once it is closed.
		Assert.DoesNotContain(GUI.drawn, l => l.StartsWith("line "));
	}
}
