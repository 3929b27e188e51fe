/*
 * Once this object has a Canvas, turns off its sorting override and Blocker's, moves Blocker to
 * this object's parent and sibling index, then removes itself.
 */
using UnityEngine;

public class BuyInSelector : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		if(GetComponent<Canvas>() != null)
		{
			GetComponent<Canvas>().overrideSorting = false;
			Transform t = GameObject.Find("Blocker").transform;
			t.SetParent(transform.parent);
			t.SetSiblingIndex(transform.GetSiblingIndex());
			t.GetComponent<Canvas>().overrideSorting = false;
            Destroy(this);
		}
	}
}
