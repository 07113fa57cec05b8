/*
 * Keeps the level's running and maximum scores and turns them into feedback. CauldronManager feeds
 * each potion's score to UpdateCurrentScore. CalculateCustomerScore then grades that latest score
 * with an emoji burst and one tear per 10 percent, and pushes the running total to the progress
 * bar. ShowLevelStats grades the total into 0 to 3 stars, so UpdateMaxScore must have added the
 * recipes before these percentages mean anything.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScoreManager : MonoBehaviour
{
    private static ScoreManager m_Instance;

    [SerializeField] private ParticleSystemRenderer m_renderer;
    [SerializeField] private ParticleSystem m_ParticleSystem;
    [SerializeField] private Material[] m_Emojis;

    [SerializeField] private float m_MaxScore;
    [SerializeField] private float m_CurrentScore;
    [SerializeField] private float m_CurrentCustomerScore;
    [SerializeField] private LevelStatsScreen m_LevelStats;

    [SerializeField] private GameObject m_TearsPrefab;
    [SerializeField] private ProgressBar m_ProgressBar;

    public static ScoreManager Instance
    {
        get
        {
            return m_Instance;
        }
    }

    private void Awake()
    {
        if (m_Instance != null && m_Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        m_Instance = this;
    }

    private void Start()
    {
        // Falls back to a scene search when no bar is assigned, because CalculateCustomerScore and
        // UpdateCurrency both call into it.
        if (m_ProgressBar == null) 
        {
            m_ProgressBar = FindObjectOfType<ProgressBar>();
        }
    }

    public void SpawnEmojis(eEmoji emoji)
    {
        Material emojiMaterial = null;
        // Each mood reads a fixed slot of m_Emojis, so the array needs at least five materials;
        // any other value reuses slot 0.
        switch (emoji)
        {
            case eEmoji.InLove:
                emojiMaterial = m_Emojis[0];
                break;
            case eEmoji.Happy:
                emojiMaterial = m_Emojis[1];
                break;
            case eEmoji.Nervous:
                emojiMaterial = m_Emojis[2];
                break;
            case eEmoji.Angry:
                emojiMaterial = m_Emojis[3];
                break;
            case eEmoji.Sick:
                emojiMaterial = m_Emojis[4];
                break;
            default:
                emojiMaterial = m_Emojis[0];
                break;
        }
        m_renderer.material = emojiMaterial;
        m_ParticleSystem.Play();
    }

    #region Scorekeeping
    public float GetHighScore(string levelName)
    {
        // Keyed by scene name, the same key SetHighScore writes; returns 0 when nothing is saved.
        return PlayerPrefs.GetFloat(levelName, 0f);
    }

    public void SetHighScore(float score)
    {
        PlayerPrefs.SetFloat(SceneManager.GetActiveScene().name, score);
    }

    public float GetMaxScore()
    {
        return m_MaxScore;
    }

    public void UpdateMaxScore(RecipeConfig[] recipes)
    {
        foreach (RecipeConfig recipe in recipes)
        {
            // Adds 10 per ingredient on top of the current value: recipes of 3 and 4 ingredients
            // add 70, and a second call with the same recipes adds 70 again.
            m_MaxScore += 10 * recipe.Ingredients.Count;
        }
    }

    public float GetCurrentScore()
    {
        return m_CurrentScore;
    }

    public void UpdateCurrentScore(float score)
    {
        // The total accumulates, while m_CurrentCustomerScore keeps only the latest potion's score
        // for CalculateCustomerScore.
        m_CurrentScore += score;
        m_CurrentCustomerScore = score;
    }

    public void ShowLevelStats()
    {
        // 65 of 100 is 65%, which gives 2 stars. A zero maximum makes the ratio infinite or NaN,
        // and NaN fails every comparison and gives 0 stars.
        float percentage = (m_CurrentScore / m_MaxScore) * 100f;

        if (percentage >= 87f)
        {
            m_LevelStats.SetScore(m_CurrentScore, 3);
        }
        else if (percentage >= 60f)
        {
            m_LevelStats.SetScore(m_CurrentScore, 2);

        }
        else if (percentage >= 30f)
        {
            m_LevelStats.SetScore(m_CurrentScore, 1);
        }
        else
        {
            m_LevelStats.SetScore(m_CurrentScore, 0);
        }
    }

    public void  CalculateCustomerScore(float maxScore)
    {
        // The bands are half-open, so exactly 90 is InLove and exactly 75 is Happy; anything above
        // 100 or below 33, negatives included, is Sick.
        float customerScorePercentage = (m_CurrentCustomerScore / maxScore) * 100f;

        if (customerScorePercentage >= 90f && customerScorePercentage <= 100f)
        {
            SpawnEmojis(eEmoji.InLove);
        }
        else if (customerScorePercentage >= 75f && customerScorePercentage < 90f)
        {
            SpawnEmojis(eEmoji.Happy);
        }
        else if (customerScorePercentage >= 57f && customerScorePercentage < 75f)
        {
            SpawnEmojis(eEmoji.Nervous);
        }
        else if (customerScorePercentage >= 33f && customerScorePercentage < 57f)
        {
            SpawnEmojis(eEmoji.Angry);
        }
        else
        {
            SpawnEmojis(eEmoji.Sick);
        }
        // Truncates to whole tens: 75% gives 7 tears and 9.9% gives none; a negative percentage
        // gives a count of zero or less, so nothing spawns.
        int tearsCount = (int)(customerScorePercentage / 100f * 10f);
        SpawnTears(tearsCount);
        m_ProgressBar.UpdateProgressUI(m_CurrentScore);
    }
    #endregion

    private void SpawnTears(int tearsCount)
    {
        for (int i = 0; i < tearsCount; i++)
        {
            Instantiate(m_TearsPrefab, Vector3.zero, Quaternion.identity);
        }
    }

    public void UpdateCurrency()
    {
        m_ProgressBar.UpdateCurrency(1);
    }
}
