using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine stand-in is one world per process: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
	/// <summary>
	/// The start's scene for a new player (or the one named). The push server address goes to the
	/// loopback port given, or to a free one where nothing listens.
	/// </summary>
	public static Scene Build(int proxyPort = 0, string player = null)
	{
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + (proxyPort == 0 ? FreePort() : proxyPort));
		return new Scene(player ?? "test-" + Guid.NewGuid().ToString("N"));
	}

	public static int FreePort()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		var port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	/// <summary>Steps until the condition holds or the game seconds run out; pause waits real time.</summary>
	public static bool Until(Func<bool> condition, float seconds, int pause = 0)
	{
		for (var end = Time.time + seconds; !condition(); Thread.Sleep(pause))
		{
			if (Time.time > end)
			{
				return false;
			}
			Engine.Step();
		}
		return true;
	}

	public static EnemyController Arrived(Scene scene, GameObject prefab)
	{
		var enemy = scene.Spawn(prefab);
		Assert.True(Until(() => enemy.hasBeenSpawned == 1, 10));
		return enemy;
	}

	/// <summary>The console from now on; the push server writes to it from its own threads.</summary>
	public static Func<string> Log()
	{
		var log = new StringWriter();
		var writer = TextWriter.Synchronized(log);
		Console.SetOut(writer);
		Console.SetError(writer);
		return () =>
		{
			lock (writer)
			{
				return log.ToString();
			}
		};
	}
}
