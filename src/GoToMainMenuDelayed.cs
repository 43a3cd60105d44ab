/*
 * Shows a name entry box with Submit and Cancel once m_delay seconds have passed, then sends the
 * entered name and the player's truncated score to the GameManager on the HighScore object. After
 * a submit, m_timeAlive is reset and reused as a wait timer, and the Title scene loads as soon as
 * the send status reads "Sent!" or two seconds pass.
 */
using UnityEngine;

public class GoToMainMenuDelayed : MonoBehaviour {

	float m_timeAlive;
	public float m_delay = 1.0f;
	public string m_name = "";
	public string m_score = "";
	public bool m_submitDone = false;

	// Use this for initialization
	void Start () {
		Screen.showCursor = true;
	}

	void OnGUI(){
		if(m_submitDone){
			string sendStatus = GameObject.Find("HighScore").GetComponent<GameManager>().scoreSendStatus;
			// Whichever comes first ends the wait, so a slow or failed send still returns to the
			// title after two seconds.
			if(sendStatus == "Sent!" || m_timeAlive > 2.0f){
				Debug.Log("Going to title screen with send status " + sendStatus + " and time waited " + m_timeAlive);
				Application.LoadLevel("Title");
			}
		}

		if(m_timeAlive < m_delay || m_submitDone)
			return;

		bool ok = false;
		bool cancel = false;

		Event e = Event.current;
		// OnGUI runs once per GUI event, so keys are read from the current event rather than
		// polled.
		if(e.keyCode == KeyCode.Return){
			ok = true;
		}
		if(e.keyCode == KeyCode.Escape){
			cancel = true;
		}

		GUI.SetNextControlName("MyTextField");
		m_name = GUI.TextField(new Rect((Screen.width/2)-80, (Screen.height/2), 160, 20), m_name, 15);
		if(GUI.Button(new Rect((Screen.width/2)-70, (Screen.height/2)+20, 60, 20), "Submit"))
			ok = true;
		if(GUI.Button(new Rect((Screen.width/2)+10, (Screen.height/2)+20, 60, 20), "Cancel"))
			cancel = true;

		if(ok){
			if(m_name != "Your name" && m_name.Length > 0){
				GameObject.Find("HighScore").GetComponent<GameManager>().GameOver(m_name, (int)GameObject.Find("Character").GetComponent<PlayerMovement>().m_score);
				m_submitDone = true;
				m_timeAlive = 0.0f;
			}else{
				Debug.Log ("faulty name!");
			}
		}
		if(cancel){
			Application.LoadLevel("Title");
		}

		GUI.FocusControl("MyTextField");
	}
	
	// Update is called once per frame
	void Update () {
		m_timeAlive += Time.deltaTime;
	}
}
