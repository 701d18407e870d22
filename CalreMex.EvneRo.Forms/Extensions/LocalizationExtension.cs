/*
 * XAML markup extension that swaps a resource key for its translation in the resource culture,
 * falling back to the key itself.
 */
using CalreMex.EvneRo.Localization;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalreMex.EvneRo.Forms.Extensions
{
    /// <summary>
    /// Lets the key be written as the extension's content instead of as a named Text attribute.
    /// </summary>
    [ContentProperty(nameof(Text))]
    public class LocalizationExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // ResourceManager.GetString throws on a null name, so null returns early.
            if (Text == null)
            {
                return null;
            }

            var translation = LocalizedResources.ResourceManager.GetString(Text, LocalizedResources.Culture);

            if (translation != null)
            {
                return translation;
            }

            // An untranslated key still shows its own text.
            return Text;
        }
    }
}
