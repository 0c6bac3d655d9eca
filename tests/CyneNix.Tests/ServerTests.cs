using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public sealed class ServerFixture : IDisposable
{
	public readonly string Address;
	public readonly AnalyticsServer Server;

	public ServerFixture()
	{
		Address = "http://127.0.0.1:" + FreePort();
		Server = new AnalyticsServer(Address + "/", "{\"pack2\":" + Game.SETTINGS.Replace("\"marks_monitor\":false", "\"marks_monitor\":true")
			+ ",\"off\":" + Game.SETTINGS.Replace("\"is_active\":true", "\"is_active\":false") + "}");
		// The accept loop runs on without being awaited and ends when Stop closes the listener.
		_ = Server.Serve();
	}

	public static int FreePort()
	{
		// Port 0 lets the system pick a free port, which is released at once for the caller to
		// use.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	public void Dispose()
	{
		Server.Stop();
	}
}

public class ServerTests : IClassFixture<ServerFixture>
{
	readonly AnalyticsServer server;

	public ServerTests(ServerFixture fixture)
	{
		server = fixture.Server;
		// Set again for each test, because the test with no server overwrites it.
		Environment.SetEnvironmentVariable("ANALYTICS_SERVER", fixture.Address);
	}

	CyneNix Registered()
	{
		CyneNix nix = Game.Start("pack2", true);
		Assert.True(Engine.RunFrames(Game.BOUND, () => nix.ID != "None"));
		return nix;
	}

	string[] Stored(string device)
	{
		lock (server)
		{
			// Stored ids are the device ID, an underscore and a number; the arg1 values come back
			// in the order the server stored them.
			return server.Events.Where(e => ((string)e["id"]).StartsWith(device + "_")).Select(e => (string)e["arg1"]).ToArray();
		}
	}

	[Fact]
	public void RegistrationStoresTheIdAndSettingsFromTheReply()
	{
		CyneNix nix = Registered();
		Assert.StartsWith("UID", nix.ID);
		Assert.True(nix.Settings.marks_monitor);
		Assert.Equal(new[] { nix.ID, JsonUtility.ToJson(nix.Settings) }, File.ReadAllLines(Path.Combine(Game.Folder, "settings.dat")));
	}

	[Fact]
	public void AnUnknownTokenLeavesTheDeviceUnregisteredAndStopsDelivery()
	{
		CyneNix nix = Game.Start("nobody", true);
		Assert.True(Engine.RunFrames(Game.BOUND, () => nix.ErrorData != null && nix.ErrorData.Contains("unknown app_token")));
		Assert.Contains("/events/reg/", nix.Error);

		lock (server)
		{
			// The token is made valid for 1000 frames, and the ID must still be None, so
			// registration is not tried again. It is removed before the assertion, so a failure
			// still leaves the server as it was.
			server.Apps["nobody"] = server.Apps["pack2"];
		}
		Engine.RunFrames(1000, () => nix.ID != "None");
		lock (server)
		{
			server.Apps.Remove("nobody");
		}
		Assert.Equal("None", nix.ID);
	}

	[Fact]
	public void AStoredDeviceRefreshesItsSettingsAndAnInactiveAppStopsDelivery()
	{
		CyneNix nix = Game.Start("pack2", true, "UIDstored");
		// The stored settings have marks_monitor off, and pack2 has it on, so this waits for a
		// refresh from the server.
		Assert.True(Engine.RunFrames(Game.BOUND, () => nix.Settings.marks_monitor));
		Assert.Contains("\"marks_monitor\":true", File.ReadAllText(Path.Combine(Game.Folder, "settings.dat")));

		nix = Game.Start("off", true, "UIDstored");
		Assert.True(Engine.RunFrames(Game.BOUND, () => !nix.Settings.is_active));
		lock (server)
		{
			// Turning the app back on for 100 frames must not reactivate the device, so no more
			// settings are fetched.
			server.Apps["off"]["is_active"] = true;
		}
		Engine.RunFrames(100, () => nix.Settings.is_active);
		lock (server)
		{
			server.Apps["off"]["is_active"] = false;
		}
		Assert.False(nix.Settings.is_active);
	}

	[Fact]
	public void DeliveryTakesAPassAPackAndAcceptedEventsLeaveTheQueue()
	{
		CyneNix nix = Registered();
		CyneNix.SendTask("a");
		CyneNix.SendTask("b");
		CyneNix.SendTask("c");

		// max_pack_size is 2, so the first pass takes a and b and leaves c for the next pass.
		Assert.True(Engine.RunFrames(Game.BOUND, () => nix.EventsCopy.Count < 3));
		Assert.Equal(new[] { "c" }, nix.EventsCopy.Select(e => e.arg1));
		Assert.Equal(new[] { "a", "b" }, Stored(nix.ID));
		Assert.True(Engine.RunFrames(Game.BOUND, () => nix.EventsCopy.Count == 0));
		Assert.Equal(new[] { "a", "b", "c" }, Stored(nix.ID));
	}

	[Fact]
	public void AnEventTheServerRejectsMovesToTheEndOfTheQueue()
	{
		CyneNix nix = Registered();
		Engine.Pause(true);
		// Type 99 is not one of the server's event types, so it is rejected. The first pack holds
		// bad and a: a is stored, and bad is moved behind b.
		string events = string.Join(",", new[] { (99, "bad"), (2, "a"), (2, "b") }.Select((e, i) =>
			"{\"type\":" + e.Item1 + ",\"id\":\"" + nix.ID + "_" + (i + 1) + "\",\"arg1\":\"" + e.Item2 + "\"}"));
		File.WriteAllText(Path.Combine(Game.Folder, "events.dat"), "{\"events\":[" + events + "]}");
		Engine.Pause(false);

		Assert.True(Engine.RunFrames(Game.BOUND, () => nix.EventsCopy.Count < 3));
		Assert.Equal(new[] { "b", "bad" }, nix.EventsCopy.Select(e => e.arg1));
		Assert.Equal(new[] { "a" }, Stored(nix.ID));
	}

	[Fact]
	public void AServerThatDoesNotAnswerLeavesAnErrorFile()
	{
		// A port freed just now has no listener, so the request fails as a network error.
		Environment.SetEnvironmentVariable("ANALYTICS_SERVER", "http://127.0.0.1:" + ServerFixture.FreePort());
		CyneNix nix = Game.Start("pack2", true);
		string file = Path.Combine(Game.Folder, "Errors", "Error.html");
		Assert.True(Engine.RunFrames(Game.BOUND, () => File.Exists(file)));
		Assert.Contains(nix.Error, File.ReadAllText(file));
	}
}
