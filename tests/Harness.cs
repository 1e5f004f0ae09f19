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
        static readonly System.Collections.Generic.List<Game1> Finished = new System.Collections.Generic.List<Game1>();

        public Harness(bool trial = true, string saveRoot = null)
        {
            SaveRoot = saveRoot ?? Path.Combine(Path.GetTempPath(), "funnel-tests-" + Guid.NewGuid().ToString("N"));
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

        /// <summary>
        /// Waits for a background save to put the file in place and reads its lines.
        /// </summary>
        public string[] WaitForSave(string name)
        {
            for (int i = 0; i < 100 && !File.Exists(SaveFile(name)); i++)
                System.Threading.Thread.Sleep(20);
            return File.ReadAllLines(SaveFile(name));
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
            Frame();
            return (GameplayScreen)Top;
        }

        /// <summary>
        /// Draws the screens as the game does and reads part of the picture back.
        /// </summary>
        public Color[] Picture(Rectangle area)
        {
            GraphicsDevice device = Game.GraphicsDevice;
            device.Clear(Color.Black);
            Manager.Draw(new GameTime());
            Color[] pixels = new Color[area.Width * area.Height];
            device.GetBackBufferData(area, pixels, 0, pixels.Length);
            return pixels;
        }

        public Color Pixel(int x, int y)
        {
            return Picture(new Rectangle(x, y, 1, 1))[0];
        }

        /// <summary>
        /// Steers the catcher with the d-pad until its left edge is near x.
        /// </summary>
        public void SteerCatcherTo(float x)
        {
            for (int i = 0; i < 200 && Math.Abs(GameplayScreen.CatchFunnelPos.X - x) > 8; i++)
            {
                Hold(GameplayScreen.CatchFunnelPos.X < x ? Buttons.DPadRight : Buttons.DPadLeft);
                Frame();
            }
            Hold();
            Frame();
        }

        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        public static T GetStatic<T>(Type type, string field)
        {
            return (T)type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        }

        public static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        public static void SetStatic(Type type, string field, object value)
        {
            type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
        }

        /// <summary>
        /// Unloads the screens (the game's shared lists empty with them). The game itself is not
        /// disposed, since MonoGame's audio does not start again in the same process once it is,
        /// and is kept from the finalizer, which would free its graphics off their thread.
        /// </summary>
        public void Dispose()
        {
            Finished.Add(Game);
            foreach (GameScreen screen in Manager.GetScreens())
                Manager.RemoveScreen(screen);
        }
    }
}
