// Stand-in for Mono.Android's Android.Views, Android.Widget and Android.Graphics: windows, the views the renderers style, colours and bitmaps.
using System;
using Android.Content;
using Android.Graphics;

namespace Android.Views
{
    [Flags]
    public enum WindowManagerFlags
    {
        TranslucentStatus = 0x04000000,
        DrawsSystemBarBackgrounds = unchecked((int)0x80000000)
    }

    [Flags]
    public enum GravityFlags
    {
        Left = 3,
        Right = 5
    }

    /// <summary>
    /// An activity's window: its flags and the status-bar colour, printed when set.
    /// </summary>
    public class Window : Java.Lang.Object
    {
        public WindowManagerFlags Flags { get; private set; }

        public Color StatusBarColor { get; private set; }

        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;

        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;

        public void SetStatusBarColor(Color color)
        {
            StatusBarColor = color;
            Console.WriteLine($"[Android] status bar colour {color}");
        }
    }

    public class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public Color? BackgroundColor { get; private set; }

        public virtual void SetBackgroundColor(Color color) => BackgroundColor = color;
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class TextView : View
    {
        public TextView(Context context) : base(context)
        {
        }

        /// <summary>
        /// Defaults to Left in this stub, unlike Android, where a new TextView starts with top and
        /// start gravity.
        /// </summary>
        public GravityFlags Gravity { get; set; } = GravityFlags.Left;
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public class SearchView : View
    {
        public SearchView(Context context) : base(context)
        {
        }
    }
}

namespace Android.Graphics
{
    using Android.Content.Res;

    /// <summary>
    /// An ARGB colour.
    /// </summary>
    public readonly struct Color : IEquatable<Color>
    {
        readonly int _argb;

        public Color(byte r, byte g, byte b, byte a = 255)
        {
            _argb = a << 24 | r << 16 | g << 8 | b;
        }

        public bool Equals(Color other) => _argb == other._argb;
        public override bool Equals(object obj) => obj is Color other && Equals(other);
        public override int GetHashCode() => _argb;

        public override string ToString() => $"#{_argb:X8}";
    }

    public class Bitmap : Java.Lang.Object
    {
        internal Bitmap()
        {
        }
    }

    public static class BitmapFactory
    {
        /// <summary>
        /// Ignores both arguments and always returns a new empty Bitmap, unlike Android, which
        /// decodes the resource and returns null when it cannot be decoded.
        /// </summary>
        public static Bitmap DecodeResource(Resources resources, int id) => new Bitmap();
    }
}
