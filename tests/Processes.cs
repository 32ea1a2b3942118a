// Test helpers: the game server and the players as processes of their own, run from the test output folder.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

/// <summary>A process whose output a background reader collects line by line.</summary>
sealed class Proc
{
	public readonly Process Process;
	/// <summary>All that it printed and was read so far.</summary>
	public readonly StringBuilder Log = new StringBuilder();
	readonly BlockingCollection<string> lines = new BlockingCollection<string>();
	int marks;

	public Proc(string dll, string dir)
	{
		Process = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, dll))
			{ WorkingDirectory = dir, RedirectStandardInput = true, RedirectStandardOutput = true });
		Process.OutputDataReceived += (_, e) =>
		{
			if (e.Data == null)
				lines.CompleteAdding();
			else
				lines.Add(e.Data);
		};
		Process.BeginOutputReadLine();
	}

	/// <summary>Reads up to a line that has the text and returns what it read; fails on a minute's silence.</summary>
	public string Read(string text)
	{
		int start = Log.Length;
		string line;
		do
		{
			Assert.True(lines.TryTake(out line, 60000), "No \"" + text + "\" in:\n" + Log.ToString(start, Log.Length - start));
			Log.AppendLine(line);
		}
		while (!line.Contains(text));
		return Log.ToString(start, Log.Length - start);
	}

	/// <summary>Runs the commands in the start and returns what they printed; an unknown command marks the end.</summary>
	public string Do(params string[] commands)
	{
		string mark = "end" + ++marks + ".";
		Process.StandardInput.WriteLine(string.Join("\n", commands) + "\n" + mark);
		return Read("Unknown command: " + mark);
	}

	/// <summary>Shows the screen every half second until it has the text (or, with has false, no longer has it).</summary>
	public string Until(string text, bool has = true)
	{
		Stopwatch watch = Stopwatch.StartNew();
		string screen = Do("show");
		while (screen.Contains(text) != has)
		{
			Assert.True(watch.Elapsed.TotalSeconds < 40, (has ? "No " : "Still ") + text + " in:\n" + screen);
			screen = Do("wait 0.5", "show");
		}
		return screen;
	}

	/// <summary>Ends its input, as a player leaves the start.</summary>
	public void Quit()
	{
		Process.StandardInput.Close();
		Assert.True(Process.WaitForExit(10000));
	}
}

/// <summary>The server and players of one test, each player in a working directory of its own (so its own
/// PlayerPrefs.txt); Dispose kills them all.</summary>
sealed class Processes : IDisposable
{
	readonly List<Proc> all = new List<Proc>();
	readonly List<string> dirs = new List<string>();

	public void Server()
	{
		all.Add(new Proc("PhotonServer.dll", AppContext.BaseDirectory));
		all[^1].Read("listening");
	}

	public string Dir()
	{
		dirs.Add(Directory.CreateTempSubdirectory().FullName);
		return dirs[^1];
	}

	public Proc Player(string dir = null)
	{
		all.Add(new Proc("Host.dll", dir ?? Dir()));
		return all[^1];
	}

	public void Dispose()
	{
		foreach (Proc p in all)
			if (!p.Process.HasExited)
			{
				p.Process.Kill(true);
				p.Process.WaitForExit();
			}
		all.Clear();
		dirs.ForEach(d => Directory.Delete(d, true));
		dirs.Clear();
	}
}
