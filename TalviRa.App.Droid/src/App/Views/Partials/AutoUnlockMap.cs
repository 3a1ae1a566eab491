using System;
using TalviRa.App.Models;
using Xamarin.Forms;
using Region = TalviRa.App.Models.Region;

namespace TalviRa.App.Views.Partials
{
    /// <summary>
    /// A map showing the auto-unlock region of a lock; RegionChanged is raised whenever Region is
    /// set to a different value.
    /// </summary>
    public class AutoUnlockMap : Xamarin.Forms.Maps.Map
    {
        public static readonly BindableProperty RegionProperty = BindableProperty.Create(
            nameof(Region), typeof(Region), typeof(AutoUnlockMap),
            propertyChanged: (bindable, oldValue, newValue) => ((AutoUnlockMap)bindable).RegionChanged?.Invoke(bindable, EventArgs.Empty));

        public event EventHandler RegionChanged;

        public Region Region
        {
            get => (Region)GetValue(RegionProperty);
            set => SetValue(RegionProperty, value);
        }
    }
}
