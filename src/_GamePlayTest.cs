using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds no state, and both Unity callbacks have empty bodies.
/// </summary>
public class _GamePlayTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
