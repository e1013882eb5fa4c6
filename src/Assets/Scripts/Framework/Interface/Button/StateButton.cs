/*
 * Cycles a button through an ordered list of named states, each with a normal image, a pressed
 * image, a sound ID and an optional callback. AddState appends only new names and applies the
 * first state's image and sound. Each click plays the current sound, then moves to the next state
 * with wrap-around, runs that state's callback and applies its image and sound. SetState jumps
 * straight to a named state, and press and release switch between the current state's pressed and
 * normal images.
 */
using Selbenix.Framework.Audio;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Selbenix.Framework.Interface.Button
{
    public class StateButton : AbstractButton
    {
        /// <summary>
        /// Index into m_states, starting at 0, so the first added state is current until a click or
        /// SetState.
        /// </summary>
        private int m_currentState;

        public List<State> m_states;
        public LocalizedAudioResource m_soundResource;

        public class State
        {
            public string name;
            public string imageId;
            public string pressedImageId;
            public string soundId;
            public Action<StateButton> action;

            public State(string name, string image, string pressedImage, string soundId, Action<StateButton> action)
            {
                this.name = name;
                this.imageId = image;
                this.pressedImageId = pressedImage;
                this.soundId = soundId;
                this.action = action;
            }
        }

        /// <summary>
        /// Creates the list so AddState can append to it right away.
        /// </summary>
        public StateButton()
        {
            m_states = new List<State>();
        }

        // Use this for initialization
        void Start()
        {
            // AddState may already have added the audio resource, so one is added here only if it
            // is still missing.
            if (m_soundResource == null)
            {
                m_soundResource = gameObject.AddComponent<LocalizedAudioResource>();
            }
        }

        public void AddState(string state, string image, string pressedImage, string soundId, Action<StateButton> action)
        {
            // A duplicate name is ignored, so the first registration of a name keeps its settings.
            if (!ContainsState(state))
            {
                m_states.Add(new State(state, image, pressedImage, soundId, action));
                // Only the first state is applied immediately, which matches the initial
                // m_currentState of 0.
                if (m_states.Count == 1)
                {
                    SetBackgroundImage(image);
                    // An empty sound ID leaves the audio resource unchanged.
                    if (!soundId.Equals(string.Empty))
                    {
                        if (m_soundResource == null)
                        {
                            m_soundResource = gameObject.AddComponent<LocalizedAudioResource>();
                        }
                        m_soundResource.SetResourceName(soundId);
                    }
                }
            }
        }

        private State GetState(string state)
        {
            if (m_states != null)
            {
                foreach (State s in m_states)
                {
                    if (s.name.Equals(state))
                    {
                        return s;
                    }
                }
            }

            return null;
        }

        private bool ContainsState(string stateName)
        {
            return GetState(stateName) != null;
        }

        public void SetState(string stateName)
        {
            int i = 0;
            // Linear search by name. When nothing matches, i ends at Count and the button is left
            // unchanged.
            while (i < m_states.Count
                 && !m_states[i].name.Equals(stateName))
            {
                i++;
            }
            if (i != m_states.Count)
            {
                m_currentState = i;
                if (m_states[i].action != null)
                {
                    m_states[i].action(this);
                }
                m_background.ChangeImage(m_states[i].imageId);
                if (!m_states[i].soundId.Equals(string.Empty))
                {
                    m_soundResource.SetResourceName(m_states[i].soundId);
                }
            }
        }

        protected override void _onPress(bool pressed)
        {
            if (pressed)
            {
                // An empty pressed image keeps the normal image while pressed, and release always
                // restores the normal image.
                string presImage = m_states[m_currentState].pressedImageId;
                if (!presImage.Equals(string.Empty))
                {
                    m_background.ChangeImage(presImage);
                }
            }
            else
            {
                m_background.ChangeImage(m_states[m_currentState].imageId);
            }
        }

        private void ChangeState()
        {
            if (m_states.Count > 0)
            {
                // Example with three states: index 2 becomes (2+1)%3 = 0, wrapping back to the
                // first state.
                m_currentState = (m_currentState + 1) % m_states.Count;
                State state = m_states[m_currentState];

                if (state.action != null)
                {
                    state.action(this);
                }
                SetBackgroundImage(state.imageId);
                if (!state.soundId.Equals(string.Empty))
                {
                    m_soundResource.SetResourceName(state.soundId);
                }
            }
        }

        public string getCurrentState()
        {
            if (m_states.Count > 0)
            {
                return m_states[m_currentState].name;
            }
            return null;
        }

        protected override void _onClick()
        {
            // The sound of the state being left is played, because ChangeState runs after
            // PlaySound.
            SoundPlayer.PlaySound(m_soundResource.GetClip());
            ChangeState();
        }
    }
}
