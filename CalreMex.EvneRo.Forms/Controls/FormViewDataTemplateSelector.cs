/*
 * Picks which of five settable templates renders a form item. DataItem instances get
 * DataItemTemplate, DataField instances are routed by their FieldType, and anything else falls
 * back to TextTemplate.
 */
using CalreMex.EvneRo.Common.Entities;
using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Controls
{
    public class FormViewDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate TextTemplate { get; set; }
        public DataTemplate HeadingTemplate { get; set; }
        public DataTemplate HtmlDocumentTemplate { get; set; }
        public DataTemplate DocumentTemplate { get; set; }
        public DataTemplate DataItemTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is DataItem)
            {
                return DataItemTemplate;
            }

            // Non-DataField items, including null, land here. The DataItem check above runs first,
            // so it takes precedence.
            if (!(item is DataField dataField))
            {
                return TextTemplate;
            }

            switch (dataField.FieldType)
            {
                case DataFieldType.Text:
                case DataFieldType.WebAddress:
                case DataFieldType.Telephone:
                case DataFieldType.DatePeriod:
                case DataFieldType.Login:

                    return TextTemplate;
                case DataFieldType.Heading:

                    return HeadingTemplate;
                case DataFieldType.HtmlDocument:

                    return HtmlDocumentTemplate;
                case DataFieldType.Document:

                    return DocumentTemplate;
                // Unlisted field types are also rendered as text. If the chosen template property
                // was never set, this returns null.
                default:

                    return TextTemplate;
            }
        }
    }
}
