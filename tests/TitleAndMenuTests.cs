/*
 * xUnit tests that drive the game through a Harness and check the title screen, main menu and
 * options menu. Each test opens its own Harness in a using block, taps pad buttons or keys, waits
 * for a given screen type, and then checks sampled pixel colours, static game state and saved
 * files. With its default settings the Harness runs in trial mode, so the main menu shows four
 * entries. The options test writes to a save root and then reuses it in a second Harness to check
 * that the settings are read back on the next start.
 */
using System;
using System.IO;
using funnel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace funnel.Tests
{
    public class TitleAndMenuTests
    {
        /// <summary>
        /// These are the colours the tests expect at sampled pixels: the backdrop, the title, the
        /// menu pointer, a menu entry, and the on and off states of an option image.
        /// </summary>
        static readonly Color Background = new Color(0x20, 0x30, 0x40);
        static readonly Color Title = new Color(0xc0, 0x80, 0x30);
        static readonly Color Pointer = new Color(0xff, 0xd7, 0x00);
        static readonly Color Entry = new Color(0x60, 0x70, 0x80);
        static readonly Color On = new Color(0x3c, 0x8c, 0x3c);
        static readonly Color Off = new Color(0x8c, 0x3c, 0x3c);

        [Fact]
        public void TitleShowsOverBackgroundAndStartOpensMainMenuWithSaveDevice()
        {
            using (var h = new Harness())
            {
                h.WaitFor<PressStartScreen>();
                Assert.Equal(Background, h.Pixel(10, 10));
                Assert.Equal(Title, h.Pixel(400, 300));
                // No save device exists until Start is pressed on the title screen.
                Assert.Null(Global.SaveDevice);

                h.Tap(Buttons.Start);
                h.WaitFor<MainMenuScreen>();

                Assert.NotNull(Global.SaveDevice);
                Assert.Equal(Background, h.Pixel(10, 10));
            }
        }

        /// <summary>
        /// The pointer sits left of the selected entry; entries stand 40 px apart from y 140.
        /// </summary>
        static void AssertPointerAt(Harness h, int selected, int entries)
        {
            // Each entry is sampled 15 px below its top. For example, entry k=2 is checked at y
            // 155+80=235, with the entry at x 370 and the pointer at x 265.
            for (int k = 0; k < entries; k++)
            {
                Assert.Equal(Entry, h.Pixel(370, 155 + 40 * k));
                // Comparing two booleans means the pointer colour must appear on the selected row
                // and on no other row.
                Assert.Equal(k == selected, h.Pixel(265, 155 + 40 * k) == Pointer);
            }
        }

        [Fact]
        public void MainMenuPointerFollowsUpAndDownAndWraps()
        {
            using (var h = new Harness())
            {
                h.ToMainMenu();
                AssertPointerAt(h, 0, 4);

                h.Tap(Buttons.DPadDown);
                AssertPointerAt(h, 1, 4);

                // Up from entry 1 goes to entry 0, and DPadUp from entry 0 wraps to the last
                // entry, 3. This shows that keyboard and pad input both move the pointer.
                h.TapKey(Keys.Up);
                h.Tap(Buttons.DPadUp);
                AssertPointerAt(h, 3, 4);

                // Holding the first stick at (0, -1) for one frame and then releasing it moves the
                // pointer down from entry 3 and wraps it to entry 0.
                h.Hold(new Vector2(0, -1), Vector2.Zero);
                h.Frame();
                h.Hold();
                h.Frame();
                AssertPointerAt(h, 0, 4);
            }
        }

        [Fact]
        public void PurchaseEntryShowsOnlyInTrialMode()
        {
            using (var h = new Harness(trial: false))
            {
                h.ToMainMenu();
                // Play, Options and Exit from y 150.
                for (int k = 0; k < 3; k++)
                    Assert.Equal(Entry, h.Pixel(370, 165 + 40 * k));
                // Without a purchase entry, the slot where a fourth entry would sit shows only the
                // background.
                Assert.Equal(Background, h.Pixel(370, 165 + 40 * 3));
            }
        }

        [Fact]
        public void PurchaseAsksTheMarketplaceForTheGamerAndTrialStays()
        {
            using (var h = new Harness())
            {
                h.ToMainMenu();
                // Two steps down from Play select entry 2, which is the purchase entry in trial
                // mode.
                h.Tap(Buttons.DPadDown);
                h.Tap(Buttons.DPadDown);

                // Console output is captured so the marketplace request can be checked. It is
                // restored in finally so that a failing tap cannot leave later tests writing into
                // this StringWriter.
                var output = new StringWriter();
                TextWriter console = Console.Out;
                Console.SetOut(output);
                try
                {
                    h.Tap(Buttons.A);
                }
                finally
                {
                    Console.SetOut(console);
                }

                Assert.Contains("Marketplace asked for by One", output.ToString());
                Assert.True(Guide.IsTrialMode);
                Assert.IsType<MainMenuScreen>(h.Top);
            }
        }

        [Fact]
        public void ExitAsksFirstThenCancelReturnsAndSelectEndsTheProgram()
        {
            using (var h = new Harness())
            {
                h.ToMainMenu();
                // B on the main menu opens the exit confirmation, and B there cancels it without
                // exiting.
                h.Tap(Buttons.B);
                h.WaitFor<MessageBoxGraphicScreen>();
                h.Tap(Buttons.B);
                h.WaitFor<MainMenuScreen>();
                Assert.False(h.Exited);

                // Up from entry 0 wraps to the last entry, Exit.
                h.Tap(Buttons.DPadUp);
                h.Tap(Buttons.A);
                h.WaitFor<MessageBoxGraphicScreen>();
                h.Tap(Buttons.A);
                Assert.True(h.Exited);
            }
        }

        static void OpenOptions(Harness h)
        {
            h.ToMainMenu();
            // Options is entry 1 on the main menu.
            h.Tap(Buttons.DPadDown);
            h.Tap(Buttons.A);
            h.WaitFor<OptionsMenuScreen>();
        }

        [Fact]
        public void OptionsFlipMusicAndSoundFxAndAreSavedOutsideTrialForTheNextStart()
        {
            string saveRoot;
            using (var h = new Harness(trial: false))
            {
                saveRoot = h.SaveRoot;
                OpenOptions(h);
                // The Music image is sampled at y 165 and the Sound FX image at y 205, both at x
                // 520.
                Assert.Equal(On, h.Pixel(520, 165));
                Assert.Equal(On, h.Pixel(520, 205));

                // The Music label flips music.
                h.Tap(Buttons.A);
                Assert.False(OptionsMenuScreen.getMusic());
                Assert.Equal(Off, h.Pixel(520, 165));

                // Down past Sound FX, Exit and Music's image to Sound FX's image.
                for (int i = 0; i < 4; i++)
                    h.Tap(Buttons.DPadDown);
                h.Tap(Buttons.A);
                Assert.False(OptionsMenuScreen.getSoundFx());
                Assert.Equal(Off, h.Pixel(520, 205));

                h.Tap(Buttons.B);
                h.WaitFor<MainMenuScreen>();
                // Both switched-off options are expected as the text lines "False" and "False" in
                // the options save file.
                Assert.Equal(new[] { "False", "False" }, h.WaitForSave(Global.fileName_options));
            }

            // The second Harness reuses the first one's save root, so it must load the saved
            // options at start.
            using (var h = new Harness(trial: false, saveRoot: saveRoot))
            {
                h.ToMainMenu();
                Assert.False(OptionsMenuScreen.getMusic());
                Assert.False(OptionsMenuScreen.getSoundFx());
            }
        }

        [Fact]
        public void OptionsExitEntryInTrialModeReturnsWithoutSaving()
        {
            using (var h = new Harness())
            {
                OpenOptions(h);
                // Down from Music selects Sound FX, and A switches it off.
                h.Tap(Buttons.DPadDown);
                h.Tap(Buttons.A);
                Assert.False(OptionsMenuScreen.getSoundFx());

                h.Tap(Buttons.DPadDown);
                h.Tap(Buttons.A);
                h.WaitFor<MainMenuScreen>();
                // The pause gives any save time to land before the test checks that no file was
                // written.
                System.Threading.Thread.Sleep(200);
                Assert.False(File.Exists(h.SaveFile(Global.fileName_options)));
            }
        }
    }
}
