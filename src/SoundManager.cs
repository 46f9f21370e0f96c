/*
 * Plays a named clip from Resources/Sounds on a temporary object. The object survives scene loads
 * and is destroyed once the clip's length has passed.
 */
using System;
using UnityEngine;

public class SoundManager
{
	public static bool AudioEnabled = true;
	public static void PlaySound(string name)
	{
		if (AudioEnabled)
		{
			GameObject obj = new GameObject("Sound");
			AudioSource audio = obj.AddComponent<AudioSource>();
			audio.clip = Resources.Load<AudioClip>("Sounds/" + name);
			audio.Play();
			UnityEngine.Object.DontDestroyOnLoad(obj);
			UnityEngine.Object.Destroy(obj, audio.clip.length);
		}
	}
}
