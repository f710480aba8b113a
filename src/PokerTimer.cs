using UnityEngine;

public class PokerTimer : MonoBehaviour
{
	//Label ocupa todo el tiempo nos tienen que cronometrar a tick.
	public UILabel timerL;

	float mAccTime = 0;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (timerL != null) {
			// Counts tenths of a second: after 2.5 s the label shows 25.
			float tick = Time.deltaTime*10;
			mAccTime += tick;

			timerL.text = (int)mAccTime + ""; 
		}
	}
}
