using UnityEngine;

public class SpawnThing : MonoBehaviour {

    public GameObject thing;

	// Use this for initialization
	void Start () {
        Instantiate(thing, transform.position, transform.rotation, gameObject.transform);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
