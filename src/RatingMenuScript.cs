/*
 * Shows the online leaderboards. Each enable subscribes to WWWController's three load events,
 * requests the records and selects the single-rating toggle. The total and best lists arrive
 * through separate callbacks, are sorted by score from high to low, and become numbered rows in
 * their own containers, while the user callback fills in the player's positions. Disabling
 * unsubscribes and destroys the rows in both containers, so a later enable starts without the
 * earlier rows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RatingMenuScript : MonoBehaviour 
{
    [SerializeField] private Toggle m_SingleRatingButton;
    [SerializeField] private Toggle m_TotalRatingButton;

    [SerializeField] private GameObject m_RecordItemPrefab;
    [SerializeField] private RectTransform m_BestRecordsContainer;
    [SerializeField] private RectTransform m_TotalRecordsContainer;
    [SerializeField] private RectTransform m_PositionTextContainer;
    [SerializeField] private Text m_SingleText;
    [SerializeField] private Text m_TotalText;

    List<RecordModel> m_BestScoreRecords = new List<RecordModel>();
    List<RecordModel> m_TotalScoreRecords = new List<RecordModel>();

    void OnEnable()
    {
        // Hidden until the current-user callback shows it with either positions or a prompt.
        m_PositionTextContainer.gameObject.SetActive(false);

        WWWController.Instance.Action_TotalRecordsLoaded += CreateTotalRecordsList;
        WWWController.Instance.Action_SingleRecordsLoaded += CreateSingleRecordsList;
        WWWController.Instance.Action_CurrentUserLoaded += SetCurrentUserValues;
        WWWController.Instance.GetRecords();
        SetDefaultState();
    }

    void OnDisable()
    {
        WWWController.Instance.Action_TotalRecordsLoaded -= CreateTotalRecordsList;
        WWWController.Instance.Action_SingleRecordsLoaded -= CreateSingleRecordsList;
        WWWController.Instance.Action_CurrentUserLoaded -= SetCurrentUserValues;
        DestroyUIRecords();
    }

    public void RatingButtonClicks()
    {
        AudioManager.Instance.PlaySoundEffect(AudioManager.SoundEffectType.MenuTap);
    }

    void SetDefaultState()
    {
        m_SingleRatingButton.isOn = true;
        m_TotalRatingButton.isOn = false;
    }

    void CreateTotalRecordsList(DataFromServerModel _data)
    {
        // The model list is cleared on each load, but rows already in the container stay until
        // OnDisable.
        m_TotalScoreRecords.Clear();
        foreach(UserModel model in _data.data)
        {
            m_TotalScoreRecords.Add(new RecordModel
            {
                Name = model.name,
                Score = model.total_rating,
            });
        }
        
        // Negating CompareTo sorts high scores first, so 5, 20, 12 becomes 20, 12, 5. List.Sort is
        // not stable, so equal scores may come in any order.
        m_TotalScoreRecords.Sort((RecordModel s1, RecordModel s2) =>
        {
            return -1 * s1.Score.CompareTo(s2.Score);
        });

        CreateUIRecords(m_TotalScoreRecords, true);
    }

    void CreateSingleRecordsList(DataFromServerModel _data)
    {
        m_BestScoreRecords.Clear();
        foreach (UserModel model in _data.data)
        {
            m_BestScoreRecords.Add(new RecordModel
            {
                Name = model.name,
                Score = model.best_rating,
            });
        }

        m_BestScoreRecords.Sort((RecordModel s1, RecordModel s2) =>
        {
            return -1 * s1.Score.CompareTo(s2.Score);
        });

        CreateUIRecords(m_BestScoreRecords, false);
    }

    void SetCurrentUserValues(DataFromServerModel _data)
    {
        m_PositionTextContainer.gameObject.SetActive(true);
        // A position of 0 in either rating is treated as unranked and gives the play prompt; both
        // positions must be nonzero to be shown.
        if (_data.meta != null && 
            _data.meta.player != null &&
            _data.meta.player.data.best_position != 0 &&
            _data.meta.player.data.total_position != 0)
        {
            m_SingleText.text = "You <b>" + _data.meta.player.data.best_position + "</b> in single rating";
            m_TotalText.text = "You <b>" + _data.meta.player.data.total_position + "</b> in total rating";
        }
        else
        {
            m_SingleText.text = "Play at least 1 game";
            m_TotalText.text = "Play at least 1 game";
        }
    }

    void CreateUIRecords(List<RecordModel> _records, bool _isTotal)
    {
        // Positions follow list order starting at 1, so after the sort the rows read 1., 2., 3.
        int position = 1;
        // true targets the total container and false the best-score container.
        RectTransform container = _isTotal ? m_TotalRecordsContainer : m_BestRecordsContainer; 
        foreach (RecordModel model in _records)
        {
            GameObject recordObject = Instantiate(m_RecordItemPrefab, container);
            RecordItem itemSettings = recordObject.GetComponent<RecordItem>();
            itemSettings.SetPosition = position.ToString() + ".";
            itemSettings.SetName = model.Name;
            itemSettings.SetScore = model.Score.ToString();

            position++;
        }
    }

    void DestroyUIRecords()
    {
        // Destroy takes effect at the end of the frame, so removing children while iterating the
        // transform does not disturb the loop.
        foreach (RectTransform child in m_TotalRecordsContainer)
        {
            Destroy(child.gameObject);
        }

        foreach (RectTransform child in m_BestRecordsContainer)
        {
            Destroy(child.gameObject);
        }
    }
}
