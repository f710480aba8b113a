/*
 * Its constructor accepts a UI card object and keeps no state.
 */
using UnityEngine;
using Common;
using MyServer;

namespace ClientSpace
{
    public class CardClient
    {
        public CardClient(GameObject _uicard)
        {
        }
    }
}
