/*
 * Right-aligns the text of every Forms Picker on Android. It sets the native control's gravity
 * after the base renderer has created the control, and skips the change when no control exists.
 */
using Android.Content;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Picker), typeof(TalviRa.App.Droid.Renderers.RightAlignedPickerRenderer))]

namespace TalviRa.App.Droid.Renderers
{
    public class RightAlignedPickerRenderer: PickerRenderer
    {
        public RightAlignedPickerRenderer(Context context) : base(context)
        {
        }
        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                Control.Gravity = GravityFlags.Right;
            }
        }
    }
}
