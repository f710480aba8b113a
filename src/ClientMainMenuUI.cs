/*
 * Fills the connect form with defaults, then on Connect parses the port, stores the nickname in
 * NetMgr and asks NetMgr to connect, writing progress or errors to the status label.
 */
using UnityEngine;
using System;
using Common;

public class ClientMainMenuUI : MonoBehaviour
{
    public UIInput ipInputText;
    public UIInput portInputText;
    public UIInput nickNameInput;

    public UILabel statusText;

    void Start()
    {
        nickNameInput.text = SystemInfo.deviceModel;

        string myIP = Network.player.ipAddress;

        // Keeps the local address up to and including its last dot, so only the final part is left
        // to type; with no dot, LastIndexOf gives -1 and the field becomes empty.
        ipInputText.text = myIP.Substring(0, myIP.LastIndexOf('.') + 1);

        portInputText.text = "42001";
        statusText.text = string.Empty;
    }

    public void OnConnectClick()
    {
        if (portInputText.text == string.Empty)
        {
            portInputText.text = "42001";
        }

        int port = 42001;
        NetworkConnectionError error = NetworkConnectionError.NoError;

        try
        {
            // A non-numeric or out-of-range value throws here and stops the connect with a
            // message.
            port = Convert.ToInt32(portInputText.text);            
        }
        catch (Exception)
        {
            statusText.text = "Port Must be a number";
            return;
        }

        try
        {
            statusText.text = "Connecting..";
            NetMgr.Ref.ClientNickName = nickNameInput.text;
            error = GameObject.Find("NetMgr").GetComponent<NetMgr>().ConnectClient(ipInputText.text, port);

            // Only the too-many-players error gets its own message, and it stays on screen.
            if (error == NetworkConnectionError.TooManyConnectedPlayers)
            {
                statusText.text = "Error: Too many connected players";
                return;
            }
        }
        catch (Exception e)
        {
            // error keeps its last assigned value, which is still NoError if the throw came from
            // inside ConnectClient.
            statusText.text = "Error:" +error + e.ToString();
            return;
        }

        statusText.text = "Connecting..";
    }

    public void OnHelpClick()
    {
        Application.OpenURL(@"http://help.example/how-to/?app=ios");
    }

}
