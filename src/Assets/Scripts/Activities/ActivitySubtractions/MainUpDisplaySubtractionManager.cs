/*
 * Drives the on-screen subtraction line: a left operand split into tens and units labels, a minus
 * sign, a right operand, an equals sign and an answer, each with optional borders. Initialize must
 * run before any setter, because it stores the mode whose integer value indexes every per-mode
 * position and scale array. The setters write each label's text and colour and move neighbouring
 * widgets when the left operand reaches two digits. Each scale pulse multiplies a scale by
 * m_scaleAnim and then uses Invoke to call the matching End method, which divides it back. The
 * wrong-answer and reverse animations report back through the public Action fields, and the
 * handlers hooked in Start clear or reposition labels when the draggable pieces raise their
 * events.
 */
using UnityEngine;
using Selbenix.Framework;

public class MainUpDisplaySubtractionManager : MonoBehaviour
{	
	[SerializeField]
	private UISprite m_leftOperandBorder;
	
	[SerializeField]
	private UISprite m_operatorSprite;
	
	[SerializeField]
	private UISprite m_rightOperandBorder;
	
	[SerializeField]
	private UISprite m_equalSprite;
	
	[SerializeField]
	private UISprite m_answerBorder;
	
	[SerializeField]
	private UILabel m_leftOperandUnitLabel;
	
	[SerializeField]
	private UILabel m_leftOperandTenLabel;
	
	[SerializeField]
	private UILabel m_rightOperandLabel;
	
	[SerializeField]
	private UILabel m_answerLabel;
		
	/// <summary>
	/// Set only by Initialize; until then it keeps the enum's default value, and every array lookup
	/// below uses it as an index.
	/// </summary>
	private ACTIVITY_MODE_ENUM m_currentMode;
	
	/// <summary>
	/// Mirror the numbers shown in the labels, with BaseActivity.EMPTY_INT meaning no value; the
	/// left value also chooses the one-digit or two-digit branch in the scale pulses and in
	/// EndOperatorScaleAnim.
	/// </summary>
	private int m_currentLeftOperande = BaseActivity.EMPTY_INT;
	private int m_currentRightOperande = BaseActivity.EMPTY_INT;
	private int m_currentAnswer = BaseActivity.EMPTY_INT;
	
	//definition des positions des sprites utilisés
	
	//position du premier signe 
	private Vector3[] m_leftOperandBorderPos 		= new Vector3[] { new Vector3(125f, 0f, 0f), new Vector3(90f, 0f, 0f), new Vector3(108f, 0f, 0f) };
																	
	/// <summary>
	/// Each per-mode array holds three entries picked by (int)m_currentMode, so a mode whose
	/// integer value falls outside 0 to 2 makes the lookup throw IndexOutOfRangeException.
	/// </summary>
	private Vector3[] m_leftOperandBorderSca 		= new Vector3[] {  new Vector3(268f, 380f, 0f), new Vector3(268f, 380f, 0f), new Vector3(268f, 380f, 0f) };
	
	private Vector3[] m_leftOperandBorderPosAnim 	= new Vector3[] {					new Vector3(125f, 0f, 0f),  						 new Vector3(93f, 0f, 0f),
																										  new Vector3(108f, 0f, 0f) };
	
	private Vector3[] m_operatorSpritePos 	= new Vector3[] { 
															  new Vector3(-205f, -0.5f, 0f),  new Vector3(-292f, -0.5f, 0f),
															  new Vector3(-240f, -0.5f, 0f) };

	private Vector3[] m_operatorSpriteSca 		= new Vector3[] { new Vector3(70f, 75f, 0f), new Vector3(70f, 75f, 0f), new Vector3(70f, 75f, 0f) };
	
	/// <summary>
	/// Replaces m_operatorSpritePos while the left operand has two digits; only the second entry
	/// differs (-268 instead of -292), so the sign moves 24 units right in that mode only.
	/// </summary>
	private Vector3[] m_operatorSpritePosAnim 	= new Vector3[] { new Vector3(-205f, -0.5f, 0f), new Vector3(-268f, -0.5f, 0f), 
																								 new Vector3(-240f, -0.5f, 0f) };

