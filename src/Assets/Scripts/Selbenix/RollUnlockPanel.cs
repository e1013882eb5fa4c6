/*
 * A one-axis scroll picker. Each choice label sits one step (m_choiceLength + m_spaceLength) after
 * the previous one inside m_choicePanel. Init builds the labels from a dictionary and must run
 * before Start, which lays them out from m_choiceLabel. Press and drag events move an offset that
 * is the negative of the panel position, so choice i is centered at offset -i*step. When no finger
 * is down, Update coasts on the averaged drag velocity with constant deceleration, or else eases
 * toward the nearest choice. It then moves the panel, toggles label visibility, and on an index
 * change plays the roll sound and calls onChangeIndex.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Selbenix.Framework.Audio;

[RequireComponent(typeof(BoxCollider))]
public class RollUnlockPanel : MonoBehaviour
{
	/// <summary>
	/// Tolerance for the exact-alignment test in GetCurrentChoice and GetCurrentChoiceString.
	/// </summary>
	private const float EPSILON = 0.0001f;
	private const float WAIT_AFTER_DRAG = 0.25f;
    private const float INERTIA_REDUCTOR = 3.0f;
    private const float INERTIAL_DECELERATION = 500.0f;
	/// <summary>
	/// Number of recent drag velocities averaged into m_inertia.
	/// </summary>
	private const int INERTIA_SMOOTH_COUNT = 7;
	public bool m_isVertical;
	public int m_displayLength;
	public GameObject m_choicePanel;
	public int m_choiceLength;
	[SerializeField] private GameObject m_UILabelPrefab;
	public List<KeyValuePair<string,pxRatio>> m_choiceKeyValuePair;
	private List<UILabel> m_choiceLabel;
	public int m_spaceLength;
	public int m_startIndex;
	public float m_approachSpeed;
	
	private float m_startPosition;
	private Vector2 m_offset;
	private bool m_isDragging;
	private bool m_isInInertialMove;
	private Queue<float> m_lastDrags;
	private float m_inertia;

    public string m_rollSound;
    private LocalizedAudioResource m_rollSoundResource;
    private int m_previousIndex;
    private Dictionary<string,pxRatio> m_dictDevice;

	/// <summary>
	/// Receives the entry under the center whenever the index changes, and once from Init with the
	/// last entry.
	/// </summary>
	public System.Action<KeyValuePair<string,pxRatio>> onChangeIndex;
	/// <summary>
	/// Update does nothing until Init has run.
	/// </summary>
	private bool m_initialize = false;


	// Use this for initialization
	void Start ()
	{
		m_isDragging = false;
		m_lastDrags = new Queue<float>();
		InitChoicePosition();
		RefreshChoicePosition();
		UpdateChoiceDisplay();

        m_rollSoundResource = gameObject.AddComponent<Selbenix.Framework.Audio.LocalizedAudioResource>();
        m_rollSoundResource.SetResourceName(m_rollSound);
        m_previousIndex = m_startIndex;
	}

    public void Init(Dictionary<string,pxRatio> dict)
	{
		m_choiceKeyValuePair = new List<KeyValuePair<string,pxRatio>>();
		m_choiceLabel = new List<UILabel>();
        
		m_dictDevice = dict;
		if (dict.Count > 0) {
			GameObject labelInstance;
            foreach(KeyValuePair<string,pxRatio> choice in dict)
            {
                // Entries with a null key get no label, so label and entry indices stay aligned.
                if(choice.Key != null)
                {
                    Debug.Log(string.Empty + choice.Key + " -> " + choice.Value);
			    		labelInstance = (GameObject) Instantiate(m_UILabelPrefab, Vector3.zero, Quaternion.identity);
                    labelInstance.transform.parent = m_choicePanel.transform;
                    labelInstance.transform.localScale = new Vector3(30.0f, 30.0f, 0.0f);
                    labelInstance.transform.localPosition = Vector3.zero;
                    labelInstance.name = string.Empty + choice.Key + " -> " + choice.Value.ToString();
                    labelInstance.GetComponent<UILabel>().text = string.Empty + choice.Key;

					m_choiceKeyValuePair.Add(choice);
                m_choiceLabel.Add(labelInstance.GetComponent<UILabel>());

                }
		        }

			// The roll starts on the last added choice. For an empty dictionary, m_startIndex
			// keeps its value and no callback fires.
			m_startIndex = m_choiceLabel.Count - 1;
			if(onChangeIndex != null)
			{
				onChangeIndex(m_choiceKeyValuePair[m_startIndex]);
			}
		}
		m_initialize = true;
	}

	// Update is called once per frame
	void Update ()
	{
		if(m_initialize == false)
		{
			return;
		}

        // Dragging ends on any frame that reports no touches, so the coast or approach runs only
        // after the finger lifts.
        if(Input.touchCount == 0)
        {
            m_isDragging = false;
        }

		if(!m_isDragging)
		{
			if(m_isInInertialMove)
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
        
        int currentIndex = GetCurrentIndex();
        // m_previousIndex starts at m_startIndex, so the starting choice plays no sound.
        if(currentIndex != m_previousIndex)
        {

            SoundPlayer.PlaySound(m_rollSoundResource.GetClip());

            m_previousIndex = currentIndex;
			if(onChangeIndex != null)
			{
				onChangeIndex(m_choiceKeyValuePair[currentIndex]);
			}
        }
	}

	public KeyValuePair<string,pxRatio> GetCurrentChoice()
	{
		// Returns the empty key and a default pxRatio while the roll moves or is not exactly on a
		// choice. The truncated panel position must equal index*step, e.g. 300 for index 3 with
		// step 100.
		if(m_isDragging || m_isInInertialMove)
		{
			return new KeyValuePair<string,pxRatio>(string.Empty, new pxRatio());
		}

		int currentIndex = GetCurrentIndex();
		int panelPosition = (int) (m_isVertical ? -m_offset.y : -m_offset.x);
		if(0 <= currentIndex && currentIndex < m_choiceKeyValuePair.Count &&
		   Mathf.Abs(panelPosition-(currentIndex * (m_choiceLength + m_spaceLength))) < EPSILON)
		{
			return m_choiceKeyValuePair[currentIndex];
		}
		else
		{
			return new KeyValuePair<string,pxRatio>(string.Empty, new pxRatio());
		}
	}

	public string GetCurrentChoiceString()
	{
		if(m_isDragging || m_isInInertialMove)
		{
			return string.Empty;
		}
		
		int currentIndex = GetCurrentIndex();
		int panelPosition = (int) (m_isVertical ? -m_offset.y : -m_offset.x);
		if(0 <= currentIndex && currentIndex < m_choiceKeyValuePair.Count &&
		   Mathf.Abs(panelPosition-(currentIndex * (m_choiceLength + m_spaceLength))) < EPSILON)
		{
			return m_choiceKeyValuePair[currentIndex].Key;
		}
		else
		{
			return string.Empty;
		}
	}
	
	private void SetOffset(float newOffset)
	{
		if(m_isVertical)
		{
			m_offset = new Vector2(0.0f, newOffset);
		}
		else
		{
			m_offset = new Vector2(newOffset, 0.0f);
		}
	}
	
	private void MoveOffset(float delta)
	{
		// With 4 labels and step 100, maxOffset is -300 and the offset is clamped to [-300, 0].
		// With no labels, maxOffset is +100, giving the range [0, 100].
		int maxOffset = -(m_choiceLabel.Count - 1) * (m_choiceLength + m_spaceLength);
		float currentOffsetValue = m_isVertical ? m_offset.y : m_offset.x;
		float newOffsetValue = currentOffsetValue + delta;
		if(newOffsetValue < Mathf.Min(0, maxOffset))
		{
			newOffsetValue = Mathf.Min(0, maxOffset);
		}
		else if(newOffsetValue > Mathf.Max(0, maxOffset))
		{
			newOffsetValue = Mathf.Max(0, maxOffset);
		}
		SetOffset(newOffsetValue);
	}

	private void OnDrag(Vector2 delta)
	{
		if(m_isVertical)
		{
			MoveOffset(delta.y);
			AddInertia(delta.y / Time.deltaTime);
		}
		else
		{
			MoveOffset(delta.x);
			AddInertia(delta.x / Time.deltaTime);
		}
        // Any drag marks the roll as coasting, so on release it keeps the averaged velocity
        // instead of snapping.
        m_isInInertialMove = true;
	}
	
	private void OnPress(bool pressed)
	{
		if(pressed)
		{
			m_isDragging = true;
			// A new press discards velocity left over from the previous gesture.
			m_lastDrags.Clear();
			m_inertia = 0.0f;
		}
	}

	private void InitChoicePosition()
	{
		for(int i = 0; i < m_choiceLabel.Count; i++)
		{
			int newPosition = (m_choiceLength + m_spaceLength) * i;
			if(m_isVertical)
			{
				m_choiceLabel[i].gameObject.transform.localPosition = new Vector3(0, newPosition, 0);
			}
			else
			{
				m_choiceLabel[i].gameObject.transform.localPosition = new Vector3(newPosition, 0, 0);
			}
		}
		// For m_startIndex 2 and step 100, the start offset is -200; ResetRoll returns to this
		// value.
		m_startPosition = m_startIndex * -(m_choiceLength + m_spaceLength);
		SetOffset(m_startPosition);
	}
	
	private void UpdateChoiceDisplay()
	{
		int panelPosition = (int) (m_isVertical ? -m_offset.y : -m_offset.x);
		if(m_choiceLength != 0 || m_spaceLength != 0)
		{
			// Labels within half of m_displayLength of the center are shown, plus one. For panel
			// position 250, display length 300 and step 100: first is 1 and last is 5, so label 0
			// is hidden and labels 1 up to the last index are shown.
			int firstDisplayed = (panelPosition - (m_displayLength / 2)) / (m_choiceLength + m_spaceLength);
			int lastDisplayed = (panelPosition + (m_displayLength / 2)) / (m_choiceLength + m_spaceLength) + 1;
			
			for(int passive = 0; passive < Mathf.Min(firstDisplayed, m_choiceLabel.Count - 1); passive++)
			{
				m_choiceLabel[passive].gameObject.SetActive(false);
			}
			for(int active = Mathf.Max(firstDisplayed, 0); active <= Mathf.Min(lastDisplayed, m_choiceLabel.Count - 1); active++)
			{
				m_choiceLabel[active].gameObject.SetActive(true);
			}
            for(int beyond = Mathf.Max(lastDisplayed + 1, 0); beyond < m_choiceLabel.Count; beyond++)
			{
				m_choiceLabel[beyond].gameObject.SetActive(false);
			}
		}
	}
	
	private void RapproachToNearestChoice()
	{
		int currentIndex = GetCurrentIndex();
		// The target offset comes from the rounded index, and the current offset is truncated to
		// int before the gap is measured.
		int newOffset = currentIndex * -(m_choiceLength + m_spaceLength);
		int currentOffset = (int) (m_isVertical ? m_offset.y : m_offset.x);
		float move = m_approachSpeed * Time.deltaTime;
		float gap = Mathf.Abs(currentOffset - newOffset);
		// Snaps exactly once the remaining gap fits within this frame's step, so the roll never
		// overshoots the target.
		if(gap <= move)
		{
			SetOffset(newOffset);
		}
		else if(currentOffset > newOffset)
		{
			MoveOffset(-move);
		}
		else
		{
			MoveOffset(move);
		}
	}

	private void AddInertia(float d)
	{
		// A 10-pixel drag over 0.02 s is 500 per second, which becomes about 166.7 here before
		// joining the rolling average.
		float inertiaVelocity = d / INERTIA_REDUCTOR;
		if(m_lastDrags.Count >= INERTIA_SMOOTH_COUNT)
		{
			m_lastDrags.Dequeue();
		}
		m_lastDrags.Enqueue(inertiaVelocity);
		float sum = 0;
		foreach(float drag in m_lastDrags)
		{
			sum += drag;
		}
		m_inertia = sum / m_lastDrags.Count;
	}
    
	private void InertialMove()
	{
		MoveOffset(m_inertia * Time.deltaTime);
        // Coasting stops once the velocity is under one frame's deceleration, e.g. below about 8.3
        // at 60 frames per second. Otherwise the velocity moves 500 per second² toward zero.
        if(Mathf.Abs(m_inertia) < Mathf.Abs(INERTIAL_DECELERATION * Time.deltaTime))
        {
			    m_inertia = 0;
			    m_lastDrags.Clear();
			m_isInInertialMove = false;
        }
        else
        {
				if(m_inertia > 0)
				{
					m_inertia -= (INERTIAL_DECELERATION * Time.deltaTime);
				}
			else
			{
				m_inertia += (INERTIAL_DECELERATION * Time.deltaTime);
			}
        }
    }

	private int GetCurrentIndex()
	{
		int panelPosition = (int) (m_isVertical ? -m_offset.y : -m_offset.x);
		if(m_choiceLength > 0 || m_spaceLength != 0)
		{
			// Adding half a step rounds to the nearest choice: with step 100, panel position 260
			// gives 3 and 240 gives 2.
			int currentIndex = (panelPosition + ((m_choiceLength + m_spaceLength) / 2)) / (m_choiceLength + m_spaceLength);
			return currentIndex;
		}
		else
		{
			return -1;
		}
	}

	private void RefreshChoicePosition()
	{
		m_choicePanel.transform.localPosition = new Vector3(m_offset.x, m_offset.y, 0.0f);
	}

    public void ResetRoll()
    {
        SetOffset(m_startPosition);
    }
    
    public void AddModelOnRoll(KeyValuePair<string,pxRatio> newEntry )
    {
        // The duplicate check ignores case, so "Abc" is not added if "abc" exists.
        foreach(KeyValuePair<string,pxRatio> kvp in m_choiceKeyValuePair)
        {
            string key = kvp.Key.ToLower();
            string entry = newEntry.Key.ToLower();
            if(key.Equals(entry))
            {
                return;
            }
        }

        GameObject labelInstance = (GameObject) Instantiate(m_UILabelPrefab, Vector3.zero, Quaternion.identity);
        labelInstance.transform.parent = m_choicePanel.transform;
        labelInstance.transform.localScale = new Vector3(30.0f, 30.0f, 0.0f);
        labelInstance.transform.localPosition = Vector3.zero;
        labelInstance.name = string.Empty + newEntry.Key + " -> " + newEntry.Value.ToString();
        labelInstance.GetComponent<UILabel>().text = string.Empty + newEntry.Key;
        
        m_choiceKeyValuePair.Add(newEntry);
        m_choiceLabel.Add(labelInstance.GetComponent<UILabel>());
        
        // Relays every label and resets the offset to the start position, so the roll jumps back
        // to m_startIndex.
        InitChoicePosition();
    }
}
