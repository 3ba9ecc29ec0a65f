/*
 * Builds a form holding one ToggleButton and gives it eight solid-colour images, three tooltip
 * texts, a caption and an animation image. It then runs the message loop and writes each raised
 * event and the toggle's state to standard output.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ButtonToggleControl;

namespace ToggleButtonExample
{
    /// <summary>
    /// Puts one ToggleButton on a form and writes each event with the new state to standard output.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Form form = new Form { Text = "ToggleButton example", ClientSize = new Size(200, 120) };
            ToggleButton toggle = new ToggleButton { Location = new Point(40, 30) };

            // Up: normal, pressed, hover, disabled; then the same four for Down.
            toggle.SetButtonImage(new Image[]
            {
                MakeImage(Color.SteelBlue), MakeImage(Color.Navy), MakeImage(Color.LightSkyBlue), MakeImage(Color.Gray),
                MakeImage(Color.OrangeRed), MakeImage(Color.DarkRed), MakeImage(Color.LightSalmon), MakeImage(Color.DarkGray)
            });
            toggle.SetTooltipText("Up: click to switch on", "Down: click to switch off", "Disabled");
            toggle.ButtonText = "Toggle";
            // The parameter is cast to Image, so a non-image argument throws InvalidCastException.
            toggle.SetProperty(ToggleButtonPropertyType.AnimationImageDE, MakeImage(Color.Gold));
            toggle.EventButton += (sender, e) =>
            {
                Console.WriteLine("{0}, State {1}", e.Event, toggle.State);
                // Flushing makes each line show at once, even when output is piped.
                Console.Out.Flush();
            };

            form.Controls.Add(toggle);
            // Blocks until the form closes.
            Application.Run(form);
        }

        /// <summary>
        /// The first image sizes the toggle, so with 120x60 images the control becomes 120x60.
        /// </summary>
        static Image MakeImage(Color color)
        {
            Bitmap image = new Bitmap(120, 60);
            using (Graphics g = Graphics.FromImage(image))
            {
                g.Clear(color);
            }
            return image;
        }
    }
}
