using Selbenix.Framework.Audio;
using Selbenix.Framework.Interface.Image;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Selbenix.Framework
{
	/// <summary>
	/// Script that permit to implement desiderable roll.
	/// </summary>
	[RequireComponent(typeof(BoxCollider))]
	public class Roll : MonoBehaviour
	{
		/// <summary>
		/// Used as an exact-alignment test: the offset is truncated to an int before comparing, so
		/// any nonzero gap is at least 1.
		/// </summary>
		private const float EPSILON = 0.0001f;
		private const float WAIT_AFTER_DRAG = 0.25f; // seconds
		private const float INERTIA_REDUCTOR = 3.0f;
		private const float INERTIAL_DECELERATION = 500.0f;
		private const int INERTIA_SMOOTH_COUNT = 7;

        #region Inspector Attributs

        // Setting
        public bool m_isVertical;
		public int m_displayLength;
		
		// Gui
		public GameObject m_choicePanel;
		public int m_choiceLength;
		public LocalizedImage[] m_choiceImages;
		public string[] m_choices;
		public int m_spaceLength;
		public int m_startIndex;
		public float m_approachSpeed;

        public string m_rollSound;

        #endregion

        // Move engine
        private float m_startPosition;
		private Vector2 m_offset;
		private bool m_isDragging;
		private bool m_isInInertialMove;
		private Queue<float> m_lastDrags;
		private float m_inertia;

        // Sound
        private LocalizedAudioResource m_rollSoundResource;
        private int m_previousIndex;
        



		void Start()
		{
			m_isDragging = false;
			m_lastDrags = new Queue<float>();
			InitChoicePosition();
			RefreshChoicePosition();
			UpdateChoiceDisplay();
			m_rollSoundResource = gameObject.AddComponent<LocalizedAudioResource>();
			m_rollSoundResource.SetResourceName(m_rollSound);
			// Seeded with the start index so no sound plays on the first frame.
			m_previousIndex = m_startIndex;
		}

		void Update()
		{
			// Dragging ends only when no finger remains; OnPress(false) does not clear it.
			if (Input.touchCount == 0)
			{
				m_isDragging = false;
			}

			if (!m_isDragging)
			{
				if (m_isInInertialMove)
				{
					InertialMove();
				}
				else
				{
					RapproachToNearestChoice();
				}
			}

			RefreshChoicePosition();
			UpdateChoiceDisplay();

			int newIndex = GetCurrentIndex();
			if (newIndex != m_previousIndex)
			{
				SoundPlayer.PlaySound(m_rollSoundResource.GetClip());
				m_previousIndex = newIndex;
			}
        }

		/// <summary>
		/// Get the current choice
		/// </summary>
		/// <returns>Empty string if the roll is not on a value string otherwise the string is retrieved</returns>
		public string GetCurrentChoice() 
		{
			// Do not give a choice if the selected element is not aligned with the others
			if (m_isDragging || m_isInInertialMove)
				return string.Empty;

			// Get the computed index
			int index = GetCurrentIndex();
			// Must be derived the same way as in GetCurrentIndex for the alignment test to agree.
			int displayIndex = (int)(m_isVertical ? -m_offset.y : -m_offset.x);
			// Check if the choice is correctly aligned
			if (index >= 0 && index < m_choices.Length && Mathf.Abs(displayIndex - index * (m_choiceLength + m_spaceLength)) < EPSILON)
				return m_choices[index];

			return string.Empty;
		}

		/// <summary>
		/// Frendly method to set the offset.
		/// xNew or yNew depend of the variable m_isVertical.
		/// </summary>
		/// <param name="newOffset">The new axe value</param>
		private void SetOffset(float newOffset)
		{
			if (m_isVertical) m_offset = new Vector2(0.0f, newOffset);
			else m_offset = new Vector2(newOffset, 0.0f);
		}

		/// <summary>
		/// Method to change the roll position.
		/// </summary>
		/// <param name="delta">The value to change the position</param>
		private void MoveOffset(float delta)
		{
			// Cap this value according to this implementation
			int maxLength = -(m_choiceImages.Length - 1) * (m_choiceLength + m_spaceLength);
			float currentOffset = m_isVertical ? m_offset.y : m_offset.x;
			float newOffset = currentOffset + delta;
			
			// The offset runs from 0 down to -(images - 1) * step. With 5 images and a step of
			// 120, it stays within [-480, 0]. Min/Max keep the range ordered even if maxLength
			// ends up positive.
			if (newOffset < Mathf.Min(0, maxLength))
				newOffset = Mathf.Min(0, maxLength);
            else if (newOffset > Mathf.Max (0, maxLength))
                newOffset = Mathf.Max (0, maxLength);
			
			SetOffset(newOffset);
		}

		/// <summary>
		/// Event handler when we drag the roll.
		/// </summary>
		/// <param name="delta">The drag event info</param>
		void OnDrag(Vector2 delta)
		{
			if (m_isVertical) {
				MoveOffset(delta.y);
				// Dividing by the frame time turns the per-frame drag into a speed in units per
				// second, which InertialMove multiplies back by deltaTime.
				AddInertia(delta.y / Time.deltaTime);
			} else {
				MoveOffset(delta.x);
				AddInertia(delta.x / Time.deltaTime);
			}

			// Set on every drag so that, once released, the roll coasts with the averaged inertia
			// before snapping.
			m_isInInertialMove = true;
		}

		/// <summary>
		/// Event handler when we have a new touch event.
		/// </summary>
		/// <param name="pressed">True if it is the beginning of the touch, false at the end</param>
		void OnPress(bool pressed)
		{
			if (pressed) 
			{
				m_isDragging = true;
				m_lastDrags.Clear();
				m_inertia = 0.0f;
			}

		}

		/// <summary>
		/// Put the choice image at the good position.
		/// </summary>
		private void InitChoicePosition()
		{
			for (int i = 0; i < m_choiceImages.Length; i++)
			{
 				int newIndex = (m_choiceLength + m_spaceLength) * i;

				if (m_isVertical) m_choiceImages[i].gameObject.transform.localPosition = new Vector3(0.0f, newIndex, 0.0f);
				else m_choiceImages[i].gameObject.transform.localPosition = new Vector3(newIndex, 0.0f, 0.0f);
			}

			// Set the value to the m_startIndex position - Inverted
            m_startPosition = m_startIndex * -(m_choiceLength + m_spaceLength);
            // The start choice is placed at the origin, matching the sign used by GetCurrentIndex.
            SetOffset (m_startPosition);
		}

		/// <summary>
		/// Enabled or disabled the choices according to the current position.
		/// </summary>
		private void UpdateChoiceDisplay()
		{
			int displayIndex = (int) (m_isVertical ? -m_offset.y : -m_offset.x);

			// if there is a value in choice
			if (m_choiceLength != 0 || m_spaceLength != 0) {
				// Get the left border and the right border to active/disable it
				int leftBorder = (displayIndex - m_displayLength / 2) / (m_choiceLength + m_spaceLength);
				int rightBorder = (displayIndex + m_displayLength / 2) / (m_choiceLength + m_spaceLength) + 1;

				// Disactive all elements at the left of the left border
				for (int i = 0; i < Mathf.Min(leftBorder, m_choiceImages.Length - 1); ++i)
					m_choiceImages [i].gameObject.SetActive (false);

				// Active all the elements between
				for (int i = Mathf.Max(leftBorder, 0); i <= Mathf.Min(rightBorder, m_choiceImages.Length - 1); ++i)
					m_choiceImages [i].gameObject.SetActive (true);

				// Disactive all elements at the right of the right border
				for (int i = Mathf.Max(rightBorder + 1, 0); i < m_choiceImages.Length; ++i)
					m_choiceImages [i].gameObject.SetActive (false);
			}
		}

		/// <summary>
		/// Move to rapproach the current index. 
		/// </summary>
		private void RapproachToNearestChoice()
		{
			// Get the intensity
			int currentIndex = GetCurrentIndex();
			int currentDisplayIndex = currentIndex * -(m_choiceLength + m_spaceLength);
			int index = (int)(m_isVertical ? m_offset.y : m_offset.x);

			// Get the move to have for this frame
			float offset = m_approachSpeed * Time.deltaTime;

			// Get the value to go to the end
			float reduceToEnd = Mathf.Abs(index - currentDisplayIndex);

			// Snap when the target is within one frame's step, so the roll does not overshoot and
			// oscillate around it.
			if (reduceToEnd <= offset)
            {
				// Set directly the value
				SetOffset(currentDisplayIndex);
			} else if (index > currentDisplayIndex) {
				// Reduce to approach
				MoveOffset(-offset);
			} else {
				// Augment to rapproach
				MoveOffset(offset);
			}
		}
		
		/// <summary>
		/// Add an inertia movement from the drag information.
		/// </summary>
		/// <param name="d">Drag value.</param>
		private void AddInertia(float d) 
		{
			// Reduce the value
			float dNew = d / INERTIA_REDUCTOR;

			// Remove the first element if out of the max needed (to have the mean)
			if (m_lastDrags.Count >= INERTIA_SMOOTH_COUNT)
				m_lastDrags.Dequeue();

			m_lastDrags.Enqueue(dNew);

			// Calcul the new inertia
			float sum = 0.0f;

			foreach (float value in m_lastDrags)
			{
				sum += value;
			}

			// Moving average of the last 7 reduced speeds. A drag of 6 units at dt 0.02 is 300/s,
			// queued as 100.
			m_inertia = sum / m_lastDrags.Count;
		}

		/// <summary>
		/// Modify the roll position according to the inertia
		/// </summary>
		private void InertialMove()
		{
			// Decrease the offset from the inertia for this instant
			MoveOffset(m_inertia * Time.deltaTime);

			// Reduce the inertia by the INERTIA_DECELERATION value
			if (Mathf.Abs(m_inertia) < Mathf.Abs(INERTIAL_DECELERATION * Time.deltaTime))
			{
				m_inertia = 0.0f;
				m_lastDrags.Clear();
				m_isInInertialMove = false;
			}
			else if (m_inertia > 0) m_inertia -= INERTIAL_DECELERATION * Time.deltaTime;
			else m_inertia += INERTIAL_DECELERATION * Time.deltaTime;
		}

        /// <summary>
        /// Returns the current index behind the roll
        /// </summary>
        /// <returns></returns>
        private int GetCurrentIndex()
        {
            // Get the x an y
            int displayIndex = (int)(m_isVertical ? -m_offset.y : -m_offset.x);

            if (m_choiceLength > 0 || m_spaceLength != 0)
            {
                // Get the intensity
                int index = (displayIndex + (m_choiceLength + m_spaceLength) / 2) / (m_choiceLength + m_spaceLength);
                return index;
            }
            else
            {
				return -1;
            }
        }

		/// <summary>
		/// Refreshs the choice position according to the current position.
		/// </summary>
		private void RefreshChoicePosition()
		{
			// The panel moves opposite to the choice positions: choice i sits at +i * step, so
			// offset -i * step brings it to the origin.
			m_choicePanel.transform.localPosition = new Vector3(m_offset.x, m_offset.y, 0.0f);
		}

		/// <summary>
		/// Reset the choices on the roll
		/// </summary>
		public void ResetRoll()
		{
			SetOffset (m_startPosition);
		}


	}
}
