using System;
using System.IO;
using Host;
using UnityEngine;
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

	// The view turned straight to that point, as a drag does.
	protected static void Look(Vector3 point)
	{
		vp_FPCamera camera = CSPlayerControllerScript.Instance.m_FPCamera;
		Vector3 to = point - camera.transform.position;
		camera.Yaw = (float)(Math.Atan2(to.x, to.z) * 180 / Math.PI);
		camera.Pitch = (float)(-Math.Atan2(to.y, Math.Sqrt(to.x * to.x + to.z * to.z)) * 180 / Math.PI);
		Engine.Run(0.02f);
	}

	public void Dispose()
	{
		Directory.Delete(m_Data, true);
	}
}
