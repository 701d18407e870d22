namespace CalreMex.EvneRo.Common.Entities
{
    /// <summary>
    /// One labelled value of a data item. For documents the value is the document URL and
    /// MimeType its content type.
    /// </summary>
    public class DataField
    {
        public string Label { get; set; }

        public string Value { get; set; }

        public DataFieldType FieldType { get; set; }

        public string MimeType { get; set; }
    }
}
