/*
 * Plays background music and sound effects by registered name through AudioSource components that
 * are all added to one object kept across scene loads. Awake builds a dictionary from the
 * serialized names and fileNames pairs, mapping each name to a Resources path under rootPath. Each
 * Play method looks the name up there and loads the clip with Resources.Load. BGM uses one looping
 * source per BGMType channel, one-shot SEs take the first idle source of eight, and looping SEs
 * use one source per channel. Every volume is the master volume times the per-call volume times a
 * mute factor set by BGMExtinguish or SEExtinguish.
 */
using UnityEngine;
using System.Collections.Generic;

//SoundManager.Instance.PlayBGM(bgm名, タイプ)
//SoundManager.Instance.PlaySE(se名)
//各アセットにサウンドデータ入ってるヤツをセットしてるフォルダに直接放り込む
//SoundManagerインスタンスのNamesとFileNamesにBGM、SEのパスと名前を登録して
//呼び出し例　SoundManager.Instance.PlayBGM("bgmTitle", SoundManager.BGMType.Primary);
//　　　　　　SoundManager.Instance.PlaySE("attack");

//再生方法
//SoundManager.Instance.BGMVolume = 0.5f; BGMのボリュームが設定できる
//SoundManager.Instance.PlayBGM("音源の名前はここ", SoundManager.BGMType.Primary, 1.0f);
//SoundManager.Instance.SEVolume = 0.5f; SEのボリュームが設定できる
//SoundManager.Instance.PlaySE("音源の名前はここ", 1.0f);
//のいづれかを使用する
public class SoundManager : Singleton<SoundManager>
{
    /// <summary>
    /// Pairs a registered name with the Resources path its clip is loaded from.
    /// </summary>
    private class AudioClipInfo
    {
        public AudioClipInfo(string resourceName, string name)
        {
            this.resourceName = resourceName;
            this.name = name;
        }
        public string resourceName;
        public string name;
    }

    /// <summary>
    /// Channel index for the BGM and looping SE sources; Num is the channel count and sizes the
    /// per-channel arrays.
    /// </summary>
    public enum BGMType
    {
        Primary,//流しっぱなしに使う
        Secondary,//状況によって切り替わるようなのに使う
        Num,
    }

    [SerializeField]
    private string[] names;

    [SerializeField]
    private string[] fileNames;

    [SerializeField]
    private string rootPath = "Sound/";

    /// <summary>
    /// One BGM source per channel, indexed by (int)BGMType.
    /// </summary>
    AudioSource[] mBGMSources = new AudioSource[(int)BGMType.Num];

    const int MaxSENum = 8;
    /// <summary>
    /// Pool shared by one-shot SEs, so at most eight can sound at once.
    /// </summary>
    AudioSource[] mSESources = new AudioSource[MaxSENum];
    AudioSource[] mSELoopSources = new AudioSource[2];

    /// <summary>
    /// Both master volumes start at 0, so nothing is audible until BGMVolume or SEVolume is set.
    /// </summary>
    private float mBGMVolume;
    private float mSEVolume;

    private bool mSEVolumeFlag = false;
    private bool mBGMVolumeFlag = false;

    /// <summary>
    /// Filled once in Awake; its keys are the entries of names.
    /// </summary>
    private Dictionary<string, AudioClipInfo> mAudioClipInfos = new Dictionary<string, AudioClipInfo>();
    /// <summary>
    /// Mute factors, either 1 or 0, set by the Extinguish methods and multiplied into every volume.
    /// </summary>
    private float subSEVolume = 1.0f;
    private float subBGMVolume = 1.0f;

    /// <summary>
    /// Name currently assigned to each channel, used to refuse replaying the same track; StopBGM
    /// sets it back to null.
    /// </summary>
    private string[] mBGMNames = new string[(int)BGMType.Num];
    private string[] mSELoopNames = new  string[(int)BGMType.Num];

