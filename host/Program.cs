/*
 * The host: plays the part of the Unity player. It loads the "Loading" scene, then reads one
 * command a line from standard input until quit or the end of input (see Device for the commands).
 *   dotnet run --project host -- [--seed N] [--data DIR] [--lang LANGUAGE]
 */
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		int seed = 0;
		string data = "save";
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
			else if (args[i] == "--data") data = args[i + 1];
			else if (args[i] == "--lang") UnityEngine.Application.systemLanguage = Enum.Parse<UnityEngine.SystemLanguage>(args[i + 1]);
		}
		Device device = Device.Boot(seed, data);
		string line;
		while (!device.Quit && (line = Console.ReadLine()) != null)
			device.Run(line);
		return 0;
	}
}
