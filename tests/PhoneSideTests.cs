// Jobs 14 and 16 to 20 (calls from the phone's side: more games, voice, back key, push and ads; MainUI; Test) and the rules they rest on.
using UnityEngine;
using Xunit;

/// <summary>What the Java side sends (send), its dialogs (alert), MainUI's row and Test's bones, through the example's scene.</summary>
public class PhoneSideTests
{
	const string Activity = "android: com.unity3d.player.UnityPlayer.currentActivity.";
	// The voice module is named by its class, whatever its Java package.
	const string Voice = ".VoiceMan.GetInstance().";

	static int Count(Mark mark, string start) { return mark.Lines.Count(l => l.StartsWith(start)); }

	static int Voiced(IEnumerable<string> lines, string call) { return lines.Count(l => l.StartsWith("android: ") && l.EndsWith(Voice + call)); }

	[Fact]
	public void MoreGamesOpensTheActivitysListAndLocksRecordingUntilTheJavaSideStopsIt()
	{
		Game game = new Game();
		Mark mark = game.From();
		game.Run("tap 592 708");
		Assert.Equal(ActionType.Moregames, Game.Action);
		Assert.True(mark.Has(Activity + "StartMoreGames()"));
		Assert.Equal(1, Voiced(mark.Lines, "LockRecord()"));

		mark = game.From();
		game.Run("send eltator Stop_Moregames", "frames 2");
		Assert.Equal(ActionType.Normal, Game.Action);
		Assert.Equal(1, Voiced(mark.Lines, "UnlockRecord()"));
		Assert.True(mark.Has(Activity + "showAd()"));
	}

	[Fact]
	public void HearingTurnsTheEarsTalkingMovesTheMouthAndTheirOwnSoundStopsTheHearing()
	{
		Game game = new Game();
		Mark mark = game.From();
		game.Run("send eltator StartHearing", "frames 2");
		Assert.True(mark.Has("anim eltator: ear_hear"));
		mark = game.From();
		game.Run("send eltator StopHearing", "frames 2");
		Assert.True(mark.Has("anim eltator: normal_stand_01"));

		// A meter of 6 opens the mouth clip to 1 s within a second; after StopTalking it closes eight times slower.
		AnimationState mouth = Game.Pet.animation["mouth_talk_small_02_copy"];
		game.Run("send eltator StartTalking", "send eltator SetTalkMeter 6", "wait 1");
		Assert.True(mouth.enabled);
		Assert.Equal(1f, mouth.time);
		game.Run("send eltator StopTalking", "wait 1");
		Assert.InRange(mouth.time, 0.8f, 0.95f);
		game.Run("wait 6");
		Assert.False(mouth.enabled);

		// A finger on the hand plays a 1 s sound: hearing stops and recording stays locked for the sound and half a second more.
		game.Run("send eltator StartHearing", "frames 2");
		mark = game.From();
		game.Run("touch 215 538", "frames 1");
		Assert.Contains(mark.Lines, l => l.StartsWith("sound: hand_hit_"));
		Assert.True(mark.Has("anim eltator: normal_stand_01"));
		Assert.False(((Action_Normal)Game.Pet.GetAction(ActionType.Normal)).hearing);
		Assert.Equal(1, Voiced(mark.Lines, "LockRecord()"));
		game.Run("release", "wait 1.4");
		Assert.Equal(0, Voiced(mark.Lines, "UnlockRecord()"));
		game.Run("wait 0.2");
		Assert.Equal(1, Voiced(mark.Lines, "UnlockRecord()"));
	}

	[Fact]
	public void TheBackKeyAsksBeforeQuitting()
	{
		Game game = new Game();
		Mark mark = game.From();
		game.Run("back");
		Assert.True(mark.Has(Activity + "AlertView(\"Alert\", \"Do you really want to quit?\", \"Cancel\", \"Quit\", \"eltator\", \"AlertView_Callback_Exit\", \"\")"));
		game.Run("alert cancel", "frames 2");
		Assert.False(Engine.quit);
		Assert.False(mark.Has("quit"));

		game.Run("back", "alert other");
		Assert.True(Engine.quit);
		Assert.True(mark.Has("quit"));
	}

