/*
 * Rolls independent chances to spawn each enemy kind at x = 10, using TimeScaling on this same
 * object. Rolls come every m_checkMaxCooldown scaled seconds, and that interval shrinks from 0.2
 * to a floor of 0.1. Chances grow with game time, and an empty field forces a roll on the next
 * physics step.
 */
using UnityEngine;

public class EnemySpawning : MonoBehaviour {
	public GameObject[] m_enemies;
	private TimeScaling m_timeScaling;
	
	public float m_checkMaxCooldown = 0.2f;
	private float m_checkCooldown = 0.0f;
	
	public float m_additionalChance = 0.0f;
	
	// Use this for initialization
	void Start () {
		m_timeScaling = gameObject.GetComponent<TimeScaling>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void FixedUpdate()
	{
		m_checkCooldown -= Time.deltaTime * m_timeScaling.GetTimeScale();
		// Shrinks by 0.001 per scaled second, so from 0.2 it reaches the 0.1 floor after 100
		// scaled seconds.
		m_checkMaxCooldown -= 0.001f * Time.deltaTime * m_timeScaling.GetTimeScale();
		
		if(m_checkMaxCooldown < 0.1f)
			m_checkMaxCooldown = 0.1f;
		
		
		// With no Enemy-tagged objects left, the cooldown is cleared so a roll happens in this
		// step.
		if(GameObject.FindGameObjectsWithTag("Enemy").Length == 0)
		{
			m_checkCooldown = 0.0f;
		}
		
		if(m_checkCooldown <= 0.0f)
		{
			// Adds 0.001 per unit of game time: at 100 the bonus is 0.1, giving index 0 a 0.2
			// chance and index 2 a 0.3 chance. Index 1 starts at 0 and appears only as time
			// passes.
			m_additionalChance = m_timeScaling.GetGameTime() * 0.001f;
		
			if(Random.Range(0.0f, 1.0f) < 0.0f + m_additionalChance)
			{
				Instantiate(m_enemies[1], new Vector3(10.0f, Random.Range(-4.0f, 4.0f), 0.0f), Quaternion.identity);
			}
			if(Random.Range(0.0f, 1.0f) < 0.1f + m_additionalChance)
			{
				Instantiate(m_enemies[0], new Vector3(10.0f, Random.Range(-4.0f, 4.0f), 0.0f), Quaternion.identity);
			}
			if(Random.Range(0.0f, 1.0f) < 0.2f + m_additionalChance)
			{
				float y_pos = Random.Range(-4.0f, 4.0f);
				Instantiate(m_enemies[2], new Vector3(10.0f, y_pos, 0.0f), Quaternion.identity);
				
				if(Random.Range(0.0f, 1.0f) < 1.1)
				{
				Instantiate(m_enemies[2], new Vector3(12.0f, y_pos, 0.0f), Quaternion.identity);					
				Instantiate(m_enemies[2], new Vector3(14.0f, y_pos, 0.0f), Quaternion.identity);
				Instantiate(m_enemies[2], new Vector3(16.0f, y_pos, 0.0f), Quaternion.identity);
				Instantiate(m_enemies[2], new Vector3(18.0f, y_pos, 0.0f), Quaternion.identity);				
				}
			}
			
			// Adding carries any overshoot into the next interval instead of dropping it.
			m_checkCooldown += m_checkMaxCooldown;
		}
	}
}
