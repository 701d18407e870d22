/*
 * Starts the Forms app: the constructor loads its XAML, then runs the service locator's async
 * initialization before returning. The sleep and resume hooks forward those events to the
 * app-lifetime service on every platform except iOS.
 */
using System;
using System.Threading.Tasks;

using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Forms.Services;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

// Every XAML file of this assembly is compiled by XamlC.
[assembly: XamlCompilation(XamlCompilationOptions.Compile)]

namespace CalreMex.EvneRo.Forms
{
	public partial class App : Application
	{
		public App()
		{
			InitializeComponent();

			try
			{
				AsyncHelpers.RunSynchronously(async () => await ServiceLocator.Instance.InitializeAsync().ConfigureAwait(continueOnCapturedContext: false));
			}
			catch (AggregateException ex)
			{
				Console.WriteLine(ex);
				// Rethrowing after logging lets the startup failure propagate out of the
				// constructor.
				throw;
			}
		}

		protected override void OnSleep()
		{
			switch (Device.RuntimePlatform)
			{
				case Device.iOS:
					{
						break;
					}
				default:
					{
						// The null-conditional call skips the notice when no IAppLifetimeService
						// is resolved.
						Services.ServiceLocator.Instance.Resolve<IAppLifetimeService>()?.RegisterApplicationSuspending();

						break;
					}
			}
		}

		protected override void OnResume()
		{
			switch (Device.RuntimePlatform)
			{
				case Device.iOS:
					{
						break;
					}
				default:
					{
						Services.ServiceLocator.Instance.Resolve<IAppLifetimeService>()?.RegisterApplicationResuming();

						break;
					}
			}
		}
	}
}
