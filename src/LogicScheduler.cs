/*
 * Runs callbacks after a delay counted in logic frames, driven by OnLoginLoop, which passes in the
 * current frame index. Delays in seconds become frames at TimeHelper.GameIndex per second, counted
 * from the last index the loop reported.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CommonWorkFlow
{
    public class LogicScheduler
    {
        private List<int> mFrames = new List<int>();
        private List<string> mKeys = new List<string>();
        private List<Callback> mCallbacks = new List<Callback>();
        private int mFrameIndex = 0;

        public void Schedule(Callback callback, float delay, string key = "")
        {
            // A non-empty key replaces any pending entry with the same key; empty keys never
            // replace anything.
            if (key != string.Empty && mKeys.Contains(key))
            {
                int index = mKeys.IndexOf(key);
                mFrames.RemoveAt(index);
                mKeys.RemoveAt(index);
                mCallbacks.RemoveAt(index);
            }
            // A delay of 0.5 s at 60 frames per second is due 30 frames after the last reported
            // frame, or after frame 0 if the loop has not run yet.
            mFrames.Add(mFrameIndex + Mathf.RoundToInt(delay * TimeHelper.GameIndex));
            mKeys.Add(key);
            mCallbacks.Add(callback);
        }

        public void OnLoginLoop(int logicFrameIndex)
        {
            mFrameIndex = logicFrameIndex;
            List<Callback> due = new List<Callback>();
            // Due entries are removed first and run afterwards in scheduling order, so a callback
            // that schedules more work only adds entries for a later call.
            for (int i = mFrames.Count - 1; i >= 0; i--)
            {
                if (mFrames[i] <= logicFrameIndex)
                {
                    due.Insert(0, mCallbacks[i]);
                    mFrames.RemoveAt(i);
                    mKeys.RemoveAt(i);
                    mCallbacks.RemoveAt(i);
                }
            }
            for (int i = 0; i < due.Count; i++)
            {
                due[i]();
            }
        }
    }
}
