/*
 * Sends HTTP requests to one fixed server as coroutines, which run on a hidden component that is
 * created on first use and kept across scene loads. The public static methods get, post, login,
 * rename and poll each start a coroutine that adds a "Sid" header read from PlayerPrefs, and adds
 * a Basic Authorization header only when both credential constants are non-empty. While the
 * response code stays 0, get, post and rename retry up to 15 times one second apart, then report
 * no connection and stop every coroutine. A successful login or rename stores the returned sid in
 * PlayerPrefs, and later requests read it from there. poll starts a new coroutine for each cycle
 * and keeps the current one for each URL in the polls dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class APIWrapper : MonoBehaviour
{
    /// <summary>
    /// Callbacks get the HTTP status code, which is 0 when no response arrived, and the response
    /// body parsed by JSONObject.Parse.
    /// </summary>
    public delegate void httpCallback(long _code, JSONObject _message);

    private static APIWrapper m_Instance = null;
    private const string url = "https://api.game.example/";
    private static APIWrapper instance
    {
        get
        {
            // Unity's overloaded null check means a destroyed instance is also replaced by a new
            // one here.
            if (m_Instance == null)
            {
                GameObject _instance = new GameObject("APIWrapper");
                // All coroutines run on this component, so it is hidden, never saved and survives
                // scene changes; destroying it would end every pending request.
                _instance.hideFlags = HideFlags.HideAndDontSave;
                DontDestroyOnLoad(_instance);
                m_Instance = _instance.AddComponent<APIWrapper>();
            }
            return m_Instance;
        }
    }

    const string htaUser = "";
    const string htaPW = "";
    static string m_htaBase64;
    static string htaBase64
    {
        get
        {
            if (m_htaBase64 == null)
            {
                // Built once and cached: "Basic " followed by the Base64 of the ASCII bytes of
                // user and password joined by a colon.
                m_htaBase64 = "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(htaUser + ":" + htaPW));
            }
            return m_htaBase64;
        }
    }

    public static string serverUrl
    {
        get
        {
            return url;
        }
    }

    /// <summary>
    /// With a 1 s interval and 15 retries, a dead connection means one attempt plus up to 15
    /// retries, so about 15 seconds of waiting before noConnectionError is called.
    /// </summary>
    const float retryInterval = 1; // s
    const int maxRetries = 15;

    /// <summary>
    /// Maps each polled URL to the coroutine currently scheduled for it; internalPoll replaces the
    /// entry on every cycle, so stopPoll always stops the latest one.
    /// </summary>
    Dictionary<string, Coroutine> polls = new Dictionary<string, Coroutine>();
    /// <summary>
    /// Time.time of the last poll that got any response; it starts at 0, so a failed poll more than
    /// 15 s after startup reports the error at once.
    /// </summary>
    static float lastConnectedPoll = 0;
    /// <summary>
    /// Set by terminateAllConnections; get, post and rename clear it when they start, so a new
    /// request can retry after an earlier shutdown.
    /// </summary>
    static bool stopAll = false;

    // Lifecycle Methods
    void OnApplicationPause(bool _pause)
    {

    }

    /// <summary>
    /// Sends a "logout" GET without a callback when the application quits.
    /// </summary>
    void OnApplicationQuit()
    {
        get("logout", null);
    }

    // GET, POST & LOGIN
    public static void get(string _url, httpCallback _callback = null)
    {
        // _url is joined to the server base URL; the callback is optional.
        instance.StartCoroutine(internalGet(_url, _callback));
    }

    static IEnumerator internalGet(string _url, httpCallback _callback)
    {
        UnityWebRequest request = UnityWebRequest.Get(System.IO.Path.Combine(url, _url));

        stopAll = false;
        if (htaUser.Length > 0 && htaPW.Length > 0)
        {
            request.SetRequestHeader("Authorization", htaBase64);
        }
        // Uses an empty Sid when no sid has been stored yet.
        request.SetRequestHeader("Sid", PlayerPrefs.GetString("sid", string.Empty));
        yield return request.Send();
        // Code 0 means no HTTP response arrived. A new request is built for each attempt because a
        // UnityWebRequest can be sent only once.
        if (request.responseCode == 0)
        {
            for (int i = 0; i < maxRetries; i++)
            {
                // The check comes before the wait, so once a retry gets a response the loop ends
                // without waiting again.
                if (request.responseCode != 0 || stopAll)
                {
                    break;
                }
                yield return new WaitForSeconds(retryInterval);
                request = UnityWebRequest.Get(System.IO.Path.Combine(url, _url));
                if (htaUser.Length > 0 && htaPW.Length > 0)
                {
                    request.SetRequestHeader("Authorization", htaBase64);
                }
                request.SetRequestHeader("Sid", PlayerPrefs.GetString("sid", string.Empty));
                yield return request.Send();
            }
            // If all 15 retries fail, the connection error is shown and every coroutine and poll
            // is stopped.
            if (request.responseCode == 0)
            {
                errorMessageManager.noConnectionError();
                terminateAllConnections();
            }
        }

        // The callback also runs for error codes, so the caller must check the code itself.
        if (_callback != null)
        {
            _callback(request.responseCode, JSONObject.Parse(request.downloadHandler.text));
        }
    }

    public static void post(string _url, Dictionary<string, string> _form, httpCallback _callback)
    {
        instance.StartCoroutine(internalPost(_url, _form, _callback));
    }

    /// <summary>
    /// Works like internalGet, but posts the same form fields on every attempt.
    /// </summary>
    static IEnumerator internalPost(string _url, Dictionary<string, string> _form, httpCallback _callback)
    {
        UnityWebRequest request = UnityWebRequest.Post(System.IO.Path.Combine(url, _url), _form);

        stopAll = false;
        if (htaUser.Length > 0 && htaPW.Length > 0)
        {
            request.SetRequestHeader("Authorization", htaBase64);
        }
        request.SetRequestHeader("Sid", PlayerPrefs.GetString("sid", string.Empty));
        yield return request.Send();
        if (request.responseCode == 0)
        {
            for (int i = 0; i < maxRetries; i++)
            {
                if (request.responseCode != 0 || stopAll)
                {
                    break;
                }
                yield return new WaitForSeconds(retryInterval);
                request = UnityWebRequest.Post(System.IO.Path.Combine(url, _url), _form);
                if (htaUser.Length > 0 && htaPW.Length > 0)
                {
                    request.SetRequestHeader("Authorization", htaBase64);
                }
                request.SetRequestHeader("Sid", PlayerPrefs.GetString("sid", string.Empty));
                yield return request.Send();
            }
            if (request.responseCode == 0)
            {
                errorMessageManager.noConnectionError();
                terminateAllConnections();
            }
        }

        if (_callback != null)
        {
            _callback(request.responseCode, JSONObject.Parse(request.downloadHandler.text));
        }
    }

    public static void login(string _username, httpCallback _callback)
    {
        instance.StartCoroutine(internalLogin(_username, null, null, _callback));
    }

    public static void login(string _email, string _password, httpCallback _callback)
    {
        instance.StartCoroutine(internalLogin(null, _email, _password, _callback));
    }

    /// <summary>
    /// Makes a single attempt with no retries and does not reset stopAll.
    /// </summary>
    static IEnumerator internalLogin(string _username, string _email, string _password, httpCallback _callback)
    {
        Dictionary<string, string> _form = new Dictionary<string, string>();
        // A non-null email selects the email/password form; otherwise only the name is sent.
        if (_email != null)
        {
            _form.Add("email", _email);
            _form.Add("password", _password);
        }
        else
        {
            _form.Add("name", _username);
        }
        UnityWebRequest request = UnityWebRequest.Post(System.IO.Path.Combine(url, "login"), _form);

        if (htaUser.Length > 0 && htaPW.Length > 0)
        {
            request.SetRequestHeader("Authorization", htaBase64);
        }
        // A name login sends the sid stored for that name; for example, "player1" reads the key
        // "player1sid".
        if (_username != null)
        {
            request.SetRequestHeader("Sid", PlayerPrefs.GetString(_username + "sid", string.Empty));
        }
        yield return request.Send();
        JSONObject _json = JSONObject.Parse(request.downloadHandler.text);
        // On success the sid is stored under the returned name plus "sid", for later name logins,
        // and under "sid", which every other request reads.
        if (request.responseCode == 200 && _json != null)
        {
            PlayerPrefs.SetString(_json.GetString("name") + "sid", _json.GetString("sid"));
            PlayerPrefs.SetString("sid", _json.GetString("sid"));
        }
        else if (_json != null && _json.GetObject("error") != null && _json.GetObject("error").GetString("message").Contains("login04"))
        {
            PlayerPrefs.DeleteKey(_username + "sid");
            PlayerPrefs.DeleteKey("sid");
        }

        if (_callback != null)
        {
            _callback(request.responseCode, _json);
        }
    }

    public static void rename(string _username, httpCallback _callback)
    {
        instance.StartCoroutine(internalRename(_username, _callback));
    }

    /// <summary>
    /// Posts the new name to user/rename with the same retry rules as post, then stores the
    /// returned sid the same way login does.
    /// </summary>
    static IEnumerator internalRename(string _username, httpCallback _callback)
    {
        stopAll = false;

        Dictionary<string, string> _form = new Dictionary<string, string>();
        _form.Add("name", _username);

        UnityWebRequest request = UnityWebRequest.Post(System.IO.Path.Combine(url, "user/rename"), _form);

        if (htaUser.Length > 0 && htaPW.Length > 0)
        {
            request.SetRequestHeader("Authorization", htaBase64);
        }
        request.SetRequestHeader("Sid", PlayerPrefs.GetString("sid", string.Empty));
        yield return request.Send();
        if (request.responseCode == 0)
        {
            for (int i = 0; i < maxRetries; i++)
            {
                if (request.responseCode != 0 || stopAll)
                {
                    break;
                }
                yield return new WaitForSeconds(retryInterval);
                request = UnityWebRequest.Post(System.IO.Path.Combine(url, "user/rename"), _form);
                if (htaUser.Length > 0 && htaPW.Length > 0)
                {
                    request.SetRequestHeader("Authorization", htaBase64);
                }
                request.SetRequestHeader("Sid", PlayerPrefs.GetString("sid", string.Empty));
                yield return request.Send();
            }
            if (request.responseCode == 0)
            {
                errorMessageManager.noConnectionError();
                terminateAllConnections();
            }
        }
        JSONObject _json = JSONObject.Parse(request.downloadHandler.text);
        if (request.responseCode == 200 && _json != null)
        {
            PlayerPrefs.SetString(_json.GetString("name") + "sid", _json.GetString("sid"));
            PlayerPrefs.SetString("sid", _json.GetString("sid"));
        }

        if (_callback != null)
        {
            _callback(request.responseCode, _json);
        }
    }

    // Poll
    public static void poll(string _url, float _everySeconds, bool _forever, httpCallback _callback)
    {
        // Only one poll may run per URL; a second call logs an error and leaves the first one
        // running.
        if (!instance.polls.ContainsKey(_url))
        {
            instance.polls.Add(_url, instance.StartCoroutine(internalPoll(_url, _everySeconds, _forever, _callback)));
        }
        else
        {
            Debug.LogError("Already polling " + _url);
        }
    }

    /// <summary>
    /// Each cycle sends one GET with no retries, then either schedules the next cycle or removes
    /// itself from polls.
    /// </summary>
    static IEnumerator internalPoll(string _url, float _everySeconds, bool _forever, httpCallback _callback)
    {
        UnityWebRequest request = UnityWebRequest.Get(System.IO.Path.Combine(url, _url));
        if (htaUser.Length > 0 && htaPW.Length > 0)
        {
            request.SetRequestHeader("Authorization", htaBase64);
        }
        request.SetRequestHeader("Sid", PlayerPrefs.GetString("sid", string.Empty));
        yield return request.Send();
        if (request.responseCode == 0)
        {
            // Errors only when no poll has got a response for more than 15 s; for example, last
            // success at 100 and failure at 116 gives 100 < 101, so it reports, while failure at
            // 110 does not.
            if (lastConnectedPoll < Time.time - 15) // keine Verbindung seit 15 Sekunden
            {
                errorMessageManager.noConnectionError();
                terminateAllConnections();
            }
        }
        else
        {
            lastConnectedPoll = Time.time;
        }
        bool again = true;
        // The callback runs only for code 200, or for any code when _forever is set, and only when
        // the body is longer than 2 characters; a body of "{}" is skipped and polling goes on.
        if (request.responseCode == 200 || _forever)
        {
            if (request.downloadHandler.text.Length > 2)
            {
                if (_callback != null)
                {
                    _callback(request.responseCode, JSONObject.Parse(request.downloadHandler.text));
                }
                // A non-forever poll stops after its first delivered response; a forever poll
                // keeps going.
                again = _forever;
            }
        }
        if (again)
        {
            yield return new WaitForSeconds(_everySeconds);
            // Replaces the dictionary entry so that stopPoll targets this new coroutine.
            instance.polls[_url] = instance.StartCoroutine(internalPoll(_url, _everySeconds, _forever, _callback));
        }
        else
        {
            instance.polls.Remove(_url);
        }
    }

    /// <summary>
    /// Does nothing for a URL that is not being polled.
    /// </summary>
    public static void stopPoll(string _url)
    {
        if (instance.polls.ContainsKey(_url))
        {
            instance.StopCoroutine(instance.polls[_url]);
            instance.polls.Remove(_url);
        }
    }

    /// <summary>
    /// Ends every coroutine on the component, including all polls and pending requests, and empties
    /// polls so the same URLs can be polled again.
    /// </summary>
    static void terminateAllConnections()
    {
        stopAll = true;
        instance.StopAllCoroutines();
        instance.polls.Clear();
    }

    // Error Checks
    public static string getError(JSONObject _json, long _code)
    {
        // Formats code and message: the error object's message if there is one, otherwise "No
        // connection" for code 0, otherwise "No error"; for example, code 0 with null JSON gives
        // "0 No connection".
        if (_json != null && _json.GetObject("error") != null)
        {
            return (_code + " " + _json.GetObject("error").GetString("message"));
        }
        else if (_code == 0)
        {
            return (_code + " " + "No connection");
        }
        return (_code + " " + "No error");
    }

    // Log
    static void Log(string _type, UnityWebRequest _request)
    {
        // Writes type, status code, URL and downloaded byte count to the console.
        Debug.Log(_type + " [" + _request.responseCode + "]: " + _request.url + " (" + _request.downloadedBytes + " B)");
    }

    static void Log(string _type, string _url)
    {
        Debug.Log(_type + ": " + _url);
    }
}
