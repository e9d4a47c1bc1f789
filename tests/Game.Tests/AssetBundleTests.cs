using System.Net;
using System.Net.Sockets;
using Host;
using UnityEngine;
using Xunit;

// The test screen of the example scene (TestAssetBundle) against the asset bundles of the stand-in server's
// HTTP services, started here on a free port (a server already on 8080 may be another build's).
public class AssetBundleTests : GameRun
{
	[Fact]
	public void TheTestScreenPreloadsTheBundlesThenLoadsItsPictureAndScene()
	{
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		Server.HttpServices http = new Server.HttpServices(port);
		http.Start();
		try
		{
			Session examples = new Session("Examples", "m_downloadHostURL=http://127.0.0.1:" + port + "/");
			examples.Start();

			string screen = examples.Execute("click Load bundles to local");
			Assert.Contains("\"Load bundles to local\" [off]\n  \"Load scene\" [button]\n  \"Load Sprite\" [button]", screen);

			examples.Execute("click Load Sprite");
			Assert.Equal("dudley-bg", GameObject.Find("Quad").renderer.material.mainTexture.name);

			Assert.StartsWith("Test1 \"test1\"\n", examples.Execute("click Load scene"));
		}
		finally
		{
			http.Stop();
		}
	}
}
