using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Extensions;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Localization;
using System;
using System.Threading.Tasks;

namespace CalreMex.EvneRo.ViewModels
{
	/// <summary>
	/// Runs sign-on in an embedded browser; the browser must return to the auth service URL
	/// carrying this instance's token before the app authenticates.
	/// </summary>
	public class ExternalSignInViewModel : ViewModel<ViewArgs, ViewState>
	{
		private const string AuthServiceMethod = "/app.ashx?";
		private const string SsoXamarinTokenParameter = "SsoXamarinToken";
		private const string SuccessfulParameter = "Successful";
		private const string SuccessfulValue = "Successful";

		private readonly IAuthenticationService authenticationService;
		private readonly IViewDescriptorFactory viewDescriptorFactory;
		private readonly INavigationService navigationService;

		private string progressText;
		private readonly string authServiceUrl;
		private readonly string authToken;

		public ExternalSignInViewModel(
			IAppLifetimeService appLifetimeService,
			IAppStateService appStateService,
			IViewDescriptorFactory viewDescriptorFactory,
			INavigationService navigationService,
			ISettingsService settingsService,
			IAuthenticationService authenticationService,
			BusyViewModel busyViewModel,
			MenuViewModel menuViewModel) : base(appLifetimeService, appStateService)
		{
			// Init the services
			this.authenticationService = authenticationService;
			this.viewDescriptorFactory = viewDescriptorFactory;
			this.navigationService = navigationService;

			// Init the start url
			authServiceUrl = settingsService.AppSettings.BaseUrl + settingsService.AppConfiguration.MobileWebSitePath;
			// A new token per instance, without dashes, so only a return carrying this token
			// counts as this sign-in.
			authToken = Guid.NewGuid().ToString().Replace("-", String.Empty);
			// Example shape: base URL + site path + "/app.ashx?SsoXamarinToken=" + 32 hex
			// characters.
			StartUrl = $"{authServiceUrl}{AuthServiceMethod}{SsoXamarinTokenParameter}={authToken}";

			// Set the view model for busy state and menu
			BusyViewModel = busyViewModel;
			MenuViewModel = menuViewModel;

			// Init the display strings
			Title = LocalizedResources.SignInView_Title;

			// Init the starting state of the view, which will allow loading content
			BusyViewModel.IsLoading = true;
			ProgressText = LocalizedResources.View_LoadingMessage;

			OnWebViewNavigatingCommand = new Common.Command<string>(OnWebViewNavigating);
			OnWebViewNavigatedCommand = new Common.Command<string>(async (url) => await OnWebViewNavigated(url));
		}

		public BusyViewModel BusyViewModel { get; }

		public MenuViewModel MenuViewModel { get; }

		public Common.Command<string> OnWebViewNavigatingCommand { get; }

		public Common.Command<string> OnWebViewNavigatedCommand { get; }

		public string StartUrl { get; }

		public string ProgressText
		{
			get => progressText;
			set => Set(nameof(ProgressText), ref progressText, value);
		}

		protected override Task OnInitializeAsync()
		{
			// There is nothing to load at initialize
			return Task.FromResult<object>(null);
		}

		protected override void OnDisposing()
		{
			BusyViewModel?.Dispose();
		}

		private void OnWebViewNavigating(string url)
		{
			// Hide the browser while the next page loads; OnWebViewNavigated shows it again, except at the exit, where the sign-in follows
			BusyViewModel.IsLoading = true;
		}

		private async Task OnWebViewNavigated(string url)
		{
			var hostType = GetHostType(url);

			// Hide the browser, so the new content can appear on open, but not at complete so the user is given feedback that the login pass/fail succeeded
			if (hostType != HostType.Exit)
			{
				BusyViewModel.IsLoading = false;
			}

			// Sign in, if this is the exit
			if (hostType == HostType.Exit)
			{
				await SignInAsync();
			}
		}

		private HostType GetHostType(string url)
		{
			// Validate the base url in the received url
			if (string.IsNullOrWhiteSpace(url) ||
				!url.StartsWith(authServiceUrl, StringComparison.OrdinalIgnoreCase))
			{
				return HostType.Unknown;
			}

			// Parse the query string
			var queryValues = url.ParseQueryString();
			if (queryValues == null)
			{
				return HostType.Unknown;
			}

			// If the values are successful
			var tokenValue = queryValues.GetValue(SsoXamarinTokenParameter);
			// A missing or different token gives Unknown, so the URL is not treated as this
			// sign-in's start or exit.
			if (!tokenValue?.Equals(authToken, StringComparison.OrdinalIgnoreCase) ?? true)
			{
				return HostType.Unknown;
			}
			var successValue = queryValues.GetValue(SuccessfulParameter);
			// A matching token marks Exit only when "Successful" equals the expected value;
			// otherwise it is the Start page.
			return successValue?.Equals(SuccessfulValue, StringComparison.OrdinalIgnoreCase) ?? false ? HostType.Exit : HostType.Start;
		}

		private async Task SignInAsync()
		{
			try
			{
				if (!await BusyViewModel.StartLoadingAsync(true))
				{
					return;
				}

				// Display that we are authenticating with the server
				ProgressText = LocalizedResources.ExternalSignInView_AuthenticatingLabel;

				// Authenticate with the server
				var isAuthenticated = await authenticationService.AuthenticateExternallyAsync(authToken);

				// Set the home page, if signed in
				if (isAuthenticated)
				{
					var viewDescriptor = viewDescriptorFactory.GetHomeViewDescriptor();
					await navigationService.RedirectAsync(viewDescriptor);
				}
				// Set the login page, if not signed in
				else
				{
					var viewDescriptor = viewDescriptorFactory.GetExternalSignInViewDescriptor();
					// A failed sign-in reopens this view and clears the back stack, so a new view
					// model and token are created.
					await navigationService.NavigateAndClearAsync(viewDescriptor);
				}
			}
			finally
			{
				BusyViewModel.FinishLoading();
			}
		}

		private enum HostType
		{
			Unknown,
			Start,
			Exit
		}
	}
}
