/*
 * On attach, adds its own TouchEffect to the view and listens to the effect's TouchAction. Each
 * touch sets the view's BackgroundColor to HighlightedBackgroundColor while pressed and to
 * DefaultBackgroundColor for any other action type. Detaching removes the effect from the view and
 * removes the handler in reverse order.
 */
using CalreMex.EvneRo.Forms.Effects;
using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Behaviors
{
    /// <summary>
    /// Shows HighlightedBackgroundColor while the view is pressed (through TouchEffect) and
    /// DefaultBackgroundColor otherwise; does nothing when IsEnabled is false.
    /// </summary>
    public class HighlightOnTapBehavior : Behavior<View>
    {
        public static readonly BindableProperty DefaultBackgroundColorProperty =
            BindableProperty.Create(nameof(DefaultBackgroundColor), typeof(Color), typeof(HighlightOnTapBehavior), Color.Default);

        public static readonly BindableProperty HighlightedBackgroundColorProperty =
            BindableProperty.Create(nameof(HighlightedBackgroundColor), typeof(Color), typeof(HighlightOnTapBehavior), Color.Default);

        public static readonly BindableProperty IsEnabledProperty =
            BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(HighlightOnTapBehavior), true);

        /// <summary>
        /// Created once with the behavior, so the instance subscribed and added in OnAttachedTo is
        /// the same one removed in OnDetachingFrom.
        /// </summary>
        private readonly TouchEffect touchEffect = new TouchEffect();

        public Color DefaultBackgroundColor
        {
            get => (Color)GetValue(DefaultBackgroundColorProperty);
            set => SetValue(DefaultBackgroundColorProperty, value);
        }

        public Color HighlightedBackgroundColor
        {
            get => (Color)GetValue(HighlightedBackgroundColorProperty);
            set => SetValue(HighlightedBackgroundColorProperty, value);
        }

        public bool IsEnabled
        {
            get => (bool)GetValue(IsEnabledProperty);
            set => SetValue(IsEnabledProperty, value);
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            touchEffect.TouchAction += OnTouchAction;
            bindable.Effects.Add(touchEffect);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            bindable.Effects.Remove(touchEffect);
            touchEffect.TouchAction -= OnTouchAction;
            base.OnDetachingFrom(bindable);
        }

        private void OnTouchAction(object sender, TouchActionEventArgs args)
        {
            // With IsEnabled false the colour is left untouched, so a view disabled while pressed
            // keeps whatever colour it had; senders that are not a View are ignored.
            if (!IsEnabled || !(sender is View view))
                return;

            // Every action type other than Pressed restores DefaultBackgroundColor. If neither
            // colour is set, both are Color.Default.
            view.BackgroundColor = args.Type == TouchActionType.Pressed ? HighlightedBackgroundColor : DefaultBackgroundColor;
        }
    }
}