	private Vector3[] m_rightOperandBorderPos = new Vector3[] { new Vector3( 134f, 0f, 0f), new Vector3(-7f, 0f, 0f), 
																							new Vector3(107f, 0f, 0f) };
																			
	private Vector3[] m_rightOperandBorderSca = new Vector3[] { new Vector3(268f, 380f, 0f), new Vector3(268f, 380f, 0f), new Vector3(268f, 380f, 0f) };
	
	/// <summary>
	/// Two-digit counterpart of m_rightOperandBorderPos; again only the second entry differs (2
	/// instead of -7).
	/// </summary>
	private Vector3[] m_rightOperandBorderPosAnim = new Vector3[] { new Vector3(134f, 0f, 0f), new Vector3(2f, 0f, 0f),
																																	new Vector3(107f, 0f, 0f) };
	private Vector3[] m_equalSpritePos = new Vector3[] { new Vector3(160f, 0f, 0f), new Vector3(-30f, 0f, 0f), 
																							 new Vector3(151f, 0f, 0f) };

	private Vector3[] m_equalSpriteSca = new Vector3[] { new Vector3(70f, 50f, 0f), new Vector3(70f, 50f, 0f), new Vector3(70f, 50f, 0f) };

		
	private Vector3[] m_answerBorderPos = new Vector3[] { new Vector3(-45f, 0f, 0f), new Vector3(-145f, 0f, 0f), 
																												 new Vector3(-45f, 0f, 0f)};
	
	private Vector3[] m_answerBorderSca = new Vector3[] { new Vector3(430f, 383f, 0f), new Vector3(430f, 383f, 0f), new Vector3(430f, 383f, 0f) };
		
	private Vector3[] m_leftOperandLabelPos = new Vector3[] { new Vector3(0.5f, -10f, -2f), new Vector3(0.5f, -10f, -2f), 
																												 new Vector3(0.5f, -10f, -2f) };
	
	private Vector3[] m_leftOperandLabelSca = new Vector3[] {  new Vector3(400f, 400f, 0f), new Vector3(300f, 300f, 0f),
																														 new Vector3(400f, 400f, 0f)};
																																 
																															
	/// <summary>
	/// Single values with no per-mode entry: the units label takes these whenever the left operand
	/// is 10 or more, whatever the mode.
	/// </summary>
	private Vector3 m_leftOperandLabelPosAnim = new Vector3(42f,-10f, 0f);
	private Vector3 m_leftOperandLabelScaAnim = new Vector3(260f,300,0f);																															
	
	/// <summary>
	/// The tens label has one fixed position and scale in every mode; InitializePos and
	/// InitializeSca apply them unchanged.
	/// </summary>
	private Vector3 m_leftOperandTenLabelPos = new Vector3(-30f,0,0f); 
	private Vector3 m_leftOperandTenLabelSca = new Vector3(260f,300,0);
																																																										  
	private Vector3[] m_rightOperandLabelPos = new Vector3[] { new Vector3(0.5f, -10f, -2f), new Vector3(0.5f, -10f, -2f), 
																														 new Vector3(0.5f, -10f, -2f) };
	
	private Vector3[] m_rightOperandLabelSca = new Vector3[] { new Vector3(400f, 400f, 0f), new Vector3(300f, 300f, 0f),
																															new Vector3(400f, 400f, 0f)};
	
	private Vector3[] m_answerLabelPos = new Vector3[] { new Vector3(0f, -10f, -2f), new Vector3(0f, -10f, -2f), 
																											 new Vector3(0f, -10f, -2f) };
	
	private Vector3[] m_answerLabelSca = new Vector3[] { new Vector3(400f, 400f, 0f), new Vector3(400f, 400f, 0f), 
																											 new Vector3(400f, 400f, 0f)};
	
	/// <summary>
	/// Factor used to grow and then shrink a widget: for example, a right operand scale of 400
	/// becomes 440 and, m_timeScaleAnim (0.2 s) later, returns to 400.
	/// </summary>
	private float m_scaleAnim = 1.1f;
	private float m_timeScaleAnim = 0.2f;
	
