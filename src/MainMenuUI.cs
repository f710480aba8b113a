/*
 * Drives the main menu, where blind-type labels act like radio buttons highlighted on click. The
 * create-server button reads the highlighted label and the port field and starts a hosted game
 * only once. Start preselects the label tagged NormalBlind and fills in the default port.
 */
using UnityEngine;
using Common;
using MyServer;


public class MainMenuUI : MonoBehaviour
{
	public UIInput portInputText;

	private UILabel mLastClicked;
	private bool mIsServerClicked;

	// Use this for initialization
	void Start ()
	{
		OnBlindClick(GameObject.FindGameObjectWithTag("NormalBlind"));
        portInputText.text = "42001";
	}

	public void Init() {
        mIsServerClicked = false;
	}
	void OnBlindClick(GameObject _g) {

        ResetStyles();
		_g.GetComponent<UILabel>().color = Globals.ClickedColor;
		mLastClicked = _g.GetComponent<UILabel>();
	}
	void ResetStyles() {
		// This is null before the first click, so there is nothing to restore.
		if (mLastClicked != null) {
			mLastClicked.color = Globals.NormalColor;
		}
	}
	void OnCreateServerClick(GameObject _g) {
		
		// Blocks repeat requests; only Init clears the flag.
		if (!mIsServerClicked) {
			
            // Any label text other than Cash or Turbo falls back to Regular.
            BlindType blindtype = BlindType.Regular;

            // Update BlindType
            if (mLastClicked.text =="Cash") 		blindtype = BlindType.Cash;
            else if (mLastClicked.text =="Turbo") 	blindtype = BlindType.Turbo;

            if (portInputText.text == string.Empty) portInputText.text = "42001";
            
			int port = 42001;
            try {
                // Text that is not a number or overflows an int, such as "abc" or "99999999999",
                // throws and falls back to 42001, which is also written back to the field.
                port = System.Convert.ToInt32(portInputText.text);
            } catch (System.Exception) {
                port = 42001;
            	portInputText.text = "42001";
            }

            GameMgr.Ref.CreateServerGame(blindtype, port);
			mIsServerClicked = true;
		}
	}
}
