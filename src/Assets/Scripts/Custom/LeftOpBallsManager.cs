/*
 * Lays out and animates the balls and the ten-bar of the left operand, and relays ball and bar
 * events to its own public actions. m_currentBallsDisplay holds the shown count; it picks the
 * container offset and bounds most per-ball loops. Start subscribes to the balls and bar and
 * creates the audio resource, so it must run before Initialize or any sound. The mode given to
 * Initialize decides whether balls become clickable, draggable or neither, and how drops and a
 * finished bar-to-ten animation are handled.
 */
using UnityEngine;
using System;
using Selbenix.Framework.Audio;
using Selbenix.Framework;

public class LeftOpBallsManager : MonoBehaviour {


	/// <summary>
	/// These offsets are used only for odd counts. A count n of 1, 3, 5, 7 or 9 moves ball n-1 to
	/// entry (n-1)/2; for example, count 7 puts ball 6 at (130.5, 0.5, 0).
	/// </summary>
	private Vector3[] m_ballsIntermediatePosition = {
		new Vector3 (0.5f, 0.5f, 0f),
		new Vector3 (40.5f, 0.5f, 0f),
		new Vector3 (85.5f, 0.5f, 0f),
		new Vector3 (130.5f, 0.5f, 0f),
		new Vector3 (175.5f, 0.5f, 0f)
	};
	/// <summary>
	/// There is one container offset per shown count, indexed 0 to 10; callers index it with the
	/// count directly.
	/// </summary>
	private Vector3[] m_containerIntermediatePosition = {
		new Vector3(0f,-100f,0f),
		new Vector3(0f,-100f,0f),
		new Vector3(0f,-100f,0f),
		new Vector3(-20f,-100f,0f),
		new Vector3(-23f,-100f,0f),
		new Vector3(-43f,-100f,0f),
		new Vector3(-45f,-100f,0f),
		new Vector3(-65f,-100f,0f),
		new Vector3(-68f,-100f,0f),
		new Vector3(-88f,-100f,0f),
		new Vector3(-90f,-100f,0f)
	};


	/// <summary>
	/// Components are written on a 0-255 scale and divided down to Unity's 0-1 range.
	/// </summary>
	private Color m_areaColorBleu = new Color (152f, 200f, 255f) / 255f;

	private ACTIVITY_MODE_ENUM m_currentMode;

	private LocalizedAudioResource m_soundResource;

	[SerializeField]
	private BallsScript[] m_listBalls;

	[SerializeField]
	private AnimationDizaineScript m_tenBar;

	[SerializeField]
	private UISprite m_areaBalls;

	/// <summary>
	/// Number of balls currently shown. addOneBall stops adding at 10, and ResetBallByID lowers it
	/// by one.
	/// </summary>
	private int m_currentBallsDisplay = 0;

	[SerializeField]
	private Transform m_positioningContainer;

	[SerializeField]
	private EndReverseBallsAnimation m_reverseAnimation;

	[SerializeField]
	private HelpHandAnimation m_helpHand;

	private bool m_hasToPlayHelpHand;

	public Action<int> onBallAnimCh2Start;

	public Action<int> onBallArrived;
	public Action<int> onBallClicked;

	public Action onBallTouchCh2;

	public Action onBarToTenEnd;

	public Action onTenToBarEnd;

	public Action onAspirate;

	// Use this for initialization
	void Start () {
		// Created at runtime and reused by playSound, which therefore needs Start to have run.
		m_soundResource = gameObject.AddComponent<LocalizedAudioResource> ();
		for (int i = 0; i < m_listBalls.Length; i++) {
			m_listBalls [i].onBallDropAction += handleDropAction;
			m_listBalls [i].onBallArrived += handleBallArrived;
			m_listBalls [i].onBallClicked += handleBallClicked;
			m_listBalls [i].onAspirate += handleAspirate;
			m_listBalls [i].onSoundToTell += handleSoundToTell;
			m_listBalls [i].onCligneStarted += startHandAnim;
		}
		m_hasToPlayHelpHand = true;
		m_tenBar.onBarToTenEnd += handleBarToTenEnd;
		m_tenBar.onTenToBarEnd += handleTenToBarEnd;
		m_tenBar.onSoundToTell += handleSoundToTell;
	}

