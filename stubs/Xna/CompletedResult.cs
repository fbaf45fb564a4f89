// Helper for the stand-ins of XNA 4.0's Storage and Net: the IAsyncResult of a Begin... call whose
// work is done, and whose callback has run, before Begin... returns. End... hands back the outcome,
// or throws what the work threw.
using System;
using System.Threading;

namespace XnaStubs
{
    internal sealed class CompletedResult : IAsyncResult
    {
        private readonly object state;
        private object value;
        private Exception error;
        private WaitHandle waitHandle;

        private CompletedResult(object state)
        {
            this.state = state;
        }

        public static IAsyncResult Run(Func<object> work, AsyncCallback callback, object state)
        {
            CompletedResult result = new CompletedResult(state);
            try
            {
                result.value = work();
            }
            catch (Exception e)
            {
                result.error = e;
            }
            if (callback != null)
                callback(result);
            return result;
        }

        public static object End(IAsyncResult result)
        {
            CompletedResult done = (CompletedResult)result;
            if (done.error != null)
                throw done.error;
            return done.value;
        }

        public object AsyncState { get { return state; } }

        public WaitHandle AsyncWaitHandle
        {
            get
            {
                lock (this)
                {
                    if (waitHandle == null)
                        waitHandle = new ManualResetEvent(true);
                    return waitHandle;
                }
            }
        }

        public bool CompletedSynchronously { get { return true; } }

        public bool IsCompleted { get { return true; } }
    }
}
