/*
 * Talks to the rating server as a persistent single instance. It fetches the overall ranking, the
 * best-single ranking and this device's player, pushes the player's name and scores, and registers
 * a device token. Every request carries the same headers set up in Awake and identifies the player
 * by the device's unique identifier. Results reach the game only through the events, and fetched
 * JSON is cached in PlayerPrefs and replayed when the network is unreachable or a request fails.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WWWController : MonoBehaviour
{
    public static WWWController Instance;
    public event System.Action<DataFromServerModel> Action_TotalRecordsLoaded;
    public event System.Action<DataFromServerModel> Action_SingleRecordsLoaded;
    public event System.Action<DataFromServerModel> Action_CurrentUserLoaded;
    public event System.Action Action_UserUpdated;

    private const string m_DebugUrl = "http://debug-server.example/api/v1/players";
    private const string m_DebugPushUrl = "http://debug-server.example/api/v1/devices";
    private const string m_ReleaseUrl = "https://game-server.example/api/v1/players";
    private const string m_ReleasePushUrl = "https://game-server.example/api/v1/devices";
    /// <summary>
    /// Device unique identifier, sent as uuid and appended to per-player URIs.
    /// </summary>
    private string m_UniqId;

    private string m_ServerUrl = string.Empty;
    private string m_PushUrl = string.Empty;

    private Dictionary<string, string> m_Headers = new Dictionary<string, string>();
    private void Awake()
    {
        m_Headers.Add("Authorization", "Bearer <API_TOKEN>");

        if (!Instance)
        {
            Instance = this;
        }

        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(this);

        m_ServerUrl = m_ReleaseUrl;
        m_PushUrl = m_ReleasePushUrl;

        m_UniqId = SystemInfo.deviceUniqueIdentifier;
    }

    public void GetRecords()
    {
        if(!CheckNetworkConnection())
        {
            LoadDataFromPrefs();
            return;
        }

        // The three requests run concurrently, so their events may fire in any order.
        StartCoroutine(LoadBestTotalRecords());
        StartCoroutine(LoadBestSingleRecords());
        StartCoroutine(LoadCurrentPlayer());
    }

    public void GetCurrentUser()
    {
        if(!CheckNetworkConnection())
        {
            return;
        }
        StartCoroutine(LoadCurrentPlayer());
    }

    public void CreateOrUpdateUser(string _name, int _score, int _bestScore)
    {
        // Needs a saved non-empty player name and a reachable network; otherwise nothing is sent
        // and no event fires.
        if(!IsPlayerWithName() || !CheckNetworkConnection())
        {
            return;
        }
        StartCoroutine(CreateOrUpdateUserCoroutine(_name, _score, _bestScore));
    }

    /// <summary>
    /// The token calls do not check the network first.
    /// </summary>
    public void CreateFbTokenOnServer(string _token)
    {
        StartCoroutine(CreateToken(_token));
    }

    public void UpdateFbTokenOnServer(string _token)
    {
        StartCoroutine(UpdateToken(_token));
    }

    private bool CheckNetworkConnection()
    {
        // Reports only device reachability, not whether the server answers.
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        return true;
    }

    private bool IsPlayerWithName()
    {
        string playerName = PlayerPrefs.GetString(Constants.Setting_PlayerName, string.Empty);
        if(string.IsNullOrEmpty(playerName))
        {
            return false;
        }
        return true;
    }

    private IEnumerator LoadBestTotalRecords()
    {
        // No post data is passed, so WWW sends a GET.
        WWW www = new WWW(m_ServerUrl, null, m_Headers);
        yield return www;

        // A failed request replays the cached list, as offline.
        string jsonData = string.IsNullOrEmpty(www.error) ? www.text : PlayerPrefs.GetString(Constants.DataPref_TotalRecordsData, string.Empty);
        DataFromServerModel dataFromServer = ConvertToDataModel(jsonData);

        if(Action_TotalRecordsLoaded != null)
        {
            Action_TotalRecordsLoaded(dataFromServer);
            // The cache is rewritten only when a handler is subscribed; with none, the reply is
            // dropped.
            PlayerPrefs.SetString(Constants.DataPref_TotalRecordsData, jsonData);
        }
    }

    private IEnumerator LoadBestSingleRecords()
    {
        // The same list, ordered by best position.
        WWW www = new WWW(m_ServerUrl + "?sort_by=best_position", null, m_Headers);
        yield return www;

        string jsonData = string.IsNullOrEmpty(www.error) ? www.text : PlayerPrefs.GetString(Constants.DataPref_SingleRecordsData, string.Empty);
        DataFromServerModel dataFromServer = ConvertToDataModel(jsonData);

        Debug.Log(jsonData);

        if(Action_SingleRecordsLoaded != null)
        {
            Action_SingleRecordsLoaded(dataFromServer);
            PlayerPrefs.SetString(Constants.DataPref_SingleRecordsData, jsonData);
        }
    }

    private IEnumerator LoadCurrentPlayer()
    {
        // Filters by this device's uuid to fetch the current player.
        WWW www = new WWW(m_ServerUrl + "?uuid=" + m_UniqId, null, m_Headers);
        yield return www;

        string jsonData = string.IsNullOrEmpty(www.error) ? www.text : PlayerPrefs.GetString(Constants.DataPref_CurrentUserData, string.Empty);
        DataFromServerModel dataFromServer = ConvertToDataModel(jsonData);

        if(Action_CurrentUserLoaded != null)
        {
            Action_CurrentUserLoaded(dataFromServer);
            PlayerPrefs.SetString(Constants.DataPref_CurrentUserData, jsonData);
        }
    }

    private IEnumerator CreateOrUpdateUserCoroutine(string _name, int _score, int _bestScore)
    {
        // Until a request has succeeded the base URI is used to create the player; after that the
        // per-player URI base/uuid is used.
        string serverUrl = PlayerPrefs.GetInt(Constants.Bool_IsPlayerCreatedOnServer, 0) == 0 ? m_ServerUrl : m_ServerUrl + "/" + m_UniqId;

        WWWForm form = new WWWForm();
        form.AddField("uuid", m_UniqId);
        form.AddField("name", _name);
        form.AddField("best_rating", _bestScore);
        form.AddField("total_rating", _score);


        WWW www = new WWW(serverUrl, form.data, m_Headers);
        yield return www;

        // Set once a request succeeded, so later calls go to the per-player URI.
        if (string.IsNullOrEmpty(www.error))
        {
            PlayerPrefs.SetInt(Constants.Bool_IsPlayerCreatedOnServer, 1);
        }
        
        if(Action_UserUpdated != null)
        {
            // Raised whether or not the request succeeded.
            Action_UserUpdated();
        }
    }

    private IEnumerator CreateToken(string _token)
    {
        WWWForm form = new WWWForm();
        form.AddField("uuid", m_UniqId);
        form.AddField("token", _token);


        WWW www = new WWW(m_PushUrl, form.data, m_Headers);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            // Success marks the token as sent.
            PlayerPrefs.SetInt(Constants.Bool_IsTokenSended, 1);
        }
        else if(www.error.Contains("422"))
        {
            // A 422 error falls back to updating the existing token; any other error leaves the
            // flag unset.
            StartCoroutine(UpdateToken(_token));
        }
    }

    private IEnumerator UpdateToken(string _token)
    {
        WWWForm form = new WWWForm();
        form.AddField("token", _token);
        // The _method field asks a server that honours method override to treat this POST as a
        // PUT.
        form.AddField("_method", "PUT");

        WWW www = new WWW(m_PushUrl + "/" + m_UniqId, form.data, m_Headers);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            PlayerPrefs.SetInt(Constants.Bool_IsTokenSended, 1);
        }
    }

    private void LoadDataFromPrefs()
    {
        // Replays the cached JSON for each subscribed event; with nothing cached, each event gets
        // an empty model.
        if(Action_SingleRecordsLoaded != null)
        {
            Action_SingleRecordsLoaded(ConvertToDataModel(PlayerPrefs.GetString(Constants.DataPref_SingleRecordsData, string.Empty)));
        }

        if(Action_TotalRecordsLoaded != null)
        {
            Action_TotalRecordsLoaded(ConvertToDataModel(PlayerPrefs.GetString(Constants.DataPref_TotalRecordsData, string.Empty)));
        }

        if(Action_CurrentUserLoaded != null)
        {
            Action_CurrentUserLoaded(ConvertToDataModel(PlayerPrefs.GetString(Constants.DataPref_CurrentUserData, string.Empty)));
        }
    }

    private DataFromServerModel ConvertToDataModel(string _data)
    {
        // Empty input yields a model with an empty player list and a null meta.
        if(!string.IsNullOrEmpty(_data))
        {
            return JsonUtility.FromJson<DataFromServerModel>(_data);
        }
        return new DataFromServerModel();
    }
}
