/*
 * Shows a card sprite and turns on its position tween for a deal or a fold. A deal also stores a
 * callback, which OnFinishAnimation fires. Reset hides the sprite, drops the callback and rewinds
 * the tween so the card can be dealt again.
 */
using UnityEngine;

public class CardDealToPlayerScript : MonoBehaviour {
	private UISprite mCard;
	private TweenPosition mTweenAnim;
	private OnCardAnimationFinish mOnCardAnimationFinishDelegate;

    public delegate void OnCardAnimationFinish();

	void Awake () {
		mCard = GetComponent<UISprite>();
		mTweenAnim = GetComponent<TweenPosition>();
	}

	// Use this for initialization
	void Start () {
	
	}

	public void DealAnimation(OnCardAnimationFinish onCardAnimationFinish){
		mOnCardAnimationFinishDelegate = onCardAnimationFinish;
		mCard.enabled = true;
		mTweenAnim.enabled = true;
	}
	
	public void CardFoldAnimation() {
        mCard.enabled = true;
        // No callback is stored here, so one left by an earlier DealAnimation still fires.
        mTweenAnim.enabled = true;
	}
	
	public void OnFinishAnimation() {
		if (mOnCardAnimationFinishDelegate != null) mOnCardAnimationFinishDelegate();
	}

	//Reset
	public void Reset() {
		mOnCardAnimationFinishDelegate = null;

		mCard.enabled = false;
		mTweenAnim.Reset();
		// Applies the rewound tween factor at once so the card moves back without waiting for a
		// frame.
		mTweenAnim.Sample(mTweenAnim.tweenFactor, false);
	}
}