    private float[] mBgmTime = new float[18];
    /// <summary>
    /// Per-call volume of each BGM channel, kept so that master or mute changes can recompute the
    /// source volume.
    /// </summary>
    private float[] mBGMRequestVolume = new float[(int)BGMType.Num];
    // Use this for initialization
    void Awake()
    {
        // Only the instance the Singleton base reports survives scene loads. Any other copy
        // destroys itself before adding sources, so the audio components exist on one object only.
        if (Singleton<SoundManager>.Instance == this)
        {
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
            return;
        }



        for (int i = 0; i < mBGMSources.Length; ++i)
        {
            mBGMSources[i] = gameObject.AddComponent<AudioSource>();
            mBGMSources[i].loop = true;
        }

        for (int i = 0; i < mSESources.Length; ++i)
        {
            mSESources[i] = gameObject.AddComponent<AudioSource>();
        }

        for (int i = 0; i < mSELoopSources.Length; ++i)
        {
            mSELoopSources[i] = gameObject.AddComponent<AudioSource>();
            mBGMSources[i].loop = true;
        }

        // names and fileNames are paired by index. A fileNames array shorter than names throws,
        // and a repeated name makes Dictionary.Add throw.
        if (names != null && fileNames != null)
        {
            for (int i = 0; i < names.Length; ++i)
            {
                mAudioClipInfos.Add(names[i], new AudioClipInfo(rootPath + fileNames[i], names[i]));
            }
        }

    }

    public bool PlayBGM(string bgmName, BGMType type)
    {
        return PlayBGM(bgmName, type, 1f);
    }

    public bool PlayBGM(string bgmName, BGMType type, float volume)
    {
        // An unregistered name only logs a message and returns false.
        if (!mAudioClipInfos.ContainsKey(bgmName))
        {
            Debug.Log("not register bgm:" + bgmName);
            return false;
        }

        // The same name on the same channel returns false without restarting, so a looping track
        // is not cut off when it is requested again.
        if (mBGMNames[(int)type] == bgmName)
        {
            Debug.Log(bgmName + " is already playing.");
            return false;
        }

        mBGMNames[(int)type] = bgmName;

        // 前のBGMを止めて
        AudioSource audioSource = mBGMSources[(int)type];
        audioSource.Stop();

        // BGM再生開始
        AudioClipInfo audioClipInfo = mAudioClipInfos[bgmName];
        audioSource.clip = (AudioClip)Resources.Load(audioClipInfo.resourceName);
        // Example: BGMVolume 0.5 with volume 0.8, not muted, gives 0.5 × 0.8 × 1 = 0.4.
        audioSource.volume = mBGMVolume * volume * subBGMVolume;
        audioSource.Play();
        audioSource.loop = true;

        mBGMRequestVolume[(int)type] = volume;
        return true;
    }

    /// <summary>
    /// Unlike PlayBGM, this replays even when the name matches. The name stays recorded after the
    /// clip ends, so PlayBGM with that name on this channel returns false until StopBGM clears it.
    /// </summary>
    public bool PlayBGMforNoLoop(string bgmName, BGMType type, float volume = 1f)
    {
        if (!mAudioClipInfos.ContainsKey(bgmName))
        {
            Debug.Log("not register bgm:" + bgmName);
            return false;
        }

        mBGMNames[(int)type] = bgmName;

        // 前のBGMを止めて
        AudioSource audioSource = mBGMSources[(int)type];
        audioSource.Stop();

        // BGM再生開始
        AudioClipInfo audioClipInfo = mAudioClipInfos[bgmName];
        audioSource.clip = (AudioClip)Resources.Load(audioClipInfo.resourceName);
        audioSource.volume = mBGMVolume * volume * subBGMVolume;
        audioSource.loop = false;
        audioSource.Play();

        mBGMRequestVolume[(int)type] = volume;
        return true;
    }

    public void StopBGM(BGMType type)
    {
        AudioSource audioSource = mBGMSources[(int)type];
        audioSource.Stop();
        // Clearing both the clip and the name lets the same name be played again on this channel.
        audioSource.clip = null;
        mBGMNames[(int)type] = null;
    }

    public void PauseBGM(BGMType type)
    {
        AudioSource audioSource = mBGMSources[(int)type];
        audioSource.Pause();
    }

    /// <summary>
    /// Plays the channel's source only when it is not playing, so a track that is already running
    /// is left untouched.
    /// </summary>
    public void RestartBGM(BGMType type)
    {
        AudioSource audioSource = mBGMSources[(int)type];

        if (!audioSource.isPlaying)
        {
            audioSource.Play();
        }
    }

    public bool PlaySE(string seName)
    {
        return PlaySE(seName, 1f);
    }

