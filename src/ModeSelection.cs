/*
 * Handles mode selection. Career and Free set the free flag and light one glow; Free also stores
 * levelno 31. With free set, Play shows loading and loads scene 3 asynchronously while filling the
 * slider. Otherwise it waits for the out animation and loads the next build index. Because free
 * starts false, Play with no mode chosen takes the career path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ModeSelection : MonoBehaviour {

	public Slider progressSlider;
	bool free;
	public GameObject loading,freeGlow,careerGlow;
	public Image loadingbar;
	public SoundManager sound;
	public void loadLevelnew(int sceneIndex)
     {
         StartCoroutine (LoadAsync (sceneIndex));
     }
     IEnumerator LoadAsync(int sceneIndex)
     {
         AsyncOperation operation = SceneManager.LoadSceneAsync(sceneIndex);
         while (!operation.isDone)
         {
             // Async loading reports at most 0.9 until activation, so dividing by 0.9 maps 0.45 to
             // 0.5 and 0.9 to a full slider.
             float progress = Mathf.Clamp01(operation.progress / 0.9f);
             progressSlider.value = progress;
             yield return null;
         }
     }
	void Start () {
		freeGlow.SetActive(false);
		careerGlow.SetActive(false);
	}
	public void Career(){
		careerModeGlow();
		free=false;
			EventManager.ClickSoundEvent();
	}
	public void Free(){
		freeModeGlow();
		EventManager.ClickSoundEvent();
		PlayerPrefs.SetInt("levelno",31);
		free=true;

	}

	public void Back(){
		EventManager.ClickSoundEvent();
		// Loads the previous build index.
		Application.LoadLevel(Application.loadedLevel-1);
	}
	public void Play(){
		EventManager.ClickSoundEvent();
		if(free){
		loading.SetActive(true);
		loadLevelnew(3);
		GetComponent<Animator>().SetBool("out",true);
	}else{
		GetComponent<Animator>().SetBool("out",true);
		StartCoroutine(SceneChange(1));
	}
	}
	/// <summary>
	/// Each pass waits 0.02 s, adds 0.01 to the bar and starts a fresh copy of itself. Once
	/// fillAmount equals 1, it stops all coroutines and loads two build indices ahead.
	/// </summary>
	IEnumerator loadlevel(){

		yield return new WaitForSeconds(0.02f);
		if(loadingbar.fillAmount!=1)
		{
			
			loadingbar.fillAmount+=0.01f;
			StartCoroutine(loadlevel());
		}
		else
	 	{
		 	StopAllCoroutines();
			Application.LoadLevel(Application.loadedLevel+2);
	 	}
			
	}
	IEnumerator SceneChange(int num)
	{
		// This waits for the out animation's length.
		yield return new WaitForSeconds(GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
		// Only num 1 loads a scene; any other value just waits.
		if(num==1){
			Application.LoadLevel(Application.loadedLevel+num);
		}
		

	}
	public void OpenOtherLink(String url)
	{
		EventManager.ClickSoundEvent();
		Application.OpenURL(url);
	}
	void careerModeGlow(){
		freeGlow.SetActive(false);
		careerGlow.SetActive(true);
	}
	void freeModeGlow(){
		freeGlow.SetActive(true);
		careerGlow.SetActive(false);
	}
}
