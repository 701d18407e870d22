using System;
using CalreMex.EvneRo.Common.Interfaces;

namespace CalreMex.EvneRo.Services.Application
{
    /// <summary>
    /// Tells whether the screen is big enough to keep the side menu open beside the page in
    /// landscape, which is what the "hide side menu in landscape" setting is about.
    /// </summary>
    public class ScreenOrientationService : IScreenOrientationService
    {
        /// <summary>
        /// The smallest width, in device-independent units, from which a device counts as a tablet
        /// (Android's sw600dp).
        /// </summary>
        private const double MinimumSideMenuScreenWidth = 600;

        private readonly IDeviceInformationService deviceInformationService;

        public ScreenOrientationService(IDeviceInformationService deviceInformationService)
        {
            this.deviceInformationService = deviceInformationService;
        }

        /// <summary>
        /// The screen's shorter side in device-independent units (the units ScreenWidth and
        /// ScreenHeight are in) decides, so the answer is the same in either orientation.
        /// </summary>
        public bool CanSupportSideMenu
        {
            get
            {
                var shortSide = Math.Min(deviceInformationService.ScreenWidth, deviceInformationService.ScreenHeight);
                return shortSide >= MinimumSideMenuScreenWidth;
            }
        }
    }
}
