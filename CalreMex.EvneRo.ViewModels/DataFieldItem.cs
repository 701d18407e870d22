using System.Windows.Input;
using CalreMex.EvneRo.Common.Entities;

namespace CalreMex.EvneRo.ViewModels
{
    public class DataFieldItem : DataField
    {
        public DataFieldItem()
        {
        }

        /// <summary>
        /// A null dataField yields null label, value and MIME type, with type Text.
        /// </summary>
        public DataFieldItem(DataField dataField)
        {
            Label = dataField?.Label;
            Value = dataField?.Value;
            FieldType = dataField?.FieldType ?? DataFieldType.Text;
            MimeType = dataField?.MimeType;
        }

        public ICommand Command { get; set; }
    }
}
