/*
 * Counts two timers down by scaled time. When one goes below zero it spawns a banana at a fixed
 * point, or a boss at a random height just past the right edge.
 */
using UnityEngine;

public class BananaSpawner : MonoBehaviour {
	public GameObject m_banana;
	public GameObject m_boss;
	private TimeScaling m_timeScaling;
	public float m_cooldown = 5.0f;
	public float m_maxCooldown = 10.0f;
	public float m_bossCooldown = 25.0f;
	public float m_bossMaxCooldown = 25.0f;

	void Start () {
		m_timeScaling = GameObject.Find("DynamicSettings").GetComponent<TimeScaling>();
	}
	
	void Update () {
		m_cooldown -= Time.deltaTime * m_timeScaling.GetTimeScale();
		m_bossCooldown -= Time.deltaTime * m_timeScaling.GetTimeScale();
		
		if(m_cooldown < 0.0f)
		{
			Instantiate(m_banana, new Vector3(9.0f, -5.0f, 0.0f), Quaternion.identity);
			
			// Adding instead of resetting carries the overshoot forward, so spawns keep an even
			// m_maxCooldown rhythm.
			m_cooldown += m_maxCooldown;
		}
		
		if(m_bossCooldown < 0.0f)
		{ 
			Instantiate(m_boss, new Vector3(11.0f, Random.Range(-2.0f, 2.0f), 0.0f), Quaternion.identity);		
			m_bossCooldown += m_bossMaxCooldown;
		}
	}
}
