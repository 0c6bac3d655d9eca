// The start of CyneNix outside the engine: this program plays the engine's part (frames, quit)
// and a game's (Init and the Send* calls).
// Usage: Example TOKEN [type:arg1[:arg2...]]... with type task, mark, purchase, level,
// achievement, login or error.
using System;
using UnityEngine;

static class Example
{
	// 300 s of game time.
	const int FRAME_BOUND = 3000;

	static void Main(string[] args)
	{
		CyneNix.Init(args[0]);
		Engine.RunFrames(FRAME_BOUND, () => CyneNix.Instance.ID != "None");

		for (int i = 1; i < args.Length; i++)
		{
			string[] parts = args[i].Split(':');
			string[] a = new string[6];
			for (int n = 1; n < a.Length; n++)
			{
				a[n] = n < parts.Length ? parts[n] : "";
			}
			switch (parts[0])
			{
				case "task": CyneNix.SendTask(a[1], a[2], a[3], a[4], a[5]); break;
				case "mark": CyneNix.SendMark(a[1], a[2], a[3], a[4], a[5]); break;
				case "purchase": CyneNix.SendPurchase(a[1], a[2], a[3], a[4], a[5]); break;
				case "level": CyneNix.SendLevel(a[1], a[2], a[3], a[4], a[5]); break;
				case "achievement": CyneNix.SendAchievement(a[1], a[2], a[3], a[4], a[5]); break;
				case "login": CyneNix.SendSocialLogin(a[1], a[2], a[3], a[4], a[5]); break;
				case "error": CyneNix.SendError(a[1]); break;
				default: Console.Error.WriteLine("Unknown event type: " + parts[0]); break;
			}
		}

		Engine.RunFrames(FRAME_BOUND, () => CyneNix.Instance.EventsCopy.Count == 0);
		Application.Quit();
		Console.WriteLine("ID: " + CyneNix.Instance.ID);
		Console.WriteLine("Events queued: " + CyneNix.Instance.EventsCopy.Count);
		Console.WriteLine("Error: " + CyneNix.Instance.Error);
	}
}
