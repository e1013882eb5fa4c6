/*
 * Runs a subtraction activity with a free mode and two challenge modes, turning pieces detected in
 * screen read zones into operands or answers and driving a label display and ball managers from
 * them. Start wires this class to events from the display, the ball managers and the base class.
 * Initialize resets the shared operand state for the current mode, either calling PlayGame in free
 * mode or generating a question and starting a timed intro in a challenge. Update runs a small
 * state machine on m_currentAnimation whose timed steps compare Time.time with a stored start,
 * while most transitions happen in handlers for events raised when sounds or animations finish. In
 * free mode a pair with the smaller value on the left is swapped before it is read, and the answer
 * stays on screen for two seconds before a reset; in the challenges a correct answer runs a
 * success sequence that ends in Initialize and a new question.
 */
using Selbenix.Framework;
using Selbenix.Framework.Interface;
using UnityEngine;

public class ActivitySubtractionManager : BaseActivity
{
    /// <summary>
    /// States of the Update state machine. The Start and Success states wait out a delay;
    /// FreeSuccess, the WaitingForInit states and None do nothing per frame and are left when an
    /// event handler changes the state. None is also the only state in which a wrong Challenge2
    /// answer clears the right operand.
    /// </summary>
    private enum ACTIVITY_ANIMATION_ENUM
    {
        None,
        /// <summary>
        /// Entered in free mode when the left operand is smaller than the right; after a short
        /// delay the operands are swapped by animation.
        /// </summary>
        WaitBeforeReverseOperand,
        FreeSuccess,
        ContemplateAnswerFreeBeforeInit,
        StartCh1,
        Ch1Success,
        Ch1WaitingForInit,
        StartCh2,
        Ch2Success,
        Ch2WaitingForInit,
    }

    #region variables and references ------------------------------------------------

    /// <summary>
    /// Scene objects whose screen position and localScale define the operand and answer read zones;
    /// the two ball area sprites on the next lines define the ball read zones.
    /// </summary>
    [SerializeField] GameObject m_leftOperandBorder, m_rightOperandBorder, m_answerBorder;
    [SerializeField] GameObject m_plusSprite, m_equalSprite;
    [SerializeField] GameObject m_answerBallAreaSprite, m_rightBallAreaSprite;
    /// <summary>
    /// Both managers receive Initialize(mode) on every reset and raise the completion events this
    /// class reacts to.
    /// </summary>
    [SerializeField] MainUpDisplaySubtractionManager m_mainDisplayManager;
    [SerializeField] BallsMainManagerSubtraction m_ballsMainManager;
    /// <summary>
    /// Each onDrop reports whether the piece was dropped back inside its slot; a drop outside
    /// clears that slot.
    /// </summary>
    [SerializeField] CustomDraggablePieceReset m_leftDraggable, m_rightDraggable, m_answerDraggable;


    /// <summary>
    /// Current step; Initialize always sets it back to None before choosing the mode's first step.
    /// </summary>
    private ACTIVITY_ANIMATION_ENUM m_currentAnimation = ACTIVITY_ANIMATION_ENUM.None;

    /// <summary>
    /// Rebuilt by updateRZ after each Initialize; digit zones accept piece IDs 0 to 9 and ball
    /// zones accept 10 to 19.
    /// </summary>
    private ReadZone m_leftOperandRZ, m_rightOperandRZ, m_answerRZ, m_answerBallRZ, m_rightBallRZ;
    /// <summary>
    /// False after Initialize until LateUpdate has rebuilt the read zones, so zones are recomputed
    /// from current object positions after each reset.
    /// </summary>
    private bool m_initRZ;

    /// <summary>
    /// EMPTY_INT marks an unset slot; the code tests for it before doing arithmetic with both
    /// operands.
    /// </summary>
    private int m_currentLeftOperand = EMPTY_INT, m_currentRightOperand = EMPTY_INT, m_currentAnswer = EMPTY_INT;
    /// <summary>
    /// Padding in pixels, x then y, scaled by the resolution multiplier and added on each side of a
    /// zone. Ball areas get a wider margin than digit slots.
    /// </summary>
    private Vector2 m_margeRZ = new Vector2(30f, 50f), m_margeBallRZ = new Vector2(150f, 100f);

    /// <summary>
    /// Sound IDs passed to playSound and to the base class's sequence players; numbers are spoken
    /// by passing their ToString() as the ID.
    /// </summary>
    private string m_operatorSoundID = "less_sound", m_equalsSoundID = "equals_sound", m_bopSoundID = "bop",
        m_successSoundID = "oui",
        m_WrongSoundID = "fuit";

    //START Timers
    private float m_waitBeforeReverseOperand = .5f, m_startBeforeReverseOperand;
    private float m_startBeforeFreeSuccess;

    /// <summary>
    /// Free mode keeps the computed answer on screen for 2 seconds before Initialize clears the
    /// board.
    /// </summary>
    private float m_waitContemplateAnswerFreeBeforeInitSuccessAnim = 2f,
        m_startContemplateAnswerFreeBeforeInitSuccessAnim;

    /// <summary>
    /// Each timer pairs a wait in seconds with the Time.time captured when its step begins. A step
    /// started at 10.0 with a 0.75 wait fires on the first Update at 10.75 or later.
    /// </summary>
    private float m_waitStartCh1 = .75f, m_timeCh1Started;
    private float m_waitBeforeCh1SuccessEnd = .5f, m_timeSuccessCh1Started;
    private float m_waitBeforeInitializeCh1 = 1.5f, m_timeBeforeInitializeCh1Started;

    private float m_waitStartCh2 = .75f, m_timeCh2Started;
    private float m_waitBeforeCh2SuccessEnd = .5f, m_timeSuccessCh2Started;
    private float m_waitBeforeInitializeCh2 = 2f, m_timeBeforeInitializeCh2Started;


    //END Timers

    private Rect rectAnswer, rectRightOp, rectLeftOp, rectAnswerBallArea, rectRightBallArea;

    public ActivitySubtractionManager()
    {
    }

    private void Start()
    {
        base.Start();

        //each of this start belongs to a component/prefab
        gameObject.GetComponent<ActivityManagerFramework>().onChangeModeListener = ModeChange;

        // Every subscription here is added with +=, unlike the mode listener above, which is
        // assigned and so replaces any earlier handler.
        m_leftDraggable.onDrop += onLeftDragDrop;
        m_rightDraggable.onDrop += onRightDragDrop;
        m_answerDraggable.onDrop += onUnitAnswerDrop;
        m_ballsMainManager.onFreeSuccessAnimFinish += handleFreeSuccessFinish;
        onNumberLeftSoundPlay += handleLeftNumberSoundPlay;
        onNumberRightSoundPlay += handleRightNumberSoundPlay;
        onAnswerFreeSoundPlay += handleAnswerSoundPlay;
        // Both onTellSound and onSoundToTell lead to handleTellSound, so either manager can
        // request a sound.
        m_ballsMainManager.onTellSound += handleTellSound;
        m_mainDisplayManager.onWrongAnswerCh2End += handleWrongAnswerCh2End;
        m_mainDisplayManager.onWrongAnswerCh1End += handleWrongAnswerCh1End;
        m_mainDisplayManager.onReverseAnimationEnd += handleReverseAnimationEnd;
        // onSecondOperandPlay, and onRightOpPlayed in free mode, both lead to startFreeSuccess.
        onSecondOperandPlay += handleSecondOperandFreePlayed;
        onLeftOpPlayed += handleLeftOpPlayed;
        onOperatorPlayed += handleOperatorPlayed;
        onRightOpPlayed += handleRightOpPlayed;
        onEqualsPlayed += handleEqualsPlayed;
        onAnswerPlayed += handleAnswerPlayed;
        m_ballsMainManager.onBallArrived += handleBallArrived;
        m_ballsMainManager.onEraseSecondPartEnd += handleEraseSecondPartEnd;
        m_mainDisplayManager.onSoundToTell += handleTellSound;
        // Starts in free mode; Initialize then calls PlayGame.
        m_currentMode = ACTIVITY_MODE_ENUM.Free;
        Initialize();
    }

