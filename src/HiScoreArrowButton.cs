/*
 * Swaps the sprite between normal, hover and pressed states on mouse events, and on press scrolls
 * the real_high_scores list: the up button pages back and the down button pages forward.
 */
using UnityEngine;

public class HiScoreArrowButton : MonoBehaviour {
	public enum ScoreButtonType
	{
		UpButton, DownButton
	}

	public Sprite m_normalState;
	public Sprite m_hoverState;
	public Sprite m_downState;
	public ScoreButtonType m_buttonType;
	
	void OnMouseEnter()
	{
		GetComponent<SpriteRenderer>().sprite = m_hoverState;
	}
	
	void OnMouseExit()
	{
		GetComponent<SpriteRenderer>().sprite = m_normalState;
	}
	
	void OnMouseUp()
	{
		// It reverts to hover only if still pressed, so a release after the pointer left keeps the
		// normal sprite set by OnMouseExit.
		if(GetComponent<SpriteRenderer>().sprite == m_downState)
		{
			GetComponent<SpriteRenderer>().sprite = m_hoverState;
		}
	}
	
	void OnMouseDown()
	{
		GetComponent<SpriteRenderer>().sprite = m_downState;

		switch(m_buttonType)
		{
		case ScoreButtonType.UpButton:
			GameObject.Find("real_high_scores").GetComponent<OnlineHighScores>().Scroll(false);
			break;
		case ScoreButtonType.DownButton:
			GameObject.Find("real_high_scores").GetComponent<OnlineHighScores>().Scroll(true);
			break;
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
}
