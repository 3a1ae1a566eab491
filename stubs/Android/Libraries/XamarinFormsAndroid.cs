// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android, built only for
// MonoAndroid): Forms.Init, FormsAppCompatActivity, ExportRenderer registration and the renderers
// the app derives from, over the real Xamarin.Forms core.
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Widget;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Gives the Forms core its platform services and registers every [assembly: ExportRenderer]
        /// of the loaded assemblies.
        /// </summary>
        public static void Init(Context activity, Bundle bundle)
        {
            if (IsInitialized)
            {
                return;
            }

            Device.PlatformServices = new AndroidPlatformServices(activity);
            DependencyService.Register<ISystemResourcesProvider, AndroidSystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            IsInitialized = true;
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    class AndroidSystemResourcesProvider : ISystemResourcesProvider
    {
        /// <summary>
        /// This returns an empty dictionary, so the Device.Styles keys resolve to nothing. The real
        /// provider fills them with styles from the Android theme.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>
    /// What the Forms core asks of the device. The main thread is the caller's (as in the
    /// Essentials stand-in); there are no animations, native sizes or isolated storage.
    /// </summary>
    class AndroidPlatformServices : IPlatformServices
    {
        static readonly HttpClient Http = new HttpClient();
        readonly Context _context;

        public AndroidPlatformServices(Context context)
        {
            _context = context;
        }

        public bool IsInvokeRequired => false;

        /// <summary>
        /// This is always Light, while the real platform reads the device's night mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(action);

        public Ticker CreateTicker() => throw new NotSupportedException("No animations on this host");

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

        /// <summary>
        /// These are fixed sizes that ignore the element type and useOldSizes. The real platform
        /// works them out from the device instead of using fixed values.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Small => 14,
            NamedSize.Medium => 18,
            NamedSize.Large => 22,
            _ => 14
        };

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Http.GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("No isolated storage on this host");

        public void OpenUriAction(Uri uri) => _context.StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(uri.ToString())));

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            // The callback runs on thread-pool threads, not on the main thread as Forms runs it on
            // Android, and a slow callback can overlap the next tick.
            timer = new Timer(_ =>
            {
                if (!callback())
                {
                    timer.Dispose();
                }
            }, null, interval, interval);
        }

        public void QuitApplication() => (_context as global::Android.App.Activity)?.Finish();

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            => throw new NotSupportedException("No native views on this host");
    }

    /// <summary>
    /// Only NewElement is given here; the real arguments also carry OldElement.
    /// </summary>
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement newElement)
        {
            NewElement = newElement;
        }

        public TElement NewElement { get; }
    }

    public interface IVisualElementRenderer : IRegisterable
    {
        VisualElement Element { get; }

        void SetElement(VisualElement element);
    }

    /// <summary>
    /// A native view that shows a Forms element; SetElement raises OnElementChanged.
    /// </summary>
    public abstract class VisualElementRenderer<TElement> : global::Android.Views.View, IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context)
        {
        }

        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        public void SetElement(VisualElement element)
        {
            Element = (TElement)element;
            OnElementChanged(new ElementChangedEventArgs<TElement>(Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView>
        where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(Context context) : base(context)
        {
        }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control) => Control = control;
    }

    public class SearchBarRenderer : ViewRenderer<SearchBar, SearchView>
    {
        public SearchBarRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && Control == null)
            {
                SetNativeControl(new SearchView(Context));
            }
        }
    }

    public class PickerRenderer : ViewRenderer<Picker, EditText>
    {
        public PickerRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && Control == null)
            {
                SetNativeControl(new EditText(Context));
            }
        }
    }

    public static class Platform
    {
        /// <summary>
        /// Creates the renderer registered for the element's type (or its nearest base) and hands
        /// it the element.
        /// </summary>
        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
        {
            // With no registration this throws, where the real platform falls back to a default
            // renderer.
            var renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(element, context)
                ?? throw new InvalidOperationException("No renderer registered for " + element.GetType());
            renderer.SetElement(element);
            return renderer;
        }
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color color)
            => new global::Android.Graphics.Color((byte)(255 * color.R), (byte)(255 * color.G), (byte)(255 * color.B), (byte)(255 * color.A));
    }

    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        /// <summary>
        /// The layouts OnCreate would inflate for the tab bar and toolbar.
        /// </summary>
        public static int TabLayoutResource { get; set; }

        public static int ToolbarResource { get; set; }

        /// <summary>
        /// This only prints. The real method makes the application current and shows its main page.
        /// </summary>
        protected void LoadApplication(Application application)
        {
            Console.WriteLine($"[Android] {GetType().Name} shows {application.GetType().Name}");
        }
    }
}
