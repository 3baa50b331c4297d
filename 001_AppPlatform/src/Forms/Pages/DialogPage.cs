/*
 * Presents a page and awaits its result: PresentAsync stores the intent, runs the load hooks, then
 * waits until derived code completes TaskCompletionSource.
 */
using System;
using System.Threading.Tasks;

namespace App.Platform.Forms.Pages
{
    public abstract class DialogPage<TIntent, TResult> : AsyncPage<TIntent>
    {
        protected TaskCompletionSource<TResult> TaskCompletionSource = new TaskCompletionSource<TResult>();

        public DialogPage()
        {
        }

        public async Task<TResult> PresentAsync(TIntent intent)
        {
            Intent = intent;

            // A failure in any load step goes to OnPageFailed, not the caller, and the result is
            // still awaited.
            try
            {
                OnPageLoading();
                    
                await LoadPageAsync();
                    
                OnPageLoaded();
            }
            catch (Exception)
            {
                OnPageFailed();
            }

            return await TaskCompletionSource.Task;
        }
    }
}
