/*
 * Shows predefined alerts, confirmations and menus chosen by type, with overloads that add a
 * message. Confirmations return a bool and menus return a PopupMenuAction.
 */
using System.Threading.Tasks;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IUserInteractionService
    {
        Task DisplayPopupAlertAsync(PopupAlertType popupAlertType);

        Task DisplayPopupAlertAsync(PopupAlertType popupAlertType, string message);

        Task<bool> DisplayPopupConfirmationAsync(PopupAlertType popupAlertType);

        Task<bool> DisplayPopupConfirmationAsync(PopupAlertType popupAlertType, string message);

        Task<PopupMenuAction> DisplayPopupMenuAsync(PopupMenuType popupMenuType);
    }
}
