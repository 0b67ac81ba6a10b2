/*
 * A single progress dialog with indeterminate and cancelable variants, where cancelable ones take
 * an onCancel action, SetProgress updates the value and HideDialog closes it.
 */
using SharedClasses.DependencyResolver;
using System;
namespace Mobile.MobileDependencyServices
{
    public interface IProgressDialog: IDependencyService
    {
        void ShowCancelableProgressDialog(string title, string message, Action onCancel);
        void ShowIndeterminateProgressDialog();
        void ShowIndeterminateProgressDialog(string title);
        void ShowIndeterminateCancelableProgressDialog(string title, string message, Action onCancel);
        void HideDialog();
        void SetProgress(float progress);
    }
}
