/*
 * Handles Unity networking for the game. InitServer starts a server and ConnectClient joins one.
 * The Network callbacks pass the outcome to GameMgr, or reload scene 0 after a failed connection.
 * Ref finds the scene's NetMgr lazily. In debug builds, each log message is also added to the
 * ConsoleLabel text list.
 */
using UnityEngine;
using MyServer;
using Common;
using System.Net;

public class NetMgr : MonoBehaviour {
  public const string kServerArgument = "-server";

  public UIPanel panelClientMainMenu;
  public UIPanel panelClientGame;
  public bool isServer;
  public static NetMgr instance;

 
  private IPAddress mIp = null;
  private int kMaxClients = 10;
  private string mMessageLog = "LogInit";

  public static NetMgr Ref{
    get{
      if (instance == null)
        instance = (NetMgr)FindObjectOfType(typeof(NetMgr));
      return instance;
    }
  }

	void Start () {

		if (Screen.fullScreen)
		{
			Resolution[] resolutions = Screen.resolutions;
			// Leaves full screen when the last entry of Screen.resolutions is wider than 2048
			// pixels, and otherwise stays full screen.
			if (resolutions.Length > 0 && resolutions[resolutions.Length - 1].width > 2048){
				Screen.fullScreen = false;
			}else{
        Screen.fullScreen = true;
      }
		}
		Application.RegisterLogCallback(OnLog);
    Screen.sleepTimeout = SleepTimeout.NeverSleep;
    // Overrides the initial 10, so a server started after Start accepts 2 clients.
    kMaxClients = 2;
  }
	
  public void InitServer(int _port){
    Debug.Log("Server");
    Network.InitializeSecurity();
    Network.InitializeServer(kMaxClients, _port, false);
  }

  public void StopServer(){
    Network.Disconnect();
  }

  public NetworkConnectionError ConnectClient(string _ip, int _port){
    return Network.Connect(_ip, _port);
  }

  void OnFailedToConnect(NetworkConnectionError error) {
    Debug.Log("Could not connect to server: " + error);
    Application.LoadLevel(0);
  }

  void OnServerInitialized(){
    Debug.Log("Server initialized");
    GameMgr.Ref.OnServerInitialized(this.gameObject);
    Debug.Log("guidServer:" + networkView.owner.guid);
  }

  void OnConnectedToServer(){
    Debug.Log("Connected to server");
    GameMgr.Ref.CreateClientGame(this.gameObject);
	UnityEngine.Cloud.Analytics.UnityAnalytics.CustomEvent("OnConnectedToServer", null);
  }
  
  void OnLog(string message, string callStack, LogType type)
  {
    if (UnityEngine.Debug.isDebugBuild)
    {
      mMessageLog = message;
      // Needs a GameObject named ConsoleLabel carrying UILabel and UITextList whenever a debug
      // build logs.
      UILabel label = GameObject.Find("ConsoleLabel").GetComponent<UILabel>();
      label.GetComponent<UITextList>().Add(mMessageLog);
    }
  }

    public string ClientNickName { get; set; }

}
