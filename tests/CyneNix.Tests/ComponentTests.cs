using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ComponentTests
{
	[Fact]
	public void SendCallsQueueEventsWithIdsInOrder()
	{
		CyneNix nix = Game.Start("token", false, "UIDrec");
		CyneNix.SendTask("quest", "done");
		CyneNix.SendLevel("3");
		CyneNix.SendSocialLogin("mail");

		var events = nix.EventsCopy;
		Assert.Equal(new[] { CyneNix.EGameEventType.TASK, CyneNix.EGameEventType.LEVEL, CyneNix.EGameEventType.EV_LOGIN_TYPE }, events.Select(e => e.type));
		// Ids are the stored ID, an underscore and a number; the first number is read back and the
		// next two must follow it, e.g. UIDrec_41, then UIDrec_42 and UIDrec_43.
		long first = long.Parse(events[0].id.Substring("UIDrec_".Length));
		Assert.Equal(new[] { "UIDrec_" + first, "UIDrec_" + (first + 1), "UIDrec_" + (first + 2) }, events.Select(e => e.id));
		Assert.Equal("done", events[0].arg2);
	}

	[Fact]
	public void EventsAreDroppedInDebugModeUnregisteredOrWithTheirMonitorOff()
	{
		CyneNix nix = Game.Start("token", false, "UIDdrop");
		// Game.SETTINGS turns marks_monitor off, so this mark must not be queued, and neither must
		// the task sent in debug mode.
		CyneNix.SendMark("menu");
		CyneNix.SetDebugMode(true);
		CyneNix.SendTask("quest");
		CyneNix.SetDebugMode(false);
		Assert.Empty(nix.EventsCopy);
		CyneNix.SendTask("quest");
		Assert.Single(nix.EventsCopy);

		// Without a stored ID and with no network, the device stays unregistered and the task must
		// be dropped.
		nix = Game.Start("token", false);
		CyneNix.SendTask("quest");
		Assert.Empty(nix.EventsCopy);
	}

	[Fact]
	public void PauseSavesTheQueueAndResumeLoadsItBack()
	{
		CyneNix nix = Game.Start("token", false, "UIDpause");
		CyneNix.SendTask("quest");
		Engine.Pause(true);
		string file = Path.Combine(Game.Folder, "events.dat");
		Assert.Contains("\"" + nix.EventsCopy[0].id + "\"", File.ReadAllText(file));

		// Swaps the saved queue for one event numbered 900000; after resuming, the next id must
		// continue from it.
		File.WriteAllText(file, "{\"events\":[{\"type\":2,\"id\":\"UIDpause_900000\",\"arg1\":\"stored\"}]}");
		Engine.Pause(false);
		CyneNix.SendTask("next");
		Assert.Equal(new[] { "UIDpause_900000", "UIDpause_900001" }, nix.EventsCopy.Select(e => e.id));
	}

	[Fact]
	public void SettingsThatDoNotParseLeaveTheDeviceUnregistered()
	{
		CyneNix nix = Game.Start("token", false, "UIDbad", "{\"is_active\":tru");
		Assert.Equal("None", nix.ID);
		Assert.Null(nix.Settings);
	}

	[Fact]
	public void ASecondCyneNixIsDestroyedAndInstanceStaysTheFirst()
	{
		CyneNix first = Game.Start("token", false);
		CyneNix second = new GameObject().AddComponent<CyneNix>();
		// Uses the overloaded ==, since only it counts a destroyed object as null; the reference
		// itself is not null.
		Assert.True(second == null);
		Assert.Same(first, CyneNix.Instance);
	}
}
