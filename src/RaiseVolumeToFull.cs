using UnityEngine;

public class RaiseVolumeToFull : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Fades in by 0.05 per second, taking 20 seconds from silence to full.
		if(audio.volume < 1.0f){
			audio.volume = Mathf.Min(1.0f, audio.volume+Time.deltaTime*0.05f);
		}
	}
}
