using System;
using System.ComponentModel;
using System.Windows.Input;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Extensions;
using CalreMex.EvneRo.Forms.Android.Extensions;
using CalreMex.EvneRo.Forms.Controls;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(CalreMex.EvneRo.Forms.Controls.HtmlFieldLabel), typeof(CalreMex.EvneRo.Forms.Android.Renderers.HtmlFieldLabelRenderer))]

namespace CalreMex.EvneRo.Forms.Android.Renderers
{
    /// <summary>
    /// Renders the HTML label field.
    /// </summary>
    public class HtmlFieldLabelRenderer : ViewRenderer<HtmlFieldLabel, WebView>
    {
        /// <summary>
        /// An empty base URL stops the HTML from showing, so any non-empty placeholder is used.
        /// </summary>
        private const string BaseUrl = "same://url"; // The string cannot be empty as the html will not display on Android.
        private const string TextHtmlMimeType = "text/html";
        private const string Utf8Encoding = "UTF-8";
        private readonly VoidTouchListener voidTouchListener = new VoidTouchListener();

        /// <inheritdoc/>
        public HtmlFieldLabelRenderer(Context context) : base(context)
        {
        }

        /// <inheritdoc/>
        protected override void OnElementChanged(ElementChangedEventArgs<HtmlFieldLabel> e)
        {
            base.OnElementChanged(e);

            // The web view is built only once. If a control already exists, or the element has
            // been removed, nothing is built.
            if (Control != null || Element == null)
            {
                return;
            }

            var webView = new WebView(Context);
            // Scripts and DOM storage stay off because the view only shows static formatted text.
            webView.Settings.JavaScriptEnabled = false;
            webView.Settings.DomStorageEnabled = false;
            // A transparent background lets the label take on the colour of the page behind it.
            webView.SetBackgroundColor(Color.Transparent);

            // The listener keeps its own command and parameter, so the property-change handler
            // must keep both in step.
            this.voidTouchListener.Command = this.Element.Command;
            this.voidTouchListener.CommandParameter = this.Element.CommandParameter;
            webView.SetOnTouchListener(this.voidTouchListener);

            webView.LoadDataWithBaseURL(BaseUrl, this.Element.Text.ToValidHtml(PlatformType.Android), TextHtmlMimeType, Utf8Encoding, null);
            this.SetNativeControl(webView);
        }

        /// <inheritdoc/>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (Control == null || Element == null)
            {
                return;
            }

            // Only a Text change reloads the page. Command changes just update the listener
            // without redrawing the content.
            switch (e.PropertyName)
            {
                case nameof(HtmlFieldLabel.Text):
                    this.Control.LoadDataWithBaseURL(BaseUrl, this.Element.Text.ToValidHtml(PlatformType.Android), TextHtmlMimeType, Utf8Encoding, null);
                    break;
                case nameof(HtmlFieldLabel.Command):
                    this.voidTouchListener.Command = this.Element.Command;
                    break;
                case nameof(HtmlFieldLabel.CommandParameter):
                    this.voidTouchListener.CommandParameter = this.Element.CommandParameter;
                    break;
            }
        }

        /// <summary>
        /// The void touch lister class to replace the now deprecated clickable. When the command is executed on pressed down, the action (clicked) is called,
        /// thus the command executes multiple times. The touch listener executes the command when the touch has been released or cancelled.
        /// </summary>
        private class VoidTouchListener : Java.Lang.Object, View.IOnTouchListener
        {
            public ICommand Command { get; set; }

            public object CommandParameter { get; set; }

            public bool OnTouch(View view, MotionEvent args)
            {
                // Acting only on Up or Cancel runs the command once per gesture, not on every down
                // or move event.
                if (args.Action == MotionEventActions.Up || args.Action == MotionEventActions.Cancel)
                {
                    this.HandleCommand();
                }

                // Prevent touching the web view and scrolling the list view simultaneously (as they share the same finger).
                var listView = view.GetParent<global::Android.Widget.ListView>();
                // The same event goes to the nearest enclosing ListView so the list can still
                // scroll. Without one, the event goes nowhere else.
                listView?.OnTouchEvent(args);

                // Returning true consumes every event, so the web view itself never handles the
                // touch.
                return true;
            }

            private void HandleCommand()
            {
                // A null command, or one that cannot execute, is skipped silently.
                if (this.Command == null || !this.Command.CanExecute(this.CommandParameter))
                {
                    return;
                }

                this.Command.Execute(this.CommandParameter);
            }
        }
    }
}
