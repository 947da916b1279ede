/*
 * At start, points the object along the camera's up axis, with its top toward the camera.
 */
using UnityEngine;

public class danda : MonoBehaviour {
	
	void Start () {
		transform.rotation= Quaternion.LookRotation(Camera.main.transform.up,-Camera.main.transform.forward);
	}
	
	void Update () {
	
	}
}
