/*
 * Plays background music that survives scene loads. Awake plays the first clip once without
 * looping, and when that clip has stopped, Update starts the second clip on loop.
 */
using UnityEngine;

public class AudioScript : MonoBehaviour
{
    private static AudioScript m_Instance;
    /// <summary>
    /// Set on the swap, so the switch to the looping clip happens only once.
    /// </summary>
    private bool HasSwapped = false;
    [SerializeField]
    private AudioSource m_audioSorce;


    [SerializeField]
    private AudioClip m_firstAudio;
    [SerializeField]
    private AudioClip m_secondAudio;

    void Awake()
    {
        if (m_Instance != null && m_Instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            m_Instance = this;
        }

        DontDestroyOnLoad(this.gameObject);

        m_audioSorce.loop = false;
        m_audioSorce.playOnAwake = true;

        m_audioSorce.clip = m_firstAudio;
        m_audioSorce.Play();

    }

    // Update is called once per frame
    void Update()
    {
        if (!m_audioSorce.isPlaying && !HasSwapped) 
        {
            HasSwapped = true;
            m_audioSorce.loop = true;
            m_audioSorce.clip = m_secondAudio;
            m_audioSorce.Play();
        }
    }
}