    /// <summary>
    /// Timed steps advance only while ActivityIsInGame() returns false, whereas the digit read-zone
    /// handlers act only while it returns true. Most states are entered together with a PauseGame()
    /// call.
    /// </summary>
    private void Update()
    {
        if (ActivityIsInGame())
        {
            return;
        }

        switch (m_currentAnimation)
        {
            case ACTIVITY_ANIMATION_ENUM.WaitBeforeReverseOperand:
                doWaitBeforeReverseOperand();
                break;
            case ACTIVITY_ANIMATION_ENUM.FreeSuccess:
                doFreeSuccess();
                break;
            case ACTIVITY_ANIMATION_ENUM.ContemplateAnswerFreeBeforeInit:
                doContemplateAnswerFree();
                break;
            case ACTIVITY_ANIMATION_ENUM.StartCh1:
                doStartCh1();
                break;
            case ACTIVITY_ANIMATION_ENUM.Ch1Success:
                doCh1Success();
                break;
            case ACTIVITY_ANIMATION_ENUM.Ch1WaitingForInit:
                doCh1WaitingBeforeInit();
                break;
            case ACTIVITY_ANIMATION_ENUM.StartCh2:
                doStartCh2();
                break;
            case ACTIVITY_ANIMATION_ENUM.Ch2Success:
                doCh2Success();
                break;
            case ACTIVITY_ANIMATION_ENUM.Ch2WaitingForInit:
                doCh2WaitingBeforeInit();
                break;
            case ACTIVITY_ANIMATION_ENUM.None:
                break;
            default:
                Debug.Log("ANIMATION " + m_currentAnimation + " not coded");

                break;
        }
    }

    /// <summary>
    /// LateUpdate runs after every Update, so the zones are built from positions that already
    /// reflect this frame's changes. updateRZ sets m_initRZ, so later frames skip the rebuild until
    /// the next Initialize.
    /// </summary>
    private void LateUpdate()
    {
        if (!m_initRZ)
        {
            updateRZ();
        }
    }

    #endregion


    #region ReadZone -------------------------------------

    /// <summary>
    /// Builds each zone around its sprite. The left edge is the sprite's screen-space center minus
    /// half its localScale, treated as pixels and multiplied by the resolution multiplier, minus
    /// the margin. Example with reso 1, center x 500, localScale.x 100 and margin x 30: left edge
    /// 500 - 50 - 30 = 420 and width 100 + 60 = 160. Each zone is bound to the Submit method that
    /// receives the piece ID read inside it.
    /// </summary>
    protected override void InitializeReadZones()
    {
        Camera cam = FindObjectOfType<Camera>();
        float reso = FindObjectOfType<ResolutionManager>().GetResolutionMultiplier();
        m_leftOperandRZ = new ReadZone(new Rect(
            cam.WorldToScreenPoint(m_leftOperandBorder.transform.position).x -
            m_leftOperandBorder.transform.localScale.x / 2f * reso - m_margeRZ.x * reso,
            cam.WorldToScreenPoint(m_leftOperandBorder.transform.position).y -
            m_leftOperandBorder.transform.localScale.y / 2f * reso - m_margeRZ.y * reso,
            m_leftOperandBorder.transform.localScale.x * reso + m_margeRZ.x * 2 * reso,
            m_leftOperandBorder.transform.localScale.y * reso +
            m_margeRZ.y * 2 * reso),
            SubmitLeftOperand);

        m_rightOperandRZ = new ReadZone(new Rect(
            cam.WorldToScreenPoint(m_rightOperandBorder.transform.position).x -
            m_rightOperandBorder.transform.localScale.x / 2f * reso - m_margeRZ.x *reso,
            cam.WorldToScreenPoint(m_rightOperandBorder.transform.position).y -
            m_rightOperandBorder.transform.localScale.y / 2f * reso - m_margeRZ.y * reso,
            m_rightOperandBorder.transform.localScale.x * reso + m_margeRZ.x * 2 * reso,
            m_rightOperandBorder.transform.localScale.y * reso +
            m_margeRZ.y * 2 * reso),
            SubmitRightOperand);

        m_answerRZ = new ReadZone(new Rect(
            cam.WorldToScreenPoint(m_answerBorder.transform.position).x -
            m_answerBorder.transform.localScale.x / 2 * reso - m_margeRZ.x * reso,
            cam.WorldToScreenPoint(m_answerBorder.transform.position).y -
            m_answerBorder.transform.localScale.y / 2 * reso - m_margeRZ.y * reso,
            m_answerBorder.transform.localScale.x * reso + m_margeRZ.x * 2 * reso,
            m_answerBorder.transform.localScale.y * reso + m_margeRZ.y * 2 * reso),
            SubmitAnswerOperand);
        m_answerBallRZ = new ReadZone(new Rect(
            cam.WorldToScreenPoint(m_answerBallAreaSprite.transform.position).x -
            m_answerBallAreaSprite.transform.localScale.x / 2 * reso - m_margeBallRZ.x * reso,
            cam.WorldToScreenPoint(m_answerBallAreaSprite.transform.position).y -
            m_answerBallAreaSprite.transform.localScale.y / 2 * reso - m_margeBallRZ.y * reso,
            m_answerBallAreaSprite.transform.localScale.x * reso + m_margeBallRZ.x * 2 * reso,
            m_answerBallAreaSprite.transform.localScale.y * reso + m_margeBallRZ.y * 2 * reso),
            SubmitAnswerBalls);
        m_rightBallRZ = new ReadZone(new Rect(
            cam.WorldToScreenPoint(m_rightBallAreaSprite.transform.position).x -
            m_rightBallAreaSprite.transform.localScale.x / 2 * reso - m_margeBallRZ.x * reso,
            cam.WorldToScreenPoint(m_rightBallAreaSprite.transform.position).y -
            m_rightBallAreaSprite.transform.localScale.y / 2 * reso - m_margeBallRZ.y * reso,
            m_rightBallAreaSprite.transform.localScale.x * reso + m_margeBallRZ.x * 2 *  reso,
            m_rightBallAreaSprite.transform.localScale.y * reso + m_margeBallRZ.y * 2 * reso),
            SubmitRightBalls);

        // Digit zones are registered through AddReadZone and ball zones through AddReadZoneCustom.
        AddReadZone(m_leftOperandRZ);
        AddReadZone(m_rightOperandRZ);
        AddReadZone(m_answerRZ);
        AddReadZoneCustom(m_answerBallRZ);
        AddReadZoneCustom(m_rightBallRZ);

        // These copies use a top-left origin. WorldToScreenPoint gives y from the bottom, so the
        // top edge is Screen.height minus (center y + half height + margin). With Screen.height
        // 1080, center y 300, localScale.y 100, margin 50 and reso 1, the read zone's y is 200
        // while this rect's y is 1080 - 400 = 680; both are 200 high.
        rectLeftOp = new Rect(
            cam.WorldToScreenPoint(m_leftOperandBorder.transform.position).x -
            m_leftOperandBorder.transform.localScale.x / 2f * reso - m_margeRZ.x * reso,
            Screen.height - (cam.WorldToScreenPoint(m_leftOperandBorder.transform.position).y +
                             m_leftOperandBorder.transform.localScale.y / 2f * reso + m_margeRZ.y * reso),
            m_leftOperandBorder.transform.localScale.x * reso + m_margeRZ.x * 2 *  reso,
            m_leftOperandBorder.transform.localScale.y * reso + m_margeRZ.y * 2 * reso);
        rectRightOp = new Rect(
            cam.WorldToScreenPoint(m_rightOperandBorder.transform.position).x -
            m_rightOperandBorder.transform.localScale.x / 2f * reso - m_margeRZ.x * reso,
            Screen.height - (cam.WorldToScreenPoint(m_rightOperandBorder.transform.position).y +
                             m_rightOperandBorder.transform.localScale.y / 2f * reso + m_margeRZ.y * reso),
            m_rightOperandBorder.transform.localScale.x * reso + m_margeRZ.x * 2 *reso,
            m_rightOperandBorder.transform.localScale.y * reso + m_margeRZ.y * 2 * reso);
        rectAnswer = new Rect(
            cam.WorldToScreenPoint(m_answerBorder.transform.position).x - m_answerBorder.transform.localScale.x / 2 * reso -
            m_margeRZ.x * reso,
            Screen.height - (cam.WorldToScreenPoint(m_answerBorder.transform.position).y +
                             m_answerBorder.transform.localScale.y / 2 * reso + m_margeRZ.y * reso),
            m_answerBorder.transform.localScale.x * reso + m_margeRZ.x * 2 * reso,
            m_answerBorder.transform.localScale.y * reso + m_margeRZ.y * 2 * reso);

        rectAnswerBallArea = new Rect(
            cam.WorldToScreenPoint(m_answerBallAreaSprite.transform.position).x -
            m_answerBallAreaSprite.transform.localScale.x / 2 * reso - m_margeBallRZ.x * reso,
            Screen.height - (cam.WorldToScreenPoint(m_answerBallAreaSprite.transform.position).y +
                             m_answerBallAreaSprite.transform.localScale.y / 2 * reso + m_margeBallRZ.y * reso),
            m_answerBallAreaSprite.transform.localScale.x * reso + m_margeBallRZ.x * 2 * reso,
            m_answerBallAreaSprite.transform.localScale.y * reso + m_margeBallRZ.y * 2 * reso);
        rectRightBallArea = new Rect(
            cam.WorldToScreenPoint(m_rightBallAreaSprite.transform.position).x -
            m_rightBallAreaSprite.transform.localScale.x / 2 * reso - m_margeBallRZ.x * reso,
            Screen.height - (cam.WorldToScreenPoint(m_rightBallAreaSprite.transform.position).y +
                             m_rightBallAreaSprite.transform.localScale.y / 2 * reso + m_margeBallRZ.y * reso),
            m_rightBallAreaSprite.transform.localScale.x * reso + m_margeBallRZ.x * 2 * reso,
            m_rightBallAreaSprite.transform.localScale.y * reso + m_margeBallRZ.y * 2 * reso);
    }

