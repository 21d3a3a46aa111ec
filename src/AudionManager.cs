/*
 * Plays sound effects by number: each clip added gets its own AudioSource on one object kept
 * across scene loads, and its place in the list is its number. Play, pause, stop and volume calls
 * all go through GetSource, which logs a warning and does nothing for a number out of range. One
 * callback per number is stored, and Update fires it once that source is neither playing nor
 * paused. Stopping that sound, or StopAllSound with clearCallBack, drops the callback.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 声音管理：SceneContrl按顺序加入的音效，加入的顺序就是音效的编号，每个音效一个AudioSource
/// </summary>
public class AudionManager : MonoBehaviour
{
    /// <summary>
    /// 音效播放完成的回调
    /// </summary>
    public delegate void PlayCallBack();

    static AudionManager _Instance;
    /// <summary>
    /// A sound's number is its position here, counting from 0 in the order AddSound was called.
    /// </summary>
    List<AudioSource> sources = new List<AudioSource>();
    /// <summary>
    /// At most one pending callback per number; a later PlaySound with a callback for the same
    /// number replaces it.
    /// </summary>
    Dictionary<int, PlayCallBack> callBacks = new Dictionary<int, PlayCallBack>();
    /// <summary>
    /// Cleared again for a number by any play or stop of it, and for all numbers by StopAllSound.
    /// </summary>
    HashSet<int> paused = new HashSet<int>();

    /// <summary>
    /// Created on first use on an object that survives scene loads.
    /// </summary>
    public static AudionManager GetInstance()
    {
        if (_Instance == null)
        {
            GameObject go = new GameObject("AudionManager");
            _Instance = go.AddComponent<AudionManager>();
            DontDestroyOnLoad(go);
        }
        return _Instance;
    }

    public void AddSound(AudioClip clip)
    {
        AudioSource source = gameObject.AddComponent<AudioSource>();
        // Adding a sound does not start it.
        source.playOnAwake = false;
        source.clip = clip;
        sources.Add(source);
    }

    public void PlaySound(int index)
    {
        // Defaults: restart if already playing, no loop.
        PlaySound(index, true);
    }

    public void PlaySound(int index, bool replay)
    {
        PlaySound(index, replay, false);
    }

    /// <summary>
    /// replay: 正在播放时从头播放; loop: 循环播放直到StopSound
    /// </summary>
    public void PlaySound(int index, bool replay, bool loop)
    {
        AudioSource source = GetSource(index);
        if (source == null)
        {
            return;
        }
        // loop is updated even when the block below leaves a playing sound untouched.
        source.loop = loop;
        // With replay false a playing sound is left as it is, so PlaySound(2, false) while 2 plays
        // only updates loop.
        if (replay || !source.isPlaying)
        {
            if (replay)
            {
                source.Stop();
            }
            paused.Remove(index);
            source.Play();
        }
    }

    /// <summary>
    /// 播放一次，播放完成后执行回调
    /// </summary>
    public void PlaySound(int index, PlayCallBack callBack, bool replay)
    {
        PlaySound(index, replay, false);
        // The callback is kept only for a valid number; with replay false on a sound already
        // playing, it fires when that current play ends.
        if (GetSource(index) != null)
        {
            callBacks[index] = callBack;
        }
    }

    public void PauseSound(int index)
    {
        AudioSource source = GetSource(index);
        if (source != null && source.isPlaying)
        {
            source.Pause();
            paused.Add(index);
        }
    }

    public void StopSound(int index)
    {
        AudioSource source = GetSource(index);
        if (source != null)
        {
            source.Stop();
            paused.Remove(index);
            // A stopped sound's callback is dropped and never fires.
            callBacks.Remove(index);
        }
    }

    public void SetVolume(int index, float volume)
    {
        AudioSource source = GetSource(index);
        if (source != null)
        {
            source.volume = volume;
        }
    }

    /// <summary>
    /// clearCallBack: 同时取消还没执行的回调
    /// </summary>
    public void StopAllSound(bool clearCallBack)
    {
        for (int i = 0; i < sources.Count; i++)
        {
            sources[i].Stop();
        }
        paused.Clear();
        if (clearCallBack)
        {
            // Without clearCallBack the callbacks stay and fire on the next Update, since every
            // source is now stopped and none is paused.
            callBacks.Clear();
        }
    }

    AudioSource GetSource(int index)
    {
        if (index < 0 || index >= sources.Count)
        {
            Debug.LogWarning("没有这个音效：" + index);
            return null;
        }
        return sources[index];
    }

    void Update()
    {
        // A paused clip has not finished, so its callback waits.
        foreach (int index in new List<int>(callBacks.Keys))
        {
            // Callbacks are only stored for numbers GetSource accepted, so index is within
            // sources.
            if (!sources[index].isPlaying && !paused.Contains(index))
            {
                PlayCallBack callBack = callBacks[index];
                callBacks.Remove(index);
                callBack();
            }
        }
    }
}
