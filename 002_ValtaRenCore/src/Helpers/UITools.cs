/*
 * Static helpers that add a view to a Xamarin.Forms RelativeLayout and a color-to-hex converter.
 * Each placement method builds a lambda that measures the view against the layout's current width
 * and height. It then passes X and/or Y constraints that subtract that measured size from the
 * parent's size or from a sibling's position. The view is re-measured each time the layout
 * evaluates those constraints.
 */
using System;
using Xamarin.Forms;

namespace ValtaRen.Core.Helpers
{
    public static class UITools
    {
        public static void AddCenteredInRelativeLayout(RelativeLayout relativeLayout, View view)
        {
            // The lambda ignores its parameter and measures against relativeLayout itself. Request
            // is the size the view asks for within those bounds.
            Func<RelativeLayout, double> getViewWidth = (p) => view.Measure(relativeLayout.Width, relativeLayout.Height).Request.Width;
            Func<RelativeLayout, double> getViewHeight = (p) => view.Measure(relativeLayout.Width, relativeLayout.Height).Request.Height;

            // X is half the parent width minus half the view width, and Y is the same with
            // heights. For example, a parent 400 wide and a view 100 wide give X = 150.
            relativeLayout.Children.Add(view,
                Constraint.RelativeToParent((parent) => parent.Width / 2 - getViewWidth(parent) / 2),
                Constraint.RelativeToParent((parent) => parent.Height / 2 - getViewHeight(parent) / 2));
        }

        public static void AddCenteredHorizontalyInRelativeLayout(RelativeLayout relativeLayout, View view)
        {
            Func<RelativeLayout, double> getViewWidth = (p) => view.Measure(relativeLayout.Width, relativeLayout.Height).Request.Width;

            relativeLayout.Children.Add(view,
                Constraint.RelativeToParent((parent) => parent.Width / 2 - getViewWidth(parent) / 2));
        }

        public static void AddCenteredVerticallyInRelativeLayout(RelativeLayout relativeLayout, View view)
        {
            Func<RelativeLayout, double> getViewHeight = (p) => view.Measure(relativeLayout.Width, relativeLayout.Height).Request.Height;

            // The null X constraint leaves the horizontal position unconstrained, so only Y is
            // centered.
            relativeLayout.Children.Add(view,
                null,
                Constraint.RelativeToParent((parent) => parent.Height / 2 - getViewHeight(parent) / 2));
        }

        public static void AddToRight(RelativeLayout relativeLayout, View view)
        {
            Func<RelativeLayout, double> getViewWidth = (p) => view.Measure(relativeLayout.Width, relativeLayout.Height).Request.Width;

            // Puts the view flush against the parent's right edge: X is the parent width minus the
            // view width, and Y is unconstrained.
            relativeLayout.Children.Add(view,
                Constraint.RelativeToParent((parent) => parent.Width - getViewWidth(parent)));
        }

        public static void AddLeftTo(RelativeLayout relativeLayout, View reference, View view)
        {
            Func<RelativeLayout, double> getViewWidth = (p) => view.Measure(relativeLayout.Width, relativeLayout.Height).Request.Width;

            // Places the view so its right edge meets the reference view's left edge: X is the
            // reference X minus this view's width.
            relativeLayout.Children.Add(view,
                Constraint.RelativeToView(reference, (parent, sibling) => sibling.X - getViewWidth(parent)));
        }

        public static string HexConverter(Color c)
        {
            // Each channel runs from 0 to 1 and is scaled to 0–255, truncated, and written as two
            // uppercase hex digits. Alpha is dropped, so opaque red gives #FF0000.
            return "#" + ((int)(c.R * 255)).ToString("X2") + ((int)(c.G * 255)).ToString("X2") + ((int)(c.B * 255)).ToString("X2");
        }
    }
}
