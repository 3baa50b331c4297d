/*
 * A string-keyed state machine in which each state may have a transition function that returns the
 * next state, and an enter handler that runs on arrival. NextState follows transitions until one
 * returns the state it is already in.
 */
using System;
using System.Collections.Concurrent;

namespace App.Platform.Utils
{
    public class SimpleStateMachine
    {
        protected string currentState;
        public string State => currentState;

        protected ConcurrentDictionary<string, Func<string>> transitions = new ConcurrentDictionary<string, Func<string>>();
        protected ConcurrentDictionary<string, Action> enterHandlers = new ConcurrentDictionary<string, Action>();

        public SimpleStateMachine(string initialState)
        {
            currentState = initialState;
        }

        /// <summary>
        /// Returns true once a transition returns the current state, and false when the current
        /// state, including one just entered, has no transition. E.g. with A→B and B→B, starting
        /// from A it enters B, runs B's handler, then stops with true.
        /// </summary>
        public bool NextState()
        {
            if (!transitions.TryGetValue(currentState, out var func))
            {
                return false;
            }

            string newState = null;

            while ((newState = func()) != currentState)
            {
                currentState = newState;
                if (enterHandlers.TryGetValue(currentState, out var handler))
                {
                    handler();
                }

                if (!transitions.TryGetValue(currentState, out func))
                {
                    return false;
                }
            }

            return true;
        }

        public void AddTransition(string state, Func<string> transition)
        {
            transitions[state] = transition;
        }

        public void OnEnter(string state, Action handler)
        {
            enterHandlers[state] = handler;
        }
    }
}
