/*
 * Stops a cloned golf ball that enters this trigger, zeroing its velocities and spawning cheent at
 * its position, matched by exact object name.
 */
using UnityEngine;

public class pani : MonoBehaviour {
	public GameObject cheent;
	
	void OnTriggerEnter (Collider other) {
		Debug.Log (other.gameObject.name);
		if (other.gameObject.name == "golf ball-03(Clone)"){
			Instantiate(cheent,other.gameObject.transform.position,Quaternion.identity);
			other.gameObject.rigidbody.velocity=Vector3.zero;
			other.gameObject.rigidbody.angularVelocity=Vector3.zero;
		}
	}
}
