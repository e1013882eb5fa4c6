/*
 * Runs the ball animations of an addition activity across three ball containers (left operand,
 * right operand, answer) and a pieuvre manager, in Free, Challenge1 and Challenge2 modes. Start
 * subscribes once to the sub-managers' events, and Initialize resets the per-round counters before
 * each round. Update is a frame-timed state machine keyed on m_currentAnim that paces ball
 * launches, pauses and aspirations. Callbacks from the sub-managers (arrival, click, bar/ten ends,
 * erase ends, aspirate) move it to the next state. The display counters shared by every path must
 * stay equal to what each container shows, since they serve as loop bounds and as indexes into
 * getBalls().
 */
using UnityEngine;
using System.Collections.Generic;
using Selbenix.Framework;

public class BallsMainManagerAddition : MonoBehaviour {

	[SerializeField]
	private LeftOpBallsManager m_leftBallsManager;

	/// <summary>
	/// Number of balls the left container shows. The setters, AddLeftBallManager and the resets
	/// keep it in step with the container, and it bounds launches and aspirations.
	/// </summary>
	private int m_currentLeftDisplay;

	[SerializeField]
	private RightOpBallsManager m_rightBallsManager;

	private int m_currentRightDisplay;
	
	[SerializeField]
	private AnswerBallsAddManager m_answerBallsManager;

	private int m_currentAnswerDisplay;

	[SerializeField]
	private PieuvreManager m_pieuvreManager;

	private ACTIVITY_MODE_ENUM m_currentMode;

	/// <summary>
	/// States of the Update state machine. None makes Update return at once, and some states (the
	/// waits and TenToBar states) have no Update block and are left only by an event handler.
	/// </summary>
	private enum BallsMainManagerAnimationEnum
	{
		None,
		FreeSuccessLeft,
		WaitingLeft,
		FreeSuccessRight,
		WaitingRight,
		ContemplationBeforeSetSameColorFreeSuccess,
		ContemplationBeforeTenToBarFreeSuccess,
		TenToBarFreeSuccess,
		WaitingChallenge1,
		BarToTenAnswerCh1,
		AspirationBallsCh1,
        ContemplateBeforeSetSameColorCh1Success,
        ContemplateBeforeTenToBarCh1Success,
        TenToBarCh1Success,
		WaitingChallenge2,
		AspirationBallsCh2,
		ContemplateBeforeTenToBarCh2LeftOp,
	}

	private BallsMainManagerAnimationEnum m_currentAnim;

	private float m_lastBallCreate;
	/// <summary>
	/// Seconds between two ball launches in the free success animation, compared against Time.time.
	/// </summary>
	private float m_timeBetweenBallSart = 0.075f;
	private int m_currentLeftBallLaunch;
	private int m_currentRightBallLaunch;
	private int m_currentBallArrivedFree;
	private int m_currentBallArrivedCh1;
	private int m_currentBallLaunchCh1;
    private int m_currentBallTravellingCh2;

    /// <summary>
    /// Raised only by the free-mode arrival path, always with (0, true). In Challenge2 a subscriber
    /// must merely exist for arrivals to be added to a container.
    /// </summary>
    public System.Action<int,bool> onBallArrived;
	public System.Action onFreeSuccessAnimFinish;
    public System.Action<string> onTellSound;
    public System.Action onEraseSecondPartEnd;
    public System.Action onSuccessCh1End;

	private float m_timeBeforeSetSameColorFreeSuccessStarted;
	private float m_waitBeforeSetSameColorFreeSuccess = 0.5f;

	private float m_timeBeforeTenToBarFreeSuccessStarted;
	private float m_waitBeforeTenToBarFreeSuccess = 0.5f;

	private float m_timeBeforeTenToBarCh2LeftOpStarted;
	private float m_waitBeforeTenToBarCh2LeftOp = 0.5f;

	private float m_timeContemplateBeforeSetSameColorCh1SuccessStarted;
	private float m_waitBeforeSetSameColorCh1Success = 0.8f;

    private float m_timeContemplateBeforeTenToBarCh1SuccessStarted;
	private float m_waitBeforeTenToBarCh1Success = 0.8f;

	private float m_lastBallAspirate;
	private float m_timeBetweenBallAspirate = 0.15f;
	private int m_currentBallAspirate;

	private bool m_isBarToTenPieuvreCh2Done;

	/// <summary>
	/// Counts aspiration completions reported by any container; handleAspirate compares it to the
	/// total to start the second erase part.
	/// </summary>
	private int m_numberOfBallAspirated;


	/// <summary>
	/// Challenge1 idle hints begin 0.5 s after the waiting phase starts, then repeat about every
	/// 2.7 s.
	/// </summary>
	private float m_timeToWaitBeforeActivateCligneAnimations = 0.5f;
	private float m_timeWaitingBeforeCligneStarted;
	private float m_timeLastClignePacmanStarted;
	private float m_timeBetweenClignePacmanStart = 2.7f;
	private int m_numberOfCligneFaceStarted;

	/// <summary>
	/// Challenge2 false-start hint is played after 5 s without a touch.
	/// </summary>
	private float m_timeToWaitBeforeFalseStartStarted = 5.0f;
	private float m_timeWaitingBeforeFalseStartStarted;
	private bool   m_falseStartAlreadyPlayed;

