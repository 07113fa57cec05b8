/*
 * Drives the level HUD. Start reads the saved currency, the level's customer count and
 * ScoreManager's maximum score once. Later calls count customers down, animate the score slider
 * toward the running total, light stars by percentage and add currency to PlayerPrefs.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
    [SerializeField] private TMP_Text m_CustomerCountText;
    [SerializeField] private TMP_Text m_CurrencyText;
    [SerializeField] private Slider m_ProgressSlider;
    [SerializeField] private Animator m_Animator;

    private float maxScore;
    private int customerCount;
    private int currency;

    public void Start()
    {
        currency = PlayerPrefs.GetInt("Currency", 0);
        customerCount = CustomerManager.Instance.GetLevelCustomers();
        // The maximum is read once, so an UpdateMaxScore call after this Start leaves the slider
        // range unchanged.
        maxScore = ScoreManager.Instance.GetMaxScore();

        m_ProgressSlider.maxValue = maxScore;

        m_CustomerCountText.text = customerCount.ToString();
        m_CurrencyText.text = currency.ToString();
    }

    public void UpdateProgressUI(float score)
    {
        // The count stops at zero instead of going negative.
        if (customerCount > 0)
        {
            customerCount--;
            m_CustomerCountText.text = customerCount.ToString();
        }

        // score is the running level total, not one customer's score.
        StartCoroutine(IncreaseSlider(1.4f, score));
    }

    public void UpdateCurrency(int increment)
    {
        currency += increment;
        PlayerPrefs.SetInt("Currency", currency);
        m_CurrencyText.text = currency.ToString();
    }

    private IEnumerator IncreaseSlider(float seconds, float newValue)
    {
        float animationTime = 0f;
        float startValue = m_ProgressSlider.value;

        while (animationTime < seconds)
        {
            animationTime += Time.deltaTime;
            float t = animationTime / seconds;
            // Mathf.Lerp clamps t, so overshooting on the last frame still lands exactly on
            // newValue.
            m_ProgressSlider.value = Mathf.Lerp(startValue, newValue, t);
            yield return null;
        }

        float percentage = (newValue / maxScore) * 100;

        // Stars are cumulative: 65 of 100 is 65%, which sets Star2 and Star1.
        if (percentage >= 87f) { StarGained(3); StarGained(2); StarGained(1); }
        else if (percentage >= 60f) { StarGained(2); StarGained(1); }
        else if (percentage >= 30f) { StarGained(1); }
    }

    public Transform GetCurrencyUILocation()
    {
        return m_CurrencyText.transform;
    }

    private void StarGained(int starNum)
    {
        m_Animator.SetBool("Star" + starNum, true);
    }
}
