/*
 * Runs an idle-and-click animation loop for one menu sprite as a state machine that Update
 * advances each frame. Start picks a side, which fixes the swim direction and the first sprite
 * set, then enters neutral. After a serialized delay the sprite turns happy and alternates two
 * images for about two seconds, then returns to neutral. A click in either idle state plays a
 * sound and swims the sprite off one side. It then switches to the other sprite set, is placed on
 * the opposite side and swims back to the centre before neutral resumes.
 */
using System;
using UnityEngine;

using Selbenix.Framework.Audio;
using Selbenix.Framework.Interface.Image;
using Random = UnityEngine.Random;

public class PieuvreMenuManager : MonoBehaviour
{
    /// <summary>
    /// Stays None until Start runs, so Update does nothing before then.
    /// </summary>
    private enum PieuvreMenuAnim
    {
        None,
        Neutral,
        happy,
        NageLeaving,
        NageStarting
    }
    private enum PieuvrePosition
    {
        Left,
        Right
    }
    /// <summary>
    /// The flip in startNageStartingAnim computes (value + 1) % 2, so this enum needs exactly two
    /// members, valued 0 and 1.
    /// </summary>
    private enum PieuvreSpriteActivate
    {
        additionPieuvre,
        subtractionPieuvre
    }
    [SerializeField]
    private LocalizedImage m_pieuvreSprite;
    [SerializeField]
    private PieuvrePosition m_pieuvrePosition;

    /// <summary>
    /// Defaults only: Start overwrites all three, and both of its branches put the neutral position
    /// at the origin.
    /// </summary>
    private Vector3 m_localPositionLeaving=new Vector3(800, 0, 0);
    private Vector3 m_localPositionNeutre = new Vector3(0, 0, -2);
    private Vector3 m_localPositionStarting = new Vector3(-800, 0, 0);

    /// <summary>
    /// Both tables share one slot layout: slots 0 and 1 alternate in the happy state, slot 2 is
    /// shown while swimming, and slot 3 in neutral.
    /// </summary>
    private string[] m_pieuvreAddId = new string[] { "droite", "gauche", "nage", "neutre" };
    private string[] m_pieuvreSubId = new string[] { "neutre_sub", "gauche_sub", "nage_sub", "neutre_sub" };

    private LocalizedAudioResource m_soundResource;

    private PieuvreMenuAnim m_currentAnim;

    private PieuvreSpriteActivate m_currentPieuvreActivate;

    private int m_numberOfHappyStateDone;

    /// <summary>
    /// Happy timing in seconds: a new image roughly every 0.4 s, and a return to neutral after 2 s.
    /// </summary>
    private float m_happyAnimChangeStateEvery = 0.4f;
    private float m_timeHappyAnimStarted;
    private float m_timeHappyAnimLastState;
    private float m_timeToStayInHappyanim = 2.0f;


    private float m_timeNeutreAnimStarted;
    [SerializeField]
    private float m_timeInNeutreAnim;

    /// <summary>
    /// Swim speed in units per second starts at 1000 and drops by 600 each second to a floor of
    /// 500, e.g. 700 after 0.5 s and 500 from about 0.83 s.
    /// </summary>
    private float m_speedStartAnim = 1000;
    private float m_speedMinAnim = 500;
    private float m_currentSpeedNageAnim = 1000;
    private float m_decelerationSpeedNageAnim = 600;
    private float m_diminitionDecelerationSpeedNageAnim=1.2f;
    // Use this for initialization
    void Start () {
        m_soundResource = gameObject.AddComponent<LocalizedAudioResource>();
        // On the left, the sprite swims off toward x = -800 and comes back from +800, starting
        // with the addition set. The right side mirrors this with the subtraction set.
        if (m_pieuvrePosition == PieuvrePosition.Left)
        {
            m_localPositionLeaving = new Vector3(-800, 0, 0);
            m_localPositionNeutre = new Vector3(0, 0, 0);
            m_localPositionStarting = new Vector3(800, 0, 0);
            m_currentPieuvreActivate = PieuvreSpriteActivate.additionPieuvre;
            m_pieuvreSprite.ChangeImage(m_pieuvreAddId[0]);
        }
        else
        {
            m_localPositionLeaving = new Vector3(800, 0, 0);
            m_localPositionNeutre = new Vector3(0, 0, 0);
            m_localPositionStarting = new Vector3(-800, 0, 0);
            m_currentPieuvreActivate = PieuvreSpriteActivate.subtractionPieuvre;
            m_pieuvreSprite.ChangeImage(m_pieuvreSubId[0]);
        }
        startNeutreAnim();
    }
	
