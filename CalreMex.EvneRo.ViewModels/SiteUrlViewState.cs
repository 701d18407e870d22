/*
 * Saved state for the site-address screen: site name and URL.
 */
using CalreMex.EvneRo.Common;

namespace CalreMex.EvneRo.ViewModels
{
    public class SiteUrlViewState : ViewState
    {
        public string SiteName { get;  set; }

        public string Url { get;  set; }
    }
}
