/*
 * Runs an expanding shock ring for its first 2 unscaled seconds. The ring kills Enemy-tagged
 * objects inside a moving band and destroys EnemyAmmo inside its full radius, while the first
 * child's sprite drifts up and fades.
 */
using UnityEngine;

public class BananaEatExplosion : MonoBehaviour {
	
	private float m_timeAlive;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		m_timeAlive += Time.deltaTime;
		
		transform.GetChild(0).transform.localPosition = new Vector3(0.0f, m_timeAlive * 1.0f, 0.0f);
		
		// Alpha falls 0.5 per second and reaches 0 at 2 seconds, the same moment the sweep below
		// stops.
		GetComponentInChildren<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, Mathf.Max(0.0f, 1.0f - m_timeAlive * 0.5f));
		
		if(m_timeAlive < 2.0f)
		{
			GameObject[] go_enemies = GameObject.FindGameObjectsWithTag("Enemy");
			
			for(int i=0; i<go_enemies.Length; i++)
			{
				float dist_to_enemy = (transform.position - go_enemies[i].transform.position).magnitude;
				
				// The band is 4 units wide and its outer edge is at 8 × elapsed time: at 1 second
				// it covers distances 4 to 8, so each enemy is hit as the edge passes it.
				if(dist_to_enemy < m_timeAlive * 8.0f && dist_to_enemy > m_timeAlive * 8.0f - 4.0f)
				{	
					// Enemies at x of 10 or more are spared.
					if(go_enemies[i].transform.position.x < 10.0f && go_enemies[i].GetComponent<Enemy>())
					{
						go_enemies[i].GetComponent<Enemy>().Die();
					}
				}
			}
			
			go_enemies = GameObject.FindGameObjectsWithTag("EnemyAmmo");
			
			for(int i=0; i<go_enemies.Length; i++)
			{
				float dist_to_enemy = (transform.position - go_enemies[i].transform.position).magnitude;
				
				if(dist_to_enemy < m_timeAlive * 8.0f)
				{
					Destroy(go_enemies[i]);
				}
			}
		}
	}
}
