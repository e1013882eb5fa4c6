/*
 * Drives one ball on the board: a pearl sprite with a face sprite drawn over it that can slide to
 * a point, grow in, blink, look worried, sad or happy, eat another ball, explode, or be drawn
 * toward a point while shrinking. Each public start method sets a playing flag, a start time and
 * the first images; Update then calls the matching do method every frame until that method clears
 * its flag. Finishing steps raise the public Action callbacks so the owner can sequence play. The
 * Pacman run chains itself: movement to the target, then eating, then explosion, and finally
 * onPacmanExploded. Input goes through the DraggablePiece and BoxCollider on the same object, and
 * the setOtherScriptFor methods switch them between drag, click and none. Component lookup runs
 * once behind isInit, so Initialize or resetBall may be called before Start.
 */
using System;
using UnityEngine;
using Selbenix.Framework;
using Selbenix.Framework.Interface.Image;

/// <summary>
/// GetBasiquesElements reads the DraggablePiece with GetComponent and subscribes to its drop and
/// drag events, so the attribute makes Unity add that component whenever this script is attached.
/// </summary>
[RequireComponent(typeof(DraggablePiece))]
public class BallsScript : MonoBehaviour 
{
	//UIElements
	private UISprite m_pearlSprite;

	/// <summary>
	/// Overlay face, the second UISprite found; it is kept at m_faceLocalPos and hidden with the
	/// invisible color whenever no face should show.
	/// </summary>
	private UISprite m_faceSprite;
	
	/// <summary>
	/// Same component as m_dragScript; this reference is used to subscribe to drop/drag and to pass
	/// it the home position.
	/// </summary>
	private DraggablePiece m_draggablePiece ;

	/// <summary>
	/// Image switchers matching the two sprites, taken in the same first/second order; ChangeImage
	/// swaps the shown picture by name.
	/// </summary>
	private LocalizedImage m_pearlLocalized ;
	private LocalizedImage m_faceLocalized ;

	/// <summary>
	/// Home position captured in Start; resetBall, resetlocalPosition and the end of the explosion
	/// put the ball back here.
	/// </summary>
	private Vector3 m_initialLocalPosition;

	/// <summary>
	/// Starts equal to the home position; modifyLocalPosition replaces it and forwards it to the
	/// draggable piece.
	/// </summary>
	private Vector3 m_initialLocalIntermediatePosition;
	private Vector3 m_initiaPosition;

	private Vector3 m_initialLocalScale;
	
	/// <summary>
	/// Set by Initialize and passed to every callback; the drop callback receives only m_id % 10.
	/// </summary>
	public int m_id;

	/// <summary>
	/// The collider together with the drag script's enabled state decides which input the ball
	/// accepts; see the setOtherScriptFor methods.
	/// </summary>
	private BoxCollider m_collider;
	private DraggablePiece m_dragScript;
	
	/// <summary>
	/// Face offset relative to the ball; Update lowers its z by 0.01 per frame for each running
	/// animation, and several methods put it back to (0,0,-40).
	/// </summary>
	private Vector3 m_faceLocalPos = new Vector3(0,0,-40);

	/// <summary>
	/// Sprite scales for the pearl and face states: eating is wider than normal, happy wider still,
	/// and the pop frames the largest.
	/// </summary>
	private Vector3 m_localScalePearlNormal = new Vector3(35,35,0);
	private Vector3 m_localScalePearlEating = new Vector3(46,40,0);
	private Vector3 m_localScalePearlHappy = new Vector3(50,35,0);
	private Vector3 m_localScalePearlPop = new Vector3(54,54,0);
	
	//--------MOVEMENT ANIMATION--------
	private Vector3 m_toPosition = new Vector3();
	/// <summary>
	/// Units per second handed to Vector3.MoveTowards; for example a 3.5 unit trip at 1.75 takes 2
	/// seconds.
	/// </summary>
	private float m_simpleMovementSpeed = 1.75f;
	
	/// <summary>
	/// Raised from handleBallDrop with (m_id % 10, false), only while a handler is attached.
	/// </summary>
	public Action<int, bool> onBallDropAction;	
	public Action<int> onBallArrived;
	public Action<int> onBallClicked;

	//---Pacman animation---
	public Action<int> onPacmanArrived;
	public Action<int> onPacmanHaveEaten;
	public Action<int> onPacmanExploded;

	//---Aspiration animation---
	public Action<int> onAspirate;

	//--- Sound Handler ---
    public Action<string> onSoundToTell;

	public Action onCligneStarted;

	/// <summary>
	/// World units per second for the Pacman glide toward its target ball.
	/// </summary>
	public float m_tweenPacmanSpeed = 0.5f;
	/// <summary>
	/// Base interval for the mouth frames; because of how doPacmanAnim compares times, frames
	/// actually change every 2 × 0.07 = 0.14 s.
	/// </summary>
	private float m_changePacmanStateEvery = 0.07f;

	//---Appearance normal animation---
	private string[] m_stateNamePacman = new string[]{"pacman-semi-ouvert", "pacman-ouvert"};
	/// <summary>
	/// Frame names are picked with counter % 2, so each two-entry array alternates between its two
	/// pictures.
	/// </summary>
	private string[] m_stateNameFacePacman = new string[]{"pacman-semi-ouvert-dents", "pacman-ouvert-dents"};
	private bool m_pacmanAnimPlaying;

	/// <summary>
	/// Reported by isBallDisplay; most start methods set it, while Initialize, resetBall and the
	/// pop frames of the explosion clear it.
	/// </summary>
	private bool isDisplay;
	private float m_pacmanAnimStarted;
	
	private int m_numberOfPacmanStateAlreadyDone;
	/// <summary>
	/// Id of the ball being eaten, read from the target's BallsScript in StartPacmanAnimation and
	/// passed to onPacmanArrived and onPacmanHaveEaten.
	/// </summary>
	private int m_targetID ;

	
	/// <summary>
	/// Set when the draggable piece reports a drag and cleared on drop; read through isBallDrag.
	/// </summary>
	private bool isDrag ;
	
	
	//---Appearance 'eating' animation---
	private float m_changePacmanEatingStateAt = 0.2f;
	private string[] m_stateNamePacmanEating = new string[]{"pacman-mange", "perle"};
	private string[] m_stateNameFacePacmanEating = new string[]{"pacman-mange-dents", "pacman-repu"};
	private bool m_PacmanEatingAnimPlaying;
	private float m_pacmanEatingAnimStarted;
	private int m_numberOfPacmanEatingStateAlreadyDone;
	
	//---Appearance 'explode' animation---
	private float m_changePacmanExplodeStateAt = 0.1f;
	/// <summary>
	/// Explosion frames are shown one per 0.1 s after the shake phase; only the first step also
	/// changes the face image.
	/// </summary>
	private string[] m_stateNamePacmanExplode = new string[]{"perle", "pop-1", "pop-2","pop-3"};
	private string[] m_stateNameFacePacmanExplode = new string[]{"pacman-explose", "", "",""};
	private bool m_PacmanExplodeAnimPlaying;
	private float m_pacmanExplodeAnimStarted;
	private float m_pacmanExplode2AnimStarted;
	private int m_numberOfPacmanExplodeStateAlreadyDone;
	/// <summary>
	/// Length of the shake phase before the frames start; Initialize and resetBall set it back to
	/// 0.2.
	/// </summary>
	private float m_pacmanExplodeDuration = 0.2f;
	
	
	//---Appearance static pacman---
	private float m_changePacmanStaticStateEvery = 0.07f;
	private string[] m_stateNameStaticPacman = new string[]{"pacman-semi-ouvert", "pacman-ouvert"};
	private string[] m_stateNameFaceStaticPacman = new string[]{"pacman-semi-ouvert-dents", "pacman-ouvert-dents"};
	private bool m_pacmanStaticAnimPlaying;
	private float m_pacmanStaticAnimStarted;
	private int m_numberOfStaticPacmanStateAlreadyDone;
	
