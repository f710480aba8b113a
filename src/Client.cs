/*
 * Base client network component: when the server's OnJoinAccepted RPC arrives, it logs and calls
 * OnRPCJoinAccepted, which subclasses override.
 */
using UnityEngine;


[RequireComponent(typeof(NetworkView))]
public class Client : MonoBehaviour
{
    void Start()
    {
        
    }
	
	
    // Update is called once per frame
    void Update()
    {
    
    }


    #region RPC

    [RPC]
    void OnJoinAccepted()
    {
        Debug.Log("Server granted join access");

        OnRPCJoinAccepted();

    }

    protected virtual void OnRPCJoinAccepted()
    {}

    #endregion
}
