/*
 * Keys for ToggleButton.SetProperty; AnimationImageDE supplies the blink image.
 */
namespace ButtonToggleControl
{
    public enum ToggleButtonPropertyType
    {
        AnimationImageDE = 0,
    }
}
