/*
 * Shows a captioned popup menu built from a list of items and returns a PopupMenuAction.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IPopupMenuService
    {
        Task<PopupMenuAction> DisplayPopupMenuAsync(string caption, IList<PopupMenuItem> menuItems);
    }
}
