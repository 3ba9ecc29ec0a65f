namespace ButtonToggleControl
{
    public enum EventTypeButton
    {
        None,
        UpClicked,
        DownClicked
    }

    /// <summary>
    /// Handler type for EventButton; the args carry which state was left.
    /// </summary>
    public delegate void MyEventHandler(object sender, MyEventArgs e);
}