	/// <summary>
	/// Subscriptions are made here once, not in Initialize, so repeated rounds do not add duplicate
	/// handlers. The mode defaults to Free until Initialize sets it.
	/// </summary>
	void Start()
	{
		m_currentMode = ACTIVITY_MODE_ENUM.Free;

		m_leftBallsManager.onBallArrived += handleBallArrived;
		m_rightBallsManager.onBallArrived += handleBallArrived;
		m_answerBallsManager.onBallArrived += handleBallArrived;
		
		m_leftBallsManager.onBallClicked += handleBallClicked;
		m_rightBallsManager.onBallClicked += handleBallClicked;
		m_answerBallsManager.onBallClicked += handleBallClicked;

		m_answerBallsManager.onTenToBarEnd += handleAnswerManagerTenToBarEnd;
		m_leftBallsManager.onBarToTenEnd += handleLeftBarToTenEnd;
		m_leftBallsManager.onTenToBarEnd += handleLeftManagerTenToBarEnd;
		m_answerBallsManager.onExtraBallAnimCh2Start += handleStartExtraBallAnimCh2;
		m_answerBallsManager.onBarToTenEnd += handleAnswerManagerBarToTenEnd;

		m_pieuvreManager.onEraseFirstPartEnd += handleEraseFirstPartEnd;
		m_pieuvreManager.onEraseSecondPartEnd += handleEraseSecondPartEnd;

		m_leftBallsManager.onAspirate += handleAspirate;
		m_rightBallsManager.onAspirate += handleAspirate;
		m_answerBallsManager.onAspirate += handleAspirate;

	}

	/// <summary>
	/// The mode is stored before the sub-managers are initialized because they receive it.
	/// resetBallsMainManager sets the display counters to BaseActivity.EMPTY_INT, and only
	/// Challenge2 sets left/right back to 0, because AddLeft/RightBallManager then increment them
	/// from zero.
	/// </summary>
	public void Initialize(ACTIVITY_MODE_ENUM mode)
	{
		m_currentMode = mode;
		m_currentAnim = BallsMainManagerAnimationEnum.None;
		resetBallsMainManager();
		m_leftBallsManager.Initialize(m_currentMode);
		m_rightBallsManager.Initialize(m_currentMode);
		m_answerBallsManager.Initialize(m_currentMode);
		m_pieuvreManager.Initialize();

		m_currentLeftBallLaunch = 0;
		m_currentRightBallLaunch = 0;

		m_numberLeftAllowedToAdd = 0;
		m_numberRightAllowedToAdd = 0;

		m_currentBallAspirate = 0;
		m_lastBallAspirate = 0;
		m_numberOfBallAspirated = 0;

		m_isBarToTenPieuvreCh2Done = false;

		m_falseStartAlreadyPlayed = false;

		// Drop areas start disabled; Challenge2 enables the left one in setElementsOnBalls and the
		// right one once the left count is reached.
		m_leftBallsManager.enabledAreaBalls(false);
		m_rightBallsManager.enabledAreaBalls(false);

        switch (m_currentMode)
		{

		case ACTIVITY_MODE_ENUM.Free:
			// deja tout fait
		break;
		case ACTIVITY_MODE_ENUM.Challenge1:
		break;
		case ACTIVITY_MODE_ENUM.Challenge2:
			m_currentLeftDisplay = 0;
			m_currentRightDisplay = 0;
			m_currentBallTravellingCh2 = 0;
		break;
		}
	}

