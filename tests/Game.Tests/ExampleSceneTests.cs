/*
 * Checks the components that the Examples scene places and the battle pieces placed by the game's
 * own level views. The first class starts its own session of that scene in the constructor. Its
 * download host points at a closed local port, so no asset bundle ever loads. FireFrames steps the
 * engine frame by frame and records the fire sprite only when it changes. The second class uses
 * the inherited guest session and the map instead, and covers the demo stage, the combined floor
 * and the arrows shown for off-view zombies.
 */
using System.Collections.Generic;
using Host;
using UnityEngine;
using Xunit;

// The example scene: the components that only a scene places, each running there.
public class ExampleSceneTests : GameRun
{
	// The bundle host is a port where nothing listens, whatever else runs on this machine.
	readonly Session m_Examples = new Session("Examples", "m_downloadHostURL=http://127.0.0.1:1/");

	public ExampleSceneTests()
	{
		// xUnit makes a new instance for each test, so each test starts with a freshly loaded
		// scene.
		m_Examples.Start();
	}

	[Fact]
	public void TheSpinnerTurnsTheFireStepsAndLoopsAndTheFpsCounts()
	{
		float before = m_Examples.Find("Spinner").transform.localEulerAngles.z;
		m_Examples.Execute("wait 0.5");
		// Adding 360 and taking the remainder wraps the difference into 0–360, so a turn past zero
		// still measures right: from 350 to 35 gives (35 − 350 + 360) % 360 = 45.
		Assert.Equal(45f, (m_Examples.Find("Spinner").transform.localEulerAngles.z - before + 360f) % 360f, 0);

		// Going from Fire3 back to Fire1 shows that the range loops.
		Assert.Contains("Fire3,Fire1,Fire2", FireFrames(m_Examples));
		Assert.Contains("Fps \"50\"", m_Examples.Screen("Fps"));
	}

	[Fact]
	public void SplinesVisibilityAndEffectsRun()
	{
		// Splitting on the marker gives one more piece than there are matches, so subtracting one
		// counts the turned line clones.
		Assert.Equal(11, m_Examples.Screen("Path").Split("Line(Clone) <Line> turned").Length - 1);
		Assert.Equal(5f, m_Examples.Find("Roaches/Cockroach(Clone)").transform.position.z, 3);
		Assert.Contains("Seen \"Seen\"", m_Examples.Screen(null));
		Assert.True(m_Examples.Find("Sparks").GetComponent<ParticleSystem>().m_IsPlaying);
		Assert.InRange(m_Examples.Find("Credits/List").transform.localPosition.y, 200f, 203f);
		Assert.NotEqual(m_Examples.Find("Neon/1").GetComponent<UISprite>().alpha, m_Examples.Find("Neon/2").GetComponent<UISprite>().alpha);
	}

	[Fact]
	public void TheTestScreensButtonsStayOffWithoutTheBundleHost()
	{
		string screen = m_Examples.Execute("click Load bundles to local");

		Assert.Contains("\"Load bundles to local\" [off]", screen);
		Assert.Contains("\"Load scene\" [off]", screen);
		Assert.False(AssetLoader.instance.isReady);
	}

	// Started with no frame range, the fire steps through every sprite of its atlas and loops.
	[Fact]
	public void WithNoRangeTheFireStepsThroughTheWholeAtlasAndLoops()
	{
		// Both indexes at -1 mean no frame range is set.
		Session examples = new Session("Examples", "m_downloadHostURL=http://127.0.0.1:1/", "m_StartIndex=-1", "m_EndIndex=-1");
		examples.Start();

		Assert.Contains("Fire1,Fire2,Fire3,Fire1,Fire2", FireFrames(examples));
	}

	// The fire's sprites over 50 frames, each change once.
	static string FireFrames(Session examples)
	{
		List<string> frames = new List<string>();
		// With 50 frames and only changes recorded, a sprite held for several frames appears once:
		// A, A, B, B, A gives "A,B,A".
		for (int i = 0; i < 50; i++)
		{
			Engine.Step();
			string frame = examples.Find("Fire").GetComponent<UISprite>().spriteName;
			if (frames.Count == 0 || frames[frames.Count - 1] != frame)
			{
				frames.Add(frame);
			}
		}
		return string.Join(",", frames);
	}
}

