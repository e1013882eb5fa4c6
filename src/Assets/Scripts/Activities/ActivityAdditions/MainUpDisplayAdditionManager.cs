/*
 * Drives a display of an addition: left operand, operator sign, right operand, equals sign and a
 * tens-and-units answer, laid out for three activity modes. Initialize stores the mode, clears
 * every label and places each widget from per-mode position and scale tables indexed by the
 * integer mode value. The setter methods then write digits, colors and the stored int mirrors, and
 * move labels to alternate offsets when a two-digit value appears. The answer setters funnel
 * through checkAnswersPositioning into setAnswersLabelAt, which recombines tens and units. Scale
 * pulses and wrong-answer animations are timed with Invoke, and the wrong-answer paths report back
 * through the public Action fields.
 */
using UnityEngine;
using Selbenix.Framework;
using System;

public class MainUpDisplayAdditionManager : MonoBehaviour 
{
	/// <summary>
	/// Chosen in Initialize and used everywhere below as an index into the three-entry tables, so
	/// every table must keep one entry per mode value in the same order.
	/// </summary>
	private ACTIVITY_MODE_ENUM m_currentModeEnum;

	[SerializeField]
	private UISprite m_leftOperandBorder = null;
	[SerializeField]
	private UISprite m_operatorSprite = null;
	[SerializeField]
	private UISprite m_rightOperandBorder = null;
	[SerializeField]
	private UISprite m_equalSprite = null;
	[SerializeField]
	private UISprite m_answerBorder = null;

	[SerializeField]
	private UILabel m_leftOperandUnitLabel = null;
	[SerializeField]
	private UILabel m_leftOperandTenLabel = null;
	[SerializeField]
	private UILabel m_rightOperandLabel = null;
	[SerializeField]
	private UILabel m_answerTenLabel = null;
	[SerializeField]
	private UILabel m_answerUnitLabel = null;

	/// <summary>
	/// Fired only after the matching wrong-answer animation has had time to finish, from the
	/// handlers scheduled by Invoke; left null, nothing is raised.
	/// </summary>
	public Action onWrongAnswerCh2End;
	public Action onWrongAnswerCh1EndUnit;
	public Action onWrongAnswerCh1EndTen;

	/// <summary>
	/// Target value for Challenge1, set by setAnswersToFind; a value of 10 or more selects the
	/// two-digit unit position and the right-hand wrong-answer clip. Initialize clears it, so
	/// setAnswersToFind must come after Initialize.
	/// </summary>
	private int m_numberToFindCh1;

	//Tab of value for the VERY special positionning for 10 user added
	// MODE  0 = FREE | 1 = CH1 | 2 = CH2
	private Vector3[] m_leftOperandBorderPos = {new Vector3(125.0f,0.0f,0.0f),new Vector3(90.0f,0,0),new Vector3(108.0f,0,0)};
	private Vector3[] m_leftOperandBorderSca = {new Vector3(268.0f,380.0f,0.0f),new Vector3(268.0f,380.0f,0),new Vector3(268.0f,380.0f,0)};
	/// <summary>
	/// The PosAnim tables are alternate offsets used in place of the plain ones when the left
	/// operand has two digits, shifting the operator and right border aside to make room for the
	/// tens label.
	/// </summary>
	private Vector3[] m_leftOperandBorderPosAnim = {new Vector3(125.0f,0.0f,0.0f),new Vector3(93.0f,0,0),new Vector3(108.0f,0,0)};

	private Vector3[] m_operatorSpritePos = {new Vector3(-205.0f,-0.5f,0.0f),new Vector3(-292.0f,-0.5f,0.0f),new Vector3(-240.0f,-0.5f,0.0f)};
	private Vector3[] m_operatorSpriteSca = {new Vector3(70.0f,75.0f,0.0f), new Vector3(70.0f,75.0f,0.0f), new Vector3(70.0f,75.0f,0.0f)};
	private Vector3[] m_operatorSpritePosAnim = {new Vector3(-205.0f,-0.5f,0.0f),new Vector3(-268.0f,-0.5f,0.0f),new Vector3(-240.0f,-0.5f,0.0f)};

	private Vector3[] m_rightOperandBorderPos = {new Vector3(134.0f,0.0f,0.0f),new Vector3(-7.0f,0.0f,0.0f),new Vector3(107.0f,0,0)};
	private Vector3[] m_rightOperandBorderSca = {new Vector3(268.0f,380.0f,0.0f),new Vector3(268.0f,380.0f,0),new Vector3(268.0f,380.0f,0)};
	private Vector3[] m_rightOperandBorderPosAnim = {new Vector3(134.0f,0.0f,0.0f),new Vector3(2.0f,0.0f,0.0f),new Vector3(107.0f,0,0)};

