using System.Collections.Generic;

namespace CalreMex.EvneRo.Common.Entities
{
    /// <summary>
    /// A node of the data tree: a plan, a section, a list or a form. Fields holds its own rows and
    /// Items its children; either may be null.
    /// </summary>
    public class DataItem : DataItemRef
    {
        public string SectionId { get; set; }

        public string Description { get; set; }

        public IconType IconType { get; set; }

        public bool HasNotification { get; set; }

        public bool IsGrouped { get; set; }

        public bool IsSelected { get; set; }

        public bool HasSiblingNavigation { get; set; }

        public IList<DataField> Fields { get; set; }

        public IList<DataItem> Items { get; set; }
    }
}