	/// <summary>
	/// Raised when the timers started by the two wrong-answer methods run out, which is set from
	/// the clip length rather than from an animation event.
	/// </summary>
	public System.Action onWrongAnswerCh2End;
	public System.Action onWrongAnswerCh1End; 
	
	public System.Action<string> onSoundToTell;
	/// <summary>
	/// Makes only the first of the two reverse-end events schedule sendEndReverseEvent; Initialize
	/// clears it, so onReverseAnimationEnd fires at most once per Initialize.
	/// </summary>
	private bool m_reverseAlreadyFinished = false;
	
	public System.Action onReverseAnimationEnd;
	
	/// <summary>
	/// Each operand and answer label must carry a CustomDraggablePieceReset component, or
	/// GetComponent returns null and the subscriptions throw; they are made once and stay for the
	/// object's lifetime.
	/// </summary>
	void Start ()
	{		//initialisation des composants textUlabel
		m_leftOperandTenLabel.text = string.Empty;
		m_leftOperandUnitLabel.text = string.Empty;
		m_rightOperandLabel.text = string.Empty;
		m_answerLabel.text = string.Empty;
		
		m_leftOperandTenLabel.text = string.Empty;
		
		//initialisation des valeurs des labels lorsqu'on entre l'activité
		m_currentLeftOperande = BaseActivity.EMPTY_INT;
		m_currentRightOperande = BaseActivity.EMPTY_INT;
		m_currentAnswer = BaseActivity.EMPTY_INT;
		
		//activation de la fonction de reroulage du label droit
		m_rightOperandLabel.GetComponent<CustomDraggablePieceReset>().onWrongAnswerAnimationEnd += handleRightOperandeWrongAnimationEnd;

		//activation de la fonction de reroulage du unit answer label
		m_answerLabel.GetComponent<CustomDraggablePieceReset>().onWrongAnswerAnimationEnd += handleUnitAnswerLabelWrongAnimationEnd;
		
		//on subscribe les operandes au reversement du champs de soustraction
		m_leftOperandUnitLabel.GetComponent<CustomDraggablePieceReset>().onReverseAnimationEnd += handleLeftOperandReverseAnimationEnd;
		m_rightOperandLabel.GetComponent<CustomDraggablePieceReset>().onReverseAnimationEnd += handleRightOperandReverseAnimationEnd;
	}
	
	/// <summary>
	/// Clears the labels, applies the mode's scales and then its positions, and re-arms the reverse
	/// guard; the mode has to be stored first because both layout methods read it.
	/// </summary>
	public void Initialize(ACTIVITY_MODE_ENUM mode)
	{
		m_currentMode = mode;
		
		//reset la position,l'echelle ainsi que les labels des objets avant d'etre utilisés
	
		resetAllLabels();
		InitializeSca();
		InitializePos();
		
		m_reverseAlreadyFinished = false;
				
		// Free shows both operand borders; Challenge1 shows only the answer border; Challenge2
		// shows only the right operand border; any other value leaves the borders as they were.
		switch(m_currentMode)
		{
			case ACTIVITY_MODE_ENUM.Free :
			{
				m_leftOperandBorder.gameObject.SetActive(true);
				m_rightOperandBorder.gameObject.SetActive(true);
				
				m_answerBorder.gameObject.SetActive(false);
			}
			break;
			
			case ACTIVITY_MODE_ENUM.Challenge1 :
			{
				m_leftOperandBorder.gameObject.SetActive(false);
				m_rightOperandBorder.gameObject.SetActive(false);
				m_answerBorder.gameObject.SetActive(true);
			}
			break;
			
			case ACTIVITY_MODE_ENUM.Challenge2 :
			{
				m_leftOperandBorder.gameObject.SetActive(false);
				m_rightOperandBorder.gameObject.SetActive(true);
				m_answerBorder.gameObject.SetActive(false);
			}
			break;
		}
	}
	
