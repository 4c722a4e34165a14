/*
 * Keeps one persistent sound object that preloads effect clips as pools of AudioSource components
 * and plays background music on a separate looping source. Callers of playSound only flag a sound,
 * and Update plays the flagged sounds once per frame through processPlaySound. processPlaySound
 * rotates through each sound's pool, with a per-name flag that decides whether a source still
 * playing may be restarted. Pause and resume calls share two parallel lists that record which
 * effect sources were stopped and at what playback time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**
 * Sound를 재생한다.
 */
public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// LoadingSound reads these names in Start and loads them from "Snd/", with five sources for
    /// each name.
    /// </summary>
    public List<string> soundList = new List<string>();  // 사전에 로딩해둘 사운드 리스트.

    /// <summary>
    /// In an instance built by the instance getter, this is the first AudioSource on the object,
    /// added before any effect sources, and it is set to loop.
    /// </summary>
    public AudioSource m_BGM;           // audiosource
    /// <summary>
    /// PauseSound sets this and ResumeSound reads it back; StopBGM resets it to 0.
    /// </summary>
    private float m_BGMtime;  // 음악을 정지했던 시간.

    /// <summary>
    /// Keyed by sound name; each list holds maxsound AudioSource components that share one clip, so
    /// the same sound can overlap itself.
    /// </summary>
    Dictionary<string, List<AudioSource>> m_AudioSourceDict;   // 각 Sound의 중복에 대비하여 이 오브젝트에 audiosource를 추가한다.
    /// <summary>
    /// Points at the pool slot that processPlaySound will use next, wrapping back to 0 after the
    /// last slot.
    /// </summary>
    Dictionary<string, int> m_AudioSourceIndexDict;      // 실행중인 audiosource의 인덱스.
    /// <summary>
    /// Holds play requests made during the current frame; Update empties it once it has served any
    /// of them.
    /// </summary>
    Dictionary<string, bool> m_PlaySoundDict;           // sound를 플레이 했는지 체크하는 테이블
    Dictionary<string, bool> m_CompulsionPlayDict;      // sound를 강제로 플레이 하는지.

    /// <summary>
    /// Entries line up by position with m_PauseTimeList, so both lists must always grow and be
    /// cleared together.
    /// </summary>
    List<AudioSource> m_PauseList;              // 리줌을 위한 리스트
    List<float> m_PauseTimeList;                // 리줌을 위한 재생시간리스트

    public float effectsoundVolume = 1.0f;  // 사운드 이펙트의 볼륨.

    /// <summary>
    /// Static, so SetSoundList loads its list at most once per run, even if the instance is
    /// destroyed and rebuilt.
    /// </summary>
    static bool isInited = false;

    private static SoundManager s_instance = null;

    /**
     * singleton instance를 반환한다.
     */
    public static SoundManager instance
    {
        get
        {
            // Looks for an existing SoundManager in the scene first; only when none is found is a
            // new object built and its collections set up here.
            if (s_instance == null)
            {
                s_instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
                if (!s_instance)
                {
                    GameObject obj = new GameObject();
                    obj.name = "SoundManager";

                    s_instance = obj.AddComponent(typeof(SoundManager)) as SoundManager;
                    s_instance.m_AudioSourceDict = new Dictionary<string, List<AudioSource>>();
                    s_instance.m_AudioSourceIndexDict = new Dictionary<string, int>();
                    s_instance.m_PlaySoundDict = new Dictionary<string, bool>();
                    s_instance.m_CompulsionPlayDict = new Dictionary<string, bool>();

                    s_instance.m_PauseList = new List<AudioSource>();
                    s_instance.m_PauseTimeList = new List<float>();

                    // The listener and the first AudioSource are added before any effect sources,
                    // which makes GetComponent return the music source.
                    s_instance.gameObject.AddComponent(typeof(AudioListener));
                    s_instance.gameObject.AddComponent(typeof(AudioSource));
                    s_instance.m_BGM = s_instance.GetComponent<AudioSource>();
                    s_instance.m_BGM.loop = true;

                    // Keeps the object alive across scene loads; OnDestroy clears s_instance so
                    // the next access finds or builds a new one.
                    DontDestroyOnLoad(s_instance);
                }
            }
            return s_instance;
        }
    }

    public void SetSoundList()
    {
        // Returns at once on later calls because isInited is static.
        if(isInited)
        {
            return;
        }
        isInited = true;

        // Every effect here gets a single source, so overlapping requests for the same sound reuse
        // that one source.
        AddEffectSound("gamestart", "Sound/", 1);
        AddEffectSound("bell", "Sound/", 1);
        AddEffectSound("button", "Sound/", 1);
        AddEffectSound("timer", "Sound/", 1);
        AddEffectSound("gold", "Sound/", 1);
        AddEffectSound("gold2", "Sound/", 1);
        AddEffectSound("gameover", "Sound/", 1);
        AddEffectSound("victory", "Sound/", 1);
        AddEffectSound("lose", "Sound/", 1);

        AddEffectSound("axe", "Sound/Unit/", 1);
        AddEffectSound("bite-small", "Sound/Unit/", 1);
        AddEffectSound("bite", "Sound/Unit/", 1);
        AddEffectSound("bow-miss", "Sound/Unit/", 1);
        AddEffectSound("bow-puny-fire-miss", "Sound/Unit/", 1);
        AddEffectSound("bow-puny-fire", "Sound/Unit/", 1);
        AddEffectSound("bow-puny-miss", "Sound/Unit/", 1);
        AddEffectSound("bow-puny", "Sound/Unit/", 1);
        AddEffectSound("bow", "Sound/Unit/", 1);
        AddEffectSound("cave-in", "Sound/Unit/", 1);
        AddEffectSound("claws", "Sound/Unit/", 1);
        AddEffectSound("club", "Sound/Unit/", 1);
        AddEffectSound("crossbow-fire-miss", "Sound/Unit/", 1);
        AddEffectSound("crossbow-fire", "Sound/Unit/", 1);
        AddEffectSound("crossbow-miss", "Sound/Unit/", 1);
        AddEffectSound("crossbow", "Sound/Unit/", 1);
        AddEffectSound("dagger-swish", "Sound/Unit/", 1);
        AddEffectSound("dart", "Sound/Unit/", 1);
        AddEffectSound("dragonstick-miss", "Sound/Unit/", 1);
        AddEffectSound("dragonstick", "Sound/Unit/", 1);
        AddEffectSound("entangle", "Sound/Unit/", 1);
        AddEffectSound("explosion", "Sound/Unit/", 1);
        AddEffectSound("fanfare-short", "Sound/Unit/", 1);
        AddEffectSound("fire", "Sound/Unit/", 1);
        AddEffectSound("fist", "Sound/Unit/", 1);
        AddEffectSound("flail-miss", "Sound/Unit/", 1);
        AddEffectSound("flail", "Sound/Unit/", 1);
        AddEffectSound("flame-big-miss", "Sound/Unit/", 1);
        AddEffectSound("flame-big", "Sound/Unit/", 1);
        AddEffectSound("fuse", "Sound/Unit/", 1);
        // This "gold" does not load: AddEffectSound returns early because "gold" was already added
        // from "Sound/" above.
        AddEffectSound("gold", "Sound/Unit/", 1);
        AddEffectSound("groan", "Sound/Unit/", 1);
        AddEffectSound("gunshot", "Sound/Unit/", 1);
        AddEffectSound("hatchet-miss", "Sound/Unit/", 1);
        AddEffectSound("hatchet", "Sound/Unit/", 1);
        AddEffectSound("heal", "Sound/Unit/", 1);
        AddEffectSound("hiss-big", "Sound/Unit/", 1);
        AddEffectSound("hiss-die", "Sound/Unit/", 1);
        AddEffectSound("hiss-hit", "Sound/Unit/", 1);
        AddEffectSound("hiss", "Sound/Unit/", 1);
        AddEffectSound("knife", "Sound/Unit/", 1);
        AddEffectSound("lightning-miss", "Sound/Unit/", 1);
        AddEffectSound("lightning", "Sound/Unit/", 1);
        AddEffectSound("mace", "Sound/Unit/", 1);
        AddEffectSound("magic-dark-big-miss", "Sound/Unit/", 1);
        AddEffectSound("magic-dark-big", "Sound/Unit/", 1);
        AddEffectSound("magic-dark-miss", "Sound/Unit/", 1);
        AddEffectSound("magic-dark", "Sound/Unit/", 1);
        AddEffectSound("magic-faeriefire-miss", "Sound/Unit/", 1);
        AddEffectSound("magic-faeriefire", "Sound/Unit/", 1);
        AddEffectSound("magic-holy-1", "Sound/Unit/", 1);
        AddEffectSound("magic-holy-2", "Sound/Unit/", 1);
        AddEffectSound("magic-holy-3", "Sound/Unit/", 1);
        AddEffectSound("magic-holy-4", "Sound/Unit/", 1);
        AddEffectSound("magic-holy-miss-1", "Sound/Unit/", 1);
        AddEffectSound("magic-holy-miss-2", "Sound/Unit/", 1);
        AddEffectSound("magic-holy-miss-3", "Sound/Unit/", 1);
        AddEffectSound("magic-holy-miss-4", "Sound/Unit/", 1);
        AddEffectSound("magic-missile-1-miss", "Sound/Unit/", 1);
        AddEffectSound("magic-missile-1", "Sound/Unit/", 1);
        AddEffectSound("magic-missile-2-miss", "Sound/Unit/", 1);
        AddEffectSound("magic-missile-2", "Sound/Unit/", 1);
        AddEffectSound("magic-missile-3-miss", "Sound/Unit/", 1);
        AddEffectSound("magic-missile-3", "Sound/Unit/", 1);
        AddEffectSound("magic-thorns-1", "Sound/Unit/", 1);
        AddEffectSound("magic-thorns-2", "Sound/Unit/", 1);
        AddEffectSound("magic-thorns-miss-1", "Sound/Unit/", 1);
        AddEffectSound("magic-thorns-miss-2", "Sound/Unit/", 1);
        AddEffectSound("magicmissile", "Sound/Unit/", 1);
        AddEffectSound("melee-fire", "Sound/Unit/", 1);
        AddEffectSound("miss-1", "Sound/Unit/", 1);
        AddEffectSound("miss-2", "Sound/Unit/", 1);
        AddEffectSound("miss-3", "Sound/Unit/", 1);
        AddEffectSound("net", "Sound/Unit/", 1);
        AddEffectSound("petrified", "Sound/Unit/", 1);
        AddEffectSound("pincers", "Sound/Unit/", 1);
        AddEffectSound("poison", "Sound/Unit/", 1);
        AddEffectSound("potion", "Sound/Unit/", 1);
        AddEffectSound("rumble", "Sound/Unit/", 1);
        AddEffectSound("sling-big-miss", "Sound/Unit/", 1);
        AddEffectSound("sling-big", "Sound/Unit/", 1);
        AddEffectSound("sling-miss", "Sound/Unit/", 1);
        AddEffectSound("sling", "Sound/Unit/", 1);
        AddEffectSound("slowed", "Sound/Unit/", 1);
        AddEffectSound("spear-miss", "Sound/Unit/", 1);
        AddEffectSound("spear", "Sound/Unit/", 1);
        AddEffectSound("staff", "Sound/Unit/", 1);
        AddEffectSound("sword-1", "Sound/Unit/", 1);
        AddEffectSound("tail", "Sound/Unit/", 1);
        AddEffectSound("throw-1", "Sound/Unit/", 1);
        AddEffectSound("throw-2", "Sound/Unit/", 1);
        AddEffectSound("throw-3", "Sound/Unit/", 1);
        AddEffectSound("throw-4", "Sound/Unit/", 1);
        AddEffectSound("throwing-knife-miss", "Sound/Unit/", 1);
        AddEffectSound("throwing-knife", "Sound/Unit/", 1);
        AddEffectSound("thunderstick-miss", "Sound/Unit/", 1);
        AddEffectSound("thunderstick", "Sound/Unit/", 1);
        AddEffectSound("torch-miss", "Sound/Unit/", 1);
        AddEffectSound("torch", "Sound/Unit/", 1);
        AddEffectSound("ugg", "Sound/Unit/", 1);
        AddEffectSound("wail-long", "Sound/Unit/", 1);
        AddEffectSound("wail-sml", "Sound/Unit/", 1);
        AddEffectSound("wail", "Sound/Unit/", 1);
        AddEffectSound("water-blast", "Sound/Unit/", 1);
        AddEffectSound("birds1", "Sound/Unit/ambient/", 1);
        AddEffectSound("birds2", "Sound/Unit/ambient/", 1);
        AddEffectSound("birds3", "Sound/Unit/ambient/", 1);
    }
    public void PlayBGM(float delay = 0, float _v = 1)
    {
        // With music turned off in DataManager, neither the clip nor the playing state changes.
        if(!Singleton<DataManager>.Instance.musicOn)
        {
            return;
        }

        // A coroutine lets playback begin after the given delay without blocking the caller.
        StartCoroutine(coPlayBGM(delay));
    }

    IEnumerator coPlayBGM(float delay)
    {
        // Stops the current track before SetBGM swaps the clip.
        m_BGM.Stop();

        m_BGM.volume = 1.0f;
        // Random.Range with int arguments excludes the upper bound, so rnd is 0, 1 or 2 and each
        // of the three tracks can be chosen.
        int rnd = Random.Range(0, 3);
        if(rnd == 0)
        {
            SetBGM("Sound/Background/knolls");
        }
        else if(rnd == 1)
        {
            SetBGM("Sound/Background/legends_of_the_north");
        }
        else
        {
            SetBGM("Sound/Background/love_theme");
        }

        // With delay 0 this still waits one frame before Play is called.
        yield return new WaitForSeconds(delay);
        m_BGM.Play();

        yield return null;
    }

    public void StopBGM()
    {
        m_BGMtime = 0;
        m_BGM.Stop();
        // GetComponent returns the first AudioSource on the object, which in an instance built by
        // the getter is m_BGM.
        GetComponent<AudioSource>().time = 0;
    }

    public void PauseSound()
    {
        m_BGM.Pause();
        // The time is read after Pause so that ResumeSound can seek back to the point where the
        // music stopped.
        m_BGMtime = m_BGM.time;

        // Only sources that are playing are recorded, so ResumeSound does not start idle pool
        // sources.
        foreach (KeyValuePair<string, List<AudioSource>> pair in m_AudioSourceDict)
        {
            foreach (AudioSource source in pair.Value)
            {
                if(source.isPlaying)
                {
                    source.Pause();
                    m_PauseList.Add(source);
                    m_PauseTimeList.Add(source.time);
                }
            }
        }
    }
    /// <summary>
    /// Works like PauseSound but leaves the background music playing.
    /// </summary>
    public void PauseEffectSound()
    {
        foreach(KeyValuePair<string, List<AudioSource>> pair in m_AudioSourceDict)
        {
            foreach(AudioSource source in pair.Value)
            {
                if(source.isPlaying)
                {
                    source.Pause();
                    m_PauseList.Add(source);
                    m_PauseTimeList.Add(source.time);
                }
            }
        }
    }

    public void ResumeSound()
    {
        // The music restarts only while the stored "bgm" preference is below 1; a missing key
        // reads as 0, so the music resumes in that case.
        if(PlayerPrefs.GetInt("bgm") < 1)
        {
            m_BGM.Play();
            // Play is called before time is set, so the saved position is applied to the running
            // source.
            m_BGM.time = m_BGMtime;
        }

        // Walks the two lists by the same index, pairing each source with the time it was paused
        // at.
        for( int i = 0; i < m_PauseTimeList.Count; i++ )
        {
            AudioSource source = m_PauseList[i];
            source.Play();
            source.time = m_PauseTimeList[i];
        }
        m_PauseList.Clear();
        m_PauseTimeList.Clear();
    }
    public void ResumeEffectSound()
    {
        // Uses the same lists as ResumeSound, so this also restarts any sources that PauseSound
        // recorded.
        for (int i = 0; i < m_PauseTimeList.Count; i++)
        {
            AudioSource source = m_PauseList[i];
            source.Play();
            source.time = m_PauseTimeList[i];
        }
        m_PauseList.Clear();
        m_PauseTimeList.Clear();
    }

    /**
     * Background Music(BGM) 클립을 설정한다.
     * @param respath 리소스 경로.
     */

    public void SetBGM(string respath)
    {

        AudioClip clip = Resources.Load(respath, typeof(AudioClip)) as AudioClip;

        // When the load fails the previous clip stays on m_BGM, so coPlayBGM would then replay the
        // old track.
        if (clip == null)
        {
            return;
        }

        m_BGM.clip = clip;
    }

    public void LoadingSound()
    {
        for(int i = 0; i < soundList.Count; i++)
        {
            // Goes through instance rather than this, so a second SoundManager in a scene adds its
            // sounds to the singleton.
            instance.AddEffectSound(soundList[i], "Snd/", 5);
            Debug.Log("Loading Sound:" + soundList[i]);
        }
    }

    /**
    * 사운드를 추가한다.
    * @param name 사운드 이름
    * @param respath 사운드의 경로
    * @param maxsound 사운드를 중복으로 재생할 수 있는 횟수
    * @param _compulsion 사운드 을 강제 출력
    * @param _loop 사운드 를 루프할것인가 
    */

    public void AddEffectSound(string name, string respath, int maxsound, bool _compulsion = true, bool _loop = false)
    {
        List<AudioSource> list;
        // A name can be registered only once; a later call with the same name is ignored even if
        // respath or maxsound differ.
        if(m_AudioSourceDict.TryGetValue(name, out list))
        {
            return;
        }

        // The final path is respath followed by name, for example "Sound/Unit/" + "axe" gives
        // "Sound/Unit/axe".
        respath += name;
        AudioClip clip = Resources.Load(respath, typeof(AudioClip)) as AudioClip;

        if (clip == null)
        {
            // When the clip is missing, none of the four dictionaries gets the name, so playSound
            // returns null for it later.
            return;
        }

        List<AudioSource> tempList = new List<AudioSource>();

        // Each source starts playing at volume 0 and has its time reset to 0; processPlaySound
        // later sets the real volume before it plays the source.
        for(int i = 0; i < maxsound; i++)
        {
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = 0.0f;
            source.loop = _loop;
            source.Play();
            source.time = 0.0f;
            tempList.Add(source);
        }

        // All four dictionaries receive the same key here, so later lookups in processPlaySound
        // find an entry for every registered name.
        m_AudioSourceDict.Add(name, tempList);
        m_AudioSourceIndexDict.Add(name, 0);
        m_PlaySoundDict.Add(name, false);
        m_CompulsionPlayDict.Add(name, _compulsion);
    }

    public List<AudioSource> getSoundSource(string name)
    {
        // Returns the pool itself, so changes a caller makes to these sources affect later
        // playback.
        List<AudioSource> list = null;
        if(!m_AudioSourceDict.TryGetValue(name, out list))
        {
            return null;
        }

        return list;
    }
    /**
     * 중복체크를 위한 오디오 리스트를 탐색후 사운드를 재생한다.
     * @param name
     */
    public List<AudioSource> playSound( string name, float volume = 1 )
    {
        // Returns null when effects are off, when the dictionaries were never created, or when the
        // name was never registered.
        if (!Singleton<DataManager>.Instance.soundOn)
        {
            return null;
        }

        if (m_AudioSourceDict == null)
        {
            return null;
        }

        List<AudioSource> tempList;
        if (!m_AudioSourceDict.TryGetValue(name, out tempList))
        {
            return null;
        }

        // A volume of exactly 0 is a stop request rather than a play request.
        if(volume == 0)
        {
            int index = 0;

            List<AudioSource> list;
            m_AudioSourceDict.TryGetValue(name, out list);

            m_AudioSourceIndexDict.TryGetValue(name, out index);        // 다음에 재생할 Index
            // Stepping back one slot finds the source played last: with 3 sources and index 0, (0
            // + 3 - 1) % 3 = 2.
            list[(index + list.Count - 1) % list.Count].Stop();     // 마지막으로 재생한 source
        }
        else
        {
            // Only a flag is set here, so several requests for one name in the same frame lead to
            // a single play in Update.
            m_PlaySoundDict[name] = true;
        }
        return tempList;
    }

    /// <summary>
    /// Called only from Update, for names that playSound has flagged.
    /// </summary>
    private void processPlaySound(string name)
    {
        List<AudioSource> tempList;
        int index = 0;
        bool compulsionPlay = false;

        if (m_AudioSourceDict.TryGetValue(name, out tempList)
            && m_AudioSourceIndexDict.TryGetValue(name, out index)
            && m_CompulsionPlayDict.TryGetValue(name, out compulsionPlay))
        {		// index 획득 // 강제출력
            bool bPlaySound = false;

            // A compulsion sound always restarts the slot at index, even if that slot is still
            // playing.
            if (compulsionPlay)
            {   // 사운드를 강제로 출력할 것인가. || 중복 체크
                bPlaySound = true;
            }
            else if (!compulsionPlay)
            {
                // Without compulsion a busy slot is skipped and index does not move, so the
                // request is dropped rather than moved on to a free slot.
                if (!tempList[index].isPlaying)       // 현재 index의 사운드가 플레이 중이지 않에 때
                {
                    bPlaySound = true;
                }
            }

            if (bPlaySound)
            {           // 사운드를 출력해도 된다.
                tempList[index].volume = effectsoundVolume;
                tempList[index].Play();
                tempList[index].time = 0.0f;
                // The index moves only after a play; with 3 sources, index 2 plays and becomes 3,
                // which the check below turns back to 0.
                index++;

                if (tempList.Count <= index)
                { // size를 넘으면 0으로 돌린다.
                    index = 0;
                }
            }

        }
        // Writes the new index back, because the int from TryGetValue is a copy.
        m_AudioSourceIndexDict[name] = index;
    }

    private void OnDestroy()
    {
        Destroy(m_BGM);
        Destroy(this);
        // Clearing the static reference lets the instance getter search again or rebuild instead
        // of returning a destroyed object.
        s_instance = null;
    }

    private void Start()
    {
        // The names in soundList are loaded when the component starts, separately from
        // SetSoundList, which loads its own list only when it is called.
        LoadingSound();
    }

    // Update is called once per frame
    void Update()
    {
        // An instance found in the scene and not built by the getter has no dictionaries, so it
        // does nothing here.
        if(m_PlaySoundDict == null)
        {
            return;
        }

        bool needClear = false;
        // processPlaySound changes only the index dictionary, so iterating this dictionary while
        // the loop runs is allowed.
        foreach (KeyValuePair<string, bool> pair in m_PlaySoundDict)
        {
            if (pair.Value)
            {
                processPlaySound(pair.Key);
                needClear = true;
            }
        }

        if (needClear)
        {
            // Clearing only after the loop avoids changing the dictionary during enumeration; the
            // next playSound adds the key again through the indexer.
            m_PlaySoundDict.Clear();
        }
    }
}
