/*
 * Shows a 0 to 1 load fraction on a slider and as an unrounded percentage, so 0.5 reads 50%.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour
{
    [SerializeField] private Slider m_Slider;

    [SerializeField] public Text m_SliderText;

    public void SetProgress(float progress)
    {
        m_Slider.value = progress;
        m_SliderText.text = progress * 100f + "%";
    }
}
