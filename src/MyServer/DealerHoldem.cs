/*
 * Runs the server side of a hold'em hand and the tournament blind clock. Prepare builds a fresh
 * deck from Holdem and Shuffle turns it into the ShuffledCards stack. StartAndDeal then pops two
 * cards for each player, sent by RPC, and five board cards that are drawn into the slots tagged
 * Card1–Card5. The covered flags make the flop, turn and river uncover only in that order. Update
 * counts the blind level down once per second and pushes level, blinds, ante and time to
 * ServerBoardUI. Init must run before Prepare and Shuffle, because both rely on mHoldem and the UI
 * it looks up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using UnityEngine;

namespace MyServer {
	public class DealerHoldem : Dealer {

		public int CurrentBlindLevel { get; private set; }  				// Nivel al que estamos
		/// <summary>
		/// Seconds left in the current blind level. Update lowers it once per second, and once it
		/// reaches 0 the next tick raises the level.
		/// </summary>
		private int mRemainBlindSeconds = 0;
		private Blind mCurrentBlind;  										// Blind actual en funcion de currentBlindLevel
	
		/// <summary>
		/// Popping takes the last element of the shuffled list first. Each hand needs two cards per
		/// player plus five board cards, so four players use 13 cards.
		/// </summary>
		public Stack<Card> ShuffledCards { get; private set; }

		public delegate void OnCardAnimationFinishDelegate();

		/// <summary>
		/// Starts paused, so the blind clock only runs after RunBlinds is called.
		/// </summary>
		private bool isPaused = true;
		/// <summary>
		/// Collects frame deltas until a whole second has passed.
		/// </summary>
		private float mElapsedTime = 0.0f;

		//holdem
		private Holdem mHoldem;
		
		private List<Card> mCards = new List<Card>();
		/// <summary>
		/// True from the moment the flop is dealt face down until UncoverFlop turns it up.
		/// </summary>
		public bool FlopCovered { get; private set; }
		public bool TurnCovered { get; private set; }
		public bool RiverCovered { get; private set; }
		
		private ServerBoardUI mServerBoardUI;
		/// <summary>
		/// Kept in deal order: indices 0–2 are the flop, 3 the turn and 4 the river, and the
		/// Uncover methods rely on that order.
		/// </summary>
		private List<Card> mBoardCards = new List<Card>();

		// Use this for initialization
		public void Init(Holdem _holdem) {

			mHoldem = _holdem;
			// InitBlinds uses this UI straight away, so an object named PanelServer must exist
			// when Init runs.
			mServerBoardUI = UnityEngine.GameObject.Find("PanelServer").GetComponent<ServerBoardUI>();
			InitBlinds(1);
		}

		public void Prepare() {

            // Resets the previous hand's board animations and empties mBoardCards before the new
            // deck is built.
            CollectCards();
	
			mCards.Clear();
			mCards = new List<Card>(mHoldem.OpenDeck().ToArray());

			//boardcards
			FlopCovered = false;
			TurnCovered = false;
			RiverCovered = false;

		}

		public void Shuffle() {
			
			int count = 0, randomIndex = 0;
			Card card;
			
			foreach (Card c in mCards.ToArray()) {
                // The int overload of Range leaves out its upper bound, so with 52 cards the index
                // falls in 0–51.
                randomIndex = UnityEngine.Random.Range(0, mCards.Count);
                card = mCards[randomIndex];
				mCards[randomIndex] = mCards[count];
				mCards[count] = card;

				count++;
			}
			
			ShuffledCards = new Stack<Card>(mCards);
		}
		
		public void StartAndDeal(List<ClientSpace.InfoPlayer> _pokerPlayers) {

			//Empty table
			if (mBoardCards.Count > 0) {
				Prepare();
				Shuffle();
			}

			foreach (ClientSpace.InfoPlayer player in _pokerPlayers) {
                player.ResetSeat();
                DealToClient(player);
            }

			BoardDeal();
		}

		public void OnCardAnimationFinish() {
		}

		void DealToClient(ClientSpace.InfoPlayer _gamePlayer) {

			UnityEngine.Debug.Log("DealingToClient..");
			// The two Pop calls run left to right. Only the card ids go to that player's
			// NetPlayer.
			networkView.RPC("OnDealToClientReceived", _gamePlayer.NetPlayer, ShuffledCards.Pop().Id, ShuffledCards.Pop().Id);

		}

		// Reparte las cartas al centro de la mesa.
		public void BoardDeal() {
			// The flop, turn and river are popped one after another, so mBoardCards ends up with
			// indices 0–4 in street order.
			DealFlop();
			DealTurn();
			DealRiver();
		}
		public void DealFlop() {
			Card card1 = ShuffledCards.Pop();
			Card card2 = ShuffledCards.Pop();
			Card card3 = ShuffledCards.Pop();

			UnityEngine.Debug.Log(card1.Id);
			UnityEngine.Debug.Log(card2.Id);
			UnityEngine.Debug.Log(card3.Id);

			GameObject Card1 = GameObject.FindWithTag("Card1");
			GameObject Card2 = GameObject.FindWithTag("Card2");
			GameObject Card3 = GameObject.FindWithTag("Card3");

			// Esto es lo que hace que se repartan las cartas
			UISprite sprite = Card1.GetComponent<UISprite>();
            sprite.enabled = true;
			card1.Visual.Image = sprite;
			TweenPosition tween = Card1.GetComponent<TweenPosition>();
			tween.enabled = true;
			
   
			Common.GameMgr.SoundMgr.PlayDealCardSound();

			sprite = Card2.GetComponent<UISprite>();
            sprite.enabled = true;
			card2.Visual.Image = sprite;
			tween = Card2.GetComponent<TweenPosition>();
			tween.enabled = true;

			sprite = Card3.GetComponent<UISprite>();
            sprite.enabled = true;
			card3.Visual.Image = sprite;
			tween = Card3.GetComponent<TweenPosition>();
			tween.enabled = true;


			mBoardCards.Add(card1);
			mBoardCards.Add(card2);
			mBoardCards.Add(card3);
			FlopCovered = true;
		}
		public void DealTurn() {
			Card card4 = ShuffledCards.Pop();
			UnityEngine.Debug.Log(card4.Id);

			GameObject Card4 = GameObject.FindWithTag("Card4");

			// Esto es lo que hace que se repartan las cartas
			UISprite sprite = Card4.GetComponent<UISprite>();
            sprite.enabled = true;
			card4.Visual.Image = sprite;
			TweenPosition tween = Card4.GetComponent<TweenPosition>();
			tween.enabled = true;


			mBoardCards.Add(card4);
			TurnCovered = true;
		}

		public void DealRiver() {
			Card card5 = ShuffledCards.Pop();
			UnityEngine.Debug.Log(card5.Id);

			GameObject Card5 = GameObject.FindWithTag("Card5");

			// Esto es lo que hace que se repartan las cartas
			UISprite sprite = Card5.GetComponent<UISprite>();
            sprite.enabled = true;
			card5.Visual.Image = sprite;
			TweenPosition tween = Card5.GetComponent<TweenPosition>();
			tween.enabled = true;

			mBoardCards.Add(card5);
			RiverCovered = true;
		}

		public void UncoverCard() {

		}
		/// <summary>
		/// Acts once per hand: after the flag is cleared, further calls do nothing.
		/// </summary>
		public void UncoverFlop() {
			if (FlopCovered) {
				mBoardCards[0].Uncover();
				mBoardCards[1].Uncover();
				mBoardCards[2].Uncover();
				FlopCovered = false;
			}
		}
		public void UncoverTurn() {
			// If the flop is still face down, the turn stays covered and the call does nothing.
			if (TurnCovered && !FlopCovered) {
				mBoardCards[3].Uncover();
				TurnCovered = false;
			}
		}
		public void UncoverRiver() {
			if (RiverCovered && !TurnCovered && !FlopCovered) {
				mBoardCards[4].Uncover();
				RiverCovered = false;
			}
		}

		void Update() {

			// if timer running
			if (!isPaused) {
				mElapsedTime += Time.deltaTime;
				
				// Resets to zero instead of subtracting one, so the fraction of a second past 1.0
				// is dropped.
				if (mElapsedTime >= 1.0f) {

					mElapsedTime = 0.0f;

					// With a 15-minute level the count goes from 900 to 0. The tick after that
					// calls BlindsGoUp instead of decrementing.
					if (mRemainBlindSeconds <= 0) {
						BlindsGoUp();
					} else {
						mRemainBlindSeconds--;
						mServerBoardUI.SetBlindsTime(mRemainBlindSeconds);
					}
				}
			}
			
		}

		public bool RunBlinds() {
			// Toggles the clock and returns true when it is now running.
			if (isPaused) isPaused = false;
			else isPaused = true;

			return !isPaused;
		}

		public void AdvBlind() {
			CurrentBlindLevel++;
			InitBlinds(CurrentBlindLevel);
		}
		public void PrvBlind() {
			// Never goes below level 1. At level 1 this still restarts the countdown through
			// InitBlinds.
			CurrentBlindLevel = UnityEngine.Mathf.Max(1, CurrentBlindLevel - 1);
			InitBlinds(CurrentBlindLevel);
		}

		private void BlindsGoUp() {

			GameMgr.SoundMgr.PlayLevelUpSound();

			CurrentBlindLevel++;
			mCurrentBlind = mHoldem.GetBlind(CurrentBlindLevel);
			// Converts the level length to seconds, so 20 minutes becomes 1200.
			mRemainBlindSeconds = mCurrentBlind.Minutes*60;
			mServerBoardUI.SetLevel(CurrentBlindLevel);
			mServerBoardUI.SetBlinds(mCurrentBlind.Sb, mCurrentBlind.Bb);
			mServerBoardUI.SetBlindsTime(mRemainBlindSeconds);
			mServerBoardUI.SetAnte(mCurrentBlind.Ante);
		}
		/// <summary>
		/// Sets the level and restarts its countdown from the full time. Init, AdvBlind and
		/// PrvBlind all use it.
		/// </summary>
		private void InitBlinds(int _level) {

			CurrentBlindLevel = _level;
			mCurrentBlind = mHoldem.GetBlind(CurrentBlindLevel);			
			mRemainBlindSeconds = mCurrentBlind.Minutes*60;
			mServerBoardUI.SetLevel(CurrentBlindLevel);
			mServerBoardUI.SetBlinds(mCurrentBlind.Sb, mCurrentBlind.Bb);
			mServerBoardUI.SetBlindsTime(mRemainBlindSeconds);
			mServerBoardUI.SetAnte(mCurrentBlind.Ante);
		}
		
		//Collect shuffle cards
		private void CollectCards() {
			
			// Collect board cards
			UnityEngine.Debug.Log("collectCards");
			int i = 0;
			foreach (Card card in mBoardCards) {

                TweenPosition tweenPos = mBoardCards[i].Visual.Image.gameObject.GetComponent<TweenPosition>();
				// Reset rewinds the tween and Sample applies that factor at once, so the slot
				// jumps back to its start position.
				tweenPos.Reset();
				tweenPos.Sample(tweenPos.tweenFactor, false);
				
				TweenRotation[] rotations = mBoardCards[i].Visual.Image.gameObject.GetComponents<TweenRotation>();
				// Each board card needs exactly two TweenRotation components, the two halves of
				// the flip that ServerBoardUI enables in turn.
				rotations[0].Reset();
				rotations[1].Reset();
				rotations[0].Sample(rotations[0].tweenFactor, false);
				rotations[1].Sample(rotations[1].tweenFactor, false);
				mBoardCards[i].Visual.Image.gameObject.transform.rotation = UnityEngine.Quaternion.identity;
				
				i++;

            }
		
			// Ponemos boca abajo las cartas
			foreach (Card card in mBoardCards) {
				card.Cover();
			}
			// Cleared so the next deal fills indices 0–4 again.
			mBoardCards.Clear();
		} 

	}
}