	//---Appearance 'eating' animation---
	private float m_changeStaticPacmanEatingStateAt = 0.5f;
	private string[] m_stateNameStaticPacmanEating = new string[]{"pacman-mange", "perle"};
	private string[] m_stateNameFaceStaticPacmanEating = new string[]{"pacman-mange-dents", "pacman-repu"};
	private bool m_StaticPacmanEatingAnimPlaying;
	private float m_StaticpacmanEatingAnimStarted;
	private int m_numberOfStaticPacmanEatingStateAlreadyDone;
	/// <summary>
	/// Id reported to onPacmanHaveEaten by the static eating run, given by the caller of
	/// startStaticEatingAnim.
	/// </summary>
	private int m_targetEatingID ;
	
	//---Appearance 'cligne' animation---
	private float m_stayEyesClosedDuring = 0.2f;
	/// <summary>
	/// Base open-eyes pause; startPacmanCligneAnim rebuilds it from 0.5 plus a random amount each
	/// time.
	/// </summary>
	private float m_stayEyesOpenDuring = 0.5f;
	private string[] m_stateNameFaceClignePacman = new string[]{"pacman-cligne_1", "pacman-cligne_2"};
	private bool m_pacmanCligneAnimPlaying;
	private float m_pacmanCligneAnimStarted;
	private int m_numberOfClignePacmanStateAlreadyDone;
	
	//---Appearance 'worried' animation---
	private float m_changeWorriedPacmanStateEvery = 0.2f;
	private string[] m_stateNameFaceWorriedPacman = new string[]{"pacman-inquiet_1", "pacman-inquiet_2"};
	private bool m_worriedPacmanAnimPlaying;
	/// <summary>
	/// Random jitter in [-0.01, 0.02) redrawn at every worried step, so the face changes at
	/// slightly uneven times.
	/// </summary>
	private float m_changeWorriedPacmanStateEveryRand;
	private float m_worriedPacmanAnimStarted;
	private int m_numberOfWorriedPacmanStateAlreadyDone;
	
	//---Appearance 'sad' animation---
	private string[] m_stateNameFaceSadPacman = new string[]{"pacman-triste"};
	private bool m_sadPacmanAnimPlaying;
	/// <summary>
	/// Seconds the sad shake lasts before the ball snaps back to where it started.
	/// </summary>
	private float m_sadPacmanShakeDuration = 0.5f;
	private float m_sadPacmanAnimStarted;
	private Vector3 m_sadPacmanStartLocalPos;
	
	//---Appearance 'Happy' animation---
	private string[] m_stateNameFaceHappyPacman = new string[]{"pacman-happy"};
	private bool m_happyPacmanAnimPlaying;
	private float m_happyPacmanDuration = 0.5f;
	private float m_happyPacmanAnimStarted;
	private Vector3 m_happyPacmanStartLocalPos;
	private float m_tweenScaSpeed = 100f;
	/// <summary>
	/// Seconds StartScaleAnim takes to grow the ball from almost zero to its initial scale.
	/// </summary>
	private float m_timeAppearanceAnimation = 0.5f;
	private float m_timeAppearanceStart;
	private bool m_scaleAnimPlaying;
	
	
	
	private bool m_simpleMovementPlaying;
	/// <summary>
	/// Set once the ball has started moving away (Pacman or simple movement); only Initialize and
	/// resetBall clear it. Read through isBallLeft.
	/// </summary>
	private bool isLeft ;
	
	//---False Start animation---
	private Vector3 m_toPositionFalseStart = new Vector3();
	private float m_falseStartSpeed = 0.3f;
	/// <summary>
	/// Speed used by the running false start, copied from m_falseStartSpeed at each start.
	/// </summary>
	private float m_currentFalseStartSpeed = 0.3f;
	private bool m_falseStartPlaying;
	private Vector3 m_startPositionFalseStart ;
	/// <summary>
	/// Remaining distance at which the false start stops: 90% of the distance at its start, so the
	/// ball covers only the first 10% of the way.
	/// </summary>
	private float m_distancePercentBeforeEnd;
	
	//---Aspiration animation---
	private float m_pacmanAspirationAnimDuration = 1.0f;
	private bool m_aspirationAnimPlaying;
	private Vector3 m_startPositionAspiration;
	private Vector3 m_toPositionAspiration ;
	private float m_distanceToTargetAspiration;
	private float m_aspirationAnimStarted;
	private bool m_simpleMovementFromPlaying ;
	/// <summary>
	/// Units per second for StartSimpleMovementAnimationFrom, faster than the plain simple
	/// movement.
	/// </summary>
	private float m_simpleMovementFromSpeed = 2f;
	
	private bool isInit;
	/// <summary>
	/// Scratch vector for editing one coordinate of the local position, since a Transform's
	/// position can't be changed field by field.
	/// </summary>
	private Vector3 localPosTemp;
	
	/// <summary>
	/// Captures the home local position, world position and local scale as they stand when the
	/// object first runs, and switches input off so the ball ignores presses until a
	/// setOtherScriptFor method enables it.
	/// </summary>
	void Start () 
	{ 
		if(!isInit) { 
			GetBasiquesElements();
		}
		
		m_collider.enabled = false;

		m_initialLocalPosition = this.transform.localPosition ;

		m_initialLocalIntermediatePosition = m_initialLocalPosition ;

		m_initiaPosition = this.transform.position ;

			
		m_initialLocalScale = this.transform.localScale;
	}
	//PUBLIC
	public void Initialize(int id ){
		// Prepares the ball for a new round: clears the animation flags and counters below, hides
		// both sprites at normal scale, shows the plain pearl image and turns input off. It does
		// not touch the transform, unlike resetBall.
		m_id = id ;
		
		m_faceLocalPos =  new Vector3(0,0,-40);
		
		m_simpleMovementPlaying = false ;
		m_simpleMovementFromPlaying = false ;
		m_scaleAnimPlaying = false ;
		m_pacmanAnimPlaying = false ;
		m_PacmanEatingAnimPlaying = false ;
		m_PacmanExplodeAnimPlaying = false ;
		m_pacmanStaticAnimPlaying = false;
		m_StaticPacmanEatingAnimPlaying = false;
		m_worriedPacmanAnimPlaying = false ;
		m_pacmanCligneAnimPlaying = false ;
		m_falseStartPlaying = false ;
		m_aspirationAnimPlaying = false ;
		
		isLeft = false  ;
		isDisplay = false ;
		isDrag = false ;
		
		m_numberOfPacmanStateAlreadyDone = 0;
		m_numberOfPacmanEatingStateAlreadyDone = 0;
		m_numberOfPacmanExplodeStateAlreadyDone =0;
		m_numberOfStaticPacmanStateAlreadyDone = 0;
		m_numberOfStaticPacmanEatingStateAlreadyDone = 0;
		
		m_pacmanExplodeDuration = 0.2f;	

		// Lookups must happen before the sprite writes below, since the fields are still empty if
		// Start has not run yet.
		if(!isInit) { 
			GetBasiquesElements();
		}
		
		m_faceSprite.transform.localScale = m_localScalePearlNormal;
		m_pearlSprite.transform.localScale = m_localScalePearlNormal;
		
		// Passes the home position captured in Start; if Initialize runs first, that field still
		// holds its default value.
		m_draggablePiece.updateInitialLocalPosition(m_initialLocalPosition);
		
		m_pearlSprite.color = ColorConst.GetInvisibleColor();
		m_faceSprite.color = ColorConst.GetInvisibleColor();

		m_pearlLocalized.ChangeImage(SoundNameConst.perleNameID);		

		setOtherScriptForNone();
	}

