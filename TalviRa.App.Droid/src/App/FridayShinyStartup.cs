using Microsoft.Extensions.DependencyInjection;
using Shiny;

namespace TalviRa.App
{
    /// <summary>
    /// Shiny's start-up. Shiny and Prism share one container, into which AndroidInitializer and
    /// MainApplication register what Shiny uses (the Bluetooth manager, the logger, the geofence
    /// delegate), so Shiny needs nothing more here.
    /// </summary>
    public class FridayShinyStartup : ShinyStartup
    {
        public override void ConfigureServices(IServiceCollection services)
        {
        }
    }
}
