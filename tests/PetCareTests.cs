// Tests of job 2 (touching the pet), job 4 (hunger) and job 5 (planted carrots), played through the example's scene.
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>Job 2 (touching the pet), job 4 (hunger) and job 5 (planted carrots).</summary>
public class PetCareTests
{
	/// <summary>
	/// Screen points written "x y" for the tap, touch and move commands; CarrotButton is where a
	/// tap feeds one carrot, and Head is tapped in runs to test the knock-down.
	/// </summary>
	const string Head = "320 415", Body = "320 550", LeftFoot = "269 655", CarrotButton = "582 178";

	/// <summary>Starts a game on a phone whose saved values were set by prefs before the start.</summary>
	static Game Saved(System.Action prefs)
	{
		// Each call gets its own empty data directory, so no saved value leaks in from an earlier
		// test; prefs runs after Engine.Reset(dir) and before the Game is built, so what it writes
		// is in place when the game starts.
		string dir = Directory.CreateTempSubdirectory("pet-test").FullName;
		Engine.Reset(dir);
		prefs();
		return new Game(dir);
	}

	/// <summary>
	/// Local time the given hours back, in the round-trip "o" format, which writes the same text
	/// under any culture; HoursAgo(3.5) is now less three and a half hours.
	/// </summary>
	static string HoursAgo(double hours) { return System.DateTime.Now.AddHours(-hours).ToString("o"); }

