/*
 * Swaps to a full-screen map. zoom turns on the map camera and close button, hides the main camera
 * and both canvases, and sets timeScale to 0. Cross reverses all of this.
 */
using UnityEngine;

public class MapController : MonoBehaviour {
	public GameObject mainCanvas;
	public GameObject minimapCanvas;
	public GameObject mapCamera;
	public GameObject MainCamera;
	public GameObject crossBtn;
	// Use this for initialization
	void Start () {

		// A levelno of 3 starts with the minimap hidden, but Cross turns it back on.
		if(PlayerPrefs.GetInt("levelno")==3){
			minimapCanvas.SetActive(false);
		}
	}
	
	public void zoom () {
		mapCamera.SetActive (true);
		minimapCanvas.SetActive (false);
		MainCamera.SetActive (false);
		crossBtn.SetActive (true);
		mainCanvas.SetActive (false);
		Time.timeScale = 0;
	}
	public void Cross () {
		mapCamera.SetActive (false);
		minimapCanvas.SetActive (true);
		MainCamera.SetActive (true);
		crossBtn.SetActive (false);
		mainCanvas.SetActive (true);
		Time.timeScale = 1;
	}
}
