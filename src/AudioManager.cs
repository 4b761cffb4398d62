using UnityEngine;

/// <summary>
/// Plays each sound on a source of its own under this object; one looping source holds the music.
/// </summary>
public class AudioManager : MonoBehaviour
{
	public static AudioManager INSTANCE;
	AudioSource bgSource;

	void Awake()
	{
		INSTANCE = this;
	}

	public AudioSource Play(string name)
	{
		return Play(name, transform.position, 1f, 1f, false, false);
	}

	public AudioSource Play(string name, Vector3 pos, bool loop)
	{
		return Play(name, pos, 1f, 1f, loop, false);
	}

	/// <summary>
	/// A sound that does not loop removes its source once the clip has played.
	/// </summary>
	public AudioSource Play(string name, Vector3 pos, float volume, float pitch, bool loop, bool flag)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = transform;
		go.transform.position = pos;
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = Resources.Load<AudioClip>("Sounds/" + name) ?? new AudioClip { name = name };
		source.volume = volume;
		source.pitch = pitch;
		source.loop = loop;
		source.Play();
		if (!loop)
		{
			Destroy(go, source.clip.length);
		}
		return source;
	}

	public void PlayBG(string name)
	{
		if (bgSource != null)
		{
			bgSource.Stop();
			Destroy(bgSource.gameObject);
		}
		bgSource = Play(name, transform.position, true);
	}
}