	//definitions des positions pour toutes les sprites en fonction du mode
	private void InitializePos()
	{
		// Puts back the pivots that the scale pulses switch, so the positions below apply to the
		// baseline pivots.
		m_equalSprite.pivot = UIWidget.Pivot.Left;
		m_operatorSprite.pivot = UIWidget.Pivot.Left;
		m_leftOperandUnitLabel.pivot = UIWidget.Pivot.Center;
		m_leftOperandTenLabel.pivot = UIWidget.Pivot.Center;
		m_answerLabel.pivot = UIWidget.Pivot.Center;
		
		// The units label always starts in the one-digit slot here; setLeftOperandLabelAt moves it
		// when a two-digit value comes in.
		m_leftOperandBorder.transform.localPosition = m_leftOperandBorderPos[(int)m_currentMode];
		m_leftOperandUnitLabel.transform.localPosition = m_leftOperandLabelPos[(int)m_currentMode];
		m_leftOperandTenLabel.transform.localPosition = m_leftOperandTenLabelPos;
		
		m_operatorSprite.transform.localPosition = m_operatorSpritePos[(int)m_currentMode];
		
		m_rightOperandBorder.transform.localPosition = m_rightOperandBorderPos[(int)m_currentMode];
		m_rightOperandLabel.transform.localPosition = m_rightOperandLabelPos[(int)m_currentMode];
		
		m_equalSprite.transform.localPosition = m_equalSpritePos[(int)m_currentMode];
		
		m_answerLabel.transform.localPosition = m_answerLabelPos[(int)m_currentMode];
		m_answerBorder.transform.localPosition = m_answerBorderPos[(int)m_currentMode];	
	}
	
	//definitions des tailles pour toutes les sprites en fonction du mode
	private void InitializeSca()
	{
		// Sets the same pivots as InitializePos, so either method can run first.
		m_equalSprite.pivot = UIWidget.Pivot.Left;
		m_operatorSprite.pivot = UIWidget.Pivot.Left;
		m_leftOperandUnitLabel.pivot = UIWidget.Pivot.Center;
		m_leftOperandTenLabel.pivot = UIWidget.Pivot.Center;
		m_answerLabel.pivot = UIWidget.Pivot.Center;
		
		m_leftOperandBorder.transform.localScale = m_leftOperandBorderSca[(int)m_currentMode];
		m_leftOperandUnitLabel.transform.localScale = m_leftOperandLabelSca[(int)m_currentMode];
		m_leftOperandTenLabel.transform.localScale = m_leftOperandTenLabelSca;
		
		m_operatorSprite.transform.localScale = m_operatorSpriteSca[(int)m_currentMode];
		
		m_rightOperandBorder.transform.localScale = m_rightOperandBorderSca[(int)m_currentMode];
		m_rightOperandLabel.transform.localScale = m_rightOperandLabelSca[(int)m_currentMode];
		
		m_equalSprite.transform.localScale = m_equalSpriteSca[(int)m_currentMode];
		
		m_answerLabel.transform.localScale = m_answerLabelSca[(int)m_currentMode];
		m_answerBorder.transform.localScale = m_answerBorderSca[(int)m_currentMode];	
	}	
	