	public void Initialize (ACTIVITY_MODE_ENUM mode) {
		m_currentMode = mode;

		for (int i = 0; i < m_listBalls.Length; i++) {
			// Ball i gets id i+10. startAspirationAnim maps ids 10 to 19 back to balls 0 to 9, and
			// ResetBallByID takes the id modulo 10.
			m_listBalls [i].Initialize (i + 10);
		}
		m_tenBar.desactivateBoxCollider ();
		for (int i = 0; i < m_listBalls.Length; i++) {
			m_listBalls [i].setOtherScriptForNone ();
		}
		if (m_helpHand != null) {
			m_helpHand.Initialize ();
		}
		// Re-arms the help hand so the next blink start shows it again.
		m_hasToPlayHelpHand = true;
	}

	// Update is called once per frame
	void Update () {
	}

	private void handleSoundToTell(string sound){
		playSound (sound);
	}

	private void handleDropAction(int numb, bool startAnimCh2){
		
		// In Challenge2 a drop only notifies listeners. In other modes the reported number plus
		// one goes to modifyPositionOf, which acts only if it equals the shown count.
		if (m_currentMode == ACTIVITY_MODE_ENUM.Challenge2) {
			if (onBallTouchCh2 != null) {
				onBallTouchCh2.Invoke ();
			}
		} else {
		
			modifyPositionOf (numb + 1);
		}
	}

	private void modifyPositionOf(int numb){

		// Any number other than the current count is ignored, so positions stay unchanged.
		if (m_currentBallsDisplay != numb) {
			return;	
		}

		// Only odd counts move a ball: the last shown ball, at index numb-1, goes to its
		// intermediate slot. For example, numb 3 moves ball 2 to (40.5, 0.5, 0). Even counts reach
		// default and change nothing.
		switch (numb) {
		case 1:
			m_listBalls [0].setlocalPosition(m_ballsIntermediatePosition [0]);
			m_listBalls [0].modifyLocalPosition (m_ballsIntermediatePosition [0]);
			break;
		case 3:
			m_listBalls [2].setlocalPosition(m_ballsIntermediatePosition [1]);
			m_listBalls [2].modifyLocalPosition (m_ballsIntermediatePosition [1]);
			break;
		case 5:
			m_listBalls [4].setlocalPosition(m_ballsIntermediatePosition [2]);
			m_listBalls [4].modifyLocalPosition (m_ballsIntermediatePosition [2]);
			break;
		case 7:
			m_listBalls [6].setlocalPosition(m_ballsIntermediatePosition [3]);
			m_listBalls [6].modifyLocalPosition (m_ballsIntermediatePosition [3]);
			break;
		case 9:
			m_listBalls [8].setlocalPosition(m_ballsIntermediatePosition [4]);
			m_listBalls [8].modifyLocalPosition (m_ballsIntermediatePosition [4]);
			break;
		
		default:
			break;
		}


	}

	public bool addOneBall(Color col, int indexMin){
		
		// At 10 balls nothing is added. Otherwise the ball at count plus indexMin is coloured and
		// the count rises; for example, count 3 with indexMin 0 colours ball 3.
		if (m_currentBallsDisplay == 10) {
			return false;
		}
		m_listBalls [m_currentBallsDisplay + indexMin].setColor (col);
		m_currentBallsDisplay++;
		return true;
	}

	/// <summary>
	/// Sets the balls to display at.
	/// </summary>
	/// <param name="numb">Numb.</param>
	public void setBallsToDisplayAtWithAnim(int numb){
		// The count is set first so that the modifyPositionOf call below matches it and places the
		// last ball for odd counts.
		m_currentBallsDisplay = numb;
		if (numb <= 9) {
			m_positioningContainer.localPosition = m_containerIntermediatePosition [numb];
			for (int i = 0; i < m_listBalls.Length; i++) {
				if (i < numb) {
					m_listBalls [i].resetlocalPosition ();
					m_listBalls [i].StartScaleAnim (ColorConst.GetNumberColor (numb));
				} else {
					m_listBalls [i].resetBall();
				}
			}
			m_tenBar.setColor (ColorConst.GetInvisibleColor());
			m_tenBar.desactivateBoxCollider ();
			modifyPositionOf (numb);
		} else {
		
			// For 10 or more, the bar takes colour 0 and the balls keep their state, unlike
			// setBallsToDisplayAt, which also resets them.
			m_tenBar.setColor (ColorConst.GetNumberColor (0));
		}
	}

