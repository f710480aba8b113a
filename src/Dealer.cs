using UnityEngine;

/// <summary>
/// Unity adds a NetworkView to any object that gets this component.
/// </summary>
[RequireComponent (typeof(NetworkView))]
public class Dealer : MonoBehaviour {
  
	public GameObject prefabCard;
  
	// Update is called once per frame
	void Update () {
	
	}
}
