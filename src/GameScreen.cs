using System;
using Microsoft.Xna.Framework;

namespace funnel
{
    /// <summary>
    /// One layer of the screen stack. The ScreenManager updates, feeds input to and draws each
    /// screen; a screen fades in over TransitionOnTime and out over TransitionOffTime.
    /// </summary>
    abstract class GameScreen
    {
        ScreenState screenState = ScreenState.TransitionOn;
        float transitionPosition = 1;
        bool isExiting;
        bool otherScreenHasFocus;

        /// <summary>
        /// A pop-up leaves the screens beneath it drawn; any other screen covers them.
        /// </summary>
        public bool IsPopup { get; protected set; }

        public TimeSpan TransitionOnTime { get; protected set; } = TimeSpan.Zero;

        public TimeSpan TransitionOffTime { get; protected set; } = TimeSpan.Zero;

        /// <summary>
        /// 0 when fully on, 1 when fully off.
        /// </summary>
        public float TransitionPosition
        {
            get { return transitionPosition; }
        }

        public float TransitionAlpha
        {
            get { return 1f - transitionPosition; }
        }

        public ScreenState ScreenState
        {
            get { return screenState; }
        }

        /// <summary>
        /// True while the screen takes input: it has focus and is not leaving or hidden.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return !otherScreenHasFocus &&
                       (screenState == ScreenState.TransitionOn || screenState == ScreenState.Active);
            }
        }

        public ScreenManager ScreenManager { get; internal set; }

        /// <summary>
        /// The player whose input this screen reads; null reads every player.
        /// </summary>
        public PlayerIndex? ControllingPlayer { get; internal set; }

        public virtual void LoadContent()
        {
        }

        public virtual void UnloadContent()
        {
        }

        /// <summary>
        /// Moves the transition on. A screen that is exiting is removed once it has faded out; a
        /// screen covered by another fades out to Hidden, and fades back in when uncovered.
        /// </summary>
        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            this.otherScreenHasFocus = otherScreenHasFocus;

            if (isExiting)
            {
                screenState = ScreenState.TransitionOff;
                if (!StepTransition(gameTime, TransitionOffTime, 1))
                {
                    ScreenManager.RemoveScreen(this);
                }
            }
            else if (coveredByOtherScreen)
            {
                screenState = StepTransition(gameTime, TransitionOffTime, 1)
                    ? ScreenState.TransitionOff
                    : ScreenState.Hidden;
            }
            else
            {
                screenState = StepTransition(gameTime, TransitionOnTime, -1)
                    ? ScreenState.TransitionOn
                    : ScreenState.Active;
            }
        }

        /// <summary>
        /// Moves transitionPosition towards its end; returns false once the end is reached.
        /// </summary>
        bool StepTransition(GameTime gameTime, TimeSpan time, int direction)
        {
            float delta = time == TimeSpan.Zero
                ? 1
                : (float)(gameTime.ElapsedGameTime.TotalMilliseconds / time.TotalMilliseconds);

            transitionPosition = MathHelper.Clamp(transitionPosition + delta * direction, 0, 1);

            return direction > 0 ? transitionPosition < 1 : transitionPosition > 0;
        }

        public virtual void HandleInput(InputState input)
        {
        }

        public virtual void Draw(GameTime gameTime)
        {
        }

        /// <summary>
        /// Fades the screen off and then removes it; with no off time it goes at once.
        /// </summary>
        public void ExitScreen()
        {
            if (TransitionOffTime == TimeSpan.Zero)
            {
                ScreenManager.RemoveScreen(this);
            }
            else
            {
                isExiting = true;
            }
        }
    }
}
