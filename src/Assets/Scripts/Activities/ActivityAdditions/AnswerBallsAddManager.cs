/*
 * Drives a counting display made of a row of main balls, a ten bar and a second row of extra
 * balls, under three activity modes. Callers show a number through one of the setBallsToDisplayAt
 * variants. Each stores the number in m_currentBallsDisplay, colours the first (number % 10)
 * balls, resets the rest, picks a container offset from per-digit tables and shows or hides the
 * ten bar. Start subscribes to every ball's and the bar's events and re-raises them through the
 * public Action fields, with some handlers filtered by mode. Initialize must run before use: it
 * sets the mode and gives balls the ids (30+i main, 40+i extra) that the id-based methods decode
 * back into array slots.
 */
using System;
using UnityEngine;
using Selbenix.Framework;
using Selbenix.Framework.Audio;

public class AnswerBallsAddManager : MonoBehaviour {

	
	[SerializeField]
	private BallsScript[] m_listBalls;
	[SerializeField]
	private BallsScript[] m_listExtraBalls;
	[SerializeField]
	private UISprite m_areaBalls;
	[SerializeField]
	private AnimationDizaineScript m_tenBar;
    private ACTIVITY_MODE_ENUM m_currentMode;
    private LocalizedAudioResource m_soundResource;

	/// <summary>
	/// Value currently displayed. Its ones digit (value % 10) is the number of coloured balls in a
	/// row, and values of ten or more involve the ten bar.
	/// </summary>
	private int m_currentBallsDisplay;

	[SerializeField]
	private Transform m_positioningContainer;
	[SerializeField]
	private Transform m_positioningContainerExtra;
	[SerializeField]
	private HelpHandAnimation m_helpHand;

	/// <summary>
	/// Resting place of the ten bar, indexed by the mode cast to int, so the mode's integer value
	/// must lie in 0..2. It is used at initialisation and whenever the value exceeds ten.
	/// </summary>
	private Vector3[] m_tenBarPosition = new Vector3[] { new Vector3(0f, -190f, 0f), new Vector3(-110f, -290f, 0f), new Vector3(0f, -190f, 0f) };

	/// <summary>
	/// Ten bar position used when the value is exactly ten, also indexed by the mode's integer
	/// value.
	/// </summary>
	private Vector3[] m_tenBarPositionAnim = new Vector3[] { new Vector3(0f, -290f, 0f), new Vector3(0f, -290f, 0f), new Vector3(0f, -290f, 0f) };

	/// <summary>
	/// Slots for the last ball of an odd count: ball n-1 goes to entry (n-1)/2. For example, a
	/// count of 7 moves ball 6 to (130.5, 0.5). Five entries cover counts 1, 3, 5, 7 and 9.
	/// </summary>
	private Vector3[] m_ballsIntermediatePosition = new Vector3[] { new Vector3(0.5f, 0.5f, 0f), new Vector3(40.5f, 0.5f, 0f), new Vector3(85.5f, 0.5f, 0f), new Vector3(130.5f, 0.5f, 0f), new Vector3(175.5f, 0.5f, 0f) };


	/// <summary>
	/// Main container offset indexed by the ones digit. Entry 10 is read in a few places only for
	/// its x, which shifts the main row beside the bar for values above ten.
	/// </summary>
	private Vector3[] m_containerIntermediatePosition = new Vector3[] { 
		new Vector3(0f, -290f, 0f),
		new Vector3(0f, -290f, 0f), 
		new Vector3(0f,-290f,0f), 
		new Vector3(-20f,-290f,0f),  
		new Vector3(-23f,-290f,0f), 
		new Vector3(-43f,-290f,0f), 
		new Vector3(-45f,-290f,0f), 
		new Vector3(-65f,-290f,0f), 
		new Vector3(-68f,-290f,0f), 
		new Vector3(-88f,-290f,0f),
		new Vector3(-90f,-290f,0f) };

	/// <summary>
	/// Offsets used in Challenge1 above ten and by the Challenge1 waiting layouts. Only ten entries
	/// exist, so it is always indexed with a value % 10.
	/// </summary>
	private Vector3[] m_containerIntermediatePositionAnimCh1 = new Vector3[] { 
		new Vector3(120f, -290f, 0f),
		new Vector3(120f, -290f, 0f), 
		new Vector3(120f,-290f,0f), 
		new Vector3(100f,-290f,0f), 
		new Vector3(103f,-290f,0f), 
		new Vector3(83f,-290f,0f), 
		new Vector3(85f,-290f,0f), 
		new Vector3(55f,-290f,0f), 
		new Vector3(52f,-290f,0f), 
		new Vector3(32f,-290f,0f)
	};


