/*
 * Backs the support page: it shows five labelled fields (message, contact, email, phone and web
 * address) filled from the app settings. Each field is wired to one command, which passes the
 * field it is executed with to the entity action service. The list is built first in the
 * constructor from whatever settings are present. It is built again during initialization if
 * fetching support info returns true within the configured network timeout. Opening the page is
 * logged to analytics after that fetch, and disposing also disposes the busy view model given to
 * the constructor.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Analytics;
using CalreMex.EvneRo.Common.Entities;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Localization;

namespace CalreMex.EvneRo.ViewModels
{
    public class SupportViewModel : ViewModel<ViewArgs, ViewState>
    {
        private readonly ISettingsService settingsService;
        private readonly ISupportInfoService supportInfoService;
        private readonly IAnalyticsService analyticsService;

        private IList<DataFieldItem> fields;

        public SupportViewModel(IAppLifetimeService appLifetimeService, IAppStateService appStateService, ISettingsService settingsService, ISupportInfoService supportInfoService, IEntityActionService entityActionService, IAnalyticsService analyticsService, BusyViewModel busyViewModel, NavigationViewModel navigationViewModel)
        : base(appLifetimeService, appStateService)
        {
            this.settingsService = settingsService;
            this.supportInfoService = supportInfoService;
            this.analyticsService = analyticsService;

            BusyViewModel = busyViewModel;
            NavigationViewModel = navigationViewModel;

            Title = LocalizedResources.SupportView_Title;

            // The command must exist before GetDataFields runs, because each built item copies
            // FieldSelectedCommand; building the list first would leave every item's Command null.
            FieldSelectedCommand = new Command<DataField>(
                async (field) => await entityActionService.ActionDataFieldAsync(field));

            Fields = GetDataFields();
        }

        public BusyViewModel BusyViewModel { get; }

        public NavigationViewModel NavigationViewModel { get; }

        public Command<DataField> FieldSelectedCommand { get; }

        public IList<DataFieldItem> Fields
        {
            get => fields;
            set => Set(nameof(Fields), ref fields, value);
        }

        protected override async Task OnInitializeAsync()
        {
            // NetworkCheckTimeout is read as seconds, so a value of 10 cancels the token ten
            // seconds after this line.
            var cancellationTokenSource = new CancellationTokenSource(TimeSpan.FromSeconds(settingsService.AppConfiguration.NetworkCheckTimeout));

            if (await supportInfoService.GetSupportInfoAsync(cancellationTokenSource.Token))
            {
                // The list is rebuilt rather than edited so that its items read the settings
                // values present after the fetch, and the new list goes out through the Fields
                // setter.
                Fields = GetDataFields();
            }

            // Logged whether or not the fetch returned true, as long as it completed without
            // throwing.
            analyticsService.LogEvent(new OpenSupportPage());
        }

        protected override void OnDisposing()
        {
            BusyViewModel?.Dispose();
        }

        private IList<DataFieldItem> GetDataFields() => new List<DataFieldItem>
        {
            new DataFieldItem
            {
                FieldType = DataFieldType.Text,
                Label = LocalizedResources.SupportView_MessageLabel,
                Value = settingsService.AppSettings.SupportText,
                Command = FieldSelectedCommand
            },
            new DataFieldItem
            {
                FieldType = DataFieldType.Text,
                Label = LocalizedResources.SupportView_ContactLabel,
                Value = settingsService.AppSettings.SupportContact,
                Command = FieldSelectedCommand
            },
            new DataFieldItem
            {
                FieldType = DataFieldType.EmailAddress,
                Label = LocalizedResources.SupportView_EmailLabel,
                Value = settingsService.AppSettings.SupportEmail,
                Command = FieldSelectedCommand
            },
            new DataFieldItem
            {
                FieldType = DataFieldType.Telephone,
                Label = LocalizedResources.SupportView_PhoneLabel,
                Value = settingsService.AppSettings.SupportPhone,
                Command = FieldSelectedCommand
            },
            new DataFieldItem
            {
                FieldType = DataFieldType.WebAddress,
                Label = LocalizedResources.SupportView_UrlLabel,
                Value = settingsService.AppSettings.SupportUrl,
                Command = FieldSelectedCommand
            }
        };
    }
}
