// Tests of job 1 (splash, then the pet's scene) and job 3 (feeding a carrot).
using UnityEngine;
using Xunit;

/// <summary>Job 1 (splash, then the pet's scene) and job 3 (feeding a carrot).</summary>
public class StartTests
{
	[Fact]
	public void SplashDrawsThenThePetsSceneLoadsWithItsButtons()
	{
		// Print goes to this list before the player starts, so the "anim eltator" line that the
		// scene load writes can be checked at the end.
		List<string> printed = new List<string>();
		Engine.Print = printed.Add;
		Player player = new Player(Directory.CreateTempSubdirectory("pet-test").FullName);
		player.Frames(1);
		Assert.Contains("texture SplashScreen/Default@2x at 0,0 640x960", GUI.drawn);
		Assert.Contains("label \"Loading.\" at 0,910 640x40", GUI.drawn);
		// One frame draws only the splash; the next two load the pet's scene and its buttons.
		player.Frames(2);
		Assert.NotNull(EltatorControl.GetInstance());
		Assert.Contains("anim eltator: normal_stand_01", printed);
		Assert.Contains("button EltatorUI.btnCarrot.tex_normal_hd at 534,130 96x96", GUI.drawn);
		Assert.Contains("button EltatorUI.btnShop.tex_normal_hd at 12,660 96x96", GUI.drawn);
	}

	[Fact]
	public void ACarrotIsEatenAndFillsTheGaugeOnlyWhenThereIsOne()
	{
		Game game = new Game();
		// Two carrots, so one tap eats one and leaves a count of 1.
		Game.Pet.IncreaseCarrot(2);
		Mark mark = game.From();
		// (580, 170) lies inside the carrot button drawn at 534,130 96x96.
		game.Run("tap 580 170");
		Assert.Equal(ActionType.Carrot, Game.Action);
		Assert.True(mark.Has("anim eltator: object_carrot_01"));
		Assert.Equal(1, Game.Pet.carrot_count);
		game.Run("frames 2");
		Assert.Contains("label \"1\" at 574,262 1x1", GUI.drawn);
		game.Run("wait 3");
		Assert.Equal(ActionType.Normal, Game.Action);
		Assert.Equal(1, Game.Pet.hunger_gauge);
		Assert.True(mark.Has("sound: carrot_eat"));

		// The count drops from 1 to 0, so the same tap starts no carrot action and the gauge stays
		// at 1.
		Game.Pet.DecreaseCarrot(1);
		mark = game.From();
		game.Run("tap 580 170");
		Assert.Equal(ActionType.Normal, Game.Action);
		Assert.False(mark.Has("anim eltator: object_carrot_01"));
		Assert.Equal(1, Game.Pet.hunger_gauge);
	}
}