	/// <summary>
	/// Advances every running animation once per frame. Several flags can be true at once, in which
	/// case each runs its step and the face z drops by 0.01 per running animation.
	/// </summary>
	void Update()
	{

		//-----Static pacman animation
		if(m_pacmanStaticAnimPlaying) {
			doPacmanStaticAnim();
			// Pushing the face z down a little each frame and reapplying it keeps the face sprite
			// placed relative to the pearl while the ball moves.
			m_faceLocalPos.z -=0.01f;
			m_faceSprite.transform.localPosition = m_faceLocalPos;
		}
	
		//-----Pacman animation
		if(m_pacmanAnimPlaying) {
			doPacmanAnim();
			m_faceLocalPos.z -=0.01f;
			m_faceSprite.transform.localPosition = m_faceLocalPos;
		}
		
		//-----Pacman eating animation
		if(m_PacmanEatingAnimPlaying) {
			doPacmanEatingAnim();
			m_faceLocalPos.z -=0.01f;
			m_faceSprite.transform.localPosition = m_faceLocalPos;
		}
		
		//-----Static pacman eating animation
		if(m_StaticPacmanEatingAnimPlaying) {
			doStaticPacmanEatingAnim();
			m_faceLocalPos.z -=0.01f;
			m_faceSprite.transform.localPosition = m_faceLocalPos;
		}

		//-----Pacman exploding animation
		if(m_PacmanExplodeAnimPlaying) {
			doExplodeAnim();
			m_faceLocalPos.z -=0.01f;
			m_faceSprite.transform.localPosition = m_faceLocalPos;
		}
		
		//-----SimpleMovement animation
			
		if(m_simpleMovementPlaying) {
			doSimpleMovementAnim();
			m_faceLocalPos.z -=0.01f;
			m_faceSprite.transform.localPosition = m_faceLocalPos;
		}
		
			
		if(m_simpleMovementFromPlaying) {
			doSimpleMovementFromAnim();
			m_faceLocalPos.z -=0.01f;
			m_faceSprite.transform.localPosition = m_faceLocalPos;
		}
		
		//-----Scale animation
		if(m_scaleAnimPlaying) {
			doScaleAnim();
			m_faceLocalPos.z -=0.01f;
			m_faceSprite.transform.localPosition = m_faceLocalPos;
		}
		
		//-----Worried pacman animation
		if(m_worriedPacmanAnimPlaying) {
			doWorriedPacmanAnim();
			m_faceLocalPos.z -=0.01f;
			m_faceSprite.transform.localPosition = m_faceLocalPos;
		}
		
		//-----Pacman cligne animation
		if(m_pacmanCligneAnimPlaying) {
			doPacmanCligneAnim();
			m_faceLocalPos.z -=0.01f;
			m_faceSprite.transform.localPosition = m_faceLocalPos;
		}
		
		//-----Sad pacman animation
		if(m_sadPacmanAnimPlaying) {
			doSadPacmanAnim();
			m_faceLocalPos.z -=0.01f;
			m_faceSprite.transform.localPosition = m_faceLocalPos;
		}
		
		
		//-----Happy pacman animation
		if(m_happyPacmanAnimPlaying) {
			doHappyPacmanAnim();
			m_faceLocalPos.z -=0.01f;
			m_faceSprite.transform.localPosition = m_faceLocalPos;
		}
				
		if(m_falseStartPlaying) {
			doFalseStartAnim();
			m_faceLocalPos.z -=0.01f;
			m_faceSprite.transform.localPosition = m_faceLocalPos;
		}
		// The aspiration step is the only one that leaves the face position untouched.
		if(m_aspirationAnimPlaying){
			doAspirationAnim();
		}

	}
	
	//PUBLIC
	public void resetBall( )
	{
		// Full reset: besides what Initialize clears, it puts the transform back to its home
		// position and initial scale and re-reads the world position from there. m_id stays as it
		// was.
		if(!isInit) { 
			GetBasiquesElements();
		}

		m_faceLocalPos =  new Vector3(0,0,-40);
		
		m_simpleMovementPlaying = false ;
		m_simpleMovementFromPlaying = false ;
		m_scaleAnimPlaying = false ;
		m_pacmanAnimPlaying = false ;
		m_PacmanEatingAnimPlaying = false ;
		m_PacmanExplodeAnimPlaying = false ;
		m_pacmanStaticAnimPlaying = false;
		m_StaticPacmanEatingAnimPlaying = false;
		m_worriedPacmanAnimPlaying = false ;
		m_pacmanCligneAnimPlaying = false ;
		m_falseStartPlaying = false ;
		m_aspirationAnimPlaying = false ;
		
		isLeft = false  ;
		isDisplay = false ;
		isDrag = false ;
		
		m_numberOfPacmanStateAlreadyDone = 0;
		m_numberOfPacmanEatingStateAlreadyDone = 0;
		m_numberOfPacmanExplodeStateAlreadyDone =0;
		m_numberOfStaticPacmanEatingStateAlreadyDone = 0;
		m_numberOfStaticPacmanStateAlreadyDone = 0;

		m_pacmanExplodeDuration = 0.2f;	
		
		m_faceSprite.transform.localScale = m_localScalePearlNormal;
		m_faceSprite.color = ColorConst.GetInvisibleColor();

		m_pearlSprite.transform.localScale = m_localScalePearlNormal;
		m_pearlSprite.color = ColorConst.GetInvisibleColor();
		
		m_draggablePiece.updateInitialLocalPosition(m_initialLocalPosition);
		
		this.transform.localPosition = m_initialLocalPosition ;
		this.transform.localScale = m_initialLocalScale;

		m_initiaPosition = this.transform.position ;

		m_pearlLocalized.ChangeImage(SoundNameConst.perleNameID);	
		
		setOtherScriptForNone();
		
	}
	
	/// <summary>
	/// Snaps back to the home position without stopping any animation.
	/// </summary>
	public void resetlocalPosition(){
		this.transform.localPosition = m_initialLocalPosition;
	}
	public void setlocalPosition(Vector3 vec){
		this.transform.localPosition = vec;
	}
	
	//PUBLIC
	public void setColor(Color col){
		// Setting a color is what makes the pearl visible, hence isDisplay.
		m_pearlSprite.color = col;
		isDisplay = true ;
	}
	
	//PUBLIC
	public void setToSimpleBall(){
		// Stops the movement, scale, Pacman, eating, explosion, worried and blink animations and
		// hides the face, leaving only the pearl image. False start, aspiration, sad and happy
		// keep running if active.
		isDisplay = true ;
		m_simpleMovementPlaying = false ;
		m_simpleMovementFromPlaying = false ; 
		m_scaleAnimPlaying = false ;
		m_pacmanAnimPlaying = false ;
		m_PacmanEatingAnimPlaying = false;
		m_PacmanExplodeAnimPlaying = false ;
		m_pacmanStaticAnimPlaying = false;
		m_StaticPacmanEatingAnimPlaying = false;
		m_worriedPacmanAnimPlaying = false;
		m_pacmanCligneAnimPlaying = false ;

		m_faceSprite.color = ColorConst.GetInvisibleColor();
		m_faceSprite.transform.localScale = m_localScalePearlNormal;
		m_pearlLocalized.ChangeImage(SoundNameConst.perleNameID);	
	}
	
