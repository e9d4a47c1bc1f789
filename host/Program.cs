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
			try
			{
				session = new Session(args);
			}
			catch (ArgumentException e)
			{
				Console.WriteLine("! " + e.Message);
				return 2;
			}
			session.Shown = screen => Console.WriteLine("--- showing\n" + screen);
			Console.WriteLine("--- screen\n" + session.Start());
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