	private Vector3[] m_equalSpritePos = {new Vector3(160.0f,0.0f,0.0f),new Vector3(-30.0f,0.0f,0.0f),new Vector3(151.0f,0,0)};
	private Vector3[] m_equalSpriteSca = {new Vector3(70.0f,50.0f,0.0f),new Vector3(70.0f,50.0f,0),new Vector3(70.0f,50.0f,0)};

	private Vector3[] m_answerBorderPos = {new Vector3(-45.0f, 0.0f, 0.0f), new Vector3(-145.0f, 0.0f, 0.0f), new Vector3(-45.0f, 0.0f, 0.0f)};
	private Vector3[] m_answerBorderSca = {new Vector3(430.0f, 383.0f, 0.0f),new Vector3(430.0f, 383.0f, 0),new Vector3(430.0f, 383.0f, 0)};

	//Label pos + SPECIAL POSES
	private Vector3[] m_leftOperandLabelPos = new Vector3[]{new Vector3(0.5f,-10.0f,0),new Vector3(0.5f,-10.0f,0),new Vector3(0.5f,-10.0f,0)};
	/// <summary>
	/// Only the Challenge1 entry differs here (300 instead of 400), so single-digit left operands
	/// render smaller in that mode.
	/// </summary>
	private Vector3[] m_leftOperandLabelSca = {new Vector3(400.0f,400.0f,0),new Vector3(300.0f,300.0f,0),new Vector3(400.0f,400.0f,0)};
	
	/// <summary>
	/// Single vectors, not per-mode tables: a two-digit left operand uses the same unit offset and
	/// scale in every mode.
	/// </summary>
	private Vector3 m_leftOperandLabelPosAnim = new Vector3(42,-10.0f,0);
	private Vector3 m_leftOperandLabelScaAnim = new Vector3(260.0f,300.0f,0);
	
	/// <summary>
	/// The left tens label never moves per mode; it is shown or hidden only through its text.
	/// </summary>
	private Vector3 m_leftOperandTenLabelPos = new Vector3(-30,0,0);
	private Vector3 m_leftOperandTenLabelSca = new Vector3(260.0f,300.0f,0);

	private Vector3[] m_rightOperandLabelPos = new Vector3[]{new Vector3(0.5f,-10.0f,0),new Vector3(0.5f,-10.0f,0),new Vector3(0.5f,-10.0f,0)};
	private Vector3[] m_rightOperandLabelSca = {new Vector3(400.0f,400.0f,0),new Vector3(300.0f,300.0f,0),new Vector3(400.0f,400.0f,0)};

	private Vector3[] m_answerTenLabelPos = {new Vector3(-72.0f,-10.0f,0),new Vector3(-100.0f,-10.0f,0),new Vector3(-72.0f,-10.0f,0)};
	private Vector3[] m_answerTenLabelSca = {new Vector3(300.0f,300.0f,0),new Vector3(400.0f,400.0f,0),new Vector3(300.0f,300.0f,0)};

	private Vector3[] m_answerUnitLabelPos = {new Vector3(0,-10.0f,0), new Vector3(0,-10.0f,0),new Vector3(0,-10.0f,0)};
	private Vector3[] m_answerUnitLabelSca = {new Vector3(400.0f,400.0f,0),new Vector3(400.0f,400.0f,0),new Vector3(400.0f,400.0f,0)};

	/// <summary>
	/// Used when the answer has a tens part (or the Challenge1 target is 10 or more), pushing the
	/// unit digit right of the tens label.
	/// </summary>
	private Vector3[] m_answerUnitLabelPosAnim = {new Vector3(35,-10.0f,0), new Vector3(72,-10.0f,0),new Vector3(35,-10.0f,0)};
	private Vector3[] m_answerUnitLabelScaAnim = {new Vector3(300,300,0), new Vector3(400,400,0),new Vector3(300,300,0)};

	//Labels Infos
	private int m_currentLeftOperande = BaseActivity.EMPTY_INT;
	/// <summary>
	/// Int mirrors of what the labels show; BaseActivity.EMPTY_INT marks a blank label. The
	/// emptiness checks below read label text instead, so the two must be kept in step.
	/// </summary>
	private int m_currentRightOperande = BaseActivity.EMPTY_INT;
	private int m_currentTenAnswer = BaseActivity.EMPTY_INT;
	private int m_currentUnitAnswer = BaseActivity.EMPTY_INT;

	//Animation Infos
	private float m_scaleAnim = 1.1f;
	/// <summary>
	/// A pulse multiplies a scale by m_scaleAnim and the matching End call divides by it after this
	/// many seconds, e.g. 400 becomes 440 and returns to 400 after 0.2 s.
	/// </summary>
	private float m_timeScaleAnim = 0.2f;

