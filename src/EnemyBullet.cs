/*
 * Moves an enemy projectile by a rule chosen from m_ownerType. Pizza shots follow their spawn
 * rotation, hotdog shots head toward where the player was at spawn while spinning, and hamburger
 * shots keep the direction set by their spawner. Bullets leaving the play rectangle are destroyed;
 * on touching the player, a bullet adds one food and is destroyed only if AddFood returns true.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour {
	public Vector3 m_movementDirection;
	
	public Enemy.EnemyType m_ownerType = Enemy.EnemyType.EnemyPizza;
	private TimeScaling m_timeScaling;
	
	private GameObject m_player;
	
	// Use this for initialization
	void Start () {
		m_timeScaling = GameObject.Find("DynamicSettings").GetComponent<TimeScaling>();
		m_player = GameObject.Find("Character");
		
		// Converts the z rotation from degrees to radians, so 90 degrees gives the direction
		// (0,1).
		float angle = transform.eulerAngles.z/180.0f * Mathf.PI;
			
		if(m_ownerType == Enemy.EnemyType.EnemyHotdog)
		{
			// The aim is fixed once here, so the shot does not follow the player afterward.
			m_movementDirection = (m_player.transform.position - transform.position).normalized;
		}
		
		if(m_ownerType == Enemy.EnemyType.EnemyPizza)
		{
			m_movementDirection = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0.0f);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		switch(m_ownerType)
		{
		case Enemy.EnemyType.EnemyPizza:
			
			transform.position += m_movementDirection * Time.deltaTime * m_timeScaling.GetTimeScale() * 6.0f;
			break;
		case Enemy.EnemyType.EnemyHamburger:
			
			transform.position += m_movementDirection * 8.0f * Time.deltaTime * m_timeScaling.GetTimeScale();
			break;
		case Enemy.EnemyType.EnemyHotdog:
			
			transform.position += m_movementDirection * Time.deltaTime * m_timeScaling.GetTimeScale() * 6.0f;
			transform.eulerAngles += new Vector3(0.0f, 0.0f, 300.0f) * Time.deltaTime * m_timeScaling.GetTimeScale();
			break;
		}
		
		if(transform.position.x < -11.0f || transform.position.x > 11.0f || transform.position.y > 6.0f || transform.position.y < -6.0f)
		{
			Destroy(this.gameObject);
		}
		
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		
		PlayerMovement playerMovement = other.GetComponent<PlayerMovement>();
		
		if(playerMovement != null)
		{
			// If AddFood returns false, the bullet survives and keeps flying.
			if(playerMovement.AddFood(1))
			Destroy(this.gameObject);
		}
	}
}
