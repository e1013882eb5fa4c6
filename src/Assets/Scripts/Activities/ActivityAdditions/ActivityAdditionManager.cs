/*
 * Runs an addition activity in Free, Challenge1 and Challenge2 modes. Pieces read inside
 * screen-space read zones fill the operands or a two-digit answer, while
 * MainUpDisplayAdditionManager shows the labels and BallsMainManagerAddition shows the matching
 * balls. Start wires the drop, sound and ball events, then Initialize clears all stored values and
 * either opens Free play or generates a Challenge question and pauses. The submit handlers check
 * the mode and the piece, store the digit and test the result, and a complete or correct operation
 * moves m_currentAnimation on. Update advances the timed states only while ActivityIsInGame() is
 * false, events advance the rest, and Initialize begins each new round.
 */
using System.Collections.Generic;
using System.Linq;
using Selbenix.Framework;
using Selbenix.Framework.Interface;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// EMPTY_INT, m_numberToFind, m_currentMode, m_previousLeftOpCh, PlayGame, PauseGame,
/// ActivityIsInGame, playSound, the play... sequence helpers and the on...Played events are not
/// declared here, so they are inherited from BaseActivity.
/// </summary>
public class ActivityAdditionManager : BaseActivity
{
    /// <summary>
    /// The screen position of each border object gives the centre of a read zone, and its
    /// localScale is used as a size in pixels before it is multiplied by the resolution multiplier.
    /// </summary>
    [SerializeField]
    private GameObject m_leftOperandBorder;
    [SerializeField]
    private GameObject m_rightOperandBorder;
    [SerializeField]
    private GameObject m_answerBorder;
    [SerializeField]
    private GameObject m_plusSprite;
    [SerializeField]
    private GameObject m_equalSprite;
    [SerializeField]
    private GameObject m_leftBallAreaSprite;
    [SerializeField]
    private GameObject m_rightBallAreaSprite;
    /// <summary>
    /// Shows the operand and answer labels. Its wrong-answer animations report back through
    /// onWrongAnswerCh1EndUnit, onWrongAnswerCh1EndTen and onWrongAnswerCh2End, and those handlers
    /// clear the wrong digit.
    /// </summary>
    [SerializeField]
    private MainUpDisplayAdditionManager m_mainDisplayManager;
    /// <summary>
    /// Mirrors every value as balls. Its onFreeSuccessAnimFinish, onTellSound, onBallArrived and
    /// onEraseSecondPartEnd events drive several of the state changes in this class.
    /// </summary>
    [SerializeField]
    private BallsMainManagerAddition m_ballsMainManager;

    /// <summary>
    /// onDrop reports whether a dragged label ended inside its slot. A false value is handled as
    /// the child removing that digit.
    /// </summary>
    [SerializeField]
    private CustomDraggablePieceReset m_leftDraggable;
    [SerializeField]
    private CustomDraggablePieceReset m_rightDraggable;
    [SerializeField]
    private CustomDraggablePieceReset m_tenAnswerDraggable;
    [SerializeField]
    private CustomDraggablePieceReset m_unitAnswerDraggable;



    /// <summary>
    /// Round states read by Update. ContemplateAnswerFree, FreeWaitingForInit, StartCh1,
    /// Ch1Success, StartCh2 and Ch2Success end by themselves once their delay has passed. The other
    /// states do no per-frame work and are left through event handlers or Initialize.
    /// </summary>
    private enum ACTIVITY_ANIMATION_ENUM
    {
        None,
        ContemplateBeforeFreeSuccess,
        FreeSuccess,
        ContemplateAnswerFree,
        FreeWaitingForInit,
        StartCh1,
        Ch1WaitingEndStatement,
        Ch1Success,
        Ch1WaitingForInit,
        StartCh2,
        Ch2WaitingEndStatement,
        Ch2Success,
        Ch2WaitingForInit,
    }

    /// <summary>
    /// Initialize resets this to None. handleWrongAnswerCh1EndTen and handleWrongAnswerCh2End clear
    /// a label only while it is None, so a wrong-answer animation that ends during a success
    /// sequence leaves the digits in place.
    /// </summary>
    private ACTIVITY_ANIMATION_ENUM m_currentAnimation;

    private bool m_isSoundFirstOperatorAlreadyPlayed;

    /// <summary>
    /// Time.time stamps taken when a state is entered. The matching do... method subtracts the
    /// stamp from Time.time and compares the result with the m_wait... delay of the same group.
    /// </summary>
    private float m_startBeforeFreeSuccess;
    private float m_startContemplateAnswerFreeSuccessAnim;
    private float m_startBeforeInitializeFree;

    private float m_timeCh1Started;
    private float m_timeSuccessCh1Started;
    private float m_timeBeforeInitializeCh1Started;

    private float m_timeCh2Started;
    private float m_timeSuccessCh2Started;
    private float m_timeBeforeInitializeCh2Started;

    #region read zone attributes

    /// <summary>
    /// Created in InitializeReadZones and resized in updateRZ. Each zone forwards the ID of a piece
    /// read inside it to its Submit... method.
    /// </summary>
    private ReadZone m_leftOperandRZ;
    private ReadZone m_rightOperandRZ;
    private ReadZone m_tenAnswerRZ;
    private ReadZone m_unitAnswerRZ;
    private ReadZone m_leftBallRZ;
    private ReadZone m_rightBallRZ;

    /// <summary>
    /// Initialize clears this flag, so the next LateUpdate rebuilds every rectangle once from the
    /// current camera, positions and scales.
    /// </summary>
    private bool m_initRZ;

    /// <summary>
    /// Padding in pixels, before the multiplier, added on each side of the operand and answer
    /// zones: 30 horizontally and 50 vertically. A border 100 wide at multiplier 1 gives a zone 100
    /// + 2 × 30 = 160 wide.
    /// </summary>
    private Vector2 m_margeRZ = new Vector2(30, 50);
    /// <summary>
    /// Wider padding for the two ball areas, 150 horizontally and 100 vertically, applied the same
    /// way.
    /// </summary>
    private Vector2 m_margeBallRZ = new Vector2(150, 100);
    #endregion

    #region voces id

    /// <summary>
    /// Keys handed to playSound and the sequence helpers. Numbers are spoken by passing their
    /// ToString() text as the key, so operand 7 plays the key "7".
    /// </summary>
    private string m_operatorSoundID = "more_sound";
    private string m_equalsDownSoundID = "equals_sound_down";
    private string m_equalsUpSoundID = "equals_sound_up";
    private string m_bopSoundID = "bop";
    private string m_successSoundID = "oui";
    private string m_WrongSoundID = "fuit";
    #endregion

    #region raw values
    /// <summary>
    /// EMPTY_INT marks an empty slot. Initialize, the drag-out handlers and the wrong-answer
    /// handlers write it back.
    /// </summary>
    private int m_currentLeftOperand = EMPTY_INT;// from 0 to 19
    private int m_currentRightOperand = EMPTY_INT; // from 0 to 19
    private int m_currentUnitAnswer = EMPTY_INT; // from 0 to 9
    private int m_currentTenAnswer = EMPTY_INT; // from 0 to 1
    #endregion

    #region animation delays
    /// <summary>
    /// Delays in seconds. With m_waitStartCh1 at 0.75, a Challenge1 round stamped at Time.time 10.0
    /// speaks its operation on the first Update at or after 10.75 in which ActivityIsInGame() is
    /// false.
    /// </summary>
    private float m_waitBeforeFreeSuccess = 1;
    private float m_waitContemplateAnswerFreeSuccessAnim = 0.5f;
    private float m_waitBeforeInitializeFree = 2;

    private float m_waitStartCh1 = 0.75f;
    private float m_waitBeforeCh1SuccessEnd = 0.5f;
    private float m_waitBeforeInitializeCh1 = 2;

    private float m_waitStartCh2 = 0.75f;
    private float m_waitBeforeCh2SuccessEnd = 0.5f;
    private float m_waitBeforeInitializeCh2 = 2;
    #endregion

    #region RZ debug

    /// <summary>
    /// The same zones with y flipped to a top-left origin, computed as Screen.height minus the
    /// zone's top edge, as GUI drawing expects. They are refreshed in InitializeReadZones and in
    /// updateRZ.
    /// </summary>
    private Rect rectTenAnswer = new Rect();
    private Rect rectUnitAnswer = new Rect();
    private Rect rectRightOp = new Rect();
    private Rect rectLeftOp = new Rect();
    private Rect rectLeftBallArea = new Rect();
    private Rect rectRightBallArea = new Rect();

    #endregion