    /// <summary>
    /// Repeats the InitializeReadZones computation with current positions and marks the zones as
    /// built. LateUpdate calls it once after every Initialize, because Initialize clears m_initRZ.
    /// Any change to zone geometry has to be made in both methods.
    /// </summary>
    void updateRZ()
    {
        Camera cam = FindObjectOfType<Camera>();
        float reso = FindObjectOfType<ResolutionManager>().GetResolutionMultiplier();
        m_leftOperandRZ = new ReadZone(new Rect(
            cam.WorldToScreenPoint(m_leftOperandBorder.transform.position).x -
            m_leftOperandBorder.transform.localScale.x / 2f * reso - m_margeRZ.x * reso,
            cam.WorldToScreenPoint(m_leftOperandBorder.transform.position).y -
            m_leftOperandBorder.transform.localScale.y / 2f * reso - m_margeRZ.y * reso,
            m_leftOperandBorder.transform.localScale.x * reso + m_margeRZ.x * 2 * reso,
            m_leftOperandBorder.transform.localScale.y * reso +
            m_margeRZ.y * 2 * reso),
            SubmitLeftOperand);

        m_rightOperandRZ = new ReadZone(new Rect(
            cam.WorldToScreenPoint(m_rightOperandBorder.transform.position).x -
            m_rightOperandBorder.transform.localScale.x / 2f * reso - m_margeRZ.x *reso,
            cam.WorldToScreenPoint(m_rightOperandBorder.transform.position).y -
            m_rightOperandBorder.transform.localScale.y / 2f * reso - m_margeRZ.y * reso,
            m_rightOperandBorder.transform.localScale.x * reso + m_margeRZ.x * 2 * reso,
            m_rightOperandBorder.transform.localScale.y * reso +
            m_margeRZ.y * 2 * reso),
            SubmitRightOperand);

        m_answerRZ = new ReadZone(new Rect(
            cam.WorldToScreenPoint(m_answerBorder.transform.position).x -
            m_answerBorder.transform.localScale.x / 2 * reso - m_margeRZ.x * reso,
            cam.WorldToScreenPoint(m_answerBorder.transform.position).y -
            m_answerBorder.transform.localScale.y / 2 * reso - m_margeRZ.y * reso,
            m_answerBorder.transform.localScale.x * reso + m_margeRZ.x * 2 * reso,
            m_answerBorder.transform.localScale.y * reso + m_margeRZ.y * 2 * reso),
            SubmitAnswerOperand);
        m_answerBallRZ = new ReadZone(new Rect(
            cam.WorldToScreenPoint(m_answerBallAreaSprite.transform.position).x -
            m_answerBallAreaSprite.transform.localScale.x / 2 * reso - m_margeBallRZ.x * reso,
            cam.WorldToScreenPoint(m_answerBallAreaSprite.transform.position).y -
            m_answerBallAreaSprite.transform.localScale.y / 2 * reso - m_margeBallRZ.y * reso,
            m_answerBallAreaSprite.transform.localScale.x * reso + m_margeBallRZ.x * 2 * reso,
            m_answerBallAreaSprite.transform.localScale.y * reso + m_margeBallRZ.y * 2 * reso),
            SubmitAnswerBalls);
        m_rightBallRZ = new ReadZone(new Rect(
            cam.WorldToScreenPoint(m_rightBallAreaSprite.transform.position).x -
            m_rightBallAreaSprite.transform.localScale.x / 2 * reso - m_margeBallRZ.x * reso,
            cam.WorldToScreenPoint(m_rightBallAreaSprite.transform.position).y -
            m_rightBallAreaSprite.transform.localScale.y / 2 * reso - m_margeBallRZ.y * reso,
            m_rightBallAreaSprite.transform.localScale.x * reso + m_margeBallRZ.x * 2 *  reso,
            m_rightBallAreaSprite.transform.localScale.y * reso + m_margeBallRZ.y * 2 * reso),
            SubmitRightBalls);

        AddReadZone(m_leftOperandRZ);
        AddReadZone(m_rightOperandRZ);
        AddReadZone(m_answerRZ);
        AddReadZoneCustom(m_answerBallRZ);
        AddReadZoneCustom(m_rightBallRZ);

        rectLeftOp = new Rect(
            cam.WorldToScreenPoint(m_leftOperandBorder.transform.position).x -
            m_leftOperandBorder.transform.localScale.x / 2f * reso - m_margeRZ.x * reso,
            Screen.height - (cam.WorldToScreenPoint(m_leftOperandBorder.transform.position).y +
                             m_leftOperandBorder.transform.localScale.y / 2f * reso + m_margeRZ.y * reso),
            m_leftOperandBorder.transform.localScale.x * reso + m_margeRZ.x * 2 *  reso,
            m_leftOperandBorder.transform.localScale.y * reso + m_margeRZ.y * 2 * reso);
        rectRightOp = new Rect(
            cam.WorldToScreenPoint(m_rightOperandBorder.transform.position).x -
            m_rightOperandBorder.transform.localScale.x / 2f * reso - m_margeRZ.x * reso,
            Screen.height - (cam.WorldToScreenPoint(m_rightOperandBorder.transform.position).y +
                             m_rightOperandBorder.transform.localScale.y / 2f * reso + m_margeRZ.y * reso),
            m_rightOperandBorder.transform.localScale.x * reso + m_margeRZ.x * 2 *reso,
            m_rightOperandBorder.transform.localScale.y * reso + m_margeRZ.y * 2 * reso);
        rectAnswer = new Rect(
            cam.WorldToScreenPoint(m_answerBorder.transform.position).x - m_answerBorder.transform.localScale.x / 2 * reso -
            m_margeRZ.x * reso,
            Screen.height - (cam.WorldToScreenPoint(m_answerBorder.transform.position).y +
                             m_answerBorder.transform.localScale.y / 2 * reso + m_margeRZ.y * reso),
            m_answerBorder.transform.localScale.x * reso + m_margeRZ.x * 2 * reso,
            m_answerBorder.transform.localScale.y * reso + m_margeRZ.y * 2 * reso);

        rectAnswerBallArea = new Rect(
            cam.WorldToScreenPoint(m_answerBallAreaSprite.transform.position).x -
            m_answerBallAreaSprite.transform.localScale.x / 2 * reso - m_margeBallRZ.x * reso,
            Screen.height - (cam.WorldToScreenPoint(m_answerBallAreaSprite.transform.position).y +
                             m_answerBallAreaSprite.transform.localScale.y / 2 * reso + m_margeBallRZ.y * reso),
            m_answerBallAreaSprite.transform.localScale.x * reso + m_margeBallRZ.x * 2 * reso,
            m_answerBallAreaSprite.transform.localScale.y * reso + m_margeBallRZ.y * 2 * reso);
        rectRightBallArea = new Rect(
            cam.WorldToScreenPoint(m_rightBallAreaSprite.transform.position).x -
            m_rightBallAreaSprite.transform.localScale.x / 2 * reso - m_margeBallRZ.x * reso,
            Screen.height - (cam.WorldToScreenPoint(m_rightBallAreaSprite.transform.position).y +
                             m_rightBallAreaSprite.transform.localScale.y / 2 * reso + m_margeBallRZ.y * reso),
            m_rightBallAreaSprite.transform.localScale.x * reso + m_margeBallRZ.x * 2 *  reso,
            m_rightBallAreaSprite.transform.localScale.y * reso + m_margeBallRZ.y * 2 * reso);

        m_initRZ = true;
    }

