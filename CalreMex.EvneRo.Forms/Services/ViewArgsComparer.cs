/*
 * Compares ViewArgs values with the generic serializable-object comparer, handing it the injected
 * JSON serializer.
 */
namespace CalreMex.EvneRo.Forms.Services
{
    using CalreMex.EvneRo.Common;
    using CalreMex.EvneRo.Common.Extensions;
    using CalreMex.EvneRo.Common.Interfaces;
    using CalreMex.EvneRo.Localization;
    using CalreMex.EvneRo.Services.Comparers;

    public class ViewArgsComparer : SerializableObjectComparer<ViewArgs>, IViewArgsComparer
    {
        public ViewArgsComparer(IJsonSerializer jsonSerializer) : base(jsonSerializer)
        {
        }
    }
}
