/*
 * Controls one skin entry, showing either its buy controls or its select controls according to a
 * PlayerPrefs ownership flag stored under the skin's code. SetController must be assigned before
 * Start, which subscribes to the controller's selection event. That subscription lets every item
 * update its selected state when any skin is chosen. Selecting writes the chosen code to
 * PlayerPrefs and raises Action_Selected, while buying depends on the skin type.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ScrollItemScript : MonoBehaviour
{
  [SerializeField] private RectTransform m_BuyContainer, m_SelectContainer,
                                  m_SelectButtonContainer, m_SelectedTextContainer;

  [SerializeField] private string m_SkinCode;
  [SerializeField] private int m_SkinCost;
  [SerializeField] private SkinTypes m_SkinType;
  
  private Button m_SelectButton, m_BuyButton;
  private Text m_BuyButtonText;
  private SkinsMenuScript m_Controller;
    
  public event Action<string> Action_Selected;

  public SkinsMenuScript SetController
  {
    set { m_Controller = value; }
  }

  private void Awake()
  {
    m_SelectButton = m_SelectButtonContainer.GetComponentInChildren<Button>();
    m_BuyButton = m_BuyContainer.GetComponentInChildren<Button>();

    m_SelectButton.onClick.AddListener(SelectButtonClick);

    // The buy button may be absent, and only COST skins show their price on it.
    if (m_BuyButton != null)
    {
      m_BuyButton.onClick.AddListener(BuyButtonClick);    

      if(m_SkinType == SkinTypes.COST)
      {
        m_BuyButtonText = m_BuyButton.GetComponentInChildren<Text>();
        m_BuyButtonText.text = m_SkinCost.ToString();
      }
    }
  }

  private void Start()
  {
    m_Controller.Action_CubeSelected += CubeSelected;
  }

  /// <summary>
  /// Refreshes on every enable so that ownership and selection changes made while hidden show up.
  /// </summary>
  private void OnEnable()
  {
    SetButtonsContainer();
  }

  private void SetButtonsContainer()
  {
    // Any nonzero stored value counts as owned. "Skin_1" is always owned and is also treated as
    // selected when no selection is stored.
    bool IsCubeBought = PlayerPrefs.GetInt(m_SkinCode, 0) == 0 ? false : true;

    if (m_SkinCode == "Skin_1")
      IsCubeBought = true;

    m_BuyContainer.gameObject.SetActive(!IsCubeBought);
    m_SelectContainer.gameObject.SetActive(IsCubeBought);

    if (IsCubeBought)
      SetSelectContainerValues(m_SkinCode == PlayerPrefs.GetString(Constants.Skin_SelectedCubeSkin, "Skin_1") ? true : false);
      
  }

  private void SetSelectContainerValues(bool _isSelected)
  {
    m_SelectedTextContainer.gameObject.SetActive(_isSelected);
    m_SelectButtonContainer.gameObject.SetActive(!_isSelected);
  }

  private void SelectButtonClick()
  {
    AudioManager.Instance.PlaySoundEffect(AudioManager.SoundEffectType.MenuTap);

    PlayerPrefs.SetString(Constants.Skin_SelectedCubeSkin, m_SkinCode);

    if (Action_Selected != null)
      Action_Selected(m_SkinCode);
  }

  /// <summary>
  /// Only the selected label and select button change here; ownership is not re-read.
  /// </summary>
  private void CubeSelected(string _code)
  {
    SetSelectContainerValues(_code == m_SkinCode);
  }

  private void BuyButtonClick()
  {
    AudioManager.Instance.PlaySoundEffect(AudioManager.SoundEffectType.MenuTap);

    switch (m_SkinType)
    {
      case SkinTypes.COST:
              
        // A purchase needs currency at least equal to the cost. For example, 150 coins buys a
        // 150-cost skin and leaves 0, while 149 does nothing.
        if (GameCurrencyController.Instance.GetCurrency >= m_SkinCost)
        {  
          PlayerPrefs.SetInt(m_SkinCode, 1);

          GameCurrencyController.Instance.TakeCost = m_SkinCost;

          m_Controller.SetCurrency = GameCurrencyController.Instance.GetCurrency;

          SetButtonsContainer();
        }
        break;
      // AD skins have no purchase path here, so the click only plays the tap sound.
      case SkinTypes.AD:
        break;
      case SkinTypes.RATE:
        // RATE skins are marked owned right after the store page is requested.
        Application.OpenURL("market://details?id=com.PelleRel.JubeJube");

        PlayerPrefs.SetInt(m_SkinCode, 1);

        SetButtonsContainer();
        break;
      default:
        break;
    }
  }

  private enum SkinTypes { COST = 0, AD = 1, RATE = 2};
}
