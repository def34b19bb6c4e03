/*
 * Keeps a mute flag saved in PlayerPrefs under "muteaudio" and plays the button clip through the
 * assigned audio source only while not muted. InitManager must run to load the saved flag.
 */
using UnityEngine;

public class AudioManager : AutoSingletonManager<AudioManager>
{
	
    public static AudioManager m_instance;
    public AudioSource m_audioSource;
    public AudioClip m_buttonAudioClip;
    bool m_muteAudio;
	
    public bool muteAudio {
        get {
            return m_muteAudio;	
        }
        set {			
            m_muteAudio = value;
            if (m_muteAudio)
                PlayerPrefs.SetInt("muteaudio", 1);
            else
                PlayerPrefs.SetInt("muteaudio", 0);
        }
    }
				
    public override void InitManager ()
    {
        // Any stored nonzero value counts as muted, and a missing key reads as 0, so sound starts
        // on.
        m_muteAudio = PlayerPrefs.GetInt("muteaudio", 0) != 0;
    }
	
    public void PlayButtonSound ()
    {		
        if (!m_muteAudio) {
            m_audioSource.clip = m_buttonAudioClip;
            m_audioSource.Play ();
        }
    }
}
