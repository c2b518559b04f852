using UnityEngine;

public class SoundManager : MonoBehaviour {

	public AudioSource click, music;

	void OnEnable () {
		EventManager.ClickSoundEvent+= PlayClick;
	}

	void OnDisable () {
		EventManager.ClickSoundEvent-= PlayClick;
	}

	void Update () {
		// Music 1 means off, as the menu stores it.
		music.mute = PlayerPrefs.GetInt("music")==1;
	}

	void PlayClick () {
		// Sound 1 means off.
		if(PlayerPrefs.GetInt("sound")==0){
			click.Play();
		}
	}
}