	public void startSadPacmanAnimID(int id){

		m_listBalls [id].startSadPacmanAnim ();
	}

	public void stopSadPacmanAnimID(int id){

		m_listBalls [id].stopSadPacmanAnim ();
	}

	public void startAllBallHappyPacmanAnim(){
		playSound (SoundNameConst.pacmanHappy2ID);
		// The sound plays once, and only the balls below the shown count turn happy.
		for (int i = 0; i < m_currentBallsDisplay; i++) {
			if (i < m_currentBallsDisplay) {
				m_listBalls [i].startHappyPacmanAnim ();
			}
		}

	}

	public void setAllBallHappyPacmanAnim(){
		playSound (SoundNameConst.pacmanHappy2ID);
		for (int i = 0; i < m_currentBallsDisplay; i++) {
			if (i < m_currentBallsDisplay) {
				m_listBalls [i].setToHappy ();
			}
		}
	}



	public void startHappyPacmanAnimID(int id){

		m_listBalls [id].startHappyPacmanAnim ();
	}

	public void stopHappyPacmanAnimID(int id){

		m_listBalls [id].stopHappyPacmanAnim ();
	}

	public void startWorriedPacmanAnimID(int id){

		m_listBalls [id].startWorriedPacmanAnim();
	}

	public void stopWorriedPacmanAnimID(int id){

		m_listBalls [id].stopWorriedPacmanAnim ();
	}
	public void setBallToSadId(int id){

		m_listBalls [id].setToSad();
	}

	public void setBallToSimpleBallId(int id){

		m_listBalls [id].setToSimpleBall();
	}

	public void setBallsToDisplayAt(int numb){
		if (m_reverseAnimation != null) {
			// Any running reverse animation is stopped before the layout is rebuilt.
			m_reverseAnimation.stopReverse ();
		}
		m_currentBallsDisplay = numb;
		if (numb <= 9) {
			m_positioningContainer.localPosition = m_containerIntermediatePosition [numb];
			for (int i = 0; i < m_listBalls.Length; i++) {
				if (i < numb) {
					m_listBalls [i].resetlocalPosition ();
					m_listBalls [i].setColor (ColorConst.GetNumberColor (numb));
				} else {
					m_listBalls [i].resetBall();
				}
			}
			m_tenBar.setColor (ColorConst.GetInvisibleColor());
			m_tenBar.desactivateBoxCollider ();
			modifyPositionOf (numb);
		} else {

			m_tenBar.setColor (ColorConst.GetNumberColor (0));
			// For 10 or more, the bar stands for the ten and every ball is reset.
			for (int i = 0; i < m_listBalls.Length; i++) {
				m_listBalls [i].resetBall();
			}
		}
	}

	public void set10BallsToDisplayCh1(){
		m_currentBallsDisplay = 10;
		m_positioningContainer.localPosition = m_containerIntermediatePosition [10];
		for (int i = 0; i < m_listBalls.Length; i++) {
			m_listBalls [i].resetlocalPosition();
			m_listBalls [i].setColor (ColorConst.GetNumberColor (0));

			// All balls become clickable here. set10BallsToDisplayCh2 builds the same layout with
			// no interaction.
			m_listBalls [i].setOtherScriptForClic ();
		}
		m_tenBar.setColor (ColorConst.GetInvisibleColor());
		m_tenBar.desactivateBoxCollider ();
	}

	public void setBallsOtherScriptToNone(){

		for (int i = 0; i < m_listBalls.Length; i++) {
			m_listBalls [i].setOtherScriptForNone ();
		}
	}

	public void resetBallsToDisplay(){
		m_currentBallsDisplay = 0;
		m_positioningContainer.localPosition = m_containerIntermediatePosition [0];
		m_tenBar.setColor (ColorConst.GetInvisibleColor());

		foreach (BallsScript ball in m_listBalls) {
			ball.resetBall ();
		}
	}

