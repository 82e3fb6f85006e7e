using System.Collections.Generic;
using UnityEngine;

namespace matnesis.TeaTime
{
    public static class TeaTimeExtensions
    {
        static Dictionary<MonoBehaviour, Dictionary<string, TeaTime>> ttRegister;

        public static TeaTime tt(this MonoBehaviour instance)
        {
            return new TeaTime(instance);
        }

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
                return tt.IsCompleted;
            }
        }
    }
}
