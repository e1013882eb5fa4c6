/*
 * Runs the animations for a subtraction exercise by driving three ball managers (left operand,
 * right operand, answer) and a PieuvreManager in Free, Challenge1 and Challenge2 modes. Start
 * subscribes to the children's events, and Initialize must then be called with a mode to reset
 * displays, counters and touch areas. Public start methods put m_currentAnim into a state. Update
 * advances that state on timers each frame: it launches pacmen or balls one at a time, aspirates
 * answer balls and plays idle hint animations. The children's arrived, eaten and exploded
 * callbacks update the shared counters and move to the next state, and results go out through
 * onFreeSuccessAnimFinish, onTellSound, onBallArrived and onEraseSecondPartEnd.
 */
using UnityEngine;
using System.Collections.Generic;

public class BallsMainManagerSubtraction : MonoBehaviour {
    /// <summary>
    /// States read by Update. Each frame only the blocks matching the current value run, and None
    /// makes Update return at once. A block may switch the state in the same frame, so a later
    /// block in Update can then run before the frame ends.
    /// </summary>
    private enum BallsMainManagerAnimationEnum
    {
        None,
        ReverseOperand,
        RightLaunchFree,
        WaitingRightFree,
        LeftLaunchFree,
        WaitingLeftFree,
        ContemplationBeforeSetSameColorFreeSuccess,
        WaitingChallenge1,
        AspirationBalls,
        ContemplateBeforeSetSameColorCh1Success,
        ContemplationBeforeTenToBarFreeSuccess,
        FreeSuccessLeft,
        WaitingLeft,
        FreeSuccessRight,
        WaitingRight,
        TenToBarFreeSuccess,
        ContemplateBeforeTenToBarCh1Success,
        TenToBarCh1Success,
        WaitingChallenge2,
        ContemplateBeforeTenToBarCh2LeftOp,
        
    }

    [SerializeField]
    private LeftOpBallsManager m_leftBallsManager;
    /// <summary>
    /// Number of balls the left manager shows, kept in step by the setters below. The reset methods
    /// set it to BaseActivity.EMPTY_INT, and the Free and Challenge1 handlers lower it as balls are
    /// eaten or launched.
    /// </summary>
    int m_currentLeftDisplay;
    [SerializeField]
    private RightOpBallsManager m_rightBallsManager;
    int m_currentRightDisplay;
    [SerializeField]
    private AnswerBallsAddManager m_answerBallsManager;
    int m_currentAnswerDisplay;

    [SerializeField]
    private PieuvreManager m_pieuvreManager;

    /// <summary>
    /// Selects which Free, Challenge1 or Challenge2 handler the shared child callbacks are routed
    /// to. It is Free until Initialize is called.
    /// </summary>
    private Selbenix.Framework.ACTIVITY_MODE_ENUM m_currentMode;

    private BallsMainManagerAnimationEnum m_currentAnim;
    /// <summary>
    /// Seconds between two left-ball launches (LeftLaunchFree) and between two pacman launches
    /// (RightLaunchFree).
    /// </summary>
    private float m_timeBetweenBallStart = 0.075f;
    private float m_timeBetweenPacmanStart = 0.075f;
    /// <summary>
    /// Time of the last launch, shared by both Free launch phases. The start methods set it 0.5 s
    /// in the past, so the first launch happens on the next frame.
    /// </summary>
    private float m_lastBallLaunch;
    private int m_currentLeftBallLaunch;
    private int m_currentRightBallLaunch;
    /// <summary>
    /// Counts arrivals in Free mode from both pacmen (handlePacmanArrived) and left balls
    /// (handleBallArrivedFreeSuccessAnim). It is compared with the sum of both launch counters.
    /// </summary>
    private int m_currentBallArrivedFree;
    private int m_currentBallExplodedFree;

    private int m_currentBallArrivedCh1;
    private int m_currentBallExplodedCh1;
    private int m_currentBallLaunchCh1;

    /// <summary>
    /// Left and right counts taken when RightLaunchFree starts. The live display counts drop while
    /// pacmen eat, so the launch indexing uses these fixed values instead.
    /// </summary>
    int m_leftStartedFree;
    int m_rightStartedFree;

    private int m_currentPacmanLaunchCh1;
    private int m_currentPacmanTravellingFree;

    /// <summary>
    /// Challenge2 balls that have been sent but have not yet arrived. It is subtracted from the
    /// quotas so that travelling balls already reserve their slot.
    /// </summary>
    private int m_currentBallTravellingCh2;

    /// <summary>
    /// Number of left balls eaten by pacmen in Challenge2. It is compared with
    /// m_currentRightDisplay to detect the end.
    /// </summary>
    private int m_numberBallRepuCh2;

    /// <summary>
    /// Raised with (0, true) on every pacman arrival and every Free ball arrival. In Challenge2 a
    /// ball arrival is only placed while this has a subscriber.
    /// </summary>
    public System.Action<int, bool> onBallArrived;
    public System.Action onFreeSuccessAnimFinish;
    public System.Action<string> onTellSound;
    public System.Action onEraseSecondPartEnd;
    public System.Action onSuccessCh1End;

    private float m_waitBeforeSetSameColorFreeSuccess = 0.5f;
    private float m_timeBeforeSetSameColorFreeSuccessStarted;

    private float m_waitBeforeTenToBarFreeSuccess = 0.5f;
    private float m_timeBeforeTenToBarFreeSuccessStarted;

    private float m_waitBeforeTenToBarCh2LeftOp = 0.5f;
    private float m_timeBeforeTenToBarCh2LeftOpStarted;

    private float m_waitBeforeSetSameColorCh1Success = 0.8f;
    private float m_timeContemplateBeforeSetSameColorCh1SuccessStarted;

    private float m_timeBetweenBallAspirate = 0.15f;
    private float m_lastBallAspirate;
    private int m_currentBallAspirate;
    int m_numberOfBallAspirated;

    private float m_waitBeforeTenToBarCh1Success = 0.8f;
    private float m_timeContemplateBeforeTenToBarCh1SuccessStarted;
    
    /// <summary>
    /// Idle hint timing for Challenge1. A hint starts only after 0.5 s without touches and at least
    /// 2.7 s after the previous hint.
    /// </summary>
    private float m_timeWaitingBeforeCligneStarted;
    private float m_timeLastClignePacmanStarted;
    private float m_timeBeforeNextPacman = 0.9f;
    private float m_timeToWaitBeforeActivateCligneAnimations = 0.5f;
    private float m_timeBetweenClignePacmanStart = 2.7f;
    private int m_numberOfCligneFaceStarted;

