// Stand-in for FreshEssentials (2.x) AdvancedFrame, a Frame with a choice of rounded corners (used from XAML only).
using Xamarin.Forms;

namespace FreshEssentials
{
    public enum RoundedCorners
    {
        left,
        right,
        all,
        none
    }

    public class AdvancedFrame : Frame
    {
        public AdvancedFrame()
        {
            BackgroundColor = Color.Transparent;
            HasShadow = false;
            Corners = RoundedCorners.none;
            Padding = 0;
        }

        public RoundedCorners Corners { get; set; }
    }
}