    public bool PlaySE(string seName, float volume)
    {
        if (!mAudioClipInfos.ContainsKey(seName))
        {
            Debug.Log("not register se:" + seName);
            return false;
        }

        // Takes the first pooled source that is not playing. If all eight are busy, the effect is
        // dropped and false is returned.
        foreach (var audioSource in mSESources)
        {
            // 再生中かどうか
            if (!audioSource.isPlaying)
            {
                // 再生されてないので再生開始
                AudioClipInfo audioClipInfo = mAudioClipInfos[seName];
                audioSource.clip = (AudioClip)Resources.Load(audioClipInfo.resourceName);
                audioSource.volume = mSEVolume * volume * subSEVolume;
                audioSource.Play();
                return true;
            }
        }
        // どこでも再生できなかった
        return false;
    }


    /// <summary>
    /// Looping effects use their own source per channel, chosen by BGMType, and follow the same
    /// duplicate-name rule as PlayBGM.
    /// </summary>
    public bool PlaySEToLoop(string seName, BGMType type,float volume=1)
    {
        if (!mAudioClipInfos.ContainsKey(seName))
        {
            Debug.Log("not register se:" + seName);
            return false;
        }

        if (mSELoopNames[(int)type] == seName)
        {
            Debug.Log(seName + " is already playing.");
            return false;
        }

        mSELoopNames[(int)type] = seName;

        // 前のBGMを止めて
        AudioSource audioSource = mSELoopSources[(int)type];
        audioSource.Stop();

        // BGM再生開始
        AudioClipInfo audioClipInfo = mAudioClipInfos[seName];
        audioSource.clip = (AudioClip)Resources.Load(audioClipInfo.resourceName);
        audioSource.volume = mSEVolume * volume * subSEVolume;
        audioSource.loop = true;
        audioSource.Play();

        return true;

    }

    /// <summary>
    /// Acts only on the looping SE channel; pooled one-shot SEs are unaffected.
    /// </summary>
    public void PauseSE(BGMType type)
    {
        AudioSource audioSource = mSELoopSources[(int)type];
        audioSource.Pause();
    }

    public void RestartSE(BGMType type)
    {
        AudioSource audioSource = mSELoopSources[(int)type];

        if (!audioSource.isPlaying)
        {
            audioSource.Play();
        }
    }

    /// <summary>
    /// true restores full BGM volume and false mutes it. Each channel is recomputed from its stored
    /// request volume, so BGMVolume 0.5 with a request of 0.8 returns to 0.4.
    /// </summary>
    public void BGMExtinguish(bool flag)
    {
        if (flag)
        {
            subBGMVolume = 1.0f;
        }
        else
        {
            subBGMVolume = 0.0f;
        }

        mBGMVolumeFlag = flag;

        for (int i = 0; i < mBGMSources.Length; ++i)
        {
            mBGMSources[i].volume = mBGMVolume * mBGMRequestVolume[i] * subBGMVolume; ;
        }
    }
    public void SEExtinguish(bool flag)
    {
        if (flag)
        {
            subSEVolume = 1.0f;
        }
        else
        {
            subSEVolume = 0.0f;
        }

        mSEVolumeFlag = flag;

        // SE per-call volumes are not stored, so every SE source is reset to master × mute,
        // dropping any volume passed to PlaySE.
        foreach (var audioSource in mSESources)
        {
            audioSource.volume = mSEVolume * 1.0f * subSEVolume;
        }


        foreach (var audioSource in mSELoopSources)
        {
            audioSource.volume = mSEVolume * 1.0f * subSEVolume;
        }


    }

    /// <summary>
    /// Setting this reapplies the new master volume to all BGM channels at once.
    /// </summary>
    public float BGMVolume
    {
        set
        {
            mBGMVolume = value;
            for (int i = 0; i < mBGMSources.Length; ++i)
            {
                mBGMSources[i].volume = mBGMVolume * mBGMRequestVolume[i] * subBGMVolume;
            }
        }
        get
        {
            return mBGMVolume;
        }
    }

    public float SEVolume
  {
        // Only stores the value; it takes effect on the next PlaySE, PlaySEToLoop or SEExtinguish
        // call.
        set
        {
            mSEVolume = value;
        }

        get
        {
            return mSEVolume;
        }
    }

    /// <summary>
    /// Last flag passed to SEExtinguish; false until that method is first called.
    /// </summary>
    public bool SEFlag
    {
        get
        {
            return mSEVolumeFlag;
        }
    }

    /// <summary>
    /// Last flag passed to BGMExtinguish; false until that method is first called.
    /// </summary>
    public bool BGMFlag
    {
        get
        {
            return mBGMVolumeFlag;
        }
    }
}