    #endregion

    #region General CommonStuff ------------------------------

    /// <summary>
    /// Listener registered with ActivityManagerFramework in Start. Selecting the current mode again
    /// is ignored, so the question in progress is kept.
    /// </summary>
    public void ModeChange(ACTIVITY_MODE_ENUM mode)
    {
        if (m_currentMode == mode)
        {
            return;
        }

        m_currentMode = mode;
        Initialize();
    }

    /// <summary>
    /// Resets everything for the current mode. It is the common end point of each round, reached
    /// after the free contemplation delay or after the challenge erase animation. Coroutines are
    /// stopped and both managers reinitialized before the operands are cleared. m_initRZ is cleared
    /// so the read zones are rebuilt on the next LateUpdate.
    /// </summary>
    void Initialize()
    {
        StopAllCoroutines();
        m_mainDisplayManager.Initialize(m_currentMode);
        m_ballsMainManager.Initialize(m_currentMode);

        m_currentLeftOperand = m_currentRightOperand = m_currentAnswer = EMPTY_INT;
        m_numberToFind = EMPTY_INT;
        m_currentAnimation = ACTIVITY_ANIMATION_ENUM.None;
        m_initRZ = false;
        // Free mode becomes playable at once. A challenge first generates a question, then pauses
        // while the 0.75 second StartCh1 or StartCh2 delay runs in Update.
        switch (m_currentMode)
        {
            case ACTIVITY_MODE_ENUM.Free:
                PlayGame();
                break;
            case ACTIVITY_MODE_ENUM.Challenge1:
                GenerateQuestion();
                m_timeCh1Started = Time.time;
                m_currentAnimation = ACTIVITY_ANIMATION_ENUM.StartCh1;
                PauseGame();
                break;
            case ACTIVITY_MODE_ENUM.Challenge2:
                GenerateQuestion();
                m_timeCh2Started = Time.time;
                m_currentAnimation = ACTIVITY_ANIMATION_ENUM.StartCh2;
                PauseGame();
                break;
        }
    }

    #endregion


    #region SubmitOperands and answer -------------------------------------

    /// <summary>
    /// Ball zone handler for the answer area, also called from handleBallArrived. It accepts only
    /// ball IDs 10 to 19 in Challenge2, and it starts the tween only during the ball manager's
    /// first Ch2 step. SubmitRightBalls handles the opposite case, so only one of the two ball
    /// zones responds at a time.
    /// </summary>
    void SubmitAnswerBalls(int pieceID) //from RZ
    {
        if (pieceID < 10 || pieceID > 19)
        {
            return;
        }

        if (m_currentMode != ACTIVITY_MODE_ENUM.Challenge2)
        {
            return;
        }

        if (m_ballsMainManager.isInFirstStepAnimCh2())
        {
            m_ballsMainManager.StartLeftManagerBallTweenFromCh2(pieceID);
        }
    }

