/*
 * Turns arithmetic operations into timed sequences of spoken sounds and links subclasses to the
 * input readers through the read zones they register. Start creates both zone lists, lets the
 * subclass fill them in InitializeReadZones, and then hands them to the two serialized input
 * readers. Each playback method first reads the length of every clip through one shared
 * LocalizedAudioResource. It then stores the sound names in fields and starts a coroutine by name.
 * The coroutine plays each sound, waits for its clip length, and fires the matching optional
 * callback, so subclasses can sync visuals with the speech.
 */
using Selbenix.Framework.Audio;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Selbenix.Framework
{
    public abstract class BaseActivity : DisplayedScreen
	{
		/// <summary>
		/// Created in Start and shared by every sound method: SetResourceName changes which clip
		/// GetClip returns, so each measure or play sets the name again right before using it.
		/// </summary>
		LocalizedAudioResource m_soundResource;

        /// <summary>
        /// Optional hooks that subclasses assign; every call site checks for null, so an unassigned
        /// hook is skipped.
        /// </summary>
        protected Action onNumberLeftSoundPlay;
        protected Action onNumberRightSoundPlay;
        protected Action onAnswerFreeSoundPlay;
        protected Action onSecondOperandPlay;

        protected Action onLeftOpPlayed;
        protected Action onOperatorPlayed;
        protected Action onRightOpPlayed;
        protected Action onEqualsPlayed;
        protected Action onAnswerPlayed;
        [SerializeField]
		protected InputReader m_inputReader;

		[SerializeField]
		protected InputReaderCustom m_inputReaderCustom;

		/// <summary>
		/// Filled by the subclass through AddReadZone and AddReadZoneCustom during
		/// InitializeReadZones; the matching input reader then keeps its own copy.
		/// </summary>
		protected List<ReadZone> m_readZones;
		protected List<ReadZone> m_readZonesCustom;
		protected int m_numberToFind;
		protected ACTIVITY_MODE_ENUM m_currentMode;

		public static int EMPTY_INT = -2;



        /// <summary>
        /// Extra pause in seconds added after each clip only by the operand and equals-and-answer
        /// sequences; the full-operation sequences wait for bare clip lengths.
        /// </summary>
        private float m_temporisationSound = 0.25f;

		protected int m_previousLeftOpCh = 40;
		protected int m_previousRightOpCh = 40;

        public void Start()
		{
            // Both lists must exist before InitializeReadZones runs, because AddReadZone and
            // AddReadZoneCustom append to them.
            m_readZones = new List<ReadZone>();
            m_readZonesCustom = new List<ReadZone>();
            InitializeReadZones();
			m_soundResource = gameObject.AddComponent<LocalizedAudioResource>();
            // InitializeInputReader appends the current contents with AddRange, so a zone added to
            // these lists after Start never reaches the reader.
            m_inputReader.InitializeInputReader(m_readZones);
            m_inputReaderCustom.InitializeInputReader(m_readZonesCustom);
        }

        protected abstract void InitializeReadZones();

        protected abstract void GenerateQuestion();

		//-----------------------------------
		protected void AddReadZone(ReadZone rz)
		{
			// If this is called before Start, the list is still null; the exception is only logged
			// and the zone is not kept.
			try
			{
                m_readZones.Add(rz);
			}
			catch (System.Exception e)
			{
				Debug.Log("Exception : " + e.ToString());
				
			}
		}

        protected void AddReadZoneCustom(ReadZone rz)
        {
            try
            {
                m_readZonesCustom.Add(rz);
            }
            catch (System.Exception e)
            {
                Debug.Log("Exception : " + e.ToString());

            }
        }


		/// <summary>
		/// Starts true; these three methods only set or report the flag, and nothing in this class
		/// checks it.
		/// </summary>
		private bool m_isInGame = true;

		protected void PauseGame()
		{
			m_isInGame = false;
		}
		protected void PlayGame()
		{
			m_isInGame = true;
		}
		protected bool ActivityIsInGame()
		{
			return m_isInGame;
		}
        //-----------------------------------
        protected ACTIVITY_MODE_ENUM GetCurrentMode()
		{
			return m_currentMode;
		}
		//-----------------------------------
        protected void playSound(string sonName)
        {
            // Plays at once without waiting; the sequences below do their own timing around each
            // call.
            m_soundResource.SetResourceName(sonName);
            SoundPlayer.PlaySound(m_soundResource.GetClip());
        }


        //=======================
        //=======================

        string son2sound = string.Empty;
        /// <summary>
        /// Names are passed to the coroutine through fields, because StartCoroutine with a method
        /// name takes one argument, and here that argument carries the clip lengths. Starting the
        /// same sequence again before the first run finishes replaces the names that the running
        /// coroutine plays next.
        /// </summary>
        string operatorSound2 = string.Empty;

        protected void playLeftSecondOperand(string son2, string operat)
        {
            m_soundResource.SetResourceName(operat);
            float wholeClipLength1 = m_soundResource.GetClip().length;
            operatorSound2 = operat;
            m_soundResource.SetResourceName(son2);
            float wholeClipLength2 = m_soundResource.GetClip().length;
            son2sound = son2;
            float[] parm = new float[] { wholeClipLength1, wholeClipLength2 };
            // The string must match the coroutine's method name exactly; if one is renamed without
            // the other, the sequence does not start.
            StartCoroutine("playLeftSecondOperandCoroutine", parm);
        }
        /// <summary>
        /// With an operator clip of 0.8 s and a number clip of 1.2 s, the number starts at 1.05 s
        /// and onSecondOperandPlay fires at 1.05 + 1.45 = 2.5 s.
        /// </summary>
        public IEnumerator playLeftSecondOperandCoroutine(float[] parm)
        {
            playSound(operatorSound2);
            yield return new WaitForSeconds(parm[0] + m_temporisationSound);
            playSound(son2sound);
            if (onNumberLeftSoundPlay != null) onNumberLeftSoundPlay();
            yield return new WaitForSeconds(parm[1] + m_temporisationSound);
            if (onSecondOperandPlay != null) onSecondOperandPlay();
        }
        string son3sound = string.Empty;
        string operatorSound3 = string.Empty;
        protected void playRightSecondOperand(string rightOp, string operat)
        {
            m_soundResource.SetResourceName(operat);
            float wholeClipLength1 = m_soundResource.GetClip().length;
            operatorSound3 = operat;
            m_soundResource.SetResourceName(rightOp);
            float wholeClipLength2 = m_soundResource.GetClip().length;
            son3sound = rightOp;
            float[] parm = new float[] { wholeClipLength1, wholeClipLength2 };
            StartCoroutine("playRightSecondOperandCoroutine", parm);
        }
        /// <summary>
        /// Same timing as the left version, but it fires onNumberRightSoundPlay when the number
        /// starts.
        /// </summary>
        public IEnumerator playRightSecondOperandCoroutine(float[] parm)
        {
            playSound(operatorSound3);
            yield return new WaitForSeconds(parm[0] + m_temporisationSound);
            playSound(son3sound);
            if (onNumberRightSoundPlay != null) onNumberRightSoundPlay();
            yield return new WaitForSeconds(parm[1] + m_temporisationSound);
            if (onSecondOperandPlay != null) onSecondOperandPlay();
        }
		string son4sound = string.Empty;
        protected void playEqualsAndAnswerSound(string son4)
        {
            // The equals sound here is always the falling one, egale5SoundDown, whatever the
            // caller passes.
            m_soundResource.SetResourceName(egale5SoundDown);
            float wholeClipLength1 = m_soundResource.GetClip().length;
            son4sound = son4;
            StartCoroutine("playEqualsAndAnswerSoundCoroutine", wholeClipLength1);
        }
        public IEnumerator playEqualsAndAnswerSoundCoroutine(float parm)
        {

            playSound(egale5SoundDown);
            if (onEqualsPlayed != null) onEqualsPlayed();
            yield return new WaitForSeconds(parm + m_temporisationSound);
            // The hook fires before the answer sound starts, after the equals clip plus the 0.25 s
            // pause.
            if (onAnswerFreeSoundPlay != null) onAnswerFreeSoundPlay();
            playSound(son4sound);
        }

		//=======================
		//=======================

		string leftSound = string.Empty;
		string operatorSound = string.Empty;
		string rightSound = string.Empty;
		string egaleSoundUp = "equals_sound_up";
        /// <summary>
        /// Plays left operand, operator, right operand, then the rising equals sound. Each hook
        /// fires as its own sound starts, and the next sound follows after the previous clip's bare
        /// length.
        /// </summary>
        protected void playOperationSoundCh1(string left, string operat, string right)
		{
			m_soundResource.SetResourceName(left);
			float wholeClipLength1 = m_soundResource.GetClip().length;
            leftSound = left;
            m_soundResource.SetResourceName(operat);
			float wholeClipLength2 = m_soundResource.GetClip().length;
            operatorSound = operat;
            m_soundResource.SetResourceName(right);
			float wholeClipLength3 = m_soundResource.GetClip().length;
			rightSound = right;
			m_soundResource.SetResourceName(egaleSoundUp);
			float wholeClipLength4 = m_soundResource.GetClip().length;
            float[] parms = new float[] { wholeClipLength1, wholeClipLength2, wholeClipLength3};
            StartCoroutine("playOperationSoundCh1Coroutine", parms);
		}
		/// <summary>
		/// With lengths 0.6, 0.5 and 0.7 s, the operator starts at 0.6 s, the right operand at 1.1
		/// s and the equals at 1.8 s.
		/// </summary>
		public IEnumerator playOperationSoundCh1Coroutine(float[] parms)
		{
			playSound(leftSound);
			if (onLeftOpPlayed != null) onLeftOpPlayed();
            yield return new WaitForSeconds(parms[0]);
            playSound(operatorSound);
            if (onOperatorPlayed != null) onOperatorPlayed();
            yield return new WaitForSeconds(parms[1]);
            playSound(rightSound);
            if (onRightOpPlayed != null) onRightOpPlayed();
            yield return new WaitForSeconds(parms[2]);
            playSound(egaleSoundUp);
            if (onEqualsPlayed != null) onEqualsPlayed();
		}
		//=======================
		//=======================
        string left5Sound = string.Empty;
        string operator5Sound = string.Empty;
        string right5Sound = string.Empty;
		string egale5SoundDown = "equals_sound_down";
        string answer5Sound = string.Empty;
        /// <summary>
        /// Same as Ch1 but with the falling equals sound and a fifth sound, the answer, which needs
        /// a fourth wait for the equals clip's length.
        /// </summary>
        protected void playOperationSoundCh2(string left, string operat, string right, string answer)
        {
            m_soundResource.SetResourceName(left);
            float wholeClipLength1 = m_soundResource.GetClip().length;
            left5Sound = left;
            m_soundResource.SetResourceName(operat);
            float wholeClipLength2 = m_soundResource.GetClip().length;
            operator5Sound = operat;
            m_soundResource.SetResourceName(right);
            float wholeClipLength3 = m_soundResource.GetClip().length;
            right5Sound = right;
			m_soundResource.SetResourceName(egale5SoundDown);
            float wholeClipLength4 = m_soundResource.GetClip().length;
            m_soundResource.SetResourceName(answer);
            answer5Sound = answer;
			float[] parms = new float[] { wholeClipLength1, wholeClipLength2, wholeClipLength3, wholeClipLength4 };
			StartCoroutine("playOperationSoundCh2Coroutine", parms);
        }
		/// <summary>
		/// The answer starts after the sum of all four lengths; for example 0.6 + 0.5 + 0.7 + 0.4 =
		/// 2.2 s.
		/// </summary>
		public IEnumerator playOperationSoundCh2Coroutine(float[] parms)
        {
			playSound(left5Sound);
            if (onLeftOpPlayed != null) onLeftOpPlayed();
			yield return new WaitForSeconds(parms[0]);
			playSound(operator5Sound);
            if (onOperatorPlayed != null) onOperatorPlayed();
            yield return new WaitForSeconds(parms[1]);
			playSound(right5Sound);
            if (onRightOpPlayed != null) onRightOpPlayed();
            yield return new WaitForSeconds(parms[2]);
			playSound(egale5SoundDown);
            if (onEqualsPlayed != null) onEqualsPlayed();
            yield return new WaitForSeconds(parms[3]);
			playSound(answer5Sound);
            if (onAnswerPlayed != null) onAnswerPlayed();
        }
		//=======================
		//=======================

		string left6Sound = string.Empty;
        string operator6Sound = string.Empty;
        string right6Sound = string.Empty;


        /// <summary>
        /// Three sounds with no hooks at their starts; onRightOpPlayed fires only after the right
        /// operand's clip ends, unlike Ch1 and Ch2 where it fires as that sound begins.
        /// </summary>
        protected void playWholeOperationFreeSubtraction(string left, string operat, string right)
        {
            m_soundResource.SetResourceName(left);
            float wholeClipLength1 = m_soundResource.GetClip().length;
            left6Sound = left;
            m_soundResource.SetResourceName(operat);
            float wholeClipLength2 = m_soundResource.GetClip().length;
            operator6Sound = operat;
            m_soundResource.SetResourceName(right);
            float wholeClipLength3 = m_soundResource.GetClip().length;
            right6Sound = right;
            float[] parms = new float[] { wholeClipLength1, wholeClipLength2, wholeClipLength3 };
            StartCoroutine("playWholeOperationFreeSubtractionCoroutine", parms);
        }
        public IEnumerator playWholeOperationFreeSubtractionCoroutine(float[] parms)
        {
            playSound(left6Sound);
            yield return new WaitForSeconds(parms[0]);
            playSound(operator6Sound);
            yield return new WaitForSeconds(parms[1]);
            playSound(right6Sound);
            yield return new WaitForSeconds(parms[2]);
            if (onRightOpPlayed != null) onRightOpPlayed();
        }
	}
}
