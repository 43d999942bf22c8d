/*
 * Plays the game's sounds through one shared component. Instance finds the root _soundMgr or
 * creates it, the two switches set the global listener volume, and StartSound plays a listed clip
 * by its index.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundMgr : MonoBehaviour {

    public List<AudioClip> clipList = new List<AudioClip>();
    static SoundMgr mine = null;

    public static SoundMgr Instance {
        get {
            if(mine == null)
            {
                GameObject go = mLib.Lib.getRootObj("_soundMgr");
                mine = go == null ? new GameObject("_soundMgr").AddComponent<SoundMgr>() : go.GetComponent<SoundMgr>();
            }
            return mine;
        }
    }

    public void StartAllSound()
    {
        AudioListener.volume = 1f;
    }

    public void StopAllSound()
    {
        AudioListener.volume = 0f;
    }

    public void StartSound(int num, float volume)
    {
        AudioSource source = GetComponent<AudioSource>();
        if(source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
        }
        // num must index clipList, or this throws; the AudioSource is added on the first call.
        source.PlayOneShot(clipList[num], volume);
    }
}
