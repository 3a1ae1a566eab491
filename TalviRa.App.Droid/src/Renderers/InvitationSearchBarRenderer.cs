/*
 * Gives every Forms SearchBar on Android the app's SecondaryBackgroundColor, looked up by key, as
 * its native background. The colour is applied when the element is set up, and only once a native
 * control exists.
 */
using Android.Content;

using TalviRa.App.Resources;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(SearchBar), typeof(TalviRa.App.Droid.Renderers.InvitationSearchBarRenderer))]

namespace TalviRa.App.Droid.Renderers
{
    internal class InvitationSearchBarRenderer : SearchBarRenderer
    {
        public InvitationSearchBarRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
        {
            base.OnElementChanged(e);

            if (Control is not null)
            {
                var color = Colors.Get("SecondaryBackgroundColor").ToAndroid();
                Control.SetBackgroundColor(color);
            }
        }
    }
}