	/// <summary>
	/// Component values written on a 0..255 scale and divided by 255 into Unity's 0..1 range.
	/// </summary>
	private Color m_areaColorBleu = new Color(152, 200, 255) / 255f;
	

	#region action
	/// <summary>
	/// Raised with the ball's id (30+i or 40+i) whenever any main or extra ball reports arrival.
	/// </summary>
	public Action<int> onBallArrived;
	public Action onTenBallsToBarFinished;
	public Action onTenToBarEnd;
	public Action onBarToTenEnd;
	/// <summary>
	/// Raised only in Challenge1; other modes swallow the click.
	/// </summary>
	public Action<int> onBallClicked;

	/// <summary>
	/// Raised with the dropped number when a main ball's drop asks for the second animation.
	/// onExtraBallAnimCh2Start does the same for extra balls.
	/// </summary>
	public Action<int> onBallAnimCh2Start;
	public Action<int> onExtraBallAnimCh2Start;
    /// <summary>
    /// Raised without the ball id, which handleAspirate discards.
    /// </summary>
    public Action onAspirate;
	#endregion 

	#region init
    /// <summary>
    /// Creates the audio resource that playSound relies on, so no sound can play before Start. It
    /// wires both ball rows and the bar to the handlers below. Extra balls get no click handler, so
    /// onBallClicked only ever carries main-ball ids.
    /// </summary>
    void Start()
    {
        m_soundResource = gameObject.AddComponent<LocalizedAudioResource>();
        for (int i = 0; i < m_listBalls.Length; i++)
        {
            m_listBalls[i].onBallDropAction += handleDropAction;
            m_listBalls[i].onBallArrived += handleBallArrived;
            m_listBalls[i].onBallClicked += handleBallClicked; 
            m_listBalls[i].onAspirate += handleAspirate;
            m_listBalls[i].onSoundToTell += handleSoundToTell;
        }
        for (int i = 0; i < m_listExtraBalls.Length; i++)
        {
            m_listExtraBalls[i].onBallDropAction += handleDropExtraAction;
            m_listExtraBalls[i].onBallArrived += handleBallArrived;
            m_listExtraBalls[i].onAspirate += handleAspirate;
            m_listExtraBalls[i].onSoundToTell += handleSoundToTell;
        }
        
        m_tenBar.onTenToBarEnd += handleTenToBarEnd;
        m_tenBar.onBarToTenEnd += handleBarToTenEnd;
        m_tenBar.onSoundToTell += handleSoundToTell;
    }

    private void handleSoundToTell(string sound)
    {
        playSound(sound);
    }

    /// <summary>
    /// Repositions the ball first if it is the last ball of an odd count, then forwards the drop
    /// when the ball asks for the second animation.
    /// </summary>
    private void handleDropAction(int numb, bool startAnimCh2)
    {
        modifyPositionOf(numb);
        if (startAnimCh2)
        {
            if (onBallAnimCh2Start != null)
            {
                onBallAnimCh2Start(numb);
            }
        }
    }

    private void handleDropExtraAction(int numb, bool startAnimCh2)
    {
        modifyPositionOfExtra(numb);
        if (startAnimCh2)
        {
            if (onExtraBallAnimCh2Start != null)
            {
                onExtraBallAnimCh2Start(numb);
            }
        }
    }

	/// <summary>
	/// Sets the mode used by every later layout and handler, then assigns ball ids, which the
	/// id-decoding methods expect to fall within 30..39 and 40..49.
	/// </summary>
	public void Initialize( ACTIVITY_MODE_ENUM mode){
        m_currentMode = mode;

		for (int i = 0; i < m_listBalls.Length; i++) {
			m_listBalls[i].Initialize(i+30);
		}

		for (int i = 0; i < m_listExtraBalls.Length; i++) {
			m_listExtraBalls[i].Initialize(i+40);
		}

		// The bar starts at its resting place for the mode with its collider off.
		// setElementsOnBalls turns the collider back on in Challenge2.
		m_tenBar.transform.localPosition = m_tenBarPosition[(int)m_currentMode];
		m_tenBar.desactivateBoxCollider();

		// The help hand is optional; playHandAnim assumes it is set.
		if (m_helpHand != null) {
			m_helpHand.Initialize();
		}
	}

	public void displayBallId(Color col){
	}

  
	// Update is called once per frame
	void Update () {
	
	}
	#endregion 


    #region ball action

