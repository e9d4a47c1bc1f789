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

	// The start, then a new guest with the offered name and the first role, on the map.
	protected void StartAsGuest()
	{
		m_Session.Start();
		m_Session.Execute("click Buttons/Guest");
		m_Session.Execute("click NamePage/OK");
		m_Session.Execute("click Roles/Role1");
		m_Session.Execute("click RolePage/OK");
	}

	public void Dispose()
	{
		Directory.Delete(m_Data, true);
	}
}
