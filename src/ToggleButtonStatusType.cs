/*
 * Four status values a toggle button can be described with.
 */
namespace ButtonToggleControl
{
    public enum ToggleButtonStatusType
    {
        None,
        Disabled,
        Enabled,
        Locked
    }
}