    /// <summary>
    /// Mirror of SubmitAnswerBalls that acts only when the ball manager is not in its first Ch2
    /// step. Neither ball handler checks ActivityIsInGame().
    /// </summary>
    void SubmitRightBalls(int pieceID) //from RZ
    {
        if (pieceID < 10 || pieceID > 19)
        {
            return;
        }

        if (m_currentMode != ACTIVITY_MODE_ENUM.Challenge2)
        {
            return;
        }

        if (!m_ballsMainManager.isInFirstStepAnimCh2())
        {
            m_ballsMainManager.StartLeftManagerBallTweenFromCh2(pieceID);
        }
    }

    /// <summary>
    /// Answer slot handler, used only in Challenge1, where the player supplies the difference.
    /// Repeated reads of the digit already stored do not run the check again.
    /// </summary>
    void SubmitAnswerOperand(int pieceID) //from RZ
    {
        if (!ActivityIsInGame())
        {
            return;
        }

        if (m_currentMode != ACTIVITY_MODE_ENUM.Challenge1)
        {
            return;
        }

        if (pieceID < 0 || pieceID > 9)
        {
            return;
        }


        if (m_currentAnswer == pieceID)
        {
            return;
        }

        SetAnswerAt(pieceID);
    }

    /// <summary>
    /// Left operand handler, free mode only; in the challenges the left operand comes from
    /// GenerateQuestion.
    /// </summary>
    void SubmitLeftOperand(int pieceID)
    {
        if (!ActivityIsInGame())
        {
            return;
        }

        if (m_currentMode != ACTIVITY_MODE_ENUM.Free)
        {
            return;
        }

        if (pieceID < 0 || pieceID > 9)
        {
            return;
        }

        if (m_currentLeftOperand == pieceID)
        {
            return;
        }

        SetLeftOperandAtWithAnim(pieceID);
    }

    /// <summary>
    /// Right operand handler for free mode and Challenge2. In Challenge2 the right operand is the
    /// value to find, so reading it checks the answer through SetRightOperandAtWithAnim.
    /// </summary>
    void SubmitRightOperand(int pieceID)
    {
        if (!ActivityIsInGame())
        {
            return;
        }

        if (m_currentMode == ACTIVITY_MODE_ENUM.Challenge1)
        {
            return;
        }

        if (pieceID < 0 || pieceID > 9)
        {
            return;
        }

        if (m_currentRightOperand == pieceID)
        {
            return;
        }

        SetRightOperandAtWithAnim(pieceID);
    }

    #endregion ---------------------------------------------


    #region Challenge 1 AND 2 -----------------------------


    /// <summary>
    /// Challenge1 answer path: shows the digit, stores it and judges it at once.
    /// </summary>
    void SetAnswerAt(int numb)
    {
        m_mainDisplayManager.setUnitAnswerLabelAt(numb);
        m_currentAnswer = numb;
        checkAnswerChallenge1();
    }

    /// <summary>
    /// A wrong digit plays the wrong sound and the display's wrong-answer animation; when that
    /// animation ends, its event clears the answer for another try. A right digit enters Ch1Success
    /// for 0.5 seconds, clears both operand ball groups, shows m_numberToFind balls in the answer
    /// area and calls PauseGame.
    /// </summary>
    void checkAnswerChallenge1()
    {
        if (m_currentAnswer != m_numberToFind)
        {
            playSound(m_WrongSoundID);
            m_mainDisplayManager.startWrongAnswerChallenge1();
        }
        else if (m_numberToFind == m_currentAnswer)
        {
            m_timeSuccessCh1Started = Time.time;
            m_currentAnimation = ACTIVITY_ANIMATION_ENUM.Ch1Success;
            m_ballsMainManager.resetLeftBallsManager();
            m_ballsMainManager.resetRightBallsManager();
            m_ballsMainManager.setAnswerBallsManagerAt(m_numberToFind);
            playSound(m_successSoundID);
            PauseGame();
        }
    }


    #endregion ---------------------------------------------


    #region Free part stuff--------------------------------

    /// <summary>
    /// In free mode, once both operands are set, the pair is checked and read with isLastReadLeft
    /// true; with only the left set, just its number is spoken. Outside free mode only the label
    /// and balls change.
    /// </summary>
    void SetLeftOperandAtWithAnim(int numb)
    {
        m_mainDisplayManager.setLeftOperandLabelAt(numb);
        m_currentLeftOperand = numb;

        if (m_currentMode == ACTIVITY_MODE_ENUM.Free)
        {
            m_ballsMainManager.setLeftBallsManagerAtWithAnim(numb);

            if (m_currentRightOperand != EMPTY_INT)
            {
                checkIfOperationAllowed(true);
            }
            else
            {
                playSound(m_currentLeftOperand.ToString());
            }
        }
        else
        {
            m_ballsMainManager.setLeftBallsManagerAtWithAnim(numb);
        }
    }

    /// <summary>
    /// Same as SetLeftOperandAtWithAnim without the ball animation. GenerateQuestion uses it to
    /// place a challenge's left operand, which takes the non-free branch.
    /// </summary>
    void SetLeftOperandAt(int numb)
    {
        m_mainDisplayManager.setLeftOperandLabelAt(numb);
        m_currentLeftOperand = numb;

        if (m_currentMode == ACTIVITY_MODE_ENUM.Free)
        {
            m_ballsMainManager.setLeftBallsManagerAt(numb);

            if (m_currentRightOperand != EMPTY_INT)
            {
                checkIfOperationAllowed(true);
            }
            else
            {
                playSound(m_currentRightOperand.ToString());
            }
        }
        else
        {
            m_ballsMainManager.setLeftBallsManagerAt(numb);
        }
    }

    /// <summary>
    /// Subscribed to onNumberLeftSoundPlay in Start; the body is empty, so that event has no effect
    /// here.
    /// </summary>
    void handleLeftNumberSoundPlay()
    {
    }

    /// <summary>
    /// In free mode this mirrors the left setter, but passes isLastReadLeft false. In Challenge2
    /// the balls are left untouched and checkAnswerChallenge2 judges the digit. In Challenge1 only
    /// the label and balls change.
    /// </summary>
    void SetRightOperandAtWithAnim(int numb)
    {
        m_mainDisplayManager.setRightOperandLabelAt(numb);
        m_currentRightOperand = numb;

        if (m_currentMode == ACTIVITY_MODE_ENUM.Free)
        {
            m_ballsMainManager.setRightBallsManagerAtWithAnim(numb);
            if (m_currentLeftOperand != EMPTY_INT)
            {
                checkIfOperationAllowed(false);
            }
            else
            {
                playSound(m_currentRightOperand.ToString());
            }
        }
        else if (m_currentMode == ACTIVITY_MODE_ENUM.Challenge2)
        {
            checkAnswerChallenge2();
        }
        else
        {
            m_ballsMainManager.setRightBallsManagerAtWithAnim(numb);
        }
    }

