/*
 * Loads the player name, color mode and two sound volumes from PlayerPrefs into the settings UI
 * and writes changes back. Volumes are saved on every slider move and on disable, the name only on
 * disable, and color mode when ChangeColorMode is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenuScript : MonoBehaviour
{
    [SerializeField] private InputField m_PlayerName = null;
    [SerializeField] private Slider m_VFXSlider = null;
    [SerializeField] private Slider m_MusicSlider = null;
    [SerializeField] private Toggle m_WhiteToggle = null;
    [SerializeField] private Toggle m_BlackToggle = null;

    private void Start()
    {
        m_PlayerName.text = PlayerPrefs.GetString(Constants.Setting_PlayerName, string.Empty);

        SetColorModeToggles();
        SetSoundSlidersValue();

        // Listeners are added after the sliders receive their stored values, so loading them does
        // not trigger a write back.
        m_VFXSlider.onValueChanged.AddListener(a =>
        {
            ChangeSoundValue();
        });

        m_MusicSlider.onValueChanged.AddListener(a =>
        {
            ChangeSoundValue();
        });
    }

    private void SetColorModeToggles()
    {
        // A missing key defaults to 1, so white mode is on by default, and any stored value other
        // than 1 selects black.
        bool whiteOn = PlayerPrefs.GetInt(Constants.Setting_ColorMode, 1) == 1 ? true : false;
        m_WhiteToggle.isOn = whiteOn;
        m_BlackToggle.isOn = !whiteOn;
    }

    private void SetSoundSlidersValue()
    {
        m_VFXSlider.value = PlayerPrefs.GetFloat(Constants.Setting_VFXSound, 1);
        m_MusicSlider.value = PlayerPrefs.GetFloat(Constants.Setting_MusicSound, 1);
    }

    public void ChangeColorMode(bool _isWhite)
    {
        AudioManager.Instance.PlaySoundEffect(AudioManager.SoundEffectType.MenuTap);
        // Stores 1 for white and 0 for black, matching the check in SetColorModeToggles.
        PlayerPrefs.SetInt(Constants.Setting_ColorMode, _isWhite ? 1 : 0);
    }

    private void OnDisable()
    {
        ChangeSoundValue();
        PlayerPrefs.SetString(Constants.Setting_PlayerName, m_PlayerName.text);
    }

    private void ChangeSoundValue()
    {
        PlayerPrefs.SetFloat(Constants.Setting_VFXSound, m_VFXSlider.value);
        PlayerPrefs.SetFloat(Constants.Setting_MusicSound, m_MusicSlider.value);
    }
}