    /// <summary>
    /// base.Start runs first. Every handler is then subscribed before Free mode is forced and
    /// Initialize runs, so the first round already has its drop, sound and ball callbacks.
    /// onChangeModeListener is assigned with =, so it replaces any earlier listener rather than
    /// adding one.
    /// </summary>
    void Start()
    {
        base.Start();

        gameObject.GetComponent<ActivityManagerFramework>().onChangeModeListener = ModeChange;
        m_leftDraggable.onDrop += onLeftDragDrop;
        m_rightDraggable.onDrop += onRightDragDrop;
        m_tenAnswerDraggable.onDrop += onTenAnswerDragDrop;
        m_unitAnswerDraggable.onDrop += onUnitAnswerDrop;
        m_ballsMainManager.onFreeSuccessAnimFinish += handleFreeSuccessFinish;

        onNumberLeftSoundPlay += handleLeftNumberSoundPlay;
        onNumberRightSoundPlay += handleRightNumberSoundPlay;
        onAnswerFreeSoundPlay += handleAnswerSoundPlay;
        m_ballsMainManager.onTellSound += handleTellSound;

        m_mainDisplayManager.onWrongAnswerCh2End += handleWrongAnswerCh2End;
        m_mainDisplayManager.onWrongAnswerCh1EndUnit += handleWrongAnswerCh1EndUnit;
        m_mainDisplayManager.onWrongAnswerCh1EndTen += handleWrongAnswerCh1EndTen;

        onSecondOperandPlay += handleSecondOperandFreePlayed;
        onLeftOpPlayed += handleLeftOpPlayed;
        onOperatorPlayed += handleOperatorPlayed;
        onRightOpPlayed += handleRightOpPlayed;
        onEqualsPlayed += handleEqualsPlayed;
        onAnswerPlayed += handleAnswerPlayed;
        m_ballsMainManager.onBallArrived += handleBallArrived;
        m_ballsMainManager.onEraseSecondPartEnd += handleEraseSecondPartEnd;

        m_currentMode = ACTIVITY_MODE_ENUM.Free;
        Initialize();
    }

