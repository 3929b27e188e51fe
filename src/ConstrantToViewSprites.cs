/*
 * Each frame moves the object to the world point under a screen fraction, such as (0.5, 1) for top
 * centre, with z zero; cleared axes stay put.
 */
using UnityEngine;

public class ConstrantToViewSprites : MonoBehaviour {
	public Vector2 constrant;
	public bool X = true;
	public bool Y = true;

	// Update is called once per frame
	void Update () {
		Vector3 v = Camera.main.ScreenToWorldPoint(new Vector3(constrant.x*Screen.width,constrant.y*Screen.height));
		v.z = 0f;
		if(!X)
		{
			v.x = transform.position.x;
		}
		if(!Y)
		{
			v.y = transform.position.y;
		}
		transform.position = v;
	}
}