	void Start()
    {
		m_leftOperandTenLabel.text = string.Empty;
		m_leftOperandUnitLabel.text = string.Empty;
		m_rightOperandLabel.text= string.Empty;
		m_answerTenLabel.text= string.Empty;
		m_answerUnitLabel.text= string.Empty;
		m_leftOperandTenLabel.text = string.Empty;

		m_currentLeftOperande = BaseActivity.EMPTY_INT;
		m_currentRightOperande = BaseActivity.EMPTY_INT;
		m_currentTenAnswer = BaseActivity.EMPTY_INT;
		m_currentUnitAnswer = BaseActivity.EMPTY_INT;

		// Each label needs a CustomDraggablePieceReset component, otherwise GetComponent yields
		// null and the subscription throws.
		m_rightOperandLabel.GetComponent<CustomDraggablePieceReset>().onWrongAnswerAnimationEnd+=handleRightOperandeWrongAnimationEnd;
		m_answerTenLabel.GetComponent<CustomDraggablePieceReset>().onWrongAnswerAnimationEnd+=handleTenAnswerLabelWrongAnimationEnd;
		m_answerUnitLabel.GetComponent<CustomDraggablePieceReset>().onWrongAnswerAnimationEnd+=handleUnitAnswerLabelWrongAnimationEnd;
	}

	public void Initialize(ACTIVITY_MODE_ENUM mode)
	{
		m_currentModeEnum = mode;
		// Labels are cleared before the layout is applied, so leftover two-digit offsets from an
		// earlier round are overwritten by the plain per-mode values that follow.
		resetAllLabels();
		InitializeSca();
		InitializePos();
		m_numberToFindCh1 = BaseActivity.EMPTY_INT;

		// Border visibility per mode: Free shows both operand borders, Challenge1 only the answer
		// border, Challenge2 only the right operand border.
		switch(m_currentModeEnum)
		{
			case ACTIVITY_MODE_ENUM.Free:
			{
				m_leftOperandBorder.gameObject.SetActive(true);
				m_rightOperandBorder.gameObject.SetActive(true);
				m_answerBorder.gameObject.SetActive(false);
				break;
			}
			case ACTIVITY_MODE_ENUM.Challenge1:
			{
				m_leftOperandBorder.gameObject.SetActive(false);
				m_rightOperandBorder.gameObject.SetActive(false);
				m_answerBorder.gameObject.SetActive(true);
				break;
			}
			case ACTIVITY_MODE_ENUM.Challenge2:
			{
				m_leftOperandBorder.gameObject.SetActive(false);
				m_rightOperandBorder.gameObject.SetActive(true);
				m_answerBorder.gameObject.SetActive(false);
				break;
			}
		}
		
	}

	/// <summary>
	/// Pivots are set before positions because NGUI draws a widget relative to its pivot, so the
	/// same localPosition lands differently under another pivot.
	/// </summary>
	private void InitializePos()
	{
		m_equalSprite.pivot = UIWidget.Pivot.Left;
		m_operatorSprite.pivot = UIWidget.Pivot.Left;
		m_leftOperandUnitLabel.pivot = UIWidget.Pivot.Center;
		m_leftOperandTenLabel.pivot = UIWidget.Pivot.Center;
		m_answerUnitLabel.pivot = UIWidget.Pivot.Center;
		m_answerTenLabel.pivot = UIWidget.Pivot.Center;

		m_leftOperandBorder.transform.localPosition = m_leftOperandBorderPos[(int)m_currentModeEnum];
		m_leftOperandUnitLabel.transform.localPosition = m_leftOperandLabelPos[(int)m_currentModeEnum];
		m_leftOperandTenLabel.transform.localPosition = m_leftOperandTenLabelPos;
		m_operatorSprite.transform.localPosition = m_operatorSpritePos[(int)m_currentModeEnum];
		m_rightOperandBorder.transform.localPosition = m_rightOperandBorderPos[(int)m_currentModeEnum];
		m_rightOperandLabel.transform.localPosition = m_rightOperandLabelPos[(int)m_currentModeEnum];
		m_equalSprite.transform.localPosition = m_equalSpritePos[(int)m_currentModeEnum];
		m_answerUnitLabel.transform.localPosition = m_answerUnitLabelPos[(int)m_currentModeEnum];
		m_answerTenLabel.transform.localPosition = m_answerTenLabelPos[(int)m_currentModeEnum];
		m_answerBorder.transform.localPosition = m_answerBorderPos[(int)m_currentModeEnum];
	}

