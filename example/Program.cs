// The host's part of the game: starts a scene (default: the boot scene, Title) and reads commands, one a line.
using System;

public static class Program
{
	public static void Main (string[] args)
	{
		Host host = new Host (Console.Out);
		host.Start (args.Length > 0 ? args [0] : Scenes.BuildOrder [0]);
		string line;
		while ((line = Console.ReadLine ()) != null)
			if (!host.Command (line)) break;
	}
}
