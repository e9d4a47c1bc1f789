/*
 * Keeps one scene-wide audio manager: two looping music sources that crossfade, and a fixed pool
 * of child objects that play one-shot sound clips. Awake builds the sources and records the first
 * instance in the static m_AudioManager, which the static API goes through, so Awake must run
 * before any static call. ChangeMusic picks a clip, and PlayMusic2 either swaps it in place or
 * loads the idle music source and lets Update ramp both volumes over one second. Each sound
 * borrows the first free pool slot, and a coroutine releases the slot after the clip's length.
 * Music playback follows CSPlayerData's music setting, while sound effects follow m_EnableSound.
 */
using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// One pooled sound slot: its AudioSource, that object's transform for positioning, and m_IsUse,
/// which is set when a clip starts and cleared by ClearAudioObject after the clip's length.
/// </summary>
[Serializable]
public class AudioObject
{
    public AudioSource m_Source;
    public bool m_IsUse;
    public Transform m_ThisT;

    public AudioObject(AudioSource src,Transform t)
	{
		m_Source = src;
		m_ThisT = t;
	}
}

public class CSAudioManager : MonoBehaviour
{
	/// <summary>
	/// The live instance used by every static method; it is assigned only in Awake.
	/// </summary>
	public static CSAudioManager m_AudioManager;
    protected static AudioListener m_Listener;
	
	public AudioClip[] m_MusicList;
	public AudioClip[] m_SoundList;
	/// <summary>
	/// Applied as minDistance to every pool source.
	/// </summary>
	public float m_MinFallOffRange=30f;
	/// <summary>
	/// Pool size, read only in Awake; changing it afterwards does not resize the pool.
	/// </summary>
	public int m_SoundTotalCount=20;

    protected AudioSource m_MusicSource1;
    protected AudioSource m_MusicSource2;
    protected AudioSource m_CurrentMusicSource;

    protected static AudioObject[] m_AudioObject;
    /// <summary>
    /// Stays -1 until the first music change. ChangeMusic rejects -1, so EnableMusic(true) plays
    /// nothing before any music has been chosen.
    /// </summary>
    protected int m_CurrentMusicIndex=-1;
	/// <summary>
	/// Full music volume and the reference for every fade; SetMusicVolume changes the sources but
	/// not this value.
	/// </summary>
	public float m_MusicVolume=0.3f;
	public float m_SoundVolume=0.8f;

	protected GameObject m_ThisObj;
    protected static Transform m_Cam;
    /// <summary>
    /// Start time shared by the crossfade in Update and by the pause and play ramps.
    /// </summary>
    protected float m_Timer;
    protected bool m_IsFade;
	protected static bool m_EnableMusic=true;
	protected static bool m_EnableSound=true;

	public static bool IsMusic { get { return m_EnableMusic; } }
	public static bool IsSound { get { return m_EnableSound; } }

    public Transform m_UICamera;
	
	void Awake()
	{
		// A second manager returns here, so its own sources are never created and the static
		// fields stay as the first instance set them.
		if( m_AudioManager != null )
			return;
		
		m_ThisObj = this.gameObject;

        m_Cam = m_UICamera;

        //create Music(2) source
        m_MusicSource1 = m_ThisObj.AddComponent<AudioSource>();
        m_MusicSource1.loop = true;
        m_MusicSource1.playOnAwake = false;
        m_MusicSource1.volume = m_MusicVolume;
        // Music ignores AudioListener.volume, which this class uses as the sound-effect volume, so
        // SetSFXVolume does not turn music down.
        m_MusicSource1.ignoreListenerVolume = true;
        
        m_MusicSource2 = m_ThisObj.AddComponent<AudioSource>();
        m_MusicSource2.loop = true;
        m_MusicSource2.playOnAwake = false;
        m_MusicSource2.volume = m_MusicVolume;
        m_MusicSource2.ignoreListenerVolume = true;
		
		m_CurrentMusicSource = m_MusicSource1;

		m_AudioObject = new AudioObject[m_SoundTotalCount];

        //create audio source
		for( int i=0; i<m_SoundTotalCount; ++i )
		{
			GameObject obj = new GameObject();
			obj.name = "AudioSource"+i;
			AudioSource src  = obj.AddComponent<AudioSource>();
			src.playOnAwake  = false;
			src.loop         = false;
			src.minDistance  = m_MinFallOffRange;
			Transform t      = obj.transform;
			t.parent = m_ThisObj.transform;
			
			m_AudioObject[i] = new AudioObject(src,t);
		}

        // The global listener volume starts from m_SoundVolume and scales every pool source.
        AudioListener.volume = m_SoundVolume;
		
		if( m_AudioManager == null )
		{
			m_AudioManager = this;
		}
	}
	
