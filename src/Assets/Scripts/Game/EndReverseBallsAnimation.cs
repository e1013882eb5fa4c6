/*
 * Wraps the object's Animation: startReverse plays its default clip, handleEndAnimation stops it,
 * and stopReverse returns the object to its parent's origin.
 */
using UnityEngine;

public class EndReverseBallsAnimation : MonoBehaviour
{	
	private Animation m_animation;
	
	void Start ()
	{
		m_animation = gameObject.GetComponent<Animation>();
	}
	
	void Update ()
	{	
		
	}
	
	public void startReverse()
	{
		m_animation.Play();
	}
	
	public void stopReverse()
	{
		transform.localPosition = Vector3.zero;
	}
	
	public void handleEndAnimation()
	{
		m_animation.Stop();
	}
}
