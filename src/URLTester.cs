using UnityEngine;

public class URLTester : MonoBehaviour {

	URLOpener m_opener;
	
	string m_url = "google.com";
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		// The opener is created once, so the URL opens on the first frame only.
		if (m_opener != null) {
			return;
		}
		
		m_opener = new URLOpener(m_url);
		
		m_opener.OpenURL();
		
	
	}
}
