/*
 * Lazily created singleton holding the game state, the sound manager, the Holdem deck and the
 * server or client game components. CreateServerGame builds the deck and starts the server on a
 * port, and OnServerInitialized attaches and starts the server game. CreateClientGame swaps to the
 * client panel and builds a local deck, so that card ids dealt by the server can be resolved.
 */
using UnityEngine;
using MyServer;
using ClientSpace;

namespace Common
{
    public class GameMgr
    {
        /// <summary>
        /// Read and incremented by each Card constructor.
        /// </summary>
        public static int NextCardId = 1;
        private static GameMgr instance;
        private GameState mGameState;


        public static GameMgr Ref
        {
            get
            {
                // Creation needs a scene object named SoundMgr; instance is assigned before the
                // nested Ref call, so that call does not recurse.
                if (instance == null)
                {
                    instance = new GameMgr();
                    GameMgr.Ref.CurrentGameState = GameState.WaitingForConfigure;

                    SoundMgr = GameObject.Find("SoundMgr").GetComponent<SoundMgr>();


                    Resources.Load("Atlas/" + Globals.CardBackAtlasName, typeof(UIAtlas));
                    Resources.Load("Atlas/" + Globals.CardAtlas1, typeof(UIAtlas));
                    Resources.Load("Atlas/" + Globals.CardAtlas2, typeof(UIAtlas));
                }
                return instance;
            }
        }

        public GameState CurrentGameState
        {
            get { return mGameState; }

            // Logs each state change.
            set
            {
                UnityEngine.Debug.Log("GameState " + value.ToString());
                mGameState = value;
            }
        }

        public ServerGame MyServerGame { get; private set; }

        public ClientGame MyClientGame { get; private set; }
        public static SoundMgr SoundMgr { get; private set; }

        public  Holdem HoldemGame { get; private set; }


        public void CreateServerGame(MyServer.BlindType _type, int _port)
        {
            HoldemGame = new Holdem(_type);
            HoldemGame.InitCards();
            CurrentGameState = GameState.WaitingForPlayers;

            NetMgr.Ref.InitServer(_port);
        }

        public void OnServerInitialized(GameObject _rootNetMgr)
        {
            GameObject.Find("PanelServer").SetActiveRecursively(true);

            // Release builds hide the debug button and the console label.
            if (!UnityEngine.Debug.isDebugBuild)
            {
                GameObject.Find("DebugBtn").SetActiveRecursively(false);
                GameObject.Find("ConsoleLabel").SetActiveRecursively(false);
            }

            // MyClientGame stays unset on this path; only the ServerGame is recorded, and it is
            // initialized with the same Holdem before it starts.
            _rootNetMgr.AddComponent<ClientGame>();
            MyServerGame = _rootNetMgr.AddComponent<ServerGame>();


            _rootNetMgr.GetComponent<ServerGame>().Init(HoldemGame);
            _rootNetMgr.GetComponent<ServerGame>().OnServerStart();
        }



        public   void CreateClientGame(GameObject _rootNetMgr)
        {
            NGUITools.SetActive(NetMgr.Ref.panelClientGame.gameObject, true);
            NGUITools.SetActive(NetMgr.Ref.panelClientMainMenu.gameObject, false);

            // The deck is built with the Regular blind type and filled before ClientGame.Init
            // copies it.
            HoldemGame = new Holdem(MyServer.BlindType.Regular);
            HoldemGame.InitCards();

            _rootNetMgr.AddComponent<ServerGame>();

            MyClientGame = _rootNetMgr.AddComponent<ClientGame>();
            _rootNetMgr.GetComponent<ClientGame>().Init( HoldemGame );
        }
    }
}