    /// <summary>
    /// Non-animated variant; GenerateQuestion calls it in Challenge1, where the last branch sets
    /// the right balls.
    /// </summary>
    void SetRightOperandAt(int numb)
    {
        m_mainDisplayManager.setRightOperandLabelAt(numb);
        m_currentRightOperand = numb;

        if (m_currentMode == ACTIVITY_MODE_ENUM.Free)
        {
            m_ballsMainManager.setRightBallsManagerAt(numb);
            if (m_currentLeftOperand != EMPTY_INT)
            {
                checkIfOperationAllowed(false);
            }
            else
            {
                playSound(m_currentRightOperand.ToString());
            }
        }
        else if (m_currentMode == ACTIVITY_MODE_ENUM.Challenge2)
        {
            checkAnswerChallenge2();
        }
        else
        {
            m_ballsMainManager.setRightBallsManagerAt(numb);
        }
    }

    void handleRightNumberSoundPlay()
    {
    }

    /// <summary>
    /// Free mode: the end of the second operand's sound starts the ball launch of the success
    /// sequence.
    /// </summary>
    void handleSecondOperandFreePlayed()
    {
        startFreeSuccess();
    }

    /// <summary>
    /// In Challenge2 m_numberToFind is the right operand, so the right digit just read is compared
    /// with it. On success, Ch2Success starts its 0.5 second wait and the balls show the solved
    /// state: left cleared, right set to the found number with its explosion animation, answer
    /// balls at m_currentAnswer and sprite areas disabled. On a wrong digit, the wrong-answer
    /// animation's end event clears the right slot.
    /// </summary>
    void checkAnswerChallenge2()
    {
        if (m_numberToFind == m_currentRightOperand)
        {
            startCh2Success();
            m_ballsMainManager.resetLeftBallsManager();
            m_ballsMainManager.setRightBallsManagerAt(m_numberToFind);
            m_ballsMainManager.startRightAllBallExplosionPacmanAnim();
            m_ballsMainManager.setAnswerBallsManagerAt(m_currentAnswer);
            m_ballsMainManager.desactivateAllSpriteArea();
            playSound(m_successSoundID);
        }
        else
        {
            m_mainDisplayManager.startWrongAnswerChallenge2();
            playSound(m_WrongSoundID);
        }
    }

    /// <summary>
    /// Does nothing unless both operands are set; otherwise it shows left minus right, so 7 and 3
    /// give 4.
    /// </summary>
    void setAnswersLabelFreeMode()
    {
        int errCounter = 0;
        if (m_currentLeftOperand == EMPTY_INT)
        {
            errCounter++;
        }

        if (m_currentRightOperand == EMPTY_INT)
        {
            errCounter++;
        }

        if (errCounter >= 1)
        {
            return;
        }

        int ans = m_currentLeftOperand - m_currentRightOperand;
        setAnswersLabel(ans);
    }

    /// <summary>
    /// Only non-negative differences are read aloud. With left 3 and right 7, the
    /// WaitBeforeReverseOperand step pauses for 0.5 seconds; the display and balls then animate the
    /// swap, and handleReverseAnimationEnd turns the pair into 7 - 3. Otherwise the whole operation
    /// is spoken if the left operand was placed last. If the right one was placed last,
    /// playRightSecondOperand gets the right operand and the operator.
    /// </summary>
    void checkIfOperationAllowed(bool isLastReadLeft)
    {
        if (m_currentLeftOperand < m_currentRightOperand)
        {
            m_currentAnimation = ACTIVITY_ANIMATION_ENUM.WaitBeforeReverseOperand;
            m_startBeforeReverseOperand = Time.time;
            PauseGame();
        }
        else if (isLastReadLeft)
        {
            playWholeOperationFreeSubtraction(m_currentLeftOperand.ToString(), m_operatorSoundID,
                m_currentRightOperand.ToString());
        }
        else
        {
            playRightSecondOperand(m_currentRightOperand.ToString(), m_operatorSoundID);
        }
    }

    void setAnswersLabelWithAnim(int numb)
    {
        m_mainDisplayManager.setAnswerLabelAt(numb);
        m_currentAnswer = numb;
    }

    /// <summary>
    /// In Challenge2 the answer balls are also set, through the Ch2-specific ball call.
    /// </summary>
    void setAnswersLabel(int numb)
    {
        m_mainDisplayManager.setAnswerLabelAt(numb);
        if (m_currentMode == ACTIVITY_MODE_ENUM.Challenge2)
        {
            m_ballsMainManager.setAnswerBallsManagerAtCh2(numb);
        }

        m_currentAnswer = numb;
    }

    /// <summary>
    /// Ignored when the slot is empty. Dropped outside, the left operand is removed; in free mode
    /// the answer depends on both operands, so it is cleared too. Dropped inside, only the label is
    /// repositioned and the value is kept.
    /// </summary>
    void onLeftDragDrop(bool droppedInside)
    {
        if (m_currentLeftOperand == EMPTY_INT)
        {
            return;
        }

        if (!droppedInside)
        {
            m_mainDisplayManager.resetLeftLabel();
            m_ballsMainManager.resetLeftBallsManager();
            m_currentLeftOperand = EMPTY_INT;
            if (m_currentMode == ACTIVITY_MODE_ENUM.Free)
            {
                m_mainDisplayManager.resetAnswerLabel();
                m_ballsMainManager.resetAnswerBallsManager();
                m_currentAnswer = EMPTY_INT;
            }
        }
        else
        {
            m_mainDisplayManager.repositionLeftlabelOnDrop();
        }
    }

    /// <summary>
    /// The same rules, applied to the right slot.
    /// </summary>
    void onRightDragDrop(bool droppedInside)
    {
        if (m_currentRightOperand == EMPTY_INT)
        {
            return;
        }

        if (!droppedInside)
        {
            m_mainDisplayManager.resetRightLabel();
            m_ballsMainManager.resetRightBallsManager();
            m_currentRightOperand = EMPTY_INT;
            if (m_currentMode == ACTIVITY_MODE_ENUM.Free)
            {
                m_mainDisplayManager.resetAnswerLabel();
                m_ballsMainManager.resetAnswerBallsManager();
                m_currentAnswer = EMPTY_INT;
            }
        }
        else
        {
            m_mainDisplayManager.repositionRightlabelOnDrop();
        }
    }

    /// <summary>
    /// Removing the answer piece clears the answer label, value and balls; a drop inside only
    /// realigns the label.
    /// </summary>
    void onUnitAnswerDrop(bool droppedInside)
    {
        if (m_currentAnswer == EMPTY_INT)
        {
            return;
        }

        if (!droppedInside)
        {
            m_mainDisplayManager.resetAnswerLabel();
            m_currentAnswer = EMPTY_INT;
            m_ballsMainManager.resetAnswerBallsManager();
        }
        else
        {
            m_mainDisplayManager.repositionAnswerOnDrop();
        }
    }

    #endregion ---------------------------------------------


    #region generateQuestions -------------------------------