	//PUBLIC
	public void setToRepu(){
		// Static pose showing the full state at once: the second eating frames for both pearl and
		// face, neutral pearl color, normal face scale. No timer is started.
		isDisplay = true ;
		m_pearlSprite.color = ColorConst.GetNeutralColor();
		m_pearlLocalized.ChangeImage(m_stateNameStaticPacmanEating[1]);
		m_faceLocalized.transform.localScale = m_localScalePearlNormal;
		m_faceSprite.color = Color.white;
		m_faceLocalized.ChangeImage(m_stateNameFaceStaticPacmanEating[1]);
		m_faceSprite.transform.localPosition = m_faceLocalPos;
	}
	
	//PUBLIC
	public void setToSad(){
		// Static sad face without the shake that startSadPacmanAnim adds.
		isDisplay = true;
		m_pearlLocalized.ChangeImage(SoundNameConst.perleNameID);	
		m_faceSprite.color = Color.white;
		m_faceLocalized.ChangeImage(m_stateNameFaceSadPacman[0]);
		m_faceLocalized.transform.localScale = m_localScalePearlNormal;
		m_faceSprite.transform.localPosition = m_faceLocalPos;
	}

	//PUBLIC
	public void setToHappy(){
		// Static happy face; it stops any blink first so doPacmanCligneAnim can't overwrite the
		// face on the next frame.
		isDisplay = true ;
		m_pacmanCligneAnimPlaying = false ;
		m_pearlLocalized.ChangeImage(SoundNameConst.perleNameID);	
		m_faceLocalized.transform.localScale = m_localScalePearlHappy;
		m_faceSprite.color = Color.white;
		m_faceLocalized.ChangeImage(m_stateNameFaceHappyPacman[0]);
		m_faceSprite.transform.localPosition = m_faceLocalPos;
	}
	
	//PRIVATE
	private void setToAwake(){
		// Shows the first blink frame as an open face; used by startFalseStart before the ball
		// lurches.
		isDisplay = true;
		m_faceLocalized.ChangeImage(m_stateNameFaceClignePacman[0]);
		m_faceLocalized.transform.localScale = m_localScalePearlNormal;
		m_faceSprite.color = Color.white;
	}

	/// <summary>
	/// Subscribed to the draggable piece's drop event in GetBasiquesElements. While a
	/// StartSimpleMovementAnimationFrom run is active, the ball is first placed at the drop point
	/// so the run continues from there. Example: id 23 is reported as 3.
	/// </summary>
	private void handleBallDrop(Vector3 dropPosition){
		isDrag =false;
		if(onBallDropAction != null){
			if(m_simpleMovementFromPlaying){
				this.transform.position = dropPosition ;
			}
			onBallDropAction(m_id%10,false);
		}
	}
	/// <summary>
	/// Subscribed to the draggable piece's drag event; only records that a drag is in progress.
	/// </summary>
	private void handleBallDrag(){
		isDrag = true ;
	}
	
	public void OnClick(){	
	}
	
	/// <summary>
	/// Acts on presses only while dragging is disabled, meaning click mode. It then turns the
	/// collider off so the ball stays inert until a setOtherScriptFor method re-enables it, and
	/// reports the full id, not id % 10.
	/// </summary>
	public void OnPress(bool pressed){
		if(pressed && !m_dragScript.isScriptEnabled()){
			m_collider.enabled = false;
			m_dragScript.setScriptEnabled(false);
			if(onBallClicked != null){
				onBallClicked(m_id);
			}
		}
	}	
	
	/// <summary>
	/// Caches the collider, drag script, both sprites and both localized images, then subscribes
	/// the drop and drag handlers. isInit makes every caller run this only once, so the handlers
	/// are not subscribed twice.
	/// </summary>
	private void GetBasiquesElements()
	{
		//CALCULATION
		m_collider = gameObject.GetComponent<BoxCollider>();
		m_dragScript = gameObject.GetComponent<DraggablePiece>();
		
		
		//VUE
		
		//UISPRITES
		if(m_pearlSprite == null || m_faceSprite == null)
		{
			// GetComponentsInChildren includes this object and returns components in hierarchy
			// order: the first becomes the pearl and the second the face. Any count other than two
			// only logs and leaves the fields as they were.
			UISprite[] ret = GetComponentsInChildren<UISprite>();
			if(ret.Length != 2)
			{
				Debug.Log("Loading Sprite Ball " + m_id + " Error (image found not equals 2");
			}
			else
			{
			
				m_pearlSprite = ret[0];
				m_faceSprite = ret[1];
				
			}
		}
		
		
		// LOCALIZED IMAGES
		
		if(m_pearlLocalized == null || m_faceLocalized ==null ){
			LocalizedImage[] ret = GetComponentsInChildren<LocalizedImage>();
			if(ret.Length != 2)
			{
				Debug.Log("Loading Localized Ball " + m_id + " Error (image found not equals 2");
			}
			else
			{
				m_pearlLocalized = ret[0];
				m_faceLocalized = ret[1];
				
			}
			
		}

		
		m_draggablePiece = gameObject.GetComponent<DraggablePiece>();

		// Drop and drag reach this ball only through these subscriptions.
		m_draggablePiece.onDropCustom += handleBallDrop;
		m_draggablePiece.onDragCustom += handleBallDrag;

		m_collider = gameObject.GetComponent<BoxCollider>();
		m_dragScript = gameObject.GetComponent<DraggablePiece>();
		isInit = true;
	}

	//PUBLIC
	public bool StartStaticPacmanAnimation(){
		// Returns false without restarting if it is already running; otherwise shows the neutral
		// pearl and first open-mouth face and returns true.
		if(m_pacmanStaticAnimPlaying){
			return false ;
		}
		m_pacmanStaticAnimPlaying = true;
		isDisplay = true ;
		m_pacmanStaticAnimStarted = Time.time;
		m_numberOfStaticPacmanStateAlreadyDone = 0 ;
		
		m_pearlLocalized.ChangeImage(SoundNameConst.perleNameID);	
		m_pearlSprite.color = ColorConst.GetNeutralColor();
		
		m_faceLocalized.ChangeImage(m_stateNameFaceStaticPacman[0]);
		m_faceSprite.transform.localPosition = m_faceLocalPos;
		m_faceSprite.color = Color.white;
		return true ;
	}
	
	//PRIVATE
	private void doPacmanStaticAnim(){
		// Rearranged, this fires when the time since start is at least 2 × 0.07 × n. n = 0 fires
		// on the first frame, n = 1 at 0.14 s, n = 2 at 0.28 s, so the frames alternate every 0.14
		// s for as long as the flag is set.
		if(Time.time - (m_pacmanStaticAnimStarted + m_changePacmanStaticStateEvery*m_numberOfStaticPacmanStateAlreadyDone)  >= m_changePacmanStaticStateEvery*m_numberOfStaticPacmanStateAlreadyDone){
			m_numberOfStaticPacmanStateAlreadyDone++;
			// The count is incremented first, so the first switch shows index 1 and then the
			// indexes alternate 0, 1.
			m_pearlLocalized.ChangeImage(m_stateNameStaticPacman[m_numberOfStaticPacmanStateAlreadyDone%2]);
			m_faceLocalized.ChangeImage(m_stateNameFaceStaticPacman[m_numberOfStaticPacmanStateAlreadyDone%2]);
			m_faceSprite.transform.localPosition = m_faceLocalPos;
		}

	}
	
	//PUBLIC
	public void StartPacmanAnimation(GameObject targetBall){
		 // Stops the blink so it doesn't fight over the face image, and records where to go and
		 // whom to eat.
		 m_pacmanCligneAnimPlaying = false ;

		m_pacmanAnimPlaying = true;
		isLeft = true ;
		isDisplay = true ;
		// The target's position is read once here; if the target moves later, the Pacman still
		// heads for the old point.
		m_toPosition = targetBall.transform.position;
		// targetBall must carry a BallsScript; its id is passed to onPacmanArrived and
		// onPacmanHaveEaten.
		m_targetID = targetBall.GetComponent<BallsScript>().m_id;
		m_pacmanAnimStarted = Time.time;
		m_numberOfPacmanStateAlreadyDone = 0 ;

		m_pearlLocalized.ChangeImage(SoundNameConst.perleNameID);
		m_faceLocalized.ChangeImage(m_stateNameFacePacman[0]);
		m_faceSprite.transform.localPosition = m_faceLocalPos;
		m_faceSprite.color = Color.white;
	}
	
