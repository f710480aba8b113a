/*
 * Pairs a network player with a table seat; Fold and ResetSeat only change that seat's colour, and
 * the seat is fixed at construction.
 */
using UnityEngine;
using Common;
using ClientSpace;
using MyServer;

namespace ClientSpace
{
    public class InfoPlayer
    {

        string name;

        public NetworkPlayer NetPlayer { get; set; }
        public Seat Seat { get; private set; }

        public InfoPlayer( NetworkPlayer _netPlayer, Seat _seat)
        {
            NetPlayer = _netPlayer;
            Seat = _seat;
        }

        public void Fold()
        {
            Seat.FoldSeatColor();
        }

        public void ResetSeat()
        {
            Seat.NormalSeatColor();
        }
    }
}
