// Stand-in for the analytics server that CyneNix reports to, which can't be had here: a small
// HttpListener program on loopback that registers devices, hands out the settings of the apps in
// apps.json and stores the events that it is sent.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Web;

public class AnalyticsServer
{
	// The values of CyneNix.EGameEventType.
	static readonly int[] EVENT_TYPES = { -1, 1, 2, 3, 4, 5, 6 };

	// Requests are answered under a lock on the server; change these under it too.
	public readonly Dictionary<string, JsonObject> Apps;
	public readonly Dictionary<string, NameValueCollection> Devices = new Dictionary<string, NameValueCollection>();
	public readonly List<JsonObject> Events = new List<JsonObject>();

	readonly HttpListener listener = new HttpListener();

	public static void Main(string[] args)
	{
		string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
		AnalyticsServer server = new AnalyticsServer(prefix, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "apps.json")));
		Console.WriteLine("Analytics server stand-in on " + prefix);
		server.Serve().Wait();
	}

	/// <summary>
	/// appsJson maps each app token to its settings, with CyneNixSettings's field names.
	/// </summary>
	public AnalyticsServer(string prefix, string appsJson)
	{
		Apps = JsonSerializer.Deserialize<Dictionary<string, JsonObject>>(appsJson);
		listener.Prefixes.Add(prefix);
		listener.Start();
	}

	public async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context = await listener.GetContextAsync();
			NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
			JsonObject reply;
			lock (this)
			{
				reply = Answer(context.Request.Url.AbsolutePath, form);
			}
			context.Response.StatusCode = reply == null ? 404 : 200;
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(reply == null ? "{}" : reply.ToJsonString()));
			context.Response.Close();
		}
	}

	public void Stop()
	{
		listener.Close();
	}

	// Null for a path that the server doesn't serve.
	JsonObject Answer(string path, NameValueCollection form)
	{
		string token = form["app_token"] ?? "";
		if (path != "/events/reg/" && path != "/events/get-settings/" && path != "/events/add/")
		{
			return null;
		}
		if (!Apps.ContainsKey(token))
		{
			return Fail("unknown app_token");
		}
		if (path == "/events/reg/")
		{
			string uid = "UID" + Guid.NewGuid().ToString("N");
			Devices[uid] = form;
			return Reply(new JsonObject { ["uid"] = uid, ["settings"] = Apps[token].DeepClone() });
		}
		if (path == "/events/get-settings/")
		{
			return Reply(Apps[token].DeepClone());
		}
		string device = form["app_instance_id"] ?? "";
		if (!Devices.ContainsKey(device))
		{
			return Fail("unknown app_instance_id");
		}
		JsonArray events = null;
		try
		{
			events = JsonNode.Parse(form["events"] ?? "") as JsonArray;
		}
		catch (JsonException)
		{
		}
		return events == null ? Fail("events do not parse") : Reply(Store(device, events));
	}

	// One result per event, by its id; an event that is stored already, sent again with the same
	// id, timestamp and arguments, is not stored twice.
	JsonArray Store(string device, JsonArray events)
	{
		JsonArray results = new JsonArray();
		foreach (JsonNode node in events)
		{
			JsonObject ev = node as JsonObject;
			string id = ev?["id"] is JsonValue idValue && idValue.TryGetValue(out string text) ? text : "";
			bool known = ev?["type"] is JsonValue typeValue && typeValue.TryGetValue(out int type) && Array.IndexOf(EVENT_TYPES, type) >= 0;
			string dscr = id == "" ? "empty id" : known ? "" : "unknown type";
			if (dscr == "" && !Events.Exists(e => JsonNode.DeepEquals(e, ev)))
			{
				Events.Add(ev);
				Console.WriteLine(device + " " + id + " type " + ev["type"] + " args " + ev["arg1"] + "|" + ev["arg2"] + "|" + ev["arg3"] + "|" + ev["arg4"] + "|" + ev["arg5"] + " at " + ev["timestamp"]);
			}
			results.Add(new JsonObject { ["id"] = id, ["result"] = dscr == "" ? 1 : -1, ["dscr"] = dscr });
		}
		return results;
	}

	static JsonObject Reply(JsonNode data)
	{
		return new JsonObject { ["status"] = 1, ["msg"] = "", ["data"] = data };
	}

	static JsonObject Fail(string msg)
	{
		return new JsonObject { ["status"] = -1, ["msg"] = msg };
	}
}
