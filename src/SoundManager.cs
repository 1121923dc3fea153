/*
 * A singleton that plays sound effects and background music through a fixed set of AudioSource
 * components on its GameObject. Awake maps the sources by index and remembers each one's assigned
 * clip; each Play method reassigns that clip before playing. Background tracks are picked by name
 * from the clips loaded from Resources/SoundClip. The object survives scene loads, and
 * StopSoundAudio and OpenSoundAudio switch the music and collision sources together with the
 * isStop flag.
 */
using UnityEngine;
//声音管理器
public class SoundManager : MonoBehaviour {
    #region 成员变量
    private static SoundManager instance;
    AudioSource StarAudio;//碰撞声音
    AudioSource SoundAudio;//背景音乐播放组件
    AudioSource boomAudio;
    AudioSource warningAudio;
    AudioSource brickAudio;
    AudioSource flashAudio;
    AudioSource winAudio;
    AudioSource startAudio;
    AudioSource itemAudio;
    AudioSource recoverAudio;
    AudioSource addBallAudio;
    AudioSource[] allAudioSource;
    AudioClip StarClip;
    AudioClip[] SoundClip;//歌曲片段
    AudioClip boomClip;
    AudioClip warningClip;
    AudioClip brickClip;
    AudioClip flashClip;
    AudioClip winClip;
    AudioClip startClip;
    AudioClip itemClip;
    AudioClip recoverClip;
    AudioClip addBallClip;
    public bool isStop = false;
    #endregion
    #region 成员方法
    /// <summary>
    /// If no instance is cached, the first access finds a GameObject named "SoundManager" and
    /// caches its component for later calls.
    /// </summary>
    public static SoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.Find("SoundManager").GetComponent<SoundManager>();
            }                
            return instance;
        }
    }
    void Awake()
    {
        // Requires at least eleven AudioSources in this exact order: 0 star, 1 boom, 2 warning, 3
        // brick, 4 flash, 5 win, 6 start, 7 item, 8 recover, 9 add-ball, 10 background music. With
        // fewer, the indexing throws.
        allAudioSource = GetComponents<AudioSource>();
        StarAudio = allAudioSource[0];
        boomAudio= allAudioSource[1];
        warningAudio = allAudioSource[2];
        brickAudio = allAudioSource[3];
        flashAudio= allAudioSource[4];
        winAudio= allAudioSource[5];
        startAudio= allAudioSource[6];
        itemAudio = allAudioSource[7];
        recoverAudio = allAudioSource[8];
        addBallAudio= allAudioSource[9];
        SoundAudio= allAudioSource[10];
        //获取歌曲片段
        SoundClip = Resources.LoadAll<AudioClip>("SoundClip");
        // Clips are captured before any Play call, so each effect method restores the
        // inspector-assigned clip even if the source's clip was changed.
        StarClip = allAudioSource[0].clip;
        boomClip = allAudioSource[1].clip;
        warningClip = allAudioSource[2].clip;
        brickClip = allAudioSource[3].clip;
        flashClip = allAudioSource[4].clip;
        winClip= allAudioSource[5].clip;
        startClip= allAudioSource[6].clip;
        itemClip = allAudioSource[7].clip;
        recoverClip = allAudioSource[8].clip;
        addBallClip= allAudioSource[9].clip;
        // Keeps the manager, and its AudioSources, alive across scene loads.
        DontDestroyOnLoad(this.gameObject);
    }
    //播放碰撞声音
    public void PlayStarAudio()
    {
        StarAudio.clip = StarClip;
        StarAudio.Play();
    }
    //播放背景音乐
    public void PlaySoundAudio(string name)
    {
         // A linear search by clip name. The first match plays and the loop stops; an unknown name
         // leaves the current music untouched.
         for (int i=0;i< SoundClip.Length;i++)
        {
            if (name== SoundClip[i].name)
            {
                //播放歌曲片段
                SoundAudio.clip = SoundClip[i];
                SoundAudio.Play();
                break;
            }
        }
    }
    //播放发射小球声音
    public void PlayAddBallAudio()
    {
        addBallAudio.clip = addBallClip;
        addBallAudio.Play();
    }
    //播放打砖块音效
    public void PlayBrickAudio()
    {
        // Skips while a brick sound is still playing, so hits during playback add no sound instead
        // of restarting it.
        if (!brickAudio.isPlaying)
        {
            brickAudio.clip = brickClip;
            brickAudio.Play();
        }
    }
    //播放穿砖音效
    public void PlayFlashAudio()
    {
        flashAudio.clip = flashClip;
        flashAudio.Play();
    }
    //播放成功音效
    public void PlayWinAudio()
    {
        winAudio.clip = winClip;
        winAudio.Play();
    }
    //播放开始音效
    public void PlayStartAudio()
    {
        startAudio.clip = startClip;
        startAudio.Play();
    }
    //播放道具音效
    public void PlayPorpitemAudio()
    {
        itemAudio.clip = itemClip;
        itemAudio.Play();
    }
    //播放恢复小球道具音效
    public void PlayRecoverAudio()
    {
        recoverAudio.clip = recoverClip;
        recoverAudio.Play();
    }
    //播放boom音效
    public void PlayBoomAudio()
    {
        boomAudio.clip = boomClip;
        boomAudio.Play();
    }
    //播放警告音效
    public void PlayWarningAudio()
    {
        warningAudio.clip = warningClip;
        warningAudio.Play();
    }
    /// <summary>
    /// 关闭音效
    /// </summary>
    public void StopSoundAudio()
    {
        // Only the music and collision sources are disabled; the other effect sources keep
        // playing. A disabled AudioSource stops its playback and will not play until it is enabled
        // again.
        SoundAudio.enabled = false;
        StarAudio.enabled = false;
        isStop = true;
    }
    /// <summary>
    /// 打开音效
    /// </summary>
    public void OpenSoundAudio()
    {
        // Reverses StopSoundAudio for the same two sources and clears isStop.
        SoundAudio.enabled = true;
        StarAudio.enabled = true;
        isStop = false;
    }
    #endregion
}
