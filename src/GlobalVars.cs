using UnityEngine;

/// <summary>
/// Holds scene camera references for other components to read.
/// </summary>
public class GlobalVars : MonoBehaviour {
	public GameObject cam;

	public Camera Mcamera;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