	private void InitializeSca()
	{
		m_equalSprite.pivot = UIWidget.Pivot.Left;
		m_operatorSprite.pivot = UIWidget.Pivot.Left;
		m_leftOperandUnitLabel.pivot = UIWidget.Pivot.Center;
		m_leftOperandTenLabel.pivot = UIWidget.Pivot.Center;
		m_answerUnitLabel.pivot = UIWidget.Pivot.Center;
		m_answerTenLabel.pivot = UIWidget.Pivot.Center;

		m_leftOperandBorder.transform.localScale = m_leftOperandBorderSca[(int)m_currentModeEnum];
		m_leftOperandUnitLabel.transform.localScale = m_leftOperandLabelSca[(int)m_currentModeEnum];
		m_leftOperandTenLabel.transform.localScale = m_leftOperandTenLabelSca;
		m_operatorSprite.transform.localScale = m_operatorSpriteSca[(int)m_currentModeEnum];
		m_rightOperandBorder.transform.localScale = m_rightOperandBorderSca[(int)m_currentModeEnum];
		m_rightOperandLabel.transform.localScale = m_rightOperandLabelSca[(int)m_currentModeEnum];
		m_equalSprite.transform.localScale = m_equalSpriteSca[(int)m_currentModeEnum];
		m_answerUnitLabel.transform.localScale = m_answerUnitLabelSca[(int)m_currentModeEnum];
		m_answerTenLabel.transform.localScale = m_answerTenLabelSca[(int)m_currentModeEnum];
		m_answerBorder.transform.localScale = m_answerBorderSca[(int)m_currentModeEnum];
	}

	/// <summary>
	/// Values of 10 or more split into a tens label holding the text 1 and a unit label holding
	/// numb % 10; both take the color of the unit digit. Example: 13 shows 1 and 3 colored as 3,
	/// the unit moves to the special offset and the operator and right border move to their PosAnim
	/// spots. Below 10 everything returns to the plain per-mode layout.
	/// </summary>
	public void setLeftOperandLabelAt(int numb)
	{
		if (numb >= 10) 
		{
			int unitDigit = numb%10;
			m_leftOperandTenLabel.color = ColorConst.GetNumberColor(unitDigit);
			m_leftOperandTenLabel.text = "1";

			m_leftOperandUnitLabel.color = ColorConst.GetNumberColor(unitDigit);
			m_leftOperandUnitLabel.text = unitDigit.ToString ();
			m_leftOperandUnitLabel.transform.localPosition = m_leftOperandLabelPosAnim;
			m_leftOperandUnitLabel.transform.localScale = m_leftOperandLabelScaAnim;
			m_rightOperandBorder.transform.localPosition = m_rightOperandBorderPosAnim[(int)m_currentModeEnum];
			m_operatorSprite.transform.localPosition = m_operatorSpritePosAnim[(int)m_currentModeEnum];
		}
		else 
		{
			m_leftOperandTenLabel.text = string.Empty;

			m_leftOperandUnitLabel.color = ColorConst.GetNumberColor(numb);
			m_leftOperandUnitLabel.text = numb.ToString ();
			m_leftOperandUnitLabel.transform.localPosition = m_leftOperandLabelPos[(int)m_currentModeEnum];
			m_leftOperandUnitLabel.transform.localScale = m_leftOperandLabelSca[(int)m_currentModeEnum];
			m_rightOperandBorder.transform.localPosition = m_rightOperandBorderPos[(int)m_currentModeEnum];
			m_operatorSprite.transform.localPosition = m_operatorSpritePos[(int)m_currentModeEnum];
		}

		m_currentLeftOperande = numb;
	}

	/// <summary>
	/// Only position is reset, not scale, so a pending right-operand pulse keeps its scale until
	/// EndRightOpScaleAnim runs.
	/// </summary>
	public void setRightOperandLabelAt(int numb)
	{
		m_rightOperandLabel.color = ColorConst.GetNumberColor(numb);
		m_rightOperandLabel.text = numb.ToString ();
		m_rightOperandLabel.transform.localPosition = m_rightOperandLabelPos[(int)m_currentModeEnum];

		m_currentRightOperande = numb;
	}

	/// <summary>
	/// Stores only the unit digit, then lets checkAnswersPositioning rebuild the display. Example
	/// with the tens label blank outside Challenge1: numb 14 writes 14, stores 4, and the
	/// recombination rewrites the label as 4.
	/// </summary>
	public void setUnitAnswerLabelAt(int numb)
	{
		m_answerUnitLabel.text = numb.ToString();
		m_answerUnitLabel.color = ColorConst.GetNumberColor(numb);
		m_currentUnitAnswer = numb%10;

		checkAnswersPositioning();
	}

