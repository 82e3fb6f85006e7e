/*
 * Holds one queued step; TeaTime.Run reads its delay in seconds and its plain callback.
 */
using System;
using UnityEngine;

namespace matnesis.TeaTime
{
    class ttTask
    {
        public bool isLoop;

        public float time;
        public Func<float> timeByFunc;

        public Action callback;
        public Action<ttHandler> callbackWithHandler;
    }
}
