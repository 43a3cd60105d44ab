/*
 * Drives the player: it snaps to the mouse inside the play area, fires on click, eats enemies it
 * touches, and tracks score, fatness and sickness. The score grows 100 per scaled second and goes
 * to HighScore each frame, and each move reports its distance to TimeScaling so moving speeds the
 * world up. Fatness reaching 1 kills the character; sickness reaching 1 reloads the scene.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour {

	public float m_fatness = 0.0f;
	public float m_sickness = 0.0f;
	public float m_score = 0.0f;

	public GameObject m_characterDies;
	public GameObject m_eatEffect;
	public GameObject m_eatBananaEffect;
	public GameObject m_ammo;
	private float m_cooldown = 0.0f;
	public float m_maxCooldown = 0.3f;

	private TimeScaling m_timeScaling;

	public AudioClip[] m_damageTakenSounds;

	private bool m_wantsToShoot;

	private float m_mouthOpenCooldown;
	private HighScore m_highScoreCounter;

	// Use this for initialization
	void Start () {
		m_timeScaling = GameObject.Find("DynamicSettings").GetComponent<TimeScaling>();
		m_highScoreCounter = GameObject.Find("HighScore").GetComponent<HighScore>();
		Screen.showCursor = false;
	}

	// Update is called once per frame
	void Update () {
		// AddFood sets fatness to exactly 1 on death, so this halts score, shooting and movement
		// for the rest of the scene.
		if(m_fatness >= 1.0f){
			return;
		}

		m_cooldown -= Time.deltaTime*m_timeScaling.GetTimeScale();
		m_bananaBoostTime -= Time.deltaTime*m_timeScaling.GetTimeScale();
		// Unlike the other timers this one runs on unscaled time, so the eating delay does not
		// stretch when time slows.
		m_mouthOpenCooldown -= Time.deltaTime;
		m_score += Time.deltaTime * m_timeScaling.GetTimeScale() * 100.0f;
		m_highScoreCounter.UpdateScore((int)m_score);

		transform.FindChild("mouth_open").GetComponent<SpriteRenderer>().enabled = (m_mouthOpenCooldown <= 0.0f);
		transform.FindChild("mouth_open").FindChild("tongue").GetComponent<SpriteRenderer>().enabled = (m_mouthOpenCooldown <= 0.0f);


		// A click is latched, so a press during cooldown still fires one shot once the cooldown
		// ends; holding the button fires every m_maxCooldown scaled seconds.
		if(Input.GetMouseButtonDown(0))
		{
			//very important not to bind this to just shooting one bullet! Affects enemy spawn rate
			m_wantsToShoot = true;
		}

		if(m_wantsToShoot || Input.GetMouseButton(0)){
			if(m_cooldown <= 0.0f) {
				m_ammo.GetComponent<PlayerBullet>().m_launchEffect.audio.volume = 0.6f;
				Instantiate(m_ammo, transform.FindChild("gun").position, Quaternion.identity);
				m_cooldown = m_maxCooldown;
				m_wantsToShoot = false;
			}
		}

		m_fatness -= 0.01f*Time.deltaTime * m_timeScaling.GetTimeScale(); //very slow delay in reducing fatness, iterative eating will speed it up
		if(m_fatness < 0.0f)
		{
			m_fatness = 0.0f;
		}

		if(m_sickness >= 1.0f)
		{
			Application.LoadLevel(Application.loadedLevel);
		}

		// A non-negative override replaces the value every frame; the default of -1 leaves it
		// alone.
		if(m_sickness_override >= 0.0f)
			m_sickness = m_sickness_override;
		
		if(m_fatness_override >=0.0f)
			m_fatness = m_fatness_override;

		for(int i = 0 ; i < transform.childCount; ++i)
		{
			// Every child needs ApplyCondition and SpriteRenderer components; children are tinted
			// red for the first 0.1 seconds after eating, while the 0.4 cooldown is above 0.3.
			transform.GetChild(i).GetComponent<ApplyCondition>().SetCondition(m_fatness, m_sickness);

			if(m_mouthOpenCooldown > 0.3f)
				transform.GetChild(i).GetComponent<SpriteRenderer>().renderer.material.color = new Color(1.0f, 0.6f, 0.6f, 1.0f);
			else
				transform.GetChild(i).GetComponent<SpriteRenderer>().renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}

		Vector3 target = Camera.main.camera.ScreenToWorldPoint(Input.mousePosition);
		target.z = 0.0f;
		target.x = Mathf.Clamp(target.x, -9.0f, 8.5f);
		target.y = Mathf.Clamp(target.y, -5.0f, 5.0f);
		
		Vector3 rot = transform.FindChild("leg1").transform.eulerAngles;
		Vector3 movement = target - transform.position;
		// The player jumps straight to the target, and time scale grows by twice the distance, so
		// a 0.2-unit move adds 0.4, capped at 1 by TimeScaling.
		if(movement.magnitude > 0.01f) {
			m_timeScaling.HandlePlayerAction(movement.magnitude*2.0f);
			transform.position = target;
			rot.z -= movement.x * 35.0f;
			// Snapping to 90 or 270 keeps the leg within a quarter turn of upright.
			if(rot.z < 180.0f && rot.z > 90.0f)
				rot.z = 90.0f;
			else if(rot.z > 180.0f && rot.z < 270.0f)
				rot.z = 270.0f;
		}

		
		//restore leg to normal

		if(rot.z < 180.0f)
			m_legRotSpeed -= rot.z * 0.01f * m_timeScaling.GetTimeScale();
		else
			m_legRotSpeed += (360.0f-rot.z) * 0.01f * m_timeScaling.GetTimeScale();
		// The spring above pulls toward upright by treating angles over 180 as tilt the other way,
		// and the speed loses 10% each frame below.
		rot.z += m_legRotSpeed;
		transform.FindChild("leg1").transform.eulerAngles = rot;
		transform.FindChild("leg2").transform.eulerAngles = rot;
		m_legRotSpeed *= 0.9f;
	}
	
	void FixedUpdate(){

	}

	private float m_legRotSpeed;
	private float m_bananaBoostTime;
	public float m_fatness_override = -1.0f;
	public float m_sickness_override = -1.0f;

	/// <summary>
	/// Refuses food while the mouth cooldown runs, so the caller keeps the enemy. The sound is
	/// picked by fatness, e.g. fatness 0.5 with four clips plays index 2, and each point of amount
	/// adds 0.2 fatness.
	/// </summary>
	public bool AddFood(int amount){
		if(m_mouthOpenCooldown > 0.0f)
			return false;

		int snd = (int)(m_fatness*m_damageTakenSounds.Length);
		audio.PlayOneShot(m_damageTakenSounds[snd]);
		
		m_mouthOpenCooldown = 0.4f;

		m_fatness += 0.2f*amount;
		Instantiate(m_eatEffect, 
		            transform.FindChild("mouth_open").position,
		            Quaternion.identity);
		if(m_fatness >= 1.0f) 
		{
			m_fatness = 1.0f;
			Instantiate(m_characterDies, transform.position, Quaternion.identity);
			for(int i = 0 ; i < transform.childCount; ++i)
				transform.GetChild(i).gameObject.SetActive(false);
		}
		return true;
	}


	/// <summary>
	/// Ignored once dead; it cuts fatness by 0.2, not below 0, and starts a 3-second timer counted
	/// down in scaled time.
	/// </summary>
	public void AddBanana() {
		if(m_fatness >= 1.0f)
			return;
		
		m_fatness = Mathf.Max(0.0f, m_fatness-0.2f);
		
		m_bananaBoostTime = 3.0f;
		Instantiate(m_eatBananaEffect, 
		            transform.FindChild("mouth_open").position,
		            Quaternion.identity);
		GameObject.Find("Main Camera").GetComponent<CameraShake>().Shake();
	}

	void OnTriggerEnter2D(Collider2D other){
		if(!other.transform.parent)
		{
			return;
		}
		Enemy my_enemy = other.transform.parent.GetComponent<Enemy>();
		//eat other
		if(my_enemy != null && AddFood(my_enemy.m_health))
		{
			Destroy(other.transform.parent.gameObject);
		}
	}
}