	//PRIVATE
	private void doPacmanAnim(){
		// Moves the ball at m_tweenPacmanSpeed toward the stored point, while the mouth frames
		// keep the 0.14 s rhythm described in doPacmanStaticAnim.
		float step = m_tweenPacmanSpeed * Time.deltaTime;
		this.transform.position = Vector3.MoveTowards(this.transform.position, m_toPosition, step);
		
		if(Time.time - (m_pacmanAnimStarted + m_changePacmanStateEvery*m_numberOfPacmanStateAlreadyDone) >= m_changePacmanStateEvery*m_numberOfPacmanStateAlreadyDone){
			m_numberOfPacmanStateAlreadyDone++;
			m_pearlLocalized.ChangeImage(m_stateNamePacman[m_numberOfPacmanStateAlreadyDone%2]);

			m_faceLocalized.ChangeImage(m_stateNameFacePacman[m_numberOfPacmanStateAlreadyDone%2]);
			m_faceSprite.transform.localPosition = m_faceLocalPos;

		}
		
		// Exact comparison works because MoveTowards returns the target itself once the remaining
		// distance is within one step.
		if( this.transform.position == m_toPosition ) {	
			m_pacmanAnimPlaying = false;
			m_collider.enabled = false;
			m_dragScript.setScriptEnabled(false);
			localPosTemp = this.transform.localPosition;
			// Local z is set to -2 for the eating that follows.
			localPosTemp.z = -2;
			this.transform.localPosition = localPosTemp;
			if(onPacmanArrived != null){
				onPacmanArrived(m_targetID);
			}
			// Arrival is reported before eating starts, so the owner can react to the target
			// first; eating then runs from the next Update on.
			startEatingAnim();
		}
		
	}
	
	//PUBLIC
	public void startEatingAnim( ){
		// Begins the bite: shows the first eating frames, shifts the ball 0.5 left, widens both
		// sprites to the eating scale and asks for the crunch sound.
		m_PacmanEatingAnimPlaying = true;
		isDisplay = true ;
		m_pacmanEatingAnimStarted = Time.time;
		m_pearlLocalized.ChangeImage(m_stateNamePacmanEating[0]);
		m_faceLocalized.ChangeImage(m_stateNameFacePacmanEating[0]);
		m_faceSprite.transform.localPosition = m_faceLocalPos;
		Vector3 tempPos = this.transform.localPosition;
		tempPos.x-=0.5f;
		this.transform.localPosition = tempPos;
		m_pearlSprite.transform.localScale = m_localScalePearlEating;
		m_faceSprite.transform.localScale = m_localScalePearlEating;
		
		m_numberOfPacmanEatingStateAlreadyDone = 0;
		m_faceSprite.color = Color.white;

        if (onSoundToTell != null)
            onSoundToTell(SoundNameConst.pacmanCrounchID);
	}
	
	//PRIVATE
	private void doPacmanEatingAnim(){
		
		// Fires when time since start reaches 0.2 × (n + 1). At 0.2 s n becomes 1: the second
		// frames are shown, scale returns to normal and onPacmanHaveEaten fires. At 0.4 s n
		// becomes 2 and the explosion starts.
		if(Time.time - (m_pacmanEatingAnimStarted + m_changePacmanEatingStateAt*m_numberOfPacmanEatingStateAlreadyDone)  >= m_changePacmanEatingStateAt){
			m_numberOfPacmanEatingStateAlreadyDone++;
			
			
			// Odd counts are bites; the first even count ends the eating.
			if(m_numberOfPacmanEatingStateAlreadyDone %2 == 1  ){
				m_pearlLocalized.ChangeImage(m_stateNamePacmanEating[m_numberOfPacmanEatingStateAlreadyDone%2]);
				m_faceLocalized.ChangeImage(m_stateNameFacePacmanEating[m_numberOfPacmanEatingStateAlreadyDone%2]);
				m_faceSprite.transform.localPosition = m_faceLocalPos;

				if(m_numberOfPacmanEatingStateAlreadyDone %2 == 0  ){
					m_pearlSprite.transform.localScale = m_localScalePearlEating;
					m_faceSprite.transform.localScale = m_localScalePearlEating;
					m_faceSprite.MakePixelPerfect();
					m_faceSprite.transform.localPosition = m_faceLocalPos;
				}
				else{
					m_pearlSprite.transform.localScale = m_localScalePearlNormal;
					m_faceSprite.transform.localScale = m_localScalePearlNormal;
					m_faceSprite.transform.localPosition = m_faceLocalPos;
				}

				if(onPacmanHaveEaten != null){
					onPacmanHaveEaten(m_targetID);	
				}
			}
			else{
				// The eating flag is cleared before the explosion starts, so only the explosion
				// runs on later frames.
				m_PacmanEatingAnimPlaying = false ;
				startExplosionPacmanAnim(0);
			} 
		}
	}
	
	//PUBLIC
	public void startStaticEatingAnim(int targetId){
		// Stops the static chomp, then shows the first eating frames with the same 0.5 left shift
		// and wide scale as startEatingAnim, reporting targetId instead of the Pacman target.
		if(m_pacmanStaticAnimPlaying){
			m_pacmanStaticAnimPlaying = false;
		}
		
		isDisplay = true ;
		m_targetEatingID = targetId;
		m_StaticPacmanEatingAnimPlaying = true;
		m_StaticpacmanEatingAnimStarted = Time.time;
		m_pearlLocalized.ChangeImage(m_stateNameStaticPacmanEating[0]);
		m_faceLocalized.ChangeImage(m_stateNameFaceStaticPacmanEating[0]);
		Vector3 tempPos = this.transform.localPosition;
		tempPos.x-=0.5f;
		this.transform.localPosition = tempPos;
		m_faceSprite.transform.localPosition = m_faceLocalPos;
		m_pearlSprite.transform.localScale = m_localScalePearlEating;
		m_faceSprite.transform.localScale = m_localScalePearlEating;
		
		m_numberOfStaticPacmanEatingStateAlreadyDone = 0;
		m_faceSprite.color = Color.white;

        if (onSoundToTell != null)
            onSoundToTell(SoundNameConst.pacmanCrounchID);
		
	}

