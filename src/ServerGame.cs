/*
 * Server-side game session. Init builds ten seats from the tags Seat1–Seat10, creates the
 * DealerHoldem component, and prepares and shuffles the first deck. Join requests are accepted
 * right away only while the game waits for players, and otherwise go into mJoinQueue. Each
 * accepted player gets a seat, remembered by IP address, so a returning address gets the same seat
 * back if it is free. Nickname and fold RPCs find players by guid, and Deal passes the player list
 * to the dealer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Common;
using MyServer;

public class ServerGame : Server {

	private List<ClientSpace.InfoPlayer> mPokerPlayers;
	private List<Seat> mSeats;
	/// <summary>
	/// Maps an IP address to the seat that address last had.
	/// </summary>
	private Dictionary<string, Seat> mHistorySeats;
	
	// This class has all the logic to manage a game. Defines the rules for the game.
    public DealerHoldem Dealer { get; set; }

    #region Init

    public void Init(Common.Holdem _holdem) {
		
		mPokerPlayers = new List<ClientSpace.InfoPlayer>();

		mSeats = new List<Seat>();
		mHistorySeats = new Dictionary<string, Seat>();
		// Runs i from 1 to 10 for the tags Seat1–Seat10. The Seat constructor hides each one.
		for (int i = 1; i < 11; i++) {
			string visualname = "Seat" + i;
			mSeats.Add(new Seat(GameObject.FindGameObjectWithTag(visualname)));
		}		

		// Creamos el servidor de poker y mostramos un path a el.
		CreateServerHoldemGame(_holdem);
	}
    #endregion

    public void CreateServerHoldemGame(Common.Holdem _holdem) {
		
		GameObject label_server_ip_object = GameObject.FindGameObjectWithTag("ServerIp");
		UILabel label_server_ip = label_server_ip_object.GetComponent<UILabel>();
		// Shows this machine's IP address so clients can connect to it.
		label_server_ip.text = Network.player.ipAddress;
		
		Debug.Log("CreateServerHoldemGame");
		gameObject.AddComponent<DealerHoldem>();                      // Creamos un objeto con el componente dealerholdem
		// Init must come before Prepare, because Prepare reads the deck from the Holdem it stores.
		// Shuffle must follow Prepare.
		Dealer = gameObject.GetComponent<DealerHoldem>();			 // Nos quedamos con ese componente
			
        Dealer.Init(_holdem);
		Dealer.Prepare();
		Dealer.Shuffle();
	}
	
	#region ClientServerAppLogic

	// Accept player se llama cada vez que un jugador se une.
	public override void AcceptPlayer(NetworkPlayer _netPlayer) {
		
		base.AcceptPlayer(_netPlayer);
		Debug.Log("ServerGame::AcceptPlayer");
		
		// Assigna el seat del jugador.
		Seat seat;
		// A returning address gets its old seat only if that seat is still free. Otherwise
		// mSeats[1] (tag Seat2) is used if free, or else mSeats[3] (tag Seat4), and that choice
		// replaces the remembered seat.
		if (mHistorySeats.ContainsKey(_netPlayer.ipAddress) && mHistorySeats[_netPlayer.ipAddress].State == SeatState.Free) {
			seat = mHistorySeats[_netPlayer.ipAddress];
		} else {				
			if (mSeats[1].State == SeatState.Free)
				seat = mSeats[1];
			else 
				seat = mSeats[3];
			mHistorySeats[_netPlayer.ipAddress] = seat;
		}
		
		seat.State = SeatState.Occuped;

		ClientSpace.InfoPlayer infoPlayer = new ClientSpace.InfoPlayer(_netPlayer, seat);
		
		mPokerPlayers.Add(infoPlayer);
	}

	public override void OnPlayerDisconnected(NetworkPlayer _player) {
		
		base.OnPlayerDisconnected(_player);
		Debug.Log("Disconnect player " + _player.ipAddress);
		ClientSpace.InfoPlayer found = null;
		
		// Matches by guid, and a later match in the list replaces an earlier one.
		foreach (ClientSpace.InfoPlayer infoPlayer in mPokerPlayers) {
			
			if (_player.guid == infoPlayer.NetPlayer.guid) {
				found = infoPlayer;
			}
		}
		
		// A disconnect from a player with no seat is ignored.
		if (found == null) return;

		found.Seat.State = SeatState.Free;
		
		mPokerPlayers.Remove(found);
	}

    #endregion
	
	#region ClientRPCs
	
	// Se llama cuando un cliente nos pide unirse a una mesa.
	[RPC]
	public void OnClientRequestJoin(NetworkMessageInfo messageInfo)	{
		if (GameMgr.Ref.CurrentGameState == GameState.WaitingForPlayers) {

            Debug.Log("Player requested to join. Accepting.");
			AcceptPlayer(messageInfo.sender);

        } else {

			// If already started. All new requests goes to the queue.
            Debug.Log("Player requested to join. Adding to queue.");
			mJoinQueue.Add(messageInfo.sender);
		}
	}
	
	[RPC]
	public void OnClientSendClientNickName(NetworkPlayer _netPlayer, string _nickName) {

		Debug.Log("NickName " + _nickName + " received");
		foreach(ClientSpace.InfoPlayer infoPlayer in mPokerPlayers) {
			if (_netPlayer.guid == infoPlayer.NetPlayer.guid) {
				infoPlayer.Seat.VisualName = _nickName;
			}
		}		
	}
	
	[RPC]
	public void OnClientSendFold(NetworkPlayer _netPlayer) {
		
		// The fold animation plays once for each RPC, before the sender is looked up.
		ServerBoardUI boardUI = GameObject.Find("PanelServer").GetComponent<ServerBoardUI>();
		boardUI.CreateFoldedCards();

		foreach(ClientSpace.InfoPlayer infoPlayer in mPokerPlayers) {
			if (_netPlayer.guid == infoPlayer.NetPlayer.guid) {
				infoPlayer.Fold();
			}
		}
	}

	#endregion 
	
	// MANAGER FUNCS
	
	public void Deal() {

		// StartAndDeal pops two cards per player plus five for the board from the current stack.
		if (mPokerPlayers.Count > 0 )
			Dealer.StartAndDeal(mPokerPlayers);
		else {
			Debug.Log("Not enought players");
			Debug.Log("OJO QUITAR ESTO");
			Dealer.StartAndDeal(mPokerPlayers);
		}
	}
    
	private Seat GetRandomSeat() {
		
		List<Seat> RemainingSeats = new List<Seat>();
		foreach (Seat seat in mSeats) {
			if (seat.State == SeatState.Free) {
				RemainingSeats.Add(seat);
			}
		}

		// Picks evenly among free seats. If no seat is free, indexing the empty list throws.
		return RemainingSeats[UnityEngine.Random.Range(0, RemainingSeats.Count)];

	}

}
