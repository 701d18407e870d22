/*
 * Turns a tree of entities, sections, items, fields and ordered views into a tree of DataItem and
 * DataField objects for display. A form-view section becomes one object of heading and label/value
 * rows. Any other section is driven by its views, sorted by Index: the first must be a list view,
 * which groups the items, and each group becomes a child whose shape comes from the next view,
 * recursing down the chain. One IdProvider is shared by the whole walk, and each DataItem takes
 * its NextId when it is built. InsertMissingViews puts a list view in front of the single view of
 * fields that have nested items, so the view walk has a list view to group by.
 */
namespace CalreMex.EvneRo.Services.Data
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using Common.Entities;
    using Common.Extensions;

    public static partial class EntityExtensions
    {
        /// <summary>
        /// Initializers run in order, so the entity takes its id before its sections are converted
        /// and gets a lower id than theirs; sections that convert to null are dropped.
        /// </summary>
        internal static DataItem GetDataItem(this Entity entity, IdProvider idProvider) => entity == null ? null : new DataItem
        {
            EntityId = entity.Id,
            Id = idProvider.NextId,
            Name = entity.Name.ToHtmlDecodedString().DefaultIfEmpty(),
            IconType = IconType.Document,
            Items = entity.Sections?.Select(x => x.GetDataItem(idProvider)).Where(x => x != null).ToList().DefaultIfEmpty()
        };

        /// <summary>
        /// Form-view sections take the flat-field path; all others go through the view chain, keyed
        /// by the section identifier and with an empty notification recipient id.
        /// </summary>
        internal static DataItem GetDataItem(this EntitySection entitySection, IdProvider idProvider) => entitySection == null ? null : entitySection.IsFormView ? entitySection.GetFormDataItem(idProvider) : entitySection.Views.GetDataItem(entitySection.Items, entitySection.Title.ToHtmlDecodedString().DefaultIfEmpty(), entitySection.GetIconType(), entitySection.Identifier, entitySection.IsNotificationSection, string.Empty, idProvider);

        internal static DataItem GetFormDataItem(this EntitySection entitySection, IdProvider idProvider)
        {
            // A section with no items has no form, and neither does one whose items yield no
            // fields (next check).
            if (entitySection?.Items == null || !entitySection.Items.Any()) return null;
            var dataFields = entitySection.Items.GetFormDataFields();
            return dataFields == null
                ? null
                : new DataItem
                {
                    Type = DataItemType.Object,
                    Id = idProvider.NextId,
                    Name = entitySection.Title.ToHtmlDecodedString().DefaultIfEmpty(),
                    IconType = entitySection.GetIconType(),
                    Fields = dataFields
                };
        }

        /// <summary>
        /// Only the first field of each item is used, and its rows are the fields of its first
        /// nested item. For example, a field "Contact" whose first nested item has fields Phone and
        /// Email yields [Heading Contact, Phone, Email].
        /// </summary>
        internal static IList<DataField> GetFormDataFields(this IList<EntityItem> entityItems)
        {
            if (entityItems == null || !entityItems.Any()) return null;

            // Items without fields are skipped; the first field itself may still be null, which
            // the null-conditional chain below absorbs.
            var fields = entityItems.Where(x => x.Fields != null && x.Fields.Any()).Select(x => x.Fields.FirstOrDefault()).ToList();

            var dataFields = new List<DataField>();
            foreach (var field in fields)
            {
                var viewItems = field?.Items?.FirstOrDefault()?.Fields;
                if (viewItems == null) continue;

                var viewDataFields = viewItems.Where(x => x != null)
                    .Select(x => new DataField { Label = x.Label.DefaultIfEmpty(), Value = x.Value.DefaultIfEmpty() }).ToList();

                // A field whose nested fields are all null adds nothing, so a heading is never
                // emitted without rows under it.
                if (!viewDataFields.Any()) continue;

                dataFields.Add(new DataField { Label = field.Label.DefaultIfEmpty(), Value = field.Value.DefaultIfEmpty(), FieldType = DataFieldType.Heading });
                dataFields.AddRange(viewDataFields);
            }

            return dataFields.DefaultIfEmpty();
        }

        /// <summary>
        /// A C# string switch matches exactly and case-sensitively; a null or unknown identifier,
        /// like "Introduction", ends at Information.
        /// </summary>
        internal static IconType GetIconType(this EntitySection entitySection)
        {
            switch (entitySection.Identifier)
            {
                case "PrimaryActivities":
                    return IconType.CheckList;
                case "ConferenceCalls":
                    return IconType.ConferenceCall;
                case "CallOutContacts":
                case "ExternalContacts":
                case "InternalContacts":
                    return IconType.Contacts;
                case "Introduction":
                    return IconType.Information;
                case "Documents":
                case "PlanGlobalDocuments":
                    return IconType.Document;
                case "InternetServices":
                    return IconType.InternetService;
                case "Locations":
                    return IconType.Location;
                case "PlanSites":
                case "PlanStandardSites":
                    return IconType.Map;
                case "CMTMembers":
                case "Responsibilities":
                    return IconType.Members;
                case "Processes":
                case "ProcessFrameworks":
                case "Strategies":
                    return IconType.Workflow;
                default:
                    return IconType.Information;
            }
        }

        /// <summary>
        /// True only for an item-id list view whose GroupBy names its first field, ignoring case:
        /// GroupBy "Region" with Fields ["region", "Name"] is grouped, while the same view with
        /// FieldValue relation is not.
        /// </summary>
        internal static bool IsGrouped(this EntityView listView) => listView != null && listView.Type == EntityViewType.ListView && !string.IsNullOrWhiteSpace(listView.GroupBy) && 
            listView.Relation == EntityRelationType.ItemId && listView.Fields.ElementAtOrDefault(0) is string field && 
            !string.IsNullOrWhiteSpace(field) && listView.GroupBy.Equals(field, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// entityViews is the chain beginning with entityView itself. ItemId gathers rows sharing
        /// one Id into a group; FieldValue groups by the value of the view's first field, with
        /// items lacking that field under a null key. Each group becomes one child named by this
        /// view and shaped by the next view.
        /// </summary>
        internal static IList<DataItem> GetDataItems(this EntityView entityView, IList<EntityView> entityViews, IList<EntityItem> entityItems, IdProvider idProvider)
        {
            if (entityView == null || entityView.Type != EntityViewType.ListView || entityViews == null || entityItems == null || !entityItems.Any()) return null;

            IList<IGrouping<string, EntityItem>> groups;
            switch (entityView.Relation)
            {
                case EntityRelationType.ItemId:
                    groups = entityItems.GroupBy(x => x.Id).ToList();
                    break;
                case EntityRelationType.FieldValue:
                    var groupByField = entityView.Fields.FirstOrDefault();
                    groups = entityItems.GroupBy(x => x.GetFieldForId(groupByField)?.Value).ToList();
                    break;
                default:
                    return null;
            }

            var nextViews = entityViews.Skip(1).ToList();

            var nextEntityView = nextViews.FirstOrDefault();
            // A list view that is last in the chain yields nothing, since no view describes its
            // children.
            if (nextEntityView == null) return null;

            // With SkipOnEmpty, when every item lacks or blanks the grouping field there is one
            // group with a blank key, so this level is skipped and all items go straight to the
            // next view.
            if (entityView.Relation == EntityRelationType.FieldValue && entityView.SkipOnEmpty && groups.Count == 1 && string.IsNullOrWhiteSpace(groups.FirstOrDefault()?.Key))
                return GetDataItems(nextEntityView, nextViews, entityItems, idProvider);

            // The first item of a group supplies the name; the whole group is passed on so a
            // following list view can regroup it.
            return groups.Select(x =>
            {
                var entityItem = x.FirstOrDefault();
                return entityItem?.GetDataItem(entityView, nextEntityView, nextViews, x.ToList(), idProvider);
            }).ToList().DefaultIfEmpty();
        }

        /// <summary>
        /// "*" takes every field; any other value is read as a count of leading fields, so Columns
        /// "2" over [A, B, C] gives [A, B]. A value that does not parse leaves the count at 0,
        /// giving an empty list, which makes the caller return null.
        /// </summary>
        internal static IList<string> GetFieldNames(this EntityView entityView)
        {
            if (string.IsNullOrEmpty(entityView?.Columns)) return null;
            if (entityView.Columns == "*") return entityView.Fields;
            if (entityView.Fields == null) return null;
            int.TryParse(entityView.Columns, out var numberOfColumns);
            return entityView.Fields.Take(numberOfColumns).ToList();
        }

        /// <summary>
        /// parentEntityView supplies the fields that name this node; currentEntityView decides its
        /// kind and content, and entityViews is the chain starting at currentEntityView.
        /// </summary>
        internal static DataItem GetDataItem(this EntityItem entityItem, EntityView parentEntityView, EntityView currentEntityView, IList<EntityView> entityViews, IList<EntityItem> entityItems, IdProvider idProvider)
        {
            if (entityItem?.Fields == null || !entityItem.Fields.Any()) return null;

            var fieldNames = parentEntityView != null ? parentEntityView.GetFieldNames() : null;
            if (fieldNames == null) return null;

            string name;
            string description = null;
            // One field gives the name, two give name and description, three or more are joined
            // with ", " into the name alone.
            switch (fieldNames.Count)
            {
                case 0:
                    return null;
                case 1:
                    name = entityItem.GetFieldForId(fieldNames.ElementAtOrDefault(0))?.Value;
                    break;
                case 2:
                    name = entityItem.GetFieldForId(fieldNames.ElementAtOrDefault(0))?.Value;
                    description = entityItem.GetFieldForId(fieldNames.ElementAtOrDefault(1))?.Value;
                    break;
                default:
                    name = fieldNames.Select(f => entityItem.GetFieldForId(f)?.Value).JoinNonEmpty(", ");
                    break;
            }

            DataItemType type;
            IList<DataField> fields = null;
            IList<DataItem> items = null;
            // A list view recurses over this group's items with the rest of the chain; an object
            // view lists the item's flat fields plus one nested child per field that has its own
            // views; a form view has flat fields only.
            switch (currentEntityView.Type)
            {
                case EntityViewType.ListView:
                    type = DataItemType.List;
                    items = currentEntityView.GetDataItems(entityViews, entityItems, idProvider);
                    break;
                case EntityViewType.ObjectView:
                    type = DataItemType.Object;
                    fields = entityItem.GetDataFields(currentEntityView, idProvider);
                    items = entityItem.GetDataItems(idProvider).DefaultIfEmpty();
                    break;
                case EntityViewType.FormView:
                    type = DataItemType.Form;
                    fields = entityItem.GetDataFields(currentEntityView, idProvider);
                    break;
                default:
                    return null;
            }
            
            // Children were built above, so unlike a section or entity node this one takes its id
            // after its children's ids.
            return new DataItem
            {
                Type = type,
                Id = idProvider.NextId,
                Name = name.ToPlainText().DefaultIfEmpty(),
                Description = description.ToPlainText().DefaultIfEmpty(),
                HasSiblingNavigation = currentEntityView.HasNavigation,
                Fields = fields,
                NotificationRecipientId = entityItem.NotificationRecipientId,
                Items = items
            };
        }

        /// <summary>
        /// Every field becomes a nested list node titled by its label; fields without views or
        /// without a leading list view come back null and are filtered out, so only fields carrying
        /// views and items survive.
        /// </summary>
        internal static IList<DataItem> GetDataItems(this EntityItem entityItem, IdProvider idProvider) => entityItem?.Fields?.Select(x => GetDataItem(x.Views, x.Items, x.Label.ToHtmlDecodedString().DefaultIfEmpty(), IconType.None, null, false, entityItem.NotificationRecipientId, idProvider)).Where(x => x != null).ToList();

        /// <summary>
        /// Ids match ignoring case and the first match wins; the result is null when the item, its
        /// fields or the match is missing.
        /// </summary>
        internal static EntityField GetFieldForId(this EntityItem entityItem, string id) => entityItem?.Fields?.FirstOrDefault(x => x.Id.Equals(id, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so HideWhenEmpty only hides blank values. Fields
        /// carrying views or nested items are hidden here because GetDataItems renders them as
        /// nested nodes instead.
        /// </summary>
        internal static bool ShouldHide(this EntityField entityField) => entityField == null || entityField.Exclude || entityField.HideWhenEmpty && string.IsNullOrWhiteSpace(entityField.Value) || entityField.Views?.Length > 0 || entityField.Items?.Length > 0;

        /// <summary>
        /// The flat fields of a group or form page: those the view names, in its order (all of the
        /// item's when it names none), less the hidden ones and names the item lacks.
        /// </summary>
        internal static IList<DataField> GetDataFields(this EntityItem entityItem, EntityView entityView, IdProvider idProvider)
        {
            var fields = entityView?.Fields?.Select(x => entityItem.GetFieldForId(x)) ?? entityItem?.Fields;
            return fields?.Where(x => !x.ShouldHide()).Select(x => x.GetDataField(idProvider)).ToList().DefaultIfEmpty();
        }

        internal static DataField GetDataField(this EntityField entityField, IdProvider idProvider)
        {
            if (entityField == null) return null;
            // Text values pass through ToPlainText before decoding, while other types are only
            // HTML-decoded, so an HTML document keeps its markup.
            var fieldType = entityField.GetFieldType();
            return new DataField
            {
                Label = entityField.Label.ToPlainText().DefaultIfEmpty(),
                Value = fieldType == DataFieldType.Text ? WebUtility.HtmlDecode(entityField.Value.ToPlainText().DefaultIfEmpty()) : WebUtility.HtmlDecode(entityField.Value.DefaultIfEmpty()),
                FieldType = fieldType,
                MimeType = entityField.Type
            };
        }

        /// <summary>
        /// Checks run in priority order: explicit telephone, URL and email flags win even over
        /// blank values. A blank non-HTML value is Text before the key-period or MIME checks. A
        /// text/html HTML field is a document of markup, and any other typed field with an absolute
        /// URI value is a Document, otherwise Text.
        /// </summary>
        internal static DataFieldType GetFieldType(this EntityField entityField)
        {
            if (entityField == null)
                return DataFieldType.Text;
            if (entityField.IsTelephone)
                return DataFieldType.Telephone;
            if (entityField.IsUrl)
                return DataFieldType.WebAddress;
            if (entityField.IsEmail)
                return DataFieldType.EmailAddress;
            if (string.IsNullOrWhiteSpace(entityField.Value) && !entityField.IsHtmlField)
                return DataFieldType.Text;
            if (entityField.IsKeyPeriodField)
                return DataFieldType.DatePeriod;
            if (string.IsNullOrWhiteSpace(entityField.Type))
                return DataFieldType.Text;
            if (entityField.IsHtmlField && entityField.Type.Equals("text/html", StringComparison.OrdinalIgnoreCase))
                return DataFieldType.HtmlDocument;
            return Uri.IsWellFormedUriString(entityField.Value, UriKind.Absolute) ? DataFieldType.Document : DataFieldType.Text;
        }

        internal static void InsertMissingViews(this IList<Entity> entities)
        {
            var fields = entities.GetFieldsWithItemsAndOneView();

            if (fields == null) return;
            foreach (var field in fields)
            {
                field.CheckFieldAndInsertMissingViews();
            }
        }

        internal static IEnumerable<EntityField> GetFieldsWithItemsAndOneView(this IList<Entity> entities)
            => entities?.Where(e => e.Sections != null)
                .SelectMany(e => e.Sections).Where(x => x.Items != null)
                .SelectMany(x => x.Items).Where(x => x.Fields != null)
                .SelectMany(x => x.Fields)
                .Where(x => x.Items?.Any() == true && x.Views?.Length == 1);

        internal static EntityField CheckFieldAndInsertMissingViews(this EntityField field)
        {
            // Only fields with nested items and exactly one view change; a second call finds two
            // views and leaves the field alone.
            if (field?.Items == null || !field.Items.Any()) return field;
            if (field.Views == null || field.Views.Length != 1) return field;
            // An item or fields list shorter than expected throws before field.Views is replaced,
            // so the field keeps its original views.
            try
            {
                var updatedViews = new EntityView[field.Views.Length + 1];
                // The new first view groups by item id and names each row by the id of the first
                // nested item's first field: a field with one object view and nested items
                // starting with field "Title" ends with [List(Index 1, Fields ["Title"]),
                // Object(Index 2)].
                updatedViews[0] = new EntityView { Index = 1, Columns = "1", Type = EntityViewType.ListView, Relation = EntityRelationType.ItemId, Fields = new[] { field.Items[0].Fields[0].Id } };
                Array.Copy(field.Views, 0, updatedViews, 1, field.Views.Length);
                // The copied view is the same object, so its Index and navigation flag change in
                // place; Index 2 keeps it after the new view when views are sorted by Index.
                updatedViews[1].Index = 2;
                updatedViews[1].HasNavigation = true;
                field.Views = updatedViews;
            }
            catch (Exception)
            {
                // Ignore it and return the original field
            }
            return field;
        }

        /// <summary>
        /// Views are sorted by Index and the first must be a list view, or no node is made; the
        /// node takes its id before its children and hands the whole sorted chain to GetDataItems.
        /// </summary>
        private static DataItem GetDataItem(this IList<EntityView> views, IList<EntityItem> items, string title, IconType iconType, string sectionId, bool isNotificationSection, string notificationRecipientId, IdProvider idProvider)
        {
            var allViews = views?.OrderBy(x => x.Index).ToList();
            if (allViews == null || allViews.Count < 1) return null;
            var entityView = allViews.FirstOrDefault();
            if (entityView == null || entityView.Type != EntityViewType.ListView) return null;
            return new DataItem
            {
                Id = idProvider.NextId,
                Name = title,
                IconType = iconType,
                SectionId = sectionId,
                HasNotification = isNotificationSection,
                IsGrouped = entityView.IsGrouped(),
                NotificationRecipientId = notificationRecipientId,
                Items = entityView.GetDataItems(allViews, items, idProvider)
            };
        }
    }
}
