using UnityEngine;

/// <summary>
/// Moves its object to toPos in about 1/speet seconds, scaling from startSize to toSize and turning
/// to toRot when they are set; on arrival sends kallBakStr to kallBak and removes itself.
/// </summary>
public class SmoothTranslate : MonoBehaviour {

	/// <summary>
	/// How many are still moving.
	/// </summary>
	public static int length;

	public Vector3 toPos;
	public Quaternion toRot;
	public Vector3 toSize;
	public Vector3 startSize;
	public float speet = 1f;
	public GameObject kallBak;
	public string kallBakStr;

	private Vector3 fromPos;
	private Quaternion fromRot;
	private float time;

	void Awake () {
		length++;
	}

	void Start () {
		fromPos = transform.position;
		fromRot = transform.rotation;
	}

	void Update () {
		time += Time.deltaTime * speet;
		transform.position = Vector3.Lerp(fromPos, toPos, time);
		if (toSize != Vector3.zero) {
			transform.localScale = Vector3.Lerp(startSize, toSize, time);
		}
		if (toRot != default(Quaternion)) {
			transform.rotation = Quaternion.Lerp(fromRot, toRot, time);
		}
		if (time >= 1f) {
			if (kallBak != null && !string.IsNullOrEmpty(kallBakStr)) {
				kallBak.SendMessage(kallBakStr);
			}
			Destroy(this);
		}
	}

	void OnDestroy () {
		length--;
	}
}
