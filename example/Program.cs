// Starts the game: the load scene, then one command a line from standard input (see README).
using System;
using System.Linq;

public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Keyboard = args.Contains("--keyboard");
		Host.Start();
		string line;
		while ((line = Console.ReadLine()) != null && Host.Execute(line)) { }
	}
}
