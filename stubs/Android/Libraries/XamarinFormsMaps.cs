// Stand-in for Xamarin.Forms.Maps and its Android renderer (not served): the Map view and a
// MapRenderer whose NativeMap is the Google Play services stand-in's map.
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.OS;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms.Maps
{
    public class Map : View
    {
    }
}

namespace Xamarin.Forms.Maps.Android
{
    public class MapRenderer : ViewRenderer<Map, MapView>
    {
        public MapRenderer(Context context) : base(context)
        {
        }

        protected GoogleMap NativeMap => Control?.Map;

        protected override void OnElementChanged(ElementChangedEventArgs<Map> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && Control == null)
            {
                SetNativeControl(new MapView(Context));
            }
        }
    }
}

namespace Xamarin
{
    public static class FormsMaps
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// The stand-in map needs no map services loaded.
        /// </summary>
        public static void Init(Activity activity, Bundle bundle)
        {
            IsInitialized = true;
        }
    }
}
