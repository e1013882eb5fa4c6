/*
 * Shows a hand sprite and plays its animation when started, and hides it again with the invisible
 * colour and a stopped animation when reset or ended. Setting jouerAnim starts it once on the next
 * frame.
 */
using UnityEngine;

public class HelpHandAnimation : MonoBehaviour {

	private UISprite m_handSprite;
	private Animation m_animation;

	public bool jouerAnim;
	// Use this for initialization
	void Start () {
	
		m_handSprite = gameObject.GetComponent<UISprite> ();
		m_handSprite.color = ColorConst.GetInvisibleColor ();
		m_animation = gameObject.GetComponent<Animation> ();
	}


	public void Initialize(){

		// The null checks cover a call made before Start has cached the components.
		if (m_handSprite != null) {
			m_handSprite.color = ColorConst.GetInvisibleColor ();
		}
		if (m_animation != null) {
			m_animation.Stop ();
		}
	}
	public void startAnim(){

		m_handSprite.color = Color.white;
		m_animation.Play ();
	}

	public void handleEndAnim(){

		m_handSprite.color = ColorConst.GetInvisibleColor ();
		m_animation.Stop ();

	}

	// Update is called once per frame
	void Update () {

		// The flag is cleared after one start so the animation does not restart every frame.
		if (jouerAnim) {
			startAnim ();
			jouerAnim = false;
		}
	}
}