	private void doStaticPacmanEatingAnim(){
		//Donc la perle reste visible
		if(m_numberOfStaticPacmanEatingStateAlreadyDone == 1){
			return ;
		}

		// Fires once time since start reaches 0.5 s, which raises the count to 1.
		if(Time.time - (m_StaticpacmanEatingAnimStarted + m_changeStaticPacmanEatingStateAt*m_numberOfStaticPacmanEatingStateAlreadyDone)  >= m_changeStaticPacmanEatingStateAt){
			m_numberOfStaticPacmanEatingStateAlreadyDone++;

			if(m_numberOfStaticPacmanEatingStateAlreadyDone %2 == 1  ){
				m_pearlLocalized.ChangeImage(m_stateNameStaticPacmanEating[m_numberOfStaticPacmanEatingStateAlreadyDone%2]);
				m_faceLocalized.ChangeImage(m_stateNameFaceStaticPacmanEating[m_numberOfStaticPacmanEatingStateAlreadyDone%2]);
				m_faceSprite.transform.localPosition = m_faceLocalPos;
				if(m_numberOfStaticPacmanEatingStateAlreadyDone %2 == 0  ){
					m_pearlSprite.transform.localScale = m_localScalePearlEating;
					m_faceSprite.transform.localScale = m_localScalePearlEating;
					m_faceSprite.transform.localPosition = m_faceLocalPos;
				}
				else{
					m_pearlSprite.transform.localScale = m_localScalePearlNormal;
					m_faceSprite.transform.localScale = m_localScalePearlNormal;
					m_faceSprite.transform.localPosition = m_faceLocalPos;
				}
				
				// With a listener attached, the eaten id is reported, the second frames are set
				// again, and setToRepu makes the final pose, which also resets the face scale and
				// colors.
				if(onPacmanHaveEaten != null){
					onPacmanHaveEaten(m_targetEatingID);	
					m_pearlLocalized.ChangeImage(m_stateNameStaticPacmanEating[m_numberOfStaticPacmanEatingStateAlreadyDone%2]);
					m_faceLocalized.ChangeImage(m_stateNameFaceStaticPacmanEating[m_numberOfStaticPacmanEatingStateAlreadyDone%2]);
					m_faceSprite.transform.localPosition = m_faceLocalPos;
					m_pearlSprite.color = ColorConst.GetNeutralColor();
					m_faceSprite.color = Color.white;
					setToRepu();
				}
			}
		}
	}
	
	//PUBLIC
	public void startExplosionPacmanAnim(float offset ){
		// Stops the static chomp and starts the explosion: the first shake phase starts now. The
		// offset parameter is not read here.
		m_pacmanStaticAnimPlaying = false;
		m_PacmanExplodeAnimPlaying = true;
		m_pacmanExplodeAnimStarted = Time.time;
		
		isDisplay = true ;

		m_pearlLocalized.ChangeImage(m_stateNamePacmanExplode[0]);
		m_faceLocalized.ChangeImage(m_stateNameFacePacmanExplode[0]);
		m_faceSprite.transform.localPosition = m_faceLocalPos;

		m_numberOfPacmanExplodeStateAlreadyDone = 0;
		m_faceSprite.color = Color.white;
	
	}
	
	//PRIVATE
	private void doExplodeAnim(){
				
		// For the first 0.2 s the ball jitters by up to 1 unit on x and y each frame, so it drifts
		// from where it was.
		if(Time.time - m_pacmanExplodeAnimStarted < m_pacmanExplodeDuration ){
			Vector3 randomVect = new Vector3(UnityEngine.Random.Range(-1f,1f),UnityEngine.Random.Range(-1f,1f),0);
			Vector3 randomPos = this.transform.localPosition+randomVect;
			this.transform.localPosition = randomPos;
			m_faceSprite.transform.localPosition = m_faceLocalPos;
			
			// Reset on each shake frame, so the frame timing below counts from the last shake
			// frame.
			m_pacmanExplode2AnimStarted = Time.time;
			
		}
		else{
			// Step n fires when time since the shake ended reaches 0.1 × (n + 1): step 0 at 0.1 s,
			// pop frames at 0.2, 0.3 and 0.4 s, and the finish at 0.5 s.
			if(Time.time - (m_pacmanExplode2AnimStarted + m_changePacmanExplodeStateAt*m_numberOfPacmanExplodeStateAlreadyDone)  >= m_changePacmanExplodeStateAt){
				// After all four frames, the ball is hidden, sent home with input off, and the pop
				// sound and onPacmanExploded are raised.
				if(m_numberOfPacmanExplodeStateAlreadyDone >=  m_stateNamePacmanExplode.Length){
					m_PacmanExplodeAnimPlaying = false;
					m_pearlSprite.color = ColorConst.GetInvisibleColor();
					m_faceSprite.color = ColorConst.GetInvisibleColor();
					this.transform.localPosition = m_initialLocalPosition;

					m_collider.enabled = false;
					m_dragScript.setScriptEnabled(false);

					if(onSoundToTell != null) {
						onSoundToTell(SoundNameConst.popNameID);
					}
					if(onPacmanExploded != null){
						onPacmanExploded(m_id);
					}

					return ;
				}
				// Step 0 shows the pearl with the explode face at normal scale.
				if(m_numberOfPacmanExplodeStateAlreadyDone < 1){
					m_pearlLocalized.ChangeImage(m_stateNamePacmanExplode[m_numberOfPacmanExplodeStateAlreadyDone%4]);
					m_faceLocalized.ChangeImage(m_stateNameFacePacmanExplode[m_numberOfPacmanExplodeStateAlreadyDone%4]);
					m_pearlSprite.transform.localScale = m_localScalePearlNormal;
					m_faceSprite.transform.localScale = m_localScalePearlNormal;
				}
				else{
					// Later steps show the pop frames at the largest scale with the face hidden,
					// and report the ball as not displayed.
					m_pearlLocalized.ChangeImage(m_stateNamePacmanExplode[m_numberOfPacmanExplodeStateAlreadyDone%4]);
					m_pearlSprite.transform.localScale = m_localScalePearlPop;
					m_faceSprite.color = ColorConst.GetInvisibleColor();
					m_faceSprite.transform.localScale = m_localScalePearlNormal;
					isDisplay = false ;
				}
				m_numberOfPacmanExplodeStateAlreadyDone++;
			}
		}
	}
	
	//PUBLIC
	public void StartSimpleMovementAnimation(Vector3 targetPos ){
		// Glides the ball to targetPos at m_simpleMovementSpeed with the face hidden;
		// onBallArrived fires on arrival.
		m_pacmanCligneAnimPlaying = false ;

		m_faceSprite.color = ColorConst.GetInvisibleColor();
		m_simpleMovementPlaying = true;
		isDisplay = true ;
		isLeft = true ;
		m_toPosition = targetPos;
	}
	
	//PRIVATE
	private void doSimpleMovementAnim(){
		
		float step = m_simpleMovementSpeed * Time.deltaTime;
		
		this.transform.position = Vector3.MoveTowards(this.transform.position, m_toPosition, step);

		//If we are arrived at the simple movement target
		if( this.transform.position == m_toPosition ) {	
			// On arrival, input is switched off before the owner hears about it through
			// onBallArrived.
			m_simpleMovementPlaying = false;
			m_collider.enabled = false;
			m_dragScript.setScriptEnabled(false);

			if(onBallArrived !=null ){
				onBallArrived(m_id);
			}
		}
	}
	
	public bool isBallLeft(){
		return isLeft ;
	}

	public bool isBallDisplay(){
		return isDisplay ;
	}

	public bool isBallDrag(){
		return isDrag ;
	}
	
	//PUBLIC
	public void StartSimpleMovementAnimationFrom(Vector3 targetPos ){
		// Same glide as StartSimpleMovementAnimation but faster and with the face left as it is.
		// It cancels a running simple movement so the two don't both pull on the position.
		m_simpleMovementFromPlaying = true;
		isLeft = true ;
		isDisplay = true ;
		if(m_simpleMovementPlaying){
			m_simpleMovementPlaying = false ;
		}
		m_toPosition = targetPos;
	}
	
	//PRIVATE
	private void doSimpleMovementFromAnim(){
		
		
		// At 2 units per second, a 1 unit trip takes 0.5 s.
		float step = m_simpleMovementFromSpeed*Time.deltaTime;
		
		this.transform.position = Vector3.MoveTowards(this.transform.position, m_toPosition, step);
		
		
		if( this.transform.position == m_toPosition ) {	
			m_simpleMovementFromPlaying = false;
			m_collider.enabled = false;
			m_dragScript.setScriptEnabled(false);
			if(onBallArrived !=null ){
				onBallArrived(m_id);
			}
		}
	}
	
