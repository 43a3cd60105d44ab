using UnityEngine;

public class FatMeter : MonoBehaviour {
	private PlayerMovement m_player;

	// Use this for initialization
	void Start () {
		m_player = GameObject.Find("Character").GetComponent<PlayerMovement>();
		
		// On screens wider than 1.75, the meter's parent moves one unit left.
		if((float)Screen.width / (float)Screen.height > 1.75f)
		{
			transform.parent.transform.position += new Vector3(-1.0f, 0.0f, 0.0f);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// The x scale is m_fatness as is: 0.5 draws half the base width.
		GetComponent<SpriteRenderer>().transform.localScale = new Vector3(m_player.m_fatness, 1.0f, 1.0f);
	}
}
