/*
 * Holds the game-wide active flag that PauseDragging and ResumeDragging toggle, and ends a level
 * by opening the end pop-up, showing stats and pausing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager :  MonoBehaviour
{
    private static GameManager m_Instance;

    /// <summary>
    /// This flag is static, so it outlives the instance; every Awake sets it back to true, even one
    /// whose duplicate GameObject is being destroyed.
    /// </summary>
    private static bool m_bIsGameActive = false;

    public static GameManager Instance
    {
        get
        {
            return m_Instance;
        }
    }

    public static bool IsGameActive
    {
        get
        {
            return m_bIsGameActive;
        }
    }

    private void Awake()
    {
        if (m_Instance != null && m_Instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            m_Instance = this;
        }

        m_bIsGameActive = true;
    }

    public void LevelClear()
    {
        UIManager.Instance.LevelEndPopUp(true);
        ScoreManager.Instance.ShowLevelStats();
        PauseDragging();
    }

    public void PauseDragging()
    {
        m_bIsGameActive = false;
    }

    public void ResumeDragging()
    {
        m_bIsGameActive = true;
    }
}