	/// <summary>
	/// Blocks are tested one after another in the same frame, so a state set by an earlier block
	/// can be tested again by a later one. Timed states that were just started fail their timer,
	/// because their start time equals Time.time.
	/// </summary>
	void Update()
	{
		if (m_currentAnim == BallsMainManagerAnimationEnum.None)
		{
			return;
		}

		// Sends left ball launches one at a time, each to the answer slot with the same index. The
		// second argument counts down: with 3 left balls, launches pass 2, 1, 0.
		if (m_currentAnim == BallsMainManagerAnimationEnum.FreeSuccessLeft && Time.time - m_lastBallCreate >= m_timeBetweenBallSart)
		{
			// on envoi la boule a la place i
			m_leftBallsManager.SendBallAnim(m_answerBallsManager.getBalls()[m_currentLeftBallLaunch].transform.position,(m_currentLeftDisplay-m_currentLeftBallLaunch-1));
			m_lastBallCreate = Time.time;
			m_currentLeftBallLaunch++;
			if (m_currentLeftBallLaunch >= m_currentLeftDisplay)
			{
				// Stays here until handleBallArrivedFreeSuccessAnim has counted as many arrivals
				// as launches.
				m_currentAnim = BallsMainManagerAnimationEnum.WaitingLeft; 
			}

		}

		// Right balls fill answer slots after the left ones, wrapping with %10. With left 7 and
		// right 5, targets are slots 7, 8, 9, 0, 1. The second argument counts down as on the
		// left.
		if (m_currentAnim == BallsMainManagerAnimationEnum.FreeSuccessRight && Time.time - m_lastBallCreate >= m_timeBetweenBallSart)
		{
			// on envoi la boule a la place i
			m_rightBallsManager.SendBallAnim(m_answerBallsManager.getBalls()[(m_currentLeftDisplay+m_currentRightBallLaunch) % 10].transform.position,(m_currentRightDisplay-m_currentRightBallLaunch-1));
			m_currentRightBallLaunch++;
			m_lastBallCreate = Time.time;

			// When the tenth ball of the sum is launched, the answer container is repositioned for
			// what remains: with 7+5 it gets 12-10=2.
			if (m_currentLeftBallLaunch+m_currentRightBallLaunch == 10)
			{
				m_answerBallsManager.SetPositionContainerToFreeAnim(m_currentRightDisplay+m_currentLeftDisplay - (m_currentLeftBallLaunch+m_currentRightBallLaunch));

			}

			if (m_currentLeftBallLaunch+m_currentRightBallLaunch == m_currentRightDisplay+m_currentLeftDisplay)
			{
				m_currentAnim = BallsMainManagerAnimationEnum.WaitingRight; 
			}

			if (m_currentLeftBallLaunch+m_currentRightBallLaunch == m_currentRightDisplay+m_currentLeftDisplay)
			{
				m_currentAnim = BallsMainManagerAnimationEnum.WaitingRight; 
			}


		}

		// Both operand containers take the colour of the sum's units digit, e.g. sum 12 gives
		// colour 2. Sums of ten or more go on to the ten-to-bar pause; smaller sums end the
		// animation here.
		if (m_currentAnim == BallsMainManagerAnimationEnum.ContemplationBeforeSetSameColorFreeSuccess && Time.time - m_timeBeforeSetSameColorFreeSuccessStarted >= m_waitBeforeSetSameColorFreeSuccess)
		{
			m_leftBallsManager.setAllBallsColor((m_currentLeftDisplay+m_currentRightDisplay)%10);
			m_rightBallsManager.setAllBallsColor((m_currentLeftDisplay+m_currentRightDisplay)%10);

			if (m_currentLeftDisplay+m_currentRightDisplay >= 10)
			{
				m_currentAnim = BallsMainManagerAnimationEnum.ContemplationBeforeTenToBarFreeSuccess;
				m_timeBeforeTenToBarFreeSuccessStarted = Time.time;
			}
			else
			{
				if(onFreeSuccessAnimFinish != null)
				{
					onFreeSuccessAnimFinish();
				}
				m_currentAnim = BallsMainManagerAnimationEnum.None;
			}

			
		}

		if (m_currentAnim == BallsMainManagerAnimationEnum.ContemplationBeforeTenToBarFreeSuccess && Time.time - m_timeBeforeTenToBarFreeSuccessStarted >= m_waitBeforeTenToBarFreeSuccess)
		{
			StartTenToBarAnswerAnimFreeSuccess();

		}

		// After the Challenge1 pause, operands are recoloured by the sum's units digit and play
		// the happy pacman animation, then a second timed pause leads to StartTenToBarCh1Success.
		if (m_currentAnim == BallsMainManagerAnimationEnum.ContemplateBeforeSetSameColorCh1Success && Time.time - m_timeContemplateBeforeSetSameColorCh1SuccessStarted >= m_waitBeforeSetSameColorCh1Success)
		{
			m_currentAnim = BallsMainManagerAnimationEnum.ContemplateBeforeTenToBarCh1Success;
			m_timeContemplateBeforeTenToBarCh1SuccessStarted = Time.time;
			m_leftBallsManager.setAllBallsColor((m_currentLeftDisplay+m_currentRightDisplay)%10);
			m_rightBallsManager.setAllBallsColor((m_currentLeftDisplay+m_currentRightDisplay)%10);

			m_leftBallsManager.startAllBallHappyPacmanAnim();
			m_rightBallsManager.startAllBallHappyPacmanAnim();
		}

		if (m_currentAnim == BallsMainManagerAnimationEnum.ContemplateBeforeTenToBarCh1Success && Time.time - m_timeContemplateBeforeTenToBarCh1SuccessStarted >= m_waitBeforeTenToBarCh1Success)
		{
			StartTenToBarCh1Success();
		}

		// In Challenge2, once the left container holds exactly ten balls, it collapses into a bar
		// and its balls are hidden. handleLeftManagerTenToBarEnd then restores WaitingChallenge2.
		if (m_currentAnim == BallsMainManagerAnimationEnum.ContemplateBeforeTenToBarCh2LeftOp && Time.time - m_timeBeforeTenToBarCh2LeftOpStarted >= m_waitBeforeTenToBarCh2LeftOp)
		{
			m_leftBallsManager.startTenToBarAnim();
			m_leftBallsManager.setAllBallsInivisible();
			m_currentAnim = BallsMainManagerAnimationEnum.None;
		}

		// Assigning Time.time plus a random offset to the last start makes the next interval fall
		// between 2.6 and 2.9 s. A left bar gets a shake; otherwise a random left ball blinks, and
		// right balls are used only when no left ball can.
		if (m_currentAnim == BallsMainManagerAnimationEnum.WaitingChallenge1 && Time.time - m_timeWaitingBeforeCligneStarted >= m_timeToWaitBeforeActivateCligneAnimations && Time.time - m_timeLastClignePacmanStarted >= m_timeBetweenClignePacmanStart)
		{
			m_timeLastClignePacmanStarted = Time.time + Random.Range(-0.1f, 0.2f);
			m_numberOfCligneFaceStarted++;
			// on demare le prochain clignotement
			if (m_leftBallsManager.isBarActivate())
			{
				m_leftBallsManager.startTenShakeAnim();
			}
			else
			{
				List<BallsScript> listPossible = new List<BallsScript>();

				listPossible.AddRange(m_leftBallsManager.getClignePacmanPossible());

				if (listPossible.Count <= 0)
				{
					listPossible.AddRange(m_rightBallsManager.getClignePacmanPossible());
				}

				if (listPossible.Count >0)
				{
				int randomIndex = Random.Range(0, listPossible.Count);


					listPossible[randomIndex].startPacmanCligneAnim();
				}

			}
		}

		// Starts one answer-ball aspiration every 0.15 s with ids 30+index. Once all have started,
		// the next tick returns to None.
		if (m_currentAnim == BallsMainManagerAnimationEnum.AspirationBallsCh1 && Time.time - m_lastBallAspirate >= m_timeBetweenBallAspirate)
		{
			m_lastBallAspirate = Time.time;
			if (m_currentBallAspirate < m_currentAnswerDisplay)
			{
				m_answerBallsManager.startAspirationAnim(m_pieuvreManager.getPieuvrePosition(),(30+m_currentBallAspirate));
				m_currentBallAspirate++;
			}
			else
			{
				m_currentAnim = BallsMainManagerAnimationEnum.None;
			}
		}

		// Idle hint runs only while nothing has been added to the left yet (left count at or below
		// 0). Each hint and any touch restart the 5 s timer, so hints repeat only during
		// inactivity.
		if(m_currentAnim == BallsMainManagerAnimationEnum.WaitingChallenge2 && m_currentLeftDisplay <=0)
		{

			if(Time.time - m_timeWaitingBeforeFalseStartStarted >= m_timeToWaitBeforeFalseStartStarted)
			{
				m_timeWaitingBeforeFalseStartStarted = Time.time;

				// false start

				if(m_answerBallsManager.isBarActivate() && m_currentAnswerDisplay == 10)
				{
					m_answerBallsManager.startTenShakeAnim();
				}
				else if(m_numberLeftAllowedToAdd > 0)
				{
					m_answerBallsManager.startFalseStartAnim(m_leftBallsManager.getBalls()[0].transform.position);
				}
				else
				{
					m_answerBallsManager.startFalseStartAnim(m_rightBallsManager.getBalls()[0].transform.position);
				}

				m_falseStartAlreadyPlayed = true;



			}

			if(Input.touchCount >0)
			{
				m_timeWaitingBeforeFalseStartStarted = Time.time;
			}

		}

		// Right balls are aspirated first, last to first, with ids 20+index: with 3 right balls,
		// 22, 21, 20. Left balls follow with ids 10+index in the same order, but only after
		// m_isBarToTenPieuvreCh2Done, which startLeftBarToTenCh2 or handleLeftBarToTenEnd sets.
		if (m_currentAnim == BallsMainManagerAnimationEnum.AspirationBallsCh2 && Time.time - m_lastBallAspirate >= m_timeBetweenBallAspirate)
		{
			m_lastBallAspirate = Time.time;
			if (m_currentBallAspirate < m_currentRightDisplay)
			{
				m_rightBallsManager.startAspirationAnim(m_pieuvreManager.getPieuvrePosition(),(m_currentRightDisplay-1-m_currentBallAspirate)+20);
				
				m_currentBallAspirate++;
				if(m_currentBallAspirate >= m_currentRightDisplay)
				{
					startLeftBarToTenCh2();
				}
			}
			else	if (m_currentBallAspirate < m_currentRightDisplay + m_currentLeftDisplay)
			{
				// on attend que le left soit a 10 (si ya besoin on lance l'animation
				if (m_isBarToTenPieuvreCh2Done)
				{
					m_leftBallsManager.startAspirationAnim(m_pieuvreManager.getPieuvrePosition(),(m_currentLeftDisplay-1-(m_currentBallAspirate-m_currentRightDisplay))+10);
					m_currentBallAspirate++;
				}

			}
			else if (m_currentBallAspirate >= m_currentLeftDisplay + m_currentRightDisplay)
			{
				m_currentAnim = BallsMainManagerAnimationEnum.None;
			}
		}
	}

