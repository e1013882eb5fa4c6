/*
 * Maps two sliders, each from 0 to 1, onto whole numbers from m_minValue to m_maxValue. Awake
 * subscribes to both sliders' onChange. Each change first tells its listener the whole number and
 * the raw value, then checkRangeAddition keeps the low end at or below the high end by moving the
 * slider that was not moved last.
 */
using System;
using UnityEngine;

namespace Selbenix.Framework
{
	/// <summary>
	/// A range chooser made of two sliders, one for the lowest and one for the highest whole number of the range.
	/// </summary>
	public class SliderManager : MonoBehaviour
	{
		public UISlider m_minSlider;
		public UISlider m_maxSlider;
		public int m_minValue = 1;
		public int m_maxValue = 19;
		public Action<int, float> onMinValueChanged;
		public Action<int, float> onMaxValueChanged;
		private bool m_maxMovedLast;

		void Awake()
		{
			m_minSlider.onChange += OnMinSliderChange;
			m_maxSlider.onChange += OnMaxSliderChange;
		}

		public void InitializeSliderStart(int min, int max)
		{
			m_minSlider.value = ToSliderValue(min);
			m_maxSlider.value = ToSliderValue(max);
		}

		public void checkRangeAddition()
		{
			if (ToWholeNumber(m_minSlider.value) > ToWholeNumber(m_maxSlider.value))
			{
				if (m_maxMovedLast)
				{
					// Setting the value raises this slider's onChange, which runs the range check
					// again; both ends now give the same number, so the check stops there.
					m_minSlider.value = m_maxSlider.value;
				}
				else
				{
					m_maxSlider.value = m_minSlider.value;
				}
			}
		}

		private void OnMinSliderChange()
		{
			m_maxMovedLast = false;
			if (onMinValueChanged != null)
			{
				onMinValueChanged(ToWholeNumber(m_minSlider.value), m_minSlider.value);
			}
			checkRangeAddition();
		}

		private void OnMaxSliderChange()
		{
			m_maxMovedLast = true;
			if (onMaxValueChanged != null)
			{
				onMaxValueChanged(ToWholeNumber(m_maxSlider.value), m_maxSlider.value);
			}
			checkRangeAddition();
		}

		private float ToSliderValue(int number)
		{
			return (float)(number - m_minValue) / (m_maxValue - m_minValue);
		}

		private int ToWholeNumber(float sliderValue)
		{
			// For the range 1 to 19 with the slider at 0.5, this gives 1 + round(0.5 × 18) = 10.
			return m_minValue + (int)Math.Round(sliderValue * (m_maxValue - m_minValue));
		}
	}
}
