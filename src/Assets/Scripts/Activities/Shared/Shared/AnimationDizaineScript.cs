/*
 * Animates a clickable bar sprite through a fixed sequence of image names: forward when pressed,
 * and backward when StartTenToBar is called. It can also play a short wobble rotation. Update
 * drives all three animations by polling Time.time. The two sprite animations share one frame
 * index, so each start method resets it. Starting either sprite animation cancels a running
 * rotation, disables the BoxCollider and reports a sound name through onSoundToTell; reaching
 * frame 0 stops that animation and fires its end callback.
 */
using System;
using Selbenix.Framework.Interface.Image;
using UnityEngine;

public class AnimationDizaineScript : MonoBehaviour
{
	private float m_timeBarToTenAnimation = 0.4f;
	private bool m_barToTenAnimPlaying;
	/// <summary>
	/// Frame 0 is the resting image, and both sprite animations end when the index comes back to 0.
	/// </summary>
	private String[] m_spriteNameBarToTen = new string[6]{"dizaine_perles", "transfo4", "transfo3", "transfo2", "transfo1","transfo0"};
	private LocalizedImage m_localizedImage;
	private Color m_startColor;
	private float m_timeBarToTenStart;
	private float m_timeBarToTenIntermediate;
	private int m_spriteActivate;
	private bool isActivate = false;
	public System.Action onBarToTenEnd;

	private UISprite m_barSprite;

	private float m_timeTenToBarAnimation = 0.4f;
	private bool m_tenToBarAnimPlaying;
	private float m_timeTenToBarStart;
	private float m_timeTenToBarIntermediate;
	public System.Action onTenToBarEnd;


	public System.Action<string> onSoundToTell;
	
	//rotate animation
	
	private bool m_rotateAnimPlaying;
	private int m_rotateDone;
	private float m_timeRotateAnimStarted;
	private Vector3 m_startLocalPosRotateAnim = Vector3.zero;
	private float m_timeRotateAnim = 0.45f;
	private Vector3 m_currentRotation = new Vector3(0, 0, 0);
	private float m_factorRotateAmplitude = 10.0f;
	private bool m_startSecondPartRotateAnim;

	// Use this for initialization
	void Start ()
	{
		transform.rotation = Quaternion.identity;
		m_currentRotation = Vector3.zero;
		m_localizedImage = gameObject.GetComponent<LocalizedImage>();
		m_barSprite = gameObject.GetComponent<UISprite>();
		// Per-frame delay is 0.4 / 6 ≈ 0.067 s. Bar-to-ten makes six image changes in about 0.4 s,
		// and ten-to-bar makes five changes in about 0.33 s.
		m_timeBarToTenIntermediate = m_timeBarToTenAnimation / (m_spriteNameBarToTen.Length);
		m_timeTenToBarIntermediate = m_timeTenToBarAnimation / (m_spriteNameBarToTen.Length);
		m_startColor = new Color(0,0,0,0); 
	}
	

	// Update is called once per frame
	void Update () {
		if (m_barToTenAnimPlaying)
		{
			//TEST IF TIME WE MUST CHANGE THE SPRITE
			if(Time.time - m_timeBarToTenStart >= m_timeBarToTenIntermediate)
			{
				// Counts 1, 2, 3, 4, 5 and then wraps to 0, which ends the animation below.
				m_spriteActivate = (m_spriteActivate + 1) % m_spriteNameBarToTen.Length;
				m_localizedImage.ChangeImage(m_spriteNameBarToTen[m_spriteActivate]);
				m_timeBarToTenStart = Time.time;
				//TEST IF ANIM IS ENDED
				if(m_spriteActivate == 0)
				{
					m_barToTenAnimPlaying = false;
					GetComponent<BoxCollider>().enabled = false;
					if (onBarToTenEnd != null)
					{
						onBarToTenEnd();
					}
				}
			}
		}
		if (m_tenToBarAnimPlaying)
		{
			//TEST IF TIME WE MUST CHANGE THE SPRITE
			if(Time.time - m_timeTenToBarStart >= m_timeTenToBarIntermediate)
			{
				// Counts down from 5 to 0. While only this animation runs, the index is at least 1
				// here, so Abs and the modulo leave the decrement unchanged.
				m_spriteActivate = Mathf.Abs((m_spriteActivate - 1) % m_spriteNameBarToTen.Length);
				m_localizedImage.ChangeImage(m_spriteNameBarToTen[m_spriteActivate]);
				m_timeTenToBarStart = Time.time;
				//TEST IF ANIM IS ENDED
				if(m_spriteActivate == 0)
				{
					m_tenToBarAnimPlaying = false;
					GetComponent<BoxCollider>().enabled = false;
					if (onTenToBarEnd != null)
					{
						onTenToBarEnd();
					}
				}
			}
		}
		if (m_rotateAnimPlaying)
		{
			// The step grows each frame. At 60 fps deltaTime ≈ 0.0167, so frame k turns k × 0.167
			// degrees, and the first frame turns 0 because the counter starts at 0.
			float currentAngle = m_rotateDone*Time.deltaTime*m_factorRotateAmplitude; 
			if(Time.time - m_timeRotateAnimStarted <= m_timeRotateAnim/2)
			{
				m_currentRotation = new Vector3(0, 0, currentAngle);		
				transform.Rotate(m_currentRotation);
				m_rotateDone++;
			}else
			{
				if(!m_startSecondPartRotateAnim)
				{
					// Restarts the counter so the return swing rotates back with the same growing
					// steps, negated.
					m_rotateDone=1;
					m_startSecondPartRotateAnim = true;
					currentAngle = m_rotateDone*Time.deltaTime*m_factorRotateAmplitude; 
				}
				m_currentRotation = new Vector3(0, 0, -currentAngle);		
				transform.Rotate(m_currentRotation);
				m_rotateDone++;
			}

			// After 0.45 s, rotation and position are restored exactly, so any net angle left by
			// uneven frame times is discarded.
			if(Time.time - m_timeRotateAnimStarted >= m_timeRotateAnim)
			{
				stopRotateAnim();
			}
		}
				
	}
	
