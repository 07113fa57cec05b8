/*
 * Plays scene-wide sound effects through one AudioSource. The first instance to wake becomes the
 * static Instance, and any later instance destroys its own GameObject.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    private static AudioManager m_Instance;


    [SerializeField]
    private AudioSource m_audioSource;

    public static AudioManager Instance
    {
        get => m_Instance;
    }

    private void Awake()
    {
        if(m_Instance != null && m_Instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            m_Instance = this;
        }

    }

    public void PlaySFX(AudioClip clip)
    {
        m_audioSource.PlayOneShot(clip);
    }

    public void StopSFX()
    {
        m_audioSource.Stop();
        m_audioSource.clip = null;
    }

}
