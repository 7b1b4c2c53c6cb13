/*
 * Plays background music and one-shot game sound effects through two audio sources, kept alive
 * across scene loads as one shared instance. Each frame it copies the music and effects volumes
 * from saved player settings, so a settings change takes effect on the next frame. Callers pick an
 * effect by enum value. The matching clip is swapped onto the effects source and played, cutting
 * off whatever that source was playing.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public enum SoundEffectType
    {
        BonusScore,
        Fall,
        Jump,
        Landing,
        PerfectJump,
        Restart,
        MenuTap
    }

    [SerializeField] private AudioSource m_MainAudio;
    [SerializeField] private AudioSource m_EffectsAudio;

    [SerializeField] private AudioClip m_Background;
    [SerializeField] private AudioClip m_BonusScore;
    [SerializeField] private AudioClip m_Fall;
    [SerializeField] private AudioClip m_Jump;
    [SerializeField] private AudioClip m_Landing;
    [SerializeField] private AudioClip m_PerfectJump;
    [SerializeField] private AudioClip m_Restart;
    [SerializeField] private AudioClip m_MenuTap;

    public static AudioManager Instance;

    /// <summary>
    /// The first instance becomes Instance; a later one destroys its own GameObject.
    /// </summary>
    private void Awake()
    {
        if(!Instance)
        {
            Instance = this;
        }

        if(Instance != null && Instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(this);
    }

    private void Update()
    {
        // Both volumes default to 1 when no setting has been saved.
        m_MainAudio.volume = PlayerPrefs.GetFloat(Constants.Setting_MusicSound, 1f);
        m_EffectsAudio.volume = PlayerPrefs.GetFloat(Constants.Setting_VFXSound, 1f);
    }

    public void PlaySoundEffect(AudioManager.SoundEffectType _type)
    {
        switch (_type)
        {
            case SoundEffectType.BonusScore:
                m_EffectsAudio.clip = m_BonusScore;
                break;
            case SoundEffectType.Fall:
                m_EffectsAudio.clip = m_Fall;
                break;
            case SoundEffectType.Jump:
                m_EffectsAudio.clip = m_Jump;
                break;
            case SoundEffectType.Landing:
                m_EffectsAudio.clip = m_Landing;
                break;
            case SoundEffectType.PerfectJump:
                m_EffectsAudio.clip = m_PerfectJump;
                break;
            case SoundEffectType.Restart:
                m_EffectsAudio.clip = m_Restart;
                break;
            case SoundEffectType.MenuTap:
                m_EffectsAudio.clip = m_MenuTap;
                break;
            // An unlisted value keeps the previous clip, which is then replayed.
            default:
                break;
        }

        m_EffectsAudio.Play();
    }
}