    /// <summary>
    /// Challenge2 hint timing: when no answer ball is placed yet, a false-start animation plays
    /// after 5 s without touches.
    /// </summary>
    private float m_timeWaitingBeforeFalseStartStarted;
    private float m_timeToWaitBeforeFalseStartStarted = 5.0f;
    private bool m_falseStartAlreadyPlayed;

    private float m_timeToSayNumberAfterCh2 = 0.4f;
    /// <summary>
    /// Count captured for the delayed playNumberAfterCh2 call. The delayed call reads this field
    /// when it fires, not when it is scheduled.
    /// </summary>
    private int m_numberToSayAfter;
    private bool m_isChangeTargetDone;

    /// <summary>
    /// How many more answer balls may be added in Challenge2, set by setAnswerContainerAt and
    /// lowered on each successful add.
    /// </summary>
    private int m_numberAnswerAllowedToAdd;

    /// <summary>
    /// How many more right balls may be added in Challenge2. It is lowered both on each add and
    /// when a ball is sent toward the right row.
    /// </summary>
    private int m_numberRightAllowedToAdd;
    
    void Start()
    {
        // Default mode so the handlers have a valid route before Initialize runs.
        m_currentMode = Selbenix.Framework.ACTIVITY_MODE_ENUM.Free;

        // All three managers report arrivals and clicks to the same handlers. The handlers tell
        // them apart by mode and by id range: 10–19 left, 20–28 right, 30–48 answer.
        m_leftBallsManager.onBallArrived += handleBallArrived;
        m_rightBallsManager.onBallArrived += handleBallArrived;
        m_answerBallsManager.onBallArrived += handleBallArrived;

        m_leftBallsManager.onBallClicked += handleBallClicked;
        m_rightBallsManager.onBallClicked += handleBallClicked;
        m_answerBallsManager.onBallClicked += handleBallClicked;

        // Pacman events come only from the right manager, whose balls act as the pacmen.
        m_rightBallsManager.onPacmanArrived += handlePacmanArrived;
        m_rightBallsManager.onPacmanHaveEaten += handlePacmanHaveEaten;
        m_rightBallsManager.onPacmanExploded += handlePacmanExploded;

        m_answerBallsManager.onTenToBarEnd += handleAnswerManagerTenToBarEnd;
        m_answerBallsManager.onExtraBallAnimCh2Start += handleStartExtraBallAnimCh2;

        m_leftBallsManager.onBallTouchCh2 += handleLeftBallTouchCh2;

        m_pieuvreManager.onEraseFirstPartEnd += handleEraseFirstPartEnd;
        m_pieuvreManager.onEraseSecondPartEnd += handleEraseSecondPartEnd;

        m_answerBallsManager.onAspirate += handleAspirate;
    }

    public void Initialize(Selbenix.Framework.ACTIVITY_MODE_ENUM mode)
    {
        m_currentMode = mode;
        m_currentAnim = BallsMainManagerAnimationEnum.None;
        // Resetting sets the three display counts to EMPTY_INT before the children are initialized
        // with the new mode.
        resetBallsMainManager();
        m_leftBallsManager.Initialize(m_currentMode);
        m_rightBallsManager.Initialize(m_currentMode);
        m_answerBallsManager.Initialize(m_currentMode);
        m_pieuvreManager.Initialize();

        m_currentBallArrivedFree = 0;
        m_currentBallExplodedFree = 0;

        m_currentLeftBallLaunch = 0;
        m_currentRightBallLaunch = 0;

        m_numberAnswerAllowedToAdd = 0;
        m_numberRightAllowedToAdd = 0;

        // Touch areas start disabled. The left and right areas are disabled here, and
        // desactivateAllSpriteArea below also disables the answer area.
        m_leftBallsManager.enabledAreaBalls(false);
        m_rightBallsManager.enabledAreaBalls(false);
        
        m_currentBallLaunchCh1 = 0;
        m_currentPacmanLaunchCh1 = 0;

        m_currentBallArrivedCh1 = 0;
        m_currentBallExplodedCh1 = 0;
        m_currentPacmanTravellingFree = 0;

        m_numberBallRepuCh2 = 0;

        m_leftStartedFree = 0;
        m_rightStartedFree = 0;

        m_numberOfBallAspirated = 0;
        m_numberOfCligneFaceStarted = 0;
        m_isChangeTargetDone = false;
        m_falseStartAlreadyPlayed = false;

        desactivateAllSpriteArea();

        switch (m_currentMode)
        {
            case Selbenix.Framework.ACTIVITY_MODE_ENUM.Free:

                break;
            case Selbenix.Framework.ACTIVITY_MODE_ENUM.Challenge1:

                break;
            case Selbenix.Framework.ACTIVITY_MODE_ENUM.Challenge2:

                // Challenge2 counts answer and right balls upward from zero as they are added, so
                // these start at 0 rather than EMPTY_INT.
                m_currentAnswerDisplay = 0;
                m_currentRightDisplay = 0;
                m_currentBallTravellingCh2 = 0;

                break;
            default:
                break;
        }
    }

