/*
 * Runs the main menu. On Start it seeds the traction, sound and music PlayerPrefs keys, mirrors
 * them onto paired on/off objects through DefaultSet, and shows the splash once per run. The
 * toggle buttons flip a key and swap which object of its pair is active, so each key and its
 * visible pair stay in step. Play and the settings close button use Invoke with the animator's
 * current state length, so their out animation plays before scene 1 loads or the dialog hides.
 * Most buttons raise EventManager.ClickSoundEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuScipt : MonoBehaviour {

	public SoundManager sound;
	public GameObject splash;
	public GameObject SettingDialoge;
	public GameObject TAuto,TManual,soundOn,soundOff,musicOn,musicOff;
	/// <summary>
	/// Static, so it survives scene loads within a run: coming back to this menu after the splash
	/// has finished skips it.
	/// </summary>
	public static bool isSplashShown;
	public GameObject ExitDialoge;


	// Use this for initialization
	void Start () 
	{
		
		// Seeding happens before DefaultSet reads the keys. A traction of 1 shows the auto object
		// and 2 shows the manual one.
		if(!PlayerPrefs.HasKey("traction")){PlayerPrefs.SetInt("traction",1);}
		// For sound and music, 0 shows the On object and 1 the Off object, so new players start
		// with both shown as on.
		if(!PlayerPrefs.HasKey("sound")){PlayerPrefs.SetInt("sound",0);}
		if(!PlayerPrefs.HasKey("music")){PlayerPrefs.SetInt("music",0);}
		DefaultSet();
        if (!isSplashShown) {
        	
			StartCoroutine(splashdisable());
		}


	}
	public void ExitBtn(){
		ExitDialoge.SetActive(true);
	}

	IEnumerator splashdisable()
	{
		splash.SetActive(true);
		// The flag is set only after the 2.5 second wait, so leaving the scene earlier stops the
		// coroutine and the splash shows again next time.
		yield return new WaitForSeconds(2.5f);
		isSplashShown=true;
		splash.SetActive(false);
	}

	/// <summary>
	/// Puts the scale back to 1, undoing the 0.8 shrink that MoreApps and feedBack apply on press.
	/// </summary>
	public void buttonUnPress(GameObject obj){
		obj.transform.localScale=new Vector3(1f,1f,1f);
	}
	public void PlayClicked(GameObject obj){
		EventManager.ClickSoundEvent();
		GetComponent<Animator>().SetBool("out",true);
		// Scene 1 loads 0.1 s after the length of the layer-0 state that is current when Play is
		// pressed.
		Invoke("SceneChange",GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length+0.1f);
	}
    void SceneChange(){
		SceneManager.LoadScene(1);
	}

	public void MoreApps(GameObject obj){
		obj.transform.localScale=new Vector3(0.8f,0.8f,0.8f);
		EventManager.ClickSoundEvent();
	}
	public void feedBack(GameObject obj){
			obj.transform.localScale=new Vector3(0.8f,0.8f,0.8f);
		EventManager.ClickSoundEvent();
	}
	public void ProLink(){
		EventManager.ClickSoundEvent();
        Application.OpenURL("https://store.example/app/pro-version");
	}
	public void SettingBtn(){
		EventManager.ClickSoundEvent();
		SettingDialoge.SetActive(true);
		SettingDialoge.GetComponent<Animator>().SetBool("in",true);
		SettingDialoge.GetComponent<Animator>().SetBool("out",false);

	}
	public void SettingDialogeClose(){
		EventManager.ClickSoundEvent();
		SettingDialoge.GetComponent<Animator>().SetBool("in",false);
		SettingDialoge.GetComponent<Animator>().SetBool("out",true);
		// The dialog is hidden once its own out animation has played.
		Invoke("DisableSettingDialoge",SettingDialoge.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
	}
	void DisableSettingDialoge(){
		SettingDialoge.SetActive(false);
	}
	/// <summary>
	/// Only a traction of 2 shows manual; any other value, including 0 for a missing key, shows
	/// auto. For sound and music, only 1 shows Off.
	/// </summary>
	public void DefaultSet(){
		if(PlayerPrefs.GetInt("traction")==2){
			TAuto.SetActive(false);
			TManual.SetActive(true);
		}else{
			TAuto.SetActive(true);
			TManual.SetActive(false);
		}
		if(PlayerPrefs.GetInt("sound")==1){
			soundOn.SetActive(false);
			soundOff.SetActive(true);
		}else{
			soundOn.SetActive(true);
			soundOff.SetActive(false);
		}
		if(PlayerPrefs.GetInt("music")==1){
			musicOn.SetActive(false);
			musicOff.SetActive(true);
		}else{
			musicOn.SetActive(true);
			musicOff.SetActive(false);
		}
	}
	/// <summary>
	/// Alternates traction between 1 and 2; any stored value other than 1 is handled like 2 and
	/// becomes 1.
	/// </summary>
	public void TransmissionNext(){
		EventManager.ClickSoundEvent();
		if(PlayerPrefs.GetInt("traction")==1){
			TAuto.SetActive(false);
			TManual.SetActive(true);
			PlayerPrefs.SetInt("traction",2);
		}else{
			TAuto.SetActive(true);
			TManual.SetActive(false);
			PlayerPrefs.SetInt("traction",1);
		}
		Debug.Log("traction : "+PlayerPrefs.GetInt("traction"));
	}
	public void SoundBtn(){
		// A sound of 0 becomes 1, and any other value becomes 0. The click event is raised after
		// the new value is stored.
		if(PlayerPrefs.GetInt("sound")==0){
			soundOn.SetActive(false);
			soundOff.SetActive(true);
			PlayerPrefs.SetInt("sound",1);
		}else{
			soundOn.SetActive(true);
			soundOff.SetActive(false);
			PlayerPrefs.SetInt("sound",0);
		}
		EventManager.ClickSoundEvent();
	}
	public void MusicBtn(){
		EventManager.ClickSoundEvent();
		// Same flip as SoundBtn for music, but the click event is raised before the value changes.
		if(PlayerPrefs.GetInt("music")==0){
			musicOn.SetActive(false);
			musicOff.SetActive(true);
			PlayerPrefs.SetInt("music",1);
		}else{
			musicOn.SetActive(true);
			musicOff.SetActive(false);
			PlayerPrefs.SetInt("music",0);
		}
	}
	public void ExitYes(){
		EventManager.ClickSoundEvent();
		Application.Quit();
	}
	public void ExitNo(){
		EventManager.ClickSoundEvent();
		ExitDialoge.SetActive(false);
	}
	public void OpenOtherLink(String url)
	{
		EventManager.ClickSoundEvent();
		Application.OpenURL(url);
	}


}
