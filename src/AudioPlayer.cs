/*
 * Singleton with two AudioSources: a music player that holds one clip at a time, and a sound
 * player that layers one-shot clips. Names map to Resources under Sound/. Awake applies the saved
 * music and sound settings. Muting sound also sets NGUI's soundVolume to zero, so UI sounds follow
 * the same switch. At most 20 sounds play at once: each play raises a counter, and a coroutine
 * lowers it after the clip's length.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioPlayer : MonoBehaviour
{
    public static AudioPlayer current;
    public AudioSource soundPlayer;
    public AudioSource musicPlayer;
    public int soundClipNum = 0;
    public string currentMusicName;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    protected void Awake()
    {
        current = this;

        if (!Setting.isMusicEnable())
        {
            musicPlayer.mute = true;
        }

        if (!Setting.isSoundEnable())
        {
            soundPlayer.mute = true;
            NGUITools.soundVolume = 0.0f;
        }
        else
        {
            NGUITools.soundVolume = soundPlayer.volume;
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
#region "基本接口"
    public static AudioClip loadAudio(string musicName)
    {
        string path = string.Format("Sound/{0}", musicName);
        return Resources.Load(path) as AudioClip;
    }

    public void playMusic(string musicName)
    {
        if (string.IsNullOrEmpty(musicName))
        {
            return;
        }

        // If the same track is already playing, the call returns so the track does not restart. A
        // stopped track with the same name is loaded and played again.
        if (this.currentMusicName == musicName && this.musicPlayer.isPlaying)
        {
            return;
        }
        this.currentMusicName = musicName;

        string path = string.Format("Sound/{0}", musicName);
        AudioClip music = Resources.Load(path) as AudioClip;
        playMusic(music);
    }

    public void playSound(string soundName, float volumnScale = 0.3f)
    {
        if (string.IsNullOrEmpty(soundName))
        {
            return;
        }
        string path = string.Format("Sound/{0}", soundName);
        AudioClip sound = Resources.Load(path) as AudioClip;
        playSound(sound, volumnScale);
    }

    public void playMusic(AudioClip clip)
    {
        if (null != this.musicPlayer && null != clip)
        {
            this.musicPlayer.clip = clip;
            this.musicPlayer.Play();
        }
    }

    public void playSound(AudioClip clip, float volumnScale)
    {
        if (null != this.soundPlayer && null != clip)
        {
            // When 20 sounds are counted as playing, new sounds are dropped without notice.
            if (this.soundClipNum >= 20)
            {
                return;
            }
            this.soundPlayer.PlayOneShot(clip, volumnScale);
            StartCoroutine(recordClipNumTask(clip.length));
        }
    }

    /// <summary>
    /// The count rises as soon as the clip starts and falls after its length. The check keeps the
    /// counter from going below zero.
    /// </summary>
    IEnumerator recordClipNumTask(float duration)
    {
        this.soundClipNum++;
        yield return new WaitForSeconds(duration);
        if (this.soundClipNum > 0)
        {
            this.soundClipNum--;
        }
    }

    public void stopMusic()
    {
        if (null == musicPlayer)
        {
            return;
        }
        musicPlayer.Stop();
    }

    public void stopSound()
    {
        if (null == soundPlayer)
        {
            return;
        }
        soundPlayer.Stop();
    }

    public void stopAll()
    {
        this.stopMusic();
        this.stopSound();
    }

    public void setMuteMusic(bool val)
    {
        if (val)
        {
            this.musicPlayer.mute = true;
        }
        else
        {
            this.musicPlayer.mute = false;
        }
    }

    public void setMuteSound(bool val)
    {
        if (val)
        {
            this.soundPlayer.mute = true;
            NGUITools.soundVolume = 0.0f;
        }
        else
        {
            this.soundPlayer.mute = false;
            // Unmuting sets NGUI's volume back to the sound player's own volume, matching what
            // Awake does.
            NGUITools.soundVolume = soundPlayer.volume;
        }
    }
#endregion
}
