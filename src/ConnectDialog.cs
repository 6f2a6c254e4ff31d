using UnityEngine;
using Facebook.MiniJSON;

/// <summary>
/// All three lifecycle methods are empty, so this component has no behaviour of its own.
/// </summary>
public class ConnectDialog : MonoBehaviour 
{	
	void Awake(){
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
