using UnityEngine;

public class PlayRandomSound : MonoBehaviour {
	public AudioClip[] m_damageTakenSounds;
	
	// Use this for initialization
	void Start () {
		// Range with ints excludes the upper bound, so any index is valid; the array must not be
		// empty.
		int snd = Random.Range(0, m_damageTakenSounds.Length);
		audio.PlayOneShot(m_damageTakenSounds[snd]);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