	/// <summary>
	/// Moves the last main ball of an odd count into its slot. Drops of any ball other than the
	/// current ones digit are ignored, so only the final ball of the row shifts.
	/// </summary>
	private void modifyPositionOf(int numb){
		if (m_currentBallsDisplay % 10 != numb)
			return;

        // Above ten, only Challenge1 repositions the main row's last ball. For 13 in Free mode,
        // the call returns here and ball 2 keeps its default place.
        if (m_currentBallsDisplay > 10 && m_currentMode != ACTIVITY_MODE_ENUM.Challenge1)
			return;

		// Only odd counts move a ball: count n moves index n-1 to
		// m_ballsIntermediatePosition[(n-1)/2]. Even counts fall through unchanged.
		switch (numb) {
		case 1:  
            m_listBalls[0].setlocalPosition(m_ballsIntermediatePosition[0]);
			m_listBalls[0].modifyLocalPosition (m_ballsIntermediatePosition[0]);
			break;
		case 3:
            m_listBalls[2].setlocalPosition(m_ballsIntermediatePosition[1]);
			m_listBalls[2].modifyLocalPosition (m_ballsIntermediatePosition[1]);
			break;
		case 5: 
            m_listBalls[4].setlocalPosition(m_ballsIntermediatePosition[2]);
			m_listBalls[4].modifyLocalPosition (m_ballsIntermediatePosition[2]);
			break;
		case 7: 
            m_listBalls[6].setlocalPosition(m_ballsIntermediatePosition[3]);
			m_listBalls[6].modifyLocalPosition (m_ballsIntermediatePosition[3]);
			break;
		case 9: 
            m_listBalls[8].setlocalPosition(m_ballsIntermediatePosition[4]);
			m_listBalls[8].modifyLocalPosition (m_ballsIntermediatePosition[4]);
			break;
		default: break;
		}
	}
		
	/// <summary>
	/// Extra-row counterpart. It has no case for 9, so a ninth extra ball is never moved, and it
	/// has no mode check.
	/// </summary>
	private void modifyPositionOfExtra(int numb){
		if (m_currentBallsDisplay % 10 != numb)
			return;
		switch (numb) {
		case 1:
            m_listExtraBalls[0].setlocalPosition(m_ballsIntermediatePosition[0]);
			m_listExtraBalls[0].modifyLocalPosition (m_ballsIntermediatePosition[0]);
			break;
		case 3:
            m_listExtraBalls[2].setlocalPosition(m_ballsIntermediatePosition[1]);
			m_listExtraBalls[2].modifyLocalPosition (m_ballsIntermediatePosition[1]);
			break;
		case 5: 
            m_listExtraBalls[4].setlocalPosition(m_ballsIntermediatePosition[2]);
			m_listExtraBalls[4].modifyLocalPosition (m_ballsIntermediatePosition[2]);
			break;
		case 7: 
            m_listExtraBalls[6].setlocalPosition(m_ballsIntermediatePosition[3]);
			m_listExtraBalls[6].modifyLocalPosition (m_ballsIntermediatePosition[3]);
			break;
		default: break;
		}
	}


	#endregion 

	#region FREE MODE

	/// <summary>
	/// For 13 outside Challenge1: container at (-20,-290) and balls 0–2 coloured for 3.
	/// modifyPositionOf then returns early because the value exceeds ten, and the bar sits at its
	/// resting place coloured for 3. For 4: balls 0–3 coloured and the bar made invisible.
	/// </summary>
	public void setBallsToDisplayAt(int numb){
		m_currentBallsDisplay = numb;
        
        // Challenge1 above ten uses its own offset table, still keyed by the ones digit.
        if (m_currentMode == ACTIVITY_MODE_ENUM.Challenge1 && numb > 10)
        {
            m_positioningContainer.localPosition = m_containerIntermediatePositionAnimCh1[numb % 10];
        }
        else
        {
		    m_positioningContainer.localPosition = m_containerIntermediatePosition[numb % 10]; 
        }

		for (int i = 0; i < m_listBalls.Length; i++) {
			if (i < numb % 10) {
				m_listBalls [i].resetlocalPosition();
				m_listBalls [i].setColor (ColorConst.GetNumberColor (numb % 10));
			} else {
				m_listBalls [i].resetBall ();
			}
		}

		// Receives the ones digit so the guard inside matches m_currentBallsDisplay % 10.
		modifyPositionOf (numb % 10);

		if (numb >= 10) {
			m_tenBar.setColor (ColorConst.GetNumberColor (numb % 10));
            // Exactly ten puts the bar at the m_tenBarPositionAnim position for the mode; larger
            // values move it back to rest.
            if (numb == 10)
            {
			    m_tenBar.transform.localPosition = m_tenBarPositionAnim[(int)m_currentMode];
            }
            else
            {
			    m_tenBar.transform.localPosition = m_tenBarPosition[(int)m_currentMode];
            }
		} else {
			m_tenBar.setColor (ColorConst.GetInvisibleColor ());
		}
	}

