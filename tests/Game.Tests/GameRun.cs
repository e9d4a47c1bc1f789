using System;
using System.IO;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A run of the game as the start makes it, with its own saved data, for one test.
public class GameRun : IDisposable
{
	protected readonly Session m_Session = new Session();
	readonly string m_Data = Directory.CreateTempSubdirectory("game-test").FullName;

	public GameRun()
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", m_Data);
	}

	public void Dispose()
	{
		Directory.Delete(m_Data, true);
	}
}
