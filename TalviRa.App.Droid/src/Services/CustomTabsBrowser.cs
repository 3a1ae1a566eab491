using System;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using AndroidX.Browser.CustomTabs;
using TalviRa.App.Droid.Activities;
using IdentityModel.OidcClient.Browser;
using Plugin.CurrentActivity;

namespace TalviRa.App.Droid.Services
{
    /// <summary>
    /// Runs the OIDC browser step in a Custom Tab. The task completes when OidcCallbackActivity
    /// reports the redirect URL.
    /// </summary>
    public class CustomTabsBrowser : IBrowser
    {
        public Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = new CancellationToken())
        {
            var task = new TaskCompletionSource<BrowserResult>();
            var activity = CrossCurrentActivity.Current.Activity;

            var customActivityManager = new CustomTabsActivityManager(activity);
            var customTabsIntent = new CustomTabsIntent.Builder(customActivityManager.Session)
                .SetShowTitle(true)
                .Build();

            // Unsubscribes itself first, so a later callback cannot complete this task a second
            // time. SetResult would throw on a second call.
            void OnCallback(string url)
            {
                OidcCallbackActivity.Callbacks -= OnCallback;

                customTabsIntent.Dispose();

                task.SetResult(new BrowserResult()
                {
                    Response = url
                });
            }

            // NoHistory keeps the tab off the back stack once sign-in navigates away.
            customTabsIntent.Intent.AddFlags(ActivityFlags.NoHistory);

            // The handler is registered before launching, so a fast redirect is not missed. A
            // sign-in its caller cancels (say, its tab was closed with no redirect) stops waiting
            // and lets go of the handler.
            OidcCallbackActivity.Callbacks += OnCallback;
            cancellationToken.Register(() =>
            {
                OidcCallbackActivity.Callbacks -= OnCallback;
                task.TrySetCanceled(cancellationToken);
            });
            customTabsIntent.LaunchUrl(activity, Android.Net.Uri.Parse(options.StartUrl));

            return task.Task;
        }
    }
}
