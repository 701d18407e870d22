/*
 * Label carrying a bindable Command and CommandParameter, so a command and its argument can be
 * bound onto it from XAML. This class itself never executes the command.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Controls
{
    public class HtmlFieldLabel : Label
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(HtmlFieldLabel));

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(HtmlFieldLabel));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        /// <summary>
        /// It is typed as object so any value can be passed. No default is given, so it is null
        /// until set.
        /// </summary>
        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }
    }
}
