/*
 * A recipe-list entry that shows an ingredient icon and can be crossed out once with a two-stroke
 * animation. CrossOutItem starts DrawLine only if the entry is not yet crossed. DrawLine fills the
 * first line and then the second, each over half the total time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IngredientUI : MonoBehaviour
{
    [SerializeField]
    private Image m_CrossedLine;

    [SerializeField]
    private Image m_CrossedLine2;

    [SerializeField]
    private Image m_Icon;

    private bool m_bIsCrossed;

    public void CrossOutItem()
    {
        if (!m_bIsCrossed)
            StartCoroutine(DrawLine(0.6f));
    }

    private IEnumerator DrawLine(float totalTime)
    {
        // Set before animating, so a second call during the animation is ignored.
        m_bIsCrossed = true;
        // e.g. 0.6 seconds gives 0.3 seconds per stroke.
        float time = totalTime / 2;
        float timeLeft = time;

        while(timeLeft >= 0)
        {
            timeLeft -= Time.deltaTime;
            m_CrossedLine.fillAmount = (time - timeLeft) / time;
            yield return null;
        }

        timeLeft = time;

        while (timeLeft >= 0)
        {
            timeLeft -= Time.deltaTime;
            m_CrossedLine2.fillAmount = (time - timeLeft) / time;
            yield return null;
        }

    }

    public bool IsCrossed() => m_bIsCrossed;

    public void UpdateIcon(Sprite iconSprite)
    {
        m_Icon.sprite = iconSprite;
    }
}
