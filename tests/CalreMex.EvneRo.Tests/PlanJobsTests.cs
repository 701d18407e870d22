/*
 * Drives the running Android app end to end through AppDriver, signed in against the fixture's
 * site server, once for the JSON API and once for the XML API as each theory's flag chooses.
 * Private helpers find a row or field in the on-screen ListView, tap it and wait for the page or
 * form load that follows, so each test reads as a chain of navigation steps. The tests share the
 * MainActivity collection fixture, so they run one after another against one activity and one
 * server. Tests that change server data, such as a plan name or a sent message, undo it in a
 * finally block so later tests start from the same data. Device side effects are read from the
 * Context.StartedActivities queue, which tests empty before they expect a new intent.
 */
using System.Linq;
using Android.Content;
using Android.Net;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Entities;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Forms.Services;
using CalreMex.EvneRo.Forms.Views;
using CalreMex.EvneRo.Localization;
using CalreMex.EvneRo.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace CalreMex.EvneRo.Tests
{
    /// <summary>Jobs on the plans: browse, refresh, act on a field, create an incident, notify contacts.</summary>
    [Collection("MainActivity")]
    public class PlanJobsTests
    {
        /// <summary>
        /// Shared by every test in the MainActivity collection; it holds the activity and the site
        /// server the app talks to.
        /// </summary>
        private readonly MainActivityFixture fixture;

        public PlanJobsTests(MainActivityFixture fixture) => this.fixture = fixture;

        /// <summary>Taps the row named <paramref name="name"/> in the page's list and returns the page it opens.</summary>
        private static T Open<T>(string name) where T : Page
        {
            // Kept so the wait after the tap can tell that navigation really happened.
            var page = AppDriver.CurrentPage;
            Assert.True(AppDriver.WaitFor(() =>
            {
                // Every ListView on the page is searched for one whose items include the name, so
                // pages with several lists work; a list with a null ItemsSource, or with no
                // IDataItem, fails the == true test and is skipped.
                var list = AppDriver.Find<ListView>(page).FirstOrDefault(l => l.ItemsSource?.OfType<IDataItem>().Any(x => x.Name == name) == true);
                var items = list?.ItemsSource.OfType<IDataItem>().ToList();
                // Stays -1 when no list matched, because items is then null; the condition is
                // false and WaitFor polls again.
                var index = items?.FindIndex(x => x.Name == name) ?? -1;
                try
                {
                    // The list may be reloaded (new data) between the look and the tap: then look again.
                    if (index >= 0) list.NotifyRowTapped(index, null);
                    // Success is reported only after the tap, so the retry continues while the
                    // name is still absent.
                    return index >= 0;
                }
                catch (System.ArgumentOutOfRangeException)
                {
                    // Only ArgumentOutOfRangeException counts as a stale index worth retrying; any
                    // other exception escapes the lambda.
                    return false;
                }
            }), $"{name} not listed");
            // The tap alone does not prove navigation. Without this wait, WaitForPage<T> could
            // return the old page when it is already a T, as when a list row opens another list
            // page.
            Assert.True(AppDriver.WaitFor(() => AppDriver.CurrentPage != page));
            return AppDriver.WaitForPage<T>();
        }

        /// <summary>Signs in and opens the plan's section; returns the section's list page.</summary>
        private DataItemListView OpenSection(bool json, string section, string plan = "Finance")
        {
            // The json flag picks the API the app signs in with, which is how each theory covers
            // both APIs.
            AppDriver.SignIn(fixture, json);
            Open<DataItemListView>(plan);
            // Two taps: the plan row on the home list, then the section row on the plan's list.
            return Open<DataItemListView>(section);
        }

        /// <summary>Goes back through the breadcrumb menu to the list of <paramref name="name"/>.</summary>
        private static void BackTo(string name)
        {
            AppDriver.TapMenuItem(name);
            // Both the page type and the view model's Title are matched, so the wait ends only on
            // the named list and not on any list page.
            Assert.True(AppDriver.WaitFor(() => AppDriver.CurrentPage is DataItemListView { BindingContext: DataItemListViewModel { Title: var title } } && title == name));
        }

        /// <summary>Opens the item's form and waits until its fields are shown.</summary>
        private static DataItemFormViewModel OpenForm(string name)
        {
            // The cast throws InvalidCastException if the form page is bound to anything other
            // than a DataItemFormViewModel.
            var form = (DataItemFormViewModel)Open<DataItemFormView>(name).BindingContext;
            // DataAvailable and not IsLoading are required together, so callers read Items only
            // after the load has finished.
            Assert.True(AppDriver.WaitFor(() => form.BusyViewModel.LoadingStatus == LoadingStatus.DataAvailable && !form.BusyViewModel.IsLoading));
            return form;
        }

        /// <summary>
        /// Returns WaitFor's result rather than asserting, so callers wrap it in Assert.True. A
        /// field matches only when label and value are both equal, and a null Items counts as not
        /// shown.
        /// </summary>
        private static bool Shows(DataItemFormViewModel form, string label, string value)
            => AppDriver.WaitFor(() => form.Items?.OfType<DataField>().Any(x => x.Label == label && x.Value == value) == true);

        /// <summary>
        /// true runs the test on the JSON API, false on the XML API.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void BrowsePlans_ListThenFormThenSiblingsAndBreadcrumb(bool json)
        {
            OpenSection(json, "Responsibilities");
            var form = OpenForm("Doe, Jane");
            Assert.True(Shows(form, "Work Number", "0123 456789"));

            // The down arrow moves to the next form in the section without going back to the list.
            // The number goes up by one and the title changes; the up arrow then returns to the
            // first form.
            AppDriver.TapIcon("IconDownArrow");
            Assert.True(Shows(form, "Work Number", "0123 456790"));
            Assert.Equal("Smith, Adam", form.Title);
            AppDriver.TapIcon("IconUpArrow");
            Assert.True(Shows(form, "Work Number", "0123 456789"));

            // The breadcrumb: Home > Finance > Responsibilities > Doe, Jane (current); tapping the plan goes back to it.
            Assert.Equal(new[] { "Finance", "Responsibilities", "Doe, Jane" }, form.MenuViewModel.DynamicMenuItems.Skip(1).Select(x => x.Name));
            // Taps the plan's breadcrumb entry and waits for the list titled with the plan.
            BackTo("Finance");

            // On the XML API, a section marked as a form view opens as one page of grouped fields.
            if (!json) Assert.True(Shows(OpenForm("Recovery Objectives"), "Recovery Time Objective", "4 hours"));
        }

        /// <summary>
        /// Read again on each access, so every poll in Lists sees whichever home page is current.
        /// </summary>
        private static HomeViewModel Home => (HomeViewModel)AppDriver.WaitForPage<HomeView>().BindingContext;

        /// <summary>
        /// True once an item on the home list carries the given name; used to see a server-side
        /// rename reach the app.
        /// </summary>
        private static bool Lists(string plan) => AppDriver.WaitFor(() => Home.Items?.Any(x => x.Name == plan) == true);

        /// <summary>
        /// Starts the refresh gesture on the first ListView that allows it; First throws when the
        /// page has none.
        /// </summary>
        private static void Pull() => AppDriver.Find<ListView>().First(x => x.IsPullToRefreshEnabled).BeginRefresh();

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void RefreshData_PullSettingsAndReconnectShowTheServersChange(bool json)
        {
            // Plan 804 is renamed on the server four times. Its name is kept so finally can put it
            // back for later tests.
            var plan = fixture.Server.Site.FindPlan("804");
            var name = plan.Name;
            // Renames the plan, marks it changed with Touch, then waits just over a second so that
            // two changes in a row fall in different seconds.
            void Change(string newName)
            {
                plan.Name = newName;
                fixture.Server.Site.Touch(plan);
                System.Threading.Thread.Sleep(1100);
            }

            AppDriver.SignIn(fixture, json);
            try
            {
                // First path: pull to refresh on the home page.
                Change(name + " 2");
                Pull();
                Assert.True(Lists(name + " 2"));

                Change(name + " 3");
                // Second path: Refresh Data on the settings page, then back to home with a back
                // press.
                AppDriver.TapMenuItem(LocalizedResources.View_SettingsMenuLabel);
                AppDriver.WaitForPage<SettingsView>();
                AppDriver.Tap(LocalizedResources.SettingsView_RefreshDataButtonLabel);
                fixture.Activity.OnBackPressed();
                Assert.True(Lists(name + " 3"));

                // Deeper in a plan, changed data is announced and the app returns to the home page.
                Open<DataItemListView>("Finance");
                Change(name + " 4");
                Pull();
                // Answer(true) accepts the dialog that appears; its message must be the localized
                // data-changed text before home is checked.
                Assert.Equal(LocalizedResources.UserInteractionService_DataChangedMessage, AppDriver.Answer(true).Message);
                Assert.True(Lists(name + " 4"));

                // Back online after a loss of connection, the app checks for new data itself.
                Change(name + " 5");
                // Connectivity is switched off and on again with no other action, so only the
                // app's own check on reconnecting can bring in the fifth name.
                var connectivity = (ConnectivityManager)Android.App.Application.Context.GetSystemService(Context.ConnectivityService);
                connectivity.SetConnected(false);
                connectivity.SetConnected(true);
                Assert.True(Lists(name + " 5"));
            }
            finally
            {
                // Runs whether or not an assertion failed, so later tests see the plan's first
                // name.
                plan.Name = name;
            }
        }

        /// <summary>Taps the field <paramref name="label"/> of the form on screen.</summary>
        private static void TapField(string label)
        {
            // Assigned inside the WaitFor lambda, so the list found by the successful poll is the
            // one tapped.
            ListView list = null;
            Assert.True(AppDriver.WaitFor(() => (list = AppDriver.Find<ListView>().FirstOrDefault(l => l.ItemsSource?.OfType<DataField>().Any(x => x.Label == label) == true)) != null));
            // The DataField object is looked up again from that list and tapped directly, not by
            // index.
            AppDriver.TapItem(list.ItemsSource.OfType<DataField>().First(x => x.Label == label), list);
        }

        /// <summary>The next intent the app hands to the device (dialler, messaging, mail, browser, viewer).</summary>
        private static Intent Started()
        {
            Intent intent = null;
            // One intent is dequeued per call, so successive calls return started activities in
            // the order they were queued; an empty queue fails with "nothing started".
            Assert.True(AppDriver.WaitFor(() => Context.StartedActivities.TryDequeue(out intent)), "nothing started");
            return intent;
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ActOnField_ViewCopyDialSmsMailBrowseHtmlAndDocument(bool json)
        {
            OpenSection(json, "Responsibilities");
            OpenForm("Doe, Jane");
            // Drains intents left by earlier steps or tests, so each Started() below returns the
            // intent of its own tap.
            while (Context.StartedActivities.TryDequeue(out _)) { }

            TapField("Name");
            // Tapping a field opens the action dialog; choosing View shows the field's value on a
            // page of its own.
            Assert.Equal(LocalizedResources.UserInteractionService_DataFieldActionCaption, AppDriver.WaitForDialog().Title);
            AppDriver.Choose(LocalizedResources.UserInteractionService_ViewMenuItemLabel);
            Assert.Equal("Doe, Jane", ((DataFieldViewModel)AppDriver.WaitForPage<DataFieldView>().BindingContext).Value);
            fixture.Activity.OnBackPressed();
            // The form must be back on screen before the next field is tapped.
            AppDriver.WaitForPage<DataItemFormView>();

            TapField("Work Number");
            AppDriver.Choose(LocalizedResources.UserInteractionService_CopyToClipboardMenuItemLabel);
            var clipboard = (ClipboardManager)Android.App.Application.Context.GetSystemService(Context.ClipboardService);
            // Copy is checked through the system clipboard's first item, because it starts no
            // intent.
            Assert.True(AppDriver.WaitFor(() => clipboard.PrimaryClip?.GetItemAt(0).Text == "0123 456789"));
            // Each tuple holds the menu label, the expected intent action, the URI scheme, the
            // field to tap and the value after the scheme. Dial uses ActionDial with tel; SMS and
            // mail both use ActionSendto and differ only in scheme.
            foreach (var (label, action, scheme, field, value) in new[]
            {
                (LocalizedResources.UserInteractionService_DialNumberMenuItemLabel, Intent.ActionDial, "tel", "Work Number", "0123 456789"),
                (LocalizedResources.UserInteractionService_ComposeSmsMenuItemLabel, Intent.ActionSendto, "smsto", "Work Number", "0123 456789"),
                (LocalizedResources.UserInteractionService_ComposeEmailMenuItemLabel, Intent.ActionSendto, "mailto", "Work Email", "jane.doe@example.com"),
            })
            {
                TapField(field);
                AppDriver.Choose(label);
                var intent = Started();
                // SchemeSpecificPart is the part of the URI after the scheme's colon, so it must
                // equal the field's value exactly.
                Assert.Equal((action, scheme, value), (intent.Action, intent.Data.Scheme, intent.Data.SchemeSpecificPart));
            }

            BackTo("Finance");
            Open<DataItemListView>("Internet Services");
            OpenForm("Service status page");
            TapField("Address");
            AppDriver.Choose(LocalizedResources.UserInteractionService_OpenWebAddressMenuItemLabel);
            var browser = Started();
            // A web address opens with ActionView, and the whole URI string is compared.
            Assert.Equal((Intent.ActionView, "https://status.example.com/"), (browser.Action, browser.Data.ToString()));

            BackTo("Finance");
            Open<DataItemListView>("Introduction");
            OpenForm("Purpose and Scope");
            TapField("Content");
            // An HTML content field opens the in-app HtmlDocumentView instead of starting an
            // intent.
            Assert.Contains("<li>Assess the impact</li>", ((HtmlDocumentViewModel)AppDriver.WaitForPage<HtmlDocumentView>().BindingContext).Html);

            // A document is downloaded from the site, stored, and handed to a viewer.
            fixture.Activity.OnBackPressed();
            // Two steps back: the back press leaves the HTML page, then the breadcrumb returns to
            // the plan's list.
            BackTo("Finance");
            Open<DataItemListView>("Documents");
            var form = OpenForm("Recovery checklist");
            TapField("File");
            // The File field's Value and MimeType are the inputs used below to compute the
            // expected stored path.
            var file = form.Items.OfType<DataField>().First(x => x.Label == "File");
            var viewer = Started();
            // The expected path comes from the app's own IStorageNamingService, so the test does
            // not repeat the naming rule.
            var path = ServiceLocator.Instance.Resolve<IStorageNamingService>().GetOfflineDocumentPath(new OfflineDocument { Url = file.Value, MimeType = file.MimeType });
            Assert.Equal((Intent.ActionView, "application/pdf"), (viewer.Action, viewer.Type));
            // Only the escaped file name is compared, because it is the end of the viewer's URI.
            Assert.EndsWith(System.Uri.EscapeDataString(System.IO.Path.GetFileName(path)), viewer.Data.ToString());
            // The stored file must equal attachment 42 on the server byte for byte, which shows
            // the download was written whole.
            Assert.Equal(fixture.Server.Site.Data.Attachments.First(x => x.Id == "42").Bytes(), System.IO.File.ReadAllBytes(path));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void CreateIncident_OpensTheSitesIncidentPageForThePlanInTheBrowser(bool json)
        {
            AppDriver.SignIn(fixture, json);
            Open<DataItemListView>("Finance");
            // Drained so Started() below returns the intent from the incident button.
            while (Context.StartedActivities.TryDequeue(out _)) { }
            // The button may appear after the page itself; waiting for it keeps Tap from searching
            // a page that is not built yet.
            Assert.True(AppDriver.WaitFor(() => AppDriver.Find<Button>().Any(x => x.Text == LocalizedResources.DataItemListView_CreateIncidentButton)));
            AppDriver.Tap(LocalizedResources.DataItemListView_CreateIncidentButton);

            var browser = Started();
            var url = browser.Data.ToString();
            Assert.Equal(Intent.ActionView, browser.Action);
            // The URL must point at the site's mobile handler under the server's base URL.
            Assert.StartsWith(fixture.Server.BaseUrl + "handlers/mobile.ashx?", url);

            // The browser shows the site's incident form for the plan, signed in with the app's session.
            using var http = new System.Net.Http.HttpClient();
            // A new HttpClient has no cookies from the app, so a success status and the plan's
            // name in the page show that the URL alone opens the session. .Result blocks until the
            // reply arrives.
            var page = http.GetAsync(url).Result;
            Assert.True(page.IsSuccessStatusCode, page.StatusCode.ToString());
            Assert.Contains("Plan: Finance", page.Content.ReadAsStringAsync().Result);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void NotifyContacts_BellMessageSelectionReachesTheChosenRecipientsBoxes(bool json)
        {
            var site = fixture.Server.Site;
            // The flag and a new GUID make the text unique, so Single finds this run's message and
            // the cleanup removes only it.
            var text = $"Assemble at the car park ({json}, {System.Guid.NewGuid():N})";
            OpenSection(json, "Responsibilities");
            AppDriver.TapIcon("IconAppBarBell");
            AppDriver.WaitForPage<NotifyView>();
            AppDriver.Type(LocalizedResources.NotifyView_MessageLabel, text);
            AppDriver.Tap(LocalizedResources.NotifyView_SelectContactsLabel);
            var contacts = (SelectContactsViewModel)AppDriver.WaitForPage<SelectContactsView>().BindingContext;
            // Four contacts, all selected, must have loaded before the selection is changed.
            Assert.True(AppDriver.WaitFor(() => contacts.Items?.Count == 4 && contacts.Items.All(x => x.IsSelected)));

            // With nobody selected the notify button is off; then everyone but Adam Smith is chosen.
            AppDriver.Tap(LocalizedResources.View_UnselectAllButtonLabel);
            // The button is found by its bound command, since its text comes from the view model's
            // NotifyContactsButtonLabel.
            Assert.False(AppDriver.Find<Button>().Single(x => x.Command == contacts.NotifyContactsCommand).IsEnabled);
            AppDriver.Tap(LocalizedResources.View_SelectAllButtonLabel);
            // After Select All, tapping one contact turns that contact off.
            AppDriver.TapItem(contacts.Items.Single(x => x.Name == "Smith, Adam"));
            try
            {
                AppDriver.Tap(contacts.NotifyContactsButtonLabel);
                Assert.Equal(LocalizedResources.UserInteractionService_PushNotificationSuccessMessage, AppDriver.Answer(true).Message);
                AppDriver.WaitForPage<DataItemListView>();
                var sent = site.Data.Messages.Single(x => x.Text == text);
                // Recipients are sorted before comparison, so the order they were stored in does
                // not matter.
                Assert.Equal(new[] { "jdoe", "sso.user" }, sent.Recipients.OrderBy(x => x));
                // All three channels must be recorded, sorted the same way.
                Assert.Equal(new[] { "Email", "MobileApp", "Sms" }, sent.Channels.OrderBy(x => x));
            }
            finally
            {
                // Removes every message with this text, even when an assertion failed, so the
                // server's message list returns to how it was.
                site.Data.Messages.RemoveAll(x => x.Text == text);
            }
        }
    }
}
