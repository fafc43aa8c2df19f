/*
 * Gives each configured menu sound and music track its own AudioSource on a child object at
 * startup, then plays or stops entries looked up by enum index. Start must run before any Play or
 * Stop call, because the entries only receive their sources there. PlayMusic records the index it
 * last started, and both stop methods use that record to find the track to stop. Sound and music
 * playback each return early when the matching on-flag in DataManager is off.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : SingletonMono<AudioManager>
{
    public MenuSound[] sounds;
    public Music[] musics;
    /// <summary>
    /// Index of the last track PlayMusic actually started; until then it holds the enum's default
    /// value, so a stop call stops whichever entry carries that default index.
    /// </summary>
    private MusicIndex msusicHavePlayIndex;
    void Start () {

        int soundCount = sounds.Length;


        for(int i = 0; i < soundCount;i++)
        {            
            // The child's name is the call's returned string with the loop index appended, so
            // children get the suffixes 0, 1, 2 and so on.
            GameObject _source = new GameObject(Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod("43,69,115,217,230,204,167,56,32,140,244,192,216,95,81,190,191,74,18,31,137,69,233,75,189,194,130,234,91,156,111,132,182,35,110,156,165,59,42,54,60,223,33,160,34,241,252,1,168,219,58,25,190,107,246,227,93,92,169,194,120,118,141,102,221,25,109,147,15,183,136,32,66,248,36,157,202,197,153,218,56,108,9,114,124,90,189,111,65,239,61,175,171,108,174,25,57,172,119,218,249,224,43,186,111,95,55,59,147,167,55,193,69,52,150,199,228,129,188,74,67,129,109,119,16,74,97,211", true) + i);
            // Parenting under the manager makes the sources live and die with this object.
            _source.transform.SetParent(this.transform);
            // Every entry gets a separate AudioSource, so different sounds can play at the same
            // time.
            sounds[i].SetSource(_source.AddComponent<AudioSource>());
        }


        int musicCount = musics.Length;

        for(int i = 0; i < musicCount;i++)
        {            
            GameObject _source = new GameObject(Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod("147,248,69,41,44,183,99,27,151,107,70,213,187,117,5,160,221,49,19,174,196,250,174,135,161,35,98,67,26,157,216,231,77,177,185,16,210,44,180,49,217,80,28,172,139,194,78,132,33,111,95,58,3,63,114,155,240,219,61,102,65,247,16,63,4,112,199,141,242,111,101,186,17,111,10,116,103,10,54,28,93,218,53,222,52,65,215,203,254,159,103,171,91,255,154,142,104,227,225,203,29,51,111,177,172,7,188,72,23,30,81,127,100,13,79,125,158,99,83,18,112,130,29,28,205,205,179,159", true) + i);
            _source.transform.SetParent(this.transform);
            musics[i].SetSource(_source.AddComponent<AudioSource>());
        }

    }
    public void PlayMusic(MusicIndex _index)
    {
        // With music off nothing plays and the remembered index is left as it was.
        if(!SingletonMono<DataManager>.I.isMusicOn)
        {
            return;
        }

        int musicCount = musics.Length;
        // Linear search where the first matching entry wins; later entries with the same index
        // never play, and an unknown index does nothing.
        for(int i = 0; i < musicCount;i++)
        {
            if(musics[i].musicIndex == _index)
            {
                musics[i].Play();
                // Recorded only after a match, so a failed lookup keeps the previous track as the
                // one to stop.
                msusicHavePlayIndex =  _index;
                return;
            }
        }
    }
    public void StopMusic()
    {
        int musicCount = musics.Length;
        for(int i = 0; i < musicCount;i++)
        {
            // Stops only the first entry matching the last started index; any other track that is
            // playing keeps going.
            if(musics[i].musicIndex == msusicHavePlayIndex)
            {
                musics[i].Stop();
                return;
            }
        }
    }
    public void PlaySoundEffect(MenuSoundIndex _index)
    {
        // Returns silently when sound is off or no entry matches the index.
        if(!SingletonMono<DataManager>.I.isSoundOn)
        {
            return;
        }

        int soundCount = sounds.Length;
        for(int i = 0; i < soundCount;i++)
        {
            if(sounds[i].soundIndex == _index)
            {
                sounds[i].Play();
                return;
            }
        }
    }

    public void StopCurrentMusic()
    {
        int musicCount = musics.Length;
        for(int i = 0; i < musicCount;i++)
        {
            if(musics[i].musicIndex == msusicHavePlayIndex)
            {
                musics[i].Stop();
                return;
            }
        }
    }

    /// <summary>
    /// Same lookup and sound check as PlaySoundEffect.
    /// </summary>
    public void PlaySound(MenuSoundIndex _index)
    {
        if(!SingletonMono<DataManager>.I.isSoundOn)
        {
            return;
        }
        
        int soundCount = sounds.Length;
        for(int i = 0; i < soundCount;i++)
        {
            if(sounds[i].soundIndex == _index)
            {
                sounds[i].Play();
                return;
            }
        }
    }
}
