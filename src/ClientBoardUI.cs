/*
 * Routes board UI events (card press and release, deal-animation finishes, fold triggers and the
 * fold button) to the current ClientGame held by GameMgr.
 */
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using ClientSpace;
using Common;

public class ClientBoardUI : MonoBehaviour
{

    #region UI events

    void OnCardClick(GameObject _g)
    {
        GameMgr.Ref.MyClientGame.OnCardClick(_g);
    }

    void OnCardRelease(GameObject _g)
    {
        GameMgr.Ref.MyClientGame.OnCardRelease(_g);
    }


    void Card1FinishDeal()
    {
        // A Unity object tests false when null or destroyed, so a deal callback that comes before
        // a client game exists does nothing.
        if (GameMgr.Ref.MyClientGame)
        {
            GameMgr.Ref.MyClientGame.Card1FinishDeal();
        }
    }

    void Card2FinishDeal()
    {
        if (GameMgr.Ref.MyClientGame)
        {
            GameMgr.Ref.MyClientGame.Card2FinishDeal();
        }
    }

    void OnTriggerEnter(Collider _collider)
    {
        Debug.Log("trigger" + collider.tag);
        GameMgr.Ref.MyClientGame.OnFoldTriggerEnter(_collider);
    }
    void OnTriggerExit(Collider collisionInfo)
    {

    }

    void OnCard2Cli()
    {

    }


    #endregion

    void OnFoldClick()
    {
        // Passing true lets the last card to fold send the fold to the server.
        GameMgr.Ref.MyClientGame.FoldCards(true);
    }

}