    // Update is called once per frame
    void Update () {
        // Nothing to animate. This early return also covers the waiting states that are set only
        // from outside.
        if (m_currentAnim == BallsMainManagerAnimationEnum.None)
            return;

        // One pacman per 0.075 s. Each pacman is aimed at a left ball counted from the top of the
        // row, using the snapshots L = m_leftStartedFree and R = m_rightStartedFree.
        if(m_currentAnim == BallsMainManagerAnimationEnum.RightLaunchFree && (Time.time - m_lastBallLaunch) >= m_timeBetweenPacmanStart)
        {
            m_lastBallLaunch = Time.time;
            if (m_currentRightBallLaunch < m_rightStartedFree)
            {
                // With an even L, launches go in swapped pairs. An even index i aims at L-i-2 and
                // the following odd index aims at L-i, except when i is the final launch (R-1),
                // which aims at L-i-1.
                if (m_leftStartedFree % 2 == 0)
                {
                    if (m_currentRightBallLaunch % 2 == 0)
                    {
                        // Example with L=6 and R=3: i=0 aims at ball 4, i=1 at ball 5, and i=2
                        // (last) at ball 3. The worried animation is always started on ball L-1-i,
                        // here 5, 4, then 3.
                        if (m_currentRightBallLaunch < m_rightStartedFree - 1)
                            m_rightBallsManager.SendBallPacManAnim(
                                m_leftBallsManager.getBalls()[m_leftStartedFree - m_currentRightBallLaunch - 1 - 1].gameObject,
                                m_currentRightBallLaunch);
                        else
                            m_rightBallsManager.SendBallPacManAnim(
                                m_leftBallsManager.getBalls()[m_leftStartedFree - m_currentRightBallLaunch - 1].gameObject,
                                m_currentRightBallLaunch);

                        m_leftBallsManager.startWorriedPacmanAnimID(m_leftStartedFree - 1 - m_currentRightBallLaunch);
                    }
                    else
                    {
                        if (m_currentRightBallLaunch < m_rightStartedFree - 1)
                            m_rightBallsManager.SendBallPacManAnim(
                                m_leftBallsManager.getBalls()[m_leftStartedFree - m_currentRightBallLaunch - 1 + 1].gameObject,
                                m_currentRightBallLaunch);
                        else
                            m_rightBallsManager.SendBallPacManAnim(
                                m_leftBallsManager.getBalls()[m_leftStartedFree - m_currentRightBallLaunch - 1 + 1].gameObject,
                                m_currentRightBallLaunch);

                        m_leftBallsManager.startWorriedPacmanAnimID(m_leftStartedFree - 1- m_currentRightBallLaunch);
                    }
                }
                //Impaire
                else
                {
                    // With an odd L each pacman aims straight at ball L-1-i. For L=5 and R=2 that
                    // targets balls 4 and 3.
                    m_rightBallsManager.SendBallPacManAnim(
                                m_leftBallsManager.getBalls()[m_leftStartedFree - m_currentRightBallLaunch - 1].gameObject,
                                m_currentRightBallLaunch);

                    m_leftBallsManager.startWorriedPacmanAnimID(m_leftStartedFree - 1 - m_currentRightBallLaunch);
                }

                // Decremented again in handlePacmanArrived.
                m_currentPacmanTravellingFree++;
                
                m_currentRightBallLaunch++;
            }
            else
            {
                // All R pacmen have been sent. The next step (startLeftLaunchFree) is triggered
                // from handlePacmanExplodedFree once m_currentRightDisplay reaches 0.
                m_currentAnim = BallsMainManagerAnimationEnum.WaitingRightFree;
            }

               
        }

        // Sends the remaining left balls, one per 0.075 s, into answer slots.
        if (m_currentAnim == BallsMainManagerAnimationEnum.LeftLaunchFree && (Time.time - m_lastBallLaunch) >= m_timeBetweenBallStart)
            {
                m_lastBallLaunch = Time.time;
                if (m_currentLeftBallLaunch < m_currentLeftDisplay)
                {
                    // Launch i moves left ball (display-i-1) to answer slot i, emptying the row
                    // from its end. With 4 remaining, balls 3, 2, 1 and 0 go to slots 0, 1, 2 and
                    // 3.
                    m_leftBallsManager.SendBallAnim(
                        m_answerBallsManager.getBalls()[m_currentLeftBallLaunch].transform.position,
                        m_currentLeftDisplay - m_currentLeftBallLaunch - 1);

                    m_currentLeftBallLaunch++;
                }
                    
                else
                {
                    m_currentAnim = BallsMainManagerAnimationEnum.WaitingLeftFree;
                }
            } 
        

        if(m_currentAnim == BallsMainManagerAnimationEnum.ContemplationBeforeSetSameColorFreeSuccess)
        {
            if ((Time.time - m_timeBeforeSetSameColorFreeSuccessStarted) >= m_waitBeforeSetSameColorFreeSuccess)
            {
                // After the 0.5 s pause the left balls take the color of the remaining count
                // before the success callback fires.
                m_leftBallsManager.setAllBallsColor(m_currentLeftDisplay);
                if(onFreeSuccessAnimFinish != null)
                {
                    onFreeSuccessAnimFinish();
                }

                m_currentAnim = BallsMainManagerAnimationEnum.None;
            }
        }

        if( m_currentAnim == BallsMainManagerAnimationEnum.WaitingChallenge1)
        {
            // Both conditions must hold: the idle delay since the last touch or reset, and the
            // spacing since the previous hint.
            if(((Time.time - m_timeWaitingBeforeCligneStarted) >= m_timeToWaitBeforeActivateCligneAnimations) &&
                ((Time.time - m_timeLastClignePacmanStarted) >= m_timeBetweenClignePacmanStart))
            {
                // The random offset from -0.1 to 0.2 s shifts the timestamp, so the next hint
                // comes 2.6 to 2.9 s later.
                m_timeLastClignePacmanStarted = Time.time + Random.Range(-0.1f, 0.2f);
                m_numberOfCligneFaceStarted++;
                List<BallsScript> listPossibleClignes = new List<BallsScript>();
                // Once every right pacman of Challenge1 has been launched, hints move from the
                // right manager's candidates to the left manager's.
                if (m_currentPacmanLaunchCh1 >= m_currentRightDisplay)
                    listPossibleClignes.AddRange(m_leftBallsManager.getClignePacmanPossible());
                else
                    listPossibleClignes.AddRange(m_rightBallsManager.getClignePacmanPossible());

                

                if(listPossibleClignes.Count > 0)
                {
                    int randomIndex = Random.Range(0, listPossibleClignes.Count);
                    listPossibleClignes[randomIndex].startPacmanCligneAnim();
                }
                

            }
            // Any touch restarts the 0.5 s idle delay.
            if(Input.touchCount > 0)
            {
                m_timeWaitingBeforeCligneStarted = Time.time;
                m_numberOfCligneFaceStarted = 0;
            }


        }

        if(m_currentAnim == BallsMainManagerAnimationEnum.AspirationBalls)
        {
            if((Time.time - m_lastBallAspirate) >= m_timeBetweenBallAspirate)
            {
                m_lastBallAspirate = Time.time;
                // One answer ball per 0.15 s is aspirated toward the PieuvreManager position.
                // Answer ball ids start at 30, so ball i is passed as i+30.
                if(m_currentBallAspirate < m_currentAnswerDisplay)
                {
                    m_answerBallsManager.startAspirationAnim(m_pieuvreManager.getPieuvrePosition(), m_currentBallAspirate + 30);
                    m_currentBallAspirate++;
                }
                else
                {
                    m_currentAnim = BallsMainManagerAnimationEnum.None;
                }

                
            }
        }


        // Runs only while the answer row is still empty (0 or EMPTY_INT).
        if(m_currentAnim == BallsMainManagerAnimationEnum.WaitingChallenge2 && m_currentAnswerDisplay <= 0)
        {
            if((Time.time - m_timeWaitingBeforeFalseStartStarted) >= m_timeToWaitBeforeFalseStartStarted)
            {
                m_timeWaitingBeforeFalseStartStarted = Time.time;
                // Shows a left ball moving toward the first answer slot. Every touch restarts the
                // 5 s timer.
                m_leftBallsManager.startFalseStartAnim(m_answerBallsManager.getBalls()[0].transform.position);
                m_falseStartAlreadyPlayed = true;
            }

            if(Input.touchCount > 0)
            {
                m_timeWaitingBeforeFalseStartStarted = Time.time;

            }
        }


            if(m_currentAnim == BallsMainManagerAnimationEnum.ContemplateBeforeSetSameColorCh1Success)
        {
            if((Time.time - m_timeContemplateBeforeSetSameColorCh1SuccessStarted) >= m_waitBeforeSetSameColorCh1Success)
            {
                // Colors the left balls by the units digit of the count, so 10 gives color 0.
                m_leftBallsManager.setAllBallsColor(m_currentLeftDisplay % 10);
                m_leftBallsManager.startAllBallHappyPacmanAnim();
                m_currentAnim = BallsMainManagerAnimationEnum.None;

                // A full ten goes on to an extra 0.8 s pause followed by the ten-to-bar step. Any
                // other count ends here with the state at None.
                if(m_currentLeftDisplay == 10)
                {
                    
                    m_currentAnim = BallsMainManagerAnimationEnum.ContemplateBeforeTenToBarCh1Success;
                    m_timeContemplateBeforeTenToBarCh1SuccessStarted = Time.time;
                }
            }
        }

        if (m_currentAnim == BallsMainManagerAnimationEnum.ContemplateBeforeTenToBarCh1Success)
        {
            if((Time.time - m_timeContemplateBeforeTenToBarCh1SuccessStarted) >= m_waitBeforeTenToBarCh1Success)
            {
                // StartTenToBarCh1Success sets the state to None, so this block runs once.
                StartTenToBarCh1Success();
            }

        }

        if (m_currentAnim == BallsMainManagerAnimationEnum.ContemplateBeforeTenToBarCh2LeftOp)
        {
            if((Time.time - m_timeBeforeTenToBarCh2LeftOpStarted) >= m_waitBeforeTenToBarCh2LeftOp)
            {
                // Plays the left ten-to-bar animation and hides the individual left balls.
                m_leftBallsManager.startTenToBarAnim();
                m_leftBallsManager.setAllBallsInivisible();
                m_currentAnim = BallsMainManagerAnimationEnum.None;

            }
        }
    }