	#region cheack label
	public void setLeftOperandLabelAt(int numb)
	{
		// For 10 or more, the tens label text is the constant "1", and both labels take the colour
		// of the unit digit; for example, 14 shows "1" and "4", both in the colour of 4.
		if(numb>=10)
		{
			int unitDigit=numb%10;
			m_leftOperandTenLabel.color = ColorConst.GetNumberColor(unitDigit);
			m_leftOperandTenLabel.text = "1";
				
			m_leftOperandUnitLabel.color = ColorConst.GetNumberColor(unitDigit);
			m_leftOperandUnitLabel.text = unitDigit.ToString();

			// Moves the units label into the narrower two-digit slot and pushes the right border
			// and the minus sign to their two-digit positions.
			m_leftOperandUnitLabel.transform.localPosition = m_leftOperandLabelPosAnim;
			m_leftOperandUnitLabel.transform.localScale = m_leftOperandLabelScaAnim;
			
			m_rightOperandBorder.transform.localPosition =  m_rightOperandBorderPosAnim[(int)m_currentMode];
			
			m_operatorSprite.transform.localPosition =  m_operatorSpritePosAnim[(int)m_currentMode];
		}
		else
		{ 
			// One digit: clears the tens label and puts the units label, right border and sign
			// back in the mode's normal layout, undoing any earlier two-digit call.
			m_leftOperandTenLabel.text = string.Empty;
			
			m_leftOperandUnitLabel.color = ColorConst.GetNumberColor(numb);
			m_leftOperandUnitLabel.text = numb.ToString();
			
			m_leftOperandUnitLabel.transform.localPosition = m_leftOperandLabelPos[(int)m_currentMode];
			m_leftOperandUnitLabel.transform.localScale = m_leftOperandLabelSca[(int)m_currentMode];
			
			m_rightOperandBorder.transform.localPosition =  m_rightOperandBorderPos[(int)m_currentMode];
			
			m_operatorSprite.transform.localPosition =  m_operatorSpritePos[(int)m_currentMode];
		}
		
		// Saved after the layout so that later scale pulses and EndOperatorScaleAnim choose the
		// branch that matches what is on screen.
		m_currentLeftOperande = numb;
	}
	
	/// <summary>
	/// Resets only the position, snapping back a label that may have been dragged; the scale is
	/// left as it is.
	/// </summary>
	public void setRightOperandLabelAt(int numb)
	{ 		
		m_rightOperandLabel.color = ColorConst.GetNumberColor(numb);
		m_rightOperandLabel.text = numb.ToString();
		
		m_rightOperandLabel.transform.localPosition = m_rightOperandLabelPos[(int)m_currentMode];
				
		m_currentRightOperande  = numb;
	}
	
	/// <summary>
	/// Unlike setAnswerLabelAt, this leaves the answer label's position and scale where they are.
	/// </summary>
	public void setUnitAnswerLabelAt(int numb)
	{ 		
		m_answerLabel.text = numb.ToString();
		m_answerLabel.color = ColorConst.GetNumberColor(numb);
		
		m_currentAnswer = numb;
	}
	
	/// <summary>
	/// Puts the answer label back at the mode's position and scale before writing the value.
	/// </summary>
	public void setAnswerLabelAt(int answer)
	{ 		
		m_answerLabel.transform.localPosition = m_answerLabelPos[(int)m_currentMode];		
		
		m_answerLabel.transform.localScale = m_answerLabelSca[(int)m_currentMode];
		
		m_answerLabel.text = answer.ToString();
		m_answerLabel.color = ColorConst.GetNumberColor(answer);
		
		m_currentAnswer = answer;
	}
	
	#endregion
	
	#region label state
	/// <summary>
	/// Checks the label text rather than the stored ints, so a label cleared by a wrong-answer
	/// handler counts as empty; the left check reads only the units label, which every branch of
	/// setLeftOperandLabelAt fills.
	/// </summary>
	public bool isLeftOperandEmpty()
	{
		return m_leftOperandUnitLabel.text.Equals(string.Empty);
	}
	
	public bool isRightOperandEmpty()
	{
		return m_rightOperandLabel.text.Equals(string.Empty);
	}
	
	public bool isAnswerLabelEmpty()
	{
		return m_answerLabel.text.Equals(string.Empty);
	}
	#endregion	
		
	#region reposition drop on screen
	/// <summary>
	/// Puts a dropped label back at the mode's resting position; for a two-digit left operand this
	/// is the one-digit slot, not m_leftOperandLabelPosAnim.
	/// </summary>
	public void repositionLeftlabelOnDrop()
	{
		m_leftOperandUnitLabel.transform.localPosition = m_leftOperandLabelPos[(int)m_currentMode];
	}
	
	public void repositionRightlabelOnDrop() 
	{
		m_rightOperandLabel.transform.localPosition = m_rightOperandLabelPos[(int)m_currentMode];
	}
	
	public void repositionAnswerOnDrop()
	{
		m_answerLabel.transform.localPosition = m_answerLabelPos[(int)m_currentMode];
	}
	#endregion
	