	public void setAllBallsInivisible(){
		foreach (BallsScript ball in m_listBalls) {
			ball.setColor (ColorConst.GetInvisibleColor());
		}
	}

	public void setAllBallsColor(int numb){
		for (int i = 0; i < m_currentBallsDisplay; i++) {
			m_listBalls [i].setColor (ColorConst.GetNumberColor (numb));
		}
	}

	public void startAllBallClignePacmanAnim(){

		for (int i = 0; i < m_currentBallsDisplay; i++) {
			if (i < m_currentBallsDisplay) {
				m_listBalls [i].startPacmanCligneAnim ();
			}
		}
	}

	public void SendBallAnim(Vector3 targetPos, int indexToMove){
		m_listBalls [indexToMove].StartSimpleMovementAnimation (targetPos);
	}

	private void handleBallArrived(int id){
	
		if (onBallArrived != null) {
			onBallArrived.Invoke (id);
		}
	}

	public void SendBallAnimFrom(Vector3 targetPos, int indexToMove){
		m_listBalls [indexToMove].StartSimpleMovementAnimationFrom (targetPos);
	}

	private void handleBallClicked(int id){

		if (onBallClicked != null) {
			onBallClicked.Invoke (id);
		}
	}

	private void handleBarToTenEnd(){

		// Challenge1 gets clickable balls and every other mode gets the non-interactive layout.
		// Listeners are notified only after the layout is set.
		if (m_currentMode == ACTIVITY_MODE_ENUM.Challenge1) {
			set10BallsToDisplayCh1 ();
		} else {
			set10BallsToDisplayCh2 ();
		}
		if (onBarToTenEnd != null) {
			onBarToTenEnd.Invoke ();
		}
	}

	public void set10BallsToDisplayCh2(){
		m_currentBallsDisplay = 10;
		m_positioningContainer.localPosition = m_containerIntermediatePosition [10];
		for (int i = 0; i < m_listBalls.Length; i++) {
			m_listBalls [i].resetlocalPosition();
			m_listBalls [i].setColor (ColorConst.GetNumberColor (0));
			m_listBalls [i].setOtherScriptForNone ();
		}
		m_tenBar.setColor (ColorConst.GetInvisibleColor());
		m_tenBar.desactivateBoxCollider ();
	}

	public void ResetBallByID(int id){
		// Folds an id into an index, so 13 and 3 both reset ball 3. The count drops by one on each
		// call.
		id %= 10;

		m_listBalls[id].resetBall ();
		m_listBalls[id].setOtherScriptForNone();
		m_currentBallsDisplay--;
	}

	public void setContainerAt(int index){
		m_positioningContainer.transform.localPosition = m_containerIntermediatePosition [index];
		// For an odd index, the ball just before it moves to its intermediate slot; for example,
		// index 5 moves ball 4 to entry 2. An even index moves only the container.
		if (index % 2 == 1) {
			m_listBalls[index - 1].setlocalPosition(m_ballsIntermediatePosition[((index-1)/2)]);
		}
	}

	public void startAspirationAnim(Vector3 toTarget, int id){

		// Ids 10 to 19 match the ids given in Initialize and map to balls 0 to 9; any other id is
		// only logged.
		if (id >= 10 && id <= 19) {
			m_listBalls [id - 10].startAspirateAnim (toTarget);
		} else {
			Debug.Log ("ID BALL NON RECONNU");
		}


	}
	public void startBarToTenAnim(){
		m_tenBar.StartBarToTen ();
	}


	public void setElementsOnBalls(){

		switch (m_currentMode) {
		case ACTIVITY_MODE_ENUM.Free:
			break;
		case ACTIVITY_MODE_ENUM.Challenge1:
			// With ten shown, only the bar becomes clickable. With fewer, the bar is off and the
			// shown balls become clickable.
			if (m_currentBallsDisplay == 10) {
				m_tenBar.activateBoxCollider ();
			} else {
				m_tenBar.desactivateBoxCollider();
				for (int i = 0; i < m_currentBallsDisplay % 10; i++) {
					m_listBalls [i].setOtherScriptForClic ();
				}
			}
			break;
		case ACTIVITY_MODE_ENUM.Challenge2:
			m_tenBar.desactivateBoxCollider ();
			// For counts 0 to 10 the modulo leaves the count unchanged, so each shown ball becomes
			// draggable.
			for (int i = 0; i < m_currentBallsDisplay % 11; i++) {
				m_listBalls [i].setOtherScriptForDrag ();
			}
			break;

		}
	}

