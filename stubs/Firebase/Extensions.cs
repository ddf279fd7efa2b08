// Stand-in for Firebase's task extension (Firebase.Extensions): ContinueWithOnMainThread runs the
// continuation on the main loop once the task has completed.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        public static Task ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> continuation)
        {
            TaskCompletionSource<bool> done = new TaskCompletionSource<bool>();
            task.ContinueWith(t => EngineLoop.Post(() =>
            {
                try
                {
                    continuation(t);
                    done.SetResult(true);
                }
                catch (Exception e)
                {
                    done.SetException(e);
                    throw;
                }
            }), System.Threading.CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
            return done.Task;
        }
    }
}
