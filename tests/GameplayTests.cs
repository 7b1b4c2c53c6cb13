using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayTests : GameTest
{
    private static Transform Player
    {
        get { return Find("Player").transform; }
    }

    private static TowerScript[] Towers
    {
        get { return EngineLoop.Roots.Select(go => go.GetComponent<TowerScript>()).Where(t => t != null).OrderBy(t => t.transform.position.x).ToArray(); }
    }

    private static void Drop(float _x, float _y)
    {
        Player.position = new Vector3(_x, _y, 0);
        Player.GetComponent<Rigidbody>().velocity = Vector3.zero;
        Run("wait 0.5");
    }

    private static Vector3 SpawnPoint(TowerScript _tower)
    {
        return Child(_tower, "Platform/SpawnPoint").position;
    }

    [Fact]
    public void HoldChargesWithDotsAndReleaseJumpsByPower()
    {
        StartPlaying();
        PlayerController player = Player.GetComponent<PlayerController>();
        Run("press", "wait 0.5");
        Assert.InRange(Field<float>(player, "m_JumpPower"), 0.48f, 0.52f);
        GameObject dots = Find("TrajectoryDotsContainer");
        Assert.Equal(50, dots.transform.Cast<Transform>().Count());

        Run("release", "wait 0.02");
        Vector3 velocity = Player.GetComponent<Rigidbody>().velocity;
        Assert.InRange(velocity.x, 9.6f, 10.4f);
        Assert.InRange(velocity.y, 46, 54);
        Assert.False(dots.activeSelf);
        Assert.Equal(1, StatisticController.Instance.GetStatistic.TotalJumps);

        Run("press", "wait 0.05", "release", "wait 0.3");
        Assert.Equal(1, StatisticController.Instance.GetStatistic.TotalJumps);
        Assert.Equal(450, Player.eulerAngles.z);
    }

    [Fact]
    public void PowerTurnsAtOneAndAtATenthWithTheChargeSound()
    {
        StartPlaying();
        PlayerController player = Player.GetComponent<PlayerController>();
        AudioSource charge = Player.GetComponent<AudioSource>();
        Run("press", "wait 1.05");
        Assert.InRange(Field<float>(player, "m_JumpPower"), 0.9f, 1f);
        Assert.Equal(-1, charge.pitch);
        Assert.Equal(1, charge.time);

        Run("wait 1");
        Assert.Equal(1, charge.pitch);
        Assert.InRange(Field<float>(player, "m_JumpPower"), 0f, 0.2f);

        Run("release", "wait 0.2");
        Assert.Equal(720, Player.eulerAngles.z);
    }

    [Fact]
    public void LandingScoresStopsAndSounds()
    {
        UnityEngine.Random.InitState(5);
        StartPlaying();
        Run("press", "wait 0.5", "release", "wait 2");
        Assert.Equal(GameController.GameStates.play, GameController.Instance.GetGameState);
        Assert.True(Towers[0].GetComponentInChildren<PlatformScript>().IsPlayerLanded);
        Assert.Equal(0, Player.GetComponent<Rigidbody>().velocity.x);
        Assert.InRange(ScoreManager.Instance.GetScore, 8, 10);
        Assert.Equal("Landing", Find("AudioManager/EffectsAudio").GetComponent<AudioSource>().clip.name);
    }

    [Fact]
    public void ATowerElevenHigherAndTenAheadIsReached()
    {
        StartPlaying();
        TowerScript tower = Towers[0];
        tower.transform.position = Player.position + new Vector3(10, 10.5f, 0);
        Run("press", "wait 0.9", "release", "wait 2");
        Assert.True(tower.GetComponentInChildren<PlatformScript>().IsPlayerLanded);
        Assert.Equal(GameController.GameStates.play, GameController.Instance.GetGameState);
    }

    [Fact]
    public void PerfectLandingsPayByComboAndAPlainOneResetsIt()
    {
        StartPlaying();
        TowerScript[] towers = Towers;
        Drop(SpawnPoint(towers[0]).x + 0.1f, SpawnPoint(towers[0]).y + 3);
        Assert.True(towers[0].GetComponentInChildren<PlatformScript>().IsPerfectJump);
        Assert.Equal(5, ScoreManager.Instance.GameCurreny);
        Assert.True(Child(towers[0], "Platform/LandEffect").gameObject.activeSelf);
        Run("wait 1");
        Assert.Equal(LevelColorSchemeController.Instance.GetPerfectJumpColor.ToString(), Child(towers[0], "Platform").GetComponent<Renderer>().materials[1].color.ToString());

        Drop(SpawnPoint(towers[1]).x, SpawnPoint(towers[1]).y + 3);
        Assert.Equal(15, ScoreManager.Instance.GameCurreny);
        Drop(SpawnPoint(towers[2]).x + 1, SpawnPoint(towers[2]).y + 3);
        Assert.False(towers[2].GetComponentInChildren<PlatformScript>().IsPerfectJump);
        Drop(SpawnPoint(towers[3]).x, SpawnPoint(towers[3]).y + 3);
        Assert.Equal(20, ScoreManager.Instance.GameCurreny);
        Assert.Equal(3, StatisticController.Instance.GetStatistic.PerfectJumpTotal);
        Assert.Equal(2, StatisticController.Instance.GetStatistic.PerfectJumpCombo);
    }

    [Fact]
    public void PassingATowerWithoutLandingCountsOnce()
    {
        StartPlaying();
        TowerScript tower = Towers[0];
        Player.GetComponent<Rigidbody>().useGravity = false;
        Player.position = tower.transform.position + new Vector3(5, 30, 0);
        Run("wait 0.5");
        Assert.Equal(2, ScoreManager.Instance.GameCurreny);
        Assert.Equal(1, StatisticController.Instance.GetStatistic.JumpOverTowerTotal);
    }

    [Fact]
    public void WorldSpawnsAheadRemovesBehindAndMovesAndFadesTowers()
    {
        StartPlaying();
        Assert.Equal(100, Towers.Length);
        Assert.DoesNotContain(Towers, t => t.TowerType == TowerScript.TowerTypes.BasicTower);
        float last = Towers.Last().transform.position.x;

        ScoreManager.Instance.AddScore(4300);
        Run("wait 0.02");
        ScoreManager.Instance.AddScore(1000);
        Player.GetComponent<Rigidbody>().useGravity = false;
        Player.position = new Vector3(last - 40, 40, 0);
        Run("wait 1");
        TowerScript[] towers = Towers;
        Assert.True(towers.Min(t => t.transform.position.x) >= last - 40 - 25 - 10);
        TowerScript[] fresh = towers.Where(t => t.transform.position.x > last).ToArray();
        Assert.NotEmpty(fresh);
        Assert.Contains(fresh, t => t.TowerType == TowerScript.TowerTypes.BasicTower);
        TowerScript moving = fresh.First(t => t.GetComponent<TowerMoveScript>().enabled);
        TowerScript fading = fresh.First(t => t.GetComponent<TowerVisiableScript>().enabled);
        float y = moving.transform.position.y;
        Run("wait 1");
        Assert.NotEqual(y, moving.transform.position.y);
        Assert.InRange(moving.transform.position.y, -6.1f, 4.6f);
        Assert.InRange(Child(fading, "Tower").GetComponent<Renderer>().materials[0].color.a, 0f, 0.9f);
    }

    [Fact]
    public void TowerGapsAndHeightsFollowTheCorrectionsAndPlatformsNeverOverlap()
    {
        StartPlaying();
        TowerScript[] towers = Towers;
        for (int i = 1; i < towers.Length; i++)
        {
            Assert.True(towers[i].transform.position.x - towers[i - 1].transform.position.x >= 6);
            Transform far = Child(towers[i - 1], "Platform");
            Transform near = Child(towers[i], "Platform");
            Assert.True(far.position.x + far.localScale.x / 2 <= near.position.x - near.localScale.x / 2);
            Assert.True(towers[i].transform.position.y - towers[i - 1].transform.position.y <= 11);
        }
    }

    [Fact]
    public void CubeRisesThroughThePassPlatformAndLandsOnIt()
    {
        StartPlaying();
        Transform pass = Child(Towers.First(t => t.TowerType == TowerScript.TowerTypes.DoubleTower), "PassPlatform");
        Player.position = pass.position - new Vector3(0, 2, 0);
        Player.GetComponent<Rigidbody>().velocity = new Vector3(0, 40, 0);
        Run("wait 1");
        Assert.Equal(pass.position.y + 0.75f, Player.position.y, 2);
        Assert.False(pass.GetComponent<Collider>().isTrigger);
    }

    [Fact]
    public void ScoreBandsSetLevelChancesAndCoefficient()
    {
        StartPlaying();
        WorldObjectsController world = Get<WorldObjectsController>("WorldObjectsController");
        int[][] bands = { new[] { 100, 1, 100 }, new[] { 200, 2, 90 }, new[] { 400, 3, 80 }, new[] { 2000, 13, 10 }, new[] { 3000, 15, 5 } };
        float score = 0;
        foreach (int[] band in bands)
        {
            ScoreManager.Instance.AddScore((band[0] - score) * 2 / (score == 0 ? 1 : Field<float>(ScoreManager.Instance, "m_ScoreCoeficient")));
            score = ScoreManager.Instance.GetScore;
            Run("wait 0.02");
            Assert.Equal(band[1], LevelController.Instance.GetCurrentLevel);
            Assert.Equal(band[2], LevelController.Instance.GetBigPlatformSC);
            Assert.Equal(new[] { LevelController.Instance.GetBigPlatformSC, LevelController.Instance.GetMovingPlatformSC, LevelController.Instance.GetInvisiblePlatformSC },
                new[] { Field<int>(world, "m_BigPlatformSpawnChance"), Field<int>(world, "m_MovingPlatformSpawnChance"), Field<int>(world, "m_InvisiblePlatformSpawnChance") });
        }
        Assert.Equal(2.4f, Field<float>(ScoreManager.Instance, "m_ScoreCoeficient"));
    }

    [Fact]
    public void FallingOnTheDeadAreaEndsThePlay()
    {
        Game.Boot();
        PlayAndFall();
        Assert.Equal(GameController.GameStates.lose, GameController.Instance.GetGameState);
        Assert.True(Player.GetComponent<Rigidbody>().isKinematic);
        Assert.False(Get<CameraScript>("Main Camera").enabled);
        Assert.Equal("Fall", Find("AudioManager/EffectsAudio").GetComponent<AudioSource>().clip.name);
        Assert.Equal(1, Get<CanvasGroup>("GameMenu").alpha);
        Assert.Equal(((int)ScoreManager.Instance.GetScore).ToString(), TextOf("GameMenu/ScoreText"));
    }

    [Fact]
    public void ProjectionBlendsToTheTargetAndTheFollowerKeepsItsOffset()
    {
        StartPlaying();
        Matrix4x4 target = new Matrix4x4();
        for (int i = 0; i < 16; i++)
        {
            target[i] = i;
        }
        MatrixBlender blender = Get<MatrixBlender>("Main Camera");
        blender.BlendToMatrix(target, 1, 2, false);
        Run("wait 0.5");
        Camera camera = blender.GetComponent<Camera>();
        Assert.InRange(camera.projectionMatrix[15], 1.1f, 14.9f);
        Run("wait 0.6");
        Assert.Equal(target.ToString(), camera.projectionMatrix.ToString());
        Assert.Equal(Player.position + new Vector3(0, 2, -6), Find("CubeFollower").transform.position);
    }
}
