using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 声音管理: one looping source for music and one for sounds, both on the Logic object. The on and
/// off state of each is its source's mute.
/// </summary>
public class SoundManage
{
    static AudioSource music;
    static AudioSource sound;
    static AudioClip mainMusic;
    static Dictionary<string, AudioClip> soundDic = new Dictionary<string, AudioClip>();

    public static void Init()
    {
        music = ViewGlobal.Logic.AddComponent<AudioSource>();
        music.loop = true;
        sound = ViewGlobal.Logic.AddComponent<AudioSource>();
        mainMusic = Resources.Load<AudioClip>("Sound/music_main");
        AudioClip[] clips = Resources.LoadAll<AudioClip>("Sound");
        for (int i = 0; i < clips.Length; i++)
        {
            soundDic[clips[i].name] = clips[i];
        }
    }

    /// <summary>
    /// 主界面音乐
    /// </summary>
    public static void PlayMain()
    {
        music.clip = mainMusic;
        music.Play();
    }

    /// <summary>
    /// Plays the story's music with this id; an id the story lacks, or the music already playing,
    /// changes nothing.
    /// </summary>
    public static void MusicPlay(byte id)
    {
        AudioClip clip = PlotData.GetSound(id);
        if (clip == null || clip == music.clip)
            return;
        music.clip = clip;
        music.Play();
    }

    /// <summary>
    /// Plays the story's sound with this id once; an id the story lacks plays nothing.
    /// </summary>
    public static void SoundPlay(byte id)
    {
        AudioClip clip = PlotData.GetSound(id);
        if (clip != null)
            sound.PlayOneShot(clip);
    }

    /// <summary>
    /// Plays a named sound from Resources/Sound once.
    /// </summary>
    public static void SoundPlay(string name)
    {
        sound.PlayOneShot(soundDic[name]);
    }

    public static void EnabelMusic(bool value)
    {
        music.mute = !value;
    }

    public static void EnabelSound(bool value)
    {
        sound.mute = !value;
    }
}