	/// <summary>
	/// Same layout as setBallsToDisplayAt, but visible balls get their colour through
	/// StartScaleAnim instead of setColor.
	/// </summary>
	public void setBallsToDisplayAtWithAnim(int numb){
        m_currentBallsDisplay = numb;

        if (m_currentMode == ACTIVITY_MODE_ENUM.Challenge1 && numb > 10)
        {
            m_positioningContainer.localPosition = m_containerIntermediatePositionAnimCh1[numb % 10];
        }
        else
        {
            m_positioningContainer.localPosition = m_containerIntermediatePosition[numb % 10]; 
        }

		for (int i = 0; i < m_listBalls.Length; i++) {
			if (i < numb % 10) {
				m_listBalls [i].resetlocalPosition();
				m_listBalls [i].StartScaleAnim (ColorConst.GetNumberColor (numb % 10));
			} else {
				m_listBalls [i].resetBall ();
			}
		}

		modifyPositionOf (numb % 10);

		if (numb >= 10) {
			m_tenBar.setColor (ColorConst.GetNumberColor (numb % 10));
            if (numb == 10)
            {
			    m_tenBar.transform.localPosition = m_tenBarPositionAnim[(int)m_currentMode];
            }
            else
            {
			    m_tenBar.transform.localPosition = m_tenBarPosition[(int)m_currentMode];
            }
		} else {
			m_tenBar.setColor (ColorConst.GetInvisibleColor ());
		}

	}

    /// <summary>
    /// Same layout again, except the bar is not coloured directly. StartTenToBar receives the
    /// colour, and its end comes back through handleTenToBarEnd as onTenToBarEnd.
    /// </summary>
    public void setBallsToDisplayAtCh1Anim(int numb)
    {
        m_currentBallsDisplay = numb;

        if (m_currentMode == ACTIVITY_MODE_ENUM.Challenge1 && numb > 10)
        {
            m_positioningContainer.localPosition = m_containerIntermediatePositionAnimCh1[numb % 10];
        }
        else
        {
            m_positioningContainer.localPosition = m_containerIntermediatePosition[numb % 10]; 
        }

        for (int i = 0; i < m_listBalls.Length; i++) {
            if (i < numb % 10) {
                m_listBalls[i].resetlocalPosition();
                m_listBalls[i].setColor(ColorConst.GetNumberColor(numb % 10));
            } else {
                m_listBalls[i].resetBall();
            }
        }

        modifyPositionOf(numb % 10);

        if (numb >= 10)
        {
            if (numb == 10)
            {
                m_tenBar.transform.localPosition = m_tenBarPositionAnim[(int)m_currentMode];
            }
            else
            {
                m_tenBar.transform.localPosition = m_tenBarPosition[(int)m_currentMode];
            }
            m_tenBar.StartTenToBar(ColorConst.GetNumberColor(numb % 10));
        }
        else {
            m_tenBar.setColor(ColorConst.GetInvisibleColor());
        }

    }

	/// <summary>
	/// Ids 30–39 address main balls and 40–49 extra balls; any other id is only logged.
	/// </summary>
	public void startAspirationAnim(Vector3 toTarget,int id){
		
		if (id >= 30 && id <= 39) {
			m_listBalls [id - 30].startAspirateAnim (toTarget); 
		} else if (id >= 40 && id <= 49) {
			m_listExtraBalls [id - 40].startAspirateAnim (toTarget);
		} else {
			Debug.Log ("ID BALL NON RECONNU");
		}
	}

	public void startBarAspirationAnimation(Vector3 toTarget){
	}


	#endregion
	
