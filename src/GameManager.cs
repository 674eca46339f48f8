using UnityEngine;

/// <summary>
/// 游戏管理
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// 游戏状态
    /// </summary>
    public enum GameState
    {
        /// <summary>
        /// wait is the default value, so the game stays in wait until startGame is called.
        /// </summary>
        wait,
        play,
        end
    }

    /// <summary>
    /// 当前游戏状态
    /// </summary>
    public GameState currentGameState;

    public static GameManager instance;

    void Awake()
    {
        if (!instance)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void startGame()
    {
        currentGameState = GameState.play;
    }

    /// <summary>
    ///完成游戏
    /// </summary>
    public void endGame()
    {
        currentGameState = GameState.end;
    }

}
