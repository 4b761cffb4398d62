/*
 * Spins the object every frame about one of its own local axes at addAmount degrees per second:
 * axis 0 turns about X, 1 about Y, and any other value about Z.
 */
using UnityEngine;

public class RotateBall : MonoBehaviour {
    public float addAmount;
    private Vector3 eular;
    public int axis;
    // Use this for initialization
    void Start () {
        eular = transform.localEulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
        switch(axis)
        {
            case 0:
                // Scaling by deltaTime keeps the speed independent of frame rate, so addAmount 90
                // gives a quarter turn each second.
                transform.Rotate(addAmount*Time.deltaTime, 0, 0,Space.Self);
                break;
            case 1:
                transform.Rotate(0, addAmount * Time.deltaTime, 0,Space.Self);
                break;
            default:
                transform.Rotate(0, 0, addAmount * Time.deltaTime, Space.Self);
                break;
        }
    }
}
