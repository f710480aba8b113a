/*
 * Drives this player's two hole cards. Init stores the Holdem deck, sends the join request and
 * finds both card objects by tag. The deal RPC resolves the card ids, covers the cards and starts
 * card 1's tween, and the deal-finish callbacks start card 2's tween and then enable folding. A
 * fold, by trigger or by button, flies the card off, plays a sound and clears its flag, and the
 * server hears of it only once both flags are false.
 */
using UnityEngine;
using System.Collections.Generic;
using Common;
using ClientSpace;
using MyServer;
using UnityEngine.Cloud.Analytics;


namespace ClientSpace
{
    public class ClientGame : Client
    {
        private  List<Card> mCards;
        private Holdem  mHoldem;

        /// <summary>
        /// Table objects of the two hole cards, found by tag in Init; dealing, flipping and folding
        /// act on their child components.
        /// </summary>
        private  GameObject mCard1GameObject, mCard2GameObject;
        private  Card mCard1, mCard2;

        /// <summary>
        /// Card objects whose deal tween has started; a non-empty list tells CollectCards that a
        /// hand is still on the table.
        /// </summary>
        private List<GameObject> mBoardCards = new List<GameObject>();

        /// <summary>
        /// Set by Card2FinishDeal, cleared for each card when it folds, and both cleared when the
        /// cards are collected.
        /// </summary>
        private bool mCanFold1 = false, mCanFold2 = false;
        public NetworkPlayer NetPlayer { get; private set; }

        public ClientGame()
        {
        }

        /// <summary>
        /// Must run before the deal RPC or any UI event, since those use mHoldem and the card
        /// objects set here.
        /// </summary>
        public void Init(Holdem _holdem)
        {
            mHoldem = _holdem;
            mCards = new List<Card>(mHoldem.OpenDeck().ToArray());

            OnClientStart();

            mCard1GameObject = GameObject.FindGameObjectWithTag("Card1Client");
            mCard2GameObject = GameObject.FindGameObjectWithTag("Card2Client");
            mCanFold1 = false;
            mCanFold2 = false;
        }


        private void OnClientStart()
        {
            Debug.Log("Client started");
            Debug.Log("Requesting to join the game");

            networkView.RPC("OnClientRequestJoin", RPCMode.Server);
        }



        #region RPC, Network

        [RPC]
        public void OnDealToClientReceived(int _idCard1, int _idCard2)
        {
            // Returns the previous hand first, folding any unfolded card without messaging the
            // server.
            CollectCards();

            mCard1 = mHoldem.GetCard(_idCard1);
            mCard2 = mHoldem.GetCard(_idCard2);

            // Binds each card's visual to the sprite on its table object, so Cover and Uncover
            // change what that object shows.
            mCard1.Visual.Image = mCard1GameObject.GetComponentInChildren<UISprite>();
            mCard2.Visual.Image = mCard2GameObject.GetComponentInChildren<UISprite>();

            mCard1.Cover();
            mCard2.Cover();

            // Only card 1 starts moving here; card 2 starts in Card1FinishDeal, so the two deal
            // animations run one after the other.
            TweenPosition tp = mCard1GameObject.GetComponentInChildren<TweenPosition>();
            tp.duration = 1f;
            tp.enabled = true;
            mBoardCards.Add(mCard1GameObject);
        }




        #endregion



        #region UI events

        /// <summary>
        /// mCard1 and mCard2 are set only by the deal RPC, so this needs a prior deal.
        /// </summary>
        public void OnCardClick(GameObject _g)
        {
            if (_g.tag == "Card1ClientCollider")
            {
                mCard1.Uncover();
                mCard1GameObject.GetComponentInChildren<UISprite>().sprite = mCard1.Visual.Image.sprite;
            }
            else if (_g.tag == "Card2ClientCollider")
            {
                mCard2.Uncover();
                mCard2GameObject.GetComponentInChildren<UISprite>().sprite = mCard2.Visual.Image.sprite;
            }
        }

        public void OnCardRelease(GameObject _g)
        {
            if (_g.tag == "Card1ClientCollider")
            {
                mCard1.Cover();
                mCard1GameObject.GetComponentInChildren<UISprite>().sprite = mCard1.Visual.Image.sprite;
            }
            else if (_g.tag == "Card2ClientCollider")
            {
                mCard2.Cover();
                mCard2GameObject.GetComponentInChildren<UISprite>().sprite = mCard2.Visual.Image.sprite;
            }
        }


        public void Card1FinishDeal()
        {
            TweenPosition tp = mCard2GameObject.GetComponentInChildren<TweenPosition>();
            tp.duration = 1f;
            tp.enabled = true;
            mBoardCards.Add(mCard2GameObject);
        }