	[Fact]
	public void PushRegistersOnceItsCallbackBringsFreeCashAndAdsGiveWayToTheShop()
	{
		Game game;
		Mark mark;
		using (new Server())
		{
			game = new Game();
			game.Run("wait 0.3", "tap 320 480", "wait 0.5");
			mark = game.From();
			Assert.True(game.printed.Contains(Activity + "showAd()"));
			Assert.Equal(0, Count(mark, Activity + "TryToRegisterAPNS"));
			game.Run("wait 0.2");
			Assert.Equal(1, Count(mark, Activity + "TryToRegisterAPNS(\"http://games.webhost.example/ipet_eltator/RegisterAPNS\""));
			game.Run("wait 2");
			Assert.Equal(1, Count(mark, Activity + "TryToRegisterAPNS"));

			// The ad goes when the shop opens; the coin shop's packs carry the no-ads badge until the Java side says ads are hidden for good.
			game.Run("tap 60 708", "tap 300 40", "frames 2");
			Assert.True(mark.Has(Activity + "hideAd()"));
			Assert.Equal(ActionType.PaidShop, Game.Action);
			Assert.Equal(5, GUI.drawn.Count(l => l.Contains(".tex_noads")));
			game.Run("send eltator AdsPermanentlyHided", "frames 2");
			Assert.DoesNotContain(GUI.drawn, l => l.Contains("noads"));
			mark = game.From();
			game.Run("tap 586 40", "tap 586 40");
			Assert.Equal(ActionType.Normal, Game.Action);
			Assert.True(mark.Has(Activity + "showAd()"));
		}

		// A server that has not paid today's free cash (a fresh stand-in) pays it on the push callback.
		using (new Server("--start_carrot", "100", "--freecash", "30"))
		{
			mark = game.From();
			game.Run("send eltator APNS_Callback {}", "wait 1");
			Assert.Contains(mark.Lines, l => l.StartsWith("web: GET http://games.webhost.example/ipet_eltator/RequestFreeCash?") && l.EndsWith(" 200"));
			Assert.Equal(130, UserData.carrot);
			Assert.Contains("label \"+30\" at 204,485 174x73", GUI.drawn);
		}
	}

	[Fact]
	public void MainUIsRowSendsTheActionsToThePetIsHiddenInTheShopAndFetchesItsIcon()
	{
		using Server server = new Server();
		Game game = new Game();
		Assert.True(game.printed.Contains("web: GET http://games.webhost.example/static/icon.png 200"));
		Assert.True(File.Exists(Path.Combine(game.data, "cache", Uri.EscapeDataString("/static/icon.png"))));
		Assert.Equal(new[] { 10, 100, 189, 279, 368, 458 }, GUI.drawn.Where(l => l.StartsWith("button MainUI.texButton at ")).Select(l => int.Parse(l.Split(' ')[3].Split(',')[0])));

		// The free-cash notice covers the row until it is tapped away.
		game.Run("wait 0.3", "tap 320 480", "wait 0.5", "tap 490 42", "frames 2");
		Assert.Equal(ActionType.Shop, Game.Action);
		Assert.DoesNotContain(GUI.drawn, l => l.StartsWith("button MainUI"));
		game.Run("tap 586 40", "tap 132 42");
		Assert.Equal(ActionType.Trampoline, Game.Action);
	}

	[Fact]
	public void TestGivesTheSkinnedMeshItsBones()
	{
		new Game();
		GameObject mesh = GameObject.Find("skinned_mesh");
		Assert.Equal(mesh.GetComponent<Test>().bones, ((SkinnedMeshRenderer)mesh.renderer).bones);
		Assert.Equal(new[] { "body", "head", "ear" }, ((SkinnedMeshRenderer)mesh.renderer).bones.Select(b => b.name));
	}

	[Fact]
	public void RecordLockTimersOnlyMoveLaterAndALockWithoutOneWaitsForUnlock()
	{
		List<string> printed = new List<string>();
		Engine.Print = printed.Add;
		Time.time = 0;
		VoiceMan.Init();
		VoiceMan.LockRecord(2);
		Time.time = 1;
		VoiceMan.LockRecord(0.5f);
		Time.time = 1.5f;
		VoiceMan.UnlockRecord();
		Time.time = 1.75f;
		VoiceMan.LockRecord(1.5f);
		Time.time = 3;
		VoiceMan.UpdateRecordLock();
		Assert.Equal(1, Voiced(printed, "LockRecord()"));
		Assert.Equal(0, Voiced(printed, "UnlockRecord()"));
		Time.time = 3.25f;
		VoiceMan.UpdateRecordLock();
		Assert.Equal(1, Voiced(printed, "UnlockRecord()"));

		// A repeat lock with dur 0 drops the running timer: only UnlockRecord ends it.
		VoiceMan.LockRecord(1);
		VoiceMan.LockRecord(0);
		Time.time = 100;
		VoiceMan.UpdateRecordLock();
		Assert.Equal(1, Voiced(printed, "UnlockRecord()"));
		VoiceMan.UnlockRecord();
		Assert.Equal(2, Voiced(printed, "LockRecord()"));
		Assert.Equal(2, Voiced(printed, "UnlockRecord()"));
	}
}
