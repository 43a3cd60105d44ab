/*
 * Drives three enemy kinds chosen by m_enemyType. Update applies a per-kind velocity scaled by
 * TimeScaling and spins children by fixed index, so prefabs need those children. FixedUpdate
 * advances the scaled clock, cooldown and spiral angle, then fires by kind. Die credits m_score to
 * "Character", spawns the explosion (plus an extra effect for hotdogs) and removes the enemy.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {
	public int m_health = 3;
	public int m_score = 100;
	public GameObject m_ammo;
	/// <summary>
	/// Scaled seconds until the next volley; it is clamped at 0 and topped up by m_maxCooldown
	/// after each volley.
	/// </summary>
	private float m_cooldown = 0.0f;
	public float m_maxCooldown = 0.2f;
	
	public enum EnemyType { EnemyPizza, EnemyHamburger, EnemyHotdog };
	public EnemyType m_enemyType = EnemyType.EnemyPizza;
	
	private TimeScaling m_timeScaling;
	
	GameObject m_player;
	
	/// <summary>
	/// Grows 20 degrees per scaled second and rotates the pizza's eight-way spread from volley to
	/// volley.
	/// </summary>
	private float m_shootingAngle = 0.0f;
	
	/// <summary>
	/// Scaled lifetime, advanced in FixedUpdate; it drives the entry slowdown, the wobble and the
	/// pizza's first-shot delay.
	/// </summary>
	private float m_timeAlive = 0.0f;
	
	public GameObject m_destroyExplosion;
	public GameObject m_hotDogEffect;
	
	// Use this for initialization
	void Start () {
		m_timeScaling = GameObject.Find("DynamicSettings").GetComponent<TimeScaling>();
		m_player = GameObject.Find("Character");
	}
	
	public void Die()
	{
		GameObject.Find("Character").GetComponent<PlayerMovement>().m_score+=m_score;
		
		// Written on the referenced prefab before Instantiate, so the spawned explosion carries
		// this enemy's kind and DieAfterTime can mute hotdog sounds.
		m_destroyExplosion.GetComponent<DieAfterTime>().m_enemyType = m_enemyType;
		
		if(m_enemyType == EnemyType.EnemyHotdog)
		{
			Instantiate(m_hotDogEffect, transform.position, Quaternion.identity);		
		}
		
		Instantiate(m_destroyExplosion, transform.position, Quaternion.identity);
		Destroy(this.gameObject);
	}
	
	void Update () {
		Vector3 move = new Vector3();
		
		switch(m_enemyType)
		{
		case EnemyType.EnemyPizza:
			
			if(m_timeAlive < 1.0f)
			{
				// Pizza entry: leftward speed falls from 10 to 1 over the first second (5.5 at 0.5
				// s). After that, speed equals elapsed time, so the pizza slowly accelerates left.
				move = new Vector3(-(10.0f - m_timeAlive * 9.0f), 0.0f, 0.0f);
			}
			else
			{
				move = new Vector3(-m_timeAlive, 0.0f, 0.0f);
			}
			// Children 2 and 3 swing between 0 and 45 degrees about y, out of phase with each
			// other.
			transform.GetChild(2).transform.eulerAngles = new Vector3(0.0f, Mathf.Abs(Mathf.Cos(m_timeAlive * 3.0f)) * 45.0f, 0.0f);
			transform.GetChild(3).transform.eulerAngles = new Vector3(0.0f, Mathf.Abs(Mathf.Sin(m_timeAlive * 3.0f)) * 45.0f, 0.0f);
			break;
		
		case EnemyType.EnemyHamburger:
		{
			// Hamburger slides in with speed falling from 8 to 0 over its first second. It then
			// hovers, bobbing vertically with cos and swaying slightly sideways with sin.
			float speedMult = (m_timeAlive < 1.0f) ? -(8.0f - m_timeAlive * 8.0f) : 0.0f;
			
			move = new Vector3(Mathf.Sin(m_timeAlive * 3.0f) * 0.2f + speedMult, Mathf.Cos(m_timeAlive * 3.0f), 0.0f);
			
			// Handles two prefab layouts: a two-child layout spins only child 1; any other layout
			// spins children 0, 1 and 3 and so needs at least four.
			if(transform.childCount == 2)
			{
				transform.GetChild(1).transform.eulerAngles = new Vector3(0.0f, 0.0f, m_timeAlive * 300.0f);
			}
			else
			{
				transform.GetChild(0).transform.eulerAngles = new Vector3(0.0f, 0.0f, m_timeAlive * 300.0f);
				transform.GetChild(1).transform.eulerAngles = new Vector3(0.0f, 0.0f, m_timeAlive * 450.0f);
				transform.GetChild(3).transform.eulerAngles = new Vector3(0.0f, 0.0f, m_timeAlive * 300.0f);
			}
			
			break;
		}
		case EnemyType.EnemyHotdog:
		{
			move = new Vector3(-10.0f, 0.0f, 0.0f);
			Vector3 currPos = transform.position;
			// Tilts by a sine of the current x, so the hotdog rocks as it crosses the screen.
			transform.eulerAngles = new Vector3(0.0f, 0.0f, -Mathf.Sin(transform.position.x * 0.5f) * 45.0f);
			transform.position = currPos;
			break;
		}
		}
		
		transform.position += move * Time.deltaTime * m_timeScaling.GetTimeScale();
		
		// Enemies that leave past x = -15 are removed without scoring.
		if(transform.position.x < -15.0f)
		{
			Destroy(this.gameObject);
		}
	}
	
	void FixedUpdate() {
		m_cooldown -= Time.deltaTime * m_timeScaling.GetTimeScale();
		
		// The clamp stops a long wait from banking a large negative cooldown; without it, topping
		// up by m_maxCooldown would still leave it negative and fire every step.
		if(m_cooldown < 0.0f)
			m_cooldown = 0.0f;
		
		m_shootingAngle += Time.deltaTime * m_timeScaling.GetTimeScale() * 20.0f;
		
		m_timeAlive += Time.deltaTime * m_timeScaling.GetTimeScale();
		
		switch(m_enemyType)
		{
		case EnemyType.EnemyPizza:
		
			// Pizza waits out its entry second, then fires 8 shots 45 degrees apart, offset by
			// m_shootingAngle. At an angle of 10, shots head at 10, 55, 100 degrees and so on.
			if(m_timeAlive > 1.0f && m_cooldown <= 0.0f)
			{
				// The owner kind is set on the ammo prefab before spawning, so each bullet's Start
				// picks the matching movement rule.
				m_ammo.GetComponent<EnemyBullet>().m_ownerType = m_enemyType;
				int shootCount = 8;
				
				for(int i=0; i<shootCount; i++)
				{
					float the_angle = (float)i/(float)shootCount*360.0f + m_shootingAngle;
					
					Instantiate(m_ammo, transform.position, Quaternion.Euler(0.0f, 0.0f, the_angle));
				}
				
				m_cooldown += m_maxCooldown;
			}
			
			break;
			
		case EnemyType.EnemyHamburger:
		
			if(m_cooldown <= 0.0f)
			{
				// Hamburger fires only while the player is at or left of it. It sends four bullets
				// one unit ahead at y offsets -1.5, -0.5, 0.5 and 1.5, all moving parallel toward
				// the player.
				if(m_player.transform.position.x <= transform.position.x)
				{
					m_ammo.GetComponent<EnemyBullet>().m_ownerType = m_enemyType;
					
					for(int i=0; i<4; i++)
					{
						GameObject bullet = Instantiate(m_ammo, transform.position + new Vector3(-1.0f, i * 1.0f - 1.5f, 0.0f), Quaternion.identity) as GameObject;
						
						// EnemyBullet.Start leaves the direction untouched for hamburger owners,
						// so the value set here after Instantiate is the one kept.
						bullet.GetComponent<EnemyBullet>().m_movementDirection = (m_player.transform.position - transform.position).normalized;
					}
				
					m_cooldown += m_maxCooldown;
				}
			}
			
			break;
		
		case EnemyType.EnemyHotdog:
		
			if(m_cooldown <= 0.0f)
			{
				m_ammo.GetComponent<EnemyBullet>().m_ownerType = m_enemyType;
				// No direction is set here; the hotdog bullet aims itself at the player in its own
				// Start.
				Instantiate(m_ammo, transform.position, Quaternion.identity);
				
				m_cooldown += m_maxCooldown;
			}
			
			break;
		}
	}
}
