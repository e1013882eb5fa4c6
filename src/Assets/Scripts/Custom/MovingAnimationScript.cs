using UnityEngine;

public class MovingAnimationScript : MonoBehaviour {

	private Vector3 m_startScale;

	public Vector3 m_animScale = new Vector3(45f,510f,1f);
	// Use this for initialization
	void Start () {
	
		m_startScale = transform.localScale;
	}
	
	    // Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Release restores the scale saved in Start, undoing m_animScale.
	/// </summary>
	void OnPress(bool pressed){

		if (pressed) {
			transform.localScale = m_animScale;
		} else {
			transform.localScale = m_startScale;
		}

	}
}
