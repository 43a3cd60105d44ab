/*
 * Swaps a menu button's sprite on mouse enter and exit. On click it acts by m_buttonType: it plays
 * audio on "HighScore" and loads the "Infinite" level, or it quits the application.
 */
using UnityEngine;

public class ButtonHover : MonoBehaviour {
	public Sprite m_normalState;
	public Sprite m_hoverState;
	public enum ButtonType { PlayButton, QuitButton };
	public ButtonType m_buttonType = ButtonType.PlayButton;
	
	void OnMouseEnter()
	{
		GetComponent<SpriteRenderer>().sprite = m_hoverState;
	}
	
	void OnMouseExit()
	{
		GetComponent<SpriteRenderer>().sprite = m_normalState;
	}
	
	void OnMouseDown()
	{
		switch(m_buttonType)
		{
		case ButtonType.PlayButton:
			// Requires an object named "HighScore" with an AudioSource, or the click fails before
			// the level loads.
			GameObject.Find("HighScore").audio.Play();
			Application.LoadLevel("Infinite");
			break;
		case ButtonType.QuitButton:
			Application.Quit();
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
