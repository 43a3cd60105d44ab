/*
 * Keeps any attached audio's pitch in step with the music time scale and mutes hotdog explosions.
 * The object is destroyed once its unscaled lifetime passes timeUntilDeath, unless it is flagged
 * to return to a pool.
 */
using UnityEngine;

public class DieAfterTime : MonoBehaviour {
	public float timeUntilDeath = 2.0f;
	private float m_timeAlive;
	private TimeScaling m_timeScaling;
	public Enemy.EnemyType m_enemyType = Enemy.EnemyType.EnemyPizza;
	public bool m_returnToPoolInsteadOfDeath = false;
	
	// Use this for initialization
	void Start () {
		if(particleSystem)
			particleSystem.renderer.sortingLayerName = "Particles";
		
		m_timeScaling = GameObject.Find("DynamicSettings").GetComponent<TimeScaling>();
		
		if(m_enemyType == Enemy.EnemyType.EnemyHotdog && audio)
			audio.volume = 0.0f;
		
		if(audio)
			audio.pitch = m_timeScaling.GetMusicTimeScale();
	}

	
	// Update is called once per frame
	void Update () {
		if(audio)
			audio.pitch = m_timeScaling.GetMusicTimeScale();
	
		m_timeAlive += Time.deltaTime;
		
		// When the pool flag is set, the timer still runs, but this script never removes the
		// object.
		if(!m_returnToPoolInsteadOfDeath && m_timeAlive > timeUntilDeath)
		{
			Destroy(gameObject);
		}
	}
}
