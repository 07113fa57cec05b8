/*
 * Plays the clip assigned to its AudioSource.
 */
using UnityEngine;

public class StarsAudio : MonoBehaviour
{
    [SerializeField]
    private AudioSource m_audioSource;

    public void PlayStarSound()
    {
        m_audioSource.Play();
    }
}
