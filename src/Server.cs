/*
 * Runs the host side of a networked game as a coroutine that follows GameMgr's CurrentGameState.
 * It waits during configuration, admits queued players on Starting, and waits while the game runs.
 * On End it notifies each accepted player and destroys every Client object's network view. The
 * cycle repeats while the component stays enabled, and it shares mJoinQueue and mPlayers with the
 * accept and disconnect handlers.
 */
using UnityEngine;
using Common;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(NetworkView))]
public class Server : MonoBehaviour
{	
	protected List<NetworkPlayer> mJoinQueue = new List<NetworkPlayer>();
	protected List<NetworkPlayer> mPlayers = new List<NetworkPlayer>();

	public System.Collections.IEnumerator OnServerStart()
	{
		Debug.Log("Server started");
		yield return null;
		GameMgr.Ref.CurrentGameState = GameState.WaitingForConfigure;

		// Each wait loop yields one frame per check, so state changes made elsewhere are seen on
		// the next frame.
		do
		{	
			/*
			 * 
			 * GAME LOOP BIG CYCLE!!
			 * 
			 * */
			while(GameMgr.Ref.CurrentGameState == GameState.WaitingForConfigure) {
				yield return null;
			}

			// If the state leaves WaitingForConfigure for anything but Starting, queued players
			// are not admitted in this pass.
			if (GameMgr.Ref.CurrentGameState == GameState.Starting) 
			{
				foreach (NetworkPlayer player in mJoinQueue)
				{
					AcceptPlayer(player);
				}
				// The queue is cleared after the loop rather than inside it, because changing a
				// list during foreach throws.
				mJoinQueue.Clear();

				GameMgr.Ref.CurrentGameState = GameState.Running;
			}
			
			while(GameMgr.Ref.CurrentGameState == GameState.Running) {
				yield return null;
			}
			
			if (GameMgr.Ref.CurrentGameState == GameState.End) 
			{
				foreach (NetworkPlayer player in mPlayers)
				{
					networkView.RPC("OnPostGame", player, new object[] { });
				}
				
				UnityEngine.Object[] clients = FindObjectsOfType(typeof(Client));
				foreach (Client client in clients)
				{
					// Buffered RPCs for the view are removed before its object is destroyed across
					// the network.
					Network.RemoveRPCs(client.networkView.viewID);
					Network.Destroy(client.networkView.viewID);
				}
									
				mPlayers.Clear();	
			}

			while(GameMgr.Ref.CurrentGameState == GameState.End) {
				yield return null;
			}

		} while (enabled);
	}
	
	public virtual void OnPlayerDisconnected(NetworkPlayer player)
	{
		mPlayers.Remove(player);
		Network.RemoveRPCs(player);
		Network.DestroyPlayerObjects(player);
	}

	public virtual void AcceptPlayer(NetworkPlayer player)
	{
		Debug.Log("Server::AcceptPlayer");
		mPlayers.Add(player);
		networkView.RPC("OnJoinAccepted", player, new object[] { });
	}

	private void OnFailedToConnect() {
		Debug.Log("failedToConnect");
	}

}