	/// <summary>
	/// These are plain ifs, not else-if, so when a state ends and starts the next one, the new
	/// state's step also runs in the same frame. For example, the first NageStarting move happens
	/// right after the teleport.
	/// </summary>
	void Update () {
        if (m_currentAnim == PieuvreMenuAnim.None)
        {
            return;
        }

        if(m_currentAnim == PieuvreMenuAnim.happy)
        {
            doHappyAnim();
        }
        if(m_currentAnim == PieuvreMenuAnim.NageLeaving)
        {
            doNageLeavingAnim();
        }
        if (m_currentAnim == PieuvreMenuAnim.NageStarting)
        {
            doNageStartingAnim();
        }

        if (m_currentAnim == PieuvreMenuAnim.Neutral)
        {
            doNeutreAnim();
        }

    }
    private void startHappyAnim()
    {
        m_currentAnim = PieuvreMenuAnim.happy;
        m_timeHappyAnimStarted = Time.time;
        // The last-change stamp gets ±0.2 s of jitter, so each image stays for 0.2 to 0.6 s rather
        // than a fixed 0.4 s.
        m_timeHappyAnimLastState = Time.time + Random.Range(-0.2f, 0.2f);
        m_numberOfHappyStateDone = 0;
        m_pieuvreSprite.transform.localPosition = m_localPositionNeutre;
        ChangeSpriteHappyAnim();

    }
    private void doHappyAnim()
    {
        if( Time.time - m_timeHappyAnimLastState >= m_happyAnimChangeStateEvery)
        {
            // The end time is checked only when an image change is due, so the happy state can run
            // somewhat past 2 s.
            if(Time.time - m_timeHappyAnimStarted >= m_timeToStayInHappyanim)
            {
                startNeutreAnim();
                return;
            }
            
            m_numberOfHappyStateDone++;
            ChangeSpriteHappyAnim();
            m_timeHappyAnimLastState = Time.time + Random.Range(-0.2f, 0.2f);
        }
    }
    private void ChangeSpriteHappyAnim()
    {
        switch (m_currentPieuvreActivate)
        {
            case PieuvreSpriteActivate.additionPieuvre:
                // The counter modulo 2 alternates slots 0 and 1; startHappyAnim resets it, so each
                // happy phase begins on slot 0.
                m_pieuvreSprite.ChangeImage(m_pieuvreAddId[m_numberOfHappyStateDone%2]);
                
                break;
            case PieuvreSpriteActivate.subtractionPieuvre:
                m_pieuvreSprite.ChangeImage(m_pieuvreSubId[m_numberOfHappyStateDone % 2]);
                
                break;
            default:
                Debug.Log("Pieuvre Non reconnue");
                break;
        }
    }

    private void startNageLeavingAnim()
    {
        m_currentAnim = PieuvreMenuAnim.NageLeaving;
        ChangeSpriteNageAnim();
        m_currentSpeedNageAnim = m_speedStartAnim;
        playNageSound();
    }

