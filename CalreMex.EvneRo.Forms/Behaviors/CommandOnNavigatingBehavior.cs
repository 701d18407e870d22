/*
 * Subscribes to the WebView's Navigating event while attached and passes each URL about to load to
 * Command, if Command can execute it.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Behaviors
{
    /// <summary>
    /// Runs Command with the URL the web view is about to load.
    /// </summary>
    public class CommandOnNavigatingBehavior : Behavior<WebView>
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CommandOnNavigatingBehavior));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        protected override void OnAttachedTo(WebView bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.Navigating += OnNavigating;
        }

        protected override void OnDetachingFrom(WebView bindable)
        {
            // Unsubscribed before base detaching, so no later navigation reaches the command.
            bindable.Navigating -= OnNavigating;
            base.OnDetachingFrom(bindable);
        }

        private void OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            // Only the URL is passed and Cancel is not set here, so this handler does not stop the
            // navigation.
            if (Command != null && Command.CanExecute(e.Url))
                Command.Execute(e.Url);
        }
    }
}
