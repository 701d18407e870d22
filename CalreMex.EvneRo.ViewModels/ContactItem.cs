/*
 * A bindable contact entry holding an id, name, description, and selected and enabled flags. Each
 * property raises change notification through Set only when its value actually differs.
 */
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Extensions;
using CalreMex.EvneRo.Localization;

namespace CalreMex.EvneRo.ViewModels
{
    public class ContactItem : ObservableObject
    {
        string id;
        string name;
        string description;
        bool isSelected;
        bool isEnabled;

        public string Id
        {
            get => id;
            set => Set(ref id, value);
        }
        
        public string Name
        {
            get => name;
            set
            {
                // NonEmptyName is derived from Name, so its change is raised here, and only when
                // Set reports that Name changed.
                if (!Set(ref name, value)) return;

                RaisePropertyChanged(nameof(NonEmptyName));
            }
        }
        
        public string Description
        {
            get => description;
            set => Set(ref description, value);
        }

        public bool IsSelected
        {
            get => isSelected;
            set => Set(ref isSelected, value);
        }

        public bool IsEnabled
        {
            get => isEnabled;
            set => Set(ref isEnabled, value);
        }

        /// <summary>
        /// Computed on each read from Name, with the localized none label passed to ToNonEmpty as
        /// the fallback.
        /// </summary>
        public string NonEmptyName => Name.ToNonEmpty(LocalizedResources.View_NoneLabel);
    }
}
