/*
 * A MonoBehaviour whose constructor only calls the base constructor.
 */
using UnityEngine;

public class LCMenu : MonoBehaviour {
	
	
	public LCMenu():base() {
	
	}
}