	#region CHALLENGE2
	/// <summary>
	/// Challenge2 splits the value: below ten only the main row shows. Exactly ten shows only the
	/// bar. Above ten, the main container moves beside the bar and the extra row holds the ones
	/// digit.
	/// </summary>
	public void setBallsToDisplayAtCh2(int numb){

		// decomposition 
		m_currentBallsDisplay = numb;
		if (numb < 10) {
			m_positioningContainer.localPosition = m_containerIntermediatePosition[numb % 10]; 
			for (int i = 0; i < m_listBalls.Length; i++) {
				if (i < numb % 10) {
					m_listBalls [i].resetlocalPosition();
					m_listBalls [i].setColor (ColorConst.GetNumberColor (numb % 10));
				} else {
					m_listBalls [i].resetBall ();
				}
			}
			modifyPositionOf (numb % 10);
			m_tenBar.setColor (ColorConst.GetInvisibleColor ());
		}else if (numb == 10 ){
			// 10
			m_positioningContainer.localPosition = m_containerIntermediatePosition[numb % 10]; 
			for (int i = 0; i < m_listBalls.Length; i++) {
				m_listBalls [i].resetBall ();
			}

			m_tenBar.transform.localPosition = m_tenBarPositionAnim[(int)m_currentMode];
				// The bar takes the colour for digit 0 when the value is exactly ten.
				m_tenBar.setColor (ColorConst.GetNumberColor (0));
		}else if (numb > 10 ) {
			// plus 10
			Vector3 intermediatePos = new Vector3(0f,0f,0f);
			// Combines entry 10's x with the bar's resting y. For a mode whose bar rests at
			// (0,-190), the main container goes to (-90,-190).
			intermediatePos.x = m_containerIntermediatePosition[10].x;
			intermediatePos.y = m_tenBarPosition[(int)m_currentMode].y;

			m_positioningContainer.localPosition = intermediatePos;
			m_tenBar.transform.localPosition = m_tenBarPosition[(int)m_currentMode];
			// For 13, the extra container goes to entry 3 (-20,-290), extra balls 0–2 are
			// coloured, and modifyPositionOfExtra(3) moves extra ball 2 to (40.5,0.5).
			m_positioningContainerExtra.transform.localPosition = m_containerIntermediatePosition[numb % 10]; 
		

			for (int i = 0; i < m_listExtraBalls.Length; i++) {
				if (i < numb % 10) {
					m_listExtraBalls [i].resetlocalPosition();
					m_listExtraBalls [i].setColor (ColorConst.GetNumberColor (numb % 10));
				} else {
					m_listExtraBalls [i].resetBall ();
				}
			}

			modifyPositionOfExtra (numb % 10);

			m_tenBar.setColor (ColorConst.GetNumberColor (numb % 10));

		}
	}

	/// <summary>
	/// Runs when bar-to-ten ends in Challenge2. It replaces the bar with the full main row, all
	/// coloured for the current ones digit and set up for dragging, then hides the bar and disables
	/// its collider.
	/// </summary>
	private void set10BallsToDisplayCh2(){
		if (m_currentBallsDisplay == 10) {
			m_positioningContainer.transform.localPosition = m_containerIntermediatePosition [10];
		}
		for (int i = 0; i < m_listBalls.Length; i++) {
			m_listBalls [i].resetlocalPosition();
			m_listBalls [i].setColor (ColorConst.GetNumberColor (m_currentBallsDisplay % 10));
			m_listBalls [i].setOtherScriptForDrag ();
		}
		m_tenBar.setColor (ColorConst.GetInvisibleColor ());
		m_tenBar.desactivateBoxCollider ();
	}

	/// <summary>
	/// Resets a ball by its id and sets it up with setOtherScriptForNone; unknown ids are only
	/// logged.
	/// </summary>
	public void ResetBallByID(int id){
		if (id >= 30 && id <= 39) {
			m_listBalls [id - 30].resetBall ();
			m_listBalls [id - 30].setOtherScriptForNone ();
		} else if (id >= 40 && id <= 49) {
			m_listExtraBalls [id - 40].resetBall ();
			m_listExtraBalls [id - 40].setOtherScriptForNone ();
		} else {
			Debug.Log ("ID BALL NON RECONNU");
		}
	}

	/// <summary>
	/// Returns false once ten balls are counted. Otherwise it colours slot count+indexMin and
	/// increments the count. From 3 with indexMin 0, ball 3 is coloured and the count becomes 4.
	/// count+indexMin must stay below the main array's length.
	/// </summary>
	public bool addOneBall(Color col,int indexMin){
		if (m_currentBallsDisplay == 10)
			return false;

		m_listBalls [m_currentBallsDisplay + indexMin].setColor (col);

		m_currentBallsDisplay ++;

		return true;
	}


	/// <summary>
	/// Returns to the empty state: count 0, container at entry 0, bar invisible and every ball in
	/// both rows reset.
	/// </summary>
	public void resetBallsToDisplay ()
	{
		m_currentBallsDisplay = 0;
		m_positioningContainer.localPosition = m_containerIntermediatePosition [0];
		m_tenBar.setColor (ColorConst.GetInvisibleColor ());
		foreach (BallsScript bs in m_listBalls) {
			bs.resetBall ();
		}
		foreach (BallsScript bs in m_listExtraBalls) {
			bs.resetBall ();
		}
	}

	/// <summary>
	/// Recolours the first m_currentBallsDisplay main balls, so the count must not exceed the main
	/// array's length.
	/// </summary>
	public void setAllBallsColor(int numb){
		
		for (int i = 0; i < m_currentBallsDisplay; i++) {
				m_listBalls [i].setColor (ColorConst.GetNumberColor (numb));
		}
	
	}