	#region animations wrong answer
	/// <summary>
	/// The timer is set from the default clip's length, so onWrongAnswerCh1End fires when that much
	/// time has passed, even if playback is cut short; Invoke finds the handler by its name string.
	/// </summary>
	public void startWrongAnswerChallenge1()
	{
		Invoke("handleWrongAnswerCh1End", m_answerLabel.GetComponent<Animation>().clip.length);
		m_answerLabel.GetComponent<Animation>().Play();
	}
	
	void  handleWrongAnswerCh1End()
	{
		if(onWrongAnswerCh1End != null)
		{
			onWrongAnswerCh1End();
		}
	}
		
	/// <summary>
	/// GetClip returns null when no clip has that name, so reading .length would throw before
	/// anything plays.
	/// </summary>
	public void startWrongAnswerChallenge2()
	{
		Invoke("handleWrongAnswerCh2End",  m_rightOperandLabel.GetComponent<Animation>().GetClip("WrongRightOpAnimation").length);
		m_rightOperandLabel.GetComponent<Animation>().Play("WrongRightOpAnimation");
	}
	
	void  handleWrongAnswerCh2End()
	{
		if(onWrongAnswerCh2End != null)
		{
			onWrongAnswerCh2End();
		}
	}
	#endregion
	
	#region scale animation

	/// <summary>
	/// With two digits, the units label grows from its left edge and the tens label from its right
	/// edge; EndLeftOpScaleAnim divides by the same factor and restores the Center pivots.
	/// </summary>
	public void 	StartLeftOpScaleAnim()
	{
		//gestion de la rotation pour les 10
		if(m_currentLeftOperande >= 10)
		{
			m_leftOperandUnitLabel.pivot = UIWidget.Pivot.Left;
			m_leftOperandTenLabel.pivot = UIWidget.Pivot.Right;
			
			Vector3 newScaleLeftOpUnit = m_leftOperandUnitLabel.transform.localScale;
			Vector3 newScaleLeftOpTen = m_leftOperandTenLabel.transform.localScale;
			
			newScaleLeftOpUnit *= m_scaleAnim;
			newScaleLeftOpTen *= m_scaleAnim;
			
			m_leftOperandUnitLabel.transform.localScale = newScaleLeftOpUnit;
			m_leftOperandTenLabel.transform.localScale = newScaleLeftOpTen;
		}
		else
		{
			Vector3 newScaleLeftOpUnit = m_leftOperandUnitLabel.transform.localScale;
			newScaleLeftOpUnit *= m_scaleAnim;
			m_leftOperandUnitLabel.transform.localScale = newScaleLeftOpUnit;
		}
						
		Invoke("EndLeftOpScaleAnim", m_timeScaleAnim);
	}
	
	void EndLeftOpScaleAnim()
	{
		// Reads the current scale and divides it, so two overlapping pulses (×1.1, ×1.1, ÷1.1,
		// ÷1.1) still end at the starting scale.
		if(m_currentLeftOperande >= 10)
		{
			Vector3 nextScaleLeftOpUnit = m_leftOperandUnitLabel.transform.localScale;
			Vector3 nextScaleLeftOpTen = m_leftOperandTenLabel.transform.localScale;
			
			nextScaleLeftOpUnit /= m_scaleAnim;
			nextScaleLeftOpTen /= m_scaleAnim;
			
			m_leftOperandUnitLabel.transform.localScale = nextScaleLeftOpUnit;
			m_leftOperandTenLabel.transform.localScale = nextScaleLeftOpTen;
			
			m_leftOperandUnitLabel.pivot = UIWidget.Pivot.Center;
			m_leftOperandTenLabel.pivot = UIWidget.Pivot.Center;
		}
		else
		{
			Vector3 nextScaleLeftOpUnit = m_leftOperandUnitLabel.transform.localScale;
			nextScaleLeftOpUnit /= m_scaleAnim;
			m_leftOperandUnitLabel.transform.localScale = nextScaleLeftOpUnit;	
		}		
	}
	
