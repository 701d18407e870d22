/*
 * While attached, listens to the ListView's ItemSelected event and passes each non-null selected
 * item to Command when Command can execute it. Afterwards it sets SelectedItem back to null, so
 * the same row can be chosen again.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Behaviors
{
    /// <summary>
    /// Runs Command with the selected item, then clears the selection so the same row can be
    /// chosen again.
    /// </summary>
    public class CommandOnItemSelectedBehavior : Behavior<ListView>
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CommandOnItemSelectedBehavior));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        protected override void OnAttachedTo(ListView bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.ItemSelected += OnItemSelected;
        }

        protected override void OnDetachingFrom(ListView bindable)
        {
            bindable.ItemSelected -= OnItemSelected;
            base.OnDetachingFrom(bindable);
        }

        private void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null below raises ItemSelected again with a null item, and
            // this return keeps that second call from reaching the command.
            if (e.SelectedItem == null)
                return;

            // A missing Command, or CanExecute returning false, skips the command but still clears
            // the selection.
            if (Command != null && Command.CanExecute(e.SelectedItem))
                Command.Execute(e.SelectedItem);

            ((ListView)sender).SelectedItem = null;
        }
    }
}
