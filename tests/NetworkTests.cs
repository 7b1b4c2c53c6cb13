using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using GameServer;
using UnityEngine;
using Xunit;
using Row = GameServer.Player;

public class NetworkTests : GameTest
{
    private PlayersServer m_Server;

    private PlayersServer Online()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        m_Server = new PlayersServer("http://127.0.0.1:" + port + "/");
        m_Server.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + port);
        return m_Server;
    }

    public override void Dispose()
    {
        m_Server?.Stop();
        base.Dispose();
    }

    private static string Device => SystemInfo.deviceUniqueIdentifier;
    private string Token => File.ReadAllText(Path.Combine(m_DataDir, "push-token"));

    private static string[] Rows(string _container, string _text) =>
        Find(_container).transform.Cast<Transform>().Select(_t => Field<UnityEngine.UI.Text>(_t.GetComponent<RecordItem>(), "m_" + _text).text).ToArray();

    private static void OpenRating() => Run("click RatingToggle", "wait 1");

    private static void PlayAndDie()
    {
        PlayAndFall();
        Run("click CloseAd", "wait 0.5");
    }

    private static string Captured(Action _action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            _action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    [Fact]
    public void RatingOnlineListsBothScoresSortedWithOwnPositionsRebuiltOnReopen()
    {
        PlayersServer server = Online();
        server.Players.Add(new Row { uuid = "a", name = "Ann", best_rating = 50, total_rating = 90 });
        server.Players.Add(new Row { uuid = "b", name = "Bob", best_rating = 70, total_rating = 80 });
        Game.Boot();
        OpenRating();
        Assert.Equal(new[] { "1.", "2." }, Rows("BestRecordsContainer", "PositionText"));
        Assert.Equal(new[] { "Bob", "Ann" }, Rows("BestRecordsContainer", "NameText"));
        Assert.Equal(new[] { "70", "50" }, Rows("BestRecordsContainer", "ScoreText"));
        Assert.Equal("Play at least 1 game", TextOf("SingleText"));
        Assert.Equal("Play at least 1 game", TextOf("TotalText"));

        Run("click TotalRatingButton");
        Assert.Null(Game.Find("BestRecordsContainer"));
        Assert.Equal(new[] { "Ann", "Bob" }, Rows("TotalRecordsContainer", "NameText"));
        Assert.Equal(new[] { "90", "80" }, Rows("TotalRecordsContainer", "ScoreText"));

        server.Players.Add(new Row { uuid = Device, name = "Me", best_rating = 60, total_rating = 100 });
        Run("click RatingToggle", "wait 1");
        OpenRating();
        Assert.Equal(new[] { "Bob", "Me", "Ann" }, Rows("BestRecordsContainer", "NameText"));
        Assert.Equal(new[] { "1.", "2.", "3." }, Rows("BestRecordsContainer", "PositionText"));
        Run("click TotalRatingButton");
        Assert.Equal(new[] { "Me", "Ann", "Bob" }, Rows("TotalRecordsContainer", "NameText"));
        Assert.Equal("You <b>2</b> in single rating", TextOf("SingleText"));
        Assert.Equal("You <b>1</b> in total rating", TextOf("TotalText"));
    }

    [Fact]
    public void RatingOnFirstOfflineStartIsEmpty()
    {
        Game.Boot();
        OpenRating();
        Assert.Empty(Find("BestRecordsContainer").transform.Cast<Transform>());
        Run("click TotalRatingButton");
        Assert.Empty(Find("TotalRecordsContainer").transform.Cast<Transform>());
        Assert.Equal("Play at least 1 game", TextOf("SingleText"));
    }

    [Fact]
    public void OfflineRatingReplaysTheLastListsReceived()
    {
        Online().Players.Add(new Row { uuid = Device, name = "Me", best_rating = 5, total_rating = 9 });
        Game.Boot();
        OpenRating();
        Environment.SetEnvironmentVariable("GAME_SERVER", null);
        Game.Boot();
        OpenRating();
        Assert.Equal(new[] { "Me" }, Rows("BestRecordsContainer", "NameText"));
        Run("click TotalRatingButton");
        Assert.Equal(new[] { "9" }, Rows("TotalRecordsContainer", "ScoreText"));
        Assert.Equal("You <b>1</b> in total rating", TextOf("TotalText"));

        Online().Stop();
        m_Server = null;
        Game.Boot();
        OpenRating();
        Assert.Equal(new[] { "Me" }, Rows("BestRecordsContainer", "NameText"));
    }

    [Fact]
    public void EndOfGameUploadsNamedScoresOfTwoDevices()
    {
        PlayersServer server = Online();
        PlayerPrefs.SetString(Constants.Setting_PlayerName, "Ann");
        Game.Boot();
        PlayAndDie();
        Row ann = Assert.Single(server.Players);
        Assert.Equal(("Ann", Device), (ann.name, ann.uuid));
        Assert.True(ann.best_rating > 0);

        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(m_DataDir, "second"));
        PlayerPrefs.SetString(Constants.Setting_PlayerName, "Bob");
        Game.Boot();
        PlayAndDie();
        Run("click Home", "wait 1");
        OpenRating();
        Assert.Equal(new[] { "Ann", "Bob" }, Rows("BestRecordsContainer", "NameText").OrderBy(_n => _n));
    }

    [Fact]
    public void PlayerIsCreatedOnlyWithANameThenUpdated()
    {
        PlayersServer server = Online();
        Game.Boot();
        WWWController.Instance.CreateOrUpdateUser("Ann", 10, 10);
        Run("wait 0.1");
        Assert.Empty(server.Players);

        PlayerPrefs.SetString(Constants.Setting_PlayerName, "Ann");
        server.Stop();
        WWWController.Instance.CreateOrUpdateUser("Ann", 5, 5);
        Run("wait 0.1");
        server = Online();
        WWWController.Instance.CreateOrUpdateUser("Ann", 10, 10);
        Run("wait 0.1");
        WWWController.Instance.CreateOrUpdateUser("Ann", 25, 15);
        Run("wait 0.1");
        Row ann = Assert.Single(server.Players);
        Assert.Equal((Device, 25, 15), (ann.uuid, ann.total_rating, ann.best_rating));
    }

    [Fact]
    public void PushTokenIsCreatedThenUpdated()
    {
        PlayersServer server = Online();
        Game.Boot();
        Run("wait 0.1");
        Assert.Equal(Token, server.Tokens[Device]);
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.Bool_IsTokenSended, 0));

        server.Tokens[Device] = "old";
        Game.Boot();
        Run("wait 0.1");
        Assert.Equal(Token, Assert.Single(server.Tokens).Value);
    }

    [Fact]
    public void RefusedTokenCreateIsRetriedAsUpdate()
    {
        Game.Boot();
        Run("wait 0.1");
        Assert.Equal(0, PlayerPrefs.GetInt(Constants.Bool_IsTokenSended, 0));

        PlayersServer server = Online();
        server.Tokens[Device] = "old";
        Game.Boot();
        Run("wait 0.1");
        Assert.Equal(Token, server.Tokens[Device]);
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.Bool_IsTokenSended, 0));
    }

    [Fact]
    public void AnalyticsEventsAreSent()
    {
        string log = Captured(() =>
        {
            Game.Boot();
            PlayAndDie();
            Run("click CloseInput", "click Home", "wait 1", "click ShowAdButton", "wait 1", "click OpenDailyListButton", "click GetWithAdButton", "wait 1");
            Game.Boot();
        });
        string[] events = log.Split('\n').Where(_l => _l.Contains(" event ")).Select(_l => _l.Trim()).ToArray();
        Assert.Equal(new[]
        {
            "AppsFlyer event af_first_launch {af_value: 1}", "AppsFlyer event af_game_played {af_value: 1}", "AppMetrica event Game_Played",
            "AppMetrica event AD_Hour_Challenge_Rewarded", "AppsFlyer event af_ad_rewarded {af_value: 1}",
            "AppsFlyer event af_ad_closed {af_value: 1}", "AppMetrica event AD_Hour_Challenge_Closed",
            "AppMetrica event AD_Daily_Challenge_Rewarded", "AppsFlyer event af_ad_rewarded {af_value: 1}",
            "AppsFlyer event af_ad_closed {af_value: 1}", "AppMetrica event AD_Daily_Challenge_Closed"
        }, events);
    }

    [Fact]
    public void CurrentUserIsLoadedOnlyOnline()
    {
        Game.Boot();
        DataFromServerModel loaded = null;
        WWWController.Instance.Action_CurrentUserLoaded += _data => loaded = _data;
        WWWController.Instance.GetCurrentUser();
        Run("wait 0.1");
        Assert.Null(loaded);

        Online().Players.Add(new Row { uuid = Device, name = "Me", best_rating = 5, total_rating = 9 });
        WWWController.Instance.GetCurrentUser();
        Run("wait 0.1");
        Assert.Equal(("Me", 9, 1), (loaded.meta.player.data.name, loaded.meta.player.data.total_rating, loaded.meta.player.data.best_position));
    }
}
