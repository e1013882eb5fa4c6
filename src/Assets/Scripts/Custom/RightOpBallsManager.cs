/*
 * Manages a row of ball widgets. Start wires each ball's events once, and the manager passes them
 * on through its own public callbacks. The activity calls in to set ball colours, positions and
 * pacman animations. A shared counter, m_currentBallsDisplay, holds how many balls are shown: the
 * display, add, reset and static-pacman methods change it, and the "all displayed balls" loops
 * read it. Each count also moves the container to its own offset. Initialize sets the mode that
 * the drop handling and setElementsOnBalls read.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Selbenix.Framework.Audio;
using Selbenix.Framework;



public class RightOpBallsManager : MonoBehaviour {

	[SerializeField] private BallsScript[] m_listBalls;
	[SerializeField] private UISprite m_areaBalls;
	
	/// <summary>
	/// Count of shown balls. It is the base index for addOneBall and startNextStaticPacman, and the
	/// loop bound for the all-ball animations.
	/// </summary>
	private int m_currentBallsDisplay;

	private ACTIVITY_MODE_ENUM m_currentMode;
	private LocalizedAudioResource m_soundResource;

	[SerializeField] private Transform m_positioningContainer;
	
	[SerializeField] private EndReverseBallsAnimation m_reverseAnimation;

	[SerializeField] private HelpHandAnimation m_helpHand;
	private bool m_hasToPlayHelpHand;

	public System.Action<int> onBallArrived;
	public System.Action<int> onBallClicked;
	public System.Action<int> onPacmanArrived;
	public System.Action<int> onPacmanHaveEaten;
	public System.Action<int> onPacmanExploded;

	public System.Action onAspirate;

	/// <summary>
	/// Index of the next ball to play the static eating animation. Initialize resets it to 0, and
	/// each startNextStaticEatingPacman call moves it up by one.
	/// </summary>
	private int m_ballWhoAte;



	/// <summary>
	/// Local positions for the last ball of an odd count, indexed by (count - 1) / 2. For example,
	/// count 7 uses entry 3, (130.5, .5, 0).
	/// </summary>
	private Vector3[] m_ballsIntermediatePosition = new Vector3[] 
	{ 
		new Vector3(.5f,	.5f,	0f), 
		new Vector3(40.5f,  .5f,	0f), 
		new Vector3(85.5f, .5f,	0f), 
		new Vector3(130.5f, .5f,	0f), 
		new Vector3(175.5f, .5f,	0f) 
	};
	
	/// <summary>
	/// Container offsets indexed by count % 10, so a count of 10 reuses entry 0.
	/// </summary>
	private Vector3[] m_containerIntermediatePosition = new Vector3[] 
	{ 
		new Vector3(0f,		-100f,	0f), 
		new Vector3(0f,		-100f,	0f), 
		new Vector3(0f,		-100f,	0f), 
		new Vector3(-20f,	-100f,	0f), 
		new Vector3(-23f,	-100f,	0f), 
		new Vector3(-43f,	-100f,	0f), 
		new Vector3(-45f,	-100f,	0f), 
		new Vector3(-65f,	-100f,	0f), 
		new Vector3(-68f,	-100f,	0f), 
		new Vector3(-88f,	-100f,	0f) 
	};

	/// <summary>
	/// Colour channels are given as 0-255 and divided by 255 to get Unity's 0-1 range.
	/// </summary>
	private Color m_areaColorBleu = new Color(152f, 200f, 255f) / 255f;


	void Start() {

		// playSound needs this component, so any sound event must come after Start.
		m_soundResource = gameObject.AddComponent<LocalizedAudioResource>();

			
		for (int i = 0; i < m_listBalls.Length; i++) 
		{
			m_listBalls[i].onBallDropAction += handleOnDrop;
			m_listBalls[i].onBallArrived += handleBallArrived;
			m_listBalls[i].onBallClicked += handleBallClicked;
			m_listBalls[i].onPacmanArrived += handlePacmanArrived;
			m_listBalls[i].onPacmanHaveEaten += handlePacmanHaveEaten;
			m_listBalls[i].onPacmanExploded += handlePacmanExploded;
			m_listBalls[i].onAspirate += handleAspirate;
			
			m_listBalls[i].onSoundToTell += handleSoundToTell;
			m_listBalls[i].onCligneStarted += startHandAnim;
		}
		
		// The help hand starts armed. startHandAnim then toggles this flag on each blink start.
		m_hasToPlayHelpHand = true;
	}

	public void Initialize(Selbenix.Framework.ACTIVITY_MODE_ENUM mode) {
		
		m_currentMode = mode;

		m_ballWhoAte = 0;
		
		for (int i = 0; i < m_listBalls.Length; i++)
		{
			// Ball ids start at 20. startAspirationAnim subtracts 20 and ResetBallByID takes the
			// id modulo 10 to get back to the array index.
			m_listBalls[i].Initialize(20+i);
		}

		for (int i = 0; i < m_listBalls.Length; i++)
		{
			m_listBalls[i].setOtherScriptForNone();
		}

		if (m_helpHand != null)
			m_helpHand.Initialize();

		m_hasToPlayHelpHand = true;
	}

	private void handleSoundToTell(string sound) {

		playSound(sound);
	}

	void Update() {


		
	}


	/// <summary>
	/// In Challenge1 drops never reposition balls. In the other modes the dropped count goes to
	/// modifyPositionOf.
	/// </summary>
	private void handleOnDrop(int numb, bool startAnimCh2) {

		if (m_currentMode == ACTIVITY_MODE_ENUM.Challenge1) return;

		modifyPositionOf(numb);
		
	}

	/// <summary>
	/// Only the odd counts 1, 3, 5 and 7 move a ball: ball numb-1 goes to slot (numb-1)/2, so 5
	/// moves ball 4 to slot 2. Every other value leaves positions unchanged.
	/// </summary>
	private void modifyPositionOf(int numb) {

		switch (numb) 
		{
		case 1:
			m_listBalls[0].setlocalPosition(m_ballsIntermediatePosition[0]);
			m_listBalls[0].modifyLocalPosition(m_ballsIntermediatePosition[0]);
			break;
		case 3:
			m_listBalls[2].setlocalPosition(m_ballsIntermediatePosition[1]);
			m_listBalls[2].modifyLocalPosition(m_ballsIntermediatePosition[1]);
			break;
		case 5:
			m_listBalls[4].setlocalPosition(m_ballsIntermediatePosition[2]);
			m_listBalls[4].modifyLocalPosition(m_ballsIntermediatePosition[2]);
			break;
		case 7:
			m_listBalls[6].setlocalPosition(m_ballsIntermediatePosition[3]);
			m_listBalls[6].modifyLocalPosition(m_ballsIntermediatePosition[3]);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Colours the ball at count + indexMin and then increments the count. For example, count 2
	/// with indexMin 3 colours ball 5. It refuses once the count is 10.
	/// </summary>
	public bool addOneBall(Color col, int indexMin) {

		if (m_currentBallsDisplay == 10) 
		{
			return false;
		}

		m_listBalls[m_currentBallsDisplay+indexMin].setColor(col);

		m_currentBallsDisplay++;

		return true;
	}
	
	/// <summary>
	/// Same layout as setBallsToDisplayAt, except the shown balls play a scale animation with the
	/// count's colour instead of taking it at once.
	/// </summary>
	public void setBallsToDisplayAtWithAnim(int numb) {
		
		m_currentBallsDisplay = numb;
		
		m_positioningContainer.localPosition = m_containerIntermediatePosition[numb % 10];
		
		for (int i = 0; i < m_listBalls.Length; i++) 
		{
			if (i < numb)
			{
				m_listBalls[i].resetlocalPosition();
				m_listBalls[i].StartScaleAnim(ColorConst.GetNumberColor(numb));
			} 
			else 
			{
				m_listBalls[i].resetBall();
			}
		}
		
		modifyPositionOf(numb);
		
	}

	public void setBallsToDisplayAt(int numb) {

		// Any running reverse animation is stopped first, before the balls are laid out again.
		if (m_reverseAnimation != null) m_reverseAnimation.stopReverse();

		m_currentBallsDisplay = numb;

		m_positioningContainer.localPosition = m_containerIntermediatePosition[numb % 10];

		for (int i = 0; i < m_listBalls.Length; i++) 
		{
			if (i < numb)
			{
				m_listBalls[i].resetlocalPosition();
				m_listBalls[i].setColor(ColorConst.GetNumberColor(numb));
			} 
			else 
			{
				m_listBalls[i].resetBall();
			}
		}

		// Runs after the loop because resetlocalPosition would otherwise undo the odd-count
		// placement.
		modifyPositionOf(numb);
		
	}

	public void resetBallsToDisplay() {

		m_currentBallsDisplay = 0;

		m_positioningContainer.localPosition = m_containerIntermediatePosition[0];
		
		foreach (BallsScript bs in m_listBalls) 
		{
			bs.resetBall();
		}
	}

	public void setAllBallsColor(int numb) {

		for (int i = 0; i < m_currentBallsDisplay; i++) 
		{
			m_listBalls[i].setColor(ColorConst.GetNumberColor(numb));
		}
	}

	/// <summary>
	/// Hides balls 0 to indexMax-1. Later balls keep their colour.
	/// </summary>
	public void setBallsInvisibleTill(int indexMax) 
	{

		for (int i = 0; i < indexMax; i++) {
			
			m_listBalls[i].setColor(ColorConst.GetInvisibleColor());
		}
	}

	/// <summary>
	/// The test i &gt; indexMin - 1 is i &gt;= indexMin, so indexMin 4 hides ball 4 and every ball
	/// after it.
	/// </summary>
	public void setBallsInvisibleFromEndTill(int indexMin) {

		for (int i = 0; i < m_listBalls.Length; i++) 
		{
			if (i > indexMin - 1) 
			{
				m_listBalls[i].setColor(ColorConst.GetInvisibleColor());
			}
		}
	}

	public void SendBallAnim(Vector3 targetPos, int indexToMove) {

		m_listBalls[indexToMove].StartSimpleMovementAnimation(targetPos);
	}

	public void SendBallPacManAnim(GameObject targetBall, int indexToMove) {
		
		m_listBalls[indexToMove].StartPacmanAnimation(targetBall);
	}


	private void handleBallArrived(int id) {

		if (onBallArrived != null) onBallArrived(id);
	}


	private void handleBallClicked(int id) {

		if (onBallClicked != null) onBallClicked(id);
	}
	
	private void handlePacmanArrived(int id) {
		
		if (onPacmanArrived != null) onPacmanArrived(id);
	}
	
	private void handlePacmanHaveEaten(int id) {
		
		if (onPacmanHaveEaten != null) onPacmanHaveEaten(id);
		
	}

	private void handlePacmanExploded(int id) {
		
		if (onPacmanExploded != null) onPacmanExploded(id);
		
	}

	public void ResetBallByID(int id) {

		// Maps a ball id back to its array index, so id 23 becomes 3. The displayed count then
		// drops by one.
		id %= 10;
		
		m_listBalls[id].resetBall();
		
		m_listBalls[id].setOtherScriptForNone();

		m_currentBallsDisplay--;
		
	}

	public void startAllBallClignePacmanAnim() {
		
		for (int i = 0; i < m_currentBallsDisplay; i++)
		{
			if (i < m_currentBallsDisplay) 
			{
				m_listBalls[i].startPacmanCligneAnim();
			}
		}
	}

	public void startAspirationAnim(Vector3 toTarget, int id) {

		// Accepts ids 20 to 28, which are array indices 0 to 8. Any other id is only logged.
		if (id >= 20 && id <= (20 + 8) )
		{
			m_listBalls[id - 20].startAspirateAnim(toTarget);
		} 
		else 
		{
			Debug.Log("ID BALL NON RECONNU");
		}

	}

	public void startAllBallHappyPacmanAnim() {

		playSound(SoundNameConst.pacmanHappy2ID);

		for (int i = 0; i < m_currentBallsDisplay; i++)
		{
			if (i < m_currentBallsDisplay) 
			{
				m_listBalls[i].startHappyPacmanAnim();
			}
		}
	}
	
	public void startAllBallExplosionPacmanAnim() {
		
		// Each ball draws its own offset in [0, 0.5] so the explosions do not start together.
		float offset = UnityEngine.Random.Range(0f, 0.5f);

		for (int i = 0; i < m_currentBallsDisplay; i++)
		{
			if (i < m_currentBallsDisplay) 
			{
				offset = UnityEngine.Random.Range(0f, 0.5f);
				m_listBalls[i].startExplosionPacmanAnim(offset);
			}
		}
	}

	/// <summary>
	/// The first display balls are set to the repu state and the rest are reset. An odd display
	/// also places the last ball, so 9 uses slot 4.
	/// </summary>
	public void setBallsToRepu(int display) {

		for (int i = 0; i < m_listBalls.Length; i++) {
			
			if (i < display) 
			{
				m_listBalls[i].setToRepu();
			} 
			else 
			{
				m_listBalls[i].resetBall();
			}
		}
		
		m_currentBallsDisplay = display;
		
		if (display % 2 == 1) 
		{
			m_listBalls[display-1].setlocalPosition(m_ballsIntermediatePosition[(display - 1) / 2]);
		}
	}

	/// <summary>
	/// Moves only the container and the odd-count ball. Ball colours and the count stay as they
	/// are.
	/// </summary>
	public void setContainerAt(int index) {

		m_positioningContainer.localPosition = m_containerIntermediatePosition[index];

		if (index % 2 == 1) 
		{
			m_listBalls[index-1].setlocalPosition(m_ballsIntermediatePosition[(index - 1) / 2]);
		}
	}

	public void setElementsOnBalls() {
		
		switch (m_currentMode) 
		{
		case ACTIVITY_MODE_ENUM.Free:
			return;
		case ACTIVITY_MODE_ENUM.Challenge1:
			// In Challenge1, the first count % 10 balls are switched to click handling.
			for (int i = 0; i < m_currentBallsDisplay % 10; i++)
			{
				m_listBalls[i].setOtherScriptForClic();
			}
			break;
		case ACTIVITY_MODE_ENUM.Challenge2:
			break;
		default:
			break;
		}
		
	}

	public void enabledAreaBalls(bool enable) {
		
		m_areaBalls.enabled = enable;

		if (enable)
		{
			startAreaAnimation();
		}
		else
		{
			stopAreaAnimation();
		}

	}

	/// <summary>
	/// Returns false once the count reaches 9. The count advances only when the ball reports that
	/// its animation started.
	/// </summary>
	public bool startNextStaticPacman() {

		if (m_currentBallsDisplay == 9)
		{
			return false;
		}

		bool success = m_listBalls[m_currentBallsDisplay].StartStaticPacmanAnimation();

		if (success) 
		{
			m_currentBallsDisplay++;
		}

		return success;
	}

	public void startNextStaticEatingPacman(int targetId) {

		m_listBalls[m_ballWhoAte].startStaticEatingAnim(targetId);

		m_ballWhoAte++;
	}

	public void startAreaAnimation() {
		m_areaBalls.GetComponent<AlphaApplier>().enabled = true;

		m_areaBalls.GetComponent<Animation>().Play();

		m_areaBalls.color = m_areaColorBleu;

	}

	/// <summary>
	/// Turns the alpha applier and the animation off, then puts the sprite back to plain white at
	/// full opacity.
	/// </summary>
	public void stopAreaAnimation() {

		m_areaBalls.GetComponent<AlphaApplier>().enabled = false;

		m_areaBalls.GetComponent<Animation>().Stop();

		m_areaBalls.color = Color.white;
		m_areaBalls.alpha = 1;
	}

	public int getCurrentDisplay() {

		return m_currentBallsDisplay;
	}

	/// <summary>
	/// Returns the array field itself, so changes made by callers affect these balls.
	/// </summary>
	public BallsScript[] getBalls() {

		return m_listBalls;
	}

	/// <summary>
	/// Scans every ball, not just the counted ones. A ball qualifies if it is displayed, not left
	/// and not already blinking.
	/// </summary>
	public List<BallsScript> getClignePacmanPossible() {

		List<BallsScript> ballsPossible = new List<BallsScript>();

		for (int i = 0; i < m_listBalls.Length; i++) 
		{
			if (!m_listBalls[i].isBallLeft() && !m_listBalls[i].isBallCligneAnim() && m_listBalls[i].isBallDisplay() )
			{
				ballsPossible.Add(m_listBalls[i]);
			}
		}

		return ballsPossible;
	}

	public void handleAspirate(int id) {
		
		if (onAspirate != null) onAspirate();
	}

	/// <summary>
	/// True when at least one counted ball is not left. A count of zero or less gives false.
	/// </summary>
	public bool isBallToClignePossible() {

		if (m_currentBallsDisplay <= 0) return false;

		for (int i = 0; i < m_currentBallsDisplay; i++) 
		{
			if (!m_listBalls[i].isBallLeft()) 
			{
				return true;
			}
		}

		return false;
	}

	
	protected void playSound(string sonName) {
		
		m_soundResource.SetResourceName(sonName);
		SoundPlayer.PlaySound(m_soundResource.GetClip());
	}

	public void startReverseAnim() {

		m_reverseAnimation.startReverse();
	}


	/// <summary>
	/// The hand plays on every other blink start: the first, third and so on after Start or
	/// Initialize re-arm the flag. The flag still toggles when m_helpHand is null.
	/// </summary>
	private void startHandAnim() {

		if (m_helpHand != null && m_hasToPlayHelpHand)
		{
			m_helpHand.startAnim();
		}

		m_hasToPlayHelpHand = !m_hasToPlayHelpHand;
	}

}
