// Stand-in for the audio toolkit's AudioController and AudioObject (outside code that can't be had here): there is no sound device, so it logs and remembers what plays.
using UnityEngine;

public class AudioObject {
	public string name;
	public float pitch = 1;
}

public static class AudioController {
	static string music;
	static HashSet<string> playing = new HashSet<string>();

	public static AudioObject PlayMusic (string name) {
		music = name;
		Debug.Log("Music: " + name);
		return new AudioObject { name = name };
	}

	public static void StopMusic () {
		music = null;
	}

	public static AudioObject Play (string name, float volume = 1, float delay = 0, float startTime = 0) {
		playing.Add(name);
		Debug.Log("Sound: " + name);
		return new AudioObject { name = name };
	}

	public static AudioObject Play (string name, Vector3 position, Transform parent, float volume = 1, float delay = 0, float startTime = 0) {
		return Play(name, volume, delay, startTime);
	}

	public static void Stop (string name) {
		playing.Remove(name);
		if (music == name) {
			music = null;
		}
	}

	public static bool IsPlaying (string name) {
		return name == music || playing.Contains(name);
	}
}