    public void setAnswerContainerAt(int index)
    {
        // Sets the answer capacity and the number of answer balls Challenge2 may still accept.
        m_answerBallsManager.setContainerAt(index);
        m_numberAnswerAllowedToAdd = index;
    }

    public void setRightContainerAt(int index)
    {
        // Sets the right capacity and quota. AddRightBallManager only accepts balls after the
        // answer quota is used up.
        m_rightBallsManager.setContainerAt(index);
        m_numberRightAllowedToAdd = index;
    }

    public bool AddAnswerBallManager(int id, Color col)
    {
        // With no quota left nothing is added and false is returned.
        if(m_numberAnswerAllowedToAdd > 0)
        {
            // The answer manager adds the ball with offset 0, whereas right-row adds pass the
            // count of travelling balls.
            bool added = m_answerBallsManager.addOneBall(col, 0);
            if (added)
            {
                m_leftBallsManager.ResetBallByID(id);
                m_numberAnswerAllowedToAdd--;
                m_currentAnswerDisplay++;
                m_answerBallsManager.stopAreaAnimation();

                // A ball that arrives no longer counts as travelling. The guard keeps the counter
                // from going below zero.
                if (m_currentBallTravellingCh2 > 0)
                    m_currentBallTravellingCh2--;

                if (onTellSound != null)
                    onTellSound(m_currentAnswerDisplay.ToString());
            }

            // This check runs even when the add failed, so a quota already at 0 schedules the
            // follow-up again.
            if (m_numberAnswerAllowedToAdd == 0)
            {
                // Invoke calls the method by its name string after 0.8 s, so renaming
                // onAnswerNumberReached requires changing this string as well.
                Invoke("onAnswerNumberReached", 0.8f);
                m_answerBallsManager.enabledAreaBalls(false);
               
            }
            return added;
        }
        return false;
    }

    void onAnswerNumberReached()
    {
        m_answerBallsManager.setAllBallsColor(m_currentAnswerDisplay);
        m_answerBallsManager.startAllBallHappyPacmanAnim();
        // The right row is opened only if some right quota is not already reserved by travelling
        // balls.
        if(m_numberRightAllowedToAdd - m_currentBallTravellingCh2 > 0)
        {
            m_rightBallsManager.enabledAreaBalls(true);
            m_rightBallsManager.startNextStaticPacman();
        }
    }

    public bool AddRightBallManager(int id, Color col)
    {
        // Right balls are accepted only after every answer slot has been filled, and only while
        // unreserved right quota remains.
        if (m_numberRightAllowedToAdd - m_currentBallTravellingCh2 > 0 && m_numberAnswerAllowedToAdd == 0)
        {
            bool added = m_rightBallsManager.addOneBall(col, m_currentBallTravellingCh2);
            if (added)
            {
                m_leftBallsManager.ResetBallByID(id);
                m_numberRightAllowedToAdd--;
                m_currentRightDisplay++;
                m_rightBallsManager.stopAreaAnimation();

                if (m_currentBallTravellingCh2 > 0)
                    m_currentBallTravellingCh2--;

                if (onTellSound != null)
                    onTellSound(m_currentRightDisplay.ToString());
            }

            // Last right ball: the area closes, this component's coroutines stop, the right ball
            // at the new count index is reset and the state returns to None.
            if (m_numberRightAllowedToAdd == 0)
            {
                m_rightBallsManager.enabledAreaBalls(false);
                 StopAllCoroutines();
                m_rightBallsManager.ResetBallByID(m_currentRightDisplay);

                m_currentAnim = BallsMainManagerAnimationEnum.None;
            }
            return added;
        }
        return false;
    }

    void onRightNumberReached()
    {

    }

    public void ResetAnswerBallManagerByID(int id)
    {
        m_answerBallsManager.ResetBallByID(id);
    }

    public void ResetLeftBallManagerByID(int id)
    {
        m_leftBallsManager.ResetBallByID(id);
    }

