/*
 * Wraps a ButtonControl.Button in a user control that flips between Up and Down on each click,
 * swapping four-image sets and tooltips to match. Clicks from the inner button arrive in
 * HandleButtonEvent, which assigns State (reloading images and stopping any blink) and then raises
 * EventButton with the kind of state that was left. When an animation image has been set, entering
 * Down starts a one-second timer that alternates the button image until State is assigned again.
 * Enabled and Visible shadow the base properties to keep the inner button and the tooltip in step.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;


namespace ButtonToggleControl
{
    public partial class ToggleButton : UserControl
    {
        #region Variable

        #region Animation image
        /// <summary>
        /// Created lazily on the first press into Down when animation is in use, and reused after
        /// that; it is disposed with the control.
        /// </summary>
        private Timer ToggleDETimer = null;

        /// <summary>
        /// True after a tick has shown the animation image, so the next tick restores img_down_up;
        /// reset to false on each timer start.
        /// </summary>
        private bool upImageSettingFlag = false;

        public delegate void CreateTimerCallback();
        /// <summary>
        /// DisposeTimerCallback is the delegate type used to marshal the parameterless timer stop
        /// onto the UI thread.
        /// </summary>
        public delegate void DisposeTimerCallback();

        /// <summary>
        /// Backing list for EventButton; its add and remove accessors replace it atomically rather
        /// than mutating it.
        /// </summary>
        private event MyEventHandler myEvent = null;
        /// <summary>
        /// Tooltips for the Up state, the Down state and the disabled or hidden case; all start
        /// empty and are replaced by SetTooltipText.
        /// </summary>
        private string textNormal;
        private string textDown;
        private string textDisabled;
 
        #endregion

        #region Button image

        /// <summary>
        /// The first four fields are the Up-state set and the next four the Down-state set, each in
        /// up, down, hover, disabled order as passed to the inner button; img_animation is the
        /// blink frame.
        /// </summary>
        private Image img_normal_up;
        private Image img_normal_down;
        private Image img_normal_hover;
        private Image img_normal_disabled;
        private Image img_down_up;
        private Image img_down_down;
        private Image img_down_hover;
        private Image img_down_disabled;
        private Image img_animation;
        #endregion

        #region Button state
        /// <summary>
        /// Backing field for State; only the State setter writes it.
        /// </summary>
        private ToggleState btnState;
        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Events are hooked after InitializeComponent builds the inner button, and State is
        /// assigned last so the image set and tooltip it loads use the empty texts set above.
        /// </summary>
        public ToggleButton()
        {
            InitializeComponent();

            Enabled = true;
            this.EnabledChanged += new EventHandler(ToggleButton_EnabledChanged);
            this.VisibleChanged += new EventHandler(HandleVisibleChanged);

            this.textNormal = string.Empty;
            this.textDown = string.Empty;
            this.textDisabled = string.Empty;
            myButton.Tooltip = this.textNormal;

            isUseAnimation = false;
            State = ToggleState.Up;
        }

        #endregion

        #region Event

        #region MyEventHandler

        public event MyEventHandler EventButton
        {
            add
            {
                // Lock-free add: combine onto a snapshot and publish only if the field still holds
                // that snapshot; if another thread changed it in between, CompareExchange returns
                // the newer list and the loop retries with it.
                MyEventHandler p = this.myEvent;
                MyEventHandler c;
                do
                {
                    c = p;
                    MyEventHandler n = (MyEventHandler)Delegate.Combine(c, value);
                    p = System.Threading.Interlocked.CompareExchange<MyEventHandler>(ref this.myEvent, n, c);
                }
                while (p != c);
            }

            remove
            {
                MyEventHandler p = this.myEvent;
                MyEventHandler c;
                do
                {
                    c = p;
                    // Same retry loop as add; Delegate.Remove returns the list unchanged when
                    // value is not in it, so removing an absent handler has no effect.
                    MyEventHandler n = (MyEventHandler)Delegate.Remove(c, value);
                    p = System.Threading.Interlocked.CompareExchange<MyEventHandler>(ref this.myEvent, n, c);
                }
                while (p != c);
            }
        }


        #endregion

        #region ImageChanged

        #endregion

        #region SizeChanged

        #endregion


        #endregion

        #region Method

        #region Public method


        #region Disable(Enable) Click

        /// <summary>
        /// Forwards to the inner button; if that raises Clicked, the toggle flips through
        /// HandleButtonEvent just as for a user click.
        /// </summary>
        public void PerformClick(bool forced = true)
        {
            myButton.PerformClick(forced);
        }

        #endregion

        #endregion

        #region Protected Method

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The timer exists only if animation was used, so it is disposed only when it was
            // created.
            if (disposing && (ToggleDETimer != null))
            {
                ToggleDETimer.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Subscribers get this control as sender, not the inner button.
        /// </summary>
        protected virtual void OnMyEvent(MyEventArgs e)
        {
            if (this.myEvent != null)
            {
                this.myEvent(this, e);
            }
        }

        #endregion

        #endregion

        #region Sub

        private void InitializeComponent()
        {
            myButton = new ButtonControl.Button();
            this.SuspendLayout();

            myButton.Location = new System.Drawing.Point(0, 0);
            myButton.Name = "button_toggleButton_CtlBtnToggleBase";
            myButton.Size = new System.Drawing.Size(10, 10);
            myButton.TabIndex = 0;
            myButton.EventButton += new ButtonControl.MyEventHandler(this.HandleButtonEvent);
            myButton.Visible = true;

            this.Controls.Add(myButton);
            this.Name = "ToggleButton";
            this.Size = new System.Drawing.Size(10, 10);

            this.ResumeLayout(false);
        }
        private void HandleButtonEvent(object o, ButtonControl.MyEventArgs e)
        {
            // Only Clicked flips the state; other inner-button events are ignored, and in None
            // state a click does nothing.
            if (e.Event == ButtonControl.EventTypeButton.Clicked)
            {
                switch (State)
                {
                    case ToggleState.Up:
                        // State is assigned before the timer starts because the setter stops the
                        // timer; in the reverse order the blink would stop as soon as it began.
                        // UpClicked reports the state that was left, so subscribers see UpClicked
                        // while State already reads Down.
                        State = ToggleState.Down;
                        OnMyEvent(new MyEventArgs(EventTypeButton.UpClicked));
                        System_SetTimer(true);
                        break;
                    case ToggleState.Down:
                        // The blink is stopped before the Up image set is loaded; the setter below
                        // stops it again.
                        System_SetTimer();

                        State = ToggleState.Up;
                        OnMyEvent(new MyEventArgs(EventTypeButton.DownClicked));
                        break;
                }
            }
        }

        #endregion

        #region Property

        #region State property
        /// <summary>
        /// Button状態
        /// </summary>
        public ToggleState State
        {
            get { return btnState; }
            set
            {
                // Every assignment, including the same value again, reloads the image set and
                // tooltip and stops the blink.
                btnState = value;

                SetButtonImage(value);

                System_SetTimer();
            }
        }
        #endregion

        #region UserControl property

        public new bool Enabled
        {
            get { return base.Enabled; }
            set
            {
                // The equality guard also prevents recursion: assigning base.Enabled raises
                // EnabledChanged, whose handler assigns the same value back here and finds nothing
                // to do.
                if (base.Enabled != value)
                {
                    myButton.Enabled = value;
                    base.Enabled = value;

                    // Images are reloaded before the tooltip because SetButtonImage(ToggleState)
                    // writes the state tooltip; SetTooltipMessage runs afterwards so the disabled
                    // text wins when value is false.
                    SetButtonImage(State);
            
                    SetTooltipMessage(value);
                }
            }
        }

        private void ToggleButton_EnabledChanged(object sender, EventArgs e)
        {
            Enabled = base.Enabled;
        }

        public new bool Visible
        {
            // Reads the inner button's visibility, which the setter keeps equal to the base value.
            get { return myButton.Visible; }
            set
            {
                base.Visible = value;
                myButton.Visible = value;

                // Enabled is not checked here: making a disabled control visible shows the state
                // tooltip, while hiding it shows the disabled text.
                SetTooltipMessage(value);
            }
        }

        private void HandleVisibleChanged(object o, EventArgs e)
        {
        }
 
        #endregion

        #region Event

        /// <summary>
        /// Order: normal up, down, hover, disabled, then the same four for the down state. Anything
        /// other than 8 entries, or a null first entry, is ignored. The control and the inner button
        /// take the size of entry 0, and the inner button shows the set of the current state.
        /// </summary>
        public void SetButtonImage(Image[] imageTable)
        {
            if (imageTable.Length != 8)
                return;

            if (imageTable[0] == null) return;

            this.img_normal_up = imageTable[0];
            this.img_normal_down = imageTable[1];
            this.img_normal_hover = imageTable[2];
            this.img_normal_disabled = imageTable[3];

            this.img_down_up = imageTable[4];
            this.img_down_down = imageTable[5];
            this.img_down_hover = imageTable[6];
            this.img_down_disabled = imageTable[7];

            // Example: a first image of 48 x 32 pixels makes this control 48 x 32; the other seven
            // images are not checked for size or null.
            this.Size = new System.Drawing.Size(img_normal_up.Width, img_normal_up.Height);

            // The Up set always goes through SetImages; when the control is currently Down,
            // ChangeImages then switches the inner button to the Down set so the display matches
            // State.
            myButton.SetImages(new Image[4] { img_normal_up, img_normal_down, img_normal_hover, img_normal_disabled });
            if (State == ToggleState.Down)
                myButton.ChangeImages(new Image[4] { img_down_up, img_down_down, img_down_hover, img_down_disabled });
        }


        /// <summary>
        /// Only UpEnable is handled, replacing the Up-state normal image. It is shown at once only
        /// in Up state; in Down state it is stored and appears on the next switch to Up. The
        /// control size is not changed.
        /// </summary>
        public void SetButtonImage(ImageStatusType status, Image image)
        {
            if (status == ImageStatusType.UpEnable)
            {
                this.img_normal_up = image;
                if (State == ToggleState.Up)
                {
                    myButton.ButtonImage = this.img_normal_up;
                }
            }
        }

        /// <summary>
        /// The stored texts are applied at once according to Enabled; Visible is not consulted, so
        /// a hidden control gets the state text here.
        /// </summary>
        public void SetTooltipText(string textNormal, string textDown, string textDisabled)
        {
            this.textNormal = textNormal;
            this.textDown = textDown;
            this.textDisabled = textDisabled;
            SetTooltipMessage(Enabled);
        }
        /// <summary>
        /// Passed straight through to the inner button; nothing is stored here.
        /// </summary>
        public string ButtonText
        {
            get { return myButton.ButtonText; }
            set { myButton.ButtonText = value; }
        }

        public void SetTransparent()
        {
            // Transparency needs both this control's styles and the inner button's setting, so
            // both are applied.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor |
                      ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            this.BackColor = System.Drawing.Color.Transparent;

            myButton.SetProperty(ButtonControl.ButtonProperty.Transparent, true);
        }

        public void SetProperty(ToggleButtonPropertyType property, object objParameter)
        {
            if (property == ToggleButtonPropertyType.AnimationImageDE)
            {
                // objParameter must be an Image or null, because any other type makes the cast
                // throw InvalidCastException. Animation stays on once set, since nothing after the
                // constructor clears isUseAnimation.
                img_animation = (Image)objParameter;
                isUseAnimation = true;
            }
        }


        #endregion

        #region Control method

        private void SetButtonImage(ToggleState state)
        {
            // ToggleState.None matches no case, so it leaves the images and tooltip unchanged.
            switch (state)
            {
                case ToggleState.Up:
                    {
                        myButton.ChangeImages(new Image[4] { img_normal_up, img_normal_down, img_normal_hover, img_normal_disabled });

                        // The state tooltip is written even when the control is disabled; callers
                        // that care about Enabled call SetTooltipMessage after this.
                        myButton.Tooltip = this.textNormal;
                    }
                    break;
                case ToggleState.Down:
                    {
                        myButton.ChangeImages(new Image[4] { img_down_up, img_down_down, img_down_hover, img_down_disabled });

                        myButton.Tooltip = this.textDown;
                    }
                    break;
            }
        }

        private void SetTooltipMessage(bool isActive)
        {
            // isActive is the enabled or visible value, so true selects the state tooltip.
            if (isActive == false)
            {
                myButton.Tooltip = this.textDisabled;
            }
            else
            {
                myButton.Tooltip = (State == ToggleState.Up) ? this.textNormal : this.textDown;
            }
        }

        #endregion

        #endregion

        #region Animation image

        private void System_SetTimer()
        {
            // Timer work is marshalled to the UI thread with BeginInvoke, so a stop requested from
            // another thread happens later, not before this returns.
            if (this.InvokeRequired == true)
            {
                this.BeginInvoke(new DisposeTimerCallback(System_SetTimer));
                return;
            }

            // The timer is only stopped, not disposed, so the next press into Down can reuse it.
            if (ToggleDETimer != null)
            {
                if (ToggleDETimer.Enabled == true)
                {
                    ToggleDETimer.Stop();
                }
            }
        }

        private void System_SetTimer(bool startFlag)
        {
            // Without an animation image nothing is created or started, so presses then never
            // allocate a timer.
            if (isUseAnimation == false)
                return;

            if (this.InvokeRequired == true)
            {
                this.BeginInvoke(new Action<bool>(System_SetTimer), startFlag);
                return;
            }

            // Created once and reused; the Tick handler is attached only here, so it is never
            // attached twice.
            if (ToggleDETimer == null)
            {
                ToggleDETimer = new Timer();
                ToggleDETimer.Tick += new EventHandler(MonitorDETimeTick);
            }

            if (startFlag == true)
            {
                // Reset on every start, so the first tick shows the animation image.
                upImageSettingFlag = false;
                // Example: a press at time 0 shows img_animation at 1 s, img_down_up at 2 s,
                // img_animation at 3 s, and so on until State is assigned again.
                ToggleDETimer.Interval = 1000;
                ToggleDETimer.Start();
            }
        }

        private void MonitorDETimeTick(object sender, EventArgs e)
        {
            // Alternates on each tick. The restoring frame is img_down_up because the timer is
            // started only by the click into Down and is stopped by any State assignment.
            if (upImageSettingFlag == false)
            {
                myButton.ButtonImage = this.img_animation;
                upImageSettingFlag = true;
            }
            else
            {
                myButton.ButtonImage = img_down_up;
                upImageSettingFlag = false;
            }
        }
        #endregion
    }
}
