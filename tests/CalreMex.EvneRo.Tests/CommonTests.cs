/*
 * Unit tests of the shared library's helpers that need no device. They cover running an async
 * delegate to completion on the calling thread, the parent chain and JSON form of a data item
 * path, and the culture-independent date attribute of an entity reference. They also cover value
 * equality of data instances, in-place updating of an observable collection, and the query-string
 * and URL string extensions. Each test builds its own inputs and checks only public results, so
 * these tests do not depend on one another; the assembly attribute still runs every test in the
 * assembly one at a time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Entities;
using CalreMex.EvneRo.Common.Extensions;
using Newtonsoft.Json;
using Xunit;

// The services and the app share the process's storage folder (XDG_DATA_HOME): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalreMex.EvneRo.Tests
{
    public class CommonTests
    {
        [Fact]
        public void RunSynchronously_ReturnsResultWithContinuationsOnCallingThread()
        {
            // The thread id is taken before the call so both continuations can be compared with
            // it. One continuation follows a timer delay and the other a yield; without something
            // running them on this thread they would usually resume on pool threads, and the
            // second assertion would fail.
            var threadId = Environment.CurrentManagedThreadId;
            var continuationThreadIds = new List<int>();

            // RunSynchronously blocks until the delegate's task completes and returns the task's
            // value, here 42.
            var result = AsyncHelpers.RunSynchronously(async () =>
            {
                await Task.Delay(20);
                continuationThreadIds.Add(Environment.CurrentManagedThreadId);
                await Task.Yield();
                continuationThreadIds.Add(Environment.CurrentManagedThreadId);
                return 42;
            });

            Assert.Equal(42, result);
            Assert.Equal(new[] { threadId, threadId }, continuationThreadIds);
        }

        [Fact]
        public void RunSynchronously_ThrowsFailureOfTheTask()
        {
            // The context in place before the call is kept so the test can check that it is
            // current again after the task fails.
            var oldContext = SynchronizationContext.Current;
            // The failure surfaces as an AggregateException wrapping the exception thrown after
            // the await, not as the bare InvalidOperationException.
            var exception = Assert.Throws<AggregateException>(() => AsyncHelpers.RunSynchronously(async () =>
            {
                await Task.Delay(20);
                throw new InvalidOperationException("failed");
            }));

            Assert.Equal("failed", Assert.IsType<InvalidOperationException>(exception.InnerException).Message);
            Assert.Same(oldContext, SynchronizationContext.Current);
        }

        [Fact]
        public void DataItemPath_WalksParentsAndSerializesAsArray()
        {
            // A path is built by nesting: each constructor call takes a parent path and appends
            // one item. This path therefore holds root, plan and item 42 in that order, three
            // elements.
            var root = new DataItemRef { Id = -1, Type = DataItemType.Root };
            var plan = new DataItemRef { Id = 1, EntityId = "759" };
            var path = new DataItemPath(new DataItemPath(new DataItemPath(null, root), plan), new DataItemRef { Id = 42 });

            // TopItem is the last element and InstanceId is its Id as text. EntityId comes back as
            // the plan's 759 although item 42 sets none, so the value is found through the
            // parents.
            Assert.Equal(42, path.TopItem.Id);
            Assert.Equal("42", path.InstanceId);
            Assert.Equal("759", path.EntityId);
            Assert.True(path.IsLastElementAt(2));
            Assert.Same(plan, path.ParentPath.TopItem);
            Assert.Same(root, path.ParentPath.ParentPath.TopItem);
            // The parent of a one-element path is an empty path, whereas an empty path has no
            // parent at all and no instance id.
            Assert.Empty(path.ParentPath.ParentPath.ParentPath);
            Assert.Null(new DataItemPath().ParentPath);
            Assert.Null(new DataItemPath().InstanceId);

            // Adding to the shallow copy leaves the original at three elements, so the copy has
            // its own list.
            var copy = path.GetShallowCopy();
            copy.Add(new DataItemRef { Id = 43 });
            Assert.Equal(3, path.Count);

            // The path serializes as a JSON array, and a deserialize-then-serialize round trip
            // gives the same text.
            var json = JsonConvert.SerializeObject(path);
            Assert.StartsWith("[", json);
            Assert.Equal(json, JsonConvert.SerializeObject(JsonConvert.DeserializeObject<DataItemPath>(json)));
        }

        [Theory]
        [InlineData("de-DE")]
        [InlineData("th-TH")]
        public void EntityRef_DateWrittenOnAnyCultureIsTheServersFormatAndReadsBack(string cultureName)
        {
            // The culture is changed only around Serialize and restored in finally, so a failure
            // cannot leave it set for later tests; reading back runs under the original culture.
            var culture = CultureInfo.CurrentCulture;
            var serializer = new XmlSerializer(typeof(EntityRef));
            var text = new StringWriter();
            try
            {
                // German writes dates with dots and Thai counts years in the Buddhist era, so
                // either would change the text if the attribute followed the current culture.
                CultureInfo.CurrentCulture = new CultureInfo(cultureName);
                serializer.Serialize(text, new EntityRef { Id = "759", UpdatedDate = new DateTime(2018, 11, 5, 9, 32, 43) });
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }

            // The attribute is written as dd/MM/yyyy HH:mm:ss whatever the writing culture, and
            // deserializing parses it back to the same value.
            Assert.Contains(@"updatedDate=""05/11/2018 09:32:43""", text.ToString());
            var read = (EntityRef)serializer.Deserialize(new StringReader(text.ToString()));
            Assert.Equal(new DateTime(2018, 11, 5, 9, 32, 43), read.UpdatedDate);
        }

        [Fact]
        public void DataInstance_EqualsByRefsDocumentsAndItems()
        {
            // Builds an instance with one storage ref with id 759, one data item, and one PDF
            // offline document when a URL is given or a null list when it is not. Each argument
            // varies exactly one compared part.
            DataInstance Create(DateTime updated, string documentUrl, string entityId) => new DataInstance
            {
                DataSet = new DataSet
                {
                    DataItemRefs = new List<DataItemStorageRef> { new DataItemStorageRef { Id = "759", UpdatedDate = updated } },
                    OfflineDocuments = documentUrl == null ? null : new List<OfflineDocument> { new OfflineDocument { MimeType = "application/pdf", Url = documentUrl } }
                },
                DataItems = new List<DataItem> { new DataItem { EntityId = entityId } }
            };
            var date = new DateTime(2018, 11, 5, 9, 32, 43);
            var instance = Create(date, "https://site.example/doc.ashx?Id=7", "759");

            // Only the URL scheme's case differs and the instances are still equal, so document
            // URLs are compared without regard to case.
            Assert.True(instance.Equals(Create(date, "HTTPS://site.example/doc.ashx?Id=7", "759")));
            Assert.Equal(instance.GetHashCode(), Create(date, "https://site.example/doc.ashx?Id=7", "759").GetHashCode());
            // A one-second later date, a null document list or another entity id each makes the
            // instances unequal, and comparing with null returns false.
            Assert.False(instance.Equals(Create(date.AddSeconds(1), "https://site.example/doc.ashx?Id=7", "759")));
            Assert.False(instance.Equals(Create(date, null, "759")));
            Assert.False(instance.Equals(Create(date, "https://site.example/doc.ashx?Id=7", "804")));
            Assert.False(instance.Equals(null));
        }

        [Fact]
        public void ObservableCollectionUpdate_KeepsEqualItemsAndFollowsNewOrder()
        {
            Message M(int id, bool isRead = false) => new Message { Id = id, IsRead = isRead };
            var kept = M(3);
            var items = new ObservableCollection<Message> { M(1), M(2), kept };
            var changes = 0;
            // Counts every collection-changed event over both Update calls together.
            items.CollectionChanged += (s, e) => changes++;

            // The new list drops 2, puts 3 first, brings 1 back as read and adds 4; the existing
            // collection is changed in place to match it.
            items.Update(new List<Message> { M(3), M(1, true), M(4) }, Message.Comparer);

            // Each entry is rendered as its id followed by its read flag, giving 3 unread, 1 read,
            // 4 unread.
            Assert.Equal(new[] { "3False", "1True", "4False" }, items.Select(x => x.Id + x.IsRead.ToString()));
            // The message 3 already present stays the same object rather than being swapped for
            // the equal one from the new list.
            Assert.Same(kept, items[0]);
            items.Update(new List<Message> { M(3), M(1, true), M(4) }, Message.Comparer);
            // Five is the total for both calls, the second of which passes a list equal to the
            // collection's current content.
            Assert.Equal(5, changes);
        }

        [Fact]
        public void QueryStringAndUrlExtensions()
        {
            // OfflineDocument takes its Id from the parsed query of its URL.
            var document = new OfflineDocument { MimeType = "application/pdf", Url = "https://site.example/doc.ashx?Id=a%20b&x=1" };
            // Id is read from the Id parameter and percent-decoded, so a%20b becomes a b. A
            // lowercase id parameter gives null, so the key match is case-sensitive.
            Assert.Equal("a b", document.Id);
            Assert.Null(new OfflineDocument { Url = "https://site.example/doc.ashx?id=7" }.Id);

            // Parsing drops the fragment, so Successful reads true, and %2B decodes to a literal
            // plus, keeping T+1 rather than turning it into a space.
            var values = "https://sso.example/done?token=T%2B1&Successful=true#top".ParseQueryString();
            Assert.Equal("T+1", values.GetValue("token"));
            Assert.Equal("true", values.GetValue("Successful"));
            // A missing key gives null, and a URL with no query parses to an empty collection.
            Assert.Null(values.GetValue("missing"));
            Assert.Empty("https://site.example/".ParseQueryString());

            var query = new NameValueCollection { { "p", "759" }, { "s", "Key Teams&more" } };
            // ToQueryString prefixes ? and encodes space as %20 and & as %26. Parsing that text
            // gives the original value back, and an empty collection gives an empty string with no
            // ?.
            Assert.Equal("?p=759&s=Key%20Teams%26more", query.ToQueryString());
            Assert.Equal("Key Teams&more", query.ToQueryString().ParseQueryString()["s"]);
            Assert.Equal(string.Empty, new NameValueCollection().ToQueryString());

            // Only web addresses pass: markup and an ftp address are rejected.
            Assert.True("https://site.example/a".IsValidUrl());
            Assert.False("<p>text</p>".IsValidUrl());
            Assert.False("ftp://site.example/".IsValidUrl());
            Assert.Equal("http://www.site.example", " www.site.example ".ToWellFormedUrl());
            Assert.Equal("https://site.example", "https://site.example".ToWellFormedUrl());
        }
    }
}
