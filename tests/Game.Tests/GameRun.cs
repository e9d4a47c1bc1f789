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

	protected static CSPlayerControllerScript Player { get { return CSPlayerControllerScript.Instance; } }

	// The start, then a new guest with the offered name and the first role, on the map.
	protected void StartAsGuest()
	{
		CreateGuest(m_Session, null, "Role1");
	}

	// The start, then a new guest named so (or with the offered name) with that role, on the map.
	protected static void CreateGuest(Session session, string name, string role)
	{
		SignUp(session, "Guest", name, role);
	}

	// The start, then a new player by that login button, named so (or with the offered name), with that role.
	protected static void SignUp(Session session, string login, string name, string role)
	{
		session.Start();
		session.Execute("click Buttons/" + login);
		if (name != null)
		{
			session.Execute("type NamePage/Name " + name);
		}
		session.Execute("click NamePage/OK");
		session.Execute("click Roles/" + role);
		session.Execute("click RolePage/OK");
	}

	// A drag over the view turns it to that point.
	protected static void Aim(Session session, Vector3 point)
	{
		vp_FPCamera camera = Player.m_FPCamera;
		Vector3 to = point - camera.transform.position;
		double yaw = Math.Atan2(to.x, to.z) * 180 / Math.PI;
		double pitch = -Math.Atan2(to.y, Math.Sqrt(to.x * to.x + to.z * to.z)) * 180 / Math.PI;
		session.Execute(FormattableString.Invariant($"drag Camera {(yaw - camera.Yaw) * 10} {(camera.Pitch - pitch) * 10}"));
	}

	// The view turned straight to that point, as a drag does.
	protected static void Look(Vector3 point)
	{
		vp_FPCamera camera = Player.m_FPCamera;
		Vector3 to = point - camera.transform.position;
		camera.Yaw = (float)(Math.Atan2(to.x, to.z) * 180 / Math.PI);
		camera.Pitch = (float)(-Math.Atan2(to.y, Math.Sqrt(to.x * to.x + to.z * to.z)) * 180 / Math.PI);
		Engine.Run(0.02f);
	}

	// What the run printed (the game's log, the start's lines); run may read it as it grows.
	protected static string Output(Action<StringWriter> run)
	{
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try
		{
			run(output);
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	public void Dispose()
	{
		Directory.Delete(m_Data, true);
	}
}
