using UnityEngine;

/// <summary>
/// Holds no behaviour yet.
/// </summary>
public class SocialManager : MonoBehaviour {

	// Use this for initialization
	private void Start () {
		
	}
}
