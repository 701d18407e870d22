/*
 * Declares a routing effect for raw touch input and the event data it delivers. The effect
 * resolves to platform effects registered under its resolution name, and those report touches back
 * through OnTouchAction.
 */
using System;
using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Effects
{
    public class TouchActionEventArgs : EventArgs
    {
        /// <summary>
        /// All four values are fixed at construction and exposed read-only.
        /// </summary>
        public TouchActionEventArgs(long id, TouchActionType type, Point location, bool isInContact)
        {
            Id = id;
            Type = type;
            Location = location;
            IsInContact = isInContact;
        }

        public long Id { get; }

        public TouchActionType Type { get; }

        public Point Location { get; }

        public bool IsInContact { get; }
    }

    public class TouchEffect : RoutingEffect
    {
        public TouchEffect() : base("XamarinDocs.TouchEffect")
        {
        }

        public event TouchActionEventHandler TouchAction;

        public bool Capture { get; set; }

        public void OnTouchAction(Element element, TouchActionEventArgs args)
        {
            // Raises TouchAction with the element as sender; with no subscribers the call does
            // nothing.
            TouchAction?.Invoke(element, args);
        }
    }
}
