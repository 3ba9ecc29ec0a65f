/*
 * Declares the toggle's state and image-slot enums, along with the inner button, container and
 * animation flag that the main partial class uses.
 */
using System.Windows.Forms;

namespace ButtonToggleControl
{
    partial class ToggleButton
    {
        public enum ToggleState
        {
            None = 0x0000,
            Up = 0x0001,
            Down = 0x0002
        }

        public enum ImageStatusType
        {
            UpEnable,
        }

        ButtonControl.Button myButton;

        System.ComponentModel.Container components = null;

        #region Animation image
        /// <summary>
        /// Set true only by SetProperty with AnimationImageDE; while it is false, presses never
        /// create or start the blink timer.
        /// </summary>
        bool isUseAnimation = false;
       #endregion
    }
}
