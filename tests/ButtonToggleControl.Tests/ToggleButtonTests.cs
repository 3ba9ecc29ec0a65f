/*
 * Drives a ToggleButton through public calls, reflection-invoked mouse handlers and a hand-run
 * message pump. Each test then checks the toggle's state and events, plus what its inner button
 * shows: image, tooltip, visibility and painted colour. The helpers build eight distinguishable
 * images, reach the inner button, fake left-button mouse events, sample a rendered pixel and pump
 * messages so timers can fire.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace ButtonToggleControl.Tests
{
    // One class, so that xunit never creates controls on two threads at once.
    public class ToggleButtonTests
    {
        /// <summary>
        /// The order matches the image table: entries 0–3 are Up normal, pressed, hover and
        /// disabled, and 4–7 are the same looks for Down.
        /// </summary>
        static readonly Color[] Colors =
        {
            Color.Blue, Color.Navy, Color.Cyan, Color.Gray, Color.Red, Color.Maroon, Color.Pink, Color.Silver
        };

        static Image[] MakeImages()
        {
            var images = new Image[8];
            for (int i = 0; i < 8; i++)
            {
                // Width 40 + i gives every entry its own size, for example 40x20 for entry 0 and
                // 44x20 for entry 4, so a size check shows which entry sized the control.
                var bitmap = new Bitmap(40 + i, 20);
                using (Graphics g = Graphics.FromImage(bitmap)) g.Clear(Colors[i]);
                images[i] = bitmap;
            }
            return images;
        }

        static ButtonControl.Button Inner(ToggleButton toggle)
        {
            // Assumes the inner button is the toggle's first child control.
            return (ButtonControl.Button)toggle.Controls[0];
        }

        static void Mouse(Control control, string method, int x, int y)
        {
            // OnMouseDown and OnMouseUp are protected, so they are reached through reflection on
            // Control. Invoke dispatches virtually to the Button override, with one click and no
            // wheel delta.
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        static Color Shown(Control control)
        {
            using (var bitmap = new Bitmap(control.Width, control.Height))
            {
                control.DrawToBitmap(bitmap, new Rectangle(0, 0, control.Width, control.Height));
                // Pixel (1,1) lies inside the image drawn at the origin, and the images are solid,
                // so it reports which entry was painted.
                return bitmap.GetPixel(1, 1);
            }
        }

        static void Pump(int milliseconds)
        {
            // No message loop runs in a test, so DoEvents is what lets timer ticks arrive; the 10
            // ms sleep keeps the wait from spinning.
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        [Fact]
        public void MouseClickTogglesAndOnlySubscribedHandlersHearIt()
        {
            var toggle = new ToggleButton();
            var events = new List<EventTypeButton>();
            // This handler is added and then removed, so a None in the list would show that
            // removal failed.
            MyEventHandler removed = (o, e) => events.Add(EventTypeButton.None);
            toggle.EventButton += removed;
            toggle.EventButton += (o, e) => events.Add(e.Event);
            toggle.EventButton -= removed;

            Mouse(Inner(toggle), "OnMouseDown", 5, 5);
            Mouse(Inner(toggle), "OnMouseUp", 5, 5);
            Assert.Equal(ToggleButton.ToggleState.Down, toggle.State);
            Mouse(Inner(toggle), "OnMouseDown", 5, 5);
            Mouse(Inner(toggle), "OnMouseUp", 5, 5);
            Assert.Equal(ToggleButton.ToggleState.Up, toggle.State);
            // Each event names the state the click started from: UpClicked, then DownClicked.
            Assert.Equal(new List<EventTypeButton> { EventTypeButton.UpClicked, EventTypeButton.DownClicked }, events);

            // A press released off the button is no click.
            Mouse(Inner(toggle), "OnMouseDown", 5, 5);
            Mouse(Inner(toggle), "OnMouseUp", 50, 50);
            Assert.Equal(ToggleButton.ToggleState.Up, toggle.State);
        }

        [Fact]
        public void PerformClickIsForcedByDefaultWhileDisabled()
        {
            var toggle = new ToggleButton();
            int count = 0;
            toggle.EventButton += (o, e) => count++;
            toggle.Enabled = false;
            // Disabling the toggle is expected to disable the inner button too.
            Assert.False(Inner(toggle).Enabled);

            // Without forcing, a click while disabled neither toggles nor raises an event.
            toggle.PerformClick(false);
            Assert.Equal(ToggleButton.ToggleState.Up, toggle.State);
            Assert.Equal(0, count);

            // The parameterless call forces the click, so the toggle switches and raises one event
            // while disabled.
            toggle.PerformClick();
            Assert.Equal(ToggleButton.ToggleState.Down, toggle.State);
            Assert.Equal(1, count);
        }

        [Fact]
        public void StateFromCodeShowsThatStateWithoutEvent()
        {
            var toggle = new ToggleButton();
            Image[] images = MakeImages();
            toggle.SetButtonImage(images);
            toggle.SetTooltipText("normal", "down", "disabled");
            int count = 0;
            toggle.EventButton += (o, e) => count++;

            // Setting State from code switches the image and tooltip to the Down set but raises no
            // event.
            toggle.State = ToggleButton.ToggleState.Down;
            Assert.Same(images[4], Inner(toggle).ButtonImage);
            Assert.Equal("down", Inner(toggle).Tooltip);
            Assert.Equal(0, count);
        }

        [Fact]
        public void ImageTableSizesTheControlAndFollowsTheState()
        {
            var toggle = new ToggleButton();
            Image[] images = MakeImages();
            // Neither a 7-entry table nor an all-null one may throw; after the all-null table no
            // image is shown.
            toggle.SetButtonImage(new Image[7]);
            toggle.SetButtonImage(new Image[8]);
            Assert.Null(Inner(toggle).ButtonImage);

            toggle.SetButtonImage(images);
            // Both the toggle and its inner button take entry 0's size, 40x20.
            Assert.Equal(images[0].Size, toggle.Size);
            Assert.Equal(images[0].Size, Inner(toggle).Size);
            Assert.Same(images[0], Inner(toggle).ButtonImage);
            toggle.PerformClick();
            // After the click the toggle is Down, so the inner button shows entry 4.
            Assert.Same(images[4], Inner(toggle).ButtonImage);

            // A new table while Down shows its Down set.
            Image[] others = MakeImages();
            toggle.SetButtonImage(others);
            Assert.Same(others[4], Inner(toggle).ButtonImage);
        }

        [Fact]
        public void InnerButtonPaintsTheImageForItsLook()
        {
            var toggle = new ToggleButton();
            toggle.SetButtonImage(MakeImages());
            ButtonControl.Button button = Inner(toggle);
            Assert.Equal(Colors[0].ToArgb(), Shown(button).ToArgb());

            typeof(Control).GetMethod("OnMouseEnter", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(button, new object[] { EventArgs.Empty });
            // Hover shows Up hover (entry 2).
            Assert.Equal(Colors[2].ToArgb(), Shown(button).ToArgb());
            Mouse(button, "OnMouseDown", 5, 5);
            // Pressed outranks hover in the paint choice, so entry 1 shows.
            Assert.Equal(Colors[1].ToArgb(), Shown(button).ToArgb());
            Mouse(button, "OnMouseUp", 5, 5);
            // The release clicks the toggle into Down while the mouse still hovers, so Down hover
            // (entry 6) shows.
            Assert.Equal(Colors[6].ToArgb(), Shown(button).ToArgb());

            toggle.Enabled = false;
            // Disabled outranks everything, so Down disabled (entry 7) shows.
            Assert.Equal(Colors[7].ToArgb(), Shown(button).ToArgb());
        }

        [Fact]
        public void UpEnableImageShowsOnlyInUp()
        {
            var toggle = new ToggleButton();
            Image[] images = MakeImages();
            toggle.SetButtonImage(images);
            var first = new Bitmap(30, 10);
            // Replaces entry 0 alone, and it shows at once because the toggle is Up.
            toggle.SetButtonImage(ToggleButton.ImageStatusType.UpEnable, first);
            Assert.Same(first, Inner(toggle).ButtonImage);

            toggle.PerformClick();
            var second = new Bitmap(31, 10);
            toggle.SetButtonImage(ToggleButton.ImageStatusType.UpEnable, second);
            // Changing the Up image while Down leaves the shown Down image alone; the new image
            // appears on the return to Up.
            Assert.Same(images[4], Inner(toggle).ButtonImage);
            toggle.PerformClick();
            Assert.Same(second, Inner(toggle).ButtonImage);
        }

        [Fact]
        public void TooltipFollowsStateAndEnabled()
        {
            var toggle = new ToggleButton();
            toggle.PerformClick();
            // Texts set while Down take effect at once, showing the Down text.
            toggle.SetTooltipText("normal", "down", "disabled");
            Assert.Equal("down", Inner(toggle).Tooltip);
            toggle.PerformClick();
            Assert.Equal("normal", Inner(toggle).Tooltip);

            toggle.Enabled = false;
            Assert.Equal("disabled", Inner(toggle).Tooltip);
            toggle.SetTooltipText("normal", "down", "off");
            // New texts set while disabled replace the shown disabled text.
            Assert.Equal("off", Inner(toggle).Tooltip);
            toggle.Enabled = true;
            Assert.Equal("normal", Inner(toggle).Tooltip);
        }

        [Fact]
        public void VisibleHidesTheInnerButtonAndSwitchesTheTooltip()
        {
            var toggle = new ToggleButton();
            toggle.SetTooltipText("normal", "down", "disabled");
            toggle.Visible = false;
            Assert.False(Inner(toggle).Visible);
            // Hiding the toggle hides the inner button and switches its tooltip to the disabled
            // text.
            Assert.Equal("disabled", Inner(toggle).Tooltip);
            toggle.Visible = true;
            Assert.True(Inner(toggle).Visible);
            Assert.Equal("normal", Inner(toggle).Tooltip);
        }

        [Fact]
        public void ButtonTextAndTransparencyReachTheInnerButton()
        {
            var toggle = new ToggleButton();
            toggle.ButtonText = "Power";
            Assert.Equal("Power", Inner(toggle).ButtonText);
            Assert.Equal("Power", toggle.ButtonText);

            toggle.SetTransparent();
            // Transparency must reach both the toggle and the inner button.
            Assert.Equal(Color.Transparent, toggle.BackColor);
            Assert.Equal(Color.Transparent, Inner(toggle).BackColor);
        }

        [Fact]
        public void AnimationImageBlinksOnlyWhileDown()
        {
            var toggle = new ToggleButton();
            Image[] images = MakeImages();
            toggle.SetButtonImage(images);
            var animation = new Bitmap(40, 20);
            // A string is not an Image, so the cast in SetProperty throws.
            Assert.Throws<InvalidCastException>(() => toggle.SetProperty(ToggleButtonPropertyType.AnimationImageDE, "image"));
            toggle.SetProperty(ToggleButtonPropertyType.AnimationImageDE, animation);

            toggle.PerformClick();
            // Gives the animation timer 1.3 s of pumped messages before the image is checked.
            Pump(1300);
            Assert.Same(animation, Inner(toggle).ButtonImage);
            toggle.PerformClick();
            Pump(1300);
            // Back in Up, the plain Up image is shown again.
            Assert.Same(images[0], Inner(toggle).ButtonImage);

            // Every entry into Down starts with the animation image.
            toggle.PerformClick();
            Pump(1300);
            Assert.Same(animation, Inner(toggle).ButtonImage);

            // Leaving Down from code stops it, even while disabled.
            toggle.Enabled = false;
            toggle.State = ToggleButton.ToggleState.Up;
            Pump(1300);
            // Setting Up from code while disabled still stops the animation and restores entry 0.
            Assert.Same(images[0], Inner(toggle).ButtonImage);

            // Disposing the control while Down stops the blink.
            toggle.PerformClick();
            ButtonControl.Button button = Inner(toggle);
            toggle.Dispose();
            Pump(1300);
            // After disposal the inner button is expected to keep the Down image, with no timer
            // tick changing it.
            Assert.Same(images[4], button.ButtonImage);
        }
    }
}
