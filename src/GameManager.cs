using UnityEngine;
using System.Collections;
using System.Text;
using System.Security.Cryptography;

public class GameManager : MonoBehaviour {

	public int scorePlacing;
	
    private string secretKey = "SECRET_KEY_PLACEHOLDER"; 
    
    public string sendScoreUrl = "http://scores.example/gaslight_wiener/sendscore.php?"; 
    public string getScoreUrl = "http://scores.example/gaslight_wiener/getscore.php";
    
    public string scoreSendStatus = "not sent";

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void StartGame()
	{
		
	}
	
	public void GameOver(string name, int score)
	{
	    // Returns at once; the result appears later in scoreSendStatus.
	    StartCoroutine(SendScore(name, score));
	}
	
	public void StartScoreUpdate()
	{
		StartCoroutine(GetScores());
	}
	
	// remember to use StartCoroutine when calling this function!
	public IEnumerator GetScores() {
	    WWW hs_get = new WWW(getScoreUrl);
	    yield return hs_get;
	       
	    if(hs_get.error != null) {
	        Debug.Log("HS Error: "+hs_get.error);
	    }
	    else {
			// Needs an object named real_high_scores with OnlineHighScores; it receives the raw
			// response text.
			GameObject.Find("real_high_scores").GetComponent<OnlineHighScores>().SetScores(hs_get.text);
	    }
	}
	
	
	private IEnumerator SendScore(string name, int score) {
    scoreSendStatus = "Sending...";
    // The server can only match the hash if it joins name, score and key in this same order.
    string hash = Md5Sum(name + score + secretKey);
    
    // Only the name needs escaping; score is digits and the hash is hex.
    string post_url = sendScoreUrl + "name=" + WWW.EscapeURL(name) + "&score=" + score + "&hash=" + hash; 
    
    // Post the URL to the site and create a download object to get the result.
    WWW hs_post = new WWW(post_url);
    // Resumes when the request finishes; status ends as the error text or "Sent!".
    yield return hs_post; // Wait until the download is done
    if(hs_post.error != null) {
    	scoreSendStatus = hs_post.error;
    }
    else {
        print( hs_post.text );
        scoreSendStatus = "Sent!";
    }
}

	public string Md5Sum(string strToEncrypt) {
	    UTF8Encoding ue = new UTF8Encoding();
	    byte[] bytes = ue.GetBytes(strToEncrypt);
	 
	    // hash bytes
	    MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
	    byte[] hashBytes = md5.ComputeHash(bytes);
	 
	    // Convert the hash bytes to a string (base 16)
	    string hashString = "";
	 
	    for (int i = 0; i < hashBytes.Length; i++) {
	        // Each byte becomes two lowercase hex digits; the pad keeps the leading zero, so 10
	        // gives "0a".
	        hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
	    }
	 
	    // 16 bytes already give 32 characters, so this pad changes nothing.
	    return hashString.PadLeft(32, '0');
}
}