	/// <summary>
	/// Balls still to be dropped into each container in Challenge2, set by
	/// setLeft/RightContainerAt. Right drops are accepted only once the left count is at 0.
	/// </summary>
	private int m_numberLeftAllowedToAdd;
	private int m_numberRightAllowedToAdd;

	public void setLeftContainerAt(int index)
	{
		m_leftBallsManager.setContainerAt(index);
		m_numberLeftAllowedToAdd = index;
	}

	public void setRightContainerAt(int index)
	{
		m_rightBallsManager.setContainerAt(index);
		m_numberRightAllowedToAdd = index;
	}

	/// <summary>
	/// Returns whether the left container accepted the ball. On acceptance, the source answer ball
	/// is reset and the counters move by one; the in-flight count drops without going below zero,
	/// and the new count is spoken.
	/// </summary>
	public bool AddLeftBallManager(int id, Color col)
	{
		if (m_numberLeftAllowedToAdd > 0)
		{

			bool isAdded = false;
			isAdded = m_leftBallsManager.addOneBall(col,0);
			
			if (isAdded)
			{
				m_answerBallsManager.ResetBallByID(id);
				m_numberLeftAllowedToAdd--;
				m_currentLeftDisplay++;
				m_leftBallsManager.stopAreaAnimation();

				if(m_currentBallTravellingCh2 > 0)
				{
					m_currentBallTravellingCh2--;
				}

                if(onTellSound != null)
                {
                    onTellSound(m_currentLeftDisplay.ToString());
                }
			}

			// This check runs only inside the branch where balls were still allowed, so completion
			// fires exactly once, on the add that brings the count to zero.
			if (m_numberLeftAllowedToAdd == 0)
			{
				// Invoke calls the method by its name string, so renaming onLeftNumberReached
				// silently stops the call.
				Invoke("onLeftNumberReached",0.8f);
				m_leftBallsManager.enabledAreaBalls(false);
			}


			return isAdded;
		}
		else
		{
			return false;
		}

		
	}