    /// <summary>
    /// The setters below update a child manager and mirror the count in the matching
    /// m_current*Display field, which the launch and success logic reads.
    /// </summary>
    public void setLeftBallsManagerAt(int numb )
    {
        m_leftBallsManager.setBallsToDisplayAt(numb);
        m_currentLeftDisplay = numb;
    }

    public void setLeftBallManagerColor(int num)
    {
        m_leftBallsManager.setAllBallsColor(num);
    }

    public void setRightBallManagerColor(int num)
    {
        m_rightBallsManager.setAllBallsColor(num);
    }

    public void set10BallsLeftToDisplay()
    {
        // Ten left balls are shown, so the Challenge1 success path sees exactly 10 and takes the
        // ten-to-bar branch.
        m_leftBallsManager.set10BallsToDisplayCh1();
        m_leftBallsManager.setBallsOtherScriptToNone();
        m_currentLeftDisplay = 10;
    }

    public void setRightBallsManagerAt(int numb)
    {
        m_rightBallsManager.setBallsToDisplayAt(numb);
        m_currentRightDisplay = numb;
    }

    public void setLeftBallsManagerAtWithAnim(int numb)
    {
        m_leftBallsManager.setBallsToDisplayAtWithAnim(numb);
        m_currentLeftDisplay = numb;
    }

    public void setRightBallsManagerAtWithAnim(int numb)
    {
        m_rightBallsManager.setBallsToDisplayAtWithAnim(numb);
        m_currentRightDisplay = numb;
    }

    public void setAnswerBallsManagerAtWithAnim(int numb)
    {
        m_answerBallsManager.setBallsToDisplayAtWithAnim(numb);
        m_currentAnswerDisplay = numb;
    }

    public void setAnswerBallsManagerAt(int numb)
    {
        m_answerBallsManager.setBallsToDisplayAt(numb);
        m_currentAnswerDisplay = numb;
    }

    public void setAnswerBallsManagerAtCh2(int numb)
    {
        // Unlike the other answer setters, this one leaves m_currentAnswerDisplay unchanged.
        m_answerBallsManager.setBallsToDisplayAtCh2(numb);
    }

    public void resetBallsMainManager()
    {
        resetLeftBallsManager();
        resetRightBallsManager();
        resetAnswerBallsManager();
    }

    public void resetLeftBallsManager()
    {
        m_leftBallsManager.resetBallsToDisplay();
        // EMPTY_INT marks the row as not set, as opposed to a count of 0.
        m_currentLeftDisplay = Selbenix.Framework.BaseActivity.EMPTY_INT;
    }

    public void resetRightBallsManager()
    {
        m_rightBallsManager.resetBallsToDisplay();
        m_currentRightDisplay = Selbenix.Framework.BaseActivity.EMPTY_INT;
    }

    public void resetAnswerBallsManager()
    {
        m_answerBallsManager.resetBallsToDisplay();
        m_currentAnswerDisplay = Selbenix.Framework.BaseActivity.EMPTY_INT;
    }

    public void startRightLaunchFree()
    {
        // Starts the Free animation. Pacmen eat left balls first, then the remaining left balls
        // move to the answer row.
        m_currentLeftBallLaunch = 0;
        m_currentRightBallLaunch = 0;
        m_lastBallLaunch = Time.time - 0.5f;
        m_isChangeTargetDone = false;
        m_currentAnim = BallsMainManagerAnimationEnum.RightLaunchFree;

        // The snapshots must be taken before any pacman lands, because the eaten and exploded
        // handlers lower the live counts.
        m_leftStartedFree = m_currentLeftDisplay;
        m_rightStartedFree = m_currentRightDisplay;

        // With no right balls there is nothing to eat, so the left launch starts at once.
        if(m_currentRightDisplay == 0)
        {
            startLeftLaunchFree();
        }
        
    }

    public void startLeftLaunchFree()
    {
        // Called with right = 0 from the explosion handler, so left keeps what the eaten handler
        // left. Called from startRightLaunchFree with right = 0, left is unchanged, for example 4
        // - 0 gives 4.
        m_currentLeftDisplay = m_currentLeftDisplay - m_currentRightDisplay;
        m_currentRightDisplay = 0;
        m_currentLeftBallLaunch = 0;
        m_lastBallLaunch = Time.time - 0.5f;
        m_currentAnim = BallsMainManagerAnimationEnum.LeftLaunchFree;

        // The answer container is positioned for the final result before any ball moves.
        m_answerBallsManager.SetPositionContainerToFreeAnim(m_currentLeftDisplay);
        if(m_currentLeftDisplay == 0)
        {
            // No left balls remain. With no pacman launched (0 - 0) the color pause still runs,
            // while a case such as 5 - 5 reports success immediately.
            if (m_currentRightBallLaunch == 0)
            {
                startContemplationBeforeSetSameColorSuccess();

            }
            else
            {
                if (onFreeSuccessAnimFinish != null)
                {
                    onFreeSuccessAnimFinish();
                }


                m_currentAnim = BallsMainManagerAnimationEnum.None;
            }
           
        }
    }

    public void startContemplationBeforeSetSameColorSuccess()
    {
        // Starts the 0.5 s pause that Update ends by recoloring the left balls and firing
        // onFreeSuccessAnimFinish.
        m_currentAnim = BallsMainManagerAnimationEnum.ContemplationBeforeSetSameColorFreeSuccess;
        m_timeBeforeSetSameColorFreeSuccessStarted = Time.time;
    }

    private void handleBallClicked(int id)
    {
        // Clicks are ignored outside the Challenge1 waiting state.
        if (m_currentAnim != BallsMainManagerAnimationEnum.WaitingChallenge1)
            return;

        if(id >= 10 && id <= 19)
        {
            // Left ball id%10 goes to answer slot (launch count % 10), so slots fill in click
            // order.
            m_leftBallsManager.SendBallAnim(m_answerBallsManager.getBalls()[m_currentBallLaunchCh1 % 10].transform.position, id % 10);
            m_currentBallLaunchCh1++;
        }
        else if (id >= 20 && id <= 28)
        {
            // A clicked pacman eats the topmost remaining left ball (index left-1). The count
            // drops straight away so the next click targets the ball below it.
            m_rightBallsManager.SendBallPacManAnim(m_leftBallsManager.getBalls()[m_currentLeftDisplay - 1].gameObject, id % 20);
            m_leftBallsManager.startWorriedPacmanAnimID(m_currentLeftDisplay - 1);
            m_currentPacmanLaunchCh1++;

            m_currentLeftDisplay--;
        }


        // Speaks the running count of pacmen or balls launched, depending on which row was
        // clicked.
        if (onTellSound != null)
        {
            if (id >= 20 && id <= 28)
                onTellSound(m_currentPacmanLaunchCh1.ToString());
            else if(id >= 10 && id <= 19)
                onTellSound(m_currentBallLaunchCh1.ToString());
        }

    }

