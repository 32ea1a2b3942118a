// Test helpers: a start of the game in this process, through the start's own code, without real time.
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
}
