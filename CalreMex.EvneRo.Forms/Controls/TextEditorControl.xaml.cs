/*
 * A reusable view exposing header, text, editing flag and separator flag as two-way bindable
 * properties, plus a localized clear-button label and a command that clears the text. The
 * constructor points the XAML root's binding context at the control itself, so the template binds
 * to these properties directly.
 */
using System.Windows.Input;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalreMex.EvneRo.Forms.Controls {
	public partial class TextEditorControl : ContentView {
		public static readonly BindableProperty HeaderProperty = BindableProperty.Create("Header", typeof(string), typeof(TextEditorControl), null, BindingMode.TwoWay);
		public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(TextEditorControl), null, BindingMode.TwoWay);
		/// <summary>
		/// Defaults to true, so editing stays on unless a caller turns it off.
		/// </summary>
		public static readonly BindableProperty IsEditingEnabledProperty = BindableProperty.Create("IsEditingEnabled", typeof(bool), typeof(TextEditorControl), true, BindingMode.TwoWay);
		public static readonly BindableProperty ShowSeparatorProperty = BindableProperty.Create("ShowSeparator", typeof(bool), typeof(TextEditorControl), true, BindingMode.TwoWay);

		public TextEditorControl() {
			this.InitializeComponent();
			// Runs after InitializeComponent, since LayoutRoot exists only once the XAML is
			// loaded; the control's own BindingContext stays free for the consumer.
			this.LayoutRoot.BindingContext = this;
		}

		public string Header {
			get { return (string)this.GetValue(TextEditorControl.HeaderProperty); }
			set { this.SetValue(TextEditorControl.HeaderProperty, value); }
		}

		public string Text {
			get { return (string)this.GetValue(TextEditorControl.TextProperty); }
			set { this.SetValue(TextEditorControl.TextProperty, value); }
		}

		public bool IsEditingEnabled {
			get { return (bool)this.GetValue(TextEditorControl.IsEditingEnabledProperty); }
			set { this.SetValue(TextEditorControl.IsEditingEnabledProperty, value); }
		}

		public bool ShowSeparator {
			get { return (bool)this.GetValue(TextEditorControl.ShowSeparatorProperty); }
			set { this.SetValue(TextEditorControl.ShowSeparatorProperty, value); }
		}

		public string ClearButtonLabel {
			get {
				string label = LocalizedResources.View_ClearButtonLabel;

				// On Android the label is uppercased; every other platform keeps the resource text
				// unchanged.
				switch (Device.RuntimePlatform) {
					case Device.Android:
						return label.ToUpper();
					default:
						return label;
				}
			}
		}

		public ICommand ClearCommand {
			// Each read builds a new command; running it sets Text to null, and the two-way
			// default lets bound sources see the cleared value.
			get { return new Common.Command(() => this.Text = null); }
		}
	}
}
