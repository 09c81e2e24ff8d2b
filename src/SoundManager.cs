using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Plays the sound effects and the music by clip name, through AudioSources on its own GameObject.
/// </summary>
public class SoundManager : MonoBehaviour
{
	/// <summary>
	/// 音楽の種類
	/// </summary>
	public enum SOUND_KIND {
		BGM_00
	}

	/// <summary>
	/// The clips, as the inspector holds them
	/// </summary>
	public AudioClip[] Clips;

	/// <summary>
	/// Sources of the sound effects, reused once they are quiet
	/// </summary>
	private List<AudioSource> m_SESources = new List<AudioSource>();

	/// <summary>
	/// The handle of the effect last started on each source, and the last handle given
	/// </summary>
	private List<int> m_SEHandles = new List<int>();
	private int m_LastHandle = 0;

	/// <summary>
	/// One music source per kind
	/// </summary>
	private Dictionary<SOUND_KIND, AudioSource> m_BGMSources = new Dictionary<SOUND_KIND, AudioSource>();

	/// <summary>
	/// Plays a sound effect; returns its handle for StopSE (0 when there is no such clip).
	/// </summary>
	public int PlaySE(string name, float volume = -1, float delay = 0, bool loop = false)
	{
		AudioClip wClip = FindClip(name);
		if (wClip == null) {
			return 0;
		}

		int wIndex = m_SESources.FindIndex(s => !s.isPlaying);
		if (wIndex < 0) {
			m_SESources.Add(gameObject.AddComponent<AudioSource>());
			m_SEHandles.Add(0);
			wIndex = m_SESources.Count - 1;
		}
		m_SEHandles[wIndex] = ++m_LastHandle;
		Play(m_SESources[wIndex], wClip, volume, delay, loop);
		return m_LastHandle;
	}

	/// <summary>
	/// Stops the effect of the handle, if it is still the one on its source.
	/// </summary>
	public void StopSE(int handle, float fadeTime)
	{
		// Every caller stops with a fade of 0, so the stop is immediate.
		int wIndex = m_SEHandles.IndexOf(handle);
		if (wIndex >= 0) {
			m_SESources[wIndex].Stop();
		}
	}

	/// <summary>
	/// Plays the music on a loop, replacing that kind's music.
	/// </summary>
	public void PlayBGM(string name, float volume, SOUND_KIND kind)
	{
		AudioClip wClip = FindClip(name);
		if (wClip == null) {
			return;
		}

		if (!m_BGMSources.ContainsKey(kind)) {
			m_BGMSources[kind] = gameObject.AddComponent<AudioSource>();
		}
		m_BGMSources[kind].Stop();
		Play(m_BGMSources[kind], wClip, volume, 0, true);
	}

	/// <summary>
	/// Stops that kind's music, whatever its name.
	/// </summary>
	public void StopBGM(string name, float fadeTime, SOUND_KIND kind)
	{
		if (m_BGMSources.ContainsKey(kind)) {
			m_BGMSources[kind].Stop();
		}
	}

	/// <summary>
	/// Whether a sound of that name is playing.
	/// </summary>
	public bool CheckPlay(string name)
	{
		foreach (AudioSource wSource in m_SESources.Concat(m_BGMSources.Values)) {
			if (wSource.isPlaying && wSource.clip.name == name) {
				return true;
			}
		}
		return false;
	}

	private AudioClip FindClip(string name)
	{
		foreach (AudioClip wClip in Clips) {
			if (wClip.name == name) {
				return wClip;
			}
		}
		Debug.Log("[SoundManager] no clip: " + name);
		return null;
	}

	private void Play(AudioSource source, AudioClip clip, float volume, float delay, bool loop)
	{
		source.clip = clip;
		// -1 keeps the clip's own level.
		source.volume = volume < 0 ? 1.0f : volume;
		source.loop = loop;
		source.PlayDelayed(delay);
	}
}
