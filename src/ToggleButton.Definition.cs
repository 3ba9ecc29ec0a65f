/*
 * Defines the click kinds a toggle reports, plus the argument and delegate types that carry them
 * to EventButton subscribers.
 */
namespace ButtonToggleControl
{
    public enum EventTypeButton
    {
        None,
        UpClicked,
        DownClicked
    }

    public delegate void MyEventHandler(object sender, MyEventArgs e);

    public class MyEventArgs : System.EventArgs
    {
        public MyEventArgs(EventTypeButton eventType)
        {
            Event = eventType;
        }

        public EventTypeButton Event { get; private set; }
    }
}
