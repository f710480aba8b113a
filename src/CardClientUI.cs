/*
 * Passes trigger entries on this card to the client game's fold check; trigger exits do nothing.
 */
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using MyServer;
using Common;

public class CardClientUI : MonoBehaviour
{
    void OnTriggerEnter(Collider collisionInfo)
    {
        GameMgr.Ref.MyClientGame.OnFoldTriggerEnter(collider);
    }

    void OnTriggerExit(Collider collisionInfo)
    {

    }

}
