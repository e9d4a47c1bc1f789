// The start: opens the first scene (or the scene its arguments name, with the settings they give:
// online, bundles, movie, NAME=VALUE), runs it until the screen settles, prints it, then runs one
// command a line from standard input (see README.md) and prints the screen after each.
using System;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Session session;
			string screen;
			try
			{
				session = new Session(args);
				session.Shown = shown => Console.WriteLine("--- showing\n" + shown);
				screen = session.Start();
			}
			catch (ArgumentException e)
			{
				Console.WriteLine("! " + e.Message);
				return 2;
			}
			Console.WriteLine("--- screen\n" + screen);
			string line;
			while (!session.Quit && (line = Console.ReadLine()) != null)
			{
				if (line.Trim() == "quit")
				{
					break;
				}
				try
				{
					Console.WriteLine("--- screen\n" + session.Execute(line));
				}
				catch (ArgumentException e)
				{
					Console.WriteLine("! " + e.Message);
				}
			}
			return 0;
		}
	}
}
