/*
 * Plays whole games through the Harness frame by frame with scripted pad and keyboard input. It
 * reaches into GameplayScreen's private fields by reflection to place balls, force levels and read
 * timers. Most tests start with ToGame, then either move a falling ball over a tube or steer the
 * catcher under it, and wait with RunUntil for the result. Menu tests follow the screens pushed on
 * the ScreenManager, and picture tests read pixels back from a draw. Static state such as Score,
 * Doubler, pinMax and Ball's speeds is set directly before the frames that use it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using funnel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace funnel.Tests
{
    /// <summary>
    /// Always takes the lowest value, so a power is rolled on the first chance it has.
    /// </summary>
    class LowestRandom : Random
    {
        /// <summary>
        /// Only this overload is replaced; other Random methods keep the base generator's
        /// behaviour.
        /// </summary>
        public override int Next(int minValue, int maxValue)
        {
            return minValue;
        }
    }

    public class PlayTests
    {
        /// <summary>
        /// Colours the tests expect to read back: the background at (780, 300) and the panel at the
        /// top-left corner (2, 2).
        /// </summary>
        static readonly Color GameBackground = new Color(0x1e, 0x3a, 0x5f);
        static readonly Color Panel = new Color(0x40, 0x40, 0x40);

        static List<Ball> Balls(GameplayScreen game)
        {
            // These helpers go by private field names, so renaming such a field makes GetField
            // return null and the helper throw.
            return Harness.Get<List<Ball>>(game, "gameBalls");
        }

        static List<levelObj> Objects(GameplayScreen game)
        {
            return Harness.Get<List<levelObj>>(game, "levelObjects");
        }

        static void SetLevel(int level)
        {
            // The private static level is read on the next frame, so a test calls Frame after
            // setting it.
            Harness.SetStatic(typeof(GameplayScreen), "level", level);
        }

        static Ball Falling(GameplayScreen game)
        {
            // The ball now dropping: one that is not in a tube, not stopped and not in the
            // catcher. Last throws if there is no such ball.
            return Balls(game).Last(b => b.IsInTube == -1 && !b.IsStopped && !b.IsInCatchFunnel);
        }

        static bool Bright(Color c)
        {
            // Near-white pixels, which the tests use to spot drawn text.
            return c.R > 200 && c.G > 200 && c.B > 200;
        }

        /// <summary>
        /// Leaves the green tube one slope slot and drops a green ball into it, which ends the game.
        /// </summary>
        static void FillLastSlot(Harness h, GameplayScreen game)
        {
            // A run count of 0 means the run is full, and a slope count of 1 leaves a single slot.
            Ball.WhichFunnelCount[0][3] = 0;
            Ball.WhichFunnelCount[0][2] = 1;
            Ball ball = Falling(game);
            ball.BallColor = Color.Green;
            // Tests drop balls at x 110 to land in tube 0, the green tube; one green ball scores
            // 15 but cannot make a run of four.
            ball.BallPosition = new Vector2(110, ball.BallPosition.Y);
            h.RunUntil(() => GameplayScreen.GameOver, 1000);
        }

        [Fact]
        public void InstructionsShowTrialNoteAndReleasingBStartsAGameWithTheHud()
        {
            using (var h = new Harness())
            {
                h.ToMainMenu();
                h.Tap(Buttons.A);
                h.WaitFor<InstructionScreen>();

                // The area where the instructions draw their trial note; IsTrialMode is set back
                // to true afterwards because the rest of the test plays a trial game.
                var note = new Rectangle(100, 425, 300, 40);
                Assert.Contains(h.Picture(note), Bright);
                Guide.IsTrialMode = false;
                Assert.DoesNotContain(h.Picture(note), Bright);
                Guide.IsTrialMode = true;

                // Holding B for five frames leaves the instructions up: the game starts when B is
                // released.
                h.Hold(Buttons.B);
                h.Frame(5);
                Assert.IsType<InstructionScreen>(h.Top);
                h.Hold();
                h.RunUntil(() => h.Top is GameplayScreen);

                // Play runs while the screen comes on, which takes real time: check the start first.
                var game = (GameplayScreen)h.Top;
                h.Frame(2);
                Assert.Equal(0, GameplayScreen.Score);
                Assert.Equal(1, Harness.GetStatic<int>(typeof(GameplayScreen), "level"));
                Ball ball = Assert.Single(Balls(game));
                float y = ball.BallPosition.Y;
                // Screen Y grows downwards, so a larger Y means the ball has fallen.
                h.Frame(20);
                Assert.True(ball.BallPosition.Y > y);
                h.WaitFor<GameplayScreen>();
                // The pixels are only checked once the screen is fully on, so the colours are not
                // mid-transition.
                Assert.Equal(Panel, h.Pixel(2, 2));
                Assert.Equal(GameBackground, h.Pixel(780, 300));
            }
        }

        [Fact]
        public void CatcherMovesWithSticksAndDPadAndStaysInItsArea()
        {
            using (var h = new Harness())
            {
                h.ToGame();
                Vector2 start = GameplayScreen.CatchFunnelPos;

                // One frame on the d-pad moves the catcher 15 pixels.
                h.Hold(Buttons.DPadLeft);
                h.Frame();
                Assert.Equal(start.X - 15, GameplayScreen.CatchFunnelPos.X);

                // Two frames of the left stick to the right move it +30 from the last spot, ending
                // 15 right of the start.
                h.Hold(new Vector2(1, 0), Vector2.Zero);
                h.Frame(2);
                Assert.Equal(start.X + 15, GameplayScreen.CatchFunnelPos.X);

                // The right stick pushed up (positive Y on a pad) moves the catcher up 15, so its
                // Y falls.
                h.Hold(Vector2.Zero, new Vector2(0, 1));
                h.Frame();
                Assert.Equal(start.Y - 15, GameplayScreen.CatchFunnelPos.Y);

                h.Hold(Buttons.DPadRight, Buttons.DPadDown);
                h.Frame(100);
                // After 100 frames it is held at its limits: x runs from −43 to 757 and y from 20
                // to 270.
                Assert.Equal(new Vector2(800 - 43, 350 - 80), GameplayScreen.CatchFunnelPos);

                h.Hold(Buttons.DPadLeft, Buttons.DPadUp);
                h.Frame(100);
                Assert.Equal(new Vector2(-43, 20), GameplayScreen.CatchFunnelPos);
            }
        }

        [Fact]
        public void CaughtBallRunsThroughTheCatcherAndDropsBelowIt()
        {
            using (var h = new Harness())
            {
                var game = h.ToGame();
                Ball ball = Balls(game)[0];
                // The catcher's left edge is put 35 pixels left of the ball so the ball falls into
                // its mouth.
                h.SteerCatcherTo(ball.BallPosition.X - 35);

                h.RunUntil(() => ball.IsInCatchFunnel, 600);
                Assert.Equal(1, ball.FunnelCatchCount);
                h.RunUntil(() => !ball.IsInCatchFunnel, 600);

                // The ball leaves at the outlet, 57 pixels below the catcher's top; this is
                // checked to one decimal place.
                float outlet = GameplayScreen.CatchFunnelPos.Y + 57;
                Assert.Equal(outlet, ball.BallPosition.Y, 1);
                h.Frame(10);
                Assert.True(ball.BallPosition.Y > outlet);
            }
        }

        [Fact]
        public void PlainBallScoresFifteenTimesDoublerOnlyInTheTubeOfItsColour()
        {
            using (var h = new Harness())
            {
                var game = h.ToGame();
                // A power window is running, so the doubler holds.
                Harness.Set(game, "timeRemaining", 10f);
                // 15 × 2 = 30 for one green ball in the green tube.
                GameplayScreen.Doubler = 2;

                Ball green = Falling(game);
                green.BallColor = Color.Green;
                green.BallPosition = new Vector2(110, green.BallPosition.Y);
                h.RunUntil(() => green.IsInTube == 0, 1000);
                Assert.Equal(30, GameplayScreen.Score);

                Ball red = Falling(game);
                Assert.NotSame(green, red);
                red.BallColor = Color.Red;
                red.BallPosition = new Vector2(110, red.BallPosition.Y);
                h.RunUntil(() => red.IsInTube == 0, 1000);
                // A red ball in the green tube adds nothing, and NotSame above shows that a new
                // ball was spawned for it.
                Assert.Equal(30, GameplayScreen.Score);
            }
        }

        [Fact]
        public void MissedBallBurstsSpeedsTheFallAndANewOneComes()
        {
            using (var h = new Harness())
            {
                var game = h.ToGame();
                Ball ball = Balls(game)[0];
                // x 300 is where this test expects a ball to reach the ground instead of a tube.
                ball.BallPosition = new Vector2(300, ball.BallPosition.Y);
                float speed = Ball.BallSpeed;

                h.RunUntil(() => !Balls(game).Contains(ball), 1000);

                Assert.True(ball.HitGround);
                Assert.Contains(GameplayScreen.NoScoreList, burst => burst.Position == ball.BallPosition);
                // A missed ball raises the fall speed by 2 × AdSpeed, checked to four places.
                Assert.Equal(speed + 2 * Ball.AdSpeed, Ball.BallSpeed, 4);
                Assert.NotSame(ball, Falling(game));
            }
        }

        [Fact]
        public void ClockCountsWhilePlaying()
        {
            using (var h = new Harness())
            {
                var game = h.ToGame();
                var clock = Stopwatch.StartNew();
                // The loop waits on a stopwatch, not a frame count, so it lasts 1.3 s whatever
                // each frame costs.
                while (clock.ElapsedMilliseconds < 1300)
                    h.Frame();
                Assert.True(Harness.Get<int>(game, "seconds") >= 1);
            }
        }

        [Fact]
        public void LevelRisesWhenEveryPinIsGoneAndPinsRefill()
        {
            using (var h = new Harness())
            {
                h.ToGame();
                Ball.BallSpeed = 1.4f;
                for (int k = 0; k < 4; k++)
                    GameplayScreen.pinMax[k] = 0;

                h.Frame();

                Assert.Equal(2, Harness.GetStatic<int>(typeof(GameplayScreen), "level"));
                Assert.All(GameplayScreen.pinMax, pins => Assert.Equal(1, pins));
                // The speed is halved, from 1.4 to 0.7, and the cap is checked at 1.55.
                Assert.Equal(0.7f, Ball.BallSpeed, 3);
                Assert.Equal(1.55f, Ball.MaxSpeed, 3);
            }
        }

        [Fact]
        public void PowersAppearFromHundredPointsAndTheCaughtDoublerDoubles()
        {
            using (var h = new Harness())
            {
                var game = h.ToGame();
                Random random = Harness.GetStatic<Random>(typeof(GameplayScreen), "randomPower");
                // randomPower is static and shared, so the finally block puts the real generator
                // back for later tests.
                Harness.SetStatic(typeof(GameplayScreen), "randomPower", new LowestRandom());
                try
                {
                    h.Frame(3);
                    // Below 100 points no power appears, even when every roll comes up lowest.
                    Assert.DoesNotContain(Balls(game), b => b.IsPower != -1);

                    GameplayScreen.Score = 100;
                    h.Frame();
                    Ball power = Assert.Single(Balls(game), b => b.IsPower != -1);
                    // The lowest roll gives kind 0, which the catch below turns into a doubler of
                    // 2.
                    Assert.Equal(0, power.IsPower);

                    h.SteerCatcherTo(power.BallPosition.X - 35);
                    h.RunUntil(() => !Balls(game).Contains(power), 600);
                    Assert.Equal(2, GameplayScreen.Doubler);
                }
                finally
                {
                    Harness.SetStatic(typeof(GameplayScreen), "randomPower", random);
                }
            }
        }

        /// <summary>
        /// Drops a power of the given kind and catches it.
        /// </summary>
        static Ball CatchPower(Harness h, GameplayScreen game, int kind, float x)
        {
            // IsRandom is set so the ball counts as a power.
            var power = new Ball(kind, false) { IsRandom = true };
            power.BallPosition = new Vector2(x, power.BallPosition.Y);
            Balls(game).Add(power);
            // The power window is set running so the catch takes effect.
            Harness.Set(game, "timeRemaining", 10f);
            h.SteerCatcherTo(x - 35);
            // Some powers leave the list when caught, while the clear-tube one waits in the
            // catcher, so either ends the wait.
            h.RunUntil(() => power.IsInCatchFunnel || !Balls(game).Contains(power), 600);
            return power;
        }

        [Fact]
        public void SlowDownAndOneColourPowersWork()
        {
            using (var h = new Harness())
            {
                var game = h.ToGame();
                Ball.BallSpeed = 1.2f;
                CatchPower(h, game, 2, 500);
                // Slow-down halves 1.2 to 0.6.
                Assert.Equal(0.6f, Ball.BallSpeed, 3);

                CatchPower(h, game, 1, 500);
                int colour = Harness.Get<int>(game, "colorPower");
                Assert.InRange(colour, 0, 3);
                // SpawnNew asks for a ball on the next frame, and it takes the colour this power
                // chose.
                Ball.SpawnNew = true;
                h.Frame();
                Assert.Equal(Ball.color[colour], Balls(game).Last().BallColor);
            }
        }

        [Fact]
        public void CaughtClearTubePowerIsDroppedIntoATubeAndEmptiesIt()
        {
            using (var h = new Harness())
            {
                var game = h.ToGame();
                // Five free slots on the run, so the tube has balls in it before the clear.
                Ball.WhichFunnelCount[0][3] = 5;

                Ball power = CatchPower(h, game, 3, 110);
                // Kind 3 becomes IsPower 4 once it is caught.
                Assert.Equal(4, power.IsPower);
                Assert.True(power.IsInCatchFunnel);

                h.RunUntil(() => !Balls(game).Contains(power), 1000);
                Assert.Equal(0, power.IsInTube);
                Assert.Equal(new[] { 10, 10, 6, 9 }, Ball.WhichFunnelCount[0]);
            }
        }

        [Fact]
        public void BirdsOfTheirLevelKnockOutBallsAndPushTheCatcher()
        {
            using (var h = new Harness())
            {
                var game = h.ToGame();
                SetLevel(6);
                h.Frame();
                // Level 6 shows exactly one visible object of Type 1, a bird.
                levelObj bird = Assert.Single(Objects(game), o => o.Type == 1 && o.IsVisible);

                Ball ball = Balls(game)[0];
                ball.BallPosition = new Vector2(200, ball.BallPosition.Y);
                h.RunUntil(() => ball.BallPosition.Y > 100, 600);
                // The bird is moved onto the ball, 30 pixels left and 10 above it.
                bird.Location = new Vector2(ball.BallPosition.X - 30, ball.BallPosition.Y - 10);
                h.Frame(2);
                Assert.DoesNotContain(ball, Balls(game));
                Assert.Equal(-1, ball.IsInTube);

                // A bird over the catcher's left corner pushes it right, past the bird.
                Vector2 catcher = GameplayScreen.CatchFunnelPos;
                bird.Location = new Vector2(catcher.X - 30, catcher.Y - 20);
                h.Frame();
                // The catcher ends 3 pixels left of the bird's right edge.
                Assert.Equal(bird.BoundingRec.Right - 3, GameplayScreen.CatchFunnelPos.X);
            }
        }

        [Fact]
        public void BricksOfTheirLevelPushTheCatcherAndKnockOutBalls()
        {
            using (var h = new Harness())
            {
                var game = h.ToGame();
                SetLevel(9);
                h.Frame(2);
                // Level 9 shows exactly one visible object of Type 2, a brick.
                levelObj brick = Assert.Single(Objects(game), o => o.Type == 2 && o.IsVisible);

                // The catcher starts across the brick and is pushed off to its left.
                Assert.Equal(brick.BoundingRec.X - 86, GameplayScreen.CatchFunnelPos.X);

                Ball ball = Falling(game);
                // 20 pixels inside the brick's left edge, so the ball falls onto the brick.
                ball.BallPosition = new Vector2(brick.BoundingRec.X + 20, ball.BallPosition.Y);
                h.RunUntil(() => !Balls(game).Contains(ball), 1000);
                Assert.False(ball.HitGround);
                // The ball is removed above the brick's bottom edge without touching the ground.
                Assert.True(ball.BallPosition.Y < brick.BoundingRec.Bottom);
            }
        }

        [Fact]
        public void MusicTrackFollowsTheFallSpeedAndTheMusicOption()
        {
            using (var h = new Harness())
            {
                var game = h.ToGame();
                // The three tracks are read by field name, for slow, medium and fast falls.
                var slow = Harness.Get<SoundManager>(game, "playStartScreen");
                var medium = Harness.Get<SoundManager>(game, "playMedScreen");
                var fast = Harness.Get<SoundManager>(game, "playFastScreen");
                Assert.Equal(SoundState.Playing, slow.SoundInstance.State);

                Ball.BallSpeed = 1.2f;
                h.Frame();
                Assert.Equal(SoundState.Stopped, slow.SoundInstance.State);
                Assert.Equal(SoundState.Playing, medium.SoundInstance.State);

                Ball.BallSpeed = 1.8f;
                h.Frame();
                Assert.Equal(SoundState.Stopped, medium.SoundInstance.State);
                Assert.Equal(SoundState.Playing, fast.SoundInstance.State);

                OptionsMenuScreen.Music = false;
                h.Frame();
                // With music off, the track keeps its state but its volume is 0.
                Assert.Equal(0f, fast.SoundInstance.Volume);
                Ball.BallSpeed = 0.6f;
                h.Frame();
                // Going back to a slow fall with music off does not start the slow track again.
                Assert.NotEqual(SoundState.Playing, slow.SoundInstance.State);
            }
        }

        [Fact]
        public void PauseStopsAndDimsTheGameAndResumeContinuesIt()
        {
            using (var h = new Harness())
            {
                var game = h.ToGame();
                h.WaitFor<GameplayScreen>();
                // A tap of Start opens the pause menu.
                h.Tap(Buttons.Start);
                h.WaitFor<PauseMenuScreen>();

                Ball ball = Falling(game);
                float y = ball.BallPosition.Y;
                h.Frame(40);
                Assert.Equal(y, ball.BallPosition.Y);
                Color dimmed = h.Pixel(780, 300);
                // The pause dims the game, so the background's blue drops below 60% of its normal
                // value.
                Assert.True(dimmed.B < GameBackground.B * 0.6);

                // A on the first pause item resumes the game.
                h.Tap(Buttons.A);
                h.RunUntil(() => h.Top == game);
                h.Frame(20);
                Assert.True(ball.BallPosition.Y > y);
            }
        }

        [Fact]
        public void PauseMenuMainMenuLeavesThroughTheLoadingScreen()
        {
            using (var h = new Harness())
            {
                h.ToGame();
                // Escape on the keyboard opens the same pause menu as Start.
                h.TapKey(Keys.Escape);
                h.WaitFor<PauseMenuScreen>();
                // The second item leads to the main menu.
                h.Tap(Buttons.DPadDown);
                h.Tap(Buttons.A);

                h.RunUntil(() => h.Top is LoadingScreen);
                h.WaitFor<MainMenuScreen>();
                Assert.Collection(h.Manager.GetScreens(),
                    s => Assert.IsType<BackgroundScreen>(s),
                    s => Assert.IsType<MainMenuScreen>(s));
                // The shared tube list is emptied when the gameplay screen leaves.
                Assert.Empty(Ball.TubesToCheck);
            }
        }

        [Fact]
        public void GameOverInTrialGoesStraightToTheEndScreenAndSavesNothing()
        {
            using (var h = new Harness())
            {
                var game = h.ToGame();
                FillLastSlot(h, game);
                h.WaitFor<endGameScreen>();
                Assert.Equal(15, GameplayScreen.Score);
                // A trial game writes no save file.
                Assert.False(System.IO.File.Exists(h.SaveFile(Global.fileName_game)));
            }
        }

        [Fact]
        public void GameOverWithANewHighScoreSavesItAndShowsTheBoxBeforeTheEndScreen()
        {
            using (var h = new Harness(trial: false))
            {
                var game = h.ToGame();
                // The save folder is new, so the high score starts at 10.
                Assert.Equal(10, Global.highScore);
                FillLastSlot(h, game);

                h.WaitFor<highScoreMessageBox>();
                Assert.Equal(15, Global.highScore);
                string[] saved = h.WaitForSave(Global.fileName_game);
                // The saved lines are the score, the level, then the minutes and seconds of play.
                Assert.Equal(new[] { "15", "1", Harness.Get<int>(game, "minutes").ToString(),
                                     Harness.Get<int>(game, "seconds").ToString() }, saved);

                h.Tap(Buttons.A);
                h.WaitFor<endGameScreen>();
            }
        }

        [Fact]
        public void EndScreenPlayAgainStartsANewGameThroughTheSlowLoadingScreen()
        {
            using (var h = new Harness())
            {
                var game = h.ToGame();
                FillLastSlot(h, game);
                h.WaitFor<endGameScreen>();

                h.Tap(Buttons.A);
                h.RunUntil(() => h.Top is LoadingScreen);
                // Play Again goes through the slow form of the loading screen.
                Assert.True(Harness.Get<bool>(h.Top, "loadingIsSlow"));

                // A slow load can take many frames, so the wait allows up to 20000.
                h.RunUntil(() => h.Top is GameplayScreen, 20000);
                // The game is now the only screen left, and it is a new one.
                var again = (GameplayScreen)Assert.Single(h.Manager.GetScreens());
                Assert.NotSame(game, again);
                Assert.Equal(PlayerIndex.One, again.ControllingPlayer);
                Assert.Equal(0, GameplayScreen.Score);
                Assert.Single(Balls(again));
            }
        }

        [Fact]
        public void EndScreenMainMenuReturnsToTheMenu()
        {
            using (var h = new Harness())
            {
                var game = h.ToGame();
                FillLastSlot(h, game);
                h.WaitFor<endGameScreen>();

                h.Tap(Buttons.DPadDown);
                h.Tap(Buttons.A);
                h.WaitFor<MainMenuScreen>();
                // The menu has a BackgroundScreen under it again.
                Assert.IsType<BackgroundScreen>(h.Manager.GetScreens()[0]);
            }
        }
    }
}