	/// <summary>
	/// Plays the sound once, then animates each of the first m_currentBallsDisplay main balls.
	/// </summary>
	public void startAllBallHappyPacmanAnim(){
        playSound(SoundNameConst.pacmanHappy2ID);
		for (int i = 0; i < m_currentBallsDisplay; i++) {
			if (i < m_currentBallsDisplay) {
				m_listBalls [i].startHappyPacmanAnim ();
			}
		}
	}

    /// <summary>
    /// Takes an array index, not a 30-based ball id.
    /// </summary>
    public void startHappyPacmanAnimID(int id)
    {
		m_listBalls[id].startHappyPacmanAnim();
	}
    public void stopHappyPacmanAnimID(int id) {
        m_listBalls[id].stopHappyPacmanAnim();
    }

	#endregion 

	#region ten bar

	/// <summary>
	/// Exactly ten clears everything and runs the ten-to-bar animation from the position for ten.
	/// Above ten, the bar animates while the ones digit stays as balls. Values below ten do
	/// nothing.
	/// </summary>
	public void StartTenToBar (int index)
	{
		if (index == 10) {
			
			m_tenBar.transform.localPosition = m_tenBarPositionAnim[(int)m_currentMode];
			resetBallsToDisplay ();
			m_tenBar.setColor (ColorConst.GetNumberColor (index % 10));
			m_tenBar.StartTenToBar (
                ColorConst.GetNumberColor (index % 10));
		} else if (index > 10) {
			SetPositionContainerToFreeAnim (index);
			// setBallsToDisplayAt receives a value below ten here, so it hides the bar. That is
			// why the bar is re-placed and recoloured afterwards.
			setBallsToDisplayAt (index % 10);
			m_tenBar.transform.localPosition = m_tenBarPosition[(int)m_currentMode];
			m_tenBar.setColor (ColorConst.GetNumberColor (index % 10));
			m_tenBar.StartTenToBar (ColorConst.GetNumberColor (index % 10));
			for(int i = 0 ; i <index % 10; i++){
				m_listBalls [i].setColor (ColorConst.GetNumberColor (index %10));
			}
			// Restores the full value, because setBallsToDisplayAt stored only the ones digit. For
			// 14, balls 0–3 stay coloured and the count ends at 14.
			m_currentBallsDisplay = index;
		}
	}
	/// <summary>
	/// Stores the value and starts bar-to-ten. The rebuild happens later in handleBarToTenEnd,
	/// which reads the value stored here.
	/// </summary>
	public void StartBarToTen (int numb)
	{
		m_currentBallsDisplay = numb;
		m_tenBar.setColor (ColorConst.GetNumberColor (numb % 10));
		m_tenBar.StartBarToTen ();
	}

	public void setTenBarPosFreeAnim(){
		
		m_tenBar.transform.localPosition = m_tenBarPosition[(int)m_currentMode];
	}
	#endregion 

	#region action handler 


	void handleBallArrived (int id)
	{
		if (onBallArrived != null) {
			onBallArrived (id);
		}
	}

	void handleBallClicked (int id)
	{
		if (m_currentMode == ACTIVITY_MODE_ENUM.Challenge1) {
			if (onBallClicked != null) {
				onBallClicked (id);
			}
		} else if (m_currentMode == ACTIVITY_MODE_ENUM.Challenge2) {
		}
	}

	void handleTenToBarEnd ()
	{
		if (onTenToBarEnd != null) {
			onTenToBarEnd ();
		}
	}

