using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace funnel
{
    /// <summary>
    /// The keyboard and gamepad states of the four players, this frame's and last frame's, read
    /// once a frame by the ScreenManager. The keyboard belongs to player one. A press counts only
    /// on the frame it begins.
    /// </summary>
    class InputState
    {
        public const int MaxInputs = 4;

        public readonly KeyboardState[] CurrentKeyboardStates = new KeyboardState[MaxInputs];
        public readonly GamePadState[] CurrentGamePadStates = new GamePadState[MaxInputs];

        public readonly KeyboardState[] LastKeyboardStates = new KeyboardState[MaxInputs];
        public readonly GamePadState[] LastGamePadStates = new GamePadState[MaxInputs];

        public readonly bool[] GamePadWasConnected = new bool[MaxInputs];

        /// <summary>
        /// Keeps this frame's states as last frame's and reads the devices again.
        /// </summary>
        public virtual void Update()
        {
            for (int i = 0; i < MaxInputs; i++)
            {
                LastKeyboardStates[i] = CurrentKeyboardStates[i];
                LastGamePadStates[i] = CurrentGamePadStates[i];

                CurrentKeyboardStates[i] = i == 0 ? Keyboard.GetState() : new KeyboardState();
                CurrentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);

                if (CurrentGamePadStates[i].IsConnected)
                    GamePadWasConnected[i] = true;
            }
        }

        /// <summary>
        /// A key newly pressed by the controlling player, or by any player when it is null;
        /// playerIndex tells who pressed it.
        /// </summary>
        bool IsNewKeyPress(Keys key, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            for (int i = 0; i < MaxInputs; i++)
            {
                playerIndex = (PlayerIndex)i;
                if ((controllingPlayer == null || controllingPlayer == playerIndex) &&
                    CurrentKeyboardStates[i].IsKeyDown(key) && LastKeyboardStates[i].IsKeyUp(key))
                    return true;
            }
            playerIndex = controllingPlayer ?? PlayerIndex.One;
            return false;
        }

        /// <summary>
        /// A button newly pressed by the controlling player, or by any player when it is null.
        /// </summary>
        bool IsNewButtonPress(Buttons button, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            for (int i = 0; i < MaxInputs; i++)
            {
                playerIndex = (PlayerIndex)i;
                if ((controllingPlayer == null || controllingPlayer == playerIndex) &&
                    CurrentGamePadStates[i].IsButtonDown(button) && LastGamePadStates[i].IsButtonUp(button))
                    return true;
            }
            playerIndex = controllingPlayer ?? PlayerIndex.One;
            return false;
        }

        bool IsNewPress(Keys[] keys, Buttons[] buttons, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            foreach (Keys key in keys)
                if (IsNewKeyPress(key, controllingPlayer, out playerIndex))
                    return true;
            foreach (Buttons button in buttons)
                if (IsNewButtonPress(button, controllingPlayer, out playerIndex))
                    return true;
            playerIndex = controllingPlayer ?? PlayerIndex.One;
            return false;
        }

        /// <summary>
        /// Enter or Space, A or Start.
        /// </summary>
        public bool IsMenuSelect(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return IsNewPress(new[] { Keys.Enter, Keys.Space }, new[] { Buttons.A, Buttons.Start },
                              controllingPlayer, out playerIndex);
        }

        /// <summary>
        /// Escape, B or Back.
        /// </summary>
        public bool IsMenuCancel(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return IsNewPress(new[] { Keys.Escape }, new[] { Buttons.B, Buttons.Back },
                              controllingPlayer, out playerIndex);
        }

        /// <summary>
        /// Up arrow, d-pad up or the left stick pushed up.
        /// </summary>
        public bool IsMenuUp(PlayerIndex? controllingPlayer)
        {
            PlayerIndex playerIndex;
            return IsNewPress(new[] { Keys.Up }, new[] { Buttons.DPadUp, Buttons.LeftThumbstickUp },
                              controllingPlayer, out playerIndex);
        }

        /// <summary>
        /// Down arrow, d-pad down or the left stick pushed down.
        /// </summary>
        public bool IsMenuDown(PlayerIndex? controllingPlayer)
        {
            PlayerIndex playerIndex;
            return IsNewPress(new[] { Keys.Down }, new[] { Buttons.DPadDown, Buttons.LeftThumbstickDown },
                              controllingPlayer, out playerIndex);
        }

        /// <summary>
        /// Escape, Start or Back.
        /// </summary>
        public bool IsPauseGame(PlayerIndex? controllingPlayer)
        {
            PlayerIndex playerIndex;
            return IsNewPress(new[] { Keys.Escape }, new[] { Buttons.Start, Buttons.Back },
                              controllingPlayer, out playerIndex);
        }
    }
}