	/// <summary>
	/// Zero clears the tens part instead of showing a leading 0; resetTenAnswerLabel then reapplies
	/// any unit already present.
	/// </summary>
	public void setTenAnswerLabelAt(int numb)
	{
		if (numb == 0) 
		{
			resetTenAnswerLabel();
			return;
		}

		m_answerTenLabel.transform.localPosition = m_answerTenLabelPos[(int)m_currentModeEnum];
		m_answerTenLabel.text = numb.ToString();
		m_answerTenLabel.color = ColorConst.GetNumberColor(numb);
		// Only the last digit is kept, so the recombination in checkAnswersPositioning multiplies
		// it by 10: tens 1 with unit 5 gives 15.
		m_currentTenAnswer = numb%10;

		checkAnswersPositioning();
	}

	/// <summary>
	/// Nothing happens until a unit digit exists: with only a tens digit the method returns before
	/// setAnswersLabelAt, so that label keeps its current layout.
	/// </summary>
	private void checkAnswersPositioning()
	{
		if(isAnswersLabelEmpty())
		{
			return;
		}

		int currentNumber = 0;
		
		if(!isAnswerTenLabelEmpty())
		{
			currentNumber = m_currentTenAnswer*10;
		}

		if(!isAnswerUnitLabelEmpty())
		{
			currentNumber = currentNumber+m_currentUnitAnswer;
		}
		else
		{
			return;
		}

		setAnswersLabelAt(currentNumber);
	}

	/// <summary>
	/// In Challenge1 the tens label is never written here; only the unit label is placed, and its
	/// slot depends on the target value, not on answer. In other modes a value above 9 writes both
	/// digits, e.g. 12 gives tens 1, unit 2 at the PosAnim offset, while 9 blanks the tens label
	/// and sets m_currentTenAnswer to EMPTY_INT.
	/// </summary>
	public void setAnswersLabelAt(int answer)
	{
		if(m_currentModeEnum == ACTIVITY_MODE_ENUM.Challenge1)
		{
			
			if(m_numberToFindCh1>=10)
			{
				m_answerUnitLabel.transform.localPosition = m_answerUnitLabelPosAnim[(int)m_currentModeEnum];
				m_answerUnitLabel.transform.localScale = m_answerUnitLabelScaAnim[(int)m_currentModeEnum];
				m_answerUnitLabel.text = (answer%10).ToString();
				m_answerUnitLabel.color = ColorConst.GetNumberColor(answer%10);
				m_currentUnitAnswer = answer%10;
			}
			else
			{
				m_answerUnitLabel.transform.localPosition = m_answerUnitLabelPos[(int)m_currentModeEnum];
				m_answerUnitLabel.transform.localScale = m_answerUnitLabelSca[(int)m_currentModeEnum];
				m_answerUnitLabel.text = (answer%10).ToString();
				m_answerUnitLabel.color = ColorConst.GetNumberColor(answer%10);
				m_currentTenAnswer = BaseActivity.EMPTY_INT;
				m_currentUnitAnswer = answer%10;
			}
		}
		else
		{
			if(answer>9)
			{
				m_answerTenLabel.text = (answer/10).ToString();
				// The tens label takes the unit digit's color, matching setAnswersLabelColor.
				m_answerTenLabel.color = ColorConst.GetNumberColor(answer%10);
				m_answerUnitLabel.transform.localPosition = m_answerUnitLabelPosAnim[(int)m_currentModeEnum];
				m_answerUnitLabel.transform.localScale = m_answerUnitLabelScaAnim[(int)m_currentModeEnum];
				
				m_answerUnitLabel.text = (answer%10).ToString();
				m_answerUnitLabel.color = ColorConst.GetNumberColor(answer%10);

				m_currentTenAnswer = answer/10;
				m_currentUnitAnswer = answer%10;
			}
			else
			{
				m_answerTenLabel.text = string.Empty;
				m_answerUnitLabel.transform.localPosition = m_answerUnitLabelPos[(int)m_currentModeEnum];
				m_answerUnitLabel.transform.localScale = m_answerUnitLabelSca[(int)m_currentModeEnum];
				m_answerUnitLabel.text = (answer%10).ToString();
				m_answerUnitLabel.color = ColorConst.GetNumberColor(answer%10);
				m_currentTenAnswer = BaseActivity.EMPTY_INT;
				m_currentUnitAnswer = answer%10;
			}
		}
	}

	/// <summary>
	/// Emptiness is judged from label text, not from the stored ints.
	/// </summary>
	public bool isLeftOperandEmpty()
	{
		return m_leftOperandUnitLabel.text.Equals(string.Empty);
	}

	public bool isRightOperandEmpty()
	{
		return m_rightOperandLabel.text.Equals(string.Empty);
	}

	public bool isAnswerUnitLabelEmpty()
	{
		return m_answerUnitLabel.text.Equals(string.Empty);
	}

