using System;
using System.IO;
using System.Linq;
using System.Reflection;
using funnel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace funnel.Tests
{
    /// <summary>
    /// Player one's pad and keyboard as the test sets them, handed to the screens each frame in
    /// place of the devices.
    /// </summary>
    class ScriptedInput : InputState
    {
        public GamePadState Pad;
        public KeyboardState Keyboard;

        public override void Update()
        {
            for (int i = 0; i < MaxInputs; i++)
            {
                LastKeyboardStates[i] = CurrentKeyboardStates[i];
                LastGamePadStates[i] = CurrentGamePadStates[i];
            }
            CurrentKeyboardStates[0] = Keyboard;
            CurrentGamePadStates[0] = Pad;
        }
    }

    /// <summary>
    /// A running Game1 with its own components, driven frame by frame, with saves in a fresh folder.
    /// </summary>
    class Harness : IDisposable
    {
        public readonly Game1 Game;
        public readonly ScreenManager Manager;
        public readonly ScriptedInput Input = new ScriptedInput();
        public readonly string SaveRoot;
        public bool Exited;

        public Harness(bool trial = true)
        {
            SaveRoot = Path.Combine(Path.GetTempPath(), "funnel-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveRoot);
            Guide.IsTrialMode = trial;
            Global.SaveDevice = null;
            Global.hasCheckedDevice = false;
            OptionsMenuScreen.Music = true;
            OptionsMenuScreen.SoundFx = true;

            Game = new Game1();
            Game.Exiting += (s, e) => Exited = true;
            Manager = Game.Components.OfType<ScreenManager>().Single();
            Manager.Input = Input;
            Frame();
        }

        public string SaveFile(string name)
        {
            return Path.Combine(SaveRoot, "funnel", Global.containerName, name);
        }

        public void Frame(int count = 1)
        {
            for (int i = 0; i < count; i++)
                Game.RunOneFrame();
        }

        public void RunUntil(Func<bool> condition, int maxFrames = 3000)
        {
            for (int i = 0; i < maxFrames && !condition(); i++)
                Frame();
            Assert.True(condition(), "condition not reached in " + maxFrames + " frames");
        }

        public GameScreen Top
        {
            get { return Manager.GetScreens().Last(); }
        }

        /// <summary>
        /// Runs until a screen of type T is on top and has finished coming on.
        /// </summary>
        public T WaitFor<T>() where T : GameScreen
        {
            RunUntil(() => Top is T && Top.ScreenState == ScreenState.Active);
            return (T)Top;
        }

        public void Hold(params Buttons[] buttons)
        {
            Input.Pad = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, buttons);
        }

        public void Hold(Vector2 leftStick, Vector2 rightStick)
        {
            Input.Pad = new GamePadState(leftStick, rightStick, 0, 0, new Buttons[0]);
        }

        /// <summary>
        /// Presses the buttons for one frame and lets go the next.
        /// </summary>
        public void Tap(params Buttons[] buttons)
        {
            Hold(buttons);
            Frame();
            Hold();
            Frame();
        }

        public void TapKey(Keys key)
        {
            Input.Keyboard = new KeyboardState(key);
            Frame();
            Input.Keyboard = new KeyboardState();
            Frame();
        }

        /// <summary>
        /// From the title to the main menu, as player one presses start.
        /// </summary>
        public MainMenuScreen ToMainMenu()
        {
            WaitFor<PressStartScreen>();
            Tap(Buttons.Start);
            return WaitFor<MainMenuScreen>();
        }

        /// <summary>
        /// From the title through Play and the instructions into a game.
        /// </summary>
        public GameplayScreen ToGame()
        {
            ToMainMenu();
            Tap(Buttons.A);
            WaitFor<InstructionScreen>();
            Tap(Buttons.B);
            RunUntil(() => Top is GameplayScreen);
            return (GameplayScreen)Top;
        }

        /// <summary>
        /// Draws the screens as the game does and reads the picture back.
        /// </summary>
        public Color Pixel(int x, int y)
        {
            GraphicsDevice device = Game.GraphicsDevice;
            device.Clear(Color.Black);
            Manager.Draw(new GameTime());
            Color[] pixel = new Color[1];
            device.GetBackBufferData(new Rectangle(x, y, 1, 1), pixel, 0, 1);
            return pixel[0];
        }

        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        public static T GetStatic<T>(Type type, string field)
        {
            return (T)type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        }

        public static void SetStatic(Type type, string field, object value)
        {
            type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
        }

        public void Dispose()
        {
            Game.Dispose();
        }
    }
}
