using System.Windows.Input;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Entities;

namespace CalreMex.EvneRo.ViewModels
{
    /// <summary>
    /// One entry of the side menu or of the breadcrumb menu; an entry without a command (the
    /// current one) only closes the menu when selected.
    /// </summary>
    public class MenuItem : ObservableObject
    {
        private int badgeNumber;

        public int Index { get; set; }

        public string Name { get; set; }

        public ICommand Command { get; set; }

        public bool IsCurrent { get; set; }

        public IconType IconType { get; set; }

        public bool HasIcon => IconType != IconType.None;

        /// <summary>
        /// Zero hides the badge; only the notifications entry changes it after creation.
        /// </summary>
        public int BadgeNumber
        {
            get => badgeNumber;
            set => Set(nameof(BadgeNumber), ref badgeNumber, value);
        }
    }
}
