/*
 * Asks the GameManager for scores once, on the first Update, and draws the text it hands back
 * through SetScores. The text is split on newlines into alternating name and score lines. Fifteen
 * pairs (thirty lines) are shown at a time as rank, name and score TextMesh copies under the
 * second, third and fourth children, and Scroll moves that window by thirty lines.
 */
using UnityEngine;

public class OnlineHighScores : MonoBehaviour {

	bool m_hasStartedScoreGet;
	
	/// <summary>
	/// Index of the first score line shown, with its name one line before; it starts at 1 and moves
	/// by 30, so it stays odd.
	/// </summary>
	int m_scoreStartIndex = 1;
	public GameObject m_RankText;
	public GameObject m_NameText;
	public GameObject m_ScoreText;

	string m_scoreString = "";

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(!m_hasStartedScoreGet){
			GameObject.Find("HighScore").GetComponent<GameManager>().StartScoreUpdate();
			m_hasStartedScoreGet = true;
		}
	}
	
	public void Scroll(bool down){
		if(m_scoreString.Length == 0)
			return;
		if(down){
			string[] score_list = m_scoreString.Split('\n');
			if(m_scoreStartIndex + 30 >= score_list.Length)
				return;
			m_scoreStartIndex += 30;
		}else{
			m_scoreStartIndex = Mathf.Max(1, m_scoreStartIndex - 30);
		}
		UpdateScores();
	}
	
	void UpdateScores(){
		for(int j = 1; j <= 3; ++j)
			for(int i = 0 ; i < transform.GetChild(j).childCount; ++i){
				// Destroy is deferred to the end of the frame, so childCount stays fixed while
				// this loop runs.
				Destroy(transform.GetChild(j).GetChild(i).gameObject);
			}
		
		string[] score_list = m_scoreString.Split('\n');
		for(int i = m_scoreStartIndex; i < score_list.Length && i < m_scoreStartIndex+30; i += 2){
			string name = score_list[i-1];
			string score = score_list[i];
			string rank = (i/2 + 1).ToString();
			Debug.Log("Rank '" + rank + "' name '" + name + "' score '" + score + "'");
			
			float yCoord = -0.2f - (i-m_scoreStartIndex + 1)*0.2f;
			
			GameObject rank_object = (GameObject)Instantiate(m_RankText, new Vector3(0, 0, 0), Quaternion.identity);
			rank_object.transform.parent = transform.GetChild(1).transform;
			rank_object.transform.localPosition = new Vector3(0, yCoord, 0);
			rank_object.GetComponent<TextMesh>().text = rank;
			
			GameObject name_object = (GameObject)Instantiate(m_NameText, new Vector3(0, 0, 0), Quaternion.identity);
			name_object.transform.parent = transform.GetChild(2).transform;
			name_object.transform.localPosition = new Vector3(0, yCoord, 0);
			name_object.GetComponent<TextMesh>().text = name;
			
			GameObject score_object = (GameObject)Instantiate(m_ScoreText, new Vector3(0, 0, 0), Quaternion.identity);
			score_object.transform.parent = transform.GetChild(3).transform;
			score_object.transform.localPosition = new Vector3(0, yCoord, 0);
			score_object.GetComponent<TextMesh>().text = score;
		}
	}

	public void SetScores(string score_string) {
		GameObject.Find("LoadingText").GetComponent<TextMesh>().text = "";
		
		m_scoreString = score_string;
		
		UpdateScores();
	}
}
