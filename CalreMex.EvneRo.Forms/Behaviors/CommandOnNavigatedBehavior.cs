/*
 * Subscribes to the WebView's Navigated event while attached and passes the URL of each finished
 * navigation to Command, if Command can execute it.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Behaviors
{
    /// <summary>
    /// Runs Command with the URL the web view has loaded.
    /// </summary>
    public class CommandOnNavigatedBehavior : Behavior<WebView>
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CommandOnNavigatedBehavior));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        protected override void OnAttachedTo(WebView bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.Navigated += OnNavigated;
        }

        protected override void OnDetachingFrom(WebView bindable)
        {
            // Unsubscribed before base detaching, so no navigation reaches the command after the
            // behavior leaves the view.
            bindable.Navigated -= OnNavigated;
            base.OnDetachingFrom(bindable);
        }

        private void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            // A null Command or a false CanExecute skips the URL quietly.
            if (Command != null && Command.CanExecute(e.Url))
                Command.Execute(e.Url);
        }
    }
}
