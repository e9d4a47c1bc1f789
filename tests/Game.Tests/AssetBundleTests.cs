using Host;
using UnityEngine;
using Xunit;

// The test screen of the example scene (TestAssetBundle) against the stand-in server's asset bundles.
[Collection("Server")]
public class AssetBundleTests : GameRun
{
	readonly Session m_Examples = new Session("Examples");

	[Fact]
	public void TheTestScreenPreloadsTheBundlesThenLoadsItsPictureAndScene()
	{
		m_Examples.Start();

		string screen = m_Examples.Execute("click Load bundles to local");
		Assert.Contains("\"Load bundles to local\" [off]\n  \"Load scene\" [button]\n  \"Load Sprite\" [button]", screen);

		m_Examples.Execute("click Load Sprite");
		Assert.Equal("dudley-bg", GameObject.Find("Quad").renderer.material.mainTexture.name);

		Assert.StartsWith("Test1 \"test1\"\n", m_Examples.Execute("click Load scene"));
	}
}
