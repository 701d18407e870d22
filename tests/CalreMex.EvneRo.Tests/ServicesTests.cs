/*
 * Builds the app's storage, settings, cryptography, serialization, communication and data services
 * by hand and checks them against real files, local sockets, or private methods reached by
 * reflection. The constructor points XDG_DATA_HOME at a new temporary folder before it creates the
 * device and storage services, so the storage paths used here land in that folder; Dispose
 * restores the variable and deletes the folder. Tests that need settings call NewSettingsAsync,
 * which initializes a SettingsService over the same storage, so a second instance reads what the
 * first saved. Fake services come from SharedServicesSetup.Fake, with return values given by
 * member name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Dtos;
using CalreMex.EvneRo.Common.Entities;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Common.Logging;
using CalreMex.EvneRo.Services.Communication;
using CalreMex.EvneRo.Services.Cryptography;
using CalreMex.EvneRo.Services.Data;
using CalreMex.EvneRo.Services.DeviceInformation;
using CalreMex.EvneRo.Services.Logging;
using CalreMex.EvneRo.Services.Serializers;
using CalreMex.EvneRo.Services.Settings;
using CalreMex.EvneRo.Services.Storage;
using Xunit;

namespace CalreMex.EvneRo.Tests
{
    /// <summary>
    /// Part 005 services wired as ServiceLocator wires them, on a fresh local storage folder per
    /// test (the storage stand-in's LocalStorage follows XDG_DATA_HOME on Linux).
    /// </summary>
    public class ServicesTests : IDisposable
    {
        /// <summary>
        /// A new folder name per test instance keeps runs from sharing files.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "svc-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Saved so Dispose can restore it; restoring null removes the variable again.
        /// </summary>
        private readonly string dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        private readonly ILoggingService logging = new LoggingService();
        private readonly DeviceInformationService device;
        private readonly StorageService storage;
        private readonly StorageNamingService naming;
        private readonly JsonSerializer json;

        public ServicesTests()
        {
            Directory.CreateDirectory(root);
            // Set before the services below are created, so the storage location they use is the
            // new folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", root);
            device = new DeviceInformationService(new PlatformInformation());
            storage = new StorageService(device, logging);
            naming = new StorageNamingService(device);
            json = new JsonSerializer(logging);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
            // The delete is recursive, so files the test created go too.
            Directory.Delete(root, true);
        }

        private async Task<SettingsService> NewSettingsAsync()
        {
            // ManagedAppConfigs supplies an empty managed configuration that never raises
            // ConfigChanged.
            var settings = new SettingsService(storage, json, logging, naming, new ManagedAppConfigs());
            await settings.InitializeAsync();
            return settings;
        }

        [Fact]
        public async Task Settings_SaveAndLoad_RoundTrip()
        {
            var first = await NewSettingsAsync();
            first.AppSettings.Username = "jdoe";
            Assert.True(await first.SaveAppSettingsAsync());

            // A second SettingsService must load from disk what the first saved, including the
            // AppInstanceId it generated.
            var second = await NewSettingsAsync();
            Assert.Equal("jdoe", second.AppSettings.Username);
            Assert.Equal(first.AppSettings.AppInstanceId, second.AppSettings.AppInstanceId);
            Assert.True(File.Exists(naming.GetPath(StorageFolder.Application, StorageFile.AppSettings)));
        }

        [Fact]
        public async Task Settings_ReadDuringASlowLoad_WaitsOrThrows_InsteadOfGivingNull()
        {
            var exists = new TaskCompletionSource<bool>();
            // FileExistsAsync returns this task, which stays pending until SetResult, so
            // initialization stops partway through its load.
            var slowStorage = SharedServicesSetup.Fake.Of<IStorageService>(new SharedServicesSetup.Fake(), ("FileExistsAsync", exists.Task));
            var settings = new SettingsService(slowStorage, json, logging, naming, new ManagedAppConfigs());
            var first = settings.InitializeAsync();
            // A second InitializeAsync during the first must not finish early; it waits for the
            // same load.
            var second = settings.InitializeAsync();

            Assert.False(second.IsCompleted);
            // Reading AppSettings mid-load throws InvalidOperationException instead of returning
            // null.
            Assert.Throws<InvalidOperationException>(() => settings.AppSettings);
            // Reporting that no settings file exists lets both calls finish with new settings,
            // which must carry an instance id.
            exists.SetResult(false);
            await Task.WhenAll(first, second);
            Assert.NotNull(settings.AppSettings.AppInstanceId);
        }

        [Fact]
        public async Task Cryptography_RoundTrips_AndOtherKeyFails()
        {
            var settings = await NewSettingsAsync();
            // The username is set before encrypting and changed at the end, which shows the key
            // follows the current username.
            settings.AppSettings.Username = "jdoe";
            var crypto = new CryptographyService(settings, logging);

            var cipher = crypto.EncryptString("secret text");
            Assert.NotEqual("secret text", cipher);
            Assert.Equal("secret text", crypto.DecryptString(cipher));
            using (var stream = new MemoryStream())
            {
                // The stream must be rewound before Decrypt reads it back.
                Assert.True(crypto.Encrypt("streamed", stream));
                stream.Position = 0;
                Assert.Equal("streamed", crypto.Decrypt(stream));
            }

            // The hash has a fixed length of 44 characters.
            Assert.Equal(44, crypto.HashData("x").Length);

            settings.AppSettings.Username = "someone else";
            // Under another username the same cipher text no longer yields the original, and the
            // call returns a value instead of throwing.
            Assert.NotEqual("secret text", crypto.DecryptString(cipher));
        }

        [Fact]
        public async Task StorageAccess_WriteReadDelete_Encrypted()
        {
            var settings = await NewSettingsAsync();
            settings.AppSettings.Username = "jdoe";
            var access = new StorageAccessService(storage, naming, json, new CryptographyService(settings, logging), logging);
            Assert.True(await storage.CreateFolderAsync(naming.GetPath(StorageFolder.Data)));
            // A folder whose parent is missing is not created; the call reports false.
            Assert.False(await storage.CreateFolderAsync(Path.Combine(root, "missing", "child")));
            var path = naming.GetDataItemPath("42");
            var item = new DataItem { Id = 1, EntityId = "42", Name = "Plan" };

            Assert.True(await access.SaveFileAsync(path, item, true));
            // The raw file must not contain the plain name, so the true flag applied encryption.
            Assert.DoesNotContain("Plan", File.ReadAllText(path));
            Assert.Equal("Plan", (await access.LoadFileAsync<DataItem>(path, true)).Name);
            // Data item files are named DataItem followed by the entity id and .json.
            Assert.Equal(new[] { "DataItem42.json" }, await access.GetFileNamesAsync(naming.GetPath(StorageFolder.Data)));

            Assert.True(await access.DeleteFileAsync(path));
            Assert.False(await access.FileExistsAsync(path));
            // Loading a deleted file gives null instead of throwing.
            Assert.Null(await access.LoadFileAsync<DataItem>(path, true));
        }

        [Fact]
        public async Task LoggedError_ReachesLogFile()
        {
            var log = new FileInfo(naming.GetPath(StorageFolder.Application, StorageFile.Log));
            // The log file gets entries only while this service exists; leaving the using block
            // disposes it.
            using (new LoggingPersistenceService(naming, storage, logging))
            {
                logging.LogError("disk full");
                // Polls up to 50 times at 100 ms, about five seconds, until the file exists and is
                // not empty; Refresh is needed because FileInfo keeps its first reading.
                for (var i = 0; i < 50 && !(log.Exists && log.Length > 0); i++)
                {
                    await Task.Delay(100);
                    log.Refresh();
                }
            }

            // The entry is written as the level followed by the message.
            Assert.Contains("Error disk full", File.ReadAllText(log.FullName));
        }

        [Fact]
        public void Json_ReadsMockPlansIntoDataItemRefsAndDataItem()
        {
            // MockJson reads a private static property of the MockData class by reflection.
            var refs = json.Deserialize<List<DataItemRef>>(MockJson("GetPlansResponseJson"));
            Assert.Equal(new[] { 759, 804 }, refs.Select(x => x.Id));
            Assert.Equal(new DateTime(2018, 11, 5, 9, 32, 43), refs[0].LastUpdatedDate);

            var plan = json.Deserialize<DataItem>(MockJson("GetPlan759ResponseJson"));
            Assert.Equal("759", plan.EntityId);
            var contacts = plan.Items.Single(x => x.SectionId == "InternalContacts");
            Assert.Equal(IconType.Contacts, contacts.IconType);
            // Flatten walks the whole tree, so the HTML field counts at any depth.
            Assert.Contains(Flatten(plan), x => x.Fields?.Any(f => f.FieldType == DataFieldType.HtmlDocument) == true);

            // Serializing and reading back must keep the names of every item in the same tree
            // order.
            var copy = json.Deserialize<DataItem>(json.Serialize(plan));
            Assert.Equal(Flatten(plan).Select(x => x.Name), Flatten(copy).Select(x => x.Name));
        }

        [Fact]
        public async Task Xml_EntityTree_BecomesDataItems()
        {
            var xml = new XmlSerializer(logging);
            // A request written as XML and read back must keep its user name and password.
            var request = xml.Deserialize<AuthRequest>(xml.Serialize(new AuthRequest { Username = "jdoe", Password = "pw" }));
            Assert.Equal(("jdoe", "pw"), (request.Username, request.Password));

            var entity = xml.Deserialize<EntityResponse>(EntityXml);
            // DataTransformationService turns the one entity into one root data item.
            var root = (await new DataTransformationService().GetDataItemsAsync(new List<Entity> { entity })).Single();

            Assert.Equal(("759", "Finance"), (root.EntityId, root.Name));
            var contacts = root.Items[0];
            // The section becomes a contacts item that supports notification because of
            // isNotificationSection.
            Assert.Equal(("Contacts", "InternalContacts", true, IconType.Contacts), (contacts.Name, contacts.SectionId, contacts.HasNotification, contacts.IconType));
            var person = contacts.Items.Single();
            // The item becomes a form because a FormView is declared, and it keeps its
            // notification recipient id.
            Assert.Equal(("Jane Doe", DataItemType.Form, "E00084"), (person.Name, person.Type, person.NotificationRecipientId));
            // The view names name, phone and note; the empty note is hidden.
            Assert.Equal(new[] { DataFieldType.Text, DataFieldType.Telephone }, person.Fields.Select(x => x.FieldType));

            var intro = root.Items[1];
            // A form-view section becomes an Object item. A field that holds a nested item becomes
            // a Heading followed by the nested fields, so the labels read Purpose, then Title.
            Assert.Equal((DataItemType.Object, IconType.Information), (intro.Type, intro.IconType));
            Assert.Equal(new[] { "Purpose", "Title" }, intro.Fields.Select(x => x.Label));
            Assert.Equal(DataFieldType.Heading, intro.Fields[0].FieldType);
        }

        [Fact]
        public void DataService_FetchesOnlyNewOrLaterRefs()
        {
            // The private static rule is called by reflection with the stored instance and the
            // incoming refs.
            var rule = typeof(DataService).GetMethod("GetNewOrUpdatedDataItemRefs", BindingFlags.NonPublic | BindingFlags.Static);
            var day = new DateTime(2020, 1, 1);
            // Traced: A1 has the same date as the stored a1 and is skipped, so ids are matched
            // regardless of case; b is one second later and is kept; c is not stored and is kept
            // even though its date is earlier.
            var existing = new DataInstance { DataSet = new DataSet { DataItemRefs = new List<DataItemStorageRef> { new DataItemStorageRef { Id = "a1", UpdatedDate = day }, new DataItemStorageRef { Id = "b", UpdatedDate = day } } } };
            IList<DataItemStorageRef> incoming = new List<DataItemStorageRef>
            {
                new DataItemStorageRef { Id = "A1", UpdatedDate = day },
                new DataItemStorageRef { Id = "b", UpdatedDate = day.AddSeconds(1) },
                new DataItemStorageRef { Id = "c", UpdatedDate = day.AddDays(-1) }
            };

            var changed = (IList<DataItemStorageRef>)rule.Invoke(null, new object[] { existing, incoming });
            Assert.Equal(new[] { "b", "c" }, changed.Select(x => x.Id));
            // With no stored instance, all three incoming refs count as new.
            Assert.Equal(3, ((IList<DataItemStorageRef>)rule.Invoke(null, new object[] { null, incoming })).Count);
        }

        [Fact]
        public async Task Storage_OverwritesCreatesReadsAndDeletesOnlyWhatIsAsked()
        {
            var folder = naming.GetPath(StorageFolder.Data);
            Assert.True(await storage.CreateFolderAsync(folder));
            var path = Path.Combine(folder, "notes.txt");
            Assert.True(await storage.SaveFileAsync(path, "a longer first text"));
            Assert.True(await storage.SaveStreamAsync(path, new MemoryStream(Encoding.UTF8.GetBytes("short"))));
            // Writing a shorter stream over a longer file leaves only the new text, so the old
            // file is replaced and not overwritten in place.
            Assert.Equal("short", await storage.ReadFileAsync(path));

            var missing = Path.Combine(folder, "missing.txt");
            Assert.Null(await storage.ReadFileAsync(missing));
            // Reading a missing file returns null and does not create it.
            Assert.False(File.Exists(missing));

            File.WriteAllText(Path.Combine(folder, "catalog.txt"), "kept");
            File.WriteAllText(Path.Combine(folder, "log.txt"), "deleted");
            Assert.True(await storage.DeleteFilesAsync(folder, new[] { "log.txt" }));
            // Only the file named in the list is deleted; other files in the folder stay.
            Assert.Equal(new[] { "catalog.txt", "notes.txt" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(x => x));
        }

        [Fact]
        public void DataItemPath_BelowAnItemWithoutChildren_FindsNothing()
        {
            // The private static lookup takes the root, the path and the index of the first path
            // step to match.
            var find = typeof(DataItemExtensions).GetMethod("GetDataItemForPath", BindingFlags.NonPublic | BindingFlags.Static);
            var form = new DataItem { Id = 2 };
            var root = new DataItem { Id = -1, Items = new List<DataItem> { form } };
            var path = new DataItemPath { new DataItemRef { Id = -1 }, new DataItemRef { Id = 2 } };
            // Path ids -1 then 2 lead from the root to the child form.
            Assert.Same(form, find.Invoke(null, new object[] { root, path, 0 }));

            path.Add(new DataItemRef { Id = 3 });
            // One more step below an item with no Items gives null instead of throwing.
            Assert.Null(find.Invoke(null, new object[] { root, path, 0 }));
        }

        [Fact]
        public void DataChecking_AFailedCheckOnReconnect_IsLogged()
        {
            // Its Calls list records each call on the logging fake, so the error can be found
            // afterwards.
            var log = new SharedServicesSetup.Fake();
            var checking = new DataCheckingService(SharedServicesSetup.Fake.Of<INetworkInformationService>(new SharedServicesSetup.Fake()),
                SharedServicesSetup.Fake.Of<IAuthenticationService>(new SharedServicesSetup.Fake(), ("get_IsAuthenticated", true)),
                SharedServicesSetup.Fake.Of<IDataService>(new SharedServicesSetup.Fake(), ("CheckNewDataAsync", Task.FromException(new IOException("offline again")))),
                SharedServicesSetup.Fake.Of<IMessagingService>(new SharedServicesSetup.Fake()), SharedServicesSetup.Fake.Of<ILoggingService>(log));

            // The connection handler is called by reflection with connected set to true, as when
            // the network comes back.
            typeof(DataCheckingService).GetMethod("OnNetworkInformationServiceConnectionChanged", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(checking, new object[] { null, new NetworkInformationServiceConnectionChangedEventArgs(true) });
            // The check runs in the background, so the test spins for up to 15 seconds until a
            // LogError call carries the exception's message; Calls is locked because another
            // thread may be adding to it.
            Assert.True(System.Threading.SpinWait.SpinUntil(() => { lock (log.Calls) return log.Calls.Any(x => x.StartsWith("LogError") && x.Contains("offline again")); }, TimeSpan.FromSeconds(15)));
        }

        [Fact]
        public async Task XmlClient_MapsHttpStatus()
        {
            var settings = await NewSettingsAsync();
            using (var client = new XmlHttpClient(logging, settings, device, new XmlSerializer(logging)))
            {
                // Status to result: 200 is Success, 401 AuthenticationError, 503 WebServiceError
                // and 404 CommunicationError.
                foreach (var (reply, status) in new[] { ("200 OK", NetworkResponseStatus.Success), ("401 Unauthorized", NetworkResponseStatus.AuthenticationError), ("503 Busy", NetworkResponseStatus.WebServiceError), ("404 Not Found", NetworkResponseStatus.CommunicationError) })
                {
                    // Port 0 lets the system choose a free port, read back from LocalEndpoint.
                    var listener = new TcpListener(IPAddress.Loopback, 0);
                    listener.Start();
                    // The server starts listening for one request before the client call, and its
                    // task returns the raw request text.
                    var server = ServeOnceAsync(listener, reply, "<entities><entity id=\"7\" name=\"P\"/></entities>");
                    var response = (NetworkResponse<EntityListResponse>)await client.CheckBaseUrlAsync($"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/");
                    var request = await server;
                    listener.Stop();

                    // The client must post to the entities endpoint under the given URL.
                    Assert.StartsWith("POST /service/evnero.svc/entities", request);
                    Assert.Equal(status, response.Status);
                    Assert.Equal(status == NetworkResponseStatus.Success, response.IsSuccessful);
                    // The body is read into Content even when the status is an error.
                    Assert.Equal("7", response.Content.Entities.Single().Id);
                }
            }
        }

        [Fact]
        public async Task XmlClient_SendsFileCredentialsOnlyToTheSitesOwnPort()
        {
            var settings = await NewSettingsAsync();
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // The site is configured without its trailing slash, and another service listens on a
            // port whose number begins with the site's.
            settings.AppSettings.BaseUrl = $"http://127.0.0.1:{port / 10}";
            using (var client = new XmlHttpClient(logging, settings, device, new XmlSerializer(logging)))
            using (var timeout = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(2)))
            {
                // The two-second token limits how long the call can wait if the client connects
                // after all.
                var file = await client.GetFileStreamAsync($"http://127.0.0.1:{port}/handlers/attachment.ashx?Id=42", "jdoe", "token", timeout.Token);

                Assert.Null(file);
                // Null and no pending connection show the client never reached the other port.
                Assert.False(listener.Pending());
            }

            listener.Stop();
        }

        private static async Task<string> ServeOnceAsync(TcpListener listener, string status, string body)
        {
            using (var socket = await listener.AcceptTcpClientAsync())
            using (var stream = socket.GetStream())
            {
                var request = new StringBuilder();
                var buffer = new byte[4096];
                // The client sends a chunked body, ended by an empty chunk.
                while (!request.ToString().EndsWith("0\r\n\r\n"))
                {
                    request.Append(Encoding.UTF8.GetString(buffer, 0, await stream.ReadAsync(buffer, 0, buffer.Length)));
                }

                // Content-Length and Connection: close tell the client where the reply ends.
                var reply = Encoding.UTF8.GetBytes($"HTTP/1.1 {status}\r\nContent-Type: application/xml\r\nContent-Length: {Encoding.UTF8.GetByteCount(body)}\r\nConnection: close\r\n\r\n{body}");
                await stream.WriteAsync(reply, 0, reply.Length);
                return request.ToString();
            }
        }

        /// <summary>
        /// MockData is an internal type reached by name; the property is private static.
        /// </summary>
        private static string MockJson(string name) =>
            (string)typeof(XmlHttpClient).Assembly.GetType("CalreMex.EvneRo.Services.Communication.MockData")
                .GetProperty(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        /// <summary>
        /// Depth first: each item comes before its children, and a null Items adds nothing.
        /// </summary>
        private static IEnumerable<DataItem> Flatten(DataItem item) => new[] { item }.Concat(item.Items?.SelectMany(Flatten) ?? Enumerable.Empty<DataItem>());

        /// <summary>
        /// Two sections: contacts whose two views are listed out of index order, with one item
        /// whose note is empty; and a form-view introduction whose field holds a nested item.
        /// </summary>
        private const string EntityXml = @"<entity id=""759"" name=""Finance"" updatedDate=""05/11/2018 09:32:43"">
  <section identifier=""InternalContacts"" title=""Contacts"" isNotificationSection=""true"">
    <view index=""2"" type=""FormView"" relation=""ItemId"" hasNavigation=""true""><field>name</field><field>phone</field><field>note</field></view>
    <view index=""1"" type=""ListView"" relation=""ItemId"" columns=""1""><field>name</field></view>
    <item id=""E1"" notificationRecipientid=""E00084"">
      <field id=""name"" label=""Name"" value=""Jane Doe"" />
      <field id=""phone"" label=""Phone"" value=""01632960000"" isTelephone=""true"" />
      <field id=""note"" label=""Note"" value="""" hideWhenEmpty=""true"" />
    </item>
  </section>
  <section identifier=""Introduction"" title=""Introduction"" isFormView=""true"">
    <item id=""I1""><field id=""g"" label=""Purpose""><item id=""x""><field id=""t"" label=""Title"" value=""Scope"" /></item></field></item>
  </section>
</entity>";

        private sealed class ManagedAppConfigs : IManagedAppConfigService
        {
            public event EventHandler<ManagedAppConfigServiceConfigChangedEventArgs> ConfigChanged;

            public IManagedAppConfig Configuration { get; } = new ManagedAppConfig();
        }

        /// <summary>
        /// Fixed platform details; ExecutingAssembly points at the services assembly.
        /// </summary>
        private sealed class PlatformInformation : IPlatformInformationService
        {
            public event EventHandler<PlatformInformationServiceOrientationChangedEventArgs> OrientationChanged;
            public event EventHandler<PlatformInformationServiceSizeChangedEventArgs> SizeChanged;
            public event EventHandler<PlatformInformationServiceSoftInputVisibilityChangedEventArgs> SoftInputVisibilityChanged;

            public CultureInfo CurrentCultureInfo => new CultureInfo("en-GB");
            public Assembly ExecutingAssembly => typeof(XmlHttpClient).Assembly;
            public string OperatingSystemVersion => "14";
            public PlatformType PlatformType => PlatformType.Android;
            public double ScreenHeight => 800;
            public ScreenOrientation ScreenOrientation => default;
            public double ScreenScaleFactor => 1;
            public double ScreenWidth => 400;
        }
    }
}
