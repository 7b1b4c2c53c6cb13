/*
 * Drives the main menu. Toggles for settings, achievements, rating and skins swap the visible
 * panel with DOTween animations, and the play button animates the preview cube and fades the menu
 * before loading scene 1. m_CurrentContainer tracks the panel on show. Each swap shrinks that
 * panel, then brings the new one from a start point to the show position while scaling it up, and
 * records the new panel only when that finishes. Toggle clicks block toggle input until the new
 * panel is fully shown.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;


public class MainMenuScript : MonoBehaviour 
{
    public enum TogglesType
    {
        Settings,
        Achievemts,
        Rating,
        Skins
    }

    [SerializeField] private CanvasGroup m_MainMenuCanvasGroup;
    [SerializeField] private ToggleGroup m_ToggleGroup;
    [SerializeField] private CanvasGroup m_TogglesCanvasGroup;

    [Header("Containers")]
    [SerializeField] private RectTransform m_MainMenuContainer;
    [SerializeField] private RectTransform m_SettingsContainer;
    [SerializeField] private RectTransform m_AchievemntsContainer;
    [SerializeField] private RectTransform m_RatingContainer;
    [SerializeField] private RectTransform m_SkinsContainer;
    [SerializeField] private Transform m_Previewcube;

    [Header("Text fields")]
    [SerializeField] private Text m_CurrencyText;

    [Header("Buttons")]
    [SerializeField] private Toggle m_SettignsToggle;
    [SerializeField] private Toggle m_AchievementsToggle;
    [SerializeField] private Toggle m_RatingToggle;
    [SerializeField] private Toggle m_SkinsToggle;

    private Vector3 m_ShowMenuPosition;
    private Vector3 m_HideMenuPosition;

    RectTransform m_CurrentContainer;

	// Use this for initialization
	void Start () 
    {
        m_CurrentContainer = m_MainMenuContainer;
        // The show position has x = 0 and the hide position has x = half the screen width, both
        // keeping the menu's y and z. Panels slide from their start point to x = 0.
        m_ShowMenuPosition = new Vector3(0, m_MainMenuContainer.position.y, m_MainMenuContainer.position.z);
        m_HideMenuPosition = new Vector3(Screen.width / 2, m_MainMenuContainer.position.y, m_MainMenuContainer.position.z);

        m_CurrencyText.text = GameCurrencyController.Instance.GetCurrency.ToString();
    }

    public void SettingsButtonClick()
    {
        AnimateUI(m_SettignsToggle, m_SettingsContainer);
        AudioManager.Instance.PlaySoundEffect(AudioManager.SoundEffectType.MenuTap);
    }

    public void AchievementsButtonClick()
    {
        AnimateUI(m_AchievementsToggle, m_AchievemntsContainer);
        AudioManager.Instance.PlaySoundEffect(AudioManager.SoundEffectType.MenuTap);
    }

    public void RatingButtonClick()
    {
        AnimateUI(m_RatingToggle, m_RatingContainer);
        AudioManager.Instance.PlaySoundEffect(AudioManager.SoundEffectType.MenuTap);
    }

    public void SkinsButtonClick()
    {
        AnimateUI(m_SkinsToggle, m_SkinsContainer);
        AudioManager.Instance.PlaySoundEffect(AudioManager.SoundEffectType.MenuTap);
    }

    public void StartGameClick()
    {
        AudioManager.Instance.PlaySoundEffect(AudioManager.SoundEffectType.MenuTap);
        Sequence mySequence = DOTween.Sequence();

        // A single 0.25-unit hop over 0.25 seconds is joined with a 0.25-second fade so both end
        // together, and the scene load waits for both.
        mySequence.Append(m_Previewcube.DOJump(m_Previewcube.position + Vector3.up * 0.25f, 0.25f, 1, 0.25f));
        mySequence.Join(m_MainMenuCanvasGroup.DOFade(0, 0.25f)).OnComplete(() =>
        {
            SceneManager.LoadScene(1);
        });
    }

    public void BackButtonClick()
    {
        AudioManager.Instance.PlaySoundEffect(AudioManager.SoundEffectType.MenuTap);

        m_ToggleGroup.SetAllTogglesOff();
        ShowUIContainer(m_MainMenuContainer, m_HideMenuPosition, m_CurrentContainer);
    }

    void AnimateUI(Toggle _toggle, RectTransform _containerToShow)
    {
        // When the toggle is switched on, its panel grows out from the toggle's position. When it
        // is switched off, the main menu returns from the hide position.
        if (_toggle.isOn)
        {
            m_TogglesCanvasGroup.blocksRaycasts = false;
            ShowUIContainer(_containerToShow, _toggle.transform.position, m_CurrentContainer); 
        }
        else
        {
            m_TogglesCanvasGroup.blocksRaycasts = false;
            ShowUIContainer(m_MainMenuContainer, m_HideMenuPosition, m_CurrentContainer);
        }
    }

    void ShowUIContainer(RectTransform _containerToShow, Vector3 _startPosition, RectTransform _containerToHide)
    {
        Sequence mySequence = DOTween.Sequence();
        // Step one shrinks the current panel over 0.125 seconds, and everything else waits for
        // this to complete.
        mySequence.Append(_containerToHide.DOScale(Vector3.zero, 0.125f)).OnComplete(() =>
        {
            _containerToShow.position = _startPosition;
            _containerToShow.gameObject.SetActive(true);
            _containerToShow.localScale = Vector3.zero;

            // The preview cube is hidden during every swap and shown again only when the main menu
            // is the target.
            m_Previewcube.gameObject.SetActive(false);
            mySequence = DOTween.Sequence();
            mySequence.Append(_containerToShow.DOMove(m_ShowMenuPosition, 0.25f));

            if (_containerToShow == m_MainMenuContainer)
            {
                m_Previewcube.gameObject.SetActive(true);
                m_CurrencyText.text = GameCurrencyController.Instance.GetCurrency.ToString();
            }
            else
            {
                // The panel's CanvasGroup alpha fades to 1 alongside the move and scale; it was
                // set to 0 when the panel was last hidden.
                CanvasGroup group = _containerToShow.GetComponent<CanvasGroup>();
                if (group != null)
                {
                    mySequence.Join(group.DOFade(1, 0.25f));
                }
            }

            mySequence.Join(_containerToShow.DOScale(Vector3.one, 0.25f)).OnComplete(() =>
            {
                m_CurrentContainer = _containerToShow;
                _containerToHide.gameObject.SetActive(false);

                // Toggles accept input again only once the new panel is fully shown.
                m_TogglesCanvasGroup.blocksRaycasts = true;
                if (_containerToHide != m_MainMenuContainer)
                {
                    // Every hidden panel other than the main menu must have a CanvasGroup, since
                    // this call has no null check. Resetting alpha to 0 lets the next fade-in
                    // start from invisible.
                    _containerToHide.GetComponent<CanvasGroup>().alpha = 0;
                }
            });
        });
    }
}
