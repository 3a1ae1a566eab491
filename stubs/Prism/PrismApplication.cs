// Stand-in for Prism.Forms' application classes (Prism.PrismApplicationBase, the container-specific
// PrismApplication and IPlatformInitializer): registration runs the platform initializer, then the
// app's RegisterTypes, into the one container that Shiny's stand-in also reads.
using Prism.Ioc;
using Prism.Services;

namespace Prism
{
    /// <summary>
    /// Registers the services that only the platform head can provide.
    /// </summary>
    public interface IPlatformInitializer
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
    }

    /// <summary>
    /// A Forms application whose services come from the shared container.
    /// </summary>
    public abstract class PrismApplicationBase : Xamarin.Forms.Application
    {
        /// <summary>
        /// The running application; set when it is created.
        /// </summary>
        public static new PrismApplicationBase Current => (PrismApplicationBase)Xamarin.Forms.Application.Current;

        public IContainerProvider Container { get; }

        /// <summary>
        /// Registers Prism's own services, then the platform's, then the app's, and finally calls
        /// OnInitialized.
        /// </summary>
        protected PrismApplicationBase(IPlatformInitializer initializer)
        {
            var container = new SharedContainer();
            Container = container;
            container.RegisterSingleton<IPageDialogService, PageDialogService>();
            initializer?.RegisterTypes(container);
            RegisterTypes(container);
            OnInitialized();
        }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();
    }

    /// <summary>
    /// The application base an app derives from.
    /// </summary>
    public abstract class PrismApplication : PrismApplicationBase
    {
        protected PrismApplication(IPlatformInitializer initializer) : base(initializer)
        {
        }
    }
}