// Components that the battle's views place, and the demo stage.
public class BattleSceneTests : GameRun
{
	[Fact]
	public void TheDemoStageSpawnsZombiesUpToItsLimit()
	{
		StartAsGuest();
		m_Session.Execute("level 430101");
		m_Session.Execute("click Level/Begin");
		// Waits up to 10 × 2 seconds for four zombies. The extra 4 seconds that follow would let a
		// fifth zombie appear if the limit did not hold.
		for (int i = 0; i < 10 && CSGameUIManager.Instance.m_ZombieList.Count < 4; i++)
		{
			m_Session.Execute("wait 2");
		}
		m_Session.Execute("wait 4");

		Assert.Equal("Test", CSPlayerControllerScript.Instance.m_NowPlayMode);
		Assert.Equal(4, CSGameUIManager.Instance.m_ZombieList.Count);
		Assert.Equal(4, CSDemoStageManager.Instance.m_LevelZombieCount);
	}

	[Fact]
	public void TheFloorsStaticMeshesAreCombinedIntoOne()
	{
		StartAsGuest();
		m_Session.Execute("click 400101/MapItem(Clone)");
		m_Session.Execute("click Level/Begin");

		Transform floor = GameObject.Find("Static").transform;
		Mesh mesh = floor.GetComponent<MeshFilter>().sharedMesh;
		// Combining leaves no child objects under the floor. Two quads remain, with eight vertices
		// and twelve indices; the second quad's indices are the first quad's offset by 4.
		Assert.Equal(0, floor.childCount);
		Assert.Equal(new[] { 0, 2, 1, 2, 3, 1, 4, 6, 5, 6, 7, 5 }, mesh.triangles);
		Assert.True(mesh.vertices[3] == new Vector3(6f, 2f, 26f));
		Assert.True(mesh.vertices[4] == new Vector3(4f, 0f, 15f));
		Assert.True(mesh.normals[4] == new Vector3(-1f, 0f, 0f));
		Assert.Equal(8, mesh.uv.Length);
	}

	static Vector3 Level(Vector3 direction)
	{
		// Drops the height before normalizing, so comparisons between directions ignore the view's
		// pitch.
		return new Vector3(direction.x, 0f, direction.z).normalized;
	}

	[Fact]
	public void AZombieOutOfViewAfterATurnShowsItsArrow()
	{
		StartAsGuest();
		m_Session.Execute("click 400101/MapItem(Clone)");
		m_Session.Execute("click Level/Begin");
		string screen = m_Session.Execute("drag Camera 600 0");
		for (int i = 0; i < 20 && !screen.Contains("ArrowLeft <ArrowLeft>"); i++)
		{
			screen = m_Session.Execute("wait 0.5");
		}

		Assert.Contains("ArrowLeft <ArrowLeft>", screen);
		Assert.Contains(CSGameUIManager.Instance.m_ZombieList, z => !z.GetComponent<CSZombieBaseScript>().m_IsZombieVisible);

		// Turned back, a zombie come up in front of the player is in view, its feet below the view.
		m_Session.Execute("drag Camera -600 0");
		Transform camera = CSPlayerControllerScript.Instance.m_FPCamera.transform;
		// A zombie counts as near when it is within 2.5 units and its flat direction has a dot
		// product above 0.9 with the camera's flat forward direction, about 26 degrees off centre
		// at most.
		System.Predicate<GameObject> near = z => Vector3.Distance(z.transform.position, camera.position) < 2.5f
			&& Vector3.Dot(Level(camera.forward), Level(z.transform.position - camera.position)) > 0.9f;
		// Waits up to 30 seconds for such a zombie to come up.
		for (int i = 0; i < 30 && !CSGameUIManager.Instance.m_ZombieList.Exists(near); i++)
		{
			m_Session.Execute("wait 1");
		}
		Assert.True(CSGameUIManager.Instance.m_ZombieList.Find(near).GetComponent<CSZombieBaseScript>().m_IsZombieVisible);
	}
}
