using System;
using StandIn;

/// <summary>The program's start: registers the scenes, loads Title and plays the typed commands (see README.md).</summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		Scenes.RegisterPrefabs();
		Runtime.Start("Title");
		Front.Run(Console.In);
	}
}
