/*
 * Server table panel. It receives button events, shows the blind level, and runs the board-card
 * flip animations. Clicking a board card starts the first TweenRotation. The OnFinishHalfRotation
 * handlers ask the dealer to uncover that street and then start the second rotation. Blind buttons
 * call RunBlinds, AdvBlind and PrvBlind on the dealer, and the dealer writes back through
 * SetLevel, SetBlinds, SetBlindsTime and SetAnte. Every handler reaches the game through
 * GameMgr.Ref.MyServerGame.
 */
using UnityEngine;
using Common;
using MyServer;

public class ServerBoardUI : MonoBehaviour
{
    public UILabel blinds;
    public UILabel blindsTime;
    public UILabel level;
    public UILabel ante;
    public GameObject backwardButton;
    public GameObject forwardButton;
	
	private GameObject mSeat1;

    public GameObject FoldedCardsPrefab;

	// Use this for initialization
	void Awake()
	{
		// OnDebugClick uses this later to show Seat1.
		mSeat1 = GameObject.FindGameObjectWithTag("Seat1");
	}

    void Start() {
		// In non-debug builds the debug button and console label are hidden. Null checks let
		// either object be missing from the scene.
		if (!Debug.isDebugBuild) {
			
			GameObject g = GameObject.Find("DebugBtn");
			if (g != null) g.SetActiveRecursively(false);
			
			g = GameObject.Find("ConsoleLabel");
			if (g != null) g.SetActiveRecursively(false);
		}
    }

    void OnDealServerClick() {
        GameMgr.Ref.MyServerGame.Deal();
    }

    void OnBoardCard1Click() {

        // Runs only while the flop is dealt face down. The Card2 and Card3 handlers route here, so
        // clicking any flop card flips all three.
        if (GameMgr.Ref.MyServerGame.Dealer.FlopCovered) {
            UISprite cardSprite = GameObject.FindGameObjectWithTag("Card1").GetComponent<UISprite>();
            // GetComponent returns the first TweenRotation, which is the first half of the flip.
            TweenRotation tween = cardSprite.gameObject.GetComponent<TweenRotation>();
            tween.enabled = true;

            cardSprite = GameObject.FindGameObjectWithTag("Card2").GetComponent<UISprite>();
            tween = cardSprite.gameObject.GetComponent<TweenRotation>();
            tween.enabled = true;

            cardSprite = GameObject.FindGameObjectWithTag("Card3").GetComponent<UISprite>();
            tween = cardSprite.gameObject.GetComponent<TweenRotation>();
            tween.enabled = true;
        }

    }

    void OnBoardCard2Click() {
        OnBoardCard1Click();
    }

    void OnBoardCard3Click() {
        OnBoardCard1Click();
    }

    void OnBoardCard4Click() {
        // There is no covered check here. UncoverTurn and UncoverRiver guard the dealer state
        // themselves.
        UISprite cardSprite = GameObject.FindGameObjectWithTag("Card4").GetComponent<UISprite>();
        TweenRotation tween = cardSprite.gameObject.GetComponent<TweenRotation>();
        tween.enabled = true;
    }

    void OnBoardCard5Click() {
        UISprite cardSprite = GameObject.FindGameObjectWithTag("Card5").GetComponent<UISprite>();
        TweenRotation tween = cardSprite.gameObject.GetComponent<TweenRotation>();
        tween.enabled = true;
    }

    void OnFinishHalfRotationCard1() {
        Debug.Log("OnFinishHalfRotationCard1");
        // The dealer state is uncovered before the second rotation, index 1, finishes the flip.
        GameMgr.Ref.MyServerGame.Dealer.UncoverFlop();
        UISprite cardSprite = GameObject.FindGameObjectWithTag("Card1").GetComponent<UISprite>();
        TweenRotation[] tween = cardSprite.gameObject.GetComponents<TweenRotation>();
        tween[1].enabled = true;

        cardSprite = GameObject.FindGameObjectWithTag("Card2").GetComponent<UISprite>();
        tween = cardSprite.gameObject.GetComponents<TweenRotation>();
        tween[1].enabled = true;

        cardSprite = GameObject.FindGameObjectWithTag("Card3").GetComponent<UISprite>();
        tween = cardSprite.gameObject.GetComponents<TweenRotation>();
        tween[1].enabled = true;
    }

