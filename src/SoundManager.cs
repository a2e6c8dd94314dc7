/*
 * Plays the game's audio from a singleton that survives scene loads; SoundType values index
 * listSound, so the clip list must follow the enum's order. Music uses two child AudioSources,
 * with the current track in listAudio[0] and a crossfade swapping the pair, while effects use a
 * third source. 3D sounds are pooled pf3DAudio copies taken from Spawner and tracked in
 * list3DAudio. Fades use no coroutines: the music methods set flags plus the shared timeCur and
 * timeFade, and FixedUpdate moves the volume each physics step.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public enum SoundType {
	backgroundMusic,
	buttonClick,
	achatBonus,
	useBonus,
	useMalus,
	popBubble,
	randomSound,
	wordFound,
	wordNotFound,
	wordBad,
	goodJob,
	scoreIncrement,
	coinsIncrement,
	letterTapped,
	stoneMoving,
	nogolds,
	startGame,
	letterfound
}

public class SoundManager : MonoBehaviour {
	
	private static SoundManager instance;
	public List<AudioClip> listSound;
	public bool noSound;
	
	public AudioSource effect;
	public AudioSource[] listAudio;
	public GameObject pf3DAudio;
	public List<Audio3DSound> list3DAudio;
	
	bool fade2Music;
	bool fadeStop;
	bool fadePlay;
	bool fadePause;
	float timeCur;
	float timeFade;
	int nbTimesSound;
	
	public static SoundManager Instance {
		get{
			return instance;
		}
	}
	private SoundManager() {
		listAudio = new AudioSource[2];
		list3DAudio = new List<Audio3DSound>();
	}
	
	//==============================================================================================
	void Awake() {
		// A later copy, such as one from reloading the scene that holds the first, destroys itself
		// so only the first manager and its AudioSources persist.
		if (instance != null && instance != this)
		{
			Destroy(this);
			Destroy(gameObject);
			return;
		}
		else{
			instance = this;
		}
		DontDestroyOnLoad(instance);

		// Expects at least three AudioSources on this object and its children, in hierarchy order:
		// the two music channels, then the effect source.
		AudioSource[] tmp=GetComponentsInChildren<AudioSource>();
		listAudio[0]=tmp[0];
		listAudio[1]=tmp[1];
		effect=tmp[2];

	}

	void Start() {
		// Registers the 3D sound prefab with Spawner, preloading copies so play3DSound can take
		// them from the pool.
		Spawner.InitPrefab(pf3DAudio);
	}

	public bool isPlaying()
	{
		if (!Values.soundEnabled || noSound)
			return false;
		return effect.isPlaying;
	}
	
	public Audio3DSound play3DSound(SoundType clip, int nb) {
		return play3DSound(clip, nb, Vector3.zero, null, null);
	}
	
	public Audio3DSound play3DSound(SoundType clip) {
		return play3DSound(clip, 1, Vector3.zero, null, null);
	}
	
	public Audio3DSound play3DSound(SoundType clip, int nb, GameObject target, string callback) {
		return play3DSound(clip, nb, Vector3.zero, target, callback);
	}
	
	public Audio3DSound play3DSound(SoundType clip, GameObject target, string callback) {
		return play3DSound(clip, 1, Vector3.zero, target, callback);
	}
	
	/// <summary>
	/// Returns null when sound is off, so callers must check the result; otherwise it hands clip,
	/// nb, target and callback to a pooled copy and tracks it until remove3DSound drops it.
	/// </summary>
	public Audio3DSound play3DSound(SoundType clip, int nb, Vector3 pos, GameObject target, string callback) {
		if (!Values.soundEnabled || noSound)
			return null;
		
		GameObject go=Spawner.Instantiate(pf3DAudio, pos);
		Audio3DSound obj3DAudio = go.GetComponent<Audio3DSound>();
		obj3DAudio.playSound(listSound[(int)clip], nb, target, callback);
		list3DAudio.Add(obj3DAudio);
		
		return obj3DAudio;
	}
	
	/// <summary>
	/// Acts only on sounds still tracked in list3DAudio; any other argument is ignored.
	/// </summary>
	public void stop3DSound(Audio3DSound sound) {
		if (list3DAudio.Contains(sound)) {
			sound.stop();
			remove3DSound(sound);
		}
	}
	
	public Audio3DSound pause3DSound(Audio3DSound sound) {
		if (list3DAudio.Contains(sound)) {
			sound.pause();
			return sound;
		}
		else
			return null;
	}
	
	public Audio3DSound resume3DSound(Audio3DSound sound) {
		if (list3DAudio.Contains(sound)) {
			sound.resume();
			return sound;
		}
		else
			return null;
	}
	
	public bool isPlaying3DSound(Audio3DSound sound) {
		if (list3DAudio.Contains(sound)) {
			return sound.isPlaying;
		}
		else
			return false;
	}
	
	public void remove3DSound(Audio3DSound audio3D) {
		list3DAudio.Remove(audio3D);
	}
	
	public void playSound(SoundType clip, int nb) {
		if (!Values.soundEnabled || noSound)
			return;

		// Passes still owed for FixedUpdate to replay; nb 0 loops the clip instead.
		nbTimesSound=nb;

		effect.clip = listSound[(int)clip];
		effect.loop = (nb==0);
		effect.Play();
	}

	public void playSecondSound(SoundType clip) {
		if (!Values.soundEnabled || noSound)
			return;
		
		nbTimesSound = 1;

		listAudio[1].clip = listSound[(int)clip];
		listAudio[1].loop = false;
		listAudio[1].Play();
	}
	
	public void playSound(SoundType clip) {
		playSound(clip, 1);
	}
	
	public void playMusic(SoundType clip, float fade = 0) {
		if (!Values.musicEnabled || noSound)
			return;

		if (fade==0)
		{
			listAudio[0].volume=1;
			listAudio[0].clip = listSound[(int)clip];
			listAudio[0].loop = true;
			listAudio[0].Play();
			fadePlay=false;
			fadeStop=false;
			fadePause=false;
		}
		else
		{
			// Fade-in: the clip starts silent and FixedUpdate raises the volume linearly to 1 over
			// fade seconds; stop and pause fades are cleared so they don't pull the volume down.
			timeCur=0;
			timeFade=fade;
			fadePlay=true;
			fadeStop=false;
			fadePause=false;
			listAudio[0].volume=0;
			listAudio[0].clip = listSound[(int)clip];
			listAudio[0].Play();
		}
		
	}

	public void playFade2Music(SoundType clip, float fade = 0)
	{
		if (!Values.musicEnabled || noSound)
			return;

		// Crossfade: the new clip starts silent on the second channel while FixedUpdate lowers
		// channel 0 and raises channel 1. It then stops the old source and swaps the two, so later
		// pause, resume and stop calls act on the new music.
		timeCur=0;
		timeFade=fade;
		fade2Music=true;
		listAudio[1].volume=0;
		listAudio[1].clip = listSound[(int)clip];
		listAudio[1].Play();
	}
	
	/// <summary>
	/// Does not check musicEnabled or noSound, so it still acts after music is switched off.
	/// </summary>
	public void stopMusic(float fade = 0)
	{
		if (fade>0)
		{
			// The stop fade starts its own timing and ends a fade-in still running.
			timeCur=0;
			fadePlay=false;
			fadeStop=true;
			timeFade=fade;
		}
		else
			if (listAudio[0].clip != null)
				listAudio[0].Stop();
	}
	
	public void pauseMusic(float fade = 0)
	{
		if (!Values.musicEnabled || noSound)
			return;

		if (listAudio[0].clip != null)
		{
			if (fade==0)
			{
				listAudio[0].Pause();
				fadePause=false;
			}
			else
			{
				// Fade-out, after which FixedUpdate pauses the source and leaves its volume at 0.
				timeCur=0;
				timeFade=fade;
				fadePause=true;
			}
		}
	}

	public void resumeMusic(float fade = 0)
	{
		if (!Values.musicEnabled || noSound)
			return;
		
		if (listAudio[0].clip != null)
		{
			// Volume is reset to 1 because a faded pause leaves it at 0.
			if (fade==0)
			{
				listAudio[0].volume=1;
				listAudio[0].Play();
				fadePause=false;
			}
			else
			{
				timeCur=0;
				timeFade=fade;
				fadePlay=true;
				fadePause=false;
				listAudio[0].volume=0;
				listAudio[0].Play();
			}
		}
	}
	
	public void vibrate() {
	}


    /// <summary>
    /// Each active fade adds fixedDeltaTime to the shared timeCur and uses ratio = timeCur/timeFade
    /// capped at 1. For example, a fade of 2 with a 0.02 step gives 0.5 after 50 steps, and the end
    /// action runs once timeCur reaches timeFade.
    /// </summary>
    public void FixedUpdate()
	{
		float ratio;

		if (fade2Music)
		{
			timeCur+=Time.fixedDeltaTime;
			if (timeCur>timeFade)
				ratio=1;
			else
				ratio=(timeCur/timeFade);
			listAudio[0].volume=1-ratio;
			listAudio[1].volume=ratio;
			if (ratio==1)
			{
				listAudio[0].Stop();
				AudioSource tmp=listAudio[0];
				listAudio[0]=listAudio[1];
				listAudio[1]=tmp;
				fade2Music=false;
			}
		}

		if (fadeStop)
		{
			timeCur+=Time.fixedDeltaTime;
			if (timeCur>timeFade)
				ratio=0;
			else
				ratio=1-(timeCur/timeFade);
			listAudio[0].volume=ratio;
			if (ratio==0)
			{
				listAudio[0].Stop();
				fadeStop=false;
			}
		}

		if (fadePause)
		{
			timeCur+=Time.fixedDeltaTime;
			if (timeCur>timeFade)
				ratio=0;
			else
				ratio=1-(timeCur/timeFade);
			listAudio[0].volume=ratio;
			if (ratio==0)
			{
				listAudio[0].Pause();
				fadePause=false;
			}
		}

		if (fadePlay)
		{
			timeCur+=Time.fixedDeltaTime;
			if (timeCur>timeFade)
				ratio=1;
			else
				ratio=(timeCur/timeFade);
			listAudio[0].volume=ratio;
			if (ratio==1)
				fadePlay=false;
		}

		// Example, playSound with nb 3: each time the effect is idle the count drops; 3 to 2 and 2
		// to 1 each replay the clip, and 1 to 0 stops, giving three plays.
		if (!effect.isPlaying && nbTimesSound>0)
		{
			nbTimesSound--;
			if (nbTimesSound>0)
				effect.Play();
		}
	}

}