	/// <summary>
	/// While it grows, the sign pivots on its centre; the End method puts back the Left pivot and
	/// the resting position.
	/// </summary>
	public void StartOperatorScaleAnim()
	{
		m_operatorSprite.pivot = UIWidget.Pivot.Center;
		Vector3 newScaleOperator = m_operatorSprite.transform.localScale;
		newScaleOperator *= m_scaleAnim;
		m_operatorSprite.transform.localScale = newScaleOperator;
		Invoke("EndOperatorScaleAnim", m_timeScaleAnim);
	}
	
	void EndOperatorScaleAnim()
	{
		Vector3 nextScaleOperator = m_operatorSprite.transform.localScale;
		nextScaleOperator /= m_scaleAnim;
		m_operatorSprite.transform.localScale = nextScaleOperator;	
		
		m_operatorSprite.pivot = UIWidget.Pivot.Left;
		// Chooses the two-digit or one-digit resting position from the stored left operand,
		// matching what setLeftOperandLabelAt used.
		if(m_currentLeftOperande >= 10)
		{
			m_operatorSprite.transform.localPosition = m_operatorSpritePosAnim[(int)m_currentMode];
		}
		else
		{
			m_operatorSprite.transform.localPosition = m_operatorSpritePos[(int)m_currentMode];
		}
	}
	
	public void StartRightOpScaleAnim()
	{
		Vector3 newScaleRightOp = m_rightOperandLabel.transform.localScale;
		newScaleRightOp *= m_scaleAnim;
		m_rightOperandLabel.transform.localScale = newScaleRightOp;
		Invoke("EndRightOpScaleAnim", m_timeScaleAnim);
	}
	
	/// <summary>
	/// Public, so it can also be called directly, but Start already schedules it; an extra call
	/// shrinks the label by another factor of 1.1.
	/// </summary>
	public void EndRightOpScaleAnim()
	{
		Vector3 nextScaleRightOp = m_rightOperandLabel.transform.localScale;
		nextScaleRightOp /= m_scaleAnim;
		m_rightOperandLabel.transform.localScale = nextScaleRightOp;
	}
	public void StartEqualScaleAnim()
	{
		// Same pivot swap as the sign: Center while it grows, Left again in EndEqualScaleAnim.
		m_equalSprite.pivot = UIWidget.Pivot.Center;
		Vector3 newScaleEqual = m_equalSprite.transform.localScale;
		newScaleEqual *= m_scaleAnim;
		m_equalSprite.transform.localScale = newScaleEqual;
		Invoke("EndEqualScaleAnim", m_timeScaleAnim);
	}
	
	public void EndEqualScaleAnim()
	{
		Vector3 nextScaleEqual = m_equalSprite.transform.localScale;
		nextScaleEqual /= m_scaleAnim;
		m_equalSprite.transform.localScale = nextScaleEqual;
		
		m_equalSprite.pivot = UIWidget.Pivot.Left;
	}
	
	/// <summary>
	/// Pulses only the answer label; the answer border keeps its scale.
	/// </summary>
	public void StartAnswerScaleAnim()
	{
		Vector3 newScaleAnswer= m_answerLabel.transform.localScale;
		newScaleAnswer *= m_scaleAnim;
		m_answerLabel.transform.localScale = newScaleAnswer;
		Invoke("EndAnswerScaleAnim", m_timeScaleAnim);
	}
	
	public void EndAnswerScaleAnim()
	{
		Vector3 nextScaleAnswer = m_answerLabel.transform.localScale;
		nextScaleAnswer /= m_scaleAnim;
		m_answerLabel.transform.localScale = nextScaleAnswer;
	}
	#endregion	
	
	#region wrongAnswer Animation function 
	
	/// <summary>
	/// Runs when the right operand's CustomDraggablePieceReset finishes its wrong-answer animation;
	/// it clears the text and the stored value and snaps the label home so it can take a new drop.
	/// </summary>
	void handleRightOperandeWrongAnimationEnd()
	{
		m_rightOperandLabel.text = string.Empty;
		m_currentRightOperande = BaseActivity.EMPTY_INT;
		m_rightOperandLabel.transform.localPosition = m_rightOperandLabelPos[(int)m_currentMode];
	}
	
