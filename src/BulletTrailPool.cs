/*
 * Keeps a ring of 350 trail effects created in Start. SpawnTrail moves the next one to the given
 * point and plays its particles, wrapping to index 0 so the oldest effect is reused. SpawnTrail
 * needs Start to have run first.
 */
using UnityEngine;

public class BulletTrailPool : MonoBehaviour {
	public GameObject m_trailEffect;
	public GameObject[] m_trailObjects;
	
	private int m_trailIdx = 0;

	// Use this for initialization
	void Start () {
		m_trailObjects = new GameObject[350];
		
		for(int i=0; i<m_trailObjects.Length; i++)
		{
			m_trailObjects[i] = Instantiate(m_trailEffect, this.transform.position, Quaternion.identity) as GameObject;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SpawnTrail(Vector3 pos)
	{
		m_trailObjects[m_trailIdx].transform.position = pos;
		
		m_trailObjects[m_trailIdx].particleSystem.Play();
		
		m_trailIdx++;
		
		if(m_trailIdx >= m_trailObjects.Length)
		{
			m_trailIdx = 0;
		}
	}
}
