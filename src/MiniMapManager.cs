/*
 * While enabled, each minimap target event turns on the vehicle's VMapPoint first child and sets
 * target.m_Target to that vehicle.
 */
using UnityEngine;

public class MiniMapManager : MonoBehaviour {

	public bl_MiniMap target;
	void OnEnable () {
		EventManager.MiniMapTargetEvent+= setTarget;
	}
	
	void OnDisable () {
		EventManager.MiniMapTargetEvent-= setTarget;
	}
		void setTarget (GameObject vehicle) {
			vehicle.transform.Find("VMapPoint").transform.GetChild(0).gameObject.SetActive(true);
			target.m_Target=vehicle;
	}
}
