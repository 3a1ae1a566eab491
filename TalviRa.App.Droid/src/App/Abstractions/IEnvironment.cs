using System.Drawing;

namespace TalviRa.App.Abstractions
{
    /// <summary>
    /// Platform look the shared app sets.
    /// </summary>
    public interface IEnvironment
    {
        void SetStatusBarColor(Color color, bool darkStatusBarTint);
    }
}
