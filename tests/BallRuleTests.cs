/*
 * Checks how balls settle in a tube, clear in runs of four and end the game. The balls are built
 * by hand and only their own Update is called, so no frames run. Start loads a GameplayScreen into
 * a Harness so the static tube tables and GameplayScreen's static score, doubler, pin and
 * game-over fields are ready. Settle then drops one ball at a tube mouth and updates it until it
 * stops. All of this state is static, so these tests depend on the assembly-wide setting in
 * Harness that turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using funnel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace funnel.Tests
{
    /// <summary>
    /// The tube rules of Ball, run on balls put straight into a tube of a loaded game that is
    /// not stepped, so nothing else moves.
    /// </summary>
    public class BallRuleTests
    {
        /// <summary>
        /// Two filler colours that differ from each tube's own colour as these tests use them:
        /// green for tube 0 and red for tube 2.
        /// </summary>
        static readonly Color[] Mixed = { Color.Blue, Color.Yellow };

        /// <summary>
        /// The tests read the tube tables and the static score state straight after this, so they
        /// rely on this screen's loading to set them up.
        /// </summary>
        static Harness Start()
        {
            var h = new Harness();
            h.Manager.AddScreen(new GameplayScreen(), PlayerIndex.One);
            return h;
        }

        /// <summary>
        /// Drops a ball into the mouth of a tube and moves it until it comes to rest.
        /// </summary>
        static Ball Settle(int tube, Color colour, int power = -1)
        {
            var ball = new Ball { BallColor = colour, IsInTube = tube, IsPower = power };
            // Index 0 of a tube's route is its mouth, so the ball starts 20 pixels above it and
            // falls in.
            ball.BallPosition = Ball.WhichFunnel[tube][0] - new Vector2(0, 20);
            // The loop is capped at 1000 updates so a ball that never stops fails the assert below
            // instead of hanging the test.
            for (int i = 0; i < 1000 && !ball.IsStopped; i++)
                ball.Update(new GameTime());
            Assert.True(ball.IsStopped);
            return ball;
        }

        [Fact]
        public void BallsRestFromTheEndOfTheRunBackUpTheSlope()
        {
            using (Start())
            {
                // Index 3 is where the next ball rests on the run; it is copied here before any
                // ball lands.
                Vector2 redEnd = Ball.WhichFunnel[2][3];
                Vector2 greenEnd = Ball.WhichFunnel[0][3];

                Ball first = Settle(2, Color.Blue);
                Assert.Equal(redEnd, first.BallPosition);
                // Each resting ball moves tube 2's rest point 16 pixels right, one ball back up
                // the run.
                Assert.Equal(redEnd.X + 16, Ball.WhichFunnel[2][3].X);
                Settle(0, Color.Blue);
                // Tube 0 slopes the other way, so its rest point steps 16 pixels left.
                Assert.Equal(greenEnd.X - 16, Ball.WhichFunnel[0][3].X);

                // Eight more fillers make nine on the run, and the run's free count reaches 0.
                for (int i = 1; i < 9; i++)
                    Settle(2, Mixed[i % 2]);
                Assert.Equal(0, Ball.WhichFunnelCount[2][3]);

                Vector2 slopeEnd = Ball.WhichFunnel[2][2];
                // With the run full, the tenth ball goes on to segment 2, the slope.
                Ball onSlope = Settle(2, Color.Yellow);
                Assert.Equal(2, onSlope.Segment);
                Assert.Equal(slopeEnd, onSlope.BallPosition);
                Assert.Equal(3, Ball.WhichFunnelCount[2][2]);
                // The slope's rest point steps by (10.96, -12.24) per ball, checked to three
                // decimal places.
                Assert.Equal(slopeEnd.X + 10.96f, Ball.WhichFunnel[2][2].X, 3);
                Assert.Equal(slopeEnd.Y - 12.24f, Ball.WhichFunnel[2][2].Y, 3);
                Assert.Equal(10, Ball.TubesToCheck[2].Count);
                Assert.False(GameplayScreen.GameOver);
            }
        }

        [Fact]
        public void FourOfTheTubeColourInARowClearForHundredTimesDoublerAndTakeAPin()
        {
            using (Start())
            {
                // A doubler of 3 makes the clear worth 3 × 100 = 300.
                GameplayScreen.Doubler = 3;
                Vector2 end = Ball.WhichFunnel[2][3];

                // Four of another colour stay in the red tube.
                for (int i = 0; i < 4; i++)
                    Settle(2, Color.Green);
                Assert.Equal(0, GameplayScreen.Score);

                // The run is green, green, green, green, then red ×4; only the four reds are of
                // tube 2's colour.
                var reds = Enumerable.Range(0, 4).Select(i => Settle(2, Color.Red)).ToList();

                Assert.All(reds, b => Assert.False(b.IsVisible));
                Assert.Equal(4, Ball.TubesToCheck[2].Count);
                // The four greens still hold their slots, so 9 − 4 = 5 slots stay free and the
                // rest point stays four balls up.
                Assert.Equal(5, Ball.WhichFunnelCount[2][3]);
                Assert.Equal(end.X + 4 * 16, Ball.WhichFunnel[2][3].X);
                Assert.Equal(300, GameplayScreen.Score);
                Assert.Equal(0, GameplayScreen.pinMax[2]);
            }
        }

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        [InlineData(4)]
        public void RunOfFourReachingUpTheSlopeClearsAndTakesOnePin(int onSlope)
        {
            using (Start())
            {
                GameplayScreen.Doubler = 1;
                GameplayScreen.pinMax[2] = 3;
                // For example, onSlope 3 gives 8 fillers, 1 red at the top of the run and 3 reds
                // on the slope: a run of four across the bend.
                int onRun = 4 - onSlope;

                for (int i = 0; i < 9 - onRun; i++)
                    Settle(2, Mixed[i % 2]);
                for (int i = 0; i < onRun; i++)
                    Settle(2, Color.Red);
                var slope = Enumerable.Range(0, onSlope).Select(i => Settle(2, Color.Red)).ToList();

                Assert.All(slope, b => Assert.False(b.IsVisible));
                Assert.Equal(100, GameplayScreen.Score);
                Assert.Equal(2, GameplayScreen.pinMax[2]);
                Assert.Equal(4, Ball.WhichFunnelCount[2][2]);
                Assert.Equal(onRun, Ball.WhichFunnelCount[2][3]);
                // Only the fillers stay recorded in the tube, and the run's free count goes back
                // to onRun.
                Assert.Equal(9 - onRun, Ball.TubesToCheck[2].Count);
            }
        }

        [Fact]
        public void FullSlopeEndsTheGame()
        {
            using (Start())
            {
                // Nine balls fill the run and three take slope slots, leaving one slope slot free.
                for (int i = 0; i < 9 + 3; i++)
                    Settle(2, Mixed[i % 2]);
                Assert.False(GameplayScreen.GameOver);

                // Green is not tube 2's colour, so this ball cannot clear anything and takes the
                // last slot.
                Settle(2, Color.Green);
                Assert.True(GameplayScreen.GameOver);
            }
        }

        [Fact]
        public void ClearTubeBallEmptiesItsWholeTube()
        {
            using (Start())
            {
                // The route is cloned before any ball moves its points, so the clear can be
                // checked against it.
                Vector2[] route = (Vector2[])Ball.WhichFunnel[0].Clone();
                var resting = Enumerable.Range(0, 10).Select(i => Settle(0, Mixed[i % 2])).ToList();

                resting.Add(Settle(0, Color.Red, power: 4));

                Assert.All(resting, b => Assert.False(b.IsVisible));
                Assert.Empty(Ball.TubesToCheck[0]);
                // These are the same counts the clear-tube power test in PlayTests expects after
                // its clear.
                Assert.Equal(new[] { 10, 10, 6, 9 }, Ball.WhichFunnelCount[0]);
                Assert.Equal(route, Ball.WhichFunnel[0]);
            }
        }

        [Fact]
        public void BurstAnimationEndsInvisibleWhileABirdsFlappingLoops()
        {
            using (var h = new Harness())
            {
                var step = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(80));
                // 10 frames of 80 ms; true makes it play once and then hide.
                var burst = new animate(h.Game.Content.Load<Texture2D>("redaniBallSheet"), 10, 80, true);
                // 40 ms is half a frame's time, so the sheet stays on frame 0.
                burst.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(40)));
                Assert.Equal(0, burst.Rect.X);
                for (int i = 0; i < 9; i++)
                    burst.Update(step);
                Assert.True(burst.IsVisible);
                // Frames are 16 pixels wide, so nine steps put the sheet at 144.
                Assert.Equal(9 * 16, burst.Rect.X);
                burst.Update(step);
                Assert.False(burst.IsVisible);

                // false makes the 6-frame sheet loop, so six steps bring it back to X 0 while
                // getFrame reports 6.
                var flap = new animate(h.Game.Content.Load<Texture2D>("storkSheet"), 6, 80, false);
                for (int i = 0; i < 6; i++)
                    flap.Update(step);
                Assert.True(flap.IsVisible);
                Assert.Equal(0, flap.Rect.X);
                Assert.Equal(6, flap.getFrame());
            }
        }
    }
}
