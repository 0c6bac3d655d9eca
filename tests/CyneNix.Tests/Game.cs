using System;
using System.IO;
using UnityEngine;
using Xunit;

// The tests share the one CyneNix, as a game does, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
	public const int BOUND = 3000;
	public static readonly string Data = Path.Combine(Path.GetTempPath(), "cynenix-tests-" + Environment.ProcessId);
	public static readonly string Folder = Path.Combine(Data, "cynenix");

	// Every monitor but marks on; packs of two.
	public const string SETTINGS = "{\"is_active\":true,\"tasks_monitor\":true,\"errors_monitor\":true,\"purchases_monitor\":true,\"achievements_monitor\":true,\"marks_monitor\":false,\"levels_monitor\":true,\"walkthrough_monitor\":true,\"ask_frequency\":1,\"delivery_frequency\":5,\"max_pack_size\":2}";

	/// <summary>
	/// Begins a test through the component's own debug calls; with a stored ID the device is
	/// registered already, as settings.dat in persistentDataPath makes it.
	/// </summary>
	public static CyneNix Start(string token, bool reachable, string storedId = null, string settings = SETTINGS)
	{
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Data);
		Application.internetReachability = reachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		CyneNix.Init(token);
		CyneNix.Instance.ResetSettingsOnlyForDebug();
		if (storedId != null)
		{
			File.WriteAllLines(Path.Combine(Folder, "settings.dat"), new[] { storedId, settings });
		}
		CyneNix.Instance.ActivateOnlyForDebug();
		return CyneNix.Instance;
	}
}
