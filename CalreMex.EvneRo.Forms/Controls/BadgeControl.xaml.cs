/*
 * A badge frame that shows a count in its BadgeLabel and hides itself when the count isn't
 * positive; setting Number refreshes the label text and visibility, and setting TextColor
 * recolours the label.
 */
using CalreMex.EvneRo.Forms.Helpers;
using CalreMex.EvneRo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalreMex.EvneRo.Forms.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BadgeControl : Frame
	{
		public static readonly BindableProperty TextColorProperty =
			BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(BadgeControl), default(Color), BindingMode.TwoWay,
				null, OnTextColorPropertyChanged);

		public static readonly BindableProperty NumberProperty =
			BindableProperty.Create(nameof(Number), typeof(int), typeof(BadgeControl), default(int), BindingMode.TwoWay,
				null, OnNumberPropertyChanged);

		const string MaxNumberIndicator = "99+";

		public BadgeControl()
		{
			InitializeComponent();
			// Property-changed callbacks don't run for the default value, so this call hides the
			// badge at start while Number is still 0.
			UpdateControls();
		}

		public Color TextColor
		{
			get => (Color)GetValue(TextColorProperty);
			set => SetValue(TextColorProperty, value);
		}

		public int Number
		{
			get => (int)GetValue(NumberProperty);
			set => SetValue(NumberProperty, value);
		}

		static void OnNumberPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			(bindable as BadgeControl)?.UpdateControls();
		}

		static void OnTextColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var control = bindable as BadgeControl;

			if (control == null)
				return;

			// Runs only on a change, so the label keeps its XAML colour until TextColor is set.
			control.BadgeLabel.TextColor = control.TextColor;
		}

		private void UpdateControls()
		{
			// For example, 150 shows "99+" and 42 shows "42", while 0 or any negative number hides
			// the badge.
			BadgeLabel.Text = Number > 99 ? MaxNumberIndicator : Number.ToString();
			IsVisible = Number > 0;
		}
	}
}