	/// <summary>
	/// Expected draw line of the hunger bar for a gauge out of 8: at most 117 px tall, its bottom
	/// fixed at y 247 and its top rising as it fills. Gauge 3 gives part 0.375, height
	/// round(43.875) = 44 and top round(203.125) = 203; gauge 4 gives 58.5 and 188.5, which
	/// Math.Round takes to the even 58 and 188.
	/// </summary>
	static string Bar(float gauge)
	{
		// The part is written with the invariant culture, so its decimal point is "." under any
		// locale the tests run in.
		return "texture EltatorUI.btnCarrot.tex_bar_hd at 534," + Math.Round(130 + 117 * (1 - gauge / 8)) + " 95x" + Math.Round(117 * gauge / 8) + " part " + (gauge / 8).ToString(CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Planted carrots as scene objects, found by the "(Clone)" name Unity gives an instantiated
	/// prefab copy; Slot needs their transforms.
	/// </summary>
	static List<GameObject> Carrots()
	{
		return Engine.SceneObjects().Where(g => g.name == "planted_carrot(Clone)").ToList();
	}

	/// <summary>
	/// Planted carrots as the screen report lists them, lines of the form "object name at x,y ...";
	/// positions and hiding are read from these.
	/// </summary>
	static List<string> CarrotsShown(Game game)
	{
		return game.Screen().Where(l => l.StartsWith("object planted_carrot")).ToList();
	}

	/// <summary>The spawner's slot (0..4) a carrot stands in, from its x.</summary>
	static int Slot(GameObject carrot)
	{
		carrot_spawn spawn = GameObject.Find("carrot_spawn").GetComponent<carrot_spawn>();
		// Left edge of the spawn area: its centre less the half-width extend.x.
		float left = spawn.transform.position.x + spawn.center.x - spawn.extend.x;
		// The width 2 * extend.x is cut into sixths and the offset is rounded to the nearest mark;
		// marks 1 to 5 are the slot centres, so subtracting 1 gives 0..4. A carrot three sixths in
		// lands on mark 3, slot 2.
		return (int)Math.Round((carrot.transform.position.x - left) / (spawn.extend.x * 2 / 6)) - 1;
	}

	[Fact]
	public void EachPartPlaysItsClipAndTheFifthHeadTapKnocksThePetDown()
	{
		Game game = new Game();
		(string at, string clip, string[] sounds)[] parts =
		{
			(LeftFoot, "leftfoot_hit_01", new[] { "foot_hit", "eltator_foot_hit" }),
			("371 655", "rightfoot_hit_01", new[] { "foot_hit", "eltator_foot_hit" }),
			("215 538", "lefthand_hit_01", new[] { "hand_hit_" }),
			("425 538", "righthand_hit_01", new[] { "hand_hit_" }),
			("282 377", "lefteye_hit_01", new[] { "eye_hit", "eltator_eye_hit_" }),
			("358 377", "righteye_hit_01", new[] { "eye_hit", "eltator_eye_hit_" }),
			(Head, "head_hit_01", new[] { "head_hit" }),
			(Body, "body_hit_01", new[] { "body_hit", "eltator_body_hit" }),
		};
		// Spans every part's tap, since the angry stand can start at any tap once the mood has
		// sunk far enough.
		Mark all = game.From();
		foreach ((string at, string clip, string[] sounds) in parts)
		{
			// Mood before this tap, so each hit must lower it from wherever the previous hit left
			// it.
			float mood = Game.Pet.GetEmotion();
			Mark mark = game.From();
			game.Run("tap " + at, "frames 10");
			Assert.True(mark.Has("anim eltator: " + clip), clip);
			foreach (string sound in sounds) Assert.Contains(mark.Lines, l => l.StartsWith("sound: " + sound));
			Assert.True(Game.Pet.GetEmotion() < mood, clip);
		}
		Assert.True(all.Has("anim eltator: angry_stand_01"));

		// The part loop ended with a head tap and then a body tap, which breaks the run, so these
		// four head taps begin a fresh run and the fifth knocks the pet down.
		game.Run("wait 1");
		for (int i = 0; i < 4; i++) game.Run("tap " + Head, "frames 10");
		Mark down = game.From();
		game.Run("tap " + Head, "frames 1");
		// Within one frame the fifth tap plays only head_hit_02 and the pet's own voice, in that
		// order.
		Assert.Equal(new[] { "anim eltator: head_hit_02", "sound: eltator_head_hit" }, down.Lines.Where(l => l.StartsWith("anim eltator") || l.StartsWith("sound: eltator")));
		Assert.DoesNotContain(game.Screen(), l => l.StartsWith("object effect_star"));
		// Two seconds after the fall the stars are showing and a body tap still plays no body hit;
		// a body tap two seconds later plays body_hit_01 again.
		game.Run("wait 2", "tap " + Body, "frames 5");
		Assert.Contains(game.Screen(), l => l.StartsWith("object effect_star"));
		Assert.False(down.Has("anim eltator: body_hit_01"));
		game.Run("wait 2", "tap " + Body, "frames 5");
		Assert.True(down.Has("anim eltator: body_hit_01"));

		// A touch held on the ear starts the ear hold once the pet is back up.
		game.Run("touch 320 305");
		Assert.Equal(ActionType.EarHold, Game.Action);
		Assert.True(down.Has("anim eltator: ear_hold"));
	}

	[Fact]
	public void OnlyFiveHeadTapsInARowKnockThePetDown()
	{
		Game game = new Game();
		Mark mark = game.From();
		for (int i = 0; i < 4; i++) game.Run("tap " + Head, "frames 10");
		// A hand tap between head taps resets the count, so eight head taps with one in the middle
		// knock nothing down.
		game.Run("tap 425 538", "wait 1");
		for (int i = 0; i < 4; i++) game.Run("tap " + Head, "frames 10");
		Assert.False(mark.Has("anim eltator: head_hit_02"));
		game.Run("tap " + Head, "frames 1");
		Assert.True(mark.Has("anim eltator: head_hit_02"));
	}

	[Fact]
	public void ARubCheersThePetUpAndTheMoodDriftsBack()
	{
		Game game = new Game();
		Mark mark = game.From();
		// Moving within 0.2 s of the touch is not yet a rub; still held there after it is.
		game.Run("touch " + Body, "move 335 550");
		Assert.Equal(MainAniType.Normal, Game.Pet.GetMainAniType());
		game.Run("wait 0.3");
		Assert.Equal(MainAniType.Rub, Game.Pet.GetMainAniType());
		// Either rub clip may play and each has its own voice, so the expected voice is chosen
		// from the clip that played.
		string voice = mark.Has("anim eltator: body_rub_01") ? "sound: eltator_body_swipe" : "sound: eltator_laugh_";
		Assert.True(mark.Has("anim eltator: body_rub_01") != mark.Has("anim eltator: body_rub_02"));
		Assert.True(mark.Has("sound: body_swipe"));
		Assert.Contains(mark.Lines, l => l.StartsWith(voice));
		// A release under 20 px and 0.5 s from the touch would count as a tap on the body.
		game.Run("move 350 550", "wait 0.5", "release", "frames 2");
		Assert.True(mark.Has("anim eltator: happy_stand_01"));
		Assert.False(mark.Has("anim eltator: body_hit_01"));

		// Mood drifts 0.05 a second toward 0: happy above 0.8, angry below -0.9.
		mark = game.From();
		// Five seconds on, the happy pet has drifted back to its normal stand.
		game.Run("wait 5");
		Assert.True(mark.Has("anim eltator: normal_stand_01"));
		game.Run("wait 15");
		// Three quick eye taps make the pet angry; it stays angry through the next second and is
		// back to normal 2.5 s later.
		for (int i = 0; i < 3; i++) game.Run("tap 282 377", "frames 1");
		Assert.True(mark.Has("anim eltator: angry_stand_01"));
		mark = game.From();
		game.Run("wait 1");
		Assert.False(mark.Has("anim eltator: normal_stand_01"));
		game.Run("wait 1.5");
		Assert.True(mark.Has("anim eltator: normal_stand_01"));
	}

	[Fact]
	public void SwipesAcrossTheCentreSlapTheFaceAndHalfAScreenOverTheFeetSweepsThem()
	{
		Game game = new Game();
		Mark mark = game.From();
		// Rightward across the centre x 320 slaps the right face; the next swipe crosses it
		// leftward and slaps the left.
		game.Run("touch 240 415", "move 320 415", "move 420 415", "release", "frames 5");
		Assert.True(mark.Has("anim eltator: rightface_hit_01"));
		Assert.True(mark.Has("sound: face_hit"));
		game.Run("touch 400 415", "move 300 415", "move 230 415", "release", "frames 5");
		Assert.True(mark.Has("anim eltator: leftface_hit_01"));
		// Far enough but not across the centre.
		mark = game.From();
		// Starts at 330, right of the centre, and travels 170 px right.
		game.Run("touch 330 415", "move 400 415", "move 500 415", "release", "frames 5");
		Assert.DoesNotContain(mark.Lines, l => l.Contains("face_hit"));

		// 300 px over a foot is short of half the screen; 340 is past it.
		game.Run("touch 200 655", "move " + LeftFoot, "move 500 655", "release", "frames 5");
		Assert.False(mark.Has("anim eltator: foot_swipe_01"));
		game.Run("touch 60 655", "move " + LeftFoot, "move 400 655", "move 420 655", "release", "frames 20");
		// The move past the sweep distance does not sweep a second time; 20 frames give the pet
		// time to land.
		Assert.Single(mark.Lines, "anim eltator: foot_swipe_01");
		Assert.True(mark.Has("sound: foot_swipe"));
		Assert.True(mark.Has("sound: land"));
	}

	[Fact]
	public void WholeHoursAwayEmptyTheGaugeAndACarrotFillsItAgain()
	{
		Game game = Saved(() =>
		{
			PlayerPrefs.SetFloat("HungerGauge", 6);
			PlayerPrefs.SetInt("CarrotCount", 2);
			// 3.5 hours away take three whole hours from the gauge of 6, leaving 3; the half hour
			// is not counted.
			PlayerPrefs.SetString("ProcessHungerGaugeTime", HoursAgo(3.5));
		});
		Assert.Contains(Bar(3), GUI.drawn);
		Assert.Contains("label \"2\" at 574,262 1x1", GUI.drawn);
		// Feeding one carrot takes the count from 2 to 1 and the gauge from 3 to 4; three seconds
		// let the feeding finish.
		game.Run("tap " + CarrotButton, "wait 3");
		Assert.Contains(Bar(4), GUI.drawn);
		Assert.Contains("label \"1\" at 574,262 1x1", GUI.drawn);
	}

	[Fact]
	public void TheGaugeStaysBetweenEmptyAndFull()
	{
		Saved(() =>
		{
			PlayerPrefs.SetFloat("HungerGauge", 2);
			PlayerPrefs.SetString("ProcessHungerGaugeTime", HoursAgo(10));
		});
		// Ten hours from a gauge of 2 stop at empty, and the 0 is saved; the -1 default makes a
		// missing key fail.
		Assert.Contains(Bar(0), GUI.drawn);
		Assert.Equal(0, PlayerPrefs.GetFloat("HungerGauge", -1));

		Game game = Saved(() =>
		{
			PlayerPrefs.SetFloat("HungerGauge", 8);
			PlayerPrefs.SetInt("CarrotCount", 1);
		});
		// At a full gauge the carrot is still eaten, count 1 to 0, but the bar stays at 8 and the
		// pet ends back in its normal action.
		game.Run("tap " + CarrotButton, "wait 3");
		Assert.Equal(ActionType.Normal, Game.Action);
		Assert.Contains(Bar(8), GUI.drawn);
		Assert.Contains("label \"0\" at 574,262 1x1", GUI.drawn);
	}

	[Fact]
	public void UnderAnHourTakesNothingAndKeepsItsClockUntilTheNextCheck()
	{
		string then = HoursAgo(0.9);
		Game game = Saved(() =>
		{
			PlayerPrefs.SetFloat("HungerGauge", 5);
			PlayerPrefs.SetString("ProcessHungerGaugeTime", then);
		});
		Assert.Contains(Bar(5), GUI.drawn);
		// The saved clock is left exactly as written, so the 0.9 h keep counting toward the next
		// hour.
		Assert.Equal(then, PlayerPrefs.GetString("ProcessHungerGaugeTime", null));
		// While playing the gauge is checked every ten seconds.
		Game.Pet.process_hunger_gauge_time = System.DateTime.Now.AddHours(-1.2);
		// With the clock 1.2 h back, nothing is taken 9.9 s in; by 10.4 s the check takes one
		// whole hour, 5 to 4.
		game.Run("wait 9.9");
		Assert.Contains(Bar(5), GUI.drawn);
		game.Run("wait 0.5");
		Assert.Contains(Bar(4), GUI.drawn);
	}

	[Fact]
	public void APlantedCarrotTappedFliesToTheButtonAndCounts()
	{
		// Ten hours at one carrot every 4.8 h grow two (10 / 4.8 is about 2.08), each in its own
		// slot.
		Game game = Saved(() => PlayerPrefs.SetString("CarrotSpawnTime", HoursAgo(10)));
		// A carrot takes no tap while it sprouts (1 s).
		game.Run("wait 1.5");
		List<string> shown = CarrotsShown(game);
		Assert.Equal(2, shown.Count);
		Assert.NotEqual(Slot(Carrots()[0]), Slot(Carrots()[1]));

		// Field 3 of "object name at x,y ..." is "x,y", turned into "x y" for the tap.
		string at = shown[0].Split(' ')[3];
		Mark mark = game.From();
		game.Run("tap " + at.Replace(',', ' '));
		Assert.True(mark.Has("sound: dis_sound"));
		string last = null;
		// Waits up to 300 frames for the tapped carrot to vanish; each frame the one line that
		// differs from the first snapshot is the flying carrot's, so last keeps where it was last
		// seen.
		for (int i = 0; i < 300 && CarrotsShown(game).Count == 2; i++)
		{
			last = CarrotsShown(game).Except(shown).SingleOrDefault() ?? last;
			game.Run("frames 1");
		}
		Assert.Single(CarrotsShown(game));
		string[] xy = last.Split(' ')[3].Split(',');
		// Its last position lies within 10 px of 534,130.
		Assert.InRange(int.Parse(xy[0]), 524, 544);
		Assert.InRange(int.Parse(xy[1]), 120, 140);
		Assert.Contains(mark.Lines, l => l.StartsWith("sound: increase_sound_"));
		Assert.Contains("label \"1\" at 574,262 1x1", GUI.drawn);

		// Its slot is free again: four more carrots fill the four free slots.
		carrot_spawn spawn = GameObject.Find("carrot_spawn").GetComponent<carrot_spawn>();
		// One carrot is left, so four more spawns fill the four free slots, the freed one among
		// them, and each of slots 0..4 holds one carrot.
		for (int i = 0; i < 4; i++) spawn.SpawnOne();
		Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Carrots().Select(Slot).OrderBy(s => s));
	}

	[Fact]
	public void CarrotsGrowOneEveryFourPointEightHoursAtMostFiveAtOnce()
	{
		// 4.7 h is short of one 4.8 h growth: nothing grows and the saved time stays as written.
		string then = HoursAgo(4.7);
		Game game = Saved(() => PlayerPrefs.SetString("CarrotSpawnTime", then));
		game.Run("wait 1.5");
		Assert.Empty(CarrotsShown(game));
		Assert.Equal(then, PlayerPrefs.GetString("CarrotSpawnTime", null));

		// 30 h would grow six (30 / 4.8 = 6.25), but at most five stand at once, one per slot.
		game = Saved(() => PlayerPrefs.SetString("CarrotSpawnTime", HoursAgo(30)));
		game.Run("wait 1.5");
		Assert.Equal(5, CarrotsShown(game).Count);
		Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Carrots().Select(Slot).OrderBy(s => s));
	}

