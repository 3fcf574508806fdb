using UnityEngine;

public class Ctrl : MonoBehaviour {

    public Vector3 speed;
    public Vector3 target;
    void Start () {
        // Sets a fixed starting velocity; the speed field is not used here.
        GetComponent<Rigidbody>().velocity = new Vector3(10, 0, 0);
    }

    // Update is called once per frame
    void Update () {
		
	}
}