	void OnClick()
	{

	}
	
	/// <summary>
	/// Only the press starts the animation; the release call is ignored.
	/// </summary>
	void OnPress(bool pressed)
	{
		if (pressed)
		{
			StartBarToTen();
		}
	}

	public void startRotateAnim()
	{
		m_rotateAnimPlaying = true;
		// Saved so that stopRotateAnim and both start methods can restore the position.
		m_startLocalPosRotateAnim = transform.localPosition;
		m_timeRotateAnimStarted = Time.time;
		m_rotateDone = 0;
		m_currentRotation = Vector3.zero;
		transform.rotation = Quaternion.identity;
		m_startSecondPartRotateAnim = false;
	}

	private void stopRotateAnim()
	{
		m_rotateAnimPlaying = false;
		transform.localPosition = m_startLocalPosRotateAnim;	
		m_rotateDone = 0;
		m_currentRotation = Vector3.zero;
		transform.rotation = Quaternion.identity;
	}

	public void StartTenToBar(Color col)
	{
		// Cancels a running rotation directly, restoring position and rotation without calling
		// stopRotateAnim.
		if (m_rotateAnimPlaying)
		{
			m_rotateAnimPlaying = false;
			transform.localPosition = m_startLocalPosRotateAnim;
			transform.rotation = Quaternion.identity;
		}
		// Shows the last frame at once; Update then steps back toward frame 0.
		m_spriteActivate = m_spriteNameBarToTen.Length-1;
		m_barSprite.color = col;
		m_localizedImage.ChangeImage(m_spriteNameBarToTen[m_spriteActivate]);
		GetComponent<BoxCollider>().enabled = false;
		m_tenToBarAnimPlaying = true;
		m_timeTenToBarStart = Time.time;
		if (onSoundToTell != null)
		{
			onSoundToTell(SoundNameConst.dizaineTransoPerleID);
		}
	}
	
	public void StartBarToTen()
	{
		if (m_rotateAnimPlaying)
		{
			m_rotateAnimPlaying = false;
			transform.localPosition = m_startLocalPosRotateAnim;
			transform.rotation = Quaternion.identity;
		}
		GetComponent<BoxCollider>().enabled = false;
		m_spriteActivate = 0;
		m_startColor = m_barSprite.color;
		m_barToTenAnimPlaying = true;
		m_timeBarToTenStart=Time.time;
		m_spriteActivate = 0;
		if (onSoundToTell != null)
		{
			onSoundToTell(SoundNameConst.dizaineTransoPerleID);
		}
	}

	public void setColor(Color col)
	{
		m_barSprite.color = col;
	}
	

		public void activateBoxCollider()
	{
		isActivate = true;
		GetComponent<BoxCollider>().enabled = true;
	}
	public void desactivateBoxCollider()
	{
		isActivate = false;
		GetComponent<BoxCollider>().enabled = false;
	}

	/// <summary>
	/// Reports the flag set by activateBoxCollider and desactivateBoxCollider. The animations
	/// disable the collider without changing this flag.
	/// </summary>
	public bool isBarActivate()
	{
		return isActivate;
	}
}