	public bool isAnswerTenLabelEmpty()
	{
		return m_answerTenLabel.text.Equals(string.Empty);
	}

	public void repositionLeftlabelOnDrop()
	{
		m_leftOperandUnitLabel.transform.localPosition = m_leftOperandLabelPos[(int)m_currentModeEnum];
	}

	public void repositionRightlabelOnDrop()
	{
		m_rightOperandLabel.transform.localPosition = m_rightOperandLabelPos[(int)m_currentModeEnum];
	}

	public void repositionTenAnswerOnDrop()
	{
		m_answerTenLabel.transform.localPosition = m_answerTenLabelPos[(int)m_currentModeEnum];
	}

	/// <summary>
	/// Follows the stored tens value rather than the tens label text, so the two must agree for the
	/// unit to land beside the tens digit.
	/// </summary>
	public void repositionUnitAnswerOnDrop()
	{
		if(m_currentTenAnswer == BaseActivity.EMPTY_INT)
		{
			m_answerUnitLabel.transform.localPosition = m_answerUnitLabelPos[(int)m_currentModeEnum];
		}
		else
		{
			m_answerUnitLabel.transform.localPosition = m_answerUnitLabelPosAnim[(int)m_currentModeEnum];
		}
		
	}

	public bool isAnswersLabelEmpty()
	{
		return (isAnswerUnitLabelEmpty() && isAnswerTenLabelEmpty());
	}

	/// <summary>
	/// The clip depends on the Challenge1 target: the two-digit clip for targets of 10 or more, the
	/// unit clip otherwise. The callback is scheduled for the clip's length before play starts, so
	/// onWrongAnswerCh1EndUnit fires as the clip ends.
	/// </summary>
	public void startWrongAnswerChallenge1Unit()
	{
		
		if(m_numberToFindCh1>=10)
		{
			Debug.Log("START DROITE");
			// Invoke resolves the method by its name string, so renaming the handler stops the
			// callback without a compile error.
			Invoke("handleWrongAnswerCh1EndUnit",m_answerUnitLabel.GetComponent<Animation>().GetClip("WrongAnswerLabelAnimation").length);
			m_answerUnitLabel.GetComponent<Animation>().Play("WrongAnswerLabelAnimation");
		}
		else
		{
			Debug.Log("START MILIEU");
			Invoke("handleWrongAnswerCh1EndUnit",m_answerUnitLabel.GetComponent<Animation>().GetClip("WrongAnswerUnitLabelAnimation").length);
			m_answerUnitLabel.GetComponent<Animation>().Play("WrongAnswerUnitLabelAnimation");
		}
		
	}

	private void handleWrongAnswerCh1EndUnit()
	{
		if(onWrongAnswerCh1EndUnit!=null)
		{
			onWrongAnswerCh1EndUnit();
		}
	}

	public void startWrongAnswerChallenge1Ten()
	{
		Debug.Log("START TEN");
		// Uses the Animation component's default clip, unlike the unit and Challenge2 paths, which
		// name their clips.
		Invoke("handleWrongAnswerCh1EndTen",m_answerTenLabel.GetComponent<Animation>().clip.length);
		m_answerTenLabel.GetComponent<Animation>().Play();
	}

	private void handleWrongAnswerCh1EndTen()
	{
		if(onWrongAnswerCh1EndTen!=null)
		{
			onWrongAnswerCh1EndTen();
		}
	}

	public void startWrongAnswerChallenge2()
	{
		Invoke("handleWrongAnswerCh2End", m_rightOperandLabel.GetComponent<Animation>().GetClip("WrongRightOpAnimation").length);
		m_rightOperandLabel.GetComponent<Animation>().Play("WrongRightOpAnimation");
	}

	private void handleWrongAnswerCh2End()
	{
		if(onWrongAnswerCh2End!=null)
		{
			onWrongAnswerCh2End();
		}
	}

	/// <summary>
	/// A two-digit left operand scales both labels with the tens pivot on its right edge and the
	/// unit pivot on its left; End divides by the same factor and restores Center pivots. Two Start
	/// calls before their End calls leave the scale enlarged by the extra factor.
	/// </summary>
	public void StartLeftOpScaleAnim()
	{
		// Reads the stored value, so the split follows the last setLeftOperandLabelAt call, not
		// the label text.
		if(m_currentLeftOperande >= 10)
		{
			m_leftOperandUnitLabel.pivot = UIWidget.Pivot.Left;
			m_leftOperandTenLabel.pivot = UIWidget.Pivot.Right;

			Vector3 unitScale = m_leftOperandUnitLabel.transform.localScale;
			Vector3 tenScale = m_leftOperandTenLabel.transform.localScale;

			unitScale*=m_scaleAnim;
			tenScale*=m_scaleAnim;

			m_leftOperandUnitLabel.transform.localScale = unitScale;
			m_leftOperandTenLabel.transform.localScale = tenScale;
		}
		else
		{
			Vector3 unitScale = m_leftOperandUnitLabel.transform.localScale;

			unitScale*=m_scaleAnim;

			m_leftOperandUnitLabel.transform.localScale = unitScale;
		}
		Invoke("EndLeftOpScaleAnim",m_timeScaleAnim);
	}

