/*
 * Wraps one seat's scene object. It shows the player's name, turns the object on or off to match
 * State, tints the seat for folded or normal play, and exposes the seat's two card-deal
 * animations. Setting State to Free clears the name and hides the whole seat. The constructor sets
 * Free, so every seat starts hidden.
 */
using UnityEngine;

namespace MyServer{
	public class Seat {
                
        private GameObject mVisualSeat;
		private SeatState mState;
		
        public string VisualName {
            get {
                // Reads and writes the first UILabel found under the seat object.
                GameObject label_object = mVisualSeat.GetComponentInChildren<UILabel>().gameObject;
                UILabel name_label = label_object.GetComponent<UILabel>();
                return name_label.text;

            } set {
                GameObject label_object = mVisualSeat.GetComponentInChildren<UILabel>().gameObject;
                UILabel name_label = label_object.GetComponent<UILabel>();
                name_label.text = value;
            }
        }

		//seatState

        public SeatState State {

            get { return this.mState; }

            set {
                this.mState = value;

                // The setter goes through VisualName and SetActiveRecursively, so assigning State
                // always updates the scene as well.
                if (this.mState == SeatState.Free) {
                    this.VisualName = string.Empty;
                    this.mVisualSeat.SetActiveRecursively(false);
                } else if (this.mState == SeatState.Occuped) {
                    this.mVisualSeat.SetActiveRecursively(true);
                }               
            }
        }

		public CardDealToPlayerScript GetCard1Anim() {
			// Needs at least two CardDealToPlayerScript children, taken in hierarchy order: index
			// 0 is the first card and index 1 the second.
			CardDealToPlayerScript[] personalcards = mVisualSeat.GetComponentsInChildren<CardDealToPlayerScript>();
            return personalcards[0];
        }

		public CardDealToPlayerScript GetCard2Anim() {
			CardDealToPlayerScript[] personalcards = mVisualSeat.GetComponentsInChildren<CardDealToPlayerScript>();
			return personalcards[1];
		}

		public void FoldSeatColor() { 
			// Tints the first UISprite under the seat red, and NormalSeatColor sets it back to
			// yellow.
			GameObject panelseat = mVisualSeat.GetComponentInChildren<UISprite>().gameObject;
            UISprite seat_sprite = panelseat.GetComponent<UISprite>();
			seat_sprite.color = Color.red;
		}

		public void NormalSeatColor() { 
			GameObject panelseat = mVisualSeat.GetComponentInChildren<UISprite>().gameObject;
            UISprite seat_sprite = panelseat.GetComponent<UISprite>();
			seat_sprite.color = Color.yellow;
		}

    	public Seat ( GameObject _visualSeat ) {

            this.mVisualSeat = _visualSeat;
            // Uses the property instead of the field, so the new seat is hidden and its label
            // cleared.
            this.State = SeatState.Free;
        }
	}
}
