/*
 * Holds the shared game speed, which falls 3 per real second to a floor of m_slowTimeScaling;
 * player actions push it back up to at most 1, so standing still slows the world. Game time
 * accumulates at the scaled rate.
 */
using UnityEngine;

public class TimeScaling : MonoBehaviour {

	public float m_slowTimeScaling = 0.15f;
	public float m_timeScaling = 1.0f;
	public float m_timeSlowingCooldownMax;
	public float m_gameTime = 0.0f;

	private float m_timeSlowingCooldown;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		m_timeSlowingCooldown -= Time.deltaTime;
		m_gameTime += Time.deltaTime*GetTimeScale();
		m_timeScaling -= Time.deltaTime*3.0f;
		//slow down time over time
		if(m_timeScaling < m_slowTimeScaling)
		{
			m_timeScaling = m_slowTimeScaling;
		}
	}

	public float GetTimeScale()
	{
		return m_timeScaling;
	}

	public float GetMusicTimeScale(){
		// For example, a scale of 0.15 gives music at 0.45.
		return Mathf.Min(1.0f, GetTimeScale()+0.3f);
	}

	public void HandlePlayerAction(float amount)
	{
		m_timeScaling += amount;
		if(m_timeScaling > 1.0f)
		{
			m_timeScaling = 1.0f;
		}
	}

	public float GetGameTime(){
		return m_gameTime;
	}
}
