/*
 * Lets code on any thread queue UI changes, such as adding children, setting images, toggling
 * visibility, editing collections or running arbitrary actions, and then runs them on the UI
 * thread. Each entry point enqueues a typed action object and, unless a drain is already running,
 * asks the UI thread to call CheckActions. CheckActions holds a one-slot semaphore while it
 * dequeues and dispatches by exact type until the queue is empty, then releases it and reschedules
 * itself if items arrived after the loop ended. WaitForFinish lets background threads sleep for a
 * time that grows while actions are pending.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Xamarin.Forms;
using Mobile.MobileDependencyServices;
using System.Threading;
using SharedClasses;
using Mobile.ViewModels;
using System.Collections.Concurrent;

namespace Mobile.Helper
{
	internal static class GuiThread
	{
		private static IUIThread uiThread = DependencyResolver.Resolver.Resolve<IUIThread> ();
		/// <summary>
		/// Counts consecutive WaitForFinish checks that found pending actions; it is set back to
		/// zero once a check finds the queue empty.
		/// </summary>
		internal static int queueWasFullCounter;
		/// <summary>
		/// A count of 1 means no drain is running. Enqueuers read it to skip redundant UI-thread
		/// invocations, and CheckActions uses it to avoid running a second drain.
		/// </summary>
		private static readonly SemaphoreSlim locker = new SemaphoreSlim(1, 1);

		/// <summary>
		/// CheckActions dispatches on the exact runtime type, so a subclass of a concrete action
		/// would reach the InvalidOperationException branch.
		/// </summary>
		private abstract class ActionOption
		{
		}
		#region ActionObjects
		private class AddViewChildAction : ActionOption
		{
			internal IList<View> children;

			internal View toAdd;

		}
		private class SetImageSourceAction : ActionOption
		{
			internal Image img;

			internal ImageSource imgSrc;

			internal bool fadeIn;
		}

		private class RunCustomAction : ActionOption
		{
			internal Action action;

		}
		private class RemoveCollectionItemAction : ActionOption
		{
			internal SelectableCollection collection;

			internal IEnumerable<string> idsToRemove;

		}
		private class AddCollectionItemAction : ActionOption
		{
			internal SelectableCollection collection;

			internal BaseViewModel[] toAdd;

		}
		private class ChangeVisibilityAction : ActionOption
		{
			internal VisualElement element;

			internal bool visible;

			internal Action<object> callback;
		}

		#endregion
		/// <summary>
		/// A concurrent FIFO queue lets producers on any thread enqueue, and actions run in the
		/// order they were enqueued.
		/// </summary>
		private static readonly ConcurrentQueue<ActionOption> queuedActions = new ConcurrentQueue<ActionOption> ();

		public static void SetImageSource(Image img, ImageSource src, bool fadeIn)
		{
			queuedActions.Enqueue (new SetImageSourceAction {
				img = img,
				imgSrc = src,
				fadeIn = fadeIn
			});
			// While a drain holds the semaphore, this action is picked up by that drain's loop or
			// by the re-invoke at its end.
			if (locker.CurrentCount > 0) {
				uiThread.Invoke (CheckActions);
			}
		}

		public static void AddViewChild (IList<View> children, View toAdd)
		{
			queuedActions.Enqueue (new AddViewChildAction {
				children = children,
				toAdd = toAdd,
			});
			if (locker.CurrentCount > 0) {
				uiThread.Invoke (CheckActions);
			}
		}

		/// <summary>
		/// A null element is ignored: nothing is queued and the callback never runs.
		/// </summary>
		internal static void ChangeVisibility(VisualElement element, bool isVisible, Action<object> callback = null)
		{
			if (element != null) {
				queuedActions.Enqueue (new ChangeVisibilityAction {
					element = element,
					visible = isVisible,
					callback = callback
				});
				if (locker.CurrentCount > 0) {
					uiThread.Invoke (CheckActions);
				}
			}
		}


		/// <summary>
		/// This only delays the caller and never waits for the queue to drain. On an empty queue
		/// the counter is reset and the call sleeps 10 × max(10, 0) = 100 ms. With pending actions
		/// the counter becomes 1 and the call sleeps 10 ms and then 100 ms. After 15 busy calls in
		/// a row, the middle sleep grows to 150 ms.
		/// </summary>
		internal static void WaitForFinish()
		{
			if (queuedActions.Count > 0) {
				if (queuedActions.Count > 0) {
					queueWasFullCounter++;
					System.Threading.Thread.Sleep (10);
				}
			} else {
				queueWasFullCounter = 0;
			}
			System.Threading.Thread.Sleep (10 * Math.Max(10, queueWasFullCounter));
			if (queuedActions.Count > 0) {
				if (queuedActions.Count > 0) {
					queueWasFullCounter++;
					System.Threading.Thread.Sleep (10);
				}
			} else {
				queueWasFullCounter = 0;
			}
		}

		internal static void ExecuteCustomAction(Action action)
		{
			queuedActions.Enqueue (new RunCustomAction {
				action = action
			});
			if (locker.CurrentCount > 0) {
				uiThread.Invoke (CheckActions);
			}
		}

		internal static void RemoveCollectionItems(SelectableCollection collection, IEnumerable<string> idsToRemove)
		{
			queuedActions.Enqueue (new RemoveCollectionItemAction {
				collection = collection,
				idsToRemove = idsToRemove
			});
			if (locker.CurrentCount > 0) {
				uiThread.Invoke (CheckActions);
			}
		}

		internal static void AddCollectionItems(SelectableCollection collection, IEnumerable<BaseViewModel> toAdd)
		{
			// ToArray evaluates the sequence now, on the caller's thread, so a deferred query is
			// not evaluated later on the UI thread.
			queuedActions.Enqueue (new AddCollectionItemAction {
				collection = collection,
				toAdd = toAdd.ToArray()
			});
			if (locker.CurrentCount > 0) {
				uiThread.Invoke (CheckActions);
			}
		}

		/// <summary>
		/// Under the collection's ListLock, this finds the first item with each id and removes them
		/// only afterwards, so the collection is never changed while it is being enumerated. Ids
		/// with no match are skipped, and a repeated id adds the same item twice to the removal
		/// list.
		/// </summary>
		private static void HandleRemoveCollectionItemAction(RemoveCollectionItemAction removeCollectionItemAction)
		{
			lock (removeCollectionItemAction.collection.ListLock) {
				List<BaseViewModel> itemsToRemove = new List<BaseViewModel> ();
				foreach (string id in removeCollectionItemAction.idsToRemove) {
					foreach (var instanceInfo in removeCollectionItemAction.collection) {
						if (instanceInfo.Id == id) {
							itemsToRemove.Add (instanceInfo);
							break;
						}
					}
				}
				foreach (var itemToRemove in itemsToRemove) {
					removeCollectionItemAction.collection.Remove (itemToRemove);
				}
			}
		}

		/// <summary>
		/// Existing items with the same Id get SetData only when Equals reports a difference, and
		/// unknown items are inserted in sorted position. The last inserted item marked Focused
		/// becomes the scroll target.
		/// </summary>
		private static void HandleAddCollectionItemAction(AddCollectionItemAction addCollectionItemAction)
		{
			BaseViewModel scrollTo = null;
			lock (addCollectionItemAction.collection.ListLock) {
				for (int i = 0; i < addCollectionItemAction.toAdd.Length; i++) {
					var inst = addCollectionItemAction.toAdd [i];
					bool foundInst = false;
					foreach (var found in addCollectionItemAction.collection) {
						if (found.Id == inst.Id) {
							if (!found.Equals (inst)) {
								found.SetData (inst);
							}
							foundInst = true;
							break;
						}
					}
					if (!foundInst) {
						addCollectionItemAction.collection.InsertSorted (inst);
						if (inst.Focused) {
							scrollTo = inst;
						}
					}
				}
			}
			if (scrollTo != null) {
				// Scrolling is deferred to a pool thread after WaitForFinish and runs outside the
				// list lock.
				ThreadPool.QueueUserWorkItem (delegate {
					WaitForFinish ();
					addCollectionItemAction.collection.View.ScrollTo (scrollTo);
				});
			}
		}

		private static void CheckActions()
		{
			// Returns at once if another drain already holds the semaphore, for example when a
			// custom action runs while a drain is in progress.
			if (locker.CurrentCount == 0)
				return;
			locker.Wait ();
			ActionOption action;
			try {
			while (queuedActions.TryDequeue(out action)) {
				if (action.GetType () == typeof(AddViewChildAction)) {
					var setAction = (AddViewChildAction)action;
					setAction.children.Add (setAction.toAdd);
				} else if (action.GetType () == typeof(SetImageSourceAction)) {
					var setAction = (SetImageSourceAction)action;
					setAction.img.Source = setAction.imgSrc;
					// A null source hides the image by setting opacity 0, and a real source is
					// shown either with a fade or at once.
					if (setAction.imgSrc != null) {
						if (setAction.fadeIn) {
							setAction.img.FadeTo (1);
						} else {
							setAction.img.Opacity = 1;
						}
					} else {
						setAction.img.Opacity = 0;
					}
				} else if (action.GetType () == typeof(RemoveCollectionItemAction)) {
					var removeCollectionItemAction  = (RemoveCollectionItemAction)action;
					HandleRemoveCollectionItemAction (removeCollectionItemAction);
				} else if (action.GetType () == typeof(AddCollectionItemAction)) {
					var addCollectionItemAction  = (AddCollectionItemAction)action;
					HandleAddCollectionItemAction (addCollectionItemAction);
				} else if (action.GetType () == typeof(ChangeVisibilityAction)) {
					// A NullReferenceException here is swallowed so the remaining queued actions
					// still run.
					try {
						var setAction = (ChangeVisibilityAction)action;
						setAction.element.IsVisible = setAction.visible;
						if (setAction.callback != null) {
							// The callback runs on a pool thread and receives null as its state
							// argument.
							ThreadPool.QueueUserWorkItem (new WaitCallback (setAction.callback));
						}
					} catch (NullReferenceException) {
					}
				} else if (action.GetType () == typeof(RunCustomAction)) {
					var runAction = (RunCustomAction)action;
					runAction.action ();
				} else {
					// The finally block still releases the semaphore, and any actions left in the
					// queue wait for the next invocation.
					throw new InvalidOperationException ($"Action type {action.GetType ()} is not handled.");
				}
			}
			} finally {
				locker.Release ();
			}
			// Covers actions enqueued after the loop saw an empty queue but before the release,
			// when their enqueuer found the semaphore taken and did not invoke.
			if (!queuedActions.IsEmpty) {
				uiThread.Invoke (CheckActions);
			}
		}
	}
}
