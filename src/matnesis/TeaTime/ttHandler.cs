/*
 * Serves as the handle for a TeaTime step, holding timing values, loop flags and the yield
 * instructions that the Wait overloads collect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace matnesis.TeaTime
{
	public class ttHandler
	{
		public TeaTime self;

		public float t;
        public float deltaTime;
		public float timeSinceStart;
		internal bool isLooping, isReversed;

        internal List<YieldInstruction> yieldsToWait;

		public void EndLoop()
        {
            isLooping = false;
        }

        public void Wait(YieldInstruction yi)
        {
            if (this.yieldsToWait == null)
                this.yieldsToWait = new List<YieldInstruction>();
            this.yieldsToWait.Add(yi);
        }

        public void Wait(float time)
        {
            // A zero or negative time adds nothing to wait for.
            if (time <= 0)
                return;
            Wait(new WaitForSeconds(time));
        }

        /// <summary>
        /// self must be set first. tt is recorded in self._waiting only once, and its completion
        /// coroutine starts right away.
        /// </summary>
        public void Wait(TeaTime tt)
        {
            if (!self._waiting.Contains(tt))
                self._waiting.Add(tt);
            Wait(tt.WaitForCompletion());
        }
	}
}
