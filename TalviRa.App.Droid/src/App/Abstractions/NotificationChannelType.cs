using System.ComponentModel;
using System.Reflection;

namespace TalviRa.App.Abstractions
{
    /// <summary>
    /// The name is both the Android channel id and the name users see; the description is the
    /// channel's description.
    /// </summary>
    public enum NotificationChannelType
    {
        [Description("General notifications")]
        General
    }

    public static class NotificationChannelTypeExtensions
    {
        /// <summary>
        /// The value's [Description] text, or its name when it has none.
        /// </summary>
        public static string Description(this NotificationChannelType channel)
            => typeof(NotificationChannelType).GetField(channel.ToString())?.GetCustomAttribute<DescriptionAttribute>()?.Description
               ?? channel.ToString();
    }
}