    void OnFinishHalfRotationCard4() {
        GameMgr.Ref.MyServerGame.Dealer.UncoverTurn();
        UISprite cardSprite = GameObject.FindGameObjectWithTag("Card4").GetComponent<UISprite>();
        TweenRotation[] tween = cardSprite.gameObject.GetComponents<TweenRotation>();
        tween[1].enabled = true;
    }

    void OnFinishHalfRotationCard5() {
        GameMgr.Ref.MyServerGame.Dealer.UncoverRiver();
        UISprite cardSprite = GameObject.FindGameObjectWithTag("Card5").GetComponent<UISprite>();
        TweenRotation[] tween = cardSprite.gameObject.GetComponents<TweenRotation>();
        tween[1].enabled = true;
    }

    // Lo que llama a run pause blinds

    void OnPlayBlindClick(GameObject _g) {

        // While the clock runs, the back and forward buttons are hidden, so the level cannot be
        // changed mid-countdown.
        bool isTimerOn = GameMgr.Ref.MyServerGame.Dealer.RunBlinds();

        if (isTimerOn) {
            _g.GetComponentInChildren<UILabel>().color = Globals.ClickedColor;
            _g.GetComponentInChildren<UISlicedSprite>().color = Globals.ClickedColor;

            backwardButton.SetActiveRecursively(false);
            forwardButton.SetActiveRecursively(false);
        } else {
            _g.GetComponentInChildren<UILabel>().color = Globals.NormalColor;
            _g.GetComponentInChildren<UISlicedSprite>().color = Globals.NormalColor;
            
            backwardButton.SetActiveRecursively(true);
            forwardButton.SetActiveRecursively(true);
        }
    }

    void OnBackWardBlindClick(GameObject _g) {

        GameMgr.Ref.MyServerGame.Dealer.PrvBlind();

    }    
    
    void OnFordwardBlindClick(GameObject _g) {

        GameMgr.Ref.MyServerGame.Dealer.AdvBlind();

    }

    

    void OnBackMainMenuClick() {

        // Stops the server before loading scene 0.
        NetMgr.Ref.StopServer();
		Application.LoadLevel(0);

    }

	void OnDebugClick() {

		// Does nothing outside debug builds.
		if (Debug.isDebugBuild) {

			mSeat1.SetActiveRecursively(true);
			
			CreateFoldedCards();
		}

	}

    public void CreateFoldedCards() {
        GameMgr.SoundMgr.PlayDealCardSound();
        // Creates the prefab under this panel and sends both of its cards to random spots, x from
        // −400 to 400 and y from −156 to 156.
        GameObject cards = NGUITools.AddChild(gameObject, FoldedCardsPrefab);

        TweenPosition[] move = cards.GetComponentsInChildren<TweenPosition>();
        move[0].to.x = NGUITools.RandomRange(-400, 400);
        move[1].to.x = NGUITools.RandomRange(-400, 400);
        move[0].to.y = NGUITools.RandomRange(-156, 156);
        move[1].to.y = NGUITools.RandomRange(-156, 156);

        move[0].enabled = true;
        move[1].enabled = true;

        // The folded-cards object is removed after three seconds.
        Destroy(cards, 3.0f);
    }

    public void SetBlinds(int _sb, int _bb) {

        // Small blind 25 and big blind 50 show as "25/50".
        blinds.text = _sb + "/" + _bb;
    }
    /// <summary>
    /// Sets the time remaining to play the blind.
    /// </summary>
    /// <param name="_seconds">Number in seconds</param>
    public void SetBlindsTime(int _seconds) {
        // The four branches pad each part to two digits. For example, 125 seconds gives 2 and 5,
        // shown as "02:05", and 605 gives "10:05".
        int minutes = _seconds / 60;
        int seconds = _seconds - (minutes * 60);
        if (seconds >= 10 && minutes >= 10) {
            blindsTime.text = minutes + ":" + seconds;
        } else if (seconds < 10 && minutes < 10) {
            blindsTime.text = "0"+ minutes +":0" + seconds;
        } else if (seconds >= 10 && minutes < 10) {
            blindsTime.text = "0" + minutes +":"+ seconds;
        } else if (seconds < 10 && minutes >= 10) {
            blindsTime.text = minutes + ":0" + seconds;
        }
    }

    public void SetLevel(int _level) {
        level.text = "Level " + _level;
    }

    public void SetAnte(int _ante) {
        // An ante of 0 clears the label instead of showing "Ante 0".
        if (_ante == 0)
            ante.text = string.Empty;
        else
            ante.text = "Ante " + _ante;
    }
}
