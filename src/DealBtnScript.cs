/*
 * Drives a dealer button that deals when held over a seat. While it overlaps an active object
 * tagged Seat, Update fills the progress bar over MinTimeForDeal seconds, then calls Deal on the
 * scene's ServerGame once. Leaving the seat or OnFinishDeal clears the timer and allows another
 * deal. Every frame the button is kept 65 pixels inside the screen edges, and the bar is moved
 * onto it.
 */
using MyServer;

using UnityEngine;



public class DealBtnScript : MonoBehaviour
{
	public GameObject DealerProgressBar;
	float mCurrentTimeInCollision = 0.0f;
	bool mHasCollide = false;
	public float MinTimeForDeal = 2.0f;
	bool mCanDeal = true;
	UIFilledSprite mProgressBar;
	/// <summary>
	/// Screen-space limits set once in Awake, 65 pixels in from each edge of the UI camera.
	/// </summary>
	int xmax, xmin, ymax, ymin;

	void Awake(){

		xmax = (int)UICamera.currentCamera.pixelWidth - 65;
		xmin = 65;
		ymax = (int)UICamera.currentCamera.pixelHeight - 65;
		ymin = 65;

	}

	// Use this for initialization
	void Start()
	{
		if (DealerProgressBar == null) DealerProgressBar = GameObject.FindGameObjectWithTag("DealerProgressBar");
		if (DealerProgressBar){
			// The bar is found by tag, not taken from the field. An unassigned field was filled from
			// the same tag above, so the bar follows the button either way.
			mProgressBar = GameObject.FindGameObjectWithTag("DealerProgressBar").GetComponent<UIFilledSprite>();
		}

	}
	
	

	// Update is called once per frame
	void Update()
	{
		
		if (mHasCollide && mCanDeal){
			mCurrentTimeInCollision += Time.deltaTime;
			// Fill is elapsed time over required time, so with MinTimeForDeal at 2, one second on
			// a seat gives 0.5.
			mProgressBar.fillAmount = mCurrentTimeInCollision / MinTimeForDeal;
			if (mCurrentTimeInCollision >= MinTimeForDeal && mCanDeal){

				ServerGame game = (ServerGame)FindObjectOfType(typeof(ServerGame));
				game.Deal();
				// Stops repeated Deal calls while the button stays on the seat, until Reset or
				// OnReleaseDealerBtn sets it true again.
				mCanDeal = false;
				mProgressBar.fillAmount = 0.0f;
			}
		}


		// Each bound is checked on its own, and the clamped screen point is turned back into a
		// world position.
		Vector3 position = UICamera.currentCamera.WorldToScreenPoint(this.gameObject.transform.position);
		
		if (position.x > xmax){
			position.x = xmax;
			this.gameObject.transform.position = UICamera.currentCamera.ScreenToWorldPoint(position);
		}

		if (position.x < (xmin)){
			position.x = (xmin);
			this.gameObject.transform.position = UICamera.currentCamera.ScreenToWorldPoint(position);
		}

		if (position.y > ymax){
			position.y = ymax;
			this.gameObject.transform.position = UICamera.currentCamera.ScreenToWorldPoint(position);
		}
		
		if (position.y < ymin){
			position.y = ymin;
			this.gameObject.transform.position = UICamera.currentCamera.ScreenToWorldPoint(position);
		}

		UpdateComponentsPositions();
	}

	void OnTriggerEnter(Collider other){
		if ((other.gameObject.tag == "Seat") && (other.gameObject.active)){
			Debug.Log("OnTriggerEnter:" + other.gameObject.name); 
			mHasCollide = true;
		}
	}
	
	
	
	void OnTriggerExit(Collider collisionInfo){
		Debug.Log("OnTriggerExit:" + collisionInfo.gameObject.name);
		if (collisionInfo.gameObject.tag == "Seat"){
			Reset();
		}
	}

	void OnFinishDeal(){
		Reset();	
		Debug.Log("finishDeal"); 
	}

	void Reset(){
		mHasCollide = false;
		mCurrentTimeInCollision = 0.0f;
		mProgressBar.fillAmount = 0.0f;
		mCanDeal = true;
	}

	public void OnReleaseDealerBtn(GameObject _gameObject){

		// Unlike Reset, this leaves mHasCollide true, so a button released while still over a seat
		// starts timing again from zero.
		mCurrentTimeInCollision = 0.0f;
		mProgressBar.fillAmount = 0.0f;
		mCanDeal = true;
	}
	
	void UpdateComponentsPositions(){
		if (DealerProgressBar != null){
			DealerProgressBar.transform.position = this.gameObject.transform.position;
		}
	}
}