    public bool isInFirstStepAnimCh2()
    {
        // True while Challenge2 still expects answer balls, before the right row is used.
        if (m_numberAnswerAllowedToAdd > 0)
            return true;
        return false;
    }

    public void handleLeftBallTouchCh2()
    {
        if (m_currentAnim != BallsMainManagerAnimationEnum.WaitingChallenge2)
            return;
    }

    void handleStartExtraBallAnimCh2(int numb)
    {
        // An extra ball comes from the left ball at the current left count while answer balls are
        // still expected, and otherwise from the right ball at the current right count.
        if (m_currentAnim != BallsMainManagerAnimationEnum.WaitingChallenge2)
            return;

        if (m_numberAnswerAllowedToAdd > 0)
        {

            m_answerBallsManager.SendExtraBallAnimFrom(
        m_leftBallsManager.getBalls()[m_currentLeftDisplay].transform.position, numb);
        }
        else
        {
            m_answerBallsManager.SendExtraBallAnimFrom(
           m_rightBallsManager.getBalls()[m_currentRightDisplay].transform.position, numb);
        }
        
    }

    public void handlePacmanArrived(int id)
    {
        // Both arrival counters are increased whatever the mode. Free and Challenge1 each read
        // their own counter.
        m_currentBallArrivedFree++;
        m_currentBallArrivedCh1++;

        if (m_currentPacmanTravellingFree > 0)
            m_currentPacmanTravellingFree--;

        if (onBallArrived != null) {
			onBallArrived (0, true);
		}

        // Stops the worried animation on left ball id%10 once the pacman reaches it.
        if (m_currentMode == Selbenix.Framework.ACTIVITY_MODE_ENUM.Free)
        {
            m_leftBallsManager.stopWorriedPacmanAnimID(id % 10);
        }
        else if( m_currentMode == Selbenix.Framework.ACTIVITY_MODE_ENUM.Challenge1)
        {
            m_leftBallsManager.stopWorriedPacmanAnimID(id % 10);
        }
    }

    public void StartLeftManagerBallTweenFromCh2(int id)
    {
        // Only while waiting in Challenge2, and only for left ball ids 10–19.
        if (m_currentAnim != BallsMainManagerAnimationEnum.WaitingChallenge2)
            return;

        if (id >= 10 && id <= 19)
        {
            // When answer quota remains beyond the balls already travelling, the ball goes to the
            // next answer slot and reserves it. For example, with quota 3 and 1 travelling the
            // difference is 2, so this branch is taken.
            if (m_numberAnswerAllowedToAdd - m_currentBallTravellingCh2 > 0)
            {
                m_leftBallsManager.SendBallAnimFrom(
            m_answerBallsManager.getBalls()[m_currentAnswerDisplay].transform.position,
            id % 10);

                m_currentBallTravellingCh2++;
            }
            else
            {
                // Every answer slot is reserved, so the ball heads for the right row. While answer
                // balls are still pending it targets the right slot at the current count, and
                // otherwise it skips past the right balls already travelling.
                if (m_numberAnswerAllowedToAdd > 0)
                {
                    m_leftBallsManager.SendBallAnimFrom(m_rightBallsManager.getBalls()[m_currentRightDisplay].transform.position,
                       id % 10);
                }
                else
                {
                    m_leftBallsManager.SendBallAnimFrom(m_rightBallsManager.getBalls()[m_currentRightDisplay + m_currentBallTravellingCh2].transform.position,
                    id % 10);
                }
                m_leftBallsManager.setBallToSadId(id % 10);

                m_currentBallTravellingCh2++;
                // Reserving a right slot uses up right quota immediately, unlike answer sends. The
                // next static pacman is started only while quota remains.
                m_numberRightAllowedToAdd--;

                if (m_numberRightAllowedToAdd > 0)
                {
                    m_rightBallsManager.startNextStaticPacman();
                }
            }
        }
    }


    public void handleBallArrivedCh2Anim(int id)
    {
        //Place the ball
        if (onBallArrived != null)
        {
            // While answer quota remains the arrival becomes an answer ball, colored by the units
            // digit of the left count. Otherwise a pacman eats it, and the ball moves from the
            // left count to the right count.
            if (m_numberAnswerAllowedToAdd > 0)
            {
                AddAnswerBallManager(id, ColorConst.GetNumberColor(m_currentLeftDisplay % 10));
            }
            else
            {
                m_rightBallsManager.startNextStaticEatingPacman(id);
                m_leftBallsManager.setBallToSimpleBallId(id % 10);
                m_currentLeftDisplay--;
                m_currentRightDisplay++;
                if (m_currentBallTravellingCh2 > 0)
                    m_currentBallTravellingCh2--;
            }
        }
    }

    void handlePacmanHaveEatenCh2(int id)
    {
        if (id >= 10 && id <= 19)
        {
            m_leftBallsManager.ResetBallByID(id);
        }
        else
        {
            Debug.Log("You shouldn't be here");
        }

        // Speaks the eaten count 0.4 s later. If two eats happen within that delay, both delayed
        // calls speak the later count.
        m_numberBallRepuCh2++;
        m_numberToSayAfter = m_numberBallRepuCh2;
        Invoke("playNumberAfterCh2", m_timeToSayNumberAfterCh2);

        // The last right slot has been used and every right ball has eaten, so Challenge2 stops
        // taking input.
        if(m_numberRightAllowedToAdd < 1 && m_numberBallRepuCh2 == m_currentRightDisplay)
        {
            m_rightBallsManager.enabledAreaBalls(false);

            m_currentAnim = BallsMainManagerAnimationEnum.None;
        }
    }

    public void playNumberAfterCh2()
    {
        // Invoked by name from handlePacmanHaveEatenCh2.
        if (onTellSound != null)
        {
            onTellSound(m_numberToSayAfter.ToString());
        }
    }

    public void startRightNextStaticPacman()
    {
        // A static pacman is started only while left balls remain to be eaten.
        if(m_currentLeftDisplay > 0)
        {
            bool hasWork = m_rightBallsManager.startNextStaticPacman();
        }

    }

