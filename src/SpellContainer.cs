using UnityEngine;

public class SpellContainer : MonoBehaviour {

	public SpellContainer()
	{
	}

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void HVRestart()
	{
	}
}
