/*
 * Subscribes SetTarget to EventManager.MiniMapTargetEvent only while enabled.
 */
using UnityEngine;

public class MapManager : MonoBehaviour {

	void OnEnable () {
		EventManager.MiniMapTargetEvent+= SetTarget;
	}
	
	void OnDisable () {
		EventManager.MiniMapTargetEvent-= SetTarget;
	}
		
	void SetTarget (GameObject target) {

	}
}
