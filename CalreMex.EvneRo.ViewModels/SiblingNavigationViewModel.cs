/*
 * Base for view models that step to a previous or next item of type T. A subclass fills
 * PreviousDataItem and NextDataItem, and each command hands its item to ChangeDataItemAction. Both
 * commands are created once, but their properties return null unless HasSiblingNavigation is true.
 */
using System;
using CalreMex.EvneRo.Common;

namespace CalreMex.EvneRo.ViewModels
{
    public abstract class SiblingNavigationViewModel<T> : ObservableObject where T : class
    {
        private readonly Command previousItemCommand;
        private readonly Command nextItemCommand;
        private bool hasSiblingNavigation;
        private T previousDataItem;
        private T nextDataItem;

        protected SiblingNavigationViewModel()
        {
            // Each command is enabled only while its target item is non-null. Invoking it with no
            // ChangeDataItemAction set does nothing.
            this.previousItemCommand = new Command(() => this.ChangeDataItemAction?.Invoke(this.PreviousDataItem), () => this.PreviousDataItem != null );
            this.nextItemCommand = new Command(() => this.ChangeDataItemAction?.Invoke(this.NextDataItem),()=> this.NextDataItem != null );
        }

        public Command PreviousItemCommand => this.HasSiblingNavigation ? this.previousItemCommand : null;

        public Command NextItemCommand => this.HasSiblingNavigation ? this.nextItemCommand : null;

        public bool HasSiblingNavigation
        {
            get => this.hasSiblingNavigation;
            set
            {
                if (!this.Set(nameof(this.HasSiblingNavigation), ref this.hasSiblingNavigation, value))
                {
                    return;
                }

                // Both command properties depend on HasSiblingNavigation, so both are re-announced
                // whenever it changes.
                this.RaisePropertyChanged(nameof(this.PreviousItemCommand));
                this.RaisePropertyChanged(nameof(this.NextItemCommand));
            }
        }

        public T PreviousDataItem
        {
            get => this.previousDataItem;
            set
            {
                if (!this.Set(nameof(this.PreviousDataItem), ref this.previousDataItem, value))
                {
                    return;
                }

                // Goes through the public property, so nothing is raised while sibling navigation
                // is off. Turning it on re-announces the command, which lets the view re-query it.
                this.PreviousItemCommand?.RaiseCanExecuteChanged();
            }
        }

        public T NextDataItem
        {
            get => this.nextDataItem;
            set
            {
                if (!this.Set(nameof(this.NextDataItem), ref this.nextDataItem, value))
                {
                    return;
                }

                this.NextItemCommand?.RaiseCanExecuteChanged();
            }
        }

        public Action<T> ChangeDataItemAction { get; set; }
    }
}