	void Start ()
	{
	}

    void Update()
    { 
        if (m_IsFade)
        {
            // t is seconds since the fade began, so each crossfade lasts one second. Example: with
            // m_MusicVolume at 0.3 and t at 0.5, both sources sit at 0.15. When t reaches 1, the
            // old source is silenced and stopped, the roles swap, and the new current source is
            // pinned to full volume. While m_IsFade is set, these volumes are rewritten every
            // frame.
            float t = (Time.time - m_Timer) / 1.0f;

            if (m_CurrentMusicSource == m_MusicSource1)
            {
                m_CurrentMusicSource.volume = m_MusicVolume - t * m_MusicVolume;
                m_MusicSource2.volume = t * m_MusicVolume;
            }
            else
            {
                m_CurrentMusicSource.volume = m_MusicVolume - t * m_MusicVolume;
                m_MusicSource1.volume = t * m_MusicVolume;
            }

            if (t >= 1.0f)
            {
                m_IsFade = false;
                m_CurrentMusicSource.volume = 0.0f;
                m_CurrentMusicSource.Stop();

                if (m_CurrentMusicSource == m_MusicSource1)
                    m_CurrentMusicSource = m_MusicSource2;
                else
                    m_CurrentMusicSource = m_MusicSource1;

                m_CurrentMusicSource.volume = m_MusicVolume;
            }
        }
    }

    // --------------------------------------------------------------------------
    // Music 
    // --------------------------------------------------------------------------

    protected void PlayMusic2(int index, bool fade)
    {
        Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!" + CSPlayerData.Instance.GetMusic());
        // If player music is off but the clip differs, the fade still runs and swaps sources,
        // leaving the new clip assigned to the current source but not playing.
        if (fade)
        {
            // With fade on, the clip goes into the idle source at volume 0 and Update ramps it up.
            // Play is skipped when player data has music off or the requested clip is already on
            // the current source, and then no fade starts, so that source keeps playing.
            m_IsFade = m_CurrentMusicSource.clip != m_MusicList[index];
            m_Timer = Time.time;
            
            if (m_CurrentMusicSource == m_MusicSource1)
            {
                m_MusicSource2.clip = m_MusicList[index];
                m_MusicSource2.volume = 0.0f;

                if (CSPlayerData.Instance.GetMusic() && m_CurrentMusicSource.clip != m_MusicList[index])
                    m_MusicSource2.Play();
            }
            else
            {
                m_MusicSource1.clip = m_MusicList[index];
                m_MusicSource1.volume = 0.0f;

                if (CSPlayerData.Instance.GetMusic() && m_CurrentMusicSource.clip != m_MusicList[index])
                    m_MusicSource1.Play();
            }
        }
        else
        {
            // Without a fade, the clip replaces whatever the current source holds.
            m_CurrentMusicSource.clip = m_MusicList[index];

            if (CSPlayerData.Instance.GetMusic())
                m_CurrentMusicSource.Play();
        }

        // Stored even when Play was skipped, so EnableMusic can later replay this index.
        m_CurrentMusicIndex = index;
    }

    protected void ProtectedPauseMusic()
    {
        // Acts only when player data has music off. It lowers the current source linearly from
        // m_MusicVolume toward 0 over one second after SetTimer, polling every 0.05 seconds
        // through Invoke, then pauses it. Example: 0.5 seconds in, with m_MusicVolume at 0.3, the
        // volume is 0.15.
        if (!CSPlayerData.Instance.GetMusic())
        {
            float t = (Time.time - m_Timer) / 1.0f;
            m_CurrentMusicSource.volume = m_MusicVolume - t * m_MusicVolume;

            if (m_CurrentMusicSource.volume > 0)
                Invoke("ProtectedPauseMusic", .05f);
            else
                m_CurrentMusicSource.Pause();
        }
    }

