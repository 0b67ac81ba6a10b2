/*
 * Handle to an active action mode that can be stopped or given a new title.
 */
using System;

namespace Mobile.Interfaces
{
    interface IActionMode
    {
        void Stop();
        void SetTitle(String title);
    }
}