	/// <summary>
	/// Runs 0.8 s after the left count is reached. Left balls are coloured by their count; exactly
	/// ten starts the ten-to-bar pause, any other count gets the happy animation. The right drop
	/// area then opens only if right balls are still expected.
	/// </summary>
	private void onLeftNumberReached()
	{
		m_leftBallsManager.setAllBallsColor(m_currentLeftDisplay);

		if(m_currentLeftDisplay == 10)
		{
			m_currentAnim = BallsMainManagerAnimationEnum.ContemplateBeforeTenToBarCh2LeftOp;
			m_timeBeforeTenToBarCh2LeftOpStarted = Time.time;
		}
		else
		{
			m_leftBallsManager.startAllBallHappyPacmanAnim();
		}

		if(m_numberRightAllowedToAdd <= 0)
		{
			desactivateAllSpriteArea();
		}
		else
		{
			m_rightBallsManager.enabledAreaBalls(true);
		}

	}

	/// <summary>
	/// Same flow as AddLeftBallManager, but it refuses balls until the left container is complete.
	/// </summary>
	public bool AddRightBallManager(int id, Color col)
	{
		if (m_numberRightAllowedToAdd > 0 && m_numberLeftAllowedToAdd == 0)
		{
			
			bool isAdded = m_rightBallsManager.addOneBall(col,0);
			if (isAdded)
			{
				m_answerBallsManager.ResetBallByID(id);
				m_numberRightAllowedToAdd--;
				m_currentRightDisplay++;
				m_rightBallsManager.stopAreaAnimation();

				if(m_currentBallTravellingCh2 > 0)
				{
					m_currentBallTravellingCh2--;
				}

                if(onTellSound != null)
                {
                    onTellSound(m_currentRightDisplay.ToString());
                }
			}

			if (m_numberRightAllowedToAdd == 0)
			{
				Invoke("onRightNumberReached",0.8f);
				m_rightBallsManager.enabledAreaBalls(false);
			}

			return isAdded;
		}
		else
		{
			return false;
		}
	}

	private void onRightNumberReached()
	{

		m_rightBallsManager.startAllBallHappyPacmanAnim();
	}

	public void ResetAnswerBallManagerByID(int id)
	{
		m_answerBallsManager.ResetBallByID(id);
	}