	private void EndLeftOpScaleAnim()
	{
		if(m_currentLeftOperande >= 10)
		{
			Vector3 unitScale = m_leftOperandUnitLabel.transform.localScale;
			Vector3 tenScale = m_leftOperandTenLabel.transform.localScale;
			
			unitScale/=m_scaleAnim;
			tenScale/=m_scaleAnim;
			
			m_leftOperandUnitLabel.transform.localScale = unitScale;
			m_leftOperandTenLabel.transform.localScale = tenScale;

			m_leftOperandUnitLabel.pivot = UIWidget.Pivot.Center;
			m_leftOperandTenLabel.pivot = UIWidget.Pivot.Center;
		}
		else
		{
			Vector3 unitScale = m_leftOperandUnitLabel.transform.localScale;
			
			unitScale/=m_scaleAnim;
			
			m_leftOperandUnitLabel.transform.localScale = unitScale;
		}
	}

	public void StartOperatorScaleAnim()
	{
		// The Center pivot is temporary; End restores Left and then resets position, because the
		// pivot swap can shift where the sprite is drawn.
		m_operatorSprite.pivot = UIWidget.Pivot.Center;

		Vector3 opScale = m_operatorSprite.transform.localScale;
		
		opScale*=m_scaleAnim;

		m_operatorSprite.transform.localScale = opScale;
		Invoke("EndOperatorScaleAnim",m_timeScaleAnim);
	}

	private void EndOperatorScaleAnim()
	{
		Vector3 opScale = m_operatorSprite.transform.localScale;
		opScale/=m_scaleAnim;
		m_operatorSprite.transform.localScale = opScale;

		m_operatorSprite.pivot = UIWidget.Pivot.Left;

		// Position comes back to the offset matching the left operand's digit count, as
		// setLeftOperandLabelAt chose.
		if(m_currentLeftOperande>=10)
		{
			m_operatorSprite.transform.localPosition = m_operatorSpritePosAnim[(int)m_currentModeEnum];
		}
		else
		{
			m_operatorSprite.transform.localPosition = m_operatorSpritePos[(int)m_currentModeEnum];
		}

	}

	public void StartRightOpScaleAnim()
	{
		Vector3 opScale = m_rightOperandLabel.transform.localScale;

		opScale*=m_scaleAnim;

		m_rightOperandLabel.transform.localScale = opScale;
		Invoke("EndRightOpScaleAnim",m_timeScaleAnim);
	}

	public void EndRightOpScaleAnim()
	{
		Vector3 opScale = m_rightOperandLabel.transform.localScale;
		opScale/=m_scaleAnim;
		m_rightOperandLabel.transform.localScale = opScale;
	}

	public void StartEqualScaleAnim()
	{
		m_equalSprite.pivot = UIWidget.Pivot.Center;

		Vector3 opScale = m_equalSprite.transform.localScale;

		opScale*=m_scaleAnim;

		m_equalSprite.transform.localScale = opScale;
		Invoke("EndEqualScaleAnim",m_timeScaleAnim);
	}

	public void EndEqualScaleAnim()
	{
		Vector3 opScale = m_equalSprite.transform.localScale;
		opScale/=m_scaleAnim;
		m_equalSprite.transform.localScale = opScale;
		m_equalSprite.pivot = UIWidget.Pivot.Left;
	}

	public void StartAnswerScaleAnim()
	{
		// Only a tens value of exactly 1 scales the tens label too; any other stored value,
		// including EMPTY_INT, pulses just the unit label.
		if(m_currentTenAnswer == 1)
		{
			m_answerTenLabel.pivot = UIWidget.Pivot.Right;
			m_answerUnitLabel.pivot = UIWidget.Pivot.Left;
			
			Vector3 unitScale = m_answerUnitLabel.transform.localScale;
			Vector3 tenScale = m_answerTenLabel.transform.localScale;
			
			unitScale*=m_scaleAnim;
			tenScale*=m_scaleAnim;
			
			m_answerUnitLabel.transform.localScale = unitScale;
			m_answerTenLabel.transform.localScale = tenScale;
		}
		else
		{
			Vector3 unitScale = m_answerUnitLabel.transform.localScale;
			
			unitScale*=m_scaleAnim;
			
			m_answerUnitLabel.transform.localScale = unitScale;
		}
		Invoke("EndAnswerScaleAnim",m_timeScaleAnim);
	}

