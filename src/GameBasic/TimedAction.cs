/*
 * Runs an action once after a delay, counted from the frame times of each Update call its owner
 * makes.
 */
namespace GameBasic
{
    using UnityEngine;
    using System;

    public class TimedAction
    {
        private Action mAction;
        private float mSeconds;
        private float mTime;

        public TimedAction(Action action, float seconds)
        {
            mAction = action;
            mSeconds = seconds;
        }

        public void Update()
        {
            if (mAction == null)
            {
                return;
            }
            mTime += Time.deltaTime;
            if (mTime >= mSeconds)
            {
                Action action = mAction;
                // The action is cleared before it runs, so it fires only once even if it calls
                // Update again. A delay of zero or less fires on the first Update.
                mAction = null;
                action();
            }
        }
    }
}