    private void playNageSound()
    {
        // This runs before the set flips, so the sound matches the sprite set that is leaving.
        if (m_currentPieuvreActivate == PieuvreSpriteActivate.additionPieuvre)
        {
            m_soundResource.SetResourceName(SoundNameConst.pieuvreStartID);
        }
        else
        {
            m_soundResource.SetResourceName(SoundNameConst.pieuvreStartSubID);
        }
        SoundPlayer.PlaySound(m_soundResource.GetClip());
    }
    private void doNageLeavingAnim()
    {
        float moveBy = m_currentSpeedNageAnim * Time.deltaTime;
        m_pieuvreSprite.transform.localPosition = Vector3.MoveTowards(m_pieuvreSprite.transform.localPosition, m_localPositionLeaving, moveBy);
        // Deceleration is applied after the move, so each frame moves at the speed reached in the
        // previous frame. Mathf.Max keeps the speed from falling below 500.
        m_currentSpeedNageAnim=Mathf.Max(m_speedMinAnim, m_currentSpeedNageAnim - m_decelerationSpeedNageAnim*Time.deltaTime);
        
        if(Vector3.Distance(m_pieuvreSprite.transform.localPosition , m_localPositionLeaving) <= 10f)
        {
            
            startNageStartingAnim();
        }
    }

    private void startNageStartingAnim()
    {
        m_currentAnim = PieuvreMenuAnim.NageStarting;
        // Switches between the two sprite sets: 0 becomes 1 and 1 becomes 0.
        m_currentPieuvreActivate = (PieuvreSpriteActivate)(((int)m_currentPieuvreActivate + 1) % 2);
        // Jumps to the opposite side, so the returning sprite keeps travelling the same way across
        // the screen.
        m_pieuvreSprite.transform.localPosition = m_localPositionStarting;
        ChangeSpriteNageAnim();
        m_currentSpeedNageAnim = m_speedStartAnim;
    }
    private void doNageStartingAnim()
    {
        float moveBy = m_currentSpeedNageAnim * Time.deltaTime;
        m_pieuvreSprite.transform.localPosition = Vector3.MoveTowards(m_pieuvreSprite.transform.localPosition, m_localPositionNeutre, moveBy);
        m_currentSpeedNageAnim = Mathf.Max(m_speedMinAnim, m_currentSpeedNageAnim - m_decelerationSpeedNageAnim * Time.deltaTime);
        if (Vector3.Distance(m_pieuvreSprite.transform.localPosition, m_localPositionNeutre) <= 10f)
        {
            // startNeutreAnim snaps the sprite exactly to the neutral position, removing the up to
            // 10 units left by the arrival check.
            startNeutreAnim();
            
        }
    }

    private void ChangeSpriteNageAnim()
    {
        switch (m_currentPieuvreActivate)
        {
            case PieuvreSpriteActivate.additionPieuvre:
                m_pieuvreSprite.ChangeImage(m_pieuvreAddId[2]);

                break;
            case PieuvreSpriteActivate.subtractionPieuvre:
                m_pieuvreSprite.ChangeImage(m_pieuvreSubId[2]);

                break;
            default:
                Debug.Log("Pieuvre Non reconnue");
                break;
        }
    }

    private void startNeutreAnim()
    {
        m_currentAnim = PieuvreMenuAnim.Neutral;
        m_timeNeutreAnimStarted = Time.time;
        m_pieuvreSprite.transform.localPosition = m_localPositionNeutre;
        ChangeSpriteNeutreAnim();
    }
    private void ChangeSpriteNeutreAnim()
    {
        switch (m_currentPieuvreActivate)
        {
            case PieuvreSpriteActivate.additionPieuvre:
                m_pieuvreSprite.ChangeImage(m_pieuvreAddId[3]);

                break;
            case PieuvreSpriteActivate.subtractionPieuvre:
                m_pieuvreSprite.ChangeImage(m_pieuvreSubId[3]);

                break;
            default:
                Debug.Log("Pieuvre Non reconnue");
                break;
        }
    }

    private void doNeutreAnim()
    {
        // m_timeInNeutreAnim is serialized; at 0 or below, happy starts on the very next neutral
        // step.
        if(Time.time - m_timeNeutreAnimStarted>= m_timeInNeutreAnim)
        {
            startHappyAnim();
        }
    }

    // called by NGUI
    void OnClick()
    {
        // Clicks are ignored while in None or swimming, so a swim cannot restart midway.
        if(m_currentAnim!= PieuvreMenuAnim.happy && m_currentAnim!=PieuvreMenuAnim.Neutral)
        {
            return;
        }
        startNageLeavingAnim();
    }
}
