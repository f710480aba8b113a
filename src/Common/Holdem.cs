/*
 * Builds the data for a Texas hold'em table: a blind schedule chosen by BlindType at construction,
 * and a 52-card deck built on demand. The constructor fills mBlinds with levels numbered from 1
 * and sets mMaxLevel to the last one. GetBlind then looks up a level and clamps any higher level
 * to that last one. InitCards clears mDeck and refills it. OpenDeck hands out that same stack, and
 * GetCard searches it by card id, so both see the deck as callers have left it. Call InitCards
 * before OpenDeck or GetCard, or the deck is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MyServer;

namespace Common
{
    public class Holdem
    {
        /// <summary>
        /// Atlas holding the ace to six faces. InitCards passes cardAtlas2 for seven to queen and
        /// cardAtlas3 for the kings; cardAtlas3 is the same name Globals gives for the card back.
        /// </summary>
        private const string cardAtlas = "CardsAtlas";
        private const string cardAtlas2 = "CardsAtlas2"; //since NGUI uses several atlas for a single scene, we have to specified in each card
        private const string cardAtlas3 = "CardsAndBack"; //since NGUI uses several atlas for a single scene, we have to specified in each card

        /// <summary>
        /// Highest key in mBlinds, set by whichever Init method the constructor ran: 26 for
        /// Regular, 1 for Cash, 32 for Turbo.
        /// </summary>
        private int mMaxLevel;
        /// <summary>
        /// Blind levels keyed from 1 upward with no gaps, so key 0 and negative keys are never
        /// present.
        /// </summary>
        private Dictionary<int, Blind> mBlinds = new Dictionary<int, Blind>();
        /// <summary>
        /// Deck kept as a stack: the last card InitCards pushes, the king of Pica, sits on top and
        /// comes out first on Pop.
        /// </summary>
        private Stack<Card> mDeck = new Stack<Card>();

        /// <summary>
        /// Selects the schedule for _type, and each Init method clears mBlinds again before filling
        /// it. An enum value other than Regular, Cash or Turbo throws KeyNotFoundException, so no
        /// Holdem is left with an empty schedule.
        /// </summary>
        public Holdem(BlindType _type)
        {
            mBlinds.Clear();
            
            switch (_type){
                case BlindType.Regular:
                    InitRegularBlinds();
                break;

                case BlindType.Cash:
                    InitCashBlinds();
                break;

                case BlindType.Turbo:
                    InitTurboBlinds();
                break;

                default:
                    throw new KeyNotFoundException("type " + _type.ToString() + " no encontrado");
            }
        }

        /// <summary>
        /// Clamps only from above. With the Regular schedule, GetBlind(30) reads level 26 and
        /// returns 40000/80000, and every level past the last keeps that final blind. A level of 0
        /// or below has no key, so the dictionary indexer throws KeyNotFoundException.
        /// </summary>
        public Blind GetBlind(int _level)
        {
            return mBlinds[Mathf.Min(_level, mMaxLevel)];
        }

        /// <summary>
        /// Rebuilds the full deck in a fixed order, 52 cards in all. It goes rank by rank from ace
        /// up to king, and within each rank the order is Trebol, Diamante, Corazon, Pica. No
        /// shuffling happens here. The first Card argument is the numeric rank, with the ace
        /// counted as 14 rather than 1, so ranks run 2 to 14 while CardValue names the card.
        /// </summary>
        public void InitCards()
        {
            // GameMgr.NextCardId goes back to 1 before the first of the 52 Card constructions
            // below, so the reset must stay ahead of them.
            GameMgr.NextCardId = 1; //reset
            // Clearing first means calling InitCards twice still leaves 52 cards rather than 104.
            mDeck.Clear();
            // Frame names are a suit letter followed by the rank. The letters C, D, H and S go
            // with Trebol, Diamante, Corazon and Pica, then comes A, 2 to 10, J, Q or K.
            VisualCard visualCard = new VisualCard(cardAtlas, "CA");
            Card card = new Card(14, visualCard, CardSuit.Trebol, CardValue.Ace);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas, "DA");
            card = new Card(14, visualCard, CardSuit.Diamante, CardValue.Ace);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas, "HA");
            card = new Card(14, visualCard, CardSuit.Corazon, CardValue.Ace);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas, "SA");
            card = new Card(14, visualCard, CardSuit.Pica, CardValue.Ace);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas, "C2");
            card = new Card(2, visualCard, CardSuit.Trebol, CardValue.Two);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas, "D2");
            card = new Card(2, visualCard, CardSuit.Diamante, CardValue.Two);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas, "H2");
            card = new Card(2, visualCard, CardSuit.Corazon, CardValue.Two);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas, "S2");
            card = new Card(2, visualCard, CardSuit.Pica, CardValue.Two);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas, "C3");
            card = new Card(3, visualCard, CardSuit.Trebol, CardValue.Three);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas, "D3");
            card = new Card(3, visualCard, CardSuit.Diamante, CardValue.Three);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas, "H3");
            card = new Card(3, visualCard, CardSuit.Corazon, CardValue.Three);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas, "S3");
            card = new Card(3, visualCard, CardSuit.Pica, CardValue.Three);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas, "C4");
            card = new Card(4, visualCard, CardSuit.Trebol, CardValue.Four);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas, "D4");
            card = new Card(4, visualCard, CardSuit.Diamante, CardValue.Four);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas, "H4");
            card = new Card(4, visualCard, CardSuit.Corazon, CardValue.Four);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas, "S4");
            card = new Card(4, visualCard, CardSuit.Pica, CardValue.Four);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas, "C5");
            card = new Card(5, visualCard, CardSuit.Trebol, CardValue.Five);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas, "D5");
            card = new Card(5, visualCard, CardSuit.Diamante, CardValue.Five);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas, "H5");
            card = new Card(5, visualCard, CardSuit.Corazon, CardValue.Five);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas, "S5");
            card = new Card(5, visualCard, CardSuit.Pica, CardValue.Five);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas, "C6");
            card = new Card(6, visualCard, CardSuit.Trebol, CardValue.Six);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas, "D6");
            card = new Card(6, visualCard, CardSuit.Diamante, CardValue.Six);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas, "H6");
            card = new Card(6, visualCard, CardSuit.Corazon, CardValue.Six);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas, "S6");
            card = new Card(6, visualCard, CardSuit.Pica, CardValue.Six);
            mDeck.Push(card);
            // From seven to queen the frames are taken from the second atlas.
            visualCard = new VisualCard(cardAtlas2, "C7");
            card = new Card(7, visualCard, CardSuit.Trebol, CardValue.Seven);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas2, "D7");
            card = new Card(7, visualCard, CardSuit.Diamante, CardValue.Seven);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas2, "H7");
            card = new Card(7, visualCard, CardSuit.Corazon, CardValue.Seven);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas2, "S7");
            card = new Card(7, visualCard, CardSuit.Pica, CardValue.Seven);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas2, "C8");
            card = new Card(8, visualCard, CardSuit.Trebol, CardValue.Eight);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas2, "D8");
            card = new Card(8, visualCard, CardSuit.Diamante, CardValue.Eight);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas2, "H8");
            card = new Card(8, visualCard, CardSuit.Corazon, CardValue.Eight);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas2, "S8");
            card = new Card(8, visualCard, CardSuit.Pica, CardValue.Eight);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas2, "C9");
            card = new Card(9, visualCard, CardSuit.Trebol, CardValue.Nine);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas2, "D9");
            card = new Card(9, visualCard, CardSuit.Diamante, CardValue.Nine);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas2, "H9");
            card = new Card(9, visualCard, CardSuit.Corazon, CardValue.Nine);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas2, "S9");
            card = new Card(9, visualCard, CardSuit.Pica, CardValue.Nine);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas2, "C10"); //naming this card 10 is right, because is not a choice of the user
            card = new Card(10, visualCard, CardSuit.Trebol, CardValue.Ten);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas2, "D10");
            card = new Card(10, visualCard, CardSuit.Diamante, CardValue.Ten);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas2, "H10");
            card = new Card(10, visualCard, CardSuit.Corazon, CardValue.Ten);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas2, "S10");
            card = new Card(10, visualCard, CardSuit.Pica, CardValue.Ten);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas2, "CJ");
            card = new Card(11, visualCard, CardSuit.Trebol, CardValue.Jack);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas2, "DJ");
            card = new Card(11, visualCard, CardSuit.Diamante, CardValue.Jack);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas2, "HJ");
            card = new Card(11, visualCard, CardSuit.Corazon, CardValue.Jack);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas2, "SJ");
            card = new Card(11, visualCard, CardSuit.Pica, CardValue.Jack);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas2, "CQ");
            card = new Card(12, visualCard, CardSuit.Trebol, CardValue.Queen);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas2, "DQ");
            card = new Card(12, visualCard, CardSuit.Diamante, CardValue.Queen);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas2, "HQ");
            card = new Card(12, visualCard, CardSuit.Corazon, CardValue.Queen);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas2, "SQ");
            card = new Card(12, visualCard, CardSuit.Pica, CardValue.Queen);
            mDeck.Push(card);
            // Kings come from the atlas that Globals also names for the card back.
            visualCard = new VisualCard(cardAtlas3, "CK");
            card = new Card(13, visualCard, CardSuit.Trebol, CardValue.King);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas3, "DK");
            card = new Card(13, visualCard, CardSuit.Diamante, CardValue.King);
            mDeck.Push(card);
            visualCard = new VisualCard(cardAtlas3, "HK");
            card = new Card(13, visualCard, CardSuit.Corazon, CardValue.King);
            mDeck.Push(card);
            // Pushed last, so the king of Pica is the top of the stack when InitCards returns.
            visualCard = new VisualCard(cardAtlas3, "SK");
            card = new Card(13, visualCard, CardSuit.Pica, CardValue.King);
            mDeck.Push(card);
         
        }

        /// <summary>
        /// Returns the live stack, not a copy. Cards popped by the caller leave mDeck, and GetCard
        /// can no longer find them.
        /// </summary>
        public Stack<Card> OpenDeck(){
            return mDeck;
        }

        /// <summary>
        /// Linear search in stack order, top card first. An id not in the deck at the moment, such
        /// as a card already popped, throws KeyNotFoundException.
        /// </summary>
        public Card GetCard(int _id){
            foreach (Card card in mDeck){
                if (card.Id == _id){
                    return card;
                }
            }
           throw new KeyNotFoundException("carta con id " + _id + " no encontrada");
        }
		
//--------------------BLINDS------------
        private void InitRegularBlinds()
        {
            // Twenty-six levels with no ante. The big blind is twice the small blind at every
            // level, from 20/40 at level 1 to 40000/80000 at level 26.
            mBlinds.Clear();
            int level = 1;
            // Passed as each Blind's Minutes, so every Regular level lasts ten minutes.
            int timePerLevel = 10;
            // The first entry is stored at key 1 without an increment. Every later line increments
            // level before storing, so keys run 1 to 26.
            Blind blind = new Blind(20, 40, timePerLevel); mBlinds[level] = blind;
            blind = new Blind(30, 60, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(50, 100, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(150, 300, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(200, 400, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(250, 500, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(300, 600, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(400, 800, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(600, 1200, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(800, 1600, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(1000, 2000, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(1200, 2400, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(1600, 3200, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(2000, 4000, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(3000, 6000, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(4000, 8000, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(5000, 10000, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(6000, 12000, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(7000, 14000, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(8000, 16000, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(10000, 20000, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(12000, 24000, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(16000, 32000, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(20000, 40000, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(30000, 60000, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(40000, 80000, timePerLevel); level++; mBlinds[level] = blind;
            // After the last increment, level equals the highest key, which GetBlind uses as its
            // clamp.
            mMaxLevel = level;
        }

        /// <summary>
        /// A single 50/100 level of 60 minutes. With mMaxLevel at 1, every level of 1 or above
        /// returns this blind.
        /// </summary>
        private void InitCashBlinds(){
            mBlinds.Clear();
            int level = 1;
            int timePerLevel = 60;
            Blind blind = new Blind(50, 100, timePerLevel); mBlinds[level] = blind;
            mMaxLevel = level;
        }

        /// <summary>
        /// Thirty-two five-minute levels. The first three use the constructor without ante, so
        /// their Ante is 0. From level 4 (50/100, ante 10) the four-argument form adds an ante,
        /// reaching 12500/25000 with ante 3125 at level 32.
        /// </summary>
        private void InitTurboBlinds()
        {
            mBlinds.Clear();
            int level = 1;
            int timePerLevel = 5;
            Blind blind = new Blind(25, 50, timePerLevel); mBlinds[level] = blind;
            blind = new Blind(30, 60, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(40, 80, timePerLevel); level++; mBlinds[level] = blind;
            // Here the third argument is the ante and timePerLevel moves to fourth place. Swapping
            // them would give a 5 ante and a 10-minute level.
            blind = new Blind(50, 100, 10, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(60, 120, 15, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(75, 150, 20, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(100, 200, 25, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(125, 250, 30, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(150, 300, 40, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(200, 400, 50, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(250, 500, 60, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(300, 600, 70, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(350, 700, 85, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(400, 800, 100, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(500, 1000, 125, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(600, 1200, 150, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(700, 1400, 175, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(800, 1600, 200, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(1000, 2000, 250, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(1250, 2500, 325, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(1500, 3000, 375, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(2000, 4000, 500, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(2500, 5000, 625, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(3000, 6000, 750, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(3500, 7000, 875, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(4000, 8000, 1000, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(5000, 10000, 1250, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(6000, 12000, 1500, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(7000, 14000, 1750, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(8000, 16000, 2000, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(10000, 20000, 2500, timePerLevel); level++; mBlinds[level] = blind;
            blind = new Blind(12500, 25000, 3125, timePerLevel); level++; mBlinds[level] = blind;
          
            mMaxLevel = level;
        }
		}
}
