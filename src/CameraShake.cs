/*
 * Shake sets a yaw speed of 30 degrees per second. FixedUpdate shrinks both angle and speed by 2%
 * each physics step, and Update snaps the rotation to zero once both are small.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {

	private float m_shakeVelocity = 0.0f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Mathf.Abs(transform.eulerAngles.y) < 0.2f && m_shakeVelocity < 0.1f)
		{
			transform.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
			return;
		}
	
	
		transform.eulerAngles += new Vector3(0.0f, m_shakeVelocity, 0.0f) * Time.deltaTime;
		
	}
	
	void FixedUpdate()
	{
		transform.eulerAngles *= 0.98f;
		m_shakeVelocity *= 0.98f;
	}
	
	public void Shake()
	{
		m_shakeVelocity = 30.0f;
	}
}