	/// <summary>
	/// These setters update the sub-manager and the matching counter together; Update and the
	/// handlers rely on the counters matching what is displayed.
	/// </summary>
	public void setLeftBallsManagerAt(int numb)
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
		m_leftBallsManager.set10BallsToDisplayCh1();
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
		m_answerBallsManager.setBallsToDisplayAtCh2(numb);
		m_currentAnswerDisplay = numb;
	}

	public void resetBallsMainManager()
	{
		resetLeftBallsManager();
		resetRightBallsManager();
		resetAnswerBallsManager();
	}

	/// <summary>
	/// Counters are reset to BaseActivity.EMPTY_INT rather than 0; Initialize sets 0 itself where
	/// counting starts from zero.
	/// </summary>
	public void resetLeftBallsManager()
	{
		m_leftBallsManager.resetBallsToDisplay();
		m_currentLeftDisplay = BaseActivity.EMPTY_INT;
	}

	public void resetRightBallsManager()
	{
		m_rightBallsManager.resetBallsToDisplay();
		m_currentRightDisplay = BaseActivity.EMPTY_INT;
	}

	public void resetAnswerBallsManager()
	{
		m_answerBallsManager.resetBallsToDisplay();
		m_currentAnswerDisplay = BaseActivity.EMPTY_INT;
	}


	public void StartFreeSuccessAnimation()
	{
		StartFreeSuccessLeftAnimation();
	}

	/// <summary>
	/// Backdating m_lastBallCreate by 0.5 s lets the first launch pass the 0.075 s check on the
	/// next Update. An empty left operand goes straight to the right phase.
	/// </summary>
	private void StartFreeSuccessLeftAnimation()
	{
		m_currentAnim = BallsMainManagerAnimationEnum.FreeSuccessLeft; 
		m_lastBallCreate = Time.time-0.5f;
		m_currentLeftBallLaunch = 0;
		m_currentRightBallLaunch = 0;
		m_currentBallArrivedFree = 0;
		m_answerBallsManager.SetPositionContainerToFreeAnim(m_currentLeftDisplay+m_currentRightDisplay);

		if (m_currentLeftDisplay == 0)
		{
			StartFreeSuccessRightAnimation();
		}
	}

	/// <summary>
	/// Also invoked 0.4 s after all left balls arrive. The left launch count is kept because it
	/// offsets the right target slots. An empty right operand skips to the colour pause.
	/// </summary>
	private void StartFreeSuccessRightAnimation()
	{
		m_currentAnim = BallsMainManagerAnimationEnum.FreeSuccessRight;
		m_currentRightBallLaunch = 0;
		if (m_currentRightDisplay == 0)
		{
			m_currentAnim = BallsMainManagerAnimationEnum.ContemplationBeforeSetSameColorFreeSuccess;
			m_timeBeforeSetSameColorFreeSuccessStarted = Time.time;
		}

	}

	/// <summary>
	/// Challenge1 click: ids 10–19 are left balls and 20–28 right balls. Each goes to answer slot
	/// m_currentBallLaunchCh1 % 10 with its own index (id%10 or id%20). Answer ids 30–39 send
	/// nothing but still count and are spoken.
	/// </summary>
	private void handleBallClicked(int id)
	{
		// send animation
		if (id >= 10 && id <= 19)
		{
			m_leftBallsManager.SendBallAnim(m_answerBallsManager.getBalls()[m_currentBallLaunchCh1 % 10].transform.position,id%10);
		}
		else if (id >= 20 && id <= 28)
		{
			m_rightBallsManager.SendBallAnim(m_answerBallsManager.getBalls()[m_currentBallLaunchCh1 % 10].transform.position,id%20);
		}
		else if (id >= 30 && id <= 39)
		{
			
			// nothing to do on traite apres l'allocation du
			
		}

		m_currentBallLaunchCh1++;

        if(onTellSound != null)
        {
            onTellSound(m_currentBallLaunchCh1.ToString());
        }

		// At the tenth launch, the answer container is repositioned for the rest: with 7+6,
		// 13-10=3.
		if (m_currentBallLaunchCh1 == 10)
		{
			m_answerBallsManager.SetPositionContainerToCh1WaitingAnimSupp10(m_currentLeftDisplay+m_currentRightDisplay-m_currentBallLaunchCh1);
		}
	}

	/// <summary>
	/// Accepted only in WaitingChallenge2. The in-flight count is incremented before indexing, so
	/// successive balls target consecutive free slots: with 2 left balls shown, the first
	/// travelling ball targets index 2, the next index 3. Ids 30–39 use the normal send, 40–48 the
	/// extra send, and id%10 is the answer index.
	/// </summary>
	public void StartAnswerManagerBallTweenFromCh2(int id)
	{
		if (m_currentAnim != BallsMainManagerAnimationEnum.WaitingChallenge2)
		{
			return;
		}

		if (id >= 30 && id <= 39)
		{
            if(m_numberLeftAllowedToAdd > 0)
            {
                m_currentBallTravellingCh2++;
    			m_answerBallsManager.SendBallAnimFrom(m_leftBallsManager.getBalls()[m_currentLeftDisplay-1+m_currentBallTravellingCh2].transform.position,id%10);
            }
            else
            {
                m_currentBallTravellingCh2++;
                m_answerBallsManager.SendBallAnimFrom(m_rightBallsManager.getBalls()[m_currentRightDisplay-1+m_currentBallTravellingCh2].transform.position,id%10);
            }
			
		}
		else if (id >= 40 && id <= 48)
		{
            if(m_numberLeftAllowedToAdd > 0)
            {
                m_currentBallTravellingCh2++;
    			m_answerBallsManager.SendExtraBallAnimFrom(m_leftBallsManager.getBalls()[m_currentLeftDisplay-1+m_currentBallTravellingCh2].transform.position,id%10);
            }
            else
            {
                m_currentBallTravellingCh2++;
                m_answerBallsManager.SendExtraBallAnimFrom(m_rightBallsManager.getBalls()[m_currentRightDisplay-1+m_currentBallTravellingCh2].transform.position,id%10);
            }
		}
	}

	/// <summary>
	/// True while left balls are still expected, which means drops go to the left container.
	/// </summary>
	public bool isInFirstStepAnimCh2()
	{
		if (m_numberLeftAllowedToAdd>0)
		{
			return true;
		}
			return false;
		
	}
		
		/// <summary>
		/// Extra-ball start targets the slot at the current display count, without changing the
		/// in-flight count.
		/// </summary>
		private void handleStartExtraBallAnimCh2(int numb)
	{
		if (m_currentAnim != BallsMainManagerAnimationEnum.WaitingChallenge2)
		{
			return;
		}

		if(m_numberLeftAllowedToAdd > 0)
		{
			m_answerBallsManager.SendExtraBallAnimFrom(m_leftBallsManager.getBalls()[m_currentLeftDisplay].transform.position,numb);
		}
		else
		{
			m_answerBallsManager.SendExtraBallAnimFrom(m_rightBallsManager.getBalls()[m_currentRightDisplay].transform.position,numb);
		}

	}

	/// <summary>
	/// Routes arrivals by mode; the id matters only in Challenge2.
	/// </summary>
	public void handleBallArrived(int id)
	{
		switch (m_currentMode)
		{
		case ACTIVITY_MODE_ENUM.Free:
			handleBallArrivedFreeSuccessAnim();
		break;
		case ACTIVITY_MODE_ENUM.Challenge1:
			handleBallArrivedCh1Anim();
		break;

		case ACTIVITY_MODE_ENUM.Challenge2:
			handleBallArrivedCh2Anim(id);
			break;
		}
	}

	/// <summary>
	/// The landed ball joins the left container while left balls are expected, otherwise the right.
	/// It is coloured by the answer's units digit, e.g. answer 13 gives colour 3.
	/// </summary>
	public void handleBallArrivedCh2Anim(int id)
	{
		if (onBallArrived != null)
		{
            if(m_numberLeftAllowedToAdd > 0) AddLeftBallManager(id,ColorConst.GetNumberColor(m_currentAnswerDisplay%10));    
            else AddRightBallManager(id,ColorConst.GetNumberColor(m_currentAnswerDisplay%10));
		}
	}
	
	/// <summary>
	/// When every left and right ball has arrived, the Challenge1 success pause begins.
	/// </summary>
	public void handleBallArrivedCh1Anim()
	{
		m_currentBallArrivedCh1++;
		
		if (m_currentBallArrivedCh1 == m_currentLeftDisplay+m_currentRightDisplay)
		{
			
				m_currentAnim = BallsMainManagerAnimationEnum.ContemplateBeforeSetSameColorCh1Success;
				m_timeContemplateBeforeSetSameColorCh1SuccessStarted = Time.time;
		}
	}

	public bool areAllBallArrivedCh1()
	{
		if (m_currentBallArrivedCh1 == m_currentLeftDisplay+m_currentRightDisplay)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Every free-mode arrival raises onBallArrived. In WaitingLeft, the right phase starts 0.4 s
	/// after the last left ball lands. In WaitingRight, the colour pause starts when arrivals reach
	/// the full sum.
	/// </summary>
	public void handleBallArrivedFreeSuccessAnim()
	{
		m_currentBallArrivedFree++;

		if (onBallArrived != null)
		{
			onBallArrived(0,true);
		}

		if (m_currentAnim == BallsMainManagerAnimationEnum.WaitingLeft && m_currentBallArrivedFree == m_currentLeftBallLaunch)
		{
			Invoke("StartFreeSuccessRightAnimation",0.4f);
		}

		if (m_currentAnim == BallsMainManagerAnimationEnum.WaitingRight && m_currentBallArrivedFree == m_currentLeftDisplay+m_currentRightDisplay)
		{
			
				m_currentAnim = BallsMainManagerAnimationEnum.ContemplationBeforeSetSameColorFreeSuccess;
				m_timeBeforeSetSameColorFreeSuccessStarted = Time.time;

		}
	}

	public void startRightAllBallHappyPacmanAnim()
	{
		
			m_rightBallsManager.startAllBallHappyPacmanAnim();

	}

	/// <summary>
	/// Moves the Challenge1 sum into the answer container: a plain display below ten, the Ch1
	/// animated display otherwise. Both paths clear the operand containers and end in None.
	/// </summary>
	private void StartTenToBarCh1Success()
	{
		if (m_currentRightDisplay+m_currentLeftDisplay < 10)
		{
			m_answerBallsManager.setBallsToDisplayAt(m_currentRightDisplay+m_currentLeftDisplay);
			m_currentAnswerDisplay = m_currentRightDisplay+m_currentLeftDisplay;
			resetLeftBallsManager();
			resetRightBallsManager();
		}
		else
		{
			m_currentAnim = BallsMainManagerAnimationEnum.TenToBarCh1Success;
			m_answerBallsManager.setBallsToDisplayAtCh1Anim(m_currentRightDisplay+m_currentLeftDisplay);
			m_currentAnswerDisplay = m_currentRightDisplay+m_currentLeftDisplay;
			resetLeftBallsManager();
			resetRightBallsManager();
		}

		m_currentAnim = BallsMainManagerAnimationEnum.None;
	}

	/// <summary>
	/// Stays in TenToBarFreeSuccess until the answer manager raises onTenToBarEnd.
	/// handleAnswerManagerTenToBarEnd then raises onFreeSuccessAnimFinish.
	/// </summary>
	private void StartTenToBarAnswerAnimFreeSuccess()
	{
		m_currentAnim = BallsMainManagerAnimationEnum.TenToBarFreeSuccess;
		m_answerBallsManager.StartTenToBar(m_currentRightDisplay+m_currentLeftDisplay);
		m_currentAnswerDisplay = m_currentRightDisplay+m_currentLeftDisplay;
		resetLeftBallsManager();
		resetRightBallsManager();
	}

	private void handleAnswerManagerTenToBarEnd()
	{
		if (m_currentAnim == BallsMainManagerAnimationEnum.TenToBarCh1Success)
		{
		}
		
		if (m_currentAnim == BallsMainManagerAnimationEnum.TenToBarFreeSuccess)
		{
			if(onFreeSuccessAnimFinish != null)
			{
				onFreeSuccessAnimFinish();
			}
		}

		m_currentAnim = BallsMainManagerAnimationEnum.None;

			
	}

	/// <summary>
	/// Returning to WaitingChallenge2 lets StartAnswerManagerBallTweenFromCh2 accept drops again.
	/// </summary>
	private void handleLeftManagerTenToBarEnd()
	{
		m_currentAnim = BallsMainManagerAnimationEnum.WaitingChallenge2;

	}

	private void handleLeftBarToTenEnd()
	{
		if (m_currentMode == ACTIVITY_MODE_ENUM.Challenge2)
		{
			m_isBarToTenPieuvreCh2Done = true;
		}
	}

	/// <summary>
	/// Resets the Challenge1 click and arrival counters and places the answer container by whether
	/// the sum is at most ten or above.
	/// </summary>
	public void StartChallenge1WaitingAnimation()
	{
		m_currentAnim = BallsMainManagerAnimationEnum.WaitingChallenge1;
		m_currentBallArrivedCh1 = 0;
		m_currentBallLaunchCh1 = 0;
		m_timeWaitingBeforeCligneStarted = Time.time;
		m_numberOfCligneFaceStarted = 0;
		
		if (m_currentLeftDisplay + m_currentRightDisplay <= 10)
		{
			m_answerBallsManager.SetPositionContainerToCh1WaitingAnimInf10(m_currentLeftDisplay+m_currentRightDisplay);
		}
		else
		{
			m_answerBallsManager.SetPositionContainerToCh1WaitingAnimSupp10(m_currentLeftDisplay+m_currentRightDisplay);

		}
	}

	/// <summary>
	/// Restarts the in-flight count and the false-start timer for Challenge2.
	/// </summary>
	public void StartChallenge2WaitingAnimation()
	{
		
		m_currentAnim = BallsMainManagerAnimationEnum.WaitingChallenge2;
		m_currentBallTravellingCh2 = 0;
		m_timeWaitingBeforeFalseStartStarted = Time.time;
	}

	/// <summary>
	/// Challenge1 uses the LTR erase and Challenge2 the RTL one. In Challenge2 the flag is cleared
	/// so left aspiration waits for the left bar. Free mode does nothing.
	/// </summary>
	public void startPieuvreEraseFirstPart()
	{
		if (m_currentMode == ACTIVITY_MODE_ENUM.Challenge1)
		{
			m_pieuvreManager.startEraseFirstPartLTRAnimation();
		}
		else if (m_currentMode == ACTIVITY_MODE_ENUM.Challenge2)
		{
			m_isBarToTenPieuvreCh2Done = false;
			m_pieuvreManager.startEraseFirstPartRTLAnimation();
		}
	}

	public void startPieuvreEraseSecondPart()
	{
		if (m_currentMode == ACTIVITY_MODE_ENUM.Challenge1)
		{
			m_pieuvreManager.startEraseSecondPartLTRAnimation();
		}
		else if (m_currentMode == ACTIVITY_MODE_ENUM.Challenge2)
		{
			m_pieuvreManager.startEraseSecondPartRTLAnimation();
		}
	
	}

	/// <summary>
	/// In Challenge1, an answer of ten or more is first turned from bar back to ten; aspiration
	/// then starts from handleAnswerManagerBarToTenEnd. Smaller answers start aspiration at once.
	/// </summary>
	public void handleEraseFirstPartEnd()
	{
		if (m_currentMode == ACTIVITY_MODE_ENUM.Challenge1)
		{
			if (m_currentAnswerDisplay >= 10)
			{
				m_answerBallsManager.StartBarToTen(m_currentAnswerDisplay);
				m_currentAnim = BallsMainManagerAnimationEnum.BarToTenAnswerCh1;
			}
			else
			{
				startAspirationBallsCh1();
			}


		}
		else if (m_currentMode == ACTIVITY_MODE_ENUM.Challenge2)
		{

			startAspirationBallsCh2();
		}
		
	}

	// utilisé en mode ch2
	private void startAspirationBallsCh2()
	{
		// With no right balls, the left container is prepared at once so aspiration moves straight
		// to the left.
		m_numberOfBallAspirated = 0;
		m_currentAnim = BallsMainManagerAnimationEnum.AspirationBallsCh2;
		m_currentBallAspirate = 0;
		m_lastBallAspirate = Time.time;
		if(m_currentRightDisplay == 0)
		{
			startLeftBarToTenCh2();
		}
	}

	// once the right balls are gone, the left ones go when their bar is back to ten (at once below ten)
	private void startLeftBarToTenCh2()
	{
		// Ten or more left balls are turned from bar back to ten, and handleLeftBarToTenEnd sets
		// the flag when done. Below ten the left side is ready immediately.
		m_isBarToTenPieuvreCh2Done = false;

		if(m_currentLeftDisplay >=10)
		{
			m_leftBallsManager.startBarToTenAnim();
		}
		else
		{
			m_isBarToTenPieuvreCh2Done = true;
		}
	}

	// utilisé en mode ch1
	private void startAspirationBallsCh1()
	{
		m_numberOfBallAspirated = 0;
		m_currentAnim = BallsMainManagerAnimationEnum.AspirationBallsCh1;
		m_currentBallAspirate = 0;
		m_lastBallAspirate = Time.time;
	}

	private void handleAnswerManagerBarToTenEnd()
	{
		startAspirationBallsCh1();
	}

	public void handleEraseSecondPartEnd()
	{
		m_currentAnim = BallsMainManagerAnimationEnum.None;
		if(onEraseSecondPartEnd != null)
		{
			onEraseSecondPartEnd();
		}
		
		
	}

	/// <summary>
	/// Completions from all three containers are counted here. The second erase part starts when
	/// one ball is still to go: in Challenge2 with 4+3 that is the 6th aspiration, and in
	/// Challenge1 the threshold uses the answer count.
	/// </summary>
	public void handleAspirate()
	{
		m_numberOfBallAspirated++;

		if (m_currentMode == ACTIVITY_MODE_ENUM.Challenge2)
		{
			if (m_numberOfBallAspirated == m_currentLeftDisplay+m_currentRightDisplay-1)
			{
				startPieuvreEraseSecondPart();
			}
		}
		else  if (m_currentMode == ACTIVITY_MODE_ENUM.Challenge1)
		{
			if (m_numberOfBallAspirated == m_currentAnswerDisplay-1)
			{
				startPieuvreEraseSecondPart();
			}
		}
	}

	public void setElementOnAnswerBallByID(int id)
	{
		m_answerBallsManager.setElementsOnBallByID(id);
	}

	/// <summary>
	/// Starts the waiting phase of the current mode. Challenge2 opens only the left drop area,
	/// since right drops wait for the left count.
	/// </summary>
	public void setElementsOnBalls()
	{
		switch (m_currentMode)
		{
		case ACTIVITY_MODE_ENUM.Free:
			// nothing to do
		break;
		case ACTIVITY_MODE_ENUM.Challenge1:
				StartChallenge1WaitingAnimation();
				m_leftBallsManager.setElementsOnBalls();
				m_rightBallsManager.setElementsOnBalls();
		break;
		case ACTIVITY_MODE_ENUM.Challenge2:
			StartChallenge2WaitingAnimation();
			m_answerBallsManager.setElementsOnBalls();
			m_leftBallsManager.enabledAreaBalls(true);
		break;
		}
	}

	public void desactivateAllSpriteArea()
	{
		m_leftBallsManager.enabledAreaBalls(false);
		m_rightBallsManager.enabledAreaBalls(false);

	}

}
