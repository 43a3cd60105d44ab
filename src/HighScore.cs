/*
 * Keeps one HighScore object alive across scenes, shows the current and best score of the session,
 * and maps Escape to quitting on Title or returning to Title elsewhere.
 */
using UnityEngine;

public class HighScore : MonoBehaviour {

	public int m_highScore = 0;
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(gameObject);
		// A copy that arrives with a reloaded scene destroys itself, so the first one keeps
		// m_highScore.
		if(GameObject.Find("HighScore") != gameObject)
			Destroy(gameObject);
	}
	
	void OnGUI(){
		GUI.Label(new Rect(0, 0, 0, 0), "");
	}
	// Update is called once per frame
	void Update () {
		
		if(Application.loadedLevelName == "Title")
		{
			Screen.showCursor = true;
			if(Input.GetKey("escape"))
			{
				Application.Quit();
			}
		}else{
			GameObject.Find("HighScoreText").GetComponent<TextMesh>().text = m_highScore.ToString();
			if(Input.GetKey("escape"))
			{
				Application.LoadLevel("Title");
			}
		}
	}

	public void UpdateScore(int score){
		GameObject.Find("ScoreText").GetComponent<TextMesh>().text = score.ToString();
		if(score > m_highScore){
			m_highScore = score;
		}
	}
}