    /// <summary>
    /// Both challenges draw left from [min+1, max] and right from [min, left-1], because
    /// Random.Range with ints excludes its upper bound, so left - right is at least 1. Challenge1
    /// asks for the difference; Challenge2 shows the difference and asks for the right operand.
    /// Both modes share the previous-pair fields.
    /// </summary>
    protected override void GenerateQuestion()
    {
        switch (m_currentMode)
        {
            case ACTIVITY_MODE_ENUM.Challenge1:
                int minRangeCh = PlusOuMoinsSettings.GetSubtractionMinRange();
                int maxRangeCh = PlusOuMoinsSettings.GetSubtractionMaxRange();
                int leftOptmp = Random.Range(minRangeCh + 1, maxRangeCh + 1);
                // With min 0, a left of 1 allows only a right of 0, so the same pair would repeat;
                // moving left to 2 widens the choice.
                if (leftOptmp == m_previousLeftOpCh && leftOptmp == 1)
                {
                    leftOptmp += 1;
                }
                int rightOptmp = Random.Range(minRangeCh, leftOptmp);
                // If both values repeat the last question, right moves by one. It moves down when
                // it equals max or is left - 1, since moving up would make it equal left;
                // otherwise it moves up. So 5 - 4 drawn again becomes 5 - 3, and 5 - 2 becomes 5 -
                // 3.
                if (rightOptmp == m_previousRightOpCh && leftOptmp == m_previousLeftOpCh)
                {
                    if (rightOptmp == maxRangeCh || leftOptmp <= rightOptmp + 1)
                    {
                        rightOptmp--;
                    }
                    else
                    {
                        rightOptmp++;
                    }
                }

                m_previousLeftOpCh = leftOptmp;
                m_previousRightOpCh = rightOptmp;
                // A left operand of 10 is placed through a dedicated ball call plus the label, not
                // through SetLeftOperandAt.
                if (leftOptmp == 10)
                {
                    m_ballsMainManager.set10BallsLeftToDisplay();
                    m_mainDisplayManager.setLeftOperandLabelAt(leftOptmp);
                    m_currentLeftOperand = 10;
                }
                else
                {
                    SetLeftOperandAt(leftOptmp);
                }
                
                SetRightOperandAt(rightOptmp);
                // Challenge1 target is the difference; 8 - 5 gives 3.
                m_numberToFind = leftOptmp - rightOptmp;

                break;
            case ACTIVITY_MODE_ENUM.Challenge2:
                int minRange = PlusOuMoinsSettings.GetSubtractionMinRange();
                int maxRange = PlusOuMoinsSettings.GetSubtractionMaxRange();
                int leftOp = Random.Range(minRange + 1, maxRange + 1);
                if (leftOp == m_previousLeftOpCh && leftOp ==1)
                {
                    leftOp+=1;
                }

                // maxRange now holds leftOp, so the repeat test below compares right with left
                // rather than with the configured maximum.
                maxRange = leftOp;
                int rightOp = Random.Range(minRange, maxRange);
                if (rightOp == m_previousRightOpCh && leftOp == m_previousLeftOpCh)
                {
                    if (rightOp == maxRange || leftOp <= rightOp + 1)
                    {
                        rightOp--;
                    }
                    else
                    {
                        rightOp++;
                    }
                }

                m_previousLeftOpCh = leftOp;
                m_previousRightOpCh = rightOp;
                //I set left balls ManagerAt
                //I set the label
                if (leftOp == 10)
                {
                    m_ballsMainManager.set10BallsLeftToDisplay();
                    m_mainDisplayManager.setLeftOperandLabelAt(10);
                    m_currentLeftOperand = 10;
                }
                else
                {
                    SetLeftOperandAt(leftOp);
                }

                //I set answer Label
                m_mainDisplayManager.setUnitAnswerLabelAt(leftOp - rightOp);
                m_currentAnswer = leftOp - rightOp;

                // Challenge2 target is the right operand: for 8 - 5 the answer 3 is shown and 5
                // must be found.
                m_numberToFind = rightOp;

                //I set the right and answer containers
                m_ballsMainManager.setRightContainerAt(m_numberToFind);
                m_ballsMainManager.setAnswerContainerAt(m_currentAnswer);
                break;
            default:
                Debug.Log("Can't generate question in " + m_currentMode);
                break;
        }
    }

    #endregion ---------------------------------------------


    #region Free Success zone AnimWait ---------------------
    /// <summary>
    /// Launches the right balls and pauses. FreeSuccess has no per-frame work; the sequence
    /// continues when the balls raise onFreeSuccessAnimFinish.
    /// </summary>
    void startFreeSuccess()
    {
        m_currentAnimation = ACTIVITY_ANIMATION_ENUM.FreeSuccess;
        m_ballsMainManager.startRightLaunchFree();
        PauseGame();
    }

    void doFreeSuccess()
    {
    }

    #endregion ---------------------------------------------
    /// <summary>
    /// After 0.5 seconds, returns to None and starts the swap animations; the values themselves are
    /// exchanged only in handleReverseAnimationEnd.
    /// </summary>
    void doWaitBeforeReverseOperand()
    {
        if (Time.time - m_startBeforeReverseOperand >= m_waitBeforeReverseOperand)
        {
            m_currentAnimation = ACTIVITY_ANIMATION_ENUM.None;
            m_mainDisplayManager.StartReverseOperand();
            m_ballsMainManager.StartReverseBalls();
        }
    }

    /// <summary>
    /// When the answer sound event fires, the result left minus right is shown as label and balls,
    /// and the operand balls are cleared. The 2 second contemplation wait then starts, after which
    /// Initialize resets the board.
    /// </summary>
    void handleAnswerSoundPlay()
    {
        startContemplateAnswerFree();
        m_currentAnswer = m_currentLeftOperand - m_currentRightOperand;
        m_mainDisplayManager.setAnswerLabelAt(m_currentAnswer);
        m_ballsMainManager.setAnswerBallsManagerAt(m_currentAnswer);
        m_ballsMainManager.resetLeftBallsManager();
        m_ballsMainManager.resetRightBallsManager();
    }

    void startContemplateAnswerFree()
    {
        m_currentAnimation = ACTIVITY_ANIMATION_ENUM.ContemplateAnswerFreeBeforeInit;
        m_startContemplateAnswerFreeBeforeInitSuccessAnim = Time.time;
        PauseGame();
    }

    /// <summary>
    /// Ends the round after the 2 second wait by resetting for the same mode.
    /// </summary>
    void doContemplateAnswerFree()
    {
        if (Time.time - m_startContemplateAnswerFreeBeforeInitSuccessAnim >=
            m_waitContemplateAnswerFreeBeforeInitSuccessAnim)
        {
            Initialize();
        }
    }

    /// <summary>
    /// After the reverse animation, swaps the values so the larger number is on the left and
    /// rebuilds each ball group without animation. It then reads the whole operation, as when the
    /// left operand is placed last. Both values are copied first, because each slot is overwritten
    /// before the other one is set.
    /// </summary>
    void handleReverseAnimationEnd()
    {
        int tempLeft = m_currentLeftOperand;
        int tempRight = m_currentRightOperand;
        // left become right
        m_mainDisplayManager.setLeftOperandLabelAt(m_currentRightOperand);
        m_ballsMainManager.resetLeftBallsManager();
        m_ballsMainManager.setLeftBallsManagerAt(m_currentRightOperand);
        m_currentLeftOperand = tempRight;
        // right become left
        m_mainDisplayManager.setRightOperandLabelAt(tempLeft);
        m_ballsMainManager.resetRightBallsManager();
        m_ballsMainManager.setRightBallsManagerAt(tempLeft);
        m_currentRightOperand = tempLeft;

        playWholeOperationFreeSubtraction(m_currentLeftOperand.ToString(), m_operatorSoundID,
            m_currentRightOperand.ToString());
    }

