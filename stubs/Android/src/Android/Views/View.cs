// Stand-in for the Android host: android.view views. A view keeps what is set on it (listeners,
// children, layout parameters) so that a device program can list it and fire its click listeners;
// there is no drawing and no layout. Layouts are inflated from the app's layout files.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Views.Animations;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public virtual Resources Resources
        {
            get { return Context == null ? Resources.System : Context.Resources; }
        }

        public const int NoId = -1;

        public int Id { get; set; } = NoId;

        public IViewParent Parent { get; internal set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public bool Clickable { get; set; }

        public bool LongClickable { get; set; }

        public IOnClickListener OnClickListener { get; private set; }

        public IOnLongClickListener OnLongClickListener { get; private set; }

        public event EventHandler Click;

        public event EventHandler<LongClickEventArgs> LongClick;

        public event EventHandler<TouchEventArgs> Touch;

        public event EventHandler<GenericMotionEventArgs> GenericMotion;

        public void SetOnClickListener(IOnClickListener listener)
        {
            OnClickListener = listener;
        }

        public void SetOnLongClickListener(IOnLongClickListener listener)
        {
            OnLongClickListener = listener;
        }

        /// <summary>
        /// What a tap does: the click listener, then the Click handlers. False when nothing
        /// listens.
        /// </summary>
        public bool PerformClick()
        {
            bool handled = false;
            if (OnClickListener != null)
            {
                OnClickListener.OnClick(this);
                handled = true;
            }
            if (Click != null)
            {
                Click(this, EventArgs.Empty);
                handled = true;
            }
            return handled;
        }

        /// <summary>
        /// What a long press does: the LongClick handlers, then the long-click listener, until one
        /// of them consumes it.
        /// </summary>
        public bool PerformLongClick()
        {
            if (LongClick != null)
            {
                var args = new LongClickEventArgs(true);
                LongClick(this, args);
                if (args.Handled)
                {
                    return true;
                }
            }
            return OnLongClickListener != null && OnLongClickListener.OnLongClick(this);
        }

        public virtual T FindViewById<T>(int id) where T : View
        {
            return Id == id ? this as T : null;
        }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
        }

        public void SetBackgroundColor(Color color)
        {
        }

        public void SetBackgroundResource(int resid)
        {
        }

        public void SetMinimumWidth(int minWidth)
        {
        }

        /// <summary>
        /// Padding is dropped here, unlike Android, which stores it on the view.
        /// </summary>
        public void SetPadding(int left, int top, int right, int bottom)
        {
        }

        public void StartAnimation(Animation animation)
        {
        }

        public interface IOnClickListener : Runtime.IJavaObject
        {
            void OnClick(View v);
        }

        public interface IOnLongClickListener : Runtime.IJavaObject
        {
            bool OnLongClick(View v);
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }

        public class TouchEventArgs : EventArgs
        {
            public MotionEvent Event { get; }
        }

        public class GenericMotionEventArgs : EventArgs
        {
            public MotionEvent Event { get; }
        }
    }

    public interface IViewParent : Runtime.IJavaObject
    {
        IViewParent Parent { get; }
    }

    public class ViewGroup : View, IViewParent
    {
        private readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public DescendantFocusability DescendantFocusability { get; set; }

        public int ChildCount
        {
            get { return children.Count; }
        }

        public View GetChildAt(int index)
        {
            return index >= 0 && index < children.Count ? children[index] : null;
        }

        public void AddView(View child)
        {
            // The child's current parent is not checked here; Android throws IllegalStateException
            // for a child that already has one.
            children.Add(child);
            child.Parent = this;
        }

        public void RemoveView(View view)
        {
            if (children.Remove(view))
            {
                view.Parent = null;
            }
        }

        public override T FindViewById<T>(int id)
        {
            T found = base.FindViewById<T>(id);
            for (int i = 0; found == null && i < children.Count; i++)
            {
                found = children[i].FindViewById<T>(id);
            }
            return found;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            /// <summary>
            /// Width and height are not kept here, whereas Android stores them in the Width and
            /// Height fields.
            /// </summary>
            public LayoutParams(int width, int height)
            {
            }
        }
    }

    public class ContextThemeWrapper : ContextWrapper
    {
    }

    /// <summary>
    /// Makes views from the app's layout resources: the layout files that the device keeps in its
    /// Resources/layout folder, named as in the app's Resource class. Each element becomes the
    /// host's view of that class, with its id.
    /// </summary>
    public class LayoutInflater : Java.Lang.Object
    {
        private const string AndroidNamespace = "http://schemas.android.com/apk/res/android";

        protected LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public static LayoutInflater From(Context context)
        {
            return new LayoutInflater(context);
        }

        /// <summary>
        /// The views of the layout; null when the app has no layout of that id.
        /// </summary>
        public View Inflate(int resource, ViewGroup root)
        {
            string name = ResourceName("Layout", resource);
            string path = name == null ? null : System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", "layout", name + ".xml");
            // An unknown layout gives null here; Android throws Resources.NotFoundException.
            if (path == null || !System.IO.File.Exists(path))
            {
                return null;
            }
            View view = Create(System.Xml.Linq.XElement.Load(path));
            if (root != null)
            {
                root.AddView(view);
            }
            // The inflated view is returned even after it was added to root; Android returns root
            // in that case.
            return view;
        }

        private View Create(System.Xml.Linq.XElement element)
        {
            string name = element.Name.LocalName;
            string[] candidates = name.Contains('.') ? new[] { name } : new[] { "Android.Widget." + name, "Android.Views." + name };
            Type type = typeof(View).Assembly.GetTypes().First(t => typeof(View).IsAssignableFrom(t)
                && candidates.Any(candidate => string.Equals(t.FullName, candidate, StringComparison.OrdinalIgnoreCase)));
            var view = (View)Activator.CreateInstance(type, Context);
            // Only the id attribute is read here; Android applies the element's other attributes
            // to the view as well.
            string id = (string)element.Attribute(System.Xml.Linq.XName.Get("id", AndroidNamespace));
            if (id != null)
            {
                view.Id = Resources.System.GetIdentifier(id.Substring(id.IndexOf('/') + 1), "id", null);
            }
            foreach (var child in element.Elements())
            {
                ((ViewGroup)view).AddView(Create(child));
            }
            return view;
        }

        /// <summary>
        /// The name of the app's resource of that kind and id, from its generated Resource class.
        /// </summary>
        private static string ResourceName(string kind, int id)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (System.Reflection.ReflectionTypeLoadException e)
                {
                    types = Array.FindAll(e.Types, t => t != null);
                }
                foreach (var type in types.Where(t => t.Name == "Resource" && t.GetNestedType(kind) != null))
                {
                    var field = type.GetNestedType(kind).GetFields().FirstOrDefault(f => f.IsLiteral && (int)f.GetValue(null) == id);
                    if (field != null)
                    {
                        return field.Name;
                    }
                }
            }
            return null;
        }
    }

    public enum DescendantFocusability
    {
        BlockDescendants = 0x60000
    }

    [Flags]
    public enum GravityFlags
    {
        Right = 0x05,
        CenterVertical = 0x10,
        Center = 0x11
    }
}
