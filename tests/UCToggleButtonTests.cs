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
        }
    }
}
