/*
 * Drives the player cube. Holding input charges a jump power that swings between 0.1 and 1, and a
 * dotted predicted arc is drawn each physics step; releasing launches the rigidbody along a fixed
 * direction scaled by that power. While airborne, distance travelled feeds the score, and landing
 * on a platform stops horizontal motion and records where it landed. The input controller's start
 * and end events drive charging and jumping, and the game controller's extra-life event respawns
 * the cube above the last landing spot.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(Rigidbody))]
public class PlayerController : MonoBehaviour
{
    [SerializeField] private GameObject m_TrajectoryDotPrefab;
    [SerializeField] private GameObject m_TrajectoryDotsContainer;

    [SerializeField] private Color m_TrajectoryDotColor;
    [SerializeField] private GameObject m_CubeSkin;

    [SerializeField] private float m_DotsStepTime = 0.05f;
    [SerializeField] private int m_JumpForseCoef = 50;
    [SerializeField] private int m_TrajectoryDotsCount = 50;
    [SerializeField] private int m_GravityScaleFactor = 25;

    private Vector3 m_TrajectoryStartPosition;
    private List<GameObject> m_DotsList;
    private float m_JumpPower;
    private Rigidbody m_RigidBody;
    private AudioSource m_AudioSource;

    private bool m_IsJumping;
    private bool m_IsCalculateJumpPower;
    /// <summary>
    /// Direction of the charge swing: true while power rises, false while it falls.
    /// </summary>
    private bool m_IsAddJumpForce = true;
    /// <summary>
    /// Launch direction; with the default coefficient of 50 the velocity is this times 50 times
    /// power, so power 0.5 gives (5, 25, 0).
    /// </summary>
    private readonly Vector3 m_JumpVelocityVector = new Vector3(0.2f, 1, 0);
    private readonly Vector3 m_Gravity = new Vector3(0, -10, 0);

    private Vector3 m_PreviusPosition;
    private Vector3 m_CurrentPosition;
    private Sequence m_RotateCubeSequence;
    /// <summary>
    /// X of the last platform landed on, used as the respawn point.
    /// </summary>
    private float m_LastlandingX;

    public float VerticalSpeed
    {
        get
        {
            return m_RigidBody.velocity.y;
        }
    }

    private void Start()
    {
        m_RotateCubeSequence = DOTween.Sequence();

        SetSelectedMaterial();

        m_TrajectoryDotsContainer.transform.position = transform.position;
        CreateTrajectoryDots();
        m_TrajectoryDotsContainer.SetActive(false);

        GameController.Instance.GetPlayer = transform;
        InputController.Instanse.Action_JumpStart += JumpStart;
        InputController.Instanse.Action_JumpEnd += JumpEnd;

        m_RigidBody = GetComponent<Rigidbody>();

        m_AudioSource = GetComponent<AudioSource>();
        m_AudioSource.volume = PlayerPrefs.GetFloat(Constants.Setting_VFXSound, 1f);

        GameController.Instance.Action_ExtraLife += UseExtraLife;
    }

    private void OnDisable()
    {
        InputController.Instanse.Action_JumpStart -= JumpStart;
        InputController.Instanse.Action_JumpEnd -= JumpEnd;

        GameController.Instance.Action_ExtraLife -= UseExtraLife;
    }

    private void FixedUpdate()
    {
        m_TrajectoryDotsContainer.transform.position = transform.position;

        if(GameController.Instance.GetGameState != GameController.GameStates.play)
        {
            return;
        }

        if (m_IsCalculateJumpPower)
        {    
            CalculateJumpPower();
            DrawTrajectory();
        }
        if(m_IsJumping)
        {
            CalculateScoreOfDistance();
        }
    }

    private void SetSelectedMaterial()
    {
        // The skin prefab path is the resources folder plus the saved skin name, defaulting to
        // Skin_1; the old skin is replaced only if the load succeeds.
        GameObject go = Resources.Load<GameObject>(Constants.Resourses_CubeSkinsPath + PlayerPrefs.GetString(Constants.Skin_SelectedCubeSkin, "Skin_1"));
        if(go != null)
        {
            if(m_CubeSkin != null)
            {
                Destroy(m_CubeSkin);
            }

            m_CubeSkin = Instantiate(go, transform);
        }
    }

    private void CalculateJumpPower()
    {
        if (m_IsAddJumpForce)
        {
            // FixedUpdate calls this, so power moves by one fixed time step per call, a full
            // 0.1-to-1 swing taking about 0.9 s.
            m_JumpPower += Time.deltaTime * 1;
        }
        else
        {
            m_JumpPower -= Time.deltaTime * 1;
        }

        // At the top the charge sound restarts from 1 s with pitch -1 so it plays backwards as
        // power falls; below 0.1 it restarts forwards from 0.
        if (m_JumpPower >= 1)
        {
            m_AudioSource.Stop();
            m_AudioSource.time = 1;
            m_AudioSource.pitch = -1;
            m_AudioSource.Play();
            m_IsAddJumpForce = false;
        }
        else if (m_JumpPower < 0.1)
        {
            m_AudioSource.Stop();
            m_AudioSource.time = 0;
            m_AudioSource.pitch = 1;
            m_AudioSource.Play();
            m_IsAddJumpForce = true;
        }
    }

    private void DrawTrajectory()
    {
        m_TrajectoryDotsContainer.SetActive(true);

        m_TrajectoryStartPosition = new Vector2(m_TrajectoryDotsContainer.transform.position.x, m_TrajectoryDotsContainer.transform.position.y);

        for (int i = 0; i < m_TrajectoryDotsCount; i++)
        {
            // Dots fade by 0.025 per index, reaching zero alpha at dot 40.
            m_TrajectoryDotColor.a = 1.0f - 0.025f * i;
            m_DotsList[i].GetComponent<Renderer>().material.color = m_TrajectoryDotColor;

            m_DotsList[i].transform.position = CalculatePosition(m_DotsStepTime * i);
        }

        m_TrajectoryDotColor.a = 1.0f;
    }

    private void CreateTrajectoryDots()
    {
        m_DotsList = new List<GameObject>();

        for (int i = 0; i < m_TrajectoryDotsCount; i++)
        {
            GameObject tempDot = Instantiate(m_TrajectoryDotPrefab, m_TrajectoryDotsContainer.transform);
            m_DotsList.Add(tempDot);
        }
    }

    private void JumpStart()
    {
        if (!m_IsJumping)
        {
            m_AudioSource.time = 0;
            m_JumpPower = 0;

            m_IsAddJumpForce = true;
            m_IsCalculateJumpPower = true;
        }
    }

    private void JumpEnd()
    {
        // Launches only if a charge was started, so a release without a press does nothing; Jump
        // reads the power before it is reset.
        if (!m_IsJumping && m_IsCalculateJumpPower)
        {
            m_IsCalculateJumpPower = false;

            Jump();
            m_JumpPower = 0;
        }
    }

    private void Jump()
    {
        m_AudioSource.Stop();
        AudioManager.Instance.PlaySoundEffect(AudioManager.SoundEffectType.Jump);
        StatisticController.Instance.AddNewData(StatisticController.StatisticDataType.Jump, 1);

        m_TrajectoryDotsContainer.SetActive(false);

        m_RigidBody.velocity = m_JumpVelocityVector * m_JumpForseCoef * m_JumpPower;
        // Resetting the previous position keeps the distance score from counting motion made
        // before launch.
        m_PreviusPosition = transform.position;

        // Only jumps above 0.35 power spin; a 0.5 jump has vertical speed 25, so the 270° turn
        // lasts 25 / 250 * 1.5 = 0.15 s.
        if(m_JumpPower > 0.35f)
        {
            Rotate(m_RigidBody.velocity.y);
        }

        m_IsJumping = true;
    }

    private Vector3 CalculatePosition(float elapsedTime)
    {
        // Projectile formula p = p0 + v0·t + ½·g·t², using the same launch velocity as Jump.
        return m_Gravity * m_GravityScaleFactor * elapsedTime * elapsedTime * 0.5f + m_JumpVelocityVector * m_JumpPower * m_JumpForseCoef * elapsedTime + m_TrajectoryStartPosition;
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Contacts while still rising are ignored, so brushing a platform on the way up is not a
        // landing.
        if (m_RigidBody.velocity.y > 0)
        {
            return;
        }

        PlatformScript tempCollider = collision.gameObject.GetComponent<PlatformScript>();
        if (tempCollider != null)
        {
            m_LastlandingX = tempCollider.transform.position.x;
            m_RotateCubeSequence.Kill();
            Vibration.Vibrate(35);
            m_RigidBody.velocity = new Vector3(0, m_RigidBody.velocity.y, 0);
            m_IsJumping = false;
        }
    }

    private void OnCollisionStay(Collision collision)
    {
        PlatformScript tempPlatform = collision.gameObject.GetComponent<PlatformScript>();

        if (m_IsJumping && tempPlatform != null)
        {
            m_IsJumping = false;
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        PlatformScript tempPlatform = collision.gameObject.GetComponent<PlatformScript>();

        // Leaving a platform without a jump, such as sliding off, counts as airborne so distance
        // scoring resumes.
        if (!m_IsJumping && tempPlatform != null)
        {
            m_IsJumping = true;
        }
    }

    private void CalculateScoreOfDistance()
    {
        m_CurrentPosition = transform.position;

        // Each step adds forward X plus absolute Y change, then elapsed time; moving 0.4 right and
        // 0.3 down over 0.02 s adds (0.7 + 0.02) / 2 = 0.36 at coefficient 1.
        ScoreManager.Instance.AddScore(m_CurrentPosition.x - m_PreviusPosition.x + Mathf.Abs(m_CurrentPosition.y - m_PreviusPosition.y));
        ScoreManager.Instance.AddScore(Time.deltaTime);

        m_PreviusPosition = transform.position;
    }

    private void Rotate(float _speed)
    {
        float rotationSpeed = _speed / 250 * 1.5f;

        Vector3 tempRotation = transform.rotation.eulerAngles;
        tempRotation.z -=  270f;

        m_RotateCubeSequence.Append(transform.DORotate(tempRotation, rotationSpeed, RotateMode.FastBeyond360));
    }

    public void UseExtraLife()
    {
        // Respawns 20 units above the last landing X at z 0, and resets the previous position so
        // the teleport is not scored.
        transform.position = new Vector3(m_LastlandingX, 20f, 0);
        m_PreviusPosition = transform.position;
        GameController.Instance.GetCamera.GetComponent<CameraScript>().enabled = true;

        // Undoes the kinematic freeze applied on loss, then resumes play.
        m_RigidBody.useGravity = true;
        m_RigidBody.isKinematic = false;
        GameController.Instance.GetGameState = GameController.GameStates.play;
    }
}
