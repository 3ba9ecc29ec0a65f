namespace ButtonControl
{
    public enum EventTypeButton
    {
        None,
        Clicked
    }

    /// <summary>
    /// Handler type for EventButton; the args carry what happened to the button.
    /// </summary>
    public delegate void MyEventHandler(object sender, MyEventArgs e);

    public class MyEventArgs : System.EventArgs
    {
        public MyEventArgs(EventTypeButton eventType)
        {
            Event = eventType;
        }

        public EventTypeButton Event { get; private set; }
    }

    public enum ButtonProperty
    {
        Transparent
    }
}