    public void handlePacmanHaveEaten(int id)
    {
        // Routes the right manager's eaten event by mode. Only Free lowers the left count here.
        switch (m_currentMode) {
            case Selbenix.Framework.ACTIVITY_MODE_ENUM.Free:
                handlePacmanHaveEatenFree(id);
                break;
            case Selbenix.Framework.ACTIVITY_MODE_ENUM.Challenge1:
                handlePacmanHaveEatenCh1(id);
                break;
            case Selbenix.Framework.ACTIVITY_MODE_ENUM.Challenge2:
                handlePacmanHaveEatenCh2(id);
                break;
        }
    }

    void handlePacmanHaveEatenFree(int id)
    {
        // Free pacmen only eat left balls (10–19). Each one removes a ball from the left count,
        // which startLeftLaunchFree later treats as the remainder.
        if (id >= 10 && id <= 19)
        {
            m_leftBallsManager.ResetBallByID(id);
            m_currentLeftDisplay--;
        }
        else
        {
            Debug.Log("Tou shouldn't be here");
        }
    }

    void handlePacmanHaveEatenCh1(int id)
    {
        // In Challenge1 the eaten ball is reset by id range without changing any count.
        if (id >= 10 && id <= 19)
        {
            m_leftBallsManager.ResetBallByID(id);
        }
        else if (id >= 20 && id <= 28)
        {
            m_rightBallsManager.ResetBallByID(id);
        }
        else if( id >= 30 && id <= 48)
        {
            m_answerBallsManager.ResetBallByID(id);
        }
    }

    public void handlePacmanExploded(int id)
    {
        switch (m_currentMode)
        {
            case Selbenix.Framework.ACTIVITY_MODE_ENUM.Free:
                handlePacmanExplodedFree(id);
                break;
            case Selbenix.Framework.ACTIVITY_MODE_ENUM.Challenge1:
                handlePacmanExplodedCh1(id);
                break;
            case Selbenix.Framework.ACTIVITY_MODE_ENUM.Challenge2:
                handlePacmanExplodedCh2(id);
                break;
            default:
                break;
        }
    }


    void handlePacmanExplodedFree(int id)
    {
        // Counts each Free explosion. A right ball (20–28) is removed and the right count lowered.
        m_currentBallExplodedFree++;

        if (id >= 20 && id <= 28)
        {
            m_rightBallsManager.ResetBallByID(id);
            m_currentRightDisplay--;
        }
        else
        {
            Debug.Log("You shouldn't be here");
        }
        // When the last pacman has exploded, the surviving left balls are sent to the answer row.
        if(m_currentRightDisplay == 0)
        {
            startLeftLaunchFree();
        }
    }

    void handlePacmanExplodedCh1(int id)
    {
        // Left and answer explosions lower their counts, while right explosions only reset the
        // ball.
        m_currentBallExplodedCh1++;

        
        if (id >= 10 && id <= 19)
        {
            m_leftBallsManager.ResetBallByID(id);
            m_currentLeftDisplay--;
        }
        else if (id >= 20 && id <= 28)
        {
            m_rightBallsManager.ResetBallByID(id);
            
         }
        else if(id >= 30 && id <= 48)
        {
            m_answerBallsManager.ResetBallByID(id);
            m_currentAnswerDisplay--;
        }

        // When the number of explosions equals the right count, the left balls get their elements.
        if(m_currentRightDisplay == m_currentBallExplodedCh1)
        {
            m_leftBallsManager.setElementsOnBalls();
        }
    }

    void handlePacmanExplodedCh2(int id)
    {
    }

    public void handleBallArrived(int id)
    {
         // Routes all three managers' arrival events by mode.
         switch(m_currentMode)
        {
            case Selbenix.Framework.ACTIVITY_MODE_ENUM.Free:
                handleBallArrivedFreeSuccessAnim(id);
                break;
            case Selbenix.Framework.ACTIVITY_MODE_ENUM.Challenge1:
                handleBallArrivedCh1Anim(id);
                break;
            case Selbenix.Framework.ACTIVITY_MODE_ENUM.Challenge2:
                handleBallArrivedCh2Anim(id);
                break;
        }
    }

    public void handleBallArrivedCh1Anim(int id)
    {
        // Pacman arrivals also raise this counter in handlePacmanArrived.
        m_currentBallArrivedCh1++;

        // Success is reached when arrivals minus the right count equal the current left count. For
        // example, with right 3 and left 4 this needs 7 counted arrivals.
        if(m_currentBallArrivedCh1 - m_currentRightDisplay == m_currentLeftDisplay)
        {
            m_currentAnim = BallsMainManagerAnimationEnum.ContemplateBeforeSetSameColorCh1Success;
            m_timeContemplateBeforeSetSameColorCh1SuccessStarted = Time.time;
        }
    }

    public bool areAllBallArrivedCh1()
    {
        // True when the arrivals equal the sum of the current left and right counts.
        if (m_currentBallArrivedCh1 == (m_currentLeftDisplay + m_currentRightDisplay))
        {
            return true;
        }

        return false;
    }

    public void handleBallArrivedFreeSuccessAnim(int id)
    {
        m_currentBallArrivedFree++;
        if(onBallArrived != null)
        {
            onBallArrived(0, true);
        }
        // Only in the final waiting phase: the counter includes pacman arrivals, so for 7 - 3 it
        // needs 3 + 4 = 7 arrivals before the color pause starts.
        if (m_currentAnim == BallsMainManagerAnimationEnum.WaitingLeftFree && m_currentBallArrivedFree == (m_currentRightBallLaunch + m_currentLeftBallLaunch) )
        {
            startContemplationBeforeSetSameColorSuccess();
        }
    }

    //Free Success Anim
    public void startRightAllBallExplosionPacmanAnim()
    {
        // Starts the explosion animation on every right ball, which leads into
        // handlePacmanExplodedFree for each one.
        m_rightBallsManager.startAllBallExplosionPacmanAnim();
    }

    void StartTenToBarCh1Success()
    {
        // The answer count must be read before the resets below overwrite both counts with
        // EMPTY_INT. Under 10 the answer row is simply set, and 10 or more uses the Challenge1
        // animation.
        if (m_currentRightDisplay + m_currentLeftDisplay < 10)
        {
            m_answerBallsManager.setBallsToDisplayAt(m_currentRightDisplay + m_currentLeftDisplay);
            m_currentAnswerDisplay = m_currentRightDisplay + m_currentLeftDisplay;
            resetLeftBallsManager();
            resetRightBallsManager();
        }
        else
        {
            m_currentAnim = BallsMainManagerAnimationEnum.TenToBarCh1Success;

            m_answerBallsManager.setBallsToDisplayAtCh1Anim(m_currentRightDisplay + m_currentLeftDisplay);
            m_currentAnswerDisplay = m_currentRightDisplay + m_currentLeftDisplay;
            resetLeftBallsManager();
            resetRightBallsManager();

        }


        m_currentAnim = BallsMainManagerAnimationEnum.None;
    }

