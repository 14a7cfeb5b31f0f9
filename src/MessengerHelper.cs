/*
 * Keeps its object across scene loads and cleans up OVRMessenger when disabled.
 */
using UnityEngine;

public sealed class MessengerHelper : MonoBehaviour {
	
	void Awake() {
   		DontDestroyOnLoad(gameObject);
 	}
	
	public void OnDisable() {
		OVRMessenger.Cleanup();
	}
}