	public void EndAnswerScaleAnim()
	{
		// Must test the same condition as StartAnswerScaleAnim; if m_currentTenAnswer changes
		// during the delay, the scale applied and the scale undone no longer match.
		if(m_currentTenAnswer == 1)
		{
			Vector3 unitScale = m_answerUnitLabel.transform.localScale;
			Vector3 tenScale = m_answerTenLabel.transform.localScale;
			
			unitScale/=m_scaleAnim;
			tenScale/=m_scaleAnim;
			
			m_answerUnitLabel.transform.localScale = unitScale;
			m_answerTenLabel.transform.localScale = tenScale;
			
			m_answerUnitLabel.pivot = UIWidget.Pivot.Center;
			m_answerTenLabel.pivot = UIWidget.Pivot.Center;
		}
		else
		{
			Vector3 unitScale = m_answerUnitLabel.transform.localScale;
			
			unitScale/=m_scaleAnim;
			
			m_answerUnitLabel.transform.localScale = unitScale;
		}
	}

	#region Wrong Answer Ch2
	private void handleRightOperandeWrongAnimationEnd()
	{
		// Runs when the right label's drag-reset animation ends, snapping it back to its per-mode
		// slot.
		m_rightOperandLabel.transform.localPosition = m_rightOperandLabelPos[(int)m_currentModeEnum];
	}
	#endregion

	#region Wrong Answer Ch1 
	private void handleTenAnswerLabelWrongAnimationEnd()
	{
	}

	/// <summary>
	/// Clears the wrong unit digit and parks the empty slot beside a tens digit if one is stored,
	/// otherwise at the plain position.
	/// </summary>
	private void handleUnitAnswerLabelWrongAnimationEnd()
	{
		m_answerUnitLabel.text= string.Empty;
		m_currentUnitAnswer = BaseActivity.EMPTY_INT;

		if(m_currentTenAnswer == BaseActivity.EMPTY_INT)
		{
			m_answerUnitLabel.transform.localPosition = m_answerUnitLabelPos[(int)m_currentModeEnum];
		}
		else
		{
			m_answerUnitLabel.transform.localPosition = m_answerUnitLabelPosAnim[(int)m_currentModeEnum];
		}

		
	}
	#endregion
	/// <summary>
	/// Leaves positions and scales untouched; Initialize reapplies them after calling this.
	/// </summary>
	public void resetAllLabels()
	{
		resetLeftLabel();
		resetRightLabel();
		resetAnswersLabel();
	}

	public void resetLeftLabel()
	{
		m_leftOperandUnitLabel.text= string.Empty;
		m_leftOperandTenLabel.text=string.Empty;
		m_currentLeftOperande = BaseActivity.EMPTY_INT;
	}
	
	public void resetRightLabel()
	{
		m_rightOperandLabel.text= string.Empty;
		m_currentRightOperande = BaseActivity.EMPTY_INT;
	}
		
	/// <summary>
	/// Tens is cleared first and may reapply a remaining unit digit, which the unit reset then
	/// clears, so both end blank.
	/// </summary>
	public void resetAnswersLabel()
	{
		resetTenAnswerLabel();
		resetUnitAnswerLabel();
	}

	/// <summary>
	/// Example: unit 7 stored, tens cleared; setUnitAnswerLabelAt(7) runs, the tens label is blank,
	/// so the answer is rebuilt as 7 at the plain unit position.
	/// </summary>
	public void resetTenAnswerLabel()
	{
		m_answerTenLabel.text= string.Empty;
		m_currentTenAnswer = BaseActivity.EMPTY_INT;
		
		if(m_currentUnitAnswer != BaseActivity.EMPTY_INT)
		{
			setUnitAnswerLabelAt(m_currentUnitAnswer);
		}
	}
	
	public void resetUnitAnswerLabel()
	{
		m_answerUnitLabel.text= string.Empty;
		m_currentUnitAnswer = BaseActivity.EMPTY_INT;
	}

	public void setAnswersToFind(int numb)
	{
		m_numberToFindCh1 = numb;
	}

	void Update()
    {
	
    }

	/// <summary>
	/// Both labels use the unit digit's color: 17 colors the unit and tens labels as 7; below 10
	/// the tens label keeps its color.
	/// </summary>
	public void setAnswersLabelColor(int numb)
	{
		m_answerUnitLabel.color = ColorConst.GetNumberColor(numb%10);

		if(numb>=10)
		{
			m_answerTenLabel.color = ColorConst.GetNumberColor(numb%10);
		}
	}

	public void StartAnimationFreeSuccess()
	{
	}
}
