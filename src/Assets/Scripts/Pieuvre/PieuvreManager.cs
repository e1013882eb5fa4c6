/*
 * Plays a two-part octopus erase animation, left to right or right to left, and tells listeners
 * when each part ends. Each start method plays its clip and records it in m_currentAnim.
 * handleEraseFirstPartEnd reads that record to move the container to the matching place and show
 * only the third sprite, then clears it. handleEraseSecondPartEnd notifies listeners and calls
 * Initialize, which stops playback and returns the container to its starting position.
 */
using UnityEngine;
using System;

public class PieuvreManager : MonoBehaviour {

	private Animation m_animations;


	private enum PieuvreAnimEnum{
		None,firstPartEraseLTR,secondPartEraseLTR,firstPartEraseRTL,secondPartEraseRTL
	}

	private PieuvreAnimEnum m_currentAnim;
	[SerializeField]
	private GameObject m_pieuvreContainer;

	public Action onEraseFirstPartEnd;

	public Action onEraseSecondPartEnd;

	[SerializeField]
	private UISprite[] m_listSprite;

	private Vector3 m_containerLocalPositionInitiale = new Vector3(-780f,0f,0f);


	// Use this for initialization
	void Start () {
		m_animations = GetComponent<Animation> ();
		m_pieuvreContainer.transform.localPosition = m_containerLocalPositionInitiale;
		// Only the first sprite is shown at the start.
		for (int i = 0; i < m_listSprite.Length; i++) {
			if (i != 0) {
				m_listSprite [i].gameObject.SetActive (false);
			} else {
				m_listSprite [i].gameObject.SetActive (true);
			}
		}
	}

	public void Initialize(){
		
		m_animations.Stop ();
		m_pieuvreContainer.transform.localPosition = m_containerLocalPositionInitiale;
		m_currentAnim = PieuvreAnimEnum.None;
	}

	// Update is called once per frame
	void Update () {

	}
	public void startEraseFirstPartLTRAnimation(){
		for (int i = 0; i < m_listSprite.Length; i++) {
			if (i != 0) {
				m_listSprite [i].gameObject.SetActive (false);
			} else {
				m_listSprite [i].gameObject.SetActive (true);
			}
		}
		// This start also resets the sprites so the first one is the only one visible.
		m_animations.Play ("PieuvreEraseFirstPartLTR");
		m_currentAnim = PieuvreAnimEnum.firstPartEraseLTR;
	}

	public void startEraseSecondPartLTRAnimation(){
		m_animations.Play ("PieuvreEraseSecondPartLTR");
		m_currentAnim = PieuvreAnimEnum.secondPartEraseLTR;
	}

	public void startEraseFirstPartRTLAnimation(){
		m_animations.Play ("PieuvreEraseFirstPartRTL");
		m_currentAnim = PieuvreAnimEnum.firstPartEraseRTL;
	}

	public void startEraseSecondPartRTLAnimation(){
	
		m_animations.Play ("PieuvreEraseSecondPartRTL");
		m_currentAnim = PieuvreAnimEnum.secondPartEraseRTL;
	}

	public void handleEraseFirstPartEnd(){

		m_animations.Stop ();

		// If no first-part start was recorded, the container and sprites stay as they are and only
		// the listeners are notified.
		if (m_currentAnim == PieuvreAnimEnum.firstPartEraseLTR) {
			m_pieuvreContainer.transform.localPosition = new Vector3 (-65f, 0f, -10f);
		
			for (int i = 0; i < m_listSprite.Length; i++) {
				if (i != 2) {
					m_listSprite [i].gameObject.SetActive (false);
				} else {
					m_listSprite [i].gameObject.SetActive (true);
				}
			}
		}else if (m_currentAnim == PieuvreAnimEnum.firstPartEraseRTL) {
			m_pieuvreContainer.transform.localPosition = new Vector3 (195f, 0f, -10f);

			for (int i = 0; i < m_listSprite.Length; i++) {
				if (i != 2) {
					m_listSprite [i].gameObject.SetActive (false);
				} else {
					m_listSprite [i].gameObject.SetActive (true);
				}
			}
		}

		if (onEraseFirstPartEnd != null) {
			onEraseFirstPartEnd.Invoke ();
		}
		m_currentAnim = PieuvreAnimEnum.None;
	}

	public void handleEraseSecondPartEnd(){

		if (onEraseSecondPartEnd != null) {
			onEraseSecondPartEnd.Invoke ();	
		}
		// Listeners run before Initialize stops the animation and moves the container back to its
		// start position.
		Initialize ();
	}

	public Vector3 getPieuvrePosition(){

		return m_pieuvreContainer.transform.position;
	}
}