	[Fact]
	public void ClocksSavedUnderOneLocaleReadTheSameUnderAnother()
	{
		CultureInfo was = CultureInfo.CurrentCulture;
		try
		{
			// The game is first saved under en-US; a new Game then reads the same data directory
			// and device id under en-GB, where day and month swap places in dates.
			CultureInfo.CurrentCulture = new CultureInfo("en-US");
			Game game = Saved(() => PlayerPrefs.SetFloat("HungerGauge", 5));
			CultureInfo.CurrentCulture = new CultureInfo("en-GB");
			game = new Game(game.data, SystemInfo.deviceUniqueIdentifier);
			game.Run("wait 1.5");
			// The hunger clock must read back within a minute of now, the gauge must still be 5
			// and no carrot may have grown.
			Assert.InRange((System.DateTime.Now - Game.Pet.process_hunger_gauge_time).TotalMinutes, 0, 1);
			Assert.Contains(Bar(5), GUI.drawn);
			Assert.Empty(CarrotsShown(game));
		}
		finally { CultureInfo.CurrentCulture = was; }
	}

	[Fact]
	public void PlantedCarrotsHideDuringTheTrampolineTheJumpRopeAndTheShop()
	{
		Game game = Saved(() => PlayerPrefs.SetString("CarrotSpawnTime", HoursAgo(10)));
		game.Run("wait 1.5");
		Assert.Equal(2, CarrotsShown(game).Count);
		// The trampoline and jump rope are left by tapping their own button again, the shop by its
		// close point at 586 40; each time the two carrots hide and then come back.
		foreach ((string button, ActionType action, string leave) in new[] { ("60 208", ActionType.Trampoline, "60 208"), ("60 328", ActionType.Jumprope, "60 328"), ("60 708", ActionType.Shop, "586 40") })
		{
			game.Run("tap " + button, "frames 2");
			Assert.Equal(action, Game.Action);
			Assert.Empty(CarrotsShown(game));
			game.Run("tap " + leave, "wait 2");
			Assert.Equal(ActionType.Normal, Game.Action);
			Assert.Equal(2, CarrotsShown(game).Count);
		}
	}
}
