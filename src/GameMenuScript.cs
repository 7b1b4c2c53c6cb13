/*
 * Drives the in-game overlay. On start it hides the menu and animates the player and camera into
 * place before switching the game to play. When GameController raises its lose event, it fades the
 * menu in and chooses what to show next: the extra-life offer, then the double-coins offer, then
 * the end screen, depending on which rewarded videos are ready. Ad rewards arrive as events from
 * AdMobController and either resume the run or credit coins and move on to the end screen. The end
 * screen uploads scores when a player name is stored and otherwise asks for a name first.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameMenuScript : MonoBehaviour
{
  [SerializeField] private RectTransform m_GameInterfaceContainer;

  [SerializeField] private CanvasGroup m_GameMenuCanvasGroup;

  [SerializeField] private Text m_ScoreText, m_BestScoreText;

  [SerializeField] private RectTransform m_LoseContainer, m_InputContainer, m_ExtraLifeAdContainer, m_DoubleCoinsAdContainer;

  [SerializeField] private InputField m_PlayerNameInputField;

  [SerializeField] private Text m_CurrencyText;

  private void Start()
  {
    m_GameMenuCanvasGroup.interactable = false;
    m_GameMenuCanvasGroup.alpha = 0.0f;

    GameController.Instance.Action_GameLose += GameLose;
    AdMobController.Instance.Action_LifeReward += RewardExtraLife;
    AdMobController.Instance.Action_DoubleCoinsReward += RewardDoubleCoins;

    StartAnimation();
  }

  /// <summary>
  /// Removes the handlers added in Start so the singletons' events never call into a destroyed
  /// menu.
  /// </summary>
  private void OnDestroy()
  {
    GameController.Instance.Action_GameLose -= GameLose;
    AdMobController.Instance.Action_LifeReward -= RewardExtraLife;
    AdMobController.Instance.Action_DoubleCoinsReward -= RewardDoubleCoins;
  }

  private void StartAnimation()
  {
    Sequence sequence = DOTween.Sequence();
    Transform player = GameController.Instance.GetPlayer;
    Transform camera = GameController.Instance.GetCamera;

    // Resetting rotation first makes the 720-degree spin, two full turns over one second alongside
    // the camera move, start from identity.
    player.rotation = Quaternion.identity;

    sequence
      .Append(player.DOMove(new Vector3(0.0f, 0.0f, 0.0f), 1.0f))
      .Join(player.DORotate(new Vector3(0.0f, 0.0f, 720.0f), 1.0f, RotateMode.FastBeyond360))
      .Join(camera.DOMove(new Vector3(-8.0f, 11.25f, -15.0f), 1.0f))
      .Join(camera.DORotate(new Vector3(20.0f, 40.0f, 0.0f), 1.0f, RotateMode.Fast))
      .OnComplete(() =>
      {
        // Camera following, gravity and the play state are switched on only after the intro has
        // placed the player at the origin.
        camera.GetComponent<CameraScript>().enabled = true;

        player.GetComponent<Rigidbody>().useGravity = true;

        GameController.Instance.GetGameState = GameController.GameStates.play;
      });
  }

  private void GameLose()
  {
    m_GameMenuCanvasGroup.interactable = true;

    m_GameInterfaceContainer.gameObject.SetActive(false);

    m_GameMenuCanvasGroup.DOFade(1.0f, 0.25f);

    // The score is cut to an int for display. The best score shown here is refreshed again in
    // ShowMainMenu after AddDataAfterEndGame runs.
    m_ScoreText.text = ((int)ScoreManager.Instance.GetScore).ToString();
    m_BestScoreText.text = StatisticController.Instance.GetStatistic.BestScore.ToString();

    m_CurrencyText.text = GameCurrencyController.Instance.GetCurrency.ToString();

    MenuAfterLose();
  }

  private void MenuAfterLose()
  {
    // The extra-life offer appears only while ExtraLife is unset. RewardExtraLife sets it, so a
    // later loss skips straight to the double-coins check.
    if (AdMobController.Instance.IsExtraLifeVideoReady && !GameController.Instance.ExtraLife)
    {
      m_ExtraLifeAdContainer.gameObject.SetActive(true);

      m_LoseContainer.gameObject.SetActive(false);
      m_InputContainer.gameObject.SetActive(false);
    }
    else
    {
      if (AdMobController.Instance.IsDoubleCoinsVideoReady)
      {
        m_DoubleCoinsAdContainer.gameObject.SetActive(true);

        m_LoseContainer.gameObject.SetActive(false);
        m_InputContainer.gameObject.SetActive(false);
      }
      else
        ShowMainMenu();
    }
  }

  /// <summary>
  /// true shows the lose panel and false shows the player name input; this method always sets the
  /// two opposite each other.
  /// </summary>
  private void SetActiveMenu(bool _isLoseMenu)
  {
    m_LoseContainer.gameObject.SetActive(_isLoseMenu);
    m_InputContainer.gameObject.SetActive(!_isLoseMenu);
  }

  private void SaveDataOnServer()
  {
    WWWController.Instance.CreateOrUpdateUser(PlayerPrefs.GetString(Constants.Setting_PlayerName), StatisticController.Instance.GetStatistic.TotalScore,
                                              StatisticController.Instance.GetStatistic.BestScore);
  }

  #region OnClick
  public void HomeButtonClick()
  {
    AudioManager.Instance.PlaySoundEffect(AudioManager.SoundEffectType.MenuTap);

    SceneManager.LoadScene(0);
  }

  public void RestartButtonClick()
  {
    AudioManager.Instance.PlaySoundEffect(AudioManager.SoundEffectType.Restart);

    SceneManager.LoadScene(SceneManager.GetActiveScene().name);
  }

  public void CloseInputButtonClick()
  {
    AudioManager.Instance.PlaySoundEffect(AudioManager.SoundEffectType.MenuTap);

    SetActiveMenu(true);
  }

  public void SaveButtonClick()
  {
    AudioManager.Instance.PlaySoundEffect(AudioManager.SoundEffectType.MenuTap);

    string playerName = m_PlayerNameInputField.text;

    // An empty name is not saved. Instead the placeholder tints red over one second and fades back
    // to grey over a quarter second.
    if (!string.IsNullOrEmpty(playerName))
    {
      PlayerPrefs.SetString(Constants.Setting_PlayerName, m_PlayerNameInputField.text);

      SaveDataOnServer();

      SetActiveMenu(true);
    }
    else
      m_PlayerNameInputField.placeholder.DOColor(Color.red, 1.0f).OnComplete(() => m_PlayerNameInputField.placeholder.DOColor(Color.grey, 0.25f));
  }

  public void ShowAdButtonClick()
  {
    AudioManager.Instance.PlaySoundEffect(AudioManager.SoundEffectType.MenuTap);

    // One button serves both offers; the visible offer decides which video plays.
    if (m_ExtraLifeAdContainer.gameObject.activeSelf)
    {
      m_ExtraLifeAdContainer.gameObject.SetActive(false);

      AdMobController.Instance.ShowRewardVideo(AdMobController.VideoTypes.life);
    }
    else
    {
      m_DoubleCoinsAdContainer.gameObject.SetActive(false);

      AdMobController.Instance.ShowRewardVideo(AdMobController.VideoTypes.doublecoins);
    }

    // The lose panel is shown behind the video. If the extra-life reward then arrives,
    // RewardExtraLife hides the menu again.
    SetActiveMenu(true);
  }

  public void CloseAdButtonClick()
  {
    AudioManager.Instance.PlaySoundEffect(AudioManager.SoundEffectType.MenuTap);

    // Declining either offer hides both and goes straight to the end screen without a reward.
    m_ExtraLifeAdContainer.gameObject.SetActive(false);
    m_DoubleCoinsAdContainer.gameObject.SetActive(false);

    ShowMainMenu();
  }
  #endregion

  /// <summary>
  /// Hides the menu and restores the game interface so the run continues. The canvas group is made
  /// transparent and non-interactive rather than inactive.
  /// </summary>
  private void RewardExtraLife()
  {
    m_GameMenuCanvasGroup.interactable = false;
    m_GameMenuCanvasGroup.alpha = 0.0f;

    GameController.Instance.ExtraLife = true;

    m_LoseContainer.gameObject.SetActive(false);
    m_InputContainer.gameObject.SetActive(false);

    m_GameInterfaceContainer.gameObject.SetActive(true);

    SetActiveMenu(false);
  }

  private void RewardDoubleCoins()
  {
    // The setter adds ScoreManager's GameCurreny amount to the balance. ShowMainMenu then
    // refreshes the currency text with the result.
    GameCurrencyController.Instance.AddCurrency = ScoreManager.Instance.GameCurreny;

    m_GameMenuCanvasGroup.interactable = true;
    m_GameMenuCanvasGroup.alpha = 1.0f;

    ShowMainMenu();
  }

  private void ShowMainMenu()
  {
    // Called before the texts are read, so any change it makes to the statistics or currency is
    // reflected in them.
    GameController.Instance.AddDataAfterEndGame();

    m_BestScoreText.text = StatisticController.Instance.GetStatistic.BestScore.ToString();
    m_CurrencyText.text = GameCurrencyController.Instance.GetCurrency.ToString();

    string playerName = PlayerPrefs.GetString(Constants.Setting_PlayerName);

    // Without a stored name the scores are not uploaded and the name input is shown instead.
    // SaveButtonClick later stores the name, uploads and switches to the lose panel.
    if (!string.IsNullOrEmpty(playerName))
    {
      SaveDataOnServer();

      SetActiveMenu(true);
    }
    else
    {  
      SetActiveMenu(false);
    }
  }
}
