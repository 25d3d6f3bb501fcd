/*
 * Scene controller. Awake can turn off the global curved-world shader settings, and it resets time
 * scale, game data and configuration for a new game. Start plays the game music and subscribes to
 * game over. A win is reported to Mediator as a finished level; a loss is reported as a failed
 * level with the current progress. Update refreshes the place table while the game is not over
 * and, in the editor, restarts the level on R.
 */
using LorvaTor;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public bool IsCurvy;

    private const float k_PlaceUpdateTime = 0.5f;
    float m_PlaceUpdateTimeNow;

    public static float ProgressNow()
    {
        // Fraction of the course covered: with origin z 0, player z 150 and DistanceNow 300,
        // progress is 0.5.
        return (PlayerSnake.PlayerPosition.z - PlayerSnake.PlayerOriginPosition.z) / (GameConfiguration.Instance.LevelData.DistanceNow - PlayerSnake.PlayerOriginPosition.z);
    }

    private void Awake()
    {
        if (IsCurvy == false)
        {
            Shader.DisableKeyword("HORIZON_WAVES");
            Shader.DisableKeyword("BEND_ON");	
            Shader.SetGlobalVector(Shader.PropertyToID("_Scale"), Vector3.zero);
            Shader.SetGlobalFloat(Shader.PropertyToID("_Curvature"), 0.00f);
        }
        // Time.timeScale is global and outlives scene loads, so it is set back to normal here.
        Time.timeScale = 1f;
        MKGameDataManager.Instance.Reset();
        // Running in Awake refills the name and color pools before Start methods draw from them.
        GameConfiguration.Instance.InitNewGame();
    }

    void Start()
    {
        MKAudioManager.Instance.PlayMusic("Game");
        MKGameDataManager.Instance.GameOverListeners += gameOverCallback;
    }

    private void OnDestroy()
    {
        // Pairs with the subscription in Start so a destroyed manager is not called back.
        MKGameDataManager.Instance.GameOverListeners -= gameOverCallback;
    }

    void Update()
    {
        m_PlaceUpdateTimeNow += Time.deltaTime;
        if (m_PlaceUpdateTimeNow > k_PlaceUpdateTime)
        {
            if (MKGameDataManager.Instance.IsGameOver() == false)
            {
                GameConfiguration.Instance.PlaceTableData.Update();
            }
        }

        if (Application.isPlaying == false)
        {
            return;
        }
        
        if (Application.isEditor)
        {
            if (Input.GetKeyDown(KeyCode.R))
            {
                MKGameDataManager.Instance.SetGameOver(false);
                Mediator.Instance.RestartLevel();
            }
        }
    }

    private void gameOverCallback(bool i_IsGameWin)
    {
        if (i_IsGameWin)
        {
            Mediator.Instance.LogLevelFinished(GameConfiguration.Instance.LevelData.Level);
        }
        else
        {
            Mediator.Instance.LogLevelFailed(GameConfiguration.Instance.LevelData.Level, GameManager.ProgressNow());
        }
    }
}
