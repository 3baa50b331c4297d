/*
 * Runs a function on the main thread through Device.BeginInvokeOnMainThread and returns a task
 * that completes with the function's result or faults with its exception.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

namespace App.Platform.Extensions {
    public static class TaskExtensions
    {
        public static Task<T> BeginInvokeOnMainThreadAsync<T>(this Func<T> func)
        {
            TaskCompletionSource<T> tcs = new TaskCompletionSource<T>();

            Device.BeginInvokeOnMainThread(() => {
                try {
                    var result = func.Invoke();
                    tcs.SetResult(result);
                }
                catch (Exception e) {
                    tcs.SetException(e);
                }
            });

            return tcs.Task;
        }
    }
}
