using UnityEngine;

/// <summary>
/// Crossfades between clips on one AudioSource: fade the current clip out, swap, then fade the new
/// clip in to its target volume.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class FadingAudioSource : MonoBehaviour
{
	/// <summary>
	/// Fade-out stops at this level rather than zero, so the swap happens without waiting for a
	/// full fade.
	/// </summary>
	public float FadeOutThreshold = 0.05f;
	public float FadeSpeed = 0.05f;

	public AudioClip Clip
	{
		get
		{
			return audioSource.clip;
		}
	}
	public bool IsPlaying
	{
		get
		{
			return audioSource.isPlaying;
		}
	}
	public bool Loop
	{
		get
		{
			return audioSource.loop;
		}
	}
	public float Volume
	{
		get
		{
			return audioSource.volume;
		}
	}
	
	AudioSource audioSource;
	AudioClip nextClip;

	float nextClipVolume;
	bool nextClipLoop;
	
	FadeState fadeState;
	
	public enum FadeState
	{
		None,
		FadingOut,
		FadingIn
	};

	/// <summary>
	/// A null clip or the clip already assigned is ignored, so repeat calls do not restart the
	/// fade.
	/// </summary>
	public void Fade(AudioClip clip, float volume, bool loop)
	{
		if (clip == null)
			return;
		
		// Prevent some rare bug occurences if we try and play the same clip twice
		if (clip == audioSource.clip)
			return;
		
		nextClip = clip;
		nextClipVolume = volume;
		nextClipLoop = loop;

		// A fade-out only makes sense while audio is playing; otherwise the clip is swapped at
		// once and faded in from the current volume.
		if(audioSource.enabled)
		{
			if(IsPlaying)
			{
				// If we're playing, begin a fade out
				fadeState = FadeState.FadingOut;
			}
			else
			{
				// If we're not playing begin fading in the next track
				FadeToNextClip();
			}
		}
		else
		{
			FadeToNextClip();
		}
	}
	
	public void Play()
	{
		fadeState = FadeState.FadingIn;
		audioSource.Play();
	}
	
	public void Stop()
	{
		audioSource.Stop();
		fadeState = FadeState.None;
	}
	
	void Awake()
	{
		audioSource = GetComponent<AudioSource>();
		// Starting silent lets the first Play fade in from zero.
		audioSource.volume = 0.0f;
	}

	void FadeToNextClip()
	{
		audioSource.clip = nextClip;
		audioSource.loop = nextClipLoop;
		fadeState = FadeState.FadingIn;
		
		// Only begin playing if enabled
		if (audioSource.enabled)
			audioSource.Play();
	}

	void OnDisable()
	{
		// If disabled, stop audio playback
		audioSource.enabled = false;
		// Stop clears the fade state so a re-enable starts cleanly through OnEnable.
		Stop();
	}

	void OnEnable()
	{
		// When starting up, begin playing
		audioSource.enabled = true;
		Play();
	}

	void Update()
	{
		if (!audioSource.enabled)
			return;

		if(fadeState == FadeState.FadingOut)
		{
			if(audioSource.volume > FadeOutThreshold)
			{
				// Linear fade: with FadeSpeed 0.05, going from 1.0 down to 0.05 takes about 19
				// seconds.
				audioSource.volume -= (FadeSpeed * Time.deltaTime);
			}
			else
			{
				FadeToNextClip();
			}
		}
		else if(fadeState == FadeState.FadingIn)
		{
			// Volume is settled on the target once the fade ends.
			if(audioSource.volume < nextClipVolume)
			{
				audioSource.volume += (FadeSpeed * Time.deltaTime);
			}
			else
			{
				audioSource.volume = nextClipVolume;
				fadeState = FadeState.None;
			}
		}
	}
}