        /// <summary>
        /// The deal is complete: both cards may fold, and dragging gets momentum with a spring and
        /// stays inside the panel until a fold lifts that limit.
        /// </summary>
        public void Card2FinishDeal()
        {
            mCanFold1 = true;
            mCanFold2 = true;

            mCard1GameObject.GetComponentInChildren<UIDragObject>().dragEffect = UIDragObject.DragEffect.MomentumAndSpring;
            mCard2GameObject.GetComponentInChildren<UIDragObject>().dragEffect = UIDragObject.DragEffect.MomentumAndSpring;

            mCard1GameObject.GetComponentInChildren<UIDragObject>().restrictWithinPanel = true;
            mCard2GameObject.GetComponentInChildren<UIDragObject>().restrictWithinPanel = true;
        }



        #region events from unity triggers
        public void OnFoldTriggerEnter(Collider _collider)
        {
            // Logged on every trigger entry, even when no card folds.
            UnityAnalytics.CustomEvent("FoldCardsBySwipe", null); 

            if (mCanFold1 && _collider.tag == "Card1ClientCollider")
            {
                FoldCard1(true);
            }
            else if (mCanFold2 && _collider.tag == "Card2ClientCollider")
            {
                FoldCard2(true);
            }
        }

        /// <summary>
        /// Folds each card that can still fold. SendFoldToServer sends only once both flags are
        /// false, so the server gets one message, from the last card to fold.
        /// </summary>
        public void FoldCards(bool _sendToServer)
        {
            if (mCanFold1) FoldCard1(_sendToServer);
            if (mCanFold2) FoldCard2(_sendToServer);

            UnityAnalytics.CustomEvent("FoldCardsByButton", null); 
        }
        #endregion
        #endregion




        #region RPC
        /// <summary>
        /// After the server accepts the join, sends this player's NetworkPlayer and the nickname
        /// typed in the main menu.
        /// </summary>
        protected override void OnRPCJoinAccepted()
        {
            networkView.RPC("OnClientSendClientNickName", RPCMode.Server, Network.player, NetMgr.Ref.ClientNickName);
        }

        void OnDisconnectedFromServer() //вызывается всем клиентам вместе с сервером
        {
            Debug.Log("OnDisconnectedFromServer");
            Application.LoadLevel(0);
        }

        #endregion



        // сбор карт после флопа вне рук, возвращает позиции на точку вне стола
        bool CollectCards()
        {
            // mBoardCards holds card 2 only once its tween has started, so card 2 is reset
            // through its own object.
            if (mBoardCards.Count > 0)
            {
                // Passing false keeps the collection silent toward the server.
                if (mCanFold1) FoldCard1(false);
                if (mCanFold2) FoldCard2(false);

                TweenPosition target1 = mBoardCards[0].GetComponentInChildren<TweenPosition>();
                TweenPosition target2 = mCard2GameObject.GetComponentInChildren<TweenPosition>();

                // Reset rewinds each deal tween and Sample applies that factor at once, so the
                // cards jump back to their start instead of animating.
                target1.Reset();
                target1.Sample(target1.tweenFactor, false);
                target2.Reset();
                target2.Sample(target2.tweenFactor, false);
                mBoardCards.Clear();
                mCanFold1 = false;
                mCanFold2 = false;

                return true;
            }

            return false;
        }



        void FoldCard1(bool _sendToServer)
        {
            mCanFold1 = false;
            mCard1GameObject.GetComponentInChildren<UIDragObject>().restrictWithinPanel = false;
            mCard1GameObject.GetComponentInChildren<UIDragObject>().dragEffect = UIDragObject.DragEffect.None;
            // Index 1 is the second TweenPosition under the card, not the deal tween that
            // GetComponentInChildren picks up first.
            TweenPosition target = mCard1GameObject.GetComponentsInChildren<TweenPosition>()[1];
            target.from = mCard1GameObject.transform.FindChild("Anim").position;
            // The fly-off starts 150 units above the Anim child's current position; for example, y
            // 20 becomes y 170.
            target.from.y += 150;
            target.enabled = true;

            GameMgr.SoundMgr.PlayFoldSound();

            if (_sendToServer) SendFoldToServer();
        }

        void FoldCard2(bool _sendToServer)
        {
            mCanFold2 = false;
            mCard2GameObject.GetComponentInChildren<UIDragObject>().restrictWithinPanel = false;
            mCard2GameObject.GetComponentInChildren<UIDragObject>().dragEffect = UIDragObject.DragEffect.None;

            TweenPosition target = mCard2GameObject.GetComponentsInChildren<TweenPosition>()[1];
            target.from = mCard2GameObject.transform.FindChild("Anim").position;
            target.from.y += 150;
            target.enabled = true;

            GameMgr.SoundMgr.PlayFoldSound();

            if (_sendToServer) SendFoldToServer();
        }

        /// <summary>
        /// Folding card 1 alone leaves the flags false and true and sends nothing; folding card 2
        /// then makes both false and sends one OnClientSendFold.
        /// </summary>
        void SendFoldToServer()
        {
            if (!mCanFold1 && !mCanFold2)
            {
                networkView.RPC("OnClientSendFold", RPCMode.Server, Network.player);
                Debug.Log("OnClientSendFold");
            }
        }
    }

}
