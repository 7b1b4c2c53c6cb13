/*
 * Tests the start flow: the menu shows saved coins, skin and a full-screen safe area, Play hops
 * the preview cube and fades the menu before the Game scene loads, and the intro ends with the
 * player at the origin.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void MenuOpensWithSavedCoinsAndSkinAndSafeArea()
    {
        Game.Boot();
        // The prefs are set between the two boots, so the second start reads them.
        PlayerPrefs.SetInt(Constants.Currency_GameCurrency, 250);
        PlayerPrefs.SetString(Constants.Skin_SelectedCubeSkin, "Skin_3");
        Game.Boot();

        Assert.Equal("250", TextOf("MainMenuContainer/CurrencyText"));
        Assert.NotNull(Game.Find("Previewcube/Skin_3(Clone)"));
        RectTransform safeArea = (RectTransform)Find("SafeArea").transform;
        Assert.Equal(new Vector3(0, 0), (Vector3)safeArea.anchorMin);
        Assert.Equal(new Vector3(1, 1), (Vector3)safeArea.anchorMax);
    }

    [Fact]
    public void PlayHopsThePreviewCubeFadesAndLoadsTheGame()
    {
        Game.Boot();
        Run("click StartGame", "wait 0.12");
        Assert.True(Find("Previewcube").transform.position.y > 0.1f);
        // At 0.12 s, the hop and the fade are still only partway through.
        Assert.InRange(Get<CanvasGroup>("MainMenu").alpha, 0.1f, 0.9f);

        // That makes 0.12 + 0.2 = 0.32 s in all, by which time the Game scene must be active.
        Run("wait 0.2");
        Assert.Equal("Game", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Null(Game.Find("MainMenu"));
        Assert.NotNull(Game.Find("AudioManager"));
    }

    [Fact]
    public void IntroBringsTheCubeToTheOriginThenPlays()
    {
        StartPlaying();
        Transform player = Find("Player").transform;
        Assert.Equal(Vector3.zero, player.position);
        Assert.True(player.GetComponent<Rigidbody>().useGravity);
        Assert.Equal(GameController.GameStates.play, GameController.Instance.GetGameState);
        Assert.True(Get<CameraScript>("Main Camera").enabled);

        Run("wait 1");
        Assert.Equal(new Vector3(-8, 11.25f, -15), Find("Main Camera").transform.position);
        // Either tower type may spawn, so finding either one passes.
        Assert.NotNull(Game.Find("BigTower(Clone)") ?? Game.Find("DoubleTower(Clone)"));
    }
}