    /// <summary>
    /// After the 0.75 second intro, reads the question aloud; PlayGame is called later, in
    /// handleEqualsPlayed.
    /// </summary>
    void doStartCh1()
    {
        if (Time.time - m_timeCh1Started >= m_waitStartCh1)
        {
            playOperationSoundCh1(m_currentLeftOperand.ToString(), m_operatorSoundID,
                m_currentRightOperand.ToString());
            m_currentAnimation = ACTIVITY_ANIMATION_ENUM.None;
        }
    }

    /// <summary>
    /// In Challenge1, the end of the equals sound puts the elements on the balls, returns to None
    /// and calls PlayGame, so the answer can then be submitted.
    /// </summary>
    void handleEqualsPlayed()
    {
        m_mainDisplayManager.StartEqualScaleAnim();
        if (m_currentMode == ACTIVITY_MODE_ENUM.Challenge1)
        {
            m_ballsMainManager.setElementsOnBalls();
            m_currentAnimation = ACTIVITY_ANIMATION_ENUM.None;
            PlayGame();
        }
    }

    /// <summary>
    /// After 0.5 seconds, speaks the found number and starts the erase animation. The waiting state
    /// ends when onEraseSecondPartEnd triggers Initialize and a new question.
    /// </summary>
    void doCh1Success()
    {
        if (Time.time - m_timeSuccessCh1Started >= m_waitBeforeCh1SuccessEnd)
        {
            playSound(m_numberToFind.ToString());
            m_timeBeforeInitializeCh1Started = Time.time;
            m_currentAnimation = ACTIVITY_ANIMATION_ENUM.Ch1WaitingForInit;
            m_ballsMainManager.startPieuvreEraseFirstPart();
        }
    }

    /// <summary>
    /// Shared end of both challenge success sequences: a fresh question for the current mode.
    /// </summary>
    void handleEraseSecondPartEnd()
    {
        Initialize();
    }

    void doCh1WaitingBeforeInit()
    {
    }

    /// <summary>
    /// Challenge2 has no spoken intro: after 0.75 seconds the balls show their elements and
    /// PlayGame is called.
    /// </summary>
    void doStartCh2()
    {
        if (Time.time - m_timeCh2Started >= m_waitStartCh2)
        {
            m_ballsMainManager.setElementsOnBalls();
            m_currentAnimation = ACTIVITY_ANIMATION_ENUM.None;
            PlayGame();
        }
    }

    /// <summary>
    /// In Challenge2, the end of the answer sound begins the wait before the next question.
    /// </summary>
    void handleAnswerPlayed()
    {
        m_mainDisplayManager.StartAnswerScaleAnim();
        if (m_currentMode == ACTIVITY_MODE_ENUM.Challenge2)
        {
            startCh2WaitingBeforeInit();
        }
    }

    void startCh2Success()
    {
        m_currentAnimation = ACTIVITY_ANIMATION_ENUM.Ch2Success;
        m_timeSuccessCh2Started = Time.time;
        PauseGame();
    }

    /// <summary>
    /// After 0.5 seconds, reads the full solved operation. Left minus m_numberToFind equals the
    /// displayed answer, so 8 and 5 give 3.
    /// </summary>
    void doCh2Success()
    {
        if (Time.time - m_timeSuccessCh2Started >= m_waitBeforeCh2SuccessEnd)
        {
            m_ballsMainManager.desactivateAllSpriteArea();
            playOperationSoundCh2(m_currentLeftOperand.ToString(), m_operatorSoundID, m_currentRightOperand.ToString(),
                (m_currentLeftOperand - m_numberToFind).ToString());
            m_currentAnimation = ACTIVITY_ANIMATION_ENUM.None;
        }
    }

    /// <summary>
    /// Starts the erase animation, whose end event resets to a new question. There is no PauseGame
    /// call here; PauseGame was already called when Ch2Success began.
    /// </summary>
    void startCh2WaitingBeforeInit()
    {
        m_timeBeforeInitializeCh2Started = Time.time;
        m_currentAnimation = ACTIVITY_ANIMATION_ENUM.Ch2WaitingForInit;
        m_ballsMainManager.startPieuvreEraseFirstPart();
    }

    void doCh2WaitingBeforeInit()
    {
    }

    void DoWaitBeforeFreeSuccess()
    {
    }

    /// <summary>
    /// After the free ball launch, plays the equals and answer sounds with the difference, for
    /// example "4" for 7 - 3.
    /// </summary>
    void handleFreeSuccessFinish()
    {
        playEqualsAndAnswerSound((m_currentLeftOperand - m_currentRightOperand).ToString());
    }

    /// <summary>
    /// In Challenge2, routes a ball that reached a zone to the answer or right ball handler
    /// according to isAnswer. Arrivals in free mode and Challenge1 are ignored.
    /// </summary>
    void handleBallArrived(int id, bool isAnswer)
    {
        switch (m_currentMode)
        {
            case ACTIVITY_MODE_ENUM.Free:
                break;
            case ACTIVITY_MODE_ENUM.Challenge2:
                if (isAnswer)
                {
                    SubmitAnswerBalls(id);
                }
                else
                {
                    SubmitRightBalls(id);
                }

                break;
        }
    }

    void doFreeWaitingForInit()
    {
    }

    /// <summary>
    /// Lets the ball and display managers request any sound by its ID.
    /// </summary>
    void handleTellSound(string numb)
    {
        playSound(numb);
    }

    void handleLeftOpPlayed()
    {
        m_mainDisplayManager.StartLeftOpScaleAnim();
    }

    void handleOperatorPlayed()
    {
        m_mainDisplayManager.StartOperatorScaleAnim();
    }

    /// <summary>
    /// In free mode, the end of the right operand's sound starts the success sequence instead of
    /// the scale animation; in other modes it just animates the label.
    /// </summary>
    void handleRightOpPlayed()
    {
        if (m_currentMode == ACTIVITY_MODE_ENUM.Free)
        {
            startFreeSuccess();
        }
        else
        {
            m_mainDisplayManager.StartRightOpScaleAnim();
        }
    }

    /// <summary>
    /// Clearing the answer after the wrong-answer animation lets the same digit be read again,
    /// because SubmitAnswerOperand ignores a digit equal to m_currentAnswer.
    /// </summary>
    void handleWrongAnswerCh1End()
    {
        m_mainDisplayManager.resetAnswerLabel();
        m_currentAnswer = EMPTY_INT;
        // we let him try again
    }

    /// <summary>
    /// Clears the right slot only when no step is running. A wrong-answer animation that ends
    /// during a success or waiting step leaves the right operand as it is.
    /// </summary>
    void handleWrongAnswerCh2End()
    {
        if (m_currentAnimation == ACTIVITY_ANIMATION_ENUM.None)
        {
            m_mainDisplayManager.resetRightLabel();
            m_currentRightOperand = EMPTY_INT;
        }
    }

    void OnDestroy()
    {
    }
}
