using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void EachPageOpensFromTheMainMenuAndItsBackReturns()
	{
		Play.Start();
		Assert.NotNull(Play.Find("MainMenu(Clone)"));
		foreach (var (button, page) in new[] { ("Options", "OptionMenu"), ("Help", "Help(Clone)"), ("Info", "CreditsPage"), ("Start", "PlayerSelect(Clone)") })
		{
			Play.Do("tap " + button);
			Assert.NotNull(Play.Find(page));
			Assert.Null(Play.Find("MainMenu(Clone)"));
			Play.Do("tap Back");
			Assert.Null(Play.Find(page));
			Assert.NotNull(Play.Find("MainMenu(Clone)"));
		}
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SoundOptionsStepWithinRangeRedrawTheBarAndReachTheGame()
	{
		Preference.MusicVolume = Preference.SoundVolume = 1;
		Play.Start();
		Play.Do("tap Options", "tap MusicUp", "tap MusicDown", "tap MusicDown");
		Assert.Equal(0.66f, Preference.MusicVolume, 3);
		Texture2D bar = (Texture2D)Play.Find("VolumeBar").guiTexture.texture;
		Assert.Equal(1, bar.GetPixel(307, 240).a);
		Assert.Equal(0, bar.GetPixel(308, 364).a);
		Assert.Equal(1, bar.GetPixel(365, 120).a);
		for (int i = 0; i < 7; i++)
			Play.Do("tap SoundDown");
		Assert.Equal(0, Preference.SoundVolume);
		Assert.Equal(0, bar.GetPixel(196, 120).a);
		Play.Do("tap SoundUp");
		Assert.Equal(0.17f, Preference.SoundVolume, 3);

		Play.Do("tap Back", "tap Start", "tap SinglePlayer", "wait 3.1");
		Assert.Equal(0.66f, Play.Find("BGAS").audio.volume, 3);
		GameObject[] sounds = GameObject.FindGameObjectsWithTag("SoundAS");
		Assert.True(sounds.Length > 1);
		Assert.All(sounds, s => Assert.Equal(0.17f, s.audio.volume, 3));
		Preference.MusicVolume = Preference.SoundVolume = 1;
	}

	[Fact]
	public void HelpPagesTurnBySwipeAsFarAsTheThirdAndBack()
	{
		Play.Start();
		Play.Do("tap Help");
		Transform scroller = Play.Find("Scroller").transform;
		Play.Do("drag Page1 -400 0", "wait 1");
		Assert.Equal(-1, scroller.position.x, 1);
		Play.Do("drag Page2 -400 0", "wait 1", "drag Page3 -400 0", "wait 1");
		Assert.Equal(-2, scroller.position.x, 1);
		Play.Do("drag Page3 400 0", "wait 1");
		Assert.Equal(-1, scroller.position.x, 1);
		Play.Do("tap Page2", "wait 1");
		Assert.Equal(-1, scroller.position.x, 1);
	}
}
