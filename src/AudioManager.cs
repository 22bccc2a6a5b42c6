using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sound effects by path and music by path or clip. Nothing is heard here: a clip missing from
/// Resources plays nothing, but the music list is kept all the same.
/// </summary>
public class AudioManager
{
    public static readonly AudioManager Instance = new AudioManager();

    private class Music
    {
        public string path;
        public string guid;
    }

    private List<Music> m_Music = new List<Music>();
    private string m_BgMusicGuid;

    public void PlaySoundEffect(string path, float volume = 1f, float delay = 0f)
    {
        Resources.Load<AudioClip>(path);
    }

    /// <summary>
    /// Returns the GUID that StopMusicByGUID takes.
    /// </summary>
    public string PlayMusic(string path, float volume = 1f, bool loop = true, bool fadeIn = false)
    {
        Resources.Load<AudioClip>(path);
        return AddMusic(path);
    }

    public string PlayMusic(AudioClip clip, float volume, bool loop, bool fadeIn)
    {
        return AddMusic(clip ? clip.name : null);
    }

    /// <summary>
    /// One background music at a time: the previous one stops.
    /// </summary>
    public void PlayBgMusic(AudioClip clip, bool loop)
    {
        StopMusicByGUID(m_BgMusicGuid);
        m_BgMusicGuid = PlayMusic(clip, 1f, loop, false);
    }

    public void StopMusicByPath(string path)
    {
        m_Music.RemoveAll((m) => m.path == path);
    }

    public void StopMusicByGUID(string guid)
    {
        m_Music.RemoveAll((m) => m.guid == guid);
    }

    public void StopAllMusic()
    {
        m_Music.Clear();
    }

    private string AddMusic(string path)
    {
        Music music = new Music { path = path, guid = Guid.NewGuid().ToString() };
        m_Music.Add(music);
        return music.guid;
    }
}
