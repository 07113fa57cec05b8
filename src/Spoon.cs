/*
 * Clicking the spoon starts potion mixing unless a customer is still walking in. The spoon also
 * runs the stir animation and sound, opens the potion screen and takes on the cauldron's final
 * foam colour.
 */
using UnityEngine;

public class Spoon : MonoBehaviour
{
    [SerializeField] private Animator m_animator;
    [SerializeField] private SpriteRenderer m_FoamSprite;
    [SerializeField] private SpriteRenderer m_FoamSprite2;
    [SerializeField] private AudioSource m_audioSource;

    private void OnMouseDown()
    {
        if (!CustomerManager.Instance.m_MovingToPosition)
        {
            MixPotion();
        }
    }

    private void MixPotion()
    {
        CauldronManager.Instance.MakePotion();
        GameManager.Instance.PauseDragging();
    }

    public void StirSpoon(bool stir)
    {
        m_animator.SetBool("Stir", stir);
        // Turning the stir off only clears the animator flag; the sound is stopped through
        // StopStirSFX.
        if (stir) 
        {
            m_audioSource.Play();
        }

    }

    public void StopStirSFX()
    {
        m_audioSource.Stop();
    }

    public void ShowPotionScreen()
    {
        UIManager.Instance.ShowPotionScreen(true);
    }

    public void UpdateSpoonFoamColor(Color color)
    {
        m_FoamSprite.color = m_FoamSprite2.color = color;
    }
}
