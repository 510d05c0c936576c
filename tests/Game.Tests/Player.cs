using System;
using System.IO;

/// <summary>Plays the game through the host as a player would: commands in, what it prints out.</summary>
public class Player
{
	public readonly string Data;
	public Device Device;

	public Player(int seed = 1, string data = null)
	{
		Data = data ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Path.GetRandomFileName());
		Capture(() => Device = Device.Boot(seed, Data));
	}

	/// <summary>Runs the commands, one a line, and returns what the host printed.</summary>
	public string Do(string commands)
	{
		return Capture(() =>
		{
			foreach (string line in commands.Split('\n')) if (!Device.Quit) Device.Run(line);
		});
	}

	/// <summary>What the host prints while the action runs.</summary>
	public static string Capture(Action a)
	{
		TextWriter old = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		try { a(); }
		finally { Console.SetOut(old); }
		return w.ToString();
	}
}
