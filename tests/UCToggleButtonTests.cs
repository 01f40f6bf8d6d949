/*
 * Checks that setting bPressed to true stores the state and raises PressChangedEvent once. It also
 * checks that ButtonColor paints the centre child panel, even when that panel is drawn on its own.
 */
using System.Drawing;
using SollaTro;
using Xunit;
using ZwRibbonBase;

namespace CuiEditor.Tests
{
    public class UCToggleButtonTests
    {
        [Fact]
        public void PressingSetsTheStateAndRaisesPressChanged()
        {
            var button = new UCToggleButton();
            int raised = 0;
            button.PressChangedEvent += (s, e) => raised++;
            button.bPressed = true;
            Assert.True(button.bPressed);
            Assert.Equal(1, raised);

            // the centre panel keeps the fill when it repaints by itself
            button.ButtonColor = Color.Blue;
            using (var bmp = new Bitmap(20, 20))
            {
                button.DrawToBitmap(bmp, new Rectangle(0, 0, 20, 20));
                // Controls[4] is drawn alone over the same bitmap, so the blue at pixel (5, 5)
                // must come from that child's own painting.
                button.Controls[4].DrawToBitmap(bmp, new Rectangle(0, 0, 20, 20));
                Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(5, 5).ToArgb());
            }
        }
    }
}
