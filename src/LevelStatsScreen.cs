/*
 * Fills the end-of-level stats panel. SetScore stores progress flags and the best star count in
 * PlayerPrefs, then starts StarDelay. With a recipe configured, StarDelay animates the potion fill
 * and raises a potion unlock pop-up. With none, it hides the potion and the Next button and shows
 * the final text instead. Stars animate one second later.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelStatsScreen : MonoBehaviour
{
    [SerializeField] private Animator m_StarAnimator;
    [SerializeField] private TMP_Text m_ProgressText;
    [SerializeField] private Image m_FilledPotion;
    [SerializeField] private GameObject m_EmptyPotion;

    [SerializeField] private RecipeConfig config;
    [SerializeField] private GameObject m_LastText;

    [SerializeField] private GameObject m_NextButton;

    private void Awake()
    {
        if (config)
        {
            m_FilledPotion.sprite = config.RecipeIcon;
        }
    }

    public void SetScore(float score, int starnum)
    {
        // The level number is the build index minus one: build index 3 writes Level2Played,
        // Level3Unlocked and, when better, Level2Stars.
        int scene = SceneManager.GetActiveScene().buildIndex - 1;
        StartCoroutine(StarDelay(starnum));

        PlayerPrefs.SetInt("Level" + scene + "Played",1);
        PlayerPrefs.SetInt("Level" + (scene + 1) + "Unlocked", 1);

        // Only a higher count is written, so a replay that earns fewer stars leaves the stored
        // best unchanged.
        if (starnum > PlayerPrefs.GetInt("Level" + scene + "Stars", 0))
        {
            PlayerPrefs.SetInt("Level" + scene + "Stars", starnum);
        }
    }

    private IEnumerator StarDelay(int star)
    {
        if (config != null) { StartCoroutine(FillPotionProgress(2f)); }
        else
        {
            m_FilledPotion.gameObject.SetActive(false);
            m_EmptyPotion.SetActive(false);
            m_ProgressText.gameObject.SetActive(false);

            m_NextButton.SetActive(false);
            m_LastText.SetActive(true);
        }
        if (star > 0)
        {
            // One animator bool is set per star count (FillStar1 to FillStar3); zero stars skips
            // the animation.
            string anim = "FillStar" + star;
            yield return new WaitForSeconds(1);
            m_StarAnimator.SetBool(anim, true);
        }
    }

    private IEnumerator FillPotionProgress(float time)
    {
        float animationTime = 0f;

        while (animationTime < time)
        {
            animationTime += Time.deltaTime;

            // The text shows the truncated whole percentage, while the image fill follows the same
            // fraction.
            m_ProgressText.text = (int)((animationTime / time) * 100) + "%";
            m_FilledPotion.fillAmount = animationTime / time;
            yield return null;
        }

        UnlockPopUpScreen.Instance.TriggerPopUp(UnlockType.Potion, null, config);
    }
}