    protected void ProtectedPlayMusic()
    {
        // Acts only when player data has music on. With t at zero or above, the sum is never below
        // m_MusicVolume, so the first call sets full volume and calls Play directly.
        if (CSPlayerData.Instance.GetMusic())
        {
            float t = (Time.time - m_Timer) / 1.0f;
            m_CurrentMusicSource.volume = m_MusicVolume + t * m_MusicVolume;

            if (m_CurrentMusicSource.volume < m_MusicVolume)
                Invoke("ProtectedPlayMusic", .05f);
            else
            {
                m_CurrentMusicSource.volume = m_MusicVolume;
                m_CurrentMusicSource.Play();
            }
        }
    }

    protected void SetTimer()
    {
        m_Timer = Time.time;
    }

    /// <summary>
    /// Both public wrappers reset the shared timer first, so the ramp in the protected method
    /// measures from this call.
    /// </summary>
    public static void PlayMusic()
    {
        m_AudioManager.SetTimer();
        m_AudioManager.ProtectedPlayMusic();
    }

    public static void PauseMusic()
    {
        m_AudioManager.SetTimer();
        m_AudioManager.ProtectedPauseMusic();
    }


    public static void ChangeMusic(int index, bool fade)
    {
        // Out-of-range indices, including the initial -1, are ignored silently.
        if (m_AudioManager.m_MusicList == null)
            return;

        if (index < 0 || index >= m_AudioManager.m_MusicList.Length)
            return;

        m_AudioManager.PlayMusic2(index, fade);
    }

    // --------------------------------------------------------------------------
    // Sound
    // --------------------------------------------------------------------------
	static int GetUnusedAudioObject()
	{
        // Returns the first slot not in use. When every slot is busy it falls back to slot 0,
        // whose current clip is then replaced and restarted.
        for( int i=0; i<m_AudioObject.Length; ++i )
		{
			if( !m_AudioObject[i].m_IsUse )
			{
				return i;
			}
		}
		
		return 0;
	}

    /// <summary>
    /// Moves the slot's object to pos before playing, and releases the slot after the clip's
    /// length.
    /// </summary>
    public static void PlaySound(AudioClip clip,Vector3 pos)
    {
		if( !m_EnableSound ){ return; }
		if( m_AudioManager == null )
			return;
		
		int IDTemp = GetUnusedAudioObject();
		
		m_AudioObject[IDTemp].m_IsUse = true;
        m_AudioObject[IDTemp].m_ThisT.position = pos;
		m_AudioObject[IDTemp].m_Source.clip = clip;
		m_AudioObject[IDTemp].m_Source.Play();
		
		float clipDuration = m_AudioObject[IDTemp].m_Source.clip.length;
		m_AudioManager.StartCoroutine(m_AudioManager.ClearAudioObject(IDTemp,clipDuration));
    }

    /// <summary>
    /// Does not move the slot, so the clip plays from wherever that slot was last placed.
    /// </summary>
    public static void PlaySound(AudioClip clip)
    {
        if (!m_EnableSound) { return; }
        if (m_AudioManager == null)
            return;

        int IDTemp = GetUnusedAudioObject();

        m_AudioObject[IDTemp].m_IsUse = true;
        m_AudioObject[IDTemp].m_Source.clip = clip;
        m_AudioObject[IDTemp].m_Source.Play();

        float clipDuration = m_AudioObject[IDTemp].m_Source.clip.length;
        m_AudioManager.StartCoroutine(m_AudioManager.ClearAudioObject(IDTemp, clipDuration));
    }

    /// <summary>
    /// Instance path behind the static PlaySound(int). It does not check m_EnableSound itself; the
    /// static wrappers do that before calling in.
    /// </summary>
    protected void PlaySoundByIndex(int index)
    {
        if (m_SoundList == null)
            return;
        if (index < 0 || index >= m_SoundList.Length)
            return;

        int IDTemp = GetUnusedAudioObject();

        m_AudioObject[IDTemp].m_IsUse = true;
        m_AudioObject[IDTemp].m_Source.clip = m_SoundList[index];
        m_AudioObject[IDTemp].m_Source.Play();

        float clipDuration = m_AudioObject[IDTemp].m_Source.clip.length;
        StartCoroutine(m_AudioManager.ClearAudioObject(IDTemp, clipDuration));
    }

