// The TeaTime class below is a small replacement of outside code (the TeaTime timing library), written
// from its callers: Add queues callbacks that run in order, each after its delay.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace matnesis.TeaTime
{
    public static class TeaTimeExtensions
    {
        /// <summary>
        /// Holds named queues for each behaviour, created on first request by the named overload.
        /// </summary>
        static Dictionary<MonoBehaviour, Dictionary<string, TeaTime>> ttRegister;

        /// <summary>
        /// Returns a new queue on every call, so separate calls run their delays side by side
        /// rather than in sequence.
        /// </summary>
        public static TeaTime tt(this MonoBehaviour instance)
        {
            return new TeaTime(instance);
        }

        /// <summary>
        /// Returns the same queue for the same behaviour and name, so Adds on it run one after
        /// another.
        /// </summary>
        public static TeaTime tt(this MonoBehaviour instance, string queueName)
        {
            if (ttRegister == null)
                ttRegister = new Dictionary<MonoBehaviour, Dictionary<string, TeaTime>>();

            if (!ttRegister.ContainsKey(instance))
                ttRegister[instance] = new Dictionary<string, TeaTime>();

            if (!ttRegister[instance].ContainsKey(queueName))
                ttRegister[instance][queueName] = new TeaTime(instance);

            return ttRegister[instance][queueName];
        }
    }

    class ttWaitForCompletion : CustomYieldInstruction
    {
        TeaTime tt;

        public ttWaitForCompletion(TeaTime tt)
        {
            this.tt = tt;
        }

        public override bool keepWaiting
        {
            get
            {
                return !tt.IsCompleted;
            }
        }
    }

    /// <summary>
    /// A queue of timed callbacks that runs in order on the coroutines of its MonoBehaviour.
    /// </summary>
    public class TeaTime
    {
        MonoBehaviour instance;
        Queue<ttTask> tasks = new Queue<ttTask>();
        bool running;

        internal List<TeaTime> _waiting = new List<TeaTime>();

        public TeaTime(MonoBehaviour instance)
        {
            this.instance = instance;
        }

        public bool IsCompleted
        {
            get
            {
                return !running && tasks.Count == 0;
            }
        }

        public TeaTime Add(float timeDelay, Action callback)
        {
            // Starting the coroutine runs Run up to its first yield, so running is already true
            // when Add returns and later Adds just join the queue. A task with zero delay runs its
            // callback inside this call.
            tasks.Enqueue(new ttTask { time = timeDelay, callback = callback });
            if (!running)
                instance.StartCoroutine(Run());
            return this;
        }

        public YieldInstruction WaitForCompletion()
        {
            // Starts a coroutine that ends once IsCompleted is true, so a caller can yield on it.
            return instance.StartCoroutine(new ttWaitForCompletion(this));
        }

        /// <summary>
        /// Drains the queue in order, waiting out each task's delay before its callback. As a
        /// coroutine on instance, it stops if that behaviour's object is deactivated or destroyed.
        /// </summary>
        IEnumerator Run()
        {
            running = true;
            while (tasks.Count > 0)
            {
                var task = tasks.Dequeue();
                if (task.time > 0)
                    yield return new WaitForSeconds(task.time);
                if (task.callback != null)
                    task.callback();
            }
            running = false;
        }
    }
}