	/// <summary>
	/// Free forwards the end at once, and Challenge2 rebuilds the full main row without raising the
	/// event. Every other mode rebuilds a two-row layout and then raises onBarToTenEnd.
	/// </summary>
	void handleBarToTenEnd ()
	{
		if (m_currentMode == ACTIVITY_MODE_ENUM.Free) {
			if (onBarToTenEnd != null) {
				onBarToTenEnd ();
			}
			return;
		}else if(m_currentMode == ACTIVITY_MODE_ENUM.Challenge2){
			set10BallsToDisplayCh2 ();
			return;
		} else {

			m_tenBar.setColor (ColorConst.GetInvisibleColor ());
			m_tenBar.desactivateBoxCollider ();
            
            // Above ten, the main row shifts further left to make room for the extra row.
            if (m_currentBallsDisplay > 10)
            {
                m_positioningContainer.localPosition = new Vector3(-200f, -290f, 0f);
            }
            else
            {
                m_positioningContainer.localPosition = new Vector3(-100f, -290f, 0f);
            }

            // For 13, the extra container goes to (100,-290); for exactly 10, it goes to entry 0
            // (120,-290).
            m_positioningContainerExtra.localPosition = m_containerIntermediatePositionAnimCh1[m_currentBallsDisplay % 10];

            // An odd count puts its last ball into the intermediate slot. For 13, extra ball 2
            // goes to (40.5,0.5); for 5, main ball 4 goes to (85.5,0.5).
            if ((m_currentBallsDisplay % 2) == 1)
            {
                // l'indice impaire placé sur le troisième container
                if (m_currentBallsDisplay > 10)
                {
                    m_listExtraBalls[(m_currentBallsDisplay % 10) - 1].transform.localPosition = m_ballsIntermediatePosition[((m_currentBallsDisplay % 10) - 1) / 2];
                }
                else
                {
                    m_listBalls[(m_currentBallsDisplay % 10) - 1].transform.localPosition = m_ballsIntermediatePosition[((m_currentBallsDisplay % 10) - 1) / 2];
                }

            }

			// All ten main balls are reset and recoloured for the ones digit, standing in for the
			// bar that was just hidden.
			for (int i = 0; i < 10; i++) {
				m_listBalls [i].resetBall ();
				m_listBalls [i].setColor (ColorConst.GetNumberColor (m_currentBallsDisplay % 10));
			}
            // Colours only the first (value % 10) extra balls, so none are coloured at exactly
            // ten.
            for (int i = 0; i < (m_currentBallsDisplay % 10); i++)
            {
                m_listExtraBalls[i].setColor(ColorConst.GetNumberColor(m_currentBallsDisplay % 10));
            }

			if (onBarToTenEnd != null) {
				onBarToTenEnd ();
			}
		}
	}

	#endregion

	#region fix bug on challenge 1
    /// <summary>
    /// Animates the main ball at array index indexToMove from targetPos; the index is not a ball
    /// id.
    /// </summary>
    public void SendBallAnimFrom(Vector3 targetPos,int indexToMove){

		m_listBalls[indexToMove].StartSimpleMovementAnimationFrom(targetPos);
    }


	public void SendExtraBallAnimFrom(Vector3 targetPos,int indexToMove){

		m_listExtraBalls[indexToMove].StartSimpleMovementAnimationFrom(targetPos);
	}
	#endregion 

	#region area 
	/// <summary>
	/// Shows or hides the area sprite and starts or stops its pulsing with it.
	/// </summary>
	public void enabledAreaBalls(bool enable){
		m_areaBalls.enabled = enable;

		if (enable) {
			startAreaAnimation ();
		}else{
			stopAreaAnimation();
		}
	}

	public void startAreaAnimation(){
		m_areaBalls.GetComponent<AlphaApplier> ().enabled = true;
		m_areaBalls.GetComponent<Animation> ().Play ();
		m_areaBalls.color = m_areaColorBleu;
	}

	/// <summary>
	/// Restores a plain state: white tint and full alpha, with the alpha applier and animation off.
	/// </summary>
	public void stopAreaAnimation(){
		m_areaBalls.GetComponent<AlphaApplier> ().enabled = false;
		m_areaBalls.GetComponent<Animation> ().Stop ();
		m_areaBalls.color = Color.white;
		m_areaBalls.alpha = 1f;
	}

	#endregion

	#region data 

	/// <summary>
	/// Index must be 0..10 for the table. An odd index also moves ball index-1, which limits odd
	/// indexes to 9 or below.
	/// </summary>
	public void setContainerAt(int index){
		m_positioningContainer.transform.localPosition = m_containerIntermediatePosition [index];
		if ((index % 2) == 1) {
			// l'indice impaire placé sur le troisième container
			m_listBalls[index - 1].setlocalPosition(m_ballsIntermediatePosition[(index-1)/2]);
		}

	}

	/// <summary>
	/// Above ten, this matches the Challenge2 layout: entry 10's x and the bar's resting y.
	/// Otherwise it uses the ones-digit table with the odd-count ball moved.
	/// </summary>
	public void SetPositionContainerToFreeAnim(int indexBall){
        if (indexBall > 10)
        {
            Vector3 intermediatePos = new Vector3(0f,0f,0f);
            intermediatePos.x = m_containerIntermediatePosition[10].x;
            intermediatePos.y = m_tenBarPosition[(int)m_currentMode].y;

            m_positioningContainer.transform.localPosition = intermediatePos;
        }
        else
        {
            if ((indexBall % 2) == 1)
            {
                // l'indice impaire placé sur le troisième container
                m_listBalls[indexBall - 1].setlocalPosition(m_ballsIntermediatePosition[(indexBall - 1) / 2]);
            }

            // For values 0..10, % 11 leaves the index unchanged, so exactly ten reads entry 10.
            m_positioningContainer.transform.localPosition = m_containerIntermediatePosition[indexBall % 11];
        }
	}