	//PUBLIC
	public void StartScaleAnim(Color col){
		// Shrinks the ball to 0.01 and tints the pearl; doScaleAnim grows it back to the scale
		// captured in Start.
		m_timeAppearanceStart = Time.time ;
		this.transform.localScale = new Vector3(0.01f,0.01f,0.01f);
		m_scaleAnimPlaying = true ;
		isDisplay = true ;
		
		m_pearlSprite.color = col ;
		
	}
	
	//PRIVATE
	private void doScaleAnim(){
		// The scale is linear in time: at 0.25 s into the 0.5 s run it is half the initial scale.
		// On the frame the run starts, the time difference is zero, and the guard skips that frame
		// instead of setting a zero scale.
		if(Time.time - m_timeAppearanceStart != 0){
			this.transform.localScale = m_initialLocalScale *((Time.time - m_timeAppearanceStart)/m_timeAppearanceAnimation);
			// Once x or y reaches the initial value, the exact initial scale is set and the run
			// ends.
			if(this.transform.localScale.x >= m_initialLocalScale.x  || this.transform.localScale.y >= m_initialLocalScale.y ){
				this.transform.localScale = m_initialLocalScale;
				m_scaleAnimPlaying = false ;
			}
		}
	}
	
	//PUBLIC
	public void startWorriedPacmanAnim(){
		// Shows the plain pearl with a worried face picked at random.
		m_worriedPacmanAnimPlaying = true ;
		isDisplay = true ;
		m_worriedPacmanAnimStarted = Time.time;

		m_pearlLocalized.ChangeImage(SoundNameConst.perleNameID);	

		// Random.Range(1,3) with integers returns 1 or 2, so % 2 yields index 1 or 0 with equal
		// chance.
		m_faceLocalized.ChangeImage(m_stateNameFaceWorriedPacman[(UnityEngine.Random.Range(1,3)%2)]);
		m_faceSprite.transform.localPosition = m_faceLocalPos;
		m_faceSprite.color = Color.white;
	}
	
	//PRIVATE
	private void doWorriedPacmanAnim(){
		// Rearranged, step n fires when time since start reaches 0.4 × n plus the jitter, so the
		// face is re-rolled about every 0.4 s. The random pick may repeat the current picture.
		if(Time.time - (m_worriedPacmanAnimStarted + m_changeWorriedPacmanStateEvery*m_numberOfWorriedPacmanStateAlreadyDone + m_changeWorriedPacmanStateEveryRand) >= m_changeWorriedPacmanStateEvery*m_numberOfWorriedPacmanStateAlreadyDone){
			m_numberOfWorriedPacmanStateAlreadyDone++;
			m_changeWorriedPacmanStateEveryRand = UnityEngine.Random.Range(-0.01f,0.02f);
			m_faceLocalized.ChangeImage(m_stateNameFaceWorriedPacman[(UnityEngine.Random.Range(1,3)%2)]);
			m_faceSprite.transform.localPosition = m_faceLocalPos;
		}
	}
	
	//PUBLIC
	public void stopWorriedPacmanAnim( ){
		// Ends the worried run and falls back to the plain pearl through setToSimpleBall.
		m_worriedPacmanAnimPlaying = false ;
		m_faceSprite.color = ColorConst.GetInvisibleColor();
		setToSimpleBall();
	}
	
	
	//PUBLIC
	public void startPacmanCligneAnim( ){
		// Restarts the blink: the face stays hidden for the first 0.2 s and onCligneStarted is
		// raised at once.
		m_pacmanCligneAnimPlaying = true;
		m_pacmanCligneAnimStarted = Time.time;
		isDisplay = true ;

		m_pearlLocalized.ChangeImage(SoundNameConst.perleNameID);	

		m_stayEyesOpenDuring = 0.5f;
		m_numberOfClignePacmanStateAlreadyDone = 0 ;
		m_faceSprite.color = ColorConst.GetInvisibleColor();
		// The open-eyes pause ends up between 0.3 and 1.2 s.
		m_stayEyesOpenDuring +=UnityEngine.Random.Range(-0.2f,0.7f);

        if (onCligneStarted != null)
        {
            onCligneStarted( );
        }
	}
	
	//PRIVATE
	private void doPacmanCligneAnim(){
		// Each stage waits at least 0.2 s since the last change, and the stage then decides what
		// to show.
		if (Time.time - m_pacmanCligneAnimStarted >= m_stayEyesClosedDuring){
			// Stage order: 0 shows frame 1, 1 shows frame 0, 2 waits the open-eyes pause and shows
			// frame 1, 3 hides the face and stops. Each stage restarts the timer.
			switch (m_numberOfClignePacmanStateAlreadyDone )
			{
				case 0 :
					m_faceLocalized.ChangeImage(m_stateNameFaceClignePacman[1]);
					m_faceSprite.transform.localScale = m_localScalePearlNormal;
					m_faceSprite.color = Color.white;
					m_pacmanCligneAnimStarted = Time.time;
					m_numberOfClignePacmanStateAlreadyDone ++;
				break;
				case 1 :
					m_faceLocalized.ChangeImage(m_stateNameFaceClignePacman[0]);
					m_faceSprite.transform.localScale = m_localScalePearlNormal;
					m_faceSprite.color = Color.white;
					m_pacmanCligneAnimStarted = Time.time;
					m_numberOfClignePacmanStateAlreadyDone ++;
				break;
				case 2 :
					// Because the open pause is always longer than 0.2 s, this inner check decides
					// when stage 2 ends.
					if (Time.time - m_pacmanCligneAnimStarted >= m_stayEyesOpenDuring) {
						m_faceLocalized.ChangeImage(m_stateNameFaceClignePacman[1]);
						m_faceSprite.transform.localScale = m_localScalePearlNormal;
						m_faceSprite.color = Color.white;
						m_numberOfClignePacmanStateAlreadyDone ++;
						m_pacmanCligneAnimStarted = Time.time;
					}
				break;
				case 3 :
					m_faceSprite.color = ColorConst.GetInvisibleColor();
					stopPacmanCligneAnim();
				break;
			}
		}	
	}
	
	//PRIVATE
	private void stopPacmanCligneAnim( ){
		
		// Ends the blink and hides the face; also used by the false start when it finishes.
		m_pacmanCligneAnimPlaying = false ;
		m_faceSprite.color = ColorConst.GetInvisibleColor();
	}
	public bool isBallCligneAnim( ){
		return m_pacmanCligneAnimPlaying ;
	}
	
	
	//PUBLIC
	public void startSadPacmanAnim( ){
		// Shows the sad face and remembers the position, so the shake can be undone exactly.
		m_sadPacmanAnimPlaying = true;
		m_sadPacmanAnimStarted = Time.time;
		isDisplay = true ;

		m_pearlLocalized.ChangeImage(SoundNameConst.perleNameID);	

		m_faceSprite.color = Color.white;
		m_faceLocalized.ChangeImage(m_stateNameFaceSadPacman[0]);
		m_faceLocalized.transform.localScale = m_localScalePearlNormal;

		m_sadPacmanStartLocalPos = this.transform.localPosition;
		m_faceLocalPos =  new Vector3(0,0,-40);
	}
	//PRIVATE
	private void doSadPacmanAnim(){
		// Jitter of up to 0.2 units on x and y every frame, added to the current position, so the
		// ball wanders until it is snapped back.
		Vector3 randomVect = new Vector3(UnityEngine.Random.Range(-20f,20f)/100f,UnityEngine.Random.Range(-20f,20f)/100f,0);
		Vector3 randomPos = this.transform.localPosition+randomVect;
		this.transform.localPosition = randomPos;
		m_faceSprite.transform.localPosition = m_faceLocalPos;
		
		// After 0.5 s the ball returns to the remembered position and input is switched off; the
		// sad face stays shown.
		if(Time.time - m_sadPacmanAnimStarted >= m_sadPacmanShakeDuration){
			m_sadPacmanAnimPlaying = false;
			this.transform.localPosition = m_sadPacmanStartLocalPos;

			m_collider.enabled = false;
			m_dragScript.setScriptEnabled(false);
		}
	}
	