	/// <summary>
	/// Same reset for the answer label, hooked to that label's wrong-answer event.
	/// </summary>
	void handleUnitAnswerLabelWrongAnimationEnd()
	{
		m_answerLabel.text = string.Empty;
		m_currentAnswer = BaseActivity.EMPTY_INT;
		m_answerLabel.transform.localPosition = m_answerLabelPos[(int)m_currentMode];
	}
	#endregion
	
	#region reverse handle

	/// <summary>
	/// Whichever label finishes its reverse animation first schedules sendEndReverseEvent 0.2 s
	/// later; the other call is ignored.
	/// </summary>
	void handleRightOperandReverseAnimationEnd()
	{
		if(!m_reverseAlreadyFinished)
		{
			m_reverseAlreadyFinished = true;
			//on retire le bug de decalage de 10 px sur l'operand droit
			//mais on s'est pas tout à fait eu compte de ou le bug vient, du coup on se sent obligé de rajouter un delégué :)
			Invoke("sendEndReverseEvent",0.2f);
		}
	}


	void handleLeftOperandReverseAnimationEnd()
	{
		if(!m_reverseAlreadyFinished)
		{
			m_reverseAlreadyFinished = true;
			//on retire le bug de decalage de 10 px sur l'operand droit
			//mais on s'est pas tout à fait eu compte de ou le bug vient, du coup on se sent obligé de rajouter un delégué :)
			Invoke("sendEndReverseEvent",0.2f);
		}
	}

	/// <summary>
	/// Positions are reset before the callback, so listeners find both operand labels at their
	/// resting spots.
	/// </summary>
	void sendEndReverseEvent()
	{
		resetPosAfterReverse();
		
		if(onReverseAnimationEnd != null)
		{
			onReverseAnimationEnd();
		}
	}

	#endregion
	
	#region reset function
	/// <summary>
	/// labels propreties and vars functions
	/// </summary>
	public void resetAllLabels()
	{
		// Clears text and stored values only; positions, scales and colours stay until Initialize
		// or a setter changes them.
		resetLeftLabel();
		resetRightLabel();
		resetAnswerLabel();
	}
	
	/// <summary>
	/// Both left labels are cleared, so a two-digit value leaves no tens digit behind.
	/// </summary>
	public void resetLeftLabel()
	{
		m_leftOperandUnitLabel.text = string.Empty;
		m_leftOperandTenLabel.text = string.Empty;
		
		m_currentLeftOperande = BaseActivity.EMPTY_INT;
	}
	
	public void resetRightLabel()
	{
		m_rightOperandLabel.text = string.Empty;
		
		m_currentRightOperande = BaseActivity.EMPTY_INT;
	}
	
	public void resetAnswerLabel()
	{
		m_answerLabel.text = string.Empty;
		
		m_currentAnswer = BaseActivity.EMPTY_INT;
	}
	
	
	#endregion
	
	/// <summary>
	/// Moves only the units label and the right operand label; the tens label, borders and sign
	/// stay where they are.
	/// </summary>
	public void resetPosAfterReverse()
	{
		m_leftOperandUnitLabel.transform.localPosition = m_leftOperandLabelPos[(int)m_currentMode];
		m_rightOperandLabel.transform.localPosition = m_rightOperandLabelPos[(int)m_currentMode];
	}
	
	void Update ()
	{
	}
		
	/// <summary>
	/// Starts both named reverse clips together; the end handlers subscribed in Start then lead to
	/// a single sendEndReverseEvent.
	/// </summary>
	public void StartReverseOperand()
	{
		m_leftOperandUnitLabel.GetComponent<Animation>().Play("ReverseLeftLabelAnimation");
		m_rightOperandLabel.GetComponent<Animation>().Play("ReverseRightLabelAnimation");
		
		// The sound request goes out when playback starts, not when it ends.
		if(onSoundToTell != null)  
		{
			onSoundToTell(SoundNameConst.inversionLabel);
		}
	}
}
