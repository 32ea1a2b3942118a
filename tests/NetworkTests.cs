using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class NetworkTests
{
	static string[] Rows(string screen) => Regex.Matches(screen, "text TElement \"(.*)\"").Select(m => m.Groups[1].Value).ToArray();
	static string Text(string screen, string kind) => Regex.Match(screen, kind + " \"(.*?)\"").Groups[1].Value;

	const string Vehicle = @"(?:Car|Cab|Van|UtilityTruck|Truck)\(Clone\)";

	static Vector3[] At(string screen, string name) => Regex.Matches(screen, "object " + name + @" \((.*), (.*), (.*)\)")
		.Select(m => new Vector3(float.Parse(m.Groups[1].Value), float.Parse(m.Groups[2].Value), float.Parse(m.Groups[3].Value))).ToArray();

	/// <summary>Steers into the lane of the nearest vehicle ahead until the end menu; the first vehicle, whose swerve
	/// is decided under 15 ahead, is dodged towards the given lane until a slot comes through InsertSlot.</summary>
	static void Drive(Proc p, string bike, int dodge)
	{
		Stopwatch watch = Stopwatch.StartNew();
		for (string s; !(s = p.Do("show")).Contains("object EndMenu"); Thread.Sleep(50))
		{
			Assert.True(watch.Elapsed.TotalSeconds < 40, s);
			Vector3 b = At(s, Regex.Escape(bike)).Single();
			Vector3[] all = At(s, Vehicle);
			Assert.DoesNotContain(all, v => all.Any(w => Math.Abs(w.z - v.z) is > 0.01f and < 5));
			Vector3[] ahead = all.Where(v => v.z > b.z + 3).OrderBy(v => v.z).ToArray();
			if (ahead.Length == 0)
				continue;
			Vector3 v = ahead[0];
			int lane = v.z < b.z + 15 && !p.Log.ToString().Contains("Slot Added") ? dodge : Utility.PositionToTrack(v.x);
			float dx = Utility.TrackToPosition(lane) - b.x;
			if (lane != Utility.PositionToTrack(b.x))
				p.Do("tilt " + Math.Sign(dx), "wait " + (Math.Round(Math.Abs(dx) * 7.5) / 30).ToString(CultureInfo.InvariantCulture), "tilt 0");
		}
	}

	/// <summary>Shows the screen until the status text is the last one given, and checks that it went through the others
	/// in order; "Connecting..." lasts until the server answers, often less than a frame on this machine.</summary>
	static void Statuses(Proc p, params string[] expected)
	{
		List<string> seen = new List<string>();
		for (Stopwatch watch = Stopwatch.StartNew(); seen.LastOrDefault() != expected[^1];)
		{
			Assert.True(watch.Elapsed.TotalSeconds < 40, string.Join(", ", seen));
			string status = Text(p.Do(seen.Count == 0 ? "" : "wait 0.25", "show"), "text StatusText");
			if (status != seen.LastOrDefault())
				seen.Add(status);
		}
		Assert.Equal(expected.Where(s => s != "Connecting..." || seen.Contains(s)), seen);
	}

	[Fact]
	public void TheLobbyConnectsRetriesListsThePlayersAndTakesANewName()
	{
		using Processes ps = new Processes();
		Proc first = ps.Player();
		Statuses(first, "Connecting...", "Failed Retry in 15Sec");
		string screen = first.Do("tap Start", "tap Multiplayer", "show");
		Assert.Contains("PlayerSelect(Clone)", screen);
		Assert.DoesNotContain("Multiplayers(Clone)", screen);

		ps.Server();
		Proc second = ps.Player();
		Statuses(second, "Connecting...", "Connected...", "Ready...");
		screen = second.Do("tap Start", "tap Multiplayer", "show");
		Assert.Empty(Rows(screen));

		Statuses(first, "Failed Retry in 15Sec", "Connecting...", "Connected...", "Ready...");
		string firstScreen = first.Do("tap Multiplayer", "show");
		Assert.Equal(new[] { Text(screen, "field TextField") }, Rows(firstScreen));
		Assert.Equal(new[] { Text(firstScreen, "field TextField") }, Rows(second.Do("show")));
		first.Do("type Rider", "wait 0.5");
		Assert.Equal(new[] { "Rider" }, Rows(second.Do("tap Back", "tap Start", "tap Multiplayer", "show")));
		first.Quit();
		second.Until("text TElement", false);
	}

	/// <summary>Presses and lets go on the list's row with this text.</summary>
	static void TapRow(TScroller list, string text)
	{
		Rect r = list.transform.Cast<Transform>().Select(t => t.guiText).Single(g => g && g.text == text).GetScreenRect();
		Engine.Pointer(r.x + r.width / 2, r.y + r.height / 2, true);
		Play.Do("wait 0.04", "release");
	}

	[Fact]
	public void ThePlayerListReloadsAndKeepsItsSelectionInStepWhenARowGoes()
	{
		Play.Start();
		GameObject manager = Play.Find("MenuManager");
		manager.SendMessage("OnMultiPlayer");
		TScroller list = Play.Find("TScroller").GetComponent<TScroller>();
		list.AddItems(new[] { "A", "B", "C" });
		list.AddItems(new[] { "D", "E", "F" });
		Assert.Equal(new[] { "D", "E", "F" }, Rows(Play.Do("wait 0.1", "show")));
		TapRow(list, "F");
		manager.SendMessage("OnPhotonPlayerDisconnected", new PhotonPlayer { name = "F" });
		TapRow(list, "D");
		Assert.Equal("D", TScroller.selString);
		Assert.Single(Regex.Matches(Play.Do("show"), "tappable TElement"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public async Task TwoPlayersMeetRideWithSharedTrafficPauseTogetherAndSeeBothScores()
	{
		using Processes ps = new Processes();
		ps.Server();
		Proc a = ps.Player();
		a.Until("Connected...");
		a.Do("wait 2");
		Proc b = ps.Player();
		a.Until("Ready...");
		b.Until("Ready...");
		b.Do("tap Info");
		Assert.Contains("text LoadingStatus \"Processing...\"", a.Do("tap Start", "tap Multiplayer", "tap TElement", "tap Play", "show"));
		b.Until("text LoadingStatus \"Processing..\"");
		Assert.DoesNotContain("CreditsPage", b.Do("wait 1.5", "show"));

		string[] own = new[] { a, b }.Select(p =>
		{
			string[] bikes = Regex.Matches(p.Until("tappable PauseButton"), @"object (NetBiker\(Clone\)\d+)").Select(m => m.Groups[1].Value).ToArray();
			Assert.Equal(2, bikes.Length);
			return Assert.Single(bikes, n => p.Do("show " + n).Split('\n')[0].Contains("BikerCamera"));
		}).ToArray();
		Assert.NotEqual(own[0], own[1]);
		string[] shown = new[] { a, b }.Select(p => p.Do("show")).ToArray();
		foreach (string bike in own)
			Assert.Equal(Text(shown[0], "texture " + Regex.Escape(bike)), Text(shown[1], "texture " + Regex.Escape(bike)));

		a.Do("tap PauseButton");
		b.Until("object PauseMenu(Clone)");
		a.Until("object PauseMenu(Clone)");
		a.Do("tap Resume");
		b.Until("object PauseMenu(Clone)", false);
		await Task.WhenAll(Task.Run(() => Drive(a, own[0], 0)), Task.Run(() => Drive(b, own[1], 2)));

		string[] ends = new[] { a, b }.Select(p =>
		{
			p.Until("text TElement \"2.");
			return p.Do("wait 2.1", "show");
		}).ToArray();
		foreach (var (p, s) in new[] { (a, ends[0]), (b, ends[1]) })
		{
			Assert.Contains("Slot Added", p.Log.ToString());
			Assert.DoesNotContain("Error:", p.Log.ToString());
			Assert.Matches("object " + Vehicle, p.Log.ToString());
			Assert.All(Rows(s), r => Assert.Matches(@"^\d\.  .{10} - \d+$", r));
			Assert.Equal(Rows(ends[0]).Select(r => r[4..]).Order(), Rows(s).Select(r => r[4..]).Order());
			Assert.Contains(Rows(s), r => r.Contains(Text(s, "text UserName")) && r.EndsWith(" - " + Text(s, "text ScoreText")));
		}
		foreach (string bike in own)
			Assert.True((At(ends[0], Regex.Escape(bike)).Single() - At(ends[1], Regex.Escape(bike)).Single()).sqrMagnitude < 0.04f);

		a.Do("tap ScoreClose");
		a.Until("text TElement", false);
		a.Do("tap ScoreOpen");
		Assert.Equal(Rows(ends[0]), Rows(a.Until("text TElement \"2.")));
	}

	/// <summary>Runs this process's frames, leaving the network time to answer, until the condition holds.</summary>
	static void Until(Func<bool> ok)
	{
		for (Stopwatch watch = Stopwatch.StartNew(); !ok(); Thread.Sleep(100))
		{
			Assert.True(watch.Elapsed.TotalSeconds < 30);
			Play.Do("wait 0.5");
		}
	}

	/// <summary>Kills the server and lets this process's client see the drop, as later tests expect no server.</summary>
	static void Drop(Processes ps)
	{
		ps.Dispose();
		Until(() => !PhotonNetwork.connected);
	}

	[Fact]
	public void ALinkerFromAnotherClientBlocksTheMainMenuForGood()
	{
		Processes ps = new Processes();
		try
		{
			ps.Server();
			string dir = ps.Dir();
			Proc p = ps.Player(dir);
			Assert.Contains("object MainMenu(Clone)", p.Until("Ready..."));
			Play.Start();
			Until(() => PhotonNetwork.room != null);
			Play.Find("MenuManager").GetComponent<PhotonView>().RPC("Linker", PhotonTargets.Others, "Blaker");
			string screen = p.Until("object MainMenu(Clone)", false);
			Assert.Contains("text StatusText \"Connecting...\"", screen);
			Assert.DoesNotContain("tappable", screen);
			Assert.Contains("BkerBlk\tBlaker", File.ReadAllText(Path.Combine(dir, "PlayerPrefs.txt")));
			p.Quit();
			screen = ps.Player(dir).Do("show");
			Assert.DoesNotContain("MainMenu(Clone)", screen);
			Assert.DoesNotContain("tappable", screen);
		}
		finally
		{
			Drop(ps);
		}
	}

	static int Offset() => int.Parse(Regex.Match(Play.Do("wait 0.1", "show"), "label MenuManager \"Time Offset: (-?\\d+)").Groups[1].Value);

	[Fact]
	public void ServerTimeShowsTheOffsetToTheServersClockAndTestBaseMakesARoomOfFour()
	{
		Processes ps = new Processes();
		try
		{
			Play.Start();
			Until(() => MainMenu.StatusText.text.Contains("Failed"));
			int launched = Environment.TickCount;
			ps.Server();
			GameObject tester = new GameObject("Tester");
			tester.active = false;
			tester.AddComponent<TestBase>().AutoConnect = true;
			tester.active = true;
			Until(() => PhotonNetwork.room != null);
			Assert.Equal(4, PhotonNetwork.room.maxPlayers);

			Play.Find("MenuManager").AddComponent<ServerTime>();
			int offset = Offset();
			Assert.InRange(-offset, launched, Environment.TickCount);
			Play.Do("click fetch");
			Thread.Sleep(1000);
			Assert.InRange(offset - Offset(), 500, 1500);
		}
		finally
		{
			Drop(ps);
		}
	}
}