	public void enabledAreaBalls(bool enable){
	
		m_areaBalls.enabled = enable;
		// Enabling starts the area's alpha animation in blue. Disabling restores white at full
		// alpha.
		if (enable) {
			startAreaAnimation ();
		} else {
			stopAreaAnimation ();
		}
	}

	public void startTenToBarAnim(){
		m_tenBar.StartTenToBar (ColorConst.GetNumberColor (10));
	}

	public void handleTenToBarEnd(){

		if (onTenToBarEnd != null) {
			onTenToBarEnd.Invoke ();	
		}
	}

	public void startAreaAnimation(){
		m_areaBalls.GetComponent<AlphaApplier> ().enabled = true;
		m_areaBalls.GetComponent<Animation> ().Play();
		m_areaBalls.color = m_areaColorBleu;
	}

	public void stopAreaAnimation(){
		m_areaBalls.GetComponent<AlphaApplier> ().enabled = false;
		m_areaBalls.GetComponent<Animation> ().Stop();
		m_areaBalls.color = Color.white;
		m_areaBalls.alpha = 1f;
	}

	public int getCurrentDisplay(){

		return m_currentBallsDisplay;
	}

	public BallsScript[] getBalls(){

		return m_listBalls;
	}

	public void startFalseStartAnim(Vector3 targetPos){

		// Scans from the last ball down and animates only the first ball that is shown and neither
		// dragged nor gone, so at most one ball moves.
		for (int i = m_listBalls.Length - 1; i >= 0; i--) {
			if (!m_listBalls [i].isBallDrag () && !m_listBalls[i].isBallLeft () && m_listBalls[i].isBallDisplay()) {
				m_listBalls [i].startFalseStartAnim (targetPos);
				break;
			}
		}

	}

	public System.Collections.Generic.List<BallsScript> getClignePacmanPossible(){
		System.Collections.Generic.List<BallsScript> list = new System.Collections.Generic.List<BallsScript> ();
		// While the bar is active the list stays empty. Otherwise it holds each shown ball that is
		// not gone and not already blinking.
		if (!m_tenBar.isBarActivate ()) {
			for (int i = 0; i < m_listBalls.Length; i++) {
				if (!m_listBalls [i].isBallLeft () && !m_listBalls [i].isBallCligneAnim () && m_listBalls [i].isBallDisplay ()) {
					list.Add (m_listBalls [i]);
				}
			}
		}
		return list;

	}

	public void handleAspirate(int id){

		if (onAspirate != null) {
			onAspirate.Invoke ();
		}
	}
	public bool isBallToClignePossible(){


		// Starts from the shown count and subtracts each shown ball already gone. For example, 4
		// shown with 4 gone gives 0 and returns false; a count of 0 or less returns false at once.
		int nbDisplay = m_currentBallsDisplay;
		if (m_currentBallsDisplay <= 0) {
			return false;
		}
		for (int i = 0; i < m_currentBallsDisplay; i++) {
			if (m_listBalls [i].isBallLeft ()) {
				nbDisplay--;
			}
		}
		if (nbDisplay > 0) {
			return true;
		}
		return false;

	}

	public bool isBarActivate(){
	
		return m_tenBar.isBarActivate ();
	}

	public void startTenShakeAnim(){

		m_tenBar.startRotateAnim ();
	}

	protected void playSound(string sonName){
		// The resource name is set before GetClip so the clip matches the requested sound.
		m_soundResource.SetResourceName (sonName);
		SoundPlayer.PlaySound (m_soundResource.GetClip ());
	}
	public void startReverseAnim(){

		m_reverseAnimation.startReverse ();
	}

	private void startHandAnim(){
	
		if (m_helpHand != null && m_hasToPlayHelpHand) {
			m_helpHand.startAnim ();
		}
		// The flag flips on every blink start, even with no hand, so after Initialize the hand
		// plays on the first, third and fifth starts, and so on.
		m_hasToPlayHelpHand = !m_hasToPlayHelpHand;
	}
}
