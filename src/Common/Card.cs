/*
 * Card data: suit, weight, number, a visual, and a state that Cover and Uncover keep in step with
 * the visual.
 */
using UnityEngine;
using Common;

namespace Common
{
public  class    Card 
    {
        public Card(int _number, VisualCard _visualCard, CardSuit _suit, CardValue _weight)
        {
            // Ids come from one static counter shared by all cards; for example, with NextCardId
            // at 1 this card gets 1 and the next card gets 2.
            Id = GameMgr.NextCardId++;
            Number = _number;
            Visual = _visualCard;
            Suit = _suit;
            Weight = _weight;
            State = CardState.InDeck;
        }

        public void Uncover()
        {
            Visual.ChangeUncoverVisualCard();
            State = CardState.Uncovered;
        }

        public void Cover()
        {
            Visual.ChangeCoverVisualCard();
            State = CardState.Covered;
        }

        public int Id { get; private set; }
        public CardState State { get; set; }
        public VisualCard Visual { get; private set; }
        public CardSuit Suit { get; private set; }
        public CardValue Weight { get; set; }
        public int Number { get; private set; }
    }
}
