/*
 * Moves a pickup left in an arc while spinning it, and keeps its audio pitch matched to the music
 * time scale from "DynamicSettings". It is destroyed when it leaves the play rectangle, or when it
 * touches an object with PlayerMovement, which then gets AddBanana.
 */
using UnityEngine;

public class Banana : MonoBehaviour {
	private TimeScaling m_timeScaling;
	private float yVelocity = 2.0f;
	
	void Start () {
		m_timeScaling = GameObject.Find("DynamicSettings").GetComponent<TimeScaling>();
		audio.pitch = m_timeScaling.GetMusicTimeScale();
	}
	
	void Update () {
		audio.pitch = m_timeScaling.GetMusicTimeScale();
		transform.position += new Vector3(-2.0f, yVelocity, 0.0f) * Time.deltaTime * m_timeScaling.GetTimeScale();
		// Vertical speed falls by 1 per scaled second, so from 2 the banana rises for two scaled
		// seconds and then drops.
		yVelocity -= Time.deltaTime * m_timeScaling.GetTimeScale();
		transform.eulerAngles -= new Vector3(0.0f, 0.0f, 200.0f) * Time.deltaTime * m_timeScaling.GetTimeScale();
				
		if(transform.position.x < -11.0f || transform.position.x > 11.0f || transform.position.y > 6.0f || transform.position.y < -6.0f)
		{
			Destroy(this.gameObject);
		}
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		Debug.Log("BANANA COLLISION!");
		PlayerMovement playerMovement = other.GetComponent<PlayerMovement>();
		
		if(playerMovement != null)
		{
			playerMovement.AddBanana();
			
			Destroy(this.gameObject);
		}
	}
}
