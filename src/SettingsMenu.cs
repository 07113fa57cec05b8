/*
 * Passes slider values straight to the mixer's exposed volume and sfx parameters.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SettingsMenu : MonoBehaviour
{
    public AudioMixer m_AudioMixer;
    public void SetBGVolume (float volume)
    {
        m_AudioMixer.SetFloat("volume", volume);
    }

    public void SetSFXVolume(float volume)
    {
        m_AudioMixer.SetFloat("sfx", volume);
    }

}
