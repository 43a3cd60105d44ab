/*
 * Moves a monkey left along an arc under the shared time scale: its vertical speed starts at 7 and
 * drops by 5 per scaled second, so it rises for 1.4 scaled seconds, then falls until it passes y =
 * -6 and is destroyed. Its limbs swing while it rises, it lets go of its banana at the top, and
 * its sound pitch follows the music time scale.
 */
using UnityEngine;

public class Monkey : MonoBehaviour {

	private float yVelocity = 7.0f;
	private float throwVelocity = 200.0f;
	
	private TimeScaling m_timeScaling;
	public GameObject m_banana;

	// Use this for initialization
	void Start () {
		m_timeScaling = GameObject.Find("DynamicSettings").GetComponent<TimeScaling>();
		audio.pitch = m_timeScaling.GetMusicTimeScale();
	}
	
	// Update is called once per frame
	void Update () 
	{
		audio.pitch = m_timeScaling.GetMusicTimeScale();
		
		transform.position += new Vector3(-2.0f, yVelocity, 0.0f)*Time.deltaTime * m_timeScaling.GetTimeScale();
		yVelocity -= Time.deltaTime * m_timeScaling.GetTimeScale() * 5.0f;
		//spawn banana when arms are up, and go higher
		if(yVelocity <= 0.0f && transform.FindChild("hand").FindChild("banana"))
		{
			// The banana child is replaced by a free copy of m_banana and then destroyed, so the
			// check fails on later frames and only one banana is thrown.
			Transform banana_transform = transform.FindChild("hand").FindChild("banana");
			Instantiate(m_banana, banana_transform.transform.position, banana_transform.transform.rotation);
			Destroy(banana_transform.gameObject);
		}
		// The throw covers the last scaled second of the rise, while vertical speed goes from 5 to
		// 0; throwVelocity drops 500 per scaled second, from 200 to about -300, so the swing slows
		// and reverses.
		if(yVelocity >= 0.0f && yVelocity < 5.0f)
		{
			//throw banana
			transform.FindChild("hand").transform.eulerAngles += new Vector3(0.0f,0.0f,throwVelocity)*Time.deltaTime * m_timeScaling.GetTimeScale();
			transform.FindChild("foot1").transform.eulerAngles -= new Vector3(0.0f,0.0f,throwVelocity*0.5f)*Time.deltaTime * m_timeScaling.GetTimeScale();
			transform.FindChild("foot2").transform.eulerAngles -= new Vector3(0.0f,0.0f,throwVelocity*0.5f)*Time.deltaTime * m_timeScaling.GetTimeScale();
			transform.FindChild("tail").transform.eulerAngles -= new Vector3(0.0f,0.0f,throwVelocity*0.8f)*Time.deltaTime * m_timeScaling.GetTimeScale();
			throwVelocity -= 500.0f*Time.deltaTime * m_timeScaling.GetTimeScale();
		}else if(yVelocity <= 0.0f){
			//bring arm back
			transform.FindChild("hand").transform.eulerAngles += new Vector3(0.0f,0.0f,throwVelocity)*Time.deltaTime * m_timeScaling.GetTimeScale();
			transform.FindChild("foot1").transform.eulerAngles -= new Vector3(0.0f,0.0f,throwVelocity*0.5f)*Time.deltaTime * m_timeScaling.GetTimeScale();
			transform.FindChild("foot2").transform.eulerAngles -= new Vector3(0.0f,0.0f,throwVelocity*0.5f)*Time.deltaTime * m_timeScaling.GetTimeScale();
			transform.FindChild("tail").transform.eulerAngles -= new Vector3(0.0f,0.0f,throwVelocity*0.8f)*Time.deltaTime * m_timeScaling.GetTimeScale();
			throwVelocity += 500.0f*Time.deltaTime * m_timeScaling.GetTimeScale();
		}
		transform.eulerAngles += new Vector3(0.0f,0.0f,10.0f)*Time.deltaTime * m_timeScaling.GetTimeScale();
		
		if(transform.position.y < -6.0f)
			Destroy(gameObject);
	}
}