    /// <summary>
    /// The timed states progress only when ActivityIsInGame() is false. The code below calls
    /// PauseGame when a Challenge round starts or an answer is accepted, and calls PlayGame once
    /// the child may answer, so no state changes per frame during play.
    /// </summary>
    void Update()
    {
        if (ActivityIsInGame())
        {
            return;
        }

        switch (m_currentAnimation)
        {
            case ACTIVITY_ANIMATION_ENUM.ContemplateBeforeFreeSuccess:
                DoWaitBeforeFreeSuccess();
                break;
            case ACTIVITY_ANIMATION_ENUM.FreeSuccess:
                doFreeSuccess();
                break;
            case ACTIVITY_ANIMATION_ENUM.ContemplateAnswerFree:
                 doContemplateAnswerFree();
                break;
            case ACTIVITY_ANIMATION_ENUM.FreeWaitingForInit:
                 doFreeWaitingForInit();
                break;

            case ACTIVITY_ANIMATION_ENUM.StartCh1:
                doStartCh1();
                break;
            // This state is left only when handleEqualsPlayed resets the state and calls PlayGame.
            case ACTIVITY_ANIMATION_ENUM.Ch1WaitingEndStatement:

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
            case ACTIVITY_ANIMATION_ENUM.Ch2WaitingEndStatement:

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
    /// m_initRZ is cleared by Initialize, so the rectangles are rebuilt in the LateUpdate that
    /// follows each Initialize and then left alone.
    /// </summary>
    private void LateUpdate()
    {
        if (!m_initRZ)
        {
            updateRZ();
        }
    }

    #region Read Zones

    /// <summary>
    /// Choosing the mode that is already running does nothing, so the current round and its values
    /// stay as they are. Any other mode restarts through Initialize.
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
    /// Both managers are reinitialized for the mode before the mode branch runs, and that branch
    /// then writes the new question's labels and balls into them. A Challenge round takes its start
    /// stamp after GenerateQuestion and then pauses, so Update counts the start delay.
    /// </summary>
    private void Initialize()
    {
        StopAllCoroutines();

        m_mainDisplayManager.Initialize(m_currentMode);
        m_ballsMainManager.Initialize(m_currentMode);

        m_currentLeftOperand = EMPTY_INT;
        m_currentRightOperand = EMPTY_INT;
        m_currentTenAnswer = EMPTY_INT;
        m_currentUnitAnswer = EMPTY_INT;

        m_numberToFind = EMPTY_INT;

        m_currentAnimation = ACTIVITY_ANIMATION_ENUM.None;

        // Cleared so that LateUpdate recomputes the read-zone rectangles once for this round.
        m_initRZ = false;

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

    /// <summary>
    /// Each zone is built in screen pixels. Its left edge is the WorldToScreenPoint centre minus
    /// half the localScale minus the margin, all scaled by the multiplier, and its size is the
    /// scaled localScale plus two margins. For centre x 400, localScale x 120, multiplier 1 and
    /// margin 30, the left operand zone runs from 400 − 60 − 30 = 310 to 310 + 180 = 490.
    /// </summary>
    protected override void InitializeReadZones()
    {
        // The zones are computed against whichever Camera FindObjectOfType returns.
        Camera cam = FindObjectOfType<Camera>();
        float multiplier = FindObjectOfType<ResolutionManager>().GetResolutionMultiplier();

        m_leftOperandRZ = new ReadZone(new Rect((cam.WorldToScreenPoint(m_leftOperandBorder.transform.position).x) - m_leftOperandBorder.transform.localScale.x / 2 * multiplier - m_margeRZ.x * multiplier
                                                    , (cam.WorldToScreenPoint(m_leftOperandBorder.transform.position).y) - m_leftOperandBorder.transform.localScale.y / 2 * multiplier - m_margeRZ.y * multiplier
                                                     , m_leftOperandBorder.transform.localScale.x * multiplier + m_margeRZ.x * 2 * multiplier
                                                    , m_leftOperandBorder.transform.localScale.y * multiplier + m_margeRZ.y * 2 * multiplier)
                                                , SubmitLeftOperand);

        m_rightOperandRZ = new ReadZone(new Rect((cam.WorldToScreenPoint(m_rightOperandBorder.transform.position).x) - m_rightOperandBorder.transform.localScale.x / 2 * multiplier - m_margeRZ.x * multiplier
                                                    , (cam.WorldToScreenPoint(m_rightOperandBorder.transform.position).y) - m_rightOperandBorder.transform.localScale.y / 2 * multiplier - m_margeRZ.y * multiplier
                                                     , m_rightOperandBorder.transform.localScale.x * multiplier + m_margeRZ.x * 2 * multiplier
                                                    , m_rightOperandBorder.transform.localScale.y * multiplier + m_margeRZ.y * 2 * multiplier)
                                                , SubmitRightOperand);

        // The answer border is split at its centre. The ten zone runs from the left edge minus the
        // margin up to the centre, and the unit zone runs from the centre to the right edge plus
        // two margins. With centre x 500, localScale x 200, multiplier 1 and margin 30, the ten
        // zone covers 370 to 500 and the unit zone covers 500 to 660.
        m_tenAnswerRZ = new ReadZone(new Rect((cam.WorldToScreenPoint(m_answerBorder.transform.position).x) - m_answerBorder.transform.localScale.x / 2 * multiplier - m_margeRZ.x * multiplier//middle
                                                , (cam.WorldToScreenPoint(m_answerBorder.transform.position).y) - m_answerBorder.transform.localScale.y / 2 * multiplier - m_margeRZ.y * multiplier
                                                , (m_answerBorder.transform.localScale.x / 2) * multiplier + m_margeRZ.x * multiplier
                                                , m_answerBorder.transform.localScale.y * multiplier + m_margeRZ.y * 2 * multiplier)
                                            , SubmitTenAnswerOperand);

        m_unitAnswerRZ = new ReadZone(new Rect((cam.WorldToScreenPoint(m_answerBorder.transform.position).x)
                                                , (cam.WorldToScreenPoint(m_answerBorder.transform.position).y) - m_answerBorder.transform.localScale.y / 2 * multiplier - m_margeRZ.y * multiplier
                                                , (m_answerBorder.transform.localScale.x / 2) * multiplier + m_margeRZ.x * 2 * multiplier
                                                , m_answerBorder.transform.localScale.y * multiplier + m_margeRZ.y * 2 * multiplier)
                                            , SubmitUnitAnswerOperand);

         // The ball zones use m_margeBallRZ and are registered through AddReadZoneCustom. Their
         // pieces are the ball IDs from 30 to 48 that SubmitLeftBalls and SubmitRightBalls accept.
         m_leftBallRZ = new ReadZone(new Rect((cam.WorldToScreenPoint(m_leftBallAreaSprite.transform.position).x) - m_margeBallRZ.x * multiplier
                                                    , (cam.WorldToScreenPoint(m_leftBallAreaSprite.transform.position).y) - m_leftBallAreaSprite.transform.localScale.y / 2 * multiplier - m_margeBallRZ.y * multiplier
                                                    , m_leftBallAreaSprite.transform.localScale.x * multiplier + m_margeBallRZ.x * multiplier
                                                    , m_leftBallAreaSprite.transform.localScale.y * multiplier + m_margeBallRZ.y * multiplier)
                                                , SubmitLeftBalls);

        m_rightBallRZ = new ReadZone(new Rect((cam.WorldToScreenPoint(m_rightBallAreaSprite.transform.position).x) - m_margeBallRZ.x * multiplier
                                                    , (cam.WorldToScreenPoint(m_rightBallAreaSprite.transform.position).y) - m_rightBallAreaSprite.transform.localScale.y / 2 * multiplier - m_margeBallRZ.y * multiplier
                                                    , m_rightBallAreaSprite.transform.localScale.x * multiplier + m_margeBallRZ.x * 2 * multiplier
                                                    , m_rightBallAreaSprite.transform.localScale.y * multiplier + m_margeBallRZ.y * 2 * multiplier)
                                                , SubmitRightBalls);


        // All six zones are registered here. updateRZ only resizes these same objects through
        // updateRect.
        AddReadZone(m_leftOperandRZ);
        AddReadZone(m_rightOperandRZ);
        AddReadZone(m_tenAnswerRZ);
        AddReadZone(m_unitAnswerRZ);
        AddReadZoneCustom(m_leftBallRZ);
        AddReadZoneCustom(m_rightBallRZ);


        rectLeftOp = new Rect((cam.WorldToScreenPoint(m_leftOperandBorder.transform.position).x) - m_leftOperandBorder.transform.localScale.x / 2 * multiplier - m_margeRZ.x * multiplier
                                                    , Screen.height - ((cam.WorldToScreenPoint(m_leftOperandBorder.transform.position).y) + m_leftOperandBorder.transform.localScale.y / 2 * multiplier + m_margeRZ.y * multiplier)
                                                     , m_leftOperandBorder.transform.localScale.x * multiplier + m_margeRZ.x * 2 * multiplier
                                                    , m_leftOperandBorder.transform.localScale.y * multiplier + m_margeRZ.y * 2 * multiplier);

        rectRightOp = new Rect((cam.WorldToScreenPoint(m_rightOperandBorder.transform.position).x) - m_rightOperandBorder.transform.localScale.x / 2 * multiplier - m_margeRZ.x * multiplier
                                                    , Screen.height - ((cam.WorldToScreenPoint(m_rightOperandBorder.transform.position).y) + m_rightOperandBorder.transform.localScale.y / 2 * multiplier + m_margeRZ.y * multiplier)
                                                     , m_rightOperandBorder.transform.localScale.x * multiplier + m_margeRZ.x * 2 * multiplier
                                                    , m_rightOperandBorder.transform.localScale.y * multiplier + m_margeRZ.y * 2 * multiplier);

        rectTenAnswer = new Rect((cam.WorldToScreenPoint(m_answerBorder.transform.position).x) - (m_answerBorder.transform.localScale.x / 2) * multiplier - (m_margeRZ.x) * multiplier//middle
                                                , Screen.height - ((cam.WorldToScreenPoint(m_answerBorder.transform.position).y) + m_answerBorder.transform.localScale.y / 2 * multiplier + m_margeRZ.y * multiplier)
                                                , (m_answerBorder.transform.localScale.x / 2) * multiplier + m_margeRZ.x * multiplier
                                                , m_answerBorder.transform.localScale.y * multiplier + m_margeRZ.y * 2);

        rectUnitAnswer = new Rect((cam.WorldToScreenPoint(m_answerBorder.transform.position).x)
                                                , Screen.height - ((cam.WorldToScreenPoint(m_answerBorder.transform.position).y) + m_answerBorder.transform.localScale.y / 2 * multiplier + m_margeRZ.y * multiplier)
                                                , (m_answerBorder.transform.localScale.x / 2) * multiplier + m_margeRZ.x * 2 * multiplier
                                                , m_answerBorder.transform.localScale.y * multiplier + m_margeRZ.y * 2 * multiplier);

         rectLeftBallArea = new Rect((cam.WorldToScreenPoint(m_leftBallAreaSprite.transform.position).x) - m_leftBallAreaSprite.transform.localScale.x / 2 * multiplier - m_margeBallRZ.x * multiplier
                                                    , Screen.height - ((cam.WorldToScreenPoint(m_leftBallAreaSprite.transform.position).y) + m_leftBallAreaSprite.transform.localScale.y / 2 * multiplier + m_margeBallRZ.y * multiplier)
                                                    , m_leftBallAreaSprite.transform.localScale.x * multiplier + m_margeBallRZ.x * 2 * multiplier
                                                    , m_leftBallAreaSprite.transform.localScale.y * multiplier + m_margeBallRZ.y * 2 * multiplier);

         rectRightBallArea = new Rect((cam.WorldToScreenPoint(m_rightBallAreaSprite.transform.position).x) - m_rightBallAreaSprite.transform.localScale.x / 2 * multiplier - m_margeBallRZ.x * multiplier
                                                    , Screen.height - ((cam.WorldToScreenPoint(m_rightBallAreaSprite.transform.position).y) + m_rightBallAreaSprite.transform.localScale.y / 2 * multiplier + m_margeBallRZ.y * multiplier)
                                                    , m_rightBallAreaSprite.transform.localScale.x * multiplier + m_margeBallRZ.x * 2 * multiplier
                                                    , m_rightBallAreaSprite.transform.localScale.y * multiplier + m_margeBallRZ.y * 2 * multiplier);
    }

    /// <summary>
    /// Recomputes the six rectangles from the current camera, positions, scales and multiplier, so
    /// the zones follow objects moved or rescaled since they were registered. It dereferences the
    /// ReadZone fields, so InitializeReadZones must have created them first.
    /// </summary>
    private void updateRZ()
    {
        Camera cam = FindObjectOfType<Camera>();
        float multiplier = FindObjectOfType<ResolutionManager>().GetResolutionMultiplier();

        m_leftOperandRZ.updateRect(new Rect((cam.WorldToScreenPoint(m_leftOperandBorder.transform.position).x) - m_leftOperandBorder.transform.localScale.x / 2 * multiplier - m_margeRZ.x * multiplier
                                                   , (cam.WorldToScreenPoint(m_leftOperandBorder.transform.position).y) - m_leftOperandBorder.transform.localScale.y / 2 * multiplier - m_margeRZ.y * multiplier
                                                    , m_leftOperandBorder.transform.localScale.x * multiplier + m_margeRZ.x * 2 * multiplier
                                                   , m_leftOperandBorder.transform.localScale.y * multiplier + m_margeRZ.y * 2 * multiplier));

        m_rightOperandRZ.updateRect(new Rect((cam.WorldToScreenPoint(m_rightOperandBorder.transform.position).x) - m_rightOperandBorder.transform.localScale.x / 2 * multiplier - m_margeRZ.x * multiplier
                                                    , (cam.WorldToScreenPoint(m_rightOperandBorder.transform.position).y) - m_rightOperandBorder.transform.localScale.y / 2 * multiplier - m_margeRZ.y * multiplier
                                                     , m_rightOperandBorder.transform.localScale.x * multiplier + m_margeRZ.x * 2 * multiplier
                                                    , m_rightOperandBorder.transform.localScale.y * multiplier + m_margeRZ.y * 2 * multiplier));

        m_tenAnswerRZ.updateRect(new Rect((cam.WorldToScreenPoint(m_answerBorder.transform.position).x) - (m_answerBorder.transform.localScale.x / 2) * multiplier - m_margeRZ.x * multiplier
                                                , (cam.WorldToScreenPoint(m_answerBorder.transform.position).y) - m_answerBorder.transform.localScale.y / 2 * multiplier - m_margeRZ.y * multiplier
                                                , (m_answerBorder.transform.localScale.x / 2) * multiplier + m_margeRZ.x * multiplier
                                                , m_answerBorder.transform.localScale.y * multiplier + m_margeRZ.y * 2 * multiplier));

        m_unitAnswerRZ.updateRect(new Rect((cam.WorldToScreenPoint(m_answerBorder.transform.position).x)
                                                , (cam.WorldToScreenPoint(m_answerBorder.transform.position).y) - m_answerBorder.transform.localScale.y / 2 * multiplier - m_margeRZ.y * multiplier
                                              , (m_answerBorder.transform.localScale.x / 2) * multiplier + m_margeRZ.x * 2 * multiplier
                                              , m_answerBorder.transform.localScale.y * multiplier + m_margeRZ.y * 2 * multiplier));

         // Here the ball zones are centred on their sprite like the other zones, with half the
         // localScale plus the ball margin on each side. For centre x 300, localScale x 200 and
         // multiplier 1, the zone runs from 300 − 100 − 150 = 50 to 50 + 500 = 550.
         m_leftBallRZ.updateRect(new Rect((cam.WorldToScreenPoint(m_leftBallAreaSprite.transform.position).x) - m_leftBallAreaSprite.transform.localScale.x / 2 * multiplier - m_margeBallRZ.x * multiplier
                                                    , (cam.WorldToScreenPoint(m_leftBallAreaSprite.transform.position).y) - m_leftBallAreaSprite.transform.localScale.y / 2 * multiplier - m_margeBallRZ.y * multiplier
                                                    , m_leftBallAreaSprite.transform.localScale.x * multiplier + m_margeBallRZ.x * 2 * multiplier
                                                    , m_leftBallAreaSprite.transform.localScale.y * multiplier + m_margeBallRZ.y * 2 * multiplier));

        m_rightBallRZ.updateRect(new Rect((cam.WorldToScreenPoint(m_rightBallAreaSprite.transform.position).x) - m_rightBallAreaSprite.transform.localScale.x / 2 * multiplier - m_margeBallRZ.x * multiplier
                                                    , (cam.WorldToScreenPoint(m_rightBallAreaSprite.transform.position).y) - m_rightBallAreaSprite.transform.localScale.y / 2 * multiplier - m_margeBallRZ.y * multiplier
                                                    , m_rightBallAreaSprite.transform.localScale.x * multiplier + m_margeBallRZ.x * 2 * multiplier
                                                    , m_rightBallAreaSprite.transform.localScale.y * multiplier + m_margeBallRZ.y * 2 * multiplier));

        rectLeftOp = new Rect((cam.WorldToScreenPoint(m_leftOperandBorder.transform.position).x) - m_leftOperandBorder.transform.localScale.x / 2 * multiplier - m_margeRZ.x * multiplier
                                                    , Screen.height - ((cam.WorldToScreenPoint(m_leftOperandBorder.transform.position).y) + m_leftOperandBorder.transform.localScale.y / 2 * multiplier + m_margeRZ.y * multiplier)
                                                     , m_leftOperandBorder.transform.localScale.x * multiplier + m_margeRZ.x * 2 * multiplier
                                                    , m_leftOperandBorder.transform.localScale.y * multiplier + m_margeRZ.y * 2 * multiplier);

         rectRightOp = new Rect((cam.WorldToScreenPoint(m_rightOperandBorder.transform.position).x) - m_rightOperandBorder.transform.localScale.x / 2 * multiplier - m_margeRZ.x * multiplier
                                                    , Screen.height - ((cam.WorldToScreenPoint(m_rightOperandBorder.transform.position).y) + m_rightOperandBorder.transform.localScale.y / 2 * multiplier + m_margeRZ.y * multiplier)
                                                     , m_rightOperandBorder.transform.localScale.x * multiplier + m_margeRZ.x * 2 * multiplier
                                                    , m_rightOperandBorder.transform.localScale.y * multiplier + m_margeRZ.y * 2 * multiplier);

         rectTenAnswer = new Rect((cam.WorldToScreenPoint(m_answerBorder.transform.position).x) - (m_answerBorder.transform.localScale.x / 2) * multiplier - (m_margeRZ.x) * multiplier//middle
                                                , Screen.height - ((cam.WorldToScreenPoint(m_answerBorder.transform.position).y) + m_answerBorder.transform.localScale.y / 2 * multiplier + m_margeRZ.y * multiplier)
                                                , (m_answerBorder.transform.localScale.x / 2) * multiplier + m_margeRZ.x * multiplier
                                                , m_answerBorder.transform.localScale.y * multiplier + m_margeRZ.y * 2 * multiplier);

         rectUnitAnswer = new Rect((cam.WorldToScreenPoint(m_answerBorder.transform.position).x)
                                                , Screen.height - ((cam.WorldToScreenPoint(m_answerBorder.transform.position).y) + m_answerBorder.transform.localScale.y / 2 * multiplier + m_margeRZ.y * multiplier)
                                                , (m_answerBorder.transform.localScale.x / 2) * multiplier + m_margeRZ.x * 2 * multiplier
                                                , m_answerBorder.transform.localScale.y * multiplier + m_margeRZ.y * 2 * multiplier);

         rectLeftBallArea = new Rect((cam.WorldToScreenPoint(m_leftBallAreaSprite.transform.position).x) - m_leftBallAreaSprite.transform.localScale.x / 2 * multiplier - m_margeBallRZ.x * multiplier
                                                    , Screen.height - ((cam.WorldToScreenPoint(m_leftBallAreaSprite.transform.position).y) + m_leftBallAreaSprite.transform.localScale.y / 2 * multiplier + m_margeBallRZ.y * multiplier)
                                                    , m_leftBallAreaSprite.transform.localScale.x * multiplier + m_margeBallRZ.x * 2 * multiplier
                                                    , m_leftBallAreaSprite.transform.localScale.y * multiplier + m_margeBallRZ.y * 2 * multiplier);

         rectRightBallArea = new Rect((cam.WorldToScreenPoint(m_rightBallAreaSprite.transform.position).x) - m_rightBallAreaSprite.transform.localScale.x / 2 * multiplier - m_margeBallRZ.x * multiplier
                                                    , Screen.height - ((cam.WorldToScreenPoint(m_rightBallAreaSprite.transform.position).y) + m_rightBallAreaSprite.transform.localScale.y / 2 * multiplier + m_margeBallRZ.y * multiplier)
                                                    , m_rightBallAreaSprite.transform.localScale.x * multiplier + m_margeBallRZ.x * 2 * multiplier
                                                    , m_rightBallAreaSprite.transform.localScale.y * multiplier + m_margeBallRZ.y * 2 * multiplier);


        // Set only after every rectangle is updated, which stops LateUpdate from recomputing until
        // the next Initialize.
        m_initRZ = true;
    }

    /// <summary>
    /// Accepts only ball IDs from 30 to 48 and only in Challenge2. The left zone forwards a piece
    /// while isInFirstStepAnimCh2() is true, and the right zone only while it is false, so each
    /// step responds to one side. handleBallArrived also routes arriving balls through here.
    /// </summary>
    private void SubmitLeftBalls(int pieceID)
    {
        if (pieceID < 30 || pieceID > 48)
        {
            return;
        }

        if (m_currentMode != ACTIVITY_MODE_ENUM.Challenge2)
        {
            return;
        }

        if (m_ballsMainManager.isInFirstStepAnimCh2())
        {
            m_ballsMainManager.StartAnswerManagerBallTweenFromCh2(pieceID);
        }
    }

    /// <summary>
    /// Mirrors SubmitLeftBalls for the right ball area and acts during the other step.
    /// </summary>
    private void SubmitRightBalls(int pieceID)
    {
        if (pieceID < 30 || pieceID > 48)
        {
            return;
        }

        if (m_currentMode != ACTIVITY_MODE_ENUM.Challenge2)
        {
            return;
        }
        else
        {
            if (!m_ballsMainManager.isInFirstStepAnimCh2())
            {
                m_ballsMainManager.StartAnswerManagerBallTweenFromCh2(pieceID);
            }
        }
    }

    /// <summary>
    /// Only a 1 is stored directly into an empty ten slot, and other digits dropped here are passed
    /// on as units. With the ten empty, a 4 becomes the unit. With ten 1 and no unit, a 7 becomes
    /// the unit and forms 17. With ten 1 and unit 4, a 7 replaces the unit. A 0 dropped over ten 1
    /// with a unit set reaches SetTenAnswerAt(0), which empties the ten.
    /// </summary>
    private void SubmitTenAnswerOperand(int pieceID)
    {
        if (!ActivityIsInGame())
        {
            return;
        }
        if (m_currentMode != ACTIVITY_MODE_ENUM.Challenge1)
        {
            return;
        }


        if (m_currentTenAnswer == EMPTY_INT)
        {
            if (pieceID == 1)
            {
                // do nothing, it's just displaying 1 on ten answer
            }
            else
            {
                SubmitUnitAnswerOperand(pieceID);//submit unit, not ten, if ten != 1
                return;
            }
        }
        else if (m_currentTenAnswer == 1)//was 1, now it's another digit => submit unit 
        {
            // This branch also catches a second 1 dropped here, which then becomes the unit and
            // forms 11.
            if (m_currentUnitAnswer == EMPTY_INT)//if you deleted the 1
            {
                SubmitUnitAnswerOperand(pieceID);//so submit unit with this digit
                return;
            }
            else if (pieceID != 0)
            {
                SubmitUnitAnswerOperand(pieceID);//submit unit if ten was deleted and you're again replacing a unit
                return;
            }
        }
        else
        {
            // no other condition needed :)
        }

        // Reached with a 1 on an empty ten, with a 0 on ten 1 when a unit is set, or with any
        // piece when the ten holds another value. An unchanged value is ignored.
        if (m_currentTenAnswer == pieceID)
        {
            return;
        }

        SetTenAnswerAt(pieceID);
    }
    /// <summary>
    /// Digits passed on from SubmitTenAnswerOperand also arrive here, so the in-game and mode
    /// checks are repeated. IDs outside 0 to 9, including those passed on, stop at the range check.
    /// </summary>
    private void SubmitUnitAnswerOperand(int pieceID)
    {
        if (!ActivityIsInGame())
        {
            return;
        }

        // err if not in ch1, sould not be able to interact with it, error
        if (m_currentMode != ACTIVITY_MODE_ENUM.Challenge1)
        {
            return;
        }
        // err if piece is over 9
        if (pieceID < 0 || pieceID > 9)
        {
            return;
        }
        // if same nbr , going out
        if (m_currentUnitAnswer == pieceID)
        {
            return;
        }

        SetUnitAnswerAt(pieceID);
    }

    /// <summary>
    /// Only Free mode lets the child set the left operand. In the Challenges, GenerateQuestion
    /// writes it instead.
    /// </summary>
    private void SubmitLeftOperand(int pieceID)
    {
        if (!ActivityIsInGame())
        {
            return;
        }

        // err if not in free, sould not be able to interact with it, error
        if (m_currentMode != ACTIVITY_MODE_ENUM.Free)
        {
            return;
        }
        // err if piece is over 9
        if (pieceID < 0 || pieceID > 9)
        {
            return;
        }
        // if same nbr , going out
        if (m_currentLeftOperand == pieceID)
        {
            return;
        }

        SetLeftOperandAtWithAnim(pieceID);
    }

    /// <summary>
    /// The right operand is open in Free mode and in Challenge2. In Challenge2 it is the unknown
    /// the child must find, and it is checked by checkAnswerChallenge2 through
    /// SetRightOperandAtWithAnim.
    /// </summary>
    private void SubmitRightOperand(int pieceID)
    {
        if (!ActivityIsInGame())
        {
            return;
        }

        // err if in ch1, sould not be able to interact with it, error
        if (m_currentMode == ACTIVITY_MODE_ENUM.Challenge1)
        {
            return;
        }
        // err if piece is over 9
        if (pieceID < 0 || pieceID > 9)
        {
            return;
        }
        // if same nbr , going out
        if (m_currentRightOperand == pieceID)
        {
            return;
        }

        SetRightOperandAtWithAnim(pieceID);
    }

    #endregion

    /// <summary>
    /// The label shows the placed digit even when it is 0, but the stored ten then becomes
    /// EMPTY_INT. checkAnswerChallenge1 therefore counts it as no tens, so a ten of 0 with unit 5
    /// is read as 5.
    /// </summary>
    private void SetTenAnswerAt(int numb)
    {
        m_mainDisplayManager.setTenAnswerLabelAt(numb);
        m_currentTenAnswer = numb;
        if (numb == 0)
        {
            m_currentTenAnswer = EMPTY_INT; // cause 011 is equal to 11
        }
        else
        {
            //nothing
        }

        checkAnswerChallenge1();//also modifies sprites
    }

    /// <summary>
    /// The answer is checked again after every unit change, including the re-send made by
    /// onTenAnswerDragDrop.
    /// </summary>
    private void SetUnitAnswerAt(int numb)
    {
        m_mainDisplayManager.setUnitAnswerLabelAt(numb);
        m_currentUnitAnswer = numb;

        checkAnswerChallenge1();//also modifies sprites
    }

    /// <summary>
    /// The checks run in sequence, so one placement can give ten feedback and then unit feedback or
    /// success. With 7 to find and ten 1, the ten is flagged even before any unit exists. With 13
    /// to find, ten empty and unit 3, 3 ≠ 13 but 3 equals 13 % 10, so nothing is flagged and the
    /// child can still add the 1. With 7 to find, ten 1 and unit 7, only the ten is flagged.
    /// </summary>
    private void checkAnswerChallenge1()
    {
        if (m_currentTenAnswer == 1 && m_numberToFind < 10)
        {
            // if ten is 1 and the answer is a unit
            m_mainDisplayManager.startWrongAnswerChallenge1Ten();

            playSound(m_WrongSoundID);
        }

        if (m_currentUnitAnswer == EMPTY_INT)
        {// no need to continue since unit is empty
            return;
        }

        int ten = 0;// so you can add ten +l units
        if (m_currentTenAnswer == 1)//ten is 1
        {
            ten = 1;
        }


        // Ch1Success is set before PauseGame, so Update starts timing m_waitBeforeCh1SuccessEnd as
        // soon as play stops. The operand balls are cleared, and the answer balls and label
        // colours show the found number.
        if (m_numberToFind == ten * 10 + m_currentUnitAnswer)
        {
            // right answer => Success

            startCh1Success();
            // Attention to TENS ans UNITS and order of operations => BallAns <=> MainDisplayAns
            m_ballsMainManager.resetLeftBallsManager();
            m_ballsMainManager.resetRightBallsManager();
            m_ballsMainManager.setAnswerBallsManagerAt(m_numberToFind);
            m_mainDisplayManager.setAnswersLabelColor(m_numberToFind);

            playSound(m_successSoundID);
            PauseGame();
        }
        else
        {
            if (m_currentUnitAnswer != m_numberToFind % 10)
            {
                //wrong => only unit wrong 
                m_mainDisplayManager.startWrongAnswerChallenge1Unit();
                playSound(m_WrongSoundID);
            }
        }
    }

    /// <summary>
    /// In Free mode checkIfOperationAllowedFree runs before any sound, so when both operands are
    /// set the state is already ContemplateBeforeFreeSuccess and play is paused before
    /// playLeftSecondOperand starts. When the right operand is empty, the number is spoken and the
    /// left balls animate immediately. In the Challenges only the balls change.
    /// </summary>
    private void SetLeftOperandAtWithAnim(int numb)
    {
        m_mainDisplayManager.setLeftOperandLabelAt(numb);
        m_currentLeftOperand = numb;

        if (m_currentMode == ACTIVITY_MODE_ENUM.Free)
        {
            checkIfOperationAllowedFree();
            if (m_currentRightOperand != EMPTY_INT)
            {//second op
                playLeftSecondOperand(m_currentLeftOperand.ToString(), m_operatorSoundID);
            }
            else
            {
                playSound(m_currentLeftOperand.ToString());
                m_isSoundFirstOperatorAlreadyPlayed = true;
                m_ballsMainManager.setLeftBallsManagerAtWithAnim(numb);
            }
        }
        else
        {
            m_ballsMainManager.setLeftBallsManagerAtWithAnim(numb);
        }
    }

    /// <summary>
    /// Same flow as SetLeftOperandAtWithAnim but the balls are set without animation.
    /// GenerateQuestion uses it in Challenge1, where only the last branch runs.
    /// </summary>
    private void SetLeftOperandAt(int numb)
    {
        m_mainDisplayManager.setLeftOperandLabelAt(numb);
        m_currentLeftOperand = numb;

        if (m_currentMode == ACTIVITY_MODE_ENUM.Free)
        {
            checkIfOperationAllowedFree();
            if (m_currentRightOperand != EMPTY_INT)
            {//second op
                playLeftSecondOperand(m_currentLeftOperand.ToString(), m_operatorSoundID);
            }
            else
            {
                playSound(m_currentLeftOperand.ToString());
                m_isSoundFirstOperatorAlreadyPlayed = true;
                m_ballsMainManager.setLeftBallsManagerAt(numb);
            }
        }
        else
        {
            m_ballsMainManager.setLeftBallsManagerAt(numb);
        }
    }

    /// <summary>
    /// In the second-operand path SetLeftOperandAtWithAnim does not touch the left balls, so they
    /// change only when this handler runs on onNumberLeftSoundPlay.
    /// </summary>
    private void handleLeftNumberSoundPlay()
    {
        m_ballsMainManager.setLeftBallsManagerAtWithAnim(m_currentLeftOperand);
    }

    /// <summary>
    /// Works like SetLeftOperandAtWithAnim for the right side. In Challenge2, however, the value is
    /// the child's answer and goes to checkAnswerChallenge2 instead of moving the balls.
    /// </summary>
    private void SetRightOperandAtWithAnim(int numb)
    {
        m_mainDisplayManager.setRightOperandLabelAt(numb);

        m_currentRightOperand = numb;

        if (m_currentMode == ACTIVITY_MODE_ENUM.Free)
        {
            checkIfOperationAllowedFree();
            if (m_currentLeftOperand != EMPTY_INT)
            {//second op
                playRightSecondOperand(m_currentRightOperand.ToString(), m_operatorSoundID);
            }
            else
            {
                playSound(m_currentRightOperand.ToString());
                m_ballsMainManager.setRightBallsManagerAtWithAnim(numb);
                m_isSoundFirstOperatorAlreadyPlayed = true;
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
    /// Non-animated twin used by GenerateQuestion in Challenge1, where the last branch sets the
    /// right balls directly.
    /// </summary>
    private void SetRightOperandAt(int numb)
    {
        m_mainDisplayManager.setRightOperandLabelAt(numb);

        m_currentRightOperand = numb;

        if (m_currentMode == ACTIVITY_MODE_ENUM.Free)
        {
            checkIfOperationAllowedFree();
            if (m_currentLeftOperand != EMPTY_INT)
            {//second op
                playRightSecondOperand(m_currentRightOperand.ToString(), m_operatorSoundID);
            }
            else
            {
                playSound(m_currentRightOperand.ToString());
                m_ballsMainManager.setRightBallsManagerAt(numb);
                m_isSoundFirstOperatorAlreadyPlayed = true;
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

    /// <summary>
    /// Animates the right balls to the stored operand when onNumberRightSoundPlay fires, which
    /// covers the second-operand path where SetRightOperandAtWithAnim leaves them unchanged.
    /// </summary>
    private void handleRightNumberSoundPlay()
    {
        m_ballsMainManager.setRightBallsManagerAtWithAnim(m_currentRightOperand);
    }

    /// <summary>
    /// The child's right operand must equal m_numberToFind, the operand hidden by GenerateQuestion.
    /// With left 4 and answer 7, placing 5 starts the wrong animation and placing 3 succeeds. On
    /// success the balls show both operands, the answer balls are cleared and the ball areas
    /// deactivated before the pause, so Update can run Ch2Success.
    /// </summary>
    private void checkAnswerChallenge2()
    {
        if (m_numberToFind == m_currentRightOperand)
        {
            // right answer => Success
            startCh2Success();
            m_ballsMainManager.setRightBallsManagerAt(m_numberToFind);
            m_ballsMainManager.setLeftBallsManagerAt(m_currentLeftOperand);
            m_ballsMainManager.resetAnswerBallsManager();
            m_ballsMainManager.desactivateAllSpriteArea();
            playSound(m_successSoundID);
            PauseGame();
        }
        else
        {
            //wrong
            m_mainDisplayManager.startWrongAnswerChallenge2();
            playSound(m_WrongSoundID);
        }

    }

    /// <summary>
    /// Emptiness is read from the display manager's labels, not from the stored ints, and each
    /// empty side has its balls cleared. Only when both operands are present does it enter
    /// ContemplateBeforeFreeSuccess and pause, which hands control to the spoken sequence and the
    /// success animation.
    /// </summary>
    private void checkIfOperationAllowedFree()
    {
        int leftOp = 0;
        int rightOp = 0;
        int nbrEmpty = 0;

        if (m_mainDisplayManager.isLeftOperandEmpty())
        {
            m_ballsMainManager.resetLeftBallsManager();
            nbrEmpty++;
        }
        else
        {
            leftOp = m_currentLeftOperand;
        }

        if (m_mainDisplayManager.isRightOperandEmpty())
        {
            m_ballsMainManager.resetRightBallsManager();
            nbrEmpty++;
        }
        else
        {
            rightOp = m_currentRightOperand;
        }

        if (nbrEmpty >= 1)
        {
            return;// stop it cause no Right and Left Op 
        }

        startContemplateBeforeFreeSuccess();
        PauseGame();
    }

    /// <summary>
    /// Splits the number into the stored digits. 14 gives unit 4 and ten 1, while 7 gives unit 7
    /// and an empty ten rather than 0, which matches the rule in SetTenAnswerAt.
    /// </summary>
    private void setAnswersLabelWithAnim(int numb)
    {
        m_mainDisplayManager.setAnswersLabelAt(numb);
        m_ballsMainManager.setAnswerBallsManagerAtWithAnim(numb);

        if (numb >= 10)
        {
            m_currentUnitAnswer = numb % 10;
            m_currentTenAnswer = numb / 10;
        }
        else
        {
            m_currentUnitAnswer = numb % 10;
            m_currentTenAnswer = EMPTY_INT;
        }
    }

    /// <summary>
    /// In Challenge2 the answer balls use the Ch2 variant. GenerateQuestion calls this with the
    /// full sum, so 4 + 3 stores unit 7 and an empty ten.
    /// </summary>
    private void setAnswersLabel(int numb)
    {
        m_mainDisplayManager.setAnswersLabelAt(numb);
        if (m_currentMode == ACTIVITY_MODE_ENUM.Challenge2)
        {
            m_ballsMainManager.setAnswerBallsManagerAtCh2(numb);
        }
        else
        {
            m_ballsMainManager.setAnswerBallsManagerAt(numb);
        }

        if (numb >= 10)
        {
            m_currentUnitAnswer = numb % 10;
            m_currentTenAnswer = numb / 10;
        }
        else
        {
            m_currentUnitAnswer = numb % 10;
            m_currentTenAnswer = EMPTY_INT;
        }
    }

    #region on Drop Listeners
    /// <summary>
    /// Ignored while the left operand is empty. Dragging the label out clears its label, balls and
    /// value, and in Free mode it also clears the answer because that sum no longer holds. Dropping
    /// the label back inside only repositions it.
    /// </summary>
    private void onLeftDragDrop(bool droppedInside)
    {
        if (m_currentLeftOperand == EMPTY_INT)
        {
            return;
        }
        if (!droppedInside)
        {//deleted 4-
            m_mainDisplayManager.resetLeftLabel();
            m_ballsMainManager.resetLeftBallsManager();
            m_currentLeftOperand = EMPTY_INT;

            if (m_currentMode == ACTIVITY_MODE_ENUM.Free)
            {
                m_mainDisplayManager.resetAnswersLabel();

                m_ballsMainManager.resetAnswerBallsManager();
                m_currentUnitAnswer = EMPTY_INT;
                m_currentTenAnswer = EMPTY_INT;
            }
        }
        else
        {
            m_mainDisplayManager.repositionLeftlabelOnDrop();
        }
    }

    /// <summary>
    /// Right-side mirror of onLeftDragDrop. In Challenge2 it clears the child's attempted answer
    /// without running any check.
    /// </summary>
    private void onRightDragDrop(bool droppedInside)
    {
        if (m_currentRightOperand == EMPTY_INT)
        {
            return;
        }
        if (!droppedInside)
        {// deleted 5
            m_mainDisplayManager.resetRightLabel();
            m_ballsMainManager.resetRightBallsManager();
            m_currentRightOperand = EMPTY_INT;
            if (m_currentMode == ACTIVITY_MODE_ENUM.Free)
            {
                m_mainDisplayManager.resetAnswersLabel();

                m_ballsMainManager.resetAnswerBallsManager();
                m_currentUnitAnswer = EMPTY_INT;
                m_currentTenAnswer = EMPTY_INT;
            }
        }
        else
        {
            m_mainDisplayManager.repositionRightlabelOnDrop();
        }
    }

    /// <summary>
    /// Removing the ten sends the stored unit through SetUnitAnswerAt, which skips the same-value
    /// check in SubmitUnitAnswerOperand and runs checkAnswerChallenge1 again. With 7 to find and 17
    /// shown, dragging the 1 out leaves 7, which succeeds.
    /// </summary>
    private void onTenAnswerDragDrop(bool droppedInside)
    {
        if (m_currentTenAnswer == EMPTY_INT)
        {
            return;
        }
        if (!droppedInside)
        {// deleted ten digit answer, for ex 17 => 7
            m_mainDisplayManager.resetTenAnswerLabel();
            m_currentTenAnswer = EMPTY_INT;
            m_mainDisplayManager.repositionTenAnswerOnDrop();
            if (m_currentUnitAnswer != EMPTY_INT)//if required for simplification
            {
                SetUnitAnswerAt(m_currentUnitAnswer);//redisplay sprite for unit
            }
        }
        else
        {
            m_mainDisplayManager.repositionTenAnswerOnDrop();
        }
    }

    /// <summary>
    /// Removing the unit keeps any ten but clears all the answer balls. No answer check runs.
    /// </summary>
    private void onUnitAnswerDrop(bool droppedInside)
    {
        if (m_currentUnitAnswer == EMPTY_INT)
        {
            return;
        }
        if (!droppedInside)
        {
            m_mainDisplayManager.resetUnitAnswerLabel();
            m_currentUnitAnswer = EMPTY_INT;
            // for multidigit => keep ten but remove one 
            // for single digit => remove unit answer, so remove sprite on right side

            m_ballsMainManager.resetAnswerBallsManager();
        }
        else
        {
            m_mainDisplayManager.repositionUnitAnswerOnDrop();
        }
    }
    #endregion

    /// <summary>
    /// Draws two operands whose sum lies in the addition range from the settings. Challenge1 shows
    /// both operands and keeps the sum in m_numberToFind. Challenge2 shows the left operand and the
    /// sum and keeps the right operand as the value to find. Random.Range on ints excludes its
    /// upper bound, and the +1 terms allow for that.
    /// </summary>
    protected override void GenerateQuestion()
    {

        switch (m_currentMode)
        {
            case ACTIVITY_MODE_ENUM.Challenge1:
                // A minimum of 1 is raised to 2, the smallest sum of two operands that are each at
                // least 1.
                int min = PlusOuMoinsSettings.GetAdditionMinRange();
                if (min == 1)
                {
                    min = 2;
                }
                int max = PlusOuMoinsSettings.GetAdditionMaxRange();

                int nbr1 = min;// 0-19 basically
                int nbr2 = min;

                // Both operands equal nbr1, so min and max are moved inward to even values and
                // halved. Settings 5 to 13 become 6 to 12, so nbr1 is drawn from 3 to 6 and the
                // sum falls between 6 and 12.
                if (PlusOuMoinsSettings.IsPlayingWithDoublesActive())
                {
                    // if not even it can't align and never be equal 
                    if (min % 2 == 1)
                    {
                        min++;
                    }
                    if (max % 2 == 1)
                    {
                        max--;
                    }

                    nbr1 = Random.Range(min / 2, max / 2 + 1);
                    List<int> doubleValues = new List<int>();
                    // A repeat of the previous left operand is avoided when the raw settings span
                    // more than one value. Halves of the even values in that range are collected,
                    // so 5 to 13 gives 3, 4, 5 and 6, and a value from the first to the last half
                    // is redrawn until it differs. With fewer than two halves the repeat is kept.
                    if (nbr1 == m_previousLeftOpCh)
                    {
                        if (PlusOuMoinsSettings.GetAdditionMaxRange() - PlusOuMoinsSettings.GetAdditionMinRange() > 1)
                        {
                            for (int i = PlusOuMoinsSettings.GetAdditionMinRange(); i <= PlusOuMoinsSettings.GetAdditionMaxRange(); i++)
                            {
                                if (i % 2 == 0)
                                {
                                    doubleValues.Add(i / 2);
                                }
                            }

                            if (doubleValues.Count >= 2)
                            {
                                int nbr = Random.Range(doubleValues[0], doubleValues[doubleValues.Count - 1] + 1);
                                while (nbr == m_previousLeftOpCh)
                                {
                                    nbr = Random.Range(doubleValues[0], doubleValues[doubleValues.Count - 1] + 1);
                                }

                                nbr1 = nbr;
                            }
                            else
                            {
                                //nothing
                            }
                        }
                    }

                    nbr2 = nbr1;
                }
                else
                {
                    // nbr1 is at least min − 9, so a second operand of at most 9 can still reach
                    // min, and it stays below both 11 and max so that a second operand of at least
                    // 1 fits. nbr2 then covers max(1, min − nbr1) to min(9, max − nbr1). For
                    // settings 12 to 15, nbr1 comes from 3 to 10, and for nbr1 = 8, nbr2 is drawn
                    // from 4 to 7, giving sums from 12 to 15.
                    nbr1 = Random.Range(Mathf.Max(1, min - 9), Mathf.Min(11, max));
                    nbr2 = Random.Range(Mathf.Max(1, min - nbr1), Mathf.Min(10, max - nbr1 + 1));

                    if (nbr1 == m_previousLeftOpCh && nbr2 == m_previousRightOpCh && PlusOuMoinsSettings.GetAdditionMinRange() != 19)
                    {
                        Debug.Log("Can Be change, previous : " + m_previousLeftOpCh + " + " + m_previousRightOpCh);
                    }
                }


                // In Challenge1 the non-animated setters only update the labels, values and balls.
                // The operands are then recorded for the next repeat check, and the sum becomes
                // the value to find.
                SetLeftOperandAt(nbr1);
                SetRightOperandAt(nbr2);

                m_previousLeftOpCh = nbr1;
                m_previousRightOpCh = nbr2;

                m_numberToFind = nbr1 + nbr2;
                m_mainDisplayManager.setAnswersToFind(m_numberToFind);
                break;
            case ACTIVITY_MODE_ENUM.Challenge2:
                // Same range preparation as Challenge1. Here the drawn right operand becomes the
                // hidden value.
                int min2 = PlusOuMoinsSettings.GetAdditionMinRange();
                if (min2 == 1)
                {
                    min2 = 2;
                }
                int max2 = PlusOuMoinsSettings.GetAdditionMaxRange();

                int leftOp = min2;// 0-19 basically
                int rightOp = min2;

                if (PlusOuMoinsSettings.IsPlayingWithDoublesActive())
                {
                    // if not even it can't align and never be equal 
                    if (min2 % 2 == 1)
                    {
                        min2++;
                    }
                    if (max2 % 2 == 1)
                    {
                        max2--;
                    }

                    leftOp = Random.Range(min2 / 2, max2 / 2 + 1);
                    List<int> doubleValues = new List<int>();
                    if (leftOp == m_previousLeftOpCh)
                    {
                        if (PlusOuMoinsSettings.GetAdditionMaxRange() - PlusOuMoinsSettings.GetAdditionMinRange() > 1)
                        {
                            for (int i = PlusOuMoinsSettings.GetAdditionMinRange(); i <= PlusOuMoinsSettings.GetAdditionMaxRange(); i++)
                            {
                                if (i % 2 == 0)
                                {
                                    doubleValues.Add(i / 2);
                                }
                            }

                            if (doubleValues.Count >= 2)
                            {
                                int nbr = Random.Range(doubleValues[0], doubleValues[doubleValues.Count - 1] + 1);
                                while (nbr == m_previousLeftOpCh)
                                {
                                    nbr = Random.Range(doubleValues[0], doubleValues[doubleValues.Count - 1] + 1);
                                }

                                leftOp = nbr;
                            }
                            else
                            {
                                //nothing
                            }
                        }
                    }

                    rightOp = leftOp;
                }
                else
                {
                    leftOp = Random.Range(Mathf.Max(1, min2 - 9), Mathf.Min(11, max2));
                    rightOp = Random.Range(Mathf.Max(1, min2 - leftOp), Mathf.Min(10, max2 - leftOp + 1));
                }

                // Only the left operand is stored. m_currentRightOperand stays EMPTY_INT until the
                // child places a piece.
                m_mainDisplayManager.setLeftOperandLabelAt(leftOp);
                m_currentLeftOperand = leftOp;

                setAnswersLabel(leftOp + rightOp);

                // The hidden right operand is the target. Left 4 and right 3 give an answer label
                // of 7 and an m_numberToFind of 3, and the ball containers are sized to 3 and 4.
                m_numberToFind = rightOp;

                m_ballsMainManager.setRightContainerAt(m_numberToFind);
                m_ballsMainManager.setLeftContainerAt(leftOp);

                break;
            default:
                Debug.Log("Can't generate question in " + m_currentMode);
                break;
        }
    }

    /// <summary>
    /// FreeSuccess does no per-frame work. The balls manager's success animation ends it through
    /// handleFreeSuccessFinish.
    /// </summary>
    private void doFreeSuccess()
    {

    }

    /// <summary>
    /// Entered from checkIfOperationAllowedFree once both operands are set.
    /// handleSecondOperandFreePlayed moves it on to FreeSuccess, and DoWaitBeforeFreeSuccess does
    /// no per-frame work.
    /// </summary>
    private void startContemplateBeforeFreeSuccess()
    {
        m_currentAnimation = ACTIVITY_ANIMATION_ENUM.ContemplateBeforeFreeSuccess;
        m_startBeforeFreeSuccess = Time.time;
    }
    private void DoWaitBeforeFreeSuccess()
    {
    }
    /// <summary>
    /// Runs on onSecondOperandPlay and starts the balls' success animation.
    /// </summary>
    private void handleSecondOperandFreePlayed()
    {
        m_currentAnimation = ACTIVITY_ANIMATION_ENUM.FreeSuccess;
        m_ballsMainManager.StartFreeSuccessAnimation();
    }

    /// <summary>
    /// Takes the stamp that doContemplateAnswerFree uses to wait
    /// m_waitContemplateAnswerFreeSuccessAnim, 0.5 s, before speaking the result.
    /// </summary>
    private void handleFreeSuccessFinish()
    {
        m_currentAnimation = ACTIVITY_ANIMATION_ENUM.ContemplateAnswerFree;
        m_startContemplateAnswerFreeSuccessAnim = Time.time;
    }

    /// <summary>
    /// In Free mode each arriving ball plays the pop sound. In Challenge2 the ball's ID and side
    /// are submitted as if read in that ball zone, and SubmitLeftBalls or SubmitRightBalls applies
    /// the ID range and step checks. Arrivals in Challenge1 are ignored.
    /// </summary>
    private void handleBallArrived(int id, bool isLeft)
    {
        switch (m_currentMode)
        {
            case ACTIVITY_MODE_ENUM.Free:

                playSound(SoundNameConst.popNameID);

                break;
            case ACTIVITY_MODE_ENUM.Challenge2:

                if (isLeft)
                {
                    SubmitLeftBalls(id);
                }
                else
                {
                    SubmitRightBalls(id);
                }

                break;
        }
    }

    /// <summary>
    /// After the delay it speaks equals and the sum, stores the sum as digits and returns to None.
    /// 8 + 6 gives ten 1 and unit 4, while 3 + 4 gives ten 0 and unit 7. handleAnswerSoundPlay then
    /// shows the label and starts the wait before the next round.
    /// </summary>
    private void doContemplateAnswerFree()
    {
        if (Time.time - m_startContemplateAnswerFreeSuccessAnim >= m_waitContemplateAnswerFreeSuccessAnim)
        {
            int answer = m_currentLeftOperand + m_currentRightOperand;
            playEqualsAndAnswerSound(answer.ToString());

            m_currentTenAnswer = answer / 10;
            m_currentUnitAnswer = answer % 10;

            m_currentAnimation = ACTIVITY_ANIMATION_ENUM.None;
        }
    }

    /// <summary>
    /// Shows the sum label while the answer is spoken, then takes the stamp that
    /// doFreeWaitingForInit uses to restart the round after m_waitBeforeInitializeFree, 2 s.
    /// </summary>
    private void handleAnswerSoundPlay()
    {
        int answer = m_currentLeftOperand + m_currentRightOperand;
        m_mainDisplayManager.setAnswersLabelAt(answer);

        m_currentAnimation = ACTIVITY_ANIMATION_ENUM.FreeWaitingForInit;
        m_startBeforeInitializeFree = Time.time;
    }

    private void doFreeWaitingForInit()
    {
        if (Time.time - m_startBeforeInitializeFree >= m_waitBeforeInitializeFree)
        {
            // Initialize clears the operands and the answer, so the child starts a new free
            // operation.
            Initialize();
            PlayGame();
        }
    }

    /// <summary>
    /// Lets the balls manager speak a number key through the same playSound path.
    /// </summary>
    private void handleTellSound(string numb)
    {
        playSound(numb);
    }

    //----------------------------------------------------- Challenge 1

    private void doStartCh1()
    {
        // After the start delay the whole operation is spoken as left, operator and right. The
        // state then waits in Ch1WaitingEndStatement until handleEqualsPlayed opens input.
        if (Time.time - m_timeCh1Started >= m_waitStartCh1)
        {
            playOperationSoundCh1(m_currentLeftOperand.ToString(), m_operatorSoundID, m_currentRightOperand.ToString());
            m_currentAnimation = ACTIVITY_ANIMATION_ENUM.Ch1WaitingEndStatement;
        }
    }

    /// <summary>
    /// Called in checkAnswerChallenge1 before PauseGame, so the success delay counts from the
    /// correct placement.
    /// </summary>
    private void startCh1Success()
    {
        m_timeSuccessCh1Started = Time.time;
        m_currentAnimation = ACTIVITY_ANIMATION_ENUM.Ch1Success;
    }

    /// <summary>
    /// After the delay the found number is spoken and the erase animation starts. Its end event
    /// reaches handleEraseSecondPartEnd, which begins the next question.
    /// </summary>
    private void doCh1Success()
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
    /// Shared end of Challenge1 and Challenge2 rounds. Initialize generates a fresh question in the
    /// current mode.
    /// </summary>
    private void handleEraseSecondPartEnd()
    {
        Initialize();
    }

    /// <summary>
    /// Ch1WaitingForInit does no per-frame work and ends through handleEraseSecondPartEnd.
    /// </summary>
    private void doCh1WaitingBeforeInit()
    {

    }

    //-------------------------voices

    private void handleLeftOpPlayed()
    {
        // This handler and the three after it pulse the matching label while its part of the
        // operation is spoken.
        m_mainDisplayManager.StartLeftOpScaleAnim();
    }

    private void handleOperatorPlayed()
    {
        m_mainDisplayManager.StartOperatorScaleAnim();
    }

    private void handleRightOpPlayed()
    {
        m_mainDisplayManager.StartRightOpScaleAnim();
    }

    /// <summary>
    /// In Challenge1 this is where input opens. The state returns to None and PlayGame lets the ten
    /// and unit zones accept pieces, because their submit handlers require ActivityIsInGame().
    /// </summary>
    private void handleEqualsPlayed()
    {
        m_mainDisplayManager.StartEqualScaleAnim();

        if (m_currentMode == ACTIVITY_MODE_ENUM.Challenge1)
        {//if challenge1 , init balls here at the end cause it's displayed even if child doesn't buge balls
            //cause it's a problem, then it init when child buge one 

            m_ballsMainManager.setElementsOnBalls();
            m_currentAnimation = ACTIVITY_ANIMATION_ENUM.None;
            PlayGame();
        }
        else if (m_currentMode == ACTIVITY_MODE_ENUM.Free)
        {
            //nothing
            //init after the answer had being played
        }
    }

    /// <summary>
    /// In Challenge2 the spoken answer closes the success sequence that doCh2Success started.
    /// </summary>
    private void handleAnswerPlayed()
    {
        m_mainDisplayManager.StartAnswerScaleAnim();

        if (m_currentMode == ACTIVITY_MODE_ENUM.Challenge2)
        {
            //if challenge2 => end there (the label balls)
            startCh2WaitingBeforeInit();
        }
        else
        {
            //nothing
            //init done in doContemplateAnswerFreeSuccessAnim
        }
    }

    //-------------------------

    private void handleWrongAnswerCh1EndUnit()
    {
        // Clears the wrong unit once its feedback animation ends, so the child can place another
        // digit. The ten is kept.
        m_mainDisplayManager.resetUnitAnswerLabel();
        m_currentUnitAnswer = EMPTY_INT;

    }

    private void handleWrongAnswerCh1EndTen()
    {
        // Skipped unless the state is None, so a ten flagged wrong is not cleared once a success
        // sequence has begun.
        if (m_currentAnimation == ACTIVITY_ANIMATION_ENUM.None)
        {
            m_mainDisplayManager.resetTenAnswerLabel();
            m_currentTenAnswer = EMPTY_INT;
        }
    }

    //----------------------------------------------------- Challenge 2

    private void doStartCh2()//set balls on MatTable
    {
        // After the start delay the balls get their elements, and play opens for the right operand
        // and the ball zones.
        if (Time.time - m_timeCh2Started >= m_waitStartCh2)
        {
            m_ballsMainManager.setElementsOnBalls();
            m_currentAnimation = ACTIVITY_ANIMATION_ENUM.None;
            PlayGame();
        }
    }

    /// <summary>
    /// Called from checkAnswerChallenge2 before PauseGame, so the success delay counts from the
    /// correct answer.
    /// </summary>
    private void startCh2Success()
    {
        m_currentAnimation = ACTIVITY_ANIMATION_ENUM.Ch2Success;
        m_timeSuccessCh2Started = Time.time;
    }

    private void doCh2Success()
    {
        // Speaks the full operation with the sum computed as left + m_numberToFind, so 4 + 3 is
        // followed by 7. The state then returns to None, and handleAnswerPlayed continues once the
        // answer has played.
        if (Time.time - m_timeSuccessCh2Started >= m_waitBeforeCh2SuccessEnd)
        {
            // PlaySoundEquation ! 
            playOperationSoundCh2(m_currentLeftOperand.ToString(), m_operatorSoundID, m_currentRightOperand.ToString()
                , (m_currentLeftOperand + m_numberToFind).ToString());

            m_currentAnimation = ACTIVITY_ANIMATION_ENUM.None;
        }
    }

    /// <summary>
    /// Starts the same erase animation that Challenge1 uses. Ch2WaitingForInit ends when
    /// handleEraseSecondPartEnd calls Initialize.
    /// </summary>
    private void startCh2WaitingBeforeInit()
    {
        m_timeBeforeInitializeCh2Started = Time.time;
        m_currentAnimation = ACTIVITY_ANIMATION_ENUM.Ch2WaitingForInit;

        m_ballsMainManager.startPieuvreEraseFirstPart();
    }
    private void doCh2WaitingBeforeInit()
    {
    }

    private void handleWrongAnswerCh2End()
    {
        // Clears the child's wrong right operand after its feedback animation, unless a success
        // sequence is running.
        if (m_currentAnimation == ACTIVITY_ANIMATION_ENUM.None)
        {
            m_mainDisplayManager.resetRightLabel();
            m_currentRightOperand = EMPTY_INT;
        }
    }

    private void OnDestroy()
    {
    }
}
