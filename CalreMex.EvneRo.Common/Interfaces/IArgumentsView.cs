/*
 * A view carrying ViewArgs that can be read and replaced.
 */
namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IArgumentsView
    {
        ViewArgs ViewArgs { get; set; }
    }
}