	/// <summary>
	/// Challenge1 waiting layout. Above ten, the container sits at the bar's resting position
	/// shifted by entry 10's x. For a bar at (-110,-290), that gives (-200,-290).
	/// </summary>
	public void SetPositionContainerToCh1WaitingAnimSupp10(int indexBall){
        if ((indexBall) > 10)
        {
            Vector3 intermediatePos = m_tenBarPosition[(int)m_currentMode];
            // 10

            intermediatePos.x = intermediatePos.x + m_containerIntermediatePosition[10].x;
            m_positioningContainer.transform.localPosition = intermediatePos;
        }
        else
        {
            if ((indexBall % 2) == 1)
            {
                // l'indice impaire placé sur le troisième container
                m_listBalls[indexBall - 1].setlocalPosition(m_ballsIntermediatePosition[(indexBall - 1) / 2]);
            }

            // At or below ten this reads the Challenge1 table; exactly ten wraps to entry 0
            // (120,-290).
            m_positioningContainer.transform.localPosition = m_containerIntermediatePositionAnimCh1[indexBall % 10];
        }
		
	}

	/// <summary>
	/// Uses the plain table indexed directly, so indexBall must be 0..10.
	/// </summary>
	public void SetPositionContainerToCh1WaitingAnimInf10(int indexBall){
		if ((indexBall % 2) == 1) {
			// l'indice impaire placé sur le troisième container
			m_listBalls[indexBall - 1].setlocalPosition(m_ballsIntermediatePosition[(indexBall - 1) / 2]);
		}

		m_positioningContainer.transform.localPosition = m_containerIntermediatePosition[indexBall];
	}

    /// <summary>
    /// With the bar active, the false-start animation runs on the first extra ball; otherwise it
    /// runs on the first main ball.
    /// </summary>
    public void startFalseStartAnim(Vector3 targetPos)
    {
        if (m_tenBar.isBarActivate())
        {
			m_listExtraBalls[0].startFalseStartAnim(targetPos);
        }
        else
        {
            m_listBalls[0].startFalseStartAnim(targetPos);
        }
    }
    private void handleAspirate(int id)
    {
        if (onAspirate!= null){
            onAspirate();
        }
    }


	#endregion


	#region get / set 

    /// <summary>
    /// Calls setOtherScriptForNone on the addressed ball without resetting it, unlike
    /// ResetBallByID.
    /// </summary>
    public void setElementsOnBallByID(int id)
    {
        if (id >= 30 && id <= 39)
        {
            m_listBalls[id - 30].setOtherScriptForNone();
        }
        else if (id >= 40 && id <= 49)
        {
            m_listExtraBalls[id - 40].setOtherScriptForNone();
        }
        else
        {
            Debug.Log("ID BALL NON RECONNU");
        }
    }

	/// <summary>
	/// Only Challenge2 enables interaction. Below ten the coloured main balls become draggable, at
	/// ten the bar's collider turns on, and above ten the bar and the coloured extra balls are
	/// enabled.
	/// </summary>
	public void setElementsOnBalls(){
	
		switch (m_currentMode) {
		case ACTIVITY_MODE_ENUM.Free:
			break;
		case ACTIVITY_MODE_ENUM.Challenge1:
		
			break;
		case ACTIVITY_MODE_ENUM.Challenge2:
			if (m_currentBallsDisplay < 10) {
				for (int i = 0; i < (m_currentBallsDisplay % 10); i++) {
					m_listBalls [i].setOtherScriptForDrag ();
				}
			} else if (m_currentBallsDisplay == 10) {
				m_tenBar.activateBoxCollider ();
			} else if (m_currentBallsDisplay > 10) {
				m_tenBar.activateBoxCollider ();
				for (int i = 0; i < (m_currentBallsDisplay % 10); i++) {
					m_listExtraBalls [i].setOtherScriptForDrag ();
				}
			}
			break;
		}


	}

	public bool isBarActivate(){
		return m_tenBar.isBarActivate ();
	}

	public void startTenShakeAnim(){
		m_tenBar.startRotateAnim();
	}

	public int getCurrentDisplay(){
		return m_currentBallsDisplay;
	}

	/// <summary>
	/// Returns the serialized array itself, so changes made by callers affect this manager's balls.
	/// </summary>
	public BallsScript[] getBalls(){
		return m_listBalls;
	}
	#endregion

    /// <summary>
    /// Swaps the name on the shared audio resource and plays its clip. Calls before Start find no
    /// resource.
    /// </summary>
    protected void playSound(string sonName)
    {
        m_soundResource.SetResourceName(sonName);
        SoundPlayer.PlaySound(m_soundResource.GetClip());
    }
	/// <summary>
	/// Requires m_helpHand, which Initialize treats as optional.
	/// </summary>
	private void playHandAnim(){
		m_helpHand.startAnim();
	}
}
