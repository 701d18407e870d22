/*
 * Shows captioned alerts: one with only OK, and one with OK and Cancel that returns a bool.
 */
using System.Threading.Tasks;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IPopupAlertService
    {
        Task DisplayOkPopupAlertAsync(string caption, string message);

        Task<bool> DisplayOkCancelPopupAlertAsync(string caption, string message);
    }
}
