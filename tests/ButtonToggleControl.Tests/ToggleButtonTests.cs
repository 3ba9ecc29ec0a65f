using System.Collections.Generic;
using ButtonToggleControl;
using Xunit;

namespace ButtonToggleControl.Tests
{
    public class ToggleButtonTests
    {
        [Fact]
        public void PerformClickTogglesAndReportsTheStateLeft()
        {
            var toggle = new ToggleButton();
            var events = new List<EventTypeButton>();
            toggle.EventButton += (o, e) => events.Add(e.Event);

            toggle.PerformClick();
            Assert.Equal(ToggleButton.ToggleState.Down, toggle.State);
            toggle.PerformClick();
            Assert.Equal(ToggleButton.ToggleState.Up, toggle.State);
            Assert.Equal(new List<EventTypeButton> { EventTypeButton.UpClicked, EventTypeButton.DownClicked }, events);
        }
    }
}
