/*
 * Plays a game's layered music and its sound effects through AudioSources that it adds to its own
 * GameObject, reached through a lazily found or created single instance. init builds the sources
 * and starts loadMusic, which loads clips from Resources by game type and sets musicIsLoaded last.
 * prepareMusicForGame waits for that flag, then restarts loop 0 together with the silent kontrol
 * track, and nextLoop later swaps which layer plays. The slow effect coroutines share currentPitch
 * to ramp the current loop's pitch down to a pause or back up. Update samples kontrol's spectrum
 * every second frame into a clamped scale, while menuInit and the fade methods drive a separate
 * single menu source.
 */
using UnityEngine;
using System.Collections;

public class MusicManager : MonoBehaviour
{

    //classe singleton

    private static MusicManager s_Instance = null;

    /// <summary>
    /// Returns the cached instance, else the first MusicManager found in the scene, else one added
    /// to a new GameObject named MusicManager; the result is stored in s_Instance so later calls
    /// skip the search.
    /// </summary>
    public static MusicManager instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(MusicManager)) as MusicManager;
            }

            // object not found, create one
            if (s_Instance == null)
            {
                GameObject obj = new GameObject("MusicManager");
                s_Instance = obj.AddComponent(typeof(MusicManager)) as MusicManager;
            }

            return s_Instance;
        }
    }

    //---------------------------

    public bool DEBUGMODE;

    //audio clips
    private AudioClip pUpClip;
    private AudioClip pDownClip;
    private AudioClip nextStageClip;
    private AudioClip stopClip;
    private AudioClip noMoneyClip;
    private AudioClip beforeExplodeClip;
    private AudioClip explodeClip;
    private AudioClip respawnClip;
    private AudioClip getReadyClip;
    private AudioClip hitByTrigger;
    private AudioClip retry;

    private AudioClip autoModeClip;
    private AudioClip rightPathClip;

    //note extreme
    private AudioClip missile1Clip;
    private AudioClip missile2Clip;
    private AudioClip missile3Clip;

    private AudioClip bulletTimeClip;
    private AudioClip bulletTimeFinishClip;

    private AudioClip shieldClip;
    private AudioClip shieldBreakClip;
    private AudioClip shieldVanishedClip;

    /// <summary>
    /// Sizes the loop array in init and bounds nextLoop, so it must be set before init runs; with
    /// the default 6, loadMusic asks for loop0 through loop5.
    /// </summary>
    [HideInInspector]
    public int MAXLOOPS = 6;
    /// <summary>
    /// One source per music layer; the game methods keep only the entry at currentPlayingLoop
    /// playing.
    /// </summary>
    private AudioSource[] loop;
    /// <summary>
    /// Looped track kept at volume 0 and restarted with every layer change; Update analyses its
    /// spectrum instead of the audible loops.
    /// </summary>
    private AudioSource kontrol;
    private AudioSource audioSfx;
    [HideInInspector]
    public int currentPlayingLoop;
    /// <summary>
    /// Shared by applyEffect and removeEffect, which step it by 0.1; each public trigger stops the
    /// opposite coroutine before starting its own, so only one ramp changes it at a time.
    /// </summary>
    private float currentPitch;

    private MazeManager.GameType currentGameType;

    private float[] spectrum;
    private float spectrumScale;
    /// <summary>
    /// Flipped on every Update so analyzeSpectrum runs only on every second frame.
    /// </summary>
    private bool spectrumSamplingFrame;

    /// <summary>
    /// Set only at the end of loadMusic; it gates both waitUntilMusicIsLoaded and the sampling in
    /// Update.
    /// </summary>
    private bool musicIsLoaded;


    /// <summary>
    /// Must run before any game playback method, since it creates kontrol, audioSfx and the
    /// MAXLOOPS loop sources; each call adds a new set of components to the GameObject.
    /// </summary>
    public void init(MazeManager.GameType g)
    {
        currentGameType = g;
        if (DEBUGMODE)
        {
            Debug.Log("MUSIC MANAGER: init");
        }
        loop = new AudioSource[MAXLOOPS];
        kontrol = gameObject.AddComponent<AudioSource>();
        audioSfx = gameObject.AddComponent<AudioSource>();
        for (int i = 0; i < MAXLOOPS; i++)
        {
            loop[i] = gameObject.AddComponent<AudioSource>();
        }
        currentPitch = 1.0f;
        spectrum = new float[32];
        // Loading runs as a coroutine, so clips are not ready when init returns; musicIsLoaded
        // marks completion.
        StartCoroutine("loadMusic");
    }

    /**
     * metodo che prepara la musica al primo avvio di una partita.
     * se la musica non e' ancora stata caricata, aspetta che lo sia e poi inizia la musica
     * 
    */
    public void prepareMusicForGame()
    {
        if (DEBUGMODE)
        {
            Debug.Log("MUSIC MANAGER: prepare musci for game");
        }
        StartCoroutine("waitUntilMusicIsLoaded");
    }

    IEnumerator waitUntilMusicIsLoaded()
    {
        // Polls once per frame, so calling prepareMusicForGame before loading ends only delays the
        // restart.
        while (!musicIsLoaded)
        {
            if (DEBUGMODE)
            {
                Debug.Log("MUSIC MANAGER: musica non ancora caricata. aspetto");
            }
            yield return null;
        }

        if (DEBUGMODE)
        {
            Debug.Log("MUSIC MANAGER: musica caricata. posso preparare musica per partita e iniziare play");
        }
        currentPlayingLoop = 0; //ripristino da zero loops attivi
        // Stopping every source and restoring volumes clears state left by an earlier game:
        // pauseMusic zeroes the current loop's volume and bulletStopMusic lowers
        // AudioListener.volume to 0.6.
        kontrol.Stop();
        for (int i = 0; i < MAXLOOPS; i++)
        {
            loop[i].Stop();
            loop[i].volume = 1.0f; //potrebbe essere diminuita dal loop.pause di quando vengo preso da un bullet
        }
        AudioListener.volume = 1.0f;// ripristino il ritmo al 100%

        loop[currentPlayingLoop].Play(); //ripristino loop principale e lo faccio ripartire
        kontrol.Play();

        // A pitch other than 1 means a slow effect ran; all loop pitches are reset, then the
        // current loop is set to 0 and removeSlowEffect ramps it back to 1 in 0.1 steps every 0.3
        // s, about three seconds.
        if (currentPitch != 1.0f)
        {
            if (DEBUGMODE)
            {
                Debug.Log("MUSIC MANAGER: pitch diverso da 1. resetto e rimuovo slow effect");
            }


            for (int i = 0; i < MAXLOOPS; i++)
            {
                loop[i].pitch = 1.0f;

            }

            loop[currentPlayingLoop].pitch = 0.0f;
            removeSlowEffect();
        }
    }

    /**
     *carica le tracce audio 
     */
    IEnumerator loadMusic()
    {
        if (DEBUGMODE)
            Debug.Log("MUSIC MANAGER: inizo a caricare loops");

        //---------------- clip caricamento -----------------------------
        string pathName;
        // Only MINIMAL and EXTREME have their own folder; every other type, TUTORIAL included,
        // takes pUp, pDown, next, stop and kontrol from the hyper folder.
        if (currentGameType == MazeManager.GameType.MINIMAL) pathName = "minimal";
        else if (currentGameType == MazeManager.GameType.EXTREME) pathName = "extreme";
        else pathName = "hyper";

        pUpClip = Resources.Load("audio/" + pathName + "/pUp") as AudioClip;
        pDownClip = Resources.Load("audio/" + pathName + "/pDown") as AudioClip;
        nextStageClip = Resources.Load("audio/" + pathName + "/next") as AudioClip;
        stopClip = Resources.Load("audio/" + pathName + "/stop") as AudioClip;
        // These clips come from the shared audio folder whatever the game type.
        explodeClip = Resources.Load("audio/explode") as AudioClip;
        respawnClip = Resources.Load("audio/respawn") as AudioClip;
        beforeExplodeClip = Resources.Load("audio/vanishBeforeExplode") as AudioClip;
        noMoneyClip = Resources.Load("audio/noMoney") as AudioClip;
        getReadyClip = Resources.Load("audio/get_ready") as AudioClip;
        hitByTrigger = Resources.Load("audio/hit_by_trigger") as AudioClip;
        retry = Resources.Load("audio/retry") as AudioClip;

        // EXTREME gets the missile, bullet-time and shield clips and every other type the auto
        // mode and right path clips; this call does not load the other group.
        if (currentGameType == MazeManager.GameType.EXTREME)
        {
            missile1Clip = Resources.Load("audio/" + pathName + "/missile1") as AudioClip;
            missile2Clip = Resources.Load("audio/" + pathName + "/missile2") as AudioClip;
            missile3Clip = Resources.Load("audio/" + pathName + "/missile3") as AudioClip;

            bulletTimeClip = Resources.Load("audio/" + pathName + "/bullet_time") as AudioClip;
            bulletTimeFinishClip = Resources.Load("audio/" + pathName + "/bullet_time_finish") as AudioClip;

            shieldClip = Resources.Load("audio/" + pathName + "/shield") as AudioClip;
            shieldBreakClip = Resources.Load("audio/" + pathName + "/shield_break") as AudioClip;
            shieldVanishedClip = Resources.Load("audio/" + pathName + "/shield_vanish") as AudioClip;


        }
        else
        {
            autoModeClip = Resources.Load("audio/auto_mode") as AudioClip;
            rightPathClip = Resources.Load("audio/right_path") as AudioClip;
        }





        // At volume 0 kontrol is inaudible but still supplies the spectrum that Update reads.
        kontrol.clip = Resources.Load("audio/" + pathName + "/kontrol") as AudioClip;
        kontrol.loop = true;
        kontrol.playOnAwake = false;
        kontrol.volume = 0.0f;

        audioSfx.loop = false;
        audioSfx.playOnAwake = false;
        audioSfx.volume = 1.0f;

        // The tutorial uses one clip in loop[0] and starts it at once; the other loop sources are
        // left without a clip.
        if (currentGameType == MazeManager.GameType.TUTORIAL)
        {
            loop[0].clip = Resources.Load("audio/tutorial/tutorial") as AudioClip;
            loop[0].loop = true;
            loop[0].playOnAwake = false;
            loop[0].Play();
        }
        else
        {
            // Each iteration yields one frame, spreading the MAXLOOPS loads over several frames
            // before musicIsLoaded becomes true.
            for (int i = 0; i < MAXLOOPS; i++)
            {
                string loopName = "loop" + i;
                loop[i].clip = Resources.Load("audio/" + pathName + "/" + loopName) as AudioClip;
                loop[i].loop = true;
                loop[i].playOnAwake = false;
                yield return null;
            }
        }
        musicIsLoaded = true;



        if (DEBUGMODE)
            Debug.Log("MUSIC MANAGER: finito di caricare loops");
    }

    /**
    * aggiungo il loop successivo. Se ho finito di aggiungere, allora rimuovo l'ultimo loop
    */
    public void nextLoop()
    {
        loop[currentPlayingLoop].Stop();
        // kontrol is stopped and restarted with the new layer so both begin from the start
        // together.
        kontrol.Stop();
        // Climbs one layer per call up to MAXLOOPS - 1; at the top it steps down one, so with 6
        // loops repeated calls then alternate between 4 and 5.
        if (currentPlayingLoop < MAXLOOPS - 1)
        {
            currentPlayingLoop++;
            loop[currentPlayingLoop].Play();
        }
        else
        {
            currentPlayingLoop--;
            loop[currentPlayingLoop].Play();
        }
        kontrol.Play();
        if (DEBUGMODE)
        {
            Debug.Log("MUSIC MANAGER: aggiungo un loop al play");
        }
    }

    /**
     * apply slow effect: rallento la musica
     */
    public void applySlowEffect()
    {
        if (DEBUGMODE)
        {
            Debug.Log("MUSIC MANAGER: applico slow effect");
           
        }
        
        // Stopping removeEffect first keeps the two ramps from fighting; the ramp always starts
        // from 1 whatever the pitch was.
        StopCoroutine("removeEffect");
        currentPitch = 1.0f;
        StartCoroutine("applyEffect");
    }

    public void removeSlowEffect()
    {
        if(DEBUGMODE)
            Debug.Log("MUSIC MANAGER: rimuovo slow effect");

        StopCoroutine("applyEffect");
        // Plays the retry sound every time the music is brought back, including the reset in
        // waitUntilMusicIsLoaded.
        retryClipSfx();
        currentPitch = 0.0f;
        StartCoroutine("removeEffect");
    }

    public void pauseMusic()
    {
        // Silences the loop at once; the real pause of loop and kontrol follows 0.07 s later
        // unless resumeMusic cancels it first.
        loop[currentPlayingLoop].volume = 0;
        Invoke("realPause", 0.07f); // per via dell'attenuazione devo fare il metodo che mette in pausa la musica in differita
    }

    private void realPause()
    {
        loop[currentPlayingLoop].Pause();
        kontrol.Pause();

    }

    public void resumeMusic()
    {
        // Cancelling first keeps a pause scheduled by pauseMusic from landing after the music has
        // resumed.
        CancelInvoke("realPause");
        loop[currentPlayingLoop].Play();
        kontrol.Play();
        loop[currentPlayingLoop].volume = 1;
    }

    public void bulletStopMusic()
    {
        // AudioListener.volume is global, so this also lowers the sound effects until
        // bulletResumeMusic or the next game start restores 1.
        AudioListener.volume = 0.6f;
    }

    public void bulletResumeMusic()
    {
        AudioListener.volume = 1f;
    }

    IEnumerator applyEffect()
    {
        // Lowers only the current loop's pitch, kontrol keeps its own, by 0.1 every 0.3 s, about
        // ten steps or three seconds from 1, then clamps to 0 and pauses, so the effect ends in
        // silence until removeSlowEffect runs.
        while (currentPitch > 0.0f)
        {
            currentPitch -= 0.1f;
            loop[currentPlayingLoop].pitch = currentPitch;
            yield return new WaitForSeconds(0.3f);
        }
        currentPitch = 0.0f;
        pauseMusic();
    }

    IEnumerator removeEffect()
    {
        // Resumes playback first so the rising pitch is heard; the loop then climbs from the 0 set
        // by removeSlowEffect and is clamped to exactly 1 at the end.
        resumeMusic();
        while (currentPitch < 1.0f)
        {
            currentPitch += 0.1f;
            loop[currentPlayingLoop].pitch = currentPitch;
            yield return new WaitForSeconds(0.3f);
        }
        currentPitch = 1.0f;


    }

    public void powerMenuSlowMo(float pitchChange)
    {
        // Subtracts rather than sets, so calls add up: two calls with 0.2 take both sources from
        // 1.0 to 0.6, and removePowerMenuSlowMo puts both back to 1.
        loop[currentPlayingLoop].pitch -= pitchChange;
        kontrol.pitch -= pitchChange;
    }

    public void removePowerMenuSlowMo()
    {
        loop[currentPlayingLoop].pitch = 1.0f;
        kontrol.pitch = 1.0f;
    }


    //------------------------ spectrum analysis -----------------------
    void analyzeSpectrum()
    {

        // Requests 64 bins from channel 0 with a Blackman-Harris window; the returned array
        // replaces the one allocated in init.
        spectrum = kontrol.GetSpectrumData(64, 0, FFTWindow.BlackmanHarris);

        // The mean of bins 28 to 30 is scaled by 1000 and clamped to 0.1..2: a mean of 0.0005
        // gives 0.5, while 0.00001 gives 0.01 and is raised to 0.1.
        float rhythmValue = (spectrum[28] + spectrum[29] + spectrum[30]) / 3.0f;
        spectrumScale = rhythmValue * 1000;


        //threshholds on min and max
        if (spectrumScale < 0.1f)
            spectrumScale = 0.1f;

        if (spectrumScale > 2)
            spectrumScale = 2;

    }

    void Update()
    {
        // Menu mode never sets musicIsLoaded, so no sampling happens there.
        if (musicIsLoaded)
        {
            spectrumSamplingFrame = !spectrumSamplingFrame;
            //no point in sampling constantly since we aren't updating as a framely rate
            if (spectrumSamplingFrame)
            {
                analyzeSpectrum();
            }
        }
    }

    /// <summary>
    /// Returns the scale from the latest sampled frame, between 0.1 and 2 once sampling has run and
    /// 0 before it ever has.
    /// </summary>
    public float getCurrentSpectrumScale()
    {
        return spectrumScale;
    }
    //-------------------------------------------------------------------------------



    //-------------------------------------------------------------------------
    //---------------- menu ---------------------------------------------------
    public void menuInit()
    {
        if (DEBUGMODE)
        {
            Debug.Log("MUSIC MANAGER: menu init");
        }
        // Replaces the loop array with a single menu source that starts silent; fadeInMenuMusic
        // must run to make it audible, and kontrol and audioSfx are not created here.
        loop = new AudioSource[1];
        loop[0] = gameObject.AddComponent<AudioSource>();
        currentPitch = 1.0f;
        currentPlayingLoop = 1;

        loop[0].clip = Resources.Load("audio/menu") as AudioClip;
        loop[0].loop = true;
        loop[0].volume = 0;
        spectrum = new float[32];
    }

    IEnumerator fadeOutMenuMusicCoroutine()
    {
        // Steps volume down by 0.1 every 0.05 s, about half a second from full, then stops the
        // source.
        while (loop[0].volume > 0)
        {
            loop[0].volume -= 0.1f;
            yield return new WaitForSeconds(0.05f);
        }
        loop[0].Stop();
    }

    IEnumerator fadeInMenuMusicCoroutine()
    {
        // Starts playback if needed, then raises volume by 0.1 every 0.05 s until it reaches 1,
        // about ten steps from the silent start set in menuInit.
        if (!loop[0].isPlaying)
        {
            loop[0].Play();
        }
        while (loop[0].volume < 1.0f)
        {
            loop[0].volume += 0.1f;
            yield return new WaitForSeconds(0.05f);
        }
    }

    public void fadeOutMenuMusic()
    {
        StartCoroutine("fadeOutMenuMusicCoroutine");
    }

    public void fadeInMenuMusic()
    {
        StartCoroutine("fadeInMenuMusicCoroutine");
    }
    //-------------------------------------------------------------------------
    //------------------------ sfx --------------------------------------------

    public void nextStageSfx()
    {
        // Every effect plays as a one-shot on audioSfx, so effects can overlap each other and
        // leave the music sources untouched.
        audioSfx.PlayOneShot(nextStageClip);
    }

    public void stopSfx()
    {
        audioSfx.PlayOneShot(stopClip);
    }

    public void pUpSfx()
    {
        audioSfx.PlayOneShot(pUpClip);
    }

    public void pDownSfx()
    {
        audioSfx.PlayOneShot(pDownClip);
    }

    public void getReadySfx()
    {
        audioSfx.PlayOneShot(getReadyClip);
    }

    public void explodeSfx()
    {
        // Played at 0.7 of the source volume; hitByTrigger uses 0.5 and retry 0.7.
        audioSfx.PlayOneShot(explodeClip, 0.7f);
    }

    public void respawnSfx()
    {
        audioSfx.PlayOneShot(respawnClip, 0.7f);
    }

    public void beforeExplosionSfx()
    {
        audioSfx.PlayOneShot(beforeExplodeClip);
    }

    public void noMoneySfx()
    {
        audioSfx.PlayOneShot(noMoneyClip);
    }

    public void hitByTriggerSfx()
    {
        audioSfx.PlayOneShot(hitByTrigger, 0.5f);
    }

    public void retryClipSfx()
    {
        audioSfx.PlayOneShot(retry, 0.7f);
    }


    public void autoModeSfx()
    {
        // This clip and rightPathClip are loaded only for game types other than EXTREME.
        audioSfx.PlayOneShot(autoModeClip);
    }

    public void rightPathSfx()
    {
        audioSfx.PlayOneShot(rightPathClip);
    }

    public void missileSfx()
    {
        // Integer Random.Range excludes the upper bound, so rand is 0, 1 or 2 with equal chance;
        // these clips are loaded only for EXTREME.
        int rand = Random.Range(0, 3);

        if (rand == 0)
        {
            audioSfx.PlayOneShot(missile1Clip);
        }
        else if (rand == 1)
        {
            audioSfx.PlayOneShot(missile2Clip);
        }
        else if (rand == 2)
        {
            audioSfx.PlayOneShot(missile3Clip);
        }


    }

    /// <summary>
    /// Bullet-time and shield clips are loaded only in EXTREME games.
    /// </summary>
    public void bulletTimeStartSfx() { audioSfx.PlayOneShot(bulletTimeClip); }
    public void bulletTimeStopSfx() { audioSfx.PlayOneShot(bulletTimeFinishClip); }

    public void shieldSfx() { audioSfx.PlayOneShot(shieldClip); }
    public void shieldBreakSfx() { audioSfx.PlayOneShot(shieldBreakClip); }
    public void shieldVanishSfx() { audioSfx.PlayOneShot(shieldVanishedClip); }
}
