/*
 * Runs an action after a delay without blocking the caller. Because the method is async void, the
 * caller gets no task to await.
 */
namespace Mobile.Helper
{
    using System;
    using System.Threading.Tasks;

    static class PauseAndExecuter
    {
        internal static async void Execute(Action action, int timeoutInMilliseconds)
        {
            // Wait for touch feedback
            await Task.Delay(timeoutInMilliseconds);

            // Show details
            action();
        }
    }
}
