/*
 * Scrolls child sprites left, but each frame it first finds the leftmost child and snaps every
 * other child into line one width to its right. Children whose end passes -15 are destroyed. A
 * random prefab is appended while the strip ends short of 15, using TimeScaling from
 * "DynamicSettings" when present.
 */
using UnityEngine;

public class FogSpawn : MonoBehaviour {
	public GameObject[] m_buildings;
	private TimeScaling m_timeScaling;
	public float m_scrollSpeed = 2.0f;

	void Start () {
	
		if(GameObject.Find("DynamicSettings"))
		{
			m_timeScaling = GameObject.Find("DynamicSettings").GetComponent<TimeScaling>();
		}
	}
	
	void Update () {
		float speedMult = Time.deltaTime * m_scrollSpeed;
		
		if(m_timeScaling)
		{
			speedMult *= m_timeScaling.GetTimeScale();
		}
		
		float last_building_end_pos = -15.0f;
		
		// The start value of 99 exceeds any expected x; the index stays -1 if there are no
		// children, and then every child is snapped.
		float leftmost_pos = 99.0f;
		int leftmost_transform_idx = -1;
		
		for(int i=0; i<transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			
			if(child.transform.position.x < leftmost_pos)
			{
				leftmost_pos = child.transform.position.x;
				leftmost_transform_idx = i;
			}
		}
		
		for(int i=0; i<transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			
			child.transform.position += new Vector3(-speedMult, 0.0f, 0.0f);
			float image_x_length = 35.766f;
			if(child.GetComponent<SpriteRenderer>())
				image_x_length = child.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
			float building_end_pos = child.transform.position.x + image_x_length;
			
			if(i != leftmost_transform_idx)
			{
				// Places the child at the leftmost piece's pre-scroll x plus its own width, minus
				// this frame's step, and resets y to 0. With leftmost at -5, width 20 and a step
				// of 0.1, this gives 14.9.
				child.transform.position = new Vector3(leftmost_pos + image_x_length - speedMult, 0.0f, 0.0f);
			}
			
			// building_end_pos was computed before the snap, so the end and removal checks use the
			// scrolled, unsnapped position.
			if(building_end_pos > last_building_end_pos)
			{
				last_building_end_pos = building_end_pos;
			}
						
			if(building_end_pos <= -15.0f)
			{
				Destroy(child.gameObject);
			}
		}
		
		if(last_building_end_pos < 15.0f)
		{
			GameObject fog = Instantiate(m_buildings[Random.Range(0, m_buildings.Length)], new Vector3(last_building_end_pos, 0.0f, 0.0f), Quaternion.identity) as GameObject;
			
			fog.transform.parent = transform;
		}
	}
}
