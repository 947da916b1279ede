/*
 * Holds the static score and mode that other scripts share; Ball adds its points to score.
 */
using UnityEngine;

public class Global : MonoBehaviour {
	
	public static int score;
	public static int mode; 
	
	void Main () {}
}
