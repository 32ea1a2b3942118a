using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using ExitGames.Client.DemoParticle;
using UnityEngine;
using Xunit;

public class DeviceTests
{
	[Fact]
	public void AndroidPromotionsFollowTheirCountersFromStartToStart()
	{
		string prefs = Path.GetTempFileName();
		string[] starts = Enumerable.Range(1, 11).Select(_ => Play.Output(() =>
		{
			Play.Start(prefs, "--platform", "Android");
			Play.Do("wait 1");
		})).ToArray();
		int[] Having(string call) => Enumerable.Range(1, 11).Where(i => starts[i - 1].Contains("[Android plugin] " + call)).ToArray();
		Assert.Equal(new[] { 1, 4, 7, 10 }, Having("showStartInterstitial()"));
		Assert.Equal(Enumerable.Range(3, 9), Having("showFacebookShare(\"Want to ride MORE MOTORCYCLES?\""));
		Assert.Equal(new[] { 6, 11 }, Having("showRate()"));

		string escape = Play.Output(() => Play.Do("wait 0.1", "key Escape"));
		Assert.Contains("showFacebookShare(", escape);
		Assert.Contains("showExitInterstitial()", escape);
		Assert.DoesNotContain("[Android plugin]", Play.Output(() =>
		{
			Play.Start(prefs);
			Play.Do("wait 1", "key Escape");
		}));
	}

	[Fact]
	public void OnAnIPadTheHudButtonsEndMenuAndTextFieldMoveOrChangeTexture()
	{
		Play.Ride(false, "--device", "iPad3,4");
		Assert.Equal("iPadNormal", Play.Find("PauseButton").guiTexture.texture.name);
		Assert.Equal(new Vector3(669.89f, 97, 0), Play.Find("SpeedOMeter").transform.localPosition);
		Assert.Equal(new Vector3(0.04839f, 0.06214f, 0.256f), Play.Find("KilometerReader").transform.localPosition);
		Play.Crash();
		Assert.Equal(0.79f, Play.Find("ScoreText").transform.position.y, 3);

		Play.Start(null, "--device", "iPad3,4");
		Play.Do("send MenuManager OnMultiPlayer");
		Assert.Equal((1 - 0.92f) * Screen.height + 15, Engine.Drawn.Single(d => d.kind == "field").rect.y, 3);

		GameObject status = Play.Find("StatusText"), start = Play.Find("Play");
		status.active = start.active = false;
		status.AddComponent<SetIPadPos>().Offset = new Vector3(0.1f, 0, 0);
		start.AddComponent<SetIPadTex>().iPadTexture = Resources.Load("Textures/iPadPressed") as Texture2D;
		status.active = start.active = true;
		Assert.Equal(0.12f, status.transform.position.x, 3);
		Assert.Equal("iPadPressed", start.guiTexture.texture.name);
		Assert.Equal(new Rect(-480, -320, 960, 640), start.guiTexture.pixelInset);
	}

	[Fact]
	public void OnScreenDeveloperToolsAttachedByHandShowAndMove()
	{
		Play.Start();
		GameObject loading = Play.Find("LoadingStatus"), status = Play.Find("StatusText"), manager = Play.Find("MenuManager");
		loading.AddComponent<GUIScript>();
		manager.AddComponent<Positioner>();
		status.AddComponent<PhotonView>().viewID = 7;
		manager.AddComponent<PointedAtGameObjectInfo>();
		loading.active = false;
		loading.AddComponent<AccTest>().txt = status.guiText;
		loading.active = true;
		Play.Do("tilt 0.5", "wait 6.1", "click X>>", "click Val>>", "click <<Y");
		Assert.Equal(30, float.Parse(Engine.Drawn.First(d => d.owner == "LoadingStatus").text), 1);
		Assert.Equal(new Vector3(1, -10, 0), manager.transform.localPosition);
		Assert.Contains(Engine.Drawn, d => d.owner == "MenuManager" && d.text == "-10");
		Assert.Equal("Acc (0.5, 0.0, -1.0)", status.guiText.text);
		Assert.Equal("Proc (0.0, 0.0, -0.0)", loading.guiText.text);
		Play.Do("hold StatusText");
		Assert.Contains(Engine.Drawn, d => d.text == "ViewID 7 InstID 0 Lvl 0 scene");
		Play.Do("release");
		Assert.DoesNotContain(Engine.Drawn, d => d.text.StartsWith("ViewID"));
	}

	[Fact]
	public void ConsoleAndTimingDeveloperToolsWork()
	{
		Play.Start();
		GameObject loading = Play.Find("LoadingStatus");
		string printed = Play.Output(() =>
		{
			loading.AddComponent<MappingTest>();
			loading.AddComponent<Generics>();
			Play.Do("wait 0.1");
		});
		Assert.Matches(new Regex("^10$", RegexOptions.Multiline), printed);
		Assert.Contains("i= 11 s= a10", printed);
		Assert.Contains("i= 500 s= d10", printed);

		loading.AddComponent<Rigidbody>();
		loading.AddComponent<TumbleWeed>();
		Play.Do("wait 2");
		Assert.True(loading.transform.position.z > 0.2f);
		Assert.True(loading.rigidbody.angularVelocity.x > 0 && loading.transform.eulerAngles.x > 0);

		TimeKeeper keeper = new TimeKeeper(100);
		Assert.False(keeper.ShouldExecute);
		Thread.Sleep(150);
		Assert.True(keeper.ShouldExecute);
		keeper.Reset();
		Assert.False(keeper.ShouldExecute);
		keeper.ShouldExecute = true;
		Assert.True(keeper.ShouldExecute);
	}
}