    protected void PlaySoundByIndex(int index,Vector3 pos)
    {
        if (m_SoundList == null)
            return;
        if (index < 0 || index >= m_SoundList.Length)
            return;

        int IDTemp = GetUnusedAudioObject();

        m_AudioObject[IDTemp].m_IsUse = true;
        m_AudioObject[IDTemp].m_ThisT.position = pos;
        m_AudioObject[IDTemp].m_Source.clip = m_SoundList[index];
        m_AudioObject[IDTemp].m_Source.Play();

        float clipDuration = m_AudioObject[IDTemp].m_Source.clip.length;
        StartCoroutine(m_AudioManager.ClearAudioObject(IDTemp, clipDuration));
    }

    public static void PlaySound(int index)
    {
        if (!m_EnableSound) { return; }
        if (m_AudioManager == null)
            return;

        m_AudioManager.PlaySoundByIndex(index);
    }

    public static void PlaySound(int index,Vector3 pos)
    {
        if (!m_EnableSound) { return; }
        if (m_AudioManager == null)
            return;

        m_AudioManager.PlaySoundByIndex(index, pos);
    }

    static IEnumerator SoundRoutine2D(int ID, float duration)
    {
        while (duration > 0)
        {
            m_AudioObject[ID].m_ThisT.position = m_Cam.position;
            yield return null;
        }

        m_AudioManager.StartCoroutine(m_AudioManager.ClearAudioObject(ID, 0));
    }


    IEnumerator ClearAudioObject(int ID,float duration)
	{
		// WaitForSeconds follows Time.timeScale, so with a slowed time scale the slot stays busy
		// longer in real time than the clip lasts.
		yield return new WaitForSeconds(duration);
		m_AudioObject[ID].m_IsUse = false;
	}

	public static void SetSFXVolume(float val)
	{
		// Sets the global listener volume, which the music sources ignore.
		AudioListener.volume = val;
	}

	public static void SetMusicVolume(float val)
	{
		// Changes both music sources directly; the next crossfade or play ramp resets them to
		// m_MusicVolume.
		if( m_AudioManager && m_AudioManager.m_MusicSource1 ) { m_AudioManager.m_MusicSource1.volume = val; }
		if( m_AudioManager && m_AudioManager.m_MusicSource2 ) { m_AudioManager.m_MusicSource2.volume = val; }
	}

	public static void EnableSound(bool enable)
	{
		// Pool sources are created with loop off, so disabling stops and frees each busy slot.
		// Enabling calls Play again on any slot still marked in use.
		m_EnableSound = enable;
		
		if( enable )
		{
			for( int i=0; i<m_AudioObject.Length; ++i )
			{
				if( m_AudioObject[i].m_IsUse ) { m_AudioObject[i].m_Source.Play(); }
			}
		}
		else
		{
			for( int i=0; i<m_AudioObject.Length; ++i )
			{
				if( m_AudioObject[i].m_IsUse ) 
				{  
					m_AudioObject[i].m_Source.Stop(); 
					
					if( !m_AudioObject[i].m_Source.loop )
					{
						m_AudioObject[i].m_IsUse = false;
					}
				}
			}		
		}
	}

	public static void EnableMusic(bool enable)
	{
		// m_EnableMusic is read only by IsMusic; PlayMusic2 checks CSPlayerData instead. On
		// enable, the stored index is replayed without a fade, which ChangeMusic skips while the
		// index is still -1.
		m_EnableMusic = enable;
		if( m_AudioManager && m_AudioManager.m_MusicSource1 ) { m_AudioManager.m_MusicSource1.enabled = enable; }
		if( m_AudioManager && m_AudioManager.m_MusicSource2 ) { m_AudioManager.m_MusicSource2.enabled = enable; }
		if( enable )
		{
			ChangeMusic(m_AudioManager.m_CurrentMusicIndex, false);
		}
	}
}

/// <summary>
/// Index into CSAudioManager.m_MusicList.
/// </summary>
public enum AUDIO_MUSIC
{
	OPENING_MUSIC = 0,
}