	//PUBLIC
	public void stopSadPacmanAnim( ){
		// Stops the shake early, hides the face and restores the remembered position.
		m_sadPacmanAnimPlaying = false ;
		m_pearlLocalized.ChangeImage(SoundNameConst.perleNameID);	
		m_faceSprite.color = ColorConst.GetInvisibleColor();
		this.transform.localPosition = m_sadPacmanStartLocalPos;
	}
	
	
	//PUBLIC
	public void startHappyPacmanAnim( ){
		// Stops the blink, shows the happy face at its wider scale, remembers the position and
		// shifts the ball 0.5 left for the duration.
		m_pacmanCligneAnimPlaying = false;
		m_happyPacmanAnimPlaying = true;
		m_happyPacmanAnimStarted = Time.time;
		isDisplay = true ;

		m_pearlLocalized.ChangeImage(SoundNameConst.perleNameID);	

		m_faceSprite.color = Color.white;
		m_faceLocalized.ChangeImage(m_stateNameFaceHappyPacman[0]);
		m_faceLocalized.transform.localScale = m_localScalePearlHappy;
		m_happyPacmanStartLocalPos = this.transform.localPosition;
		Vector3 tempPos = this.transform.localPosition;
		tempPos.x-=0.5f;
		this.transform.localPosition = tempPos;
		
		m_faceLocalPos =  new Vector3(0,0,-40);
	}
	
	//PRIVATE
	private void doHappyPacmanAnim(){
		// Holds the face in place for 0.5 s, then stopHappyPacmanAnim restores the ball.
		m_faceSprite.transform.localPosition = m_faceLocalPos;
		if(Time.time - m_happyPacmanAnimStarted >= m_happyPacmanDuration){
			stopHappyPacmanAnim();
		}	
	}
	
	//PUBLIC
	public void stopHappyPacmanAnim( ){
		// Puts the ball back where startHappyPacmanAnim found it and hides the face.
		m_happyPacmanAnimPlaying = false;
		m_pearlLocalized.ChangeImage(SoundNameConst.perleNameID);	
		m_faceSprite.color = ColorConst.GetInvisibleColor();
		this.transform.localPosition = m_happyPacmanStartLocalPos;
	}
	
	//PUBLIC
	public void startFalseStartAnim(Vector3 targetPos){
		// A short lurch toward targetPos with the eyes open, followed by a snap back to the start;
		// the flee sound is requested right away.
		m_falseStartPlaying = true;
		setToAwake();
		m_currentFalseStartSpeed = m_falseStartSpeed;
		m_toPositionFalseStart = targetPos;
		isDisplay = true ;
		m_startPositionFalseStart = this.transform.position;
		// Example: a start 2 units from the target gives a threshold of 1.8, so the run stops
		// after 0.2 units, about 0.67 s at 0.3 units per second.
		m_distancePercentBeforeEnd = Vector3.Distance(this.transform.position, m_toPositionFalseStart) * 0.9f;

        if (onSoundToTell != null)
            onSoundToTell(SoundNameConst.pacmanFuiteID);
	}
	
	//PRIVATE
	private void doFalseStartAnim(){
		
		float step = m_currentFalseStartSpeed * Time.deltaTime;
		
		this.transform.position = Vector3.MoveTowards(this.transform.position, m_toPositionFalseStart, step);
		
		if( Vector3.Distance( this.transform.position,m_toPositionFalseStart) <= m_distancePercentBeforeEnd ) {	
			m_falseStartPlaying = false;
			// The ball jumps back to where the lurch began, and the open face is hidden by
			// stopPacmanCligneAnim.
			this.transform.position = m_startPositionFalseStart;
			stopPacmanCligneAnim();
		}
	}

	//PUBLIC
	public void startAspirateAnim(Vector3 targetPos){
		// Pulls the ball to targetPos over m_pacmanAspirationAnimDuration while shrinking the
		// pearl; the ball is reset and onAspirate fires when it gets close.
		m_aspirationAnimPlaying = true;
		m_toPositionAspiration = targetPos;
		m_startPositionAspiration = this.transform.position;
		m_distanceToTargetAspiration = Vector3.Distance(targetPos, this.transform.position)*1.00f;
		m_aspirationAnimStarted = Time.time ;
	}
	
	//PRIVATE
	//the quotient of doAspirationAnim and speedAspirationDuration have to be unit per second
	//the quotient of speedToTarget and speedAspirationDuration have to be scale size per second
	//we need to have scale time speed and motion time speed to be equal in order to resynchronise objects
	private void doAspirationAnim()
    {
		float speedAspirationDuration = m_pacmanAspirationAnimDuration;
		// The step covers the starting distance in one duration: with distance 3 and duration 1 s,
		// each frame moves 3 × deltaTime.
		float speedToTarget = m_distanceToTargetAspiration*Time.deltaTime/speedAspirationDuration;
		this.transform.position = Vector3.MoveTowards(this.transform.position, m_toPositionAspiration,speedToTarget);
		float speedScale = Time.deltaTime/speedAspirationDuration;
		
		// The pearl loses 35 × deltaTime of its x and y scale per frame (one normal scale per
		// duration). The shrink is skipped once it would go below 20, so it freezes near 20 after
		// about 0.43 s from 35.
		Vector3 shrunkScale = m_pearlSprite.transform.localScale  - m_localScalePearlNormal*speedScale;	
		if(shrunkScale.x >= 20.0f ){
			m_pearlSprite.transform.localScale = shrunkScale ;
		}
		
		// Stops within 0.205 units of the target rather than requiring an exact hit.
		if(Vector3.Distance(this.transform.position, m_toPositionAspiration) <= 0.205f){
			stopAspirationAnim();
			// The ball is already hidden and back at its start when onAspirate runs, so the
			// handler sees the reset state.
			if(onAspirate != null){
				onAspirate(m_id);
			}
		}
	}
	
	//PRIVATE
	private void stopAspirationAnim(){
		// Hides the pearl, restores its normal scale and returns the ball to the position it had
		// when the aspiration began.
		m_aspirationAnimPlaying = false ;
		m_pearlSprite.color = ColorConst.GetInvisibleColor();
		m_pearlSprite.transform.localScale = m_localScalePearlNormal;
		this.transform.position = m_startPositionAspiration;
	}
	
	//PUBLIC
	public void modifyLocalPosition(Vector3 vect)
    {
		// Changes only the position the draggable piece uses as its home; the ball's own home
		// position stays the one from Start.
		m_initialLocalIntermediatePosition = vect ;

		m_draggablePiece.updateInitialLocalPosition(m_initialLocalIntermediatePosition);
	}
	
	/// <summary>
	/// Drag mode: the collider takes input and the drag script moves the ball; OnPress ignores
	/// presses in this mode.
	/// </summary>
	public void setOtherScriptForDrag(){
		m_collider.enabled = true;
		m_dragScript.setScriptEnabled(true);
	}

	/// <summary>
	/// Click mode: the collider takes input but dragging is off, so a press reaches OnPress and
	/// raises onBallClicked.
	/// </summary>
	public void setOtherScriptForClic(){
		m_collider.enabled = true;
		m_dragScript.setScriptEnabled(false);
	}

	/// <summary>
	/// No input: both the collider and dragging are off.
	/// </summary>
	public void setOtherScriptForNone(){
		m_collider.enabled = false;
		m_dragScript.setScriptEnabled(false);
	}
}
