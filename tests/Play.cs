// Test helpers: a start of the game in this process, through the start's own code, without real time.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	/// <summary>A new start with empty PlayerPrefs unless a file is given; frames run as fast as they can.</summary>
	public static void Start(string prefs = null, params string[] args)
	{
		Program.RealTime = false;
		PlayerPrefs.FilePath = prefs ?? Path.GetTempFileName();
		Program.Start(args);
	}

	public static string Do(params string[] commands) => string.Concat(commands.Select(Program.Do));

	public static GameObject Find(string name) => GameObject.Find(name);

	/// <summary>Start, Single Player and the countdown; with no traffic, only the slots a test adds.</summary>
	public static void Ride(bool traffic = false, params string[] args)
	{
		Start(null, args);
		Do("tap Start", "tap SinglePlayer", "wait 3.5");
		Assert.Equal(GameStates.Running, Preference.GameState);
		if (!traffic)
		{
			VechiclesManager.SlotList.ForEach(s => s.MakeDead());
			VechiclesManager.SlotList.Clear();
		}
	}

	/// <summary>A slot this far ahead of the bike, with a vehicle id per lane (-1 none).</summary>
	public static VechiclesSlot Slot(float ahead, float left, float middle, float right)
	{
		VechiclesSlot slot = new VechiclesSlot(Game.bTrans.position.z + ahead, new[] { new Vector3(left, middle, right) });
		VechiclesManager.SlotList.Add(slot);
		Do("wait 0.1");
		return slot;
	}

	/// <summary>Rides into a vehicle put in the bike's lane; returns once the ride has ended.</summary>
	public static void Crash()
	{
		Do("tilt 0", "wait 3");
		Slot(6, -1, 0, -1);
		for (int i = 0; i < 90 && Preference.GameState == GameStates.Running; i++)
			Do("wait 0.033");
	}

	/// <summary>What the scripts and the plugin stand-in print while the action runs.</summary>
	public static string Output(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter sw = new StringWriter();
		Console.SetOut(sw);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(old);
		}
		return sw.ToString();
	}
}