    void StartTenToBarAnswerAnimFreeSuccess()
    {
        // As above, the sum is taken before the left and right counts are reset.
        // handleAnswerManagerTenToBarEnd recognizes this state.
        m_currentAnim = BallsMainManagerAnimationEnum.TenToBarFreeSuccess;

        m_answerBallsManager.StartTenToBar(m_currentRightDisplay + m_currentLeftDisplay);
        m_currentAnswerDisplay = m_currentRightDisplay + m_currentLeftDisplay;
        resetLeftBallsManager();
        resetRightBallsManager();
    }

    void handleAnswerManagerTenToBarEnd()
    {
        // Only the Free ten-to-bar path reports success. Any end of ten-to-bar returns the state
        // to None.
        if(m_currentAnim == BallsMainManagerAnimationEnum.TenToBarFreeSuccess)
        {
            if(onFreeSuccessAnimFinish != null)
            {
                onFreeSuccessAnimFinish();
            }

        }

        m_currentAnim = BallsMainManagerAnimationEnum.None;
    }

    void handleAnswerManagerBarToTenEnd()
    {
        m_currentAnim = BallsMainManagerAnimationEnum.None;
    }



    //CH1
    public void StartChallenge1WaitingAnimation()
    {

        // Clears the Challenge1 counters and starts the idle hint timing. The last hint time is
        // not reset, so after a long gap the first hint can start as soon as the 0.5 s idle delay
        // has passed.
        m_currentAnim = BallsMainManagerAnimationEnum.WaitingChallenge1;
        m_currentBallArrivedCh1 = 0;
        m_currentBallLaunchCh1 = 0;
        m_timeWaitingBeforeCligneStarted = Time.time;
        m_numberOfCligneFaceStarted = 0;

        // Positions the answer container for the difference between the left and right counts.
        m_answerBallsManager.SetPositionContainerToCh1WaitingAnimInf10(m_currentLeftDisplay - m_currentRightDisplay);
    }

    public void StartChallenge2WaitingAnimation()
    {
        
        // Clears the travelling count and starts the 5 s false-start timer.
        m_currentAnim = BallsMainManagerAnimationEnum.WaitingChallenge2;
        m_currentBallTravellingCh2 = 0;
        m_falseStartAlreadyPlayed = false;
        m_timeWaitingBeforeFalseStartStarted = Time.time;
    }




    //Erase Anim

    public void startPieuvreEraseFirstPart()
    {
        // Starts the erase sequence. The end of the first part triggers aspiration, and enough
        // aspirations trigger the second part.
        m_pieuvreManager.startEraseFirstPartLTRAnimation();
    }

    public void handleEraseFirstPartEnd()
    {
        // The PieuvreManager's first-part end starts the timed aspiration of the answer balls in
        // Update.
        startAspirationBalls();
    }

    //Erase Anim 2nd part

    public void startPieuvreEraseSecondPart()
    {
        // Called from handleAspirate once enough answer balls have been aspirated.
        m_pieuvreManager.startEraseSecondPartLTRAnimation();
    }

    private void startAspirationBalls()
    {
        m_currentAnim = BallsMainManagerAnimationEnum.AspirationBalls;
        m_currentBallAspirate = 0;
        m_numberOfBallAspirated = 0;
        // The first aspiration waits one full 0.15 s interval.
        m_lastBallAspirate = Time.time;
    }

    public void handleEraseSecondPartEnd()
    {
        // Forwards the end of the erase sequence to listeners.
        if(onEraseSecondPartEnd != null)
        {
            onEraseSecondPartEnd();
        }
    }

    public void StartReverseBalls()
    {
        // Plays the reverse animation on both operand rows, leaving the answer row untouched.
        m_leftBallsManager.startReverseAnim();
        m_rightBallsManager.startReverseAnim();
    }





    //Utilitary Methods
    public void setElementOnAnswerBallByID(int id)
    {
        // Sets the elements on a single answer ball chosen by id.
        m_answerBallsManager.setElementsOnBallByID(id);
    }

    public void handleAspirate()
    {
        // In both challenge modes, the second erase part starts once aspirations reach one less
        // than the answer count. For example, with 5 answer balls it starts on the 4th callback.
        // Free mode never starts it from here.
        m_numberOfBallAspirated++;

        if(m_currentMode == Selbenix.Framework.ACTIVITY_MODE_ENUM.Challenge2)
        {
            if(m_numberOfBallAspirated >= m_currentAnswerDisplay - 1)
            {
                startPieuvreEraseSecondPart();
            }
        }
        else if(m_currentMode == Selbenix.Framework.ACTIVITY_MODE_ENUM.Challenge1)
        {
            if(m_numberOfBallAspirated >= m_currentAnswerDisplay - 1)
            {
                startPieuvreEraseSecondPart();
            }
        }
    }

    //After Ball are arrived




    public void setElementsOnBalls()
    {
        switch (m_currentMode)
        {
            case Selbenix.Framework.ACTIVITY_MODE_ENUM.Free:
                break;
            case Selbenix.Framework.ACTIVITY_MODE_ENUM.Challenge1:
                // Starts Challenge1 waiting and places the elements on the right row, or on the
                // left row when there are no right balls.
                m_timeWaitingBeforeCligneStarted = Time.time;
                StartChallenge1WaitingAnimation();
                if (m_currentRightDisplay == 0)
                {
                    m_leftBallsManager.setElementsOnBalls();
                }
                    
                else
                    m_rightBallsManager.setElementsOnBalls();
                break;
            case Selbenix.Framework.ACTIVITY_MODE_ENUM.Challenge2:
                // Starts Challenge2 waiting, places the elements on the left balls and opens the
                // answer area, which is filled first.
                StartChallenge2WaitingAnimation();
                m_leftBallsManager.setElementsOnBalls();
                m_answerBallsManager.enabledAreaBalls(true);
                break;
            default:
                break;
        }
    }

    public void desactivateAllSpriteArea()
    {
        // Disables the right and answer touch areas. The left area is not changed here.
        m_rightBallsManager.enabledAreaBalls(false);
        m_answerBallsManager.enabledAreaBalls(false);
    }
}
