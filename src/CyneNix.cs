/*
 * Collects gameplay analytics events into an in-memory queue, registers the device with a remote
 * analytics server and sends the queued events to it in batches. Data moves from the static Send*
 * helpers through SendEvent into the shared _events list, which the EventsDelivery coroutine
 * drains; the queue is also saved to disk on pause or quit and reloaded when play resumes. The
 * instance id and the server-provided settings are stored together in a settings file that is read
 * during Awake. Init must supply the application token before EventsDelivery will get past its
 * first wait loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

using System.IO;

public class CyneNix : MonoBehaviour
{

	/// <summary>
	/// Types of event; each type except EV_LOGIN_TYPE has its own on/off flag in CyneNixSettings,
	/// which SendEvent checks.
	/// </summary>
	public enum EGameEventType
	{
		ERROR = -1,
		MARK = 1,
		TASK,
		ACHIEVEMENT,
		LEVEL,
		PURCHASE,
        EV_LOGIN_TYPE
    }

    public enum EMilenixServerResponseStatus
	{
		ERROR = -1,
		SUCCESS = 1
	}

    /// <summary>
    /// Settings sent by the server at registration or refresh, and saved as JSON on the second line
    /// of the settings file.
    /// </summary>
    [Serializable]
    public class CyneNixSettings
	{
		public bool is_active;
		public bool tasks_monitor;
		public bool errors_monitor;
		public bool purchases_monitor;
		public bool achievements_monitor;
		public bool marks_monitor;
		public bool levels_monitor;
		public bool walkthrough_monitor;
		/// <summary>
		/// Seconds between settings-refresh attempts in EventsDelivery.
		/// </summary>
		public int ask_frequency;
		/// <summary>
		/// Seconds between batch sends in the delivery loop.
		/// </summary>
		public int delivery_frequency;
		/// <summary>
		/// Largest number of queued events sent in one request.
		/// </summary>
		public int max_pack_size;
	}

	/// <summary>
	/// One queued event, serialized with JsonUtility both for the server batch and for the events
	/// file.
	/// </summary>
	[Serializable]
	public struct MilenixAnalyticGameEvent
	{
		public EGameEventType type;
		/// <summary>
		/// Has the form "&lt;instance id&gt;_&lt;counter&gt;"; the server echoes it back so that
		/// RemoveSendedGameEvent can match results.
		/// </summary>
		public string id;
		public string arg1;
		public string arg2;
		public string arg3;
		public string arg4;
		public string arg5;
		/// <summary>
		/// Seconds since the Unix epoch, stored as text.
		/// </summary>
		public string timestamp;
	}

	[Serializable]
	private class MilenixServerResponseBase
	{
		public EMilenixServerResponseStatus status;
		public string msg;
	}

	[Serializable]
	private class RegistrationData
	{
		public string uid;
		public CyneNixSettings settings;
	}

	[Serializable]
	private class MilenixServerResponseReg : MilenixServerResponseBase
	{
		public RegistrationData data;
	}
	[Serializable]
	private class MilenixServerResponseSettings : MilenixServerResponseBase
	{
		public CyneNixSettings data;
	}
	[Serializable]
	private class MilenixServerResponseSendEvent : MilenixServerResponseBase
	{
		public List<MilenixAnalyticGameEventResponse> data;
	}

	/// <summary>
	/// Result for a single sent event; id refers to MilenixAnalyticGameEvent.id.
	/// </summary>
	[Serializable]
	public struct MilenixAnalyticGameEventResponse
	{
		public string id;
		public EMilenixServerResponseStatus result;
		public string dscr;
	}

	/// <summary>
	/// Wrapper type, because JsonUtility cannot serialize a bare list at top level.
	/// </summary>
	[Serializable]
	private class MilenixAnalyticEventsFile
	{
		public List<MilenixAnalyticGameEvent> events;
	}

 /// <summary>
 /// SetUniqueID raises it to the highest counter found in the reloaded queue, so new ids do not
 /// reuse saved ones.
 /// </summary>
 private static long UNIQUE_GLOBAL_TASK_ID = 0; // храним уникальный ID задачи по порядку

    /// <summary>
    /// "None" means not yet registered; SendEvent drops events and EventsDelivery keeps retrying
    /// registration while it holds this value.
    /// </summary>
    private string _ID = "None";
	private List<MilenixAnalyticGameEvent> _events = new List<MilenixAnalyticGameEvent>();
	/// <summary>
	/// Returns a new list, so callers cannot change the queue through it.
	/// </summary>
	public List<MilenixAnalyticGameEvent> EventsCopy
	{
		get { return new List<MilenixAnalyticGameEvent>(_events); }
	}

    private static string ApplicationToken ="";
    private static bool IsDebugMode = false;

    public static bool IS_ANALYTICS_INITIALIZED = false;

    /// <summary>
    /// The two file paths below sit inside this folder, which InternalInitialize creates under
    /// persistentDataPath.
    /// </summary>
    private const string MILENIX_ANALITICS_FOLDER = "/cynenix/";
    private const string EVENTS_FILE_PATH = "/cynenix/events.dat";
	private const string SETTINGS_FILE_PATH = "/cynenix/settings.dat";

	private const string ROOT_URL = "https://analytics.gamestudio.example/events/";
	private const string REG_URL = "https://analytics.gamestudio.example/events/reg/";
	private const string UPDATE_SETTINGS_URL = "https://analytics.gamestudio.example/events/get-settings/";
	private const string SEND_EVENTS_URL = "https://analytics.gamestudio.example/events/add/";

	private const int ASK_REG_FREQUENCY = 60; //in sec

	public string Error;
	public string ErrorData;
	private const string ERROR_FILE_PATH = "Errors/";
	private const string ERROR_FILE_NAME = "Error.html";

    private static CyneNix _instance = null;
	/// <summary>
	/// Creates a GameObject on first access when none exists; AddComponent runs Awake, which
	/// already assigns _instance.
	/// </summary>
	public static CyneNix Instance {
		get {
			if (_instance == null) {
				GameObject go = new GameObject();
				go.name = "CyneNix";
				go.AddComponent<CyneNix>();
				_instance = go.GetComponent<CyneNix>();
			}
			return _instance;
		}
	}

	public string ID {
		get { return _ID; }
	}

    private CyneNixSettings _settings;
	public CyneNixSettings Settings {
		get { return _settings; }
	}

	private Coroutine m_EventsDeliveryCoroutine;

	/// <summary>
	/// Keeps a single instance alive across scene loads and destroys any later copy before it
	/// initializes.
	/// </summary>
	void Awake ()
	{
        if (!Application.isPlaying)
            return;
        
		if (_instance != null) {
			Debug.LogWarning("Destroying duplicate CyneNix object - only one is allowed per scene!");
			Destroy(gameObject);
			return;
		}
		_instance = this;
		DontDestroyOnLoad(gameObject);
		InternalInitialize();
	}

	public void OnApplicationFocus(bool hasFocus)
	{
	}

	/// <summary>
	/// Unpausing reloads the queue and restarts delivery; pausing stops delivery and writes the
	/// queue to disk.
	/// </summary>
	public void OnApplicationPause(bool paused)
	{
		if (paused) {
			StopAnalytics();
		} else {
			StartAnalytics();
		}
	}

	public void OnApplicationQuit()
	{
		StopAnalytics();
	}


	protected void Init()
    {
      
	}

	/// <summary>
	/// Accessing Instance here forces the singleton to exist; the instance Init it calls does
	/// nothing.
	/// </summary>
	public static void Init(string applicationToken, bool isTestMode = false)
	{
		ApplicationToken = applicationToken;
		IsDebugMode = isTestMode;
		Instance.Init();

		IS_ANALYTICS_INITIALIZED = true;
	}

	
//------------------------------------------------------------------------
	void InternalInitialize()
	{
        // Creates the storage folder if needed and loads the saved id and settings; it does not
        // start delivery.
        if (!Application.isPlaying)
            return;
        
		if (! Directory.Exists(Application.persistentDataPath + MILENIX_ANALITICS_FOLDER)) {
			Directory.CreateDirectory(Application.persistentDataPath + MILENIX_ANALITICS_FOLDER);
		}

        LoadSettings();
	}

	/// <summary>
	/// Loading must run before SetUniqueID, which scans the reloaded queue for the highest counter.
	/// </summary>
	void StartAnalytics()
	{
		LoadEventsFromFile();
		SetUniqueID();
		m_EventsDeliveryCoroutine = StartCoroutine(EventsDelivery());
	}

	/// <summary>
	/// Example: with _ID "UID5" and queued ids "UID5_7" and "UID5_12", removing "UID5_" leaves 7
	/// and 12, so the counter becomes 12 and the next id is "UID5_13". Ids that do not parse are
	/// skipped.
	/// </summary>
	private void SetUniqueID()
	{
		string s = _ID + "_";
		
		for (int i = 0; i < _events.Count; i++)
		{
			long n;
			if (long.TryParse(_events[i].id.Replace(s, ""), out n))
			{
				if (n > UNIQUE_GLOBAL_TASK_ID)
				{
					UNIQUE_GLOBAL_TASK_ID = n;
				}
			}
		}
	}
	
	/// <summary>
	/// Stops delivery before saving so that the saved queue is the final state.
	/// </summary>
	private void StopAnalytics()
	{
		StopDeliveryCoroutine();
		SaveEventsToFile();
	}

	void StopDeliveryCoroutine()
	{
		if (m_EventsDeliveryCoroutine != null) {
			StopCoroutine(m_EventsDeliveryCoroutine);
		}
		m_EventsDeliveryCoroutine = null;
	}

	/// <summary>
	/// Whole seconds since 1970-01-01 UTC, truncated to int.
	/// </summary>
	static int GetLocalTimestamp()
	{
		return (int)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;
	}

    /// <summary>
    /// Example: a 1080x1920 screen at 480 dpi measures 2.25 by 4 inches, giving a diagonal of about
    /// 4.59.
    /// </summary>
    static float GetDeviceDiagonalSizeInInches()
    {
        float screenWidth = Screen.width / Screen.dpi;
        float screenHeight = Screen.height / Screen.dpi;
        return Mathf.Sqrt(Mathf.Pow(screenWidth, 2) + Mathf.Pow(screenHeight, 2));
    }

	/// <summary>
	/// Sends a POST when a form is given and a GET otherwise. The callback runs only when the
	/// response parses; after a network, HTTP or parse failure the caller's response variable stays
	/// null.
	/// </summary>
	IEnumerator RequestMilenixServer<T>(string url, WWWForm form, Action<T> response)
		where T : MilenixServerResponseBase
	{
		{
			UnityWebRequest www;

			if (form != null) {
				www = UnityWebRequest.Post(url, form);
			}else {
				www = UnityWebRequest.Get(url);
			}

			yield return www.SendWebRequest();

			// On a transport error the message and body are kept in Error/ErrorData and written to
			// the error file.
			if (www.isNetworkError || www.isHttpError)
			{
				Debug.LogError("===== www.isNetworkError =" + www.isNetworkError + " www.isHttpError = " + www.isHttpError );
				Error = www.error;
				ErrorData = www.downloadHandler.text;
				SaveErrorToFile(www.error, www.downloadHandler.text);
			} else {
				Error = "";
				ErrorData = "";

				try
				{
					var rv = JsonUtility.FromJson<T>(www.downloadHandler.text);
					// A status of ERROR is recorded, but the callback still gets the parsed
					// response so that callers can react to it.
					if (rv.status == EMilenixServerResponseStatus.ERROR)
					{
						Debug.LogWarning("=== RequestMilenixServer(): url = " + url + ", Response.status == ERROR: " + www.downloadHandler.text);
						Error = "=== RequestMilenixServer(): url = " + url;
						ErrorData = "Response.status == ERROR: " + www.downloadHandler.text;
					}
					response(rv);
				}
				catch (Exception e)
				{
					Debug.LogError("=== ParseMilenixResponse() Exception: " + e);
				}
			}

			www.Dispose();
		}
	}

	/// <summary>
	/// Runs four phases in order: wait for a token, register until an id is known, refresh the
	/// settings once when the id came from disk, and then loop forever sending batches.
	/// </summary>
	IEnumerator EventsDelivery()
    {
        // Worked out before registration, so a device that registers in this run skips the refresh
        // phase.
        bool IsNeedUpdateSettings = _ID != "None";

		while (ApplicationToken == "")
		{
			Debug.LogWarning("=== CyneNix not set ApplicationToken, please call  CyneNix.Instance.Init(ApplicationToken)");
			yield return new WaitForSeconds(1);
		}


		// Retries every ASK_REG_FREQUENCY seconds, including when there is no connection.
		while (_ID == "None")
		{
			if (IsHasInternetConnection())
			{
				MilenixServerResponseReg response = null;
				 WWWForm form = new  WWWForm();

				form.AddField("app_token", ApplicationToken);
				form.AddField("platform", Application.platform.ToString());
				form.AddField("device_model", SystemInfo.deviceModel);
				form.AddField("screen_width", Screen.width.ToString());
				form.AddField("screen_height", Screen.height.ToString());
				form.AddField("screen_inch", GetDeviceDiagonalSizeInInches().ToString() );

				yield return StartCoroutine(RequestMilenixServer<MilenixServerResponseReg>(REG_URL, form, x => response = x));

				// The server either marked the app inactive or returned an error status, so
				// delivery is stopped.
				if ((response != null && response.status == EMilenixServerResponseStatus.SUCCESS && !response.data.settings.is_active)
				    || (response != null && response.status == EMilenixServerResponseStatus.ERROR))
				{
					StopDeliveryCoroutine();
					yield return null;
				}

				// The id and settings are accepted only when the uid starts with "UID".
				if (response != null && response.data.settings.is_active && response.status == EMilenixServerResponseStatus.SUCCESS && response.data.uid.StartsWith("UID"))
				{
					_ID = response.data.uid;
					_settings = response.data.settings;
					SaveSettings();
				}
			}
			yield return new WaitForSeconds(ASK_REG_FREQUENCY);
		}

        // Waits ask_frequency seconds between attempts until an active settings object is
        // received.
        while (IsNeedUpdateSettings)
        {
            if (IsHasInternetConnection())
            {
                MilenixServerResponseSettings response = null;
                WWWForm form = new WWWForm();

                form.AddField("app_token", ApplicationToken);

                yield return StartCoroutine(RequestMilenixServer<MilenixServerResponseSettings>(UPDATE_SETTINGS_URL, form, x => response = x));

                if (response != null && response.status == EMilenixServerResponseStatus.SUCCESS && !response.data.is_active)
                {
                    _settings = response.data;
                    SaveSettings();
                    StopDeliveryCoroutine();
                    yield return null;
                }

                if (response != null && response.status == EMilenixServerResponseStatus.ERROR)
                {
                    StopDeliveryCoroutine();
                    yield return null;
                }

                if (response != null && response.data.is_active && response.status == EMilenixServerResponseStatus.SUCCESS)
                {
                    _settings = response.data;
                    SaveSettings();
                    IsNeedUpdateSettings = false;
                }
            }

            yield return new WaitForSeconds(_settings.ask_frequency);
        }

		// Sends only when the settings are active, the device is reachable and events are queued.
		while (true)
		{
			if (_instance.Settings.is_active && IsHasInternetConnection() && _events.Count > 0)
			{
				// Example: with max_pack_size 50, a queue of 120 sends the first 50 and a queue of
				// 30 sends all 30.
				int pack_count = (_events.Count >= _instance.Settings.max_pack_size) ? _instance.Settings.max_pack_size : _events.Count;
				// Builds the JSON array by hand from the individually serialized events.
				string events = "[";
				for (int i = 0; i < pack_count; ++i)
				{
					if (i > 0)
					{
						events += ",";
					}
					events += JsonUtility.ToJson(_events[i]);
				}
				events += "]";

				MilenixServerResponseSendEvent response = null;
   				WWWForm form = new WWWForm();

				form.AddField("app_token", ApplicationToken);

				form.AddField("app_instance_id", _ID);
				form.AddField("events", events);

				yield return StartCoroutine(RequestMilenixServer<MilenixServerResponseSendEvent>(SEND_EVENTS_URL, form, x => response = x));
				if (response != null && response.status == EMilenixServerResponseStatus.SUCCESS)
				{
					// Events are removed only after the server confirms them per id; unconfirmed
					// ones stay for the next pass.
					RemoveSendedGameEvent(response.data);
				}

			}
			yield return new WaitForSeconds(_instance.Settings.delivery_frequency);
		}
	}

	/// <summary>
	/// For each result, finds the first queued event with the same id. SUCCESS removes it; ERROR
	/// moves it to the end of the queue so other events go out first; any other result leaves it
	/// where it is.
	/// </summary>
	void RemoveSendedGameEvent(List<MilenixAnalyticGameEventResponse> data)
	{
		if (data != null)
		{
			for (int i = 0; i < data.Count; ++i)
			{
				for (int j = 0; j < _events.Count; ++j)
				{
					if (data[i].id == _events[j].id)
					{
						if (data[i].result == EMilenixServerResponseStatus.SUCCESS)
						{
							_events.RemoveAt(j);
							break;
						}else if (data[i].result == EMilenixServerResponseStatus.ERROR)
						{
							var tmp = _events[j];
							_events.RemoveAt(j);
							_events.Add(tmp);
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Silently drops the event in debug mode, before settings or an id exist, when the app is
	/// inactive, or when the flag for its type is off.
	/// </summary>
	void SendEvent(EGameEventType type, string arg1, string arg2, string arg3, string arg4, string arg5)
	{
		if (IsDebugMode)
		{
			return;
		}

		if (_instance.Settings == null)
		{
			return;
		}

		if (_ID == "None")
		{
			return;
		}

		if (! _instance.Settings.is_active)
		{
			return;
		}

		var is_type_active = false;
		switch (type)
		{
			case EGameEventType.TASK:
				is_type_active = _instance.Settings.tasks_monitor;
				break;
			case EGameEventType.MARK:
				is_type_active = _instance.Settings.marks_monitor;
				break;
			case EGameEventType.PURCHASE:
				is_type_active = _instance.Settings.purchases_monitor;
				break;
			case EGameEventType.LEVEL:
				is_type_active = _instance.Settings.levels_monitor;
				break;
			case EGameEventType.ACHIEVEMENT:
				is_type_active = _instance.Settings.achievements_monitor;
				break;
			case EGameEventType.ERROR:
				is_type_active = _instance.Settings.errors_monitor;
				break;
            // Login events skip the per-type flag check.
            case EGameEventType.EV_LOGIN_TYPE:
		        is_type_active = true;
                break;
            default:
				Debug.LogError("=== CyneNix cant find EGameEventType : " + type);
				return;
		}

		if (!is_type_active)
		{
			return;
		}

		var ev = new MilenixAnalyticGameEvent();
		ev.type = type;
		// The counter is incremented before use, so ids start at _ID + "_1" on a fresh counter.
		ev.id = _ID + "_" + (++UNIQUE_GLOBAL_TASK_ID);
		ev.arg1 = arg1;
		ev.arg2 = arg2;
		ev.arg3 = arg3;
		ev.arg4 = arg4;
		ev.arg5 = arg5;
		ev.timestamp = GetLocalTimestamp().ToString();
		_events.Add(ev);

	}

	public static void SetDebugMode(bool value)
	{
		IsDebugMode = value;
	}

	public static void SendTask(string arg1, string arg2 = "", string arg3 = "", string arg4 = "", string arg5 = "")
	{
		Instance.SendEvent(EGameEventType.TASK, arg1, arg2, arg3, arg4, arg5);
	}

	public static void SendMark(string arg1, string arg2 = "", string arg3 = "", string arg4 = "", string arg5 = "")
	{
		Instance.SendEvent(EGameEventType.MARK, arg1, arg2, arg3, arg4, arg5);
	}

	public static void SendPurchase(string arg1, string arg2 = "", string arg3 = "", string arg4 = "", string arg5 = "")
	{
		Instance.SendEvent(EGameEventType.PURCHASE, arg1, arg2, arg3, arg4, arg5);
	}

	public static void SendLevel(string arg1, string arg2 = "", string arg3 = "", string arg4 = "", string arg5 = "")
	{
		Instance.SendEvent(EGameEventType.LEVEL, arg1, arg2, arg3, arg4, arg5);
	}

	public static void SendAchievement(string arg1, string arg2 = "", string arg3 = "", string arg4 = "", string arg5 = "")
	{
		Instance.SendEvent(EGameEventType.ACHIEVEMENT, arg1, arg2, arg3, arg4, arg5);
	}

	public static void SendSocialLogin(string arg1, string arg2 = "", string arg3 = "", string arg4 = "", string arg5 = "")
	{
		Instance.SendEvent(EGameEventType.EV_LOGIN_TYPE, arg1, arg2, arg3, arg4, arg5);
	}

	public static void SendError(string arg1)
	{
		Instance.SendEvent(EGameEventType.ERROR, arg1, "", "", "", "");
	}

	/// <summary>
	/// Writes two lines, the id and then the settings JSON, which is the layout LoadSettings
	/// expects.
	/// </summary>
	private void SaveSettings()
	{
        StreamWriter file = File.CreateText(Application.persistentDataPath + SETTINGS_FILE_PATH);
        file.WriteLine(_ID);
        file.WriteLine(JsonUtility.ToJson(_settings));
        file.Close();
	}

	/// <summary>
	/// Needs at least two lines; if the JSON fails to parse with ArgumentException, _ID and
	/// _settings keep their current values.
	/// </summary>
	private void LoadSettings()
    {
        if (File.Exists(Application.persistentDataPath + SETTINGS_FILE_PATH))
        {
            string[] lines = File.ReadAllLines(Application.persistentDataPath + SETTINGS_FILE_PATH);
            if (lines.Length >= 2)
            {
                try
                {
                    CyneNixSettings settings = JsonUtility.FromJson<CyneNixSettings>(lines[1]);
                    _ID = lines[0];
                    _settings = settings;
                }
                catch (ArgumentException)
                {
                }
            }
        }
    }

    /// <summary>
    /// Serializes the live list through the wrapper and overwrites any earlier file.
    /// </summary>
    private void SaveEventsToFile()
    {
        MilenixAnalyticEventsFile data = new MilenixAnalyticEventsFile();
        data.events = _events;
        File.WriteAllText(Application.persistentDataPath + EVENTS_FILE_PATH, JsonUtility.ToJson(data));
    }


    /// <summary>
    /// If the file is missing or unreadable the current queue is kept.
    /// </summary>
    private void LoadEventsFromFile()
    {
        if (File.Exists(Application.persistentDataPath + EVENTS_FILE_PATH))
        {
            try
            {
                MilenixAnalyticEventsFile data = JsonUtility.FromJson<MilenixAnalyticEventsFile>(File.ReadAllText(Application.persistentDataPath + EVENTS_FILE_PATH));
                if (data != null && data.events != null)
                {
                    // Replaces the in-memory queue wholesale with the stored list.
                    _events = data.events;
                }
            }
            catch (ArgumentException)
            {
            }
        }
    }

    /// <summary>
    /// Each error replaces the file of the last one.
    /// </summary>
    private void SaveErrorToFile(string error,string text)
    {
        // Stored at persistentDataPath + "/cynenix/Errors/Error.html"; CreateDirectory does
        // nothing when the folder already exists.
        string folder = Application.persistentDataPath + MILENIX_ANALITICS_FOLDER + ERROR_FILE_PATH;
        Directory.CreateDirectory(folder);
        File.WriteAllText(folder + ERROR_FILE_NAME, error + "\n" + text);
    }
    #region DEBUG

    //ONLY FOR TEST
    public void ResetSettingsOnlyForDebug()
    {
        // Clears the id, the queue and both files so the next start registers again; the static
        // counter is not reset.
        StopDeliveryCoroutine();

        _ID = "None";
        _events = new List<MilenixAnalyticGameEvent>();

        if (File.Exists(Application.persistentDataPath + SETTINGS_FILE_PATH))
            File.Delete(Application.persistentDataPath + SETTINGS_FILE_PATH);

        if (File.Exists(Application.persistentDataPath + EVENTS_FILE_PATH))
            File.Delete(Application.persistentDataPath + EVENTS_FILE_PATH);

        _settings = null;
        
    }

    /// <summary>
    /// Reruns folder setup and settings loading, then starts delivery, as a resume would.
    /// </summary>
    public void ActivateOnlyForDebug()
	{
		InternalInitialize();
		StartAnalytics();
    }

#endregion
    /// <summary>
    /// Checks only that the device reports a network route, not that the server can be reached.
    /// </summary>
    private static bool IsHasInternetConnection()
    {

        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
            return true;

        return false;
    }
}
