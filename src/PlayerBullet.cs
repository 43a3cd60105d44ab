/*
 * Moves a player bullet along its z rotation under the shared time scale, removes it once it
 * leaves the playfield, and damages enemies it touches. Bullets with m_playLaunchEffect set spawn
 * a launch effect, leave a pooled trail every frame and fly twice as fast as the others.
 */
using UnityEngine;

public class PlayerBullet : MonoBehaviour {

	public GameObject m_hitExplosion;
	public GameObject m_destroyExplosion;
	public GameObject m_launchEffect;
	public GameObject m_trailEffect;
	public GameObject m_hotDogEffect;

	private TimeScaling m_timeScaling;
	private BulletTrailPool m_bulletTrailPool;

	public bool m_playLaunchEffect = true;

	// Use this for initialization
	void Start () {
		m_timeScaling = GameObject.Find("DynamicSettings").GetComponent<TimeScaling>();
		m_bulletTrailPool = GameObject.Find("DynamicSettings").GetComponent<BulletTrailPool>();
		if(m_playLaunchEffect)
			Instantiate(m_launchEffect, transform.position, Quaternion.identity);
	}
	
	// Update is called once per frame
	void Update () {
		if(m_playLaunchEffect)
			m_bulletTrailPool.SpawnTrail(transform.position);

		if(transform.position.x < -11.0f || transform.position.x > 11.0f  || transform.position.y > 6.0f || transform.position.y < -6.0f){
			Destroy(gameObject);
		}
	}
	
	void FixedUpdate(){
		// Degrees are converted to radians; the speed is 20 or 10 units per second times the time
		// scale, so at the 0.15 floor a fast bullet moves 3 units per second.
		float angle = ((transform.eulerAngles.z/180.0f) * Mathf.PI);
		rigidbody2D.velocity = ((m_playLaunchEffect ? 20 : 10) * 
		                       (new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)))) * m_timeScaling.GetTimeScale();
	}
	
	void OnTriggerEnter2D(Collider2D other){
		//on hit
		if(!other.transform.parent)
		{
			return;
		}
		Enemy my_enemy = other.transform.parent.GetComponent<Enemy>();
		if(my_enemy != null)
		{
			my_enemy.m_health--;
			if(my_enemy.m_health <= 0)
			{
				my_enemy.Die();
			}
			else
			{
				Instantiate(m_hitExplosion, transform.position, Quaternion.identity);
			}
			Destroy(gameObject);
		}
	}
}
