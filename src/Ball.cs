/*
 * Simulates one falling ball in a four-color sorting game and holds the shared state of four
 * colored tubes, drawn with XNA/MonoGame. A new ball drops straight down along a sine arc from
 * above the screen toward a floor line. Update then either stops it at the floor, carries it along
 * a short catch path, or walks it through a tube's waypoint array until it comes to rest. Resting
 * balls are appended to per-tube lists, and the static CheckTubes pass scans those lists for four
 * of the tube's own color in a row; it hides them, frees their places and adjusts score and fall
 * speed. Tube geometry, capacities, speeds and textures are static and shared by every ball, so
 * the textures and tube lists must be filled before the first ball is built or updated.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System; // added for random number colors
using System.Collections.Generic;
using System.Linq;

namespace funnel
{
    /// <summary>
    /// Instance fields track one ball's motion and where it rests, while static fields hold what
    /// every ball shares: textures, fall speed, tube waypoints and capacities, and the spawn flags.
    /// Because CheckTubes and the tube arrays are static, one ball's landing can hide, and change
    /// the counts for, other balls.
    /// </summary>
    class Ball {
        // creates a power texture list and color list for accessing in other classes 

        static List<Texture2D> whichPower = new List<Texture2D>();

        // arrays for determing color
        public static Color[] color = new Color[] {
                Color.Green,
                Color.Blue,
                Color.Red,
                Color.Yellow
            };

        //declaring
        Vector2 ballPosition;
        /// <summary>
        /// Always one of the four entries of color. CheckTubes compares it with color[k], so a ball
        /// only counts toward a match in the tube whose index equals its color's index.
        /// </summary>
        Color ballColor;
        /// <summary>
        /// Sized at a quarter of the texture, matching the 0.25 draw scale. It is rebuilt each
        /// frame while the ball falls or moves in the catch path, but not while it travels through
        /// a tube.
        /// </summary>
        Rectangle ballBound;
        /// <summary>
        /// Offset of the ball from GameplayScreen.CatchFunnelPos, recomputed on every frame the
        /// ball spends in the catch path.
        /// </summary>
        Vector2 inFunnelVector;

        /// <summary>
        /// Power textures are static so they are loaded once for all balls.
        /// </summary>
        static Texture2D doublePower;
        static Texture2D oneColorPower;
        static Texture2D slowPower;
        static Texture2D clearPower;
        static Texture2D clearPowerBall;
        /// <summary>
        /// Must be assigned before any Ball is constructed, because both constructors read its
        /// Width and Height to place the ball and size its bounds.
        /// </summary>
        static Texture2D ballTexture;

        /// <summary>
        /// Angle in degrees on the fall arc. It starts at 90, where the sine is 1, and grows each
        /// frame until it passes 180, where the sine is 0.
        /// </summary>
        float angle;
        /// <summary>
        /// Degrees added to angle per frame for ordinary falls, shared by every ball. Reaching the
        /// floor adds twice adSpeed, resting in a tube adds adSpeed, and each match subtracts
        /// slowDownOffset * adSpeed.
        /// </summary>
        static float ballSpeed;
        static float adSpeed;
        static float maxSpeed;
        static float minSpeed;
        /// <summary>
        /// Multiplier on adSpeed for the slowdown after a match. For example, with adSpeed 0.1 and
        /// slowDownOffset 3, ballSpeed drops by 0.3.
        /// </summary>
        static float slowDownOffset;
        /// <summary>
        /// One shared generator for spawn X, ball color and the random-spawn roll in CheckTubes.
        /// </summary>
        static Random randomX = new Random();

        /// <summary>
        /// Hidden balls are neither moved by Update nor counted once removed from their tube list.
        /// </summary>
        bool isVisible;
        bool isStopped;
        /// <summary>
        /// These spawn flags are only set to true in this class, by Update and CheckTubes.
        /// </summary>
        static bool spawnNew = false;
        static bool spawnPower = false;
        static bool spawnRandomNew = false;
        /// <summary>
        /// While true, hitting the floor does not raise spawnNew. It is cleared the first time the
        /// ball snaps to a tube waypoint.
        /// </summary>
        bool isRandom;

        /// <summary>
        /// Screen Y where a fall ends. At angle 180 the arc formula gives floor - yEnd * 0 = floor,
        /// which trips the ground check.
        /// </summary>
        static int floor = 411;
        /// <summary>
        /// Height of the arc above the floor. Both constructors overwrite it with 500, and leaving
        /// the catch path resets it to the ball's current distance above the floor.
        /// </summary>
        int yEnd = 411;

        /// <summary>
        /// While true, Update moves the ball along catchFunnel instead of the fall arc.
        /// </summary>
        bool isInCatchFunnel;
        /// <summary>
        /// Points are visited in array order through catchSegment; reaching the last one ends the
        /// catch path.
        /// </summary>
        static Vector2[] catchFunnel = new Vector2[] {
            new Vector2(35,11), //top right most
            new Vector2(35,57) // hitting the ball
        };
        /// <summary>
        /// Once set, the fall uses a fixed 1.5 degrees per frame instead of the shared ballSpeed.
        /// </summary>
        bool wasInCatchFunnel;

        //balls in tubes
        bool hitGround;
        /// <summary>
        /// -1 means not in a tube. Otherwise it indexes whichFunnel, whichFunnelCount, tubesToCheck
        /// and color. Tubes 0 and 1 shift resting spots one way, and tubes 2 and 3 the mirrored
        /// way.
        /// </summary>
        int isInTube; // value is between 0,1,2,3

        // powers
        int isPower;
        bool isClearPower;

        // establishing the tubes of each color
        static Vector2[] gFunnel;
        /// <summary>
        /// These per-color arrays are exposed through properties; the methods here reach tube data
        /// only through whichFunnel and whichFunnelCount.
        /// </summary>
        static int[] gFunnelCount;
        static Vector2[] bFunnel;
        static int[] bFunnelCount;
        static Vector2[] rFunnel;
        static int[] rFunnelCount;
        static Vector2[] yFunnel;
        static int[] yFunnelCount;

        /// <summary>
        /// One waypoint array per tube. The last two entries are resting spots that are moved in
        /// place as balls pile up and as matches free room.
        /// </summary>
        static List<Vector2[]> whichFunnel = new List<Vector2[]>();
        /// <summary>
        /// For each tube and waypoint, the number of free resting places left. Stopping there
        /// decrements it and a match or clear gives places back.
        /// </summary>
        static List<int[]> whichFunnelCount = new List<int[]>();
        /// <summary>
        /// Index of the waypoint the ball is heading to. It stays on the resting waypoint after
        /// stopping, so CheckTubes can tell slope balls (2) from run balls (3).
        /// </summary>
        int segment;
        /// <summary>
        /// Balls currently in the catch path. A ball replaces this list with a copy that lacks
        /// itself when it leaves the path.
        /// </summary>
        static List<Ball> ballsInFunnel = new List<Ball>();


        //balls in tubes
        int catchSegment;

        //balls in different tubes
        static List<Ball> ballsInGreenTube = new List<Ball>();
        static List<Ball> ballsInBlueTube = new List<Ball>();
        static List<Ball> ballsInRedTube = new List<Ball>();
        static List<Ball> ballsInYellowTube = new List<Ball>();

        int funnelCatchCount;

        /// <summary>
        /// One list per tube of stopped balls in arrival order. Update indexes it by isInTube, so
        /// it needs an entry for each tube index in use, and CheckTubes relies on the order to find
        /// neighbors.
        /// </summary>
        static List<List<Ball>> tubesToCheck = new List<List<Ball>>();

        public int FunnelCatchCount {
            get { return funnelCatchCount; }
            set { funnelCatchCount = value; }
        }

        public static List<Ball> BallsInGreenTube {
            get { return ballsInGreenTube; }
            set { ballsInGreenTube = value; }
        }

        public static List<Ball> BallsInBlueTube
        {
            get { return ballsInBlueTube; }
            set { ballsInBlueTube = value; }
        }

        public static List<Ball> BallsInRedTube
        {
            get { return ballsInRedTube; }
            set { ballsInRedTube = value; }
        }

        public static List<Ball> BallsInYellowTube
        {
            get { return ballsInYellowTube; }
            set { ballsInYellowTube = value; }
        }

        /// <summary>
        /// Setting this swaps the whole shared list for every ball.
        /// </summary>
        public static List<List<Ball>> TubesToCheck {
            get { return tubesToCheck; }
            set { tubesToCheck = value; }
        }

        public static List<Texture2D> WhichPower
        {
            get { return whichPower; }
            set { whichPower = value; }
        }

        // all of the getters and setters
        public static Vector2[] GFunnel
        {
            get { return gFunnel; }
            set { gFunnel = value; }
        }

        public Vector2 InFunnelVector
        {
            get { return inFunnelVector; }
            set { inFunnelVector = value; }
        }

        /// <summary>
        /// Reads and writes the one speed shared by all balls.
        /// </summary>
        public static float BallSpeed { 
            get { return ballSpeed;} 
            set{ ballSpeed = value; }
        }

        public static float MaxSpeed {
            get { return maxSpeed; }
            set { maxSpeed = value; }
        }

        public static float MinSpeed
        {
            get { return minSpeed; }
            set { minSpeed = value; }
        }

        public static float AdSpeed {
            get { return adSpeed; }
            set { adSpeed = value; }
        }

        public static float SlowDownOffset {
            get { return slowDownOffset; }
            set { slowDownOffset = value; }
        }

        /// <summary>
        /// Replacing this array changes the catch path for balls already in it, since catchSegment
        /// indexes whatever array is current.
        /// </summary>
        public static Vector2[] CatchFunnel {
            get { return catchFunnel; }
            set { catchFunnel = value; }
        }

        public static int[] GFunnelCount {
            get { return gFunnelCount; }
            set { gFunnelCount = value; }
        }

        public static Vector2[] BFunnel
        {
            get { return bFunnel; }
            set { bFunnel = value; }
        }

        public static int[] BFunnelCount
        {
            get { return bFunnelCount; }
            set { bFunnelCount = value; }
        }

        public static Vector2[] RFunnel
        {
            get { return rFunnel; }
            set { rFunnel = value; }
        }

        public static int[] RFunnelCount
        {
            get { return rFunnelCount; }
            set { rFunnelCount = value; }
        }

        public static Vector2[] YFunnel
        {
            get { return yFunnel; }
            set { yFunnel = value; }
        }

        public static int[] YFunnelCount
        {
            get { return yFunnelCount; }
            set { yFunnelCount = value; }
        }

        /// <summary>
        /// Entries are indexed by isInTube and must line up with WhichFunnelCount and TubesToCheck.
        /// </summary>
        public static List<Vector2[]> WhichFunnel
        {
            get { return whichFunnel; }
            set { whichFunnel = value; }
        }

        /// <summary>
        /// Update replaces this list rather than removing from it, so code holding the previous
        /// list object still sees the departed ball.
        /// </summary>
        public static List<Ball> BallsInFunnel
        {
            get { return ballsInFunnel; }
            set { ballsInFunnel = value; }
        }

        public static List<int[]> WhichFunnelCount
        {
            get { return whichFunnelCount; }
            set { whichFunnelCount = value; }
        }

        public Rectangle BallBound {
            get { return ballBound; } 
            set{ ballBound = value;}
        }

        public bool IsStopped
        {
            get { return isStopped; }
            set { isStopped = value; }
        }

        public bool IsInCatchFunnel
        {
            get { return isInCatchFunnel; }
            set { isInCatchFunnel = value; }
        }

        public int Segment
        {
            get { return segment; }
            set { segment = value; }
        }

        public int IsPower
        {
            get { return isPower; }
            set { isPower = value; }
        }

        public int IsInTube
        {
            get { return isInTube; }
            set { isInTube = value; }
        }

        public bool IsVisible {
            get { return isVisible; }
            set { isVisible = value; }
        }

        public bool HitGround {
            get { return hitGround; }
            set { hitGround = value; }
        }

        public static Texture2D BallTexture {
            get { return ballTexture; }
            set { ballTexture = value; }
        }

        public static Texture2D DoublePower { 
            get { return doublePower; }
            set { doublePower = value; }
        }

        public static Texture2D OneColorPower {
            get { return oneColorPower; }
            set { oneColorPower = value; }
        }

        public static Texture2D SlowPower
        {
            get { return slowPower; }
            set { slowPower = value; }
        }

        public static Texture2D ClearPower
        {
            get { return clearPower; }
            set { clearPower = value; }
        }

        public static Texture2D ClearPowerBall
        {
            get { return clearPowerBall; }
            set { clearPowerBall = value; }
        }

        public static bool SpawnNew {
            get { return spawnNew; }
            set { spawnNew = value; }
        }

        public static bool SpawnPower {
            get { return spawnPower; }
            set { spawnPower = value; }
        }

        public static bool SpawnRandomNew {
            get { return spawnRandomNew; }
            set { spawnRandomNew = value; }
        }

        public bool IsRandom {
            get { return isRandom; }
            set { isRandom = value; }
        }

        public bool IsClearPower {
            get { return isClearPower; }
            set { isClearPower = value; }
        }

        public Vector2 BallPosition {
            get { return ballPosition; }
            set { ballPosition = value; }
        }

        public Color BallColor {
            get { return ballColor; }
            set { ballColor = value; }
        }

        // sets up the ball color and position, isVisible and isStopped tags
        public Ball()
        {
            // Random.Next excludes its upper bound, so X runs from safeViewleft up to one less
            // than safeViewRight minus the full texture width. Y = 0 lasts only until the first
            // Update, which moves it to 411 - 500 = -89, above the screen.
            ballPosition = new Vector2(randomX.Next(GameplayScreen.safeViewleft, GameplayScreen.safeViewRight - ballTexture.Width), 0);
            // Next(0, 4) yields 0 to 3, so each of the four colors is equally likely.
            ballColor = color[randomX.Next(0, 4)];
            isVisible = true;
            isStopped = false;
            // -1 marks the ball as outside any tube, which the ground check in Update requires.
            isInTube = -1;
            isInCatchFunnel = false;
            // -1 makes Draw use the tinted ball texture instead of a power texture.
            isPower = -1;
            isClearPower = false;
            // With floor 411 the arc starts at 411 - 500 * sin(90) = -89 and ends at 411, a drop
            // of 500 pixels.
            yEnd = 500;
            angle = 90;
            wasInCatchFunnel = false;
            isRandom = false;
            hitGround = false;
            funnelCatchCount = 0;
            // Bounds use the position at construction; Update rebuilds them as the ball moves.
            ballBound = new Rectangle((int)ballPosition.X, (int)BallPosition.Y, ballTexture.Width/4, ballTexture.Height/4);
        }

        /// <summary>
        /// Same setup as the plain constructor, but the power index and clear flag come from the
        /// arguments. Inside this constructor the int parameter hides the static texture list of
        /// the same name.
        /// </summary>
        public Ball(int whichPower, bool clearAll)
        {
            ballPosition = new Vector2(randomX.Next(GameplayScreen.safeViewleft, GameplayScreen.safeViewRight - ballTexture.Width), 0);
            ballColor = color[randomX.Next(0, 4)];
            isVisible = true;
            isStopped = false;
            isInTube = -1;
            isInCatchFunnel = false;
            // Draw uses this value to index the power texture list, and CheckTubes treats a value
            // of 4 as clearing the whole tube.
            isPower = whichPower;
            isClearPower = clearAll;
            yEnd = 500;
            angle = 90;
            wasInCatchFunnel = false;
            isRandom = false;
            hitGround = false;
            funnelCatchCount = 0;
            ballBound = new Rectangle((int)ballPosition.X, (int)BallPosition.Y, ballTexture.Width / 4, ballTexture.Height / 4);
        }

        ~Ball()
        {
        }

        // falling ball mechanics, bouncing off the floor, moving into funnels, etc.
        public void Update(GameTime gameTime)
        {
            // The ground test runs before movement, so a ball that crossed the floor last frame is
            // stopped now. Tube balls are exempt because their waypoints (Y 495 and below) lie
            // past the floor.
            if (ballPosition.Y >= floor && !isStopped && isInTube == -1)
            {
                isStopped = true;
                isVisible = false;
                hitGround = true;

                // Random balls end quietly; only ordinary balls request a replacement.
                if (!isRandom)
                {
                    spawnNew = true;
                }

                // The cap is checked before adding, so ballSpeed can end up to one increment above
                // maxSpeed.
                if (ballSpeed < maxSpeed)
                {
                    ballSpeed += adSpeed * 2;
                }
            }

            // Stopped or hidden balls are left where they are.
            if (!isStopped && isVisible)
            {
                if (isInTube != -1 && !isStopped)
                {

                    // https://stackoverflow.com/questions/27386028/how-to-get-unit-vector
                    //move towards the center of the next segment
                    Vector2 direction = whichFunnel[isInTube][segment] - ballPosition;
                    // Kept so the real step length can be measured after the move.
                    Vector2 previousBallPos = ballPosition;

                    // Remaining distance to the target waypoint, compared with the step below to
                    // detect arrival.
                    double distance = Math.Sqrt((double)(direction.X * direction.X) + 
                                               (double)(direction.Y * direction.Y)); // finds distance between ball and next point in funnel

                    // Turns the direction into a unit vector so the step size alone sets the
                    // speed.
                    direction.Normalize();
                    
                    //this is an ADJUSTED version of a movement vector
                    //ADJUSTED TO GIVE BALL MORE SPEED IN LOWER VERTICAL TUBES TO PREVENT FREEZING
                    ballPosition += (direction * (5 - segment));
                    
                    // The step is 5 - segment pixels: 5 toward waypoint 0, then 4, 3 and 2 for
                    // waypoint 3.
                    Vector2 ballSegmentDistance = ballPosition - previousBallPos;

                    double distancePos = Math.Sqrt((double)(ballSegmentDistance.X * ballSegmentDistance.X) + 
                                                   (double)(ballSegmentDistance.Y * ballSegmentDistance.Y));

                    // Arrival happens when a step would reach or pass the waypoint. For example,
                    // 3.5 pixels from waypoint 1 with a step of 4, the ball snaps onto it.
                    if (distancePos >= distance)
                    {
                        //snap ball to that spot bc the ball might have went over
                        ballPosition = whichFunnel[isInTube][segment];

                        //if the ball is had RANDOM color tag and reached the end of the tube
                        if (isRandom) {
                            // A random ball loses its flag once it reaches a tube waypoint, so it
                            // no longer differs from an ordinary ball.
                            isRandom = !isRandom;
                        }

                        //if the ball has reached the last place in the funnel and this place isnt filled, return
                        //since this ball is only moving horizontally, we dont have to go for vertically.
                        if (segment == whichFunnel[isInTube].Length - 1 && whichFunnelCount[isInTube][segment] != 0)
                        {
                            // Moves the run's resting spot by one ball width back toward the
                            // slope. With the reset layout, tube 0's run is filled from X 230
                            // leftward and tube 3's from X 411 rightward.
                            if (isInTube > 1)
                            {
                                whichFunnel[isInTube][segment].X += ballTexture.Width / 4;
                            }
                            else
                            {
                                whichFunnel[isInTube][segment].X -= ballTexture.Width / 4;
                            }

                            // One fewer free place on the run.
                            whichFunnelCount[isInTube][segment] -= 1;

                            // Every ball that comes to rest speeds up later falls by adSpeed.
                            if (ballSpeed < maxSpeed)
                            {
                                ballSpeed += adSpeed;
                            }

                            //add this ball to the funnel to be checked
                            tubesToCheck[isInTube].Add(this);

                            // Stopping keeps segment at the resting index and prevents the advance
                            // below.
                            isStopped = true;
                        }

                        //isInTube refers to the index of the tube in WhichFunnel (0-3)
                        //so not truly the color values but thats okay

                        //if the ball has reached the second to last place in the funnel and the last place isnt filled, return
                        if (segment == whichFunnel[isInTube].Length - 2 && whichFunnelCount[isInTube][segment] != 0 &&
                            whichFunnelCount[isInTube][segment + 1] == 0)
                        {
                            // A ball rests on the slope only while the run's count is zero. The
                            // slope's resting spot then climbs one ball diagonally: with a 100 by
                            // 100 texture, Width/4 is 25, giving 0.56 * 25 + 2 = 16 horizontally
                            // and 0.64 * 25 + 2 = 18 upward.
                            if (isInTube > 1)
                            {
                                whichFunnel[isInTube][segment].X += (0.56f * (ballTexture.Width / 4) + 2);
                            }
                            else
                            {
                                whichFunnel[isInTube][segment].X -= (0.56f * (ballTexture.Width / 4) + 2);
                            }

                            // Subtracting Y moves the spot up the screen, stacking balls up the
                            // slope.
                            whichFunnel[isInTube][segment].Y -= (0.64f * (ballTexture.Height / 4) + 2);

                            // One fewer free place on the slope.
                            whichFunnelCount[isInTube][segment] -= 1;

                            if (ballSpeed < maxSpeed)
                            {
                                ballSpeed += adSpeed;
                            }

                            //add this ball to the funnel to be checked
                            tubesToCheck[isInTube].Add(this);

                            isStopped = true;
                        }

                        // Runs before the game-over test, so a match completed by this ball can
                        // give slope places back first.
                        CheckTubes();

                        // GAME OVER
                        if (segment == whichFunnel[isInTube].Length - 2 && whichFunnelCount[isInTube][segment] == 0)
                        {
                            // A ball at the slope waypoint with no free places ends the game.
                            // Starting from 6 places in tube 0, the ball that takes the sixth
                            // place triggers it unless CheckTubes freed places.
                            GameplayScreen.GameOver = true;
                        }

                        if (!isStopped)
                        {
                            // A ball passing through a waypoint moves on to the next one.
                            segment += 1;
                        }
                        
                    }
                }
                else
                {
                    //if ball is in catch funnel, move it

                    if (isInCatchFunnel)
                    {
                        // Same snap-on-arrival approach as in the tubes, but toward the catch path
                        // points.
                        Vector2 direction = catchFunnel[catchSegment] - ballPosition;
                        Vector2 previousBallPos = ballPosition;

                        double distance = Math.Sqrt((double)(direction.X * direction.X) +
                                                   (double)(direction.Y * direction.Y));

                        direction.Normalize();
                        // A fixed 1.2 pixels per frame, independent of ballSpeed.
                        ballPosition += direction * 1.2f;

                        Vector2 ballSegmentDistance = ballPosition - previousBallPos;

                        double distancePos = Math.Sqrt((double)(ballSegmentDistance.X * ballSegmentDistance.X) +
                                                       (double)(ballSegmentDistance.Y * ballSegmentDistance.Y));

                        if (distancePos >= distance)
                        {
                            //if the ball reached the last part of a catch, stop
                            ballPosition = catchFunnel[catchSegment];

                            // At the final point the ball leaves the catch path and starts a new
                            // fall from where it stands.
                            if (catchSegment == catchFunnel.Length - 1)
                            {
                                isInCatchFunnel = false;
                                catchSegment = 0;

                                angle = 90;
                                // Restarts the arc at the current height. At Y 57, yEnd becomes
                                // 411 - 57 = 354, and at angle 90 the formula gives 411 - 354 =
                                // 57, so the ball does not jump.
                                yEnd = floor - (int)ballPosition.Y;
                                wasInCatchFunnel = true;

                                //take out this ball from funnel - chooses which balls have updated if statement above and then which balls have wasInCatchfunnel
                                BallsInFunnel = BallsInFunnel.Where(n => n != this).ToList();

                            }
                            else
                            {
                                // Heads to the next catch point on the following frames.
                                catchSegment++;
                            }

                        }

                        //update ball position relative to catch funnel (so you can move it)  (every update position)
                        inFunnelVector = ballPosition - GameplayScreen.CatchFunnelPos;
                        // Keeps collision bounds in step with the moving ball.
                        ballBound = new Rectangle((int)ballPosition.X, (int)BallPosition.Y, ballTexture.Width / 4, ballTexture.Height / 4);
                        // Returning skips the arc code, which would otherwise overwrite the
                        // catch-path position.
                        return;
                    }

                    //update ball position based on angle
                    ballPosition.Y = floor - (int)(yEnd * Math.Sin(MathHelper.ToRadians(angle)));

                    //ballbounding box for collision
                    ballBound = new Rectangle((int)ballPosition.X, (int)BallPosition.Y, ballTexture.Width /4, ballTexture.Height/4);

                    //actual update
                    if (angle <= 180)
                    {
                        // Balls leaving the catch path fall at a fixed 1.5 degrees per frame, so
                        // later shared speed changes do not affect them.
                        if (wasInCatchFunnel)
                        {
                            angle += 1.5f;
                        }
                        else
                        {
                            // Larger ballSpeed covers the 90 to 180 range in fewer frames. Because
                            // the slope of the sine grows toward 180, each fall starts slowly and
                            // speeds up.
                            angle += ballSpeed;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Scans every tube's resting balls after any ball snaps to a tube waypoint. A clearing
        /// power empties its tube. Otherwise four balls of the tube's own color in a row are
        /// hidden, removed and given back their places, with score, pin, sound and speed updates.
        /// </summary>
        public static void CheckTubes() {

            // All tubes are checked on every call, not only the tube the calling ball is in.
            for (int k = 0; k <= TubesToCheck.Count - 1; k += 1) {
                // ToList copies the list first, so the later reassignments of TubesToCheck[k]
                // cannot change what this query sees.
                var tubeChange = TubesToCheck[k].ToList().Where(n => n.isPower == 4);
               
                // Any resting ball with power 4 clears the tube regardless of colors.
                if (tubeChange.Count() > 0) {
                    // make balls invisible before clearing the tube list
                    for (int t = 0; t <= TubesToCheck[k].Count - 1; t += 1) {
                        TubesToCheck[k][t].IsVisible = false;
                        // The sound is played once per ball hidden.
                        GameplayScreen.clearTubePlay.playSoundFx();
                    }

                    // Clearing the list stops CheckTubes from counting the hidden balls again.
                    TubesToCheck[k].Clear();
                    
                    // reset whichfunnelcount list for the tube that checked to be full
                    if (k == 0)
                    {
                        // Restores tube 0's waypoints: two points down the vertical drop, the foot
                        // of the slope, and the far end of the run. Resting spots start at the
                        // lowest and farthest places again.
                        whichFunnel[k] = new Vector2[] {
                        new Vector2(39 + GameplayScreen.gOffSet.X, 495 + GameplayScreen.gOffSet.Y),
                        new Vector2(39 + GameplayScreen.gOffSet.X, 516 + GameplayScreen.gOffSet.Y),
                        new Vector2(94 + GameplayScreen.gOffSet.X, 579 + GameplayScreen.gOffSet.Y),
                        new Vector2(230 + GameplayScreen.gOffSet.X, 579 + GameplayScreen.gOffSet.Y)
                    };
                        // Free places per waypoint: 6 on this slope and 9 on the run.
                        whichFunnelCount[k] = new int[] { 10, 10, 6, 9 };
                    }

                    // Same reset for tube 1, whose slope holds 4.
                    if (k == 1)
                    {
                        whichFunnel[k] = new Vector2[] {
                        new Vector2(138 + GameplayScreen.bOffSet.X, 495 + GameplayScreen.bOffSet.Y),
                        new Vector2(138 + GameplayScreen.bOffSet.X, 516 + GameplayScreen.bOffSet.Y),
                        new Vector2(172 + GameplayScreen.bOffSet.X, 557 + GameplayScreen.bOffSet.Y),
                        new Vector2(308 + GameplayScreen.bOffSet.X, 557 + GameplayScreen.bOffSet.Y)
                    };
                        whichFunnelCount[k] = new int[] { 10, 10, 4, 9 };
                    }

                    // Tube 2 mirrors tube 1 to the right, with its run heading left.
                    if (k == 2)
                    {
                        whichFunnel[k] = new Vector2[] {
                        new Vector2(503 + GameplayScreen.rOffSet.X, 495 + GameplayScreen.rOffSet.Y),
                        new Vector2(503 + GameplayScreen.rOffSet.X, 516 + GameplayScreen.rOffSet.Y),
                        new Vector2(468 + GameplayScreen.rOffSet.X, 557 + GameplayScreen.rOffSet.Y),
                        new Vector2(333 + GameplayScreen.rOffSet.X, 557 + GameplayScreen.rOffSet.Y)
                    };
                        whichFunnelCount[k] = new int[] { 10, 10, 4, 9 };
                    }

                    // Tube 3 mirrors tube 0, with 6 slope places and 9 run places.
                    if (k == 3)
                    {
                        whichFunnel[k] = new Vector2[] {
                        new Vector2(601 + GameplayScreen.yOffSet.X, 495 + GameplayScreen.yOffSet.Y),
                        new Vector2(601 + GameplayScreen.yOffSet.X, 516 + GameplayScreen.yOffSet.Y),
                        new Vector2(547 + GameplayScreen.yOffSet.X, 579 + GameplayScreen.yOffSet.Y),
                        new Vector2(411 + GameplayScreen.yOffSet.X, 579 + GameplayScreen.yOffSet.Y)
                    };
                        whichFunnelCount[k] = new int[] { 10, 10, 6, 9 };
                    }
                }
                else {
                    // Count - 1 > 2 means at least four resting balls, the smallest possible
                    // match.
                    if (TubesToCheck[k].Count - 1 > 2) {
                        // Split by resting waypoint: segment 3 is the run and segment 2 is the
                        // slope, each kept in arrival order.
                        var tube3 = TubesToCheck[k].ToList().Where(n => n.segment == 3);
                        var tube2 = TubesToCheck[k].ToList().Where(n => n.segment == 2);

                        // Which pattern is tried depends on how many balls sit on the slope.
                        // Run-only matches are looked for just when the slope is empty.
                        if (tube2.Count() >= 1)
                        {
                            // With more than three balls on the slope, only windows of four
                            // consecutive slope balls are tried.
                            if (tube2.Count() > 3)
                            {
                                // The inner test keeps each window inside the list. For 5 slope
                                // balls, windows start at 0 and 1.
                                for (int seg2 = 0; seg2 < tube2.Count() - 1; seg2 += 1)
                                {
                                    if (seg2 + 3 <= tube2.Count() - 1)
                                    {
                                        // color[k] ties tube index to color: 0 green, 1 blue, 2
                                        // red, 3 yellow.
                                        if (tube2.ToList()[seg2].ballColor == color[k] &&
                                            tube2.ToList()[seg2 + 1].ballColor == color[k] &&
                                            tube2.ToList()[seg2 + 2].ballColor == color[k] &&
                                            tube2.ToList()[seg2 + 3].ballColor == color[k])
                                        {
                                            // Hides and removes the four matched balls.
                                            for (int bUpdate = 0; bUpdate <= 3; bUpdate += 1)
                                            {
                                                tube2.ToList()[seg2 + bUpdate].isVisible = false;
                                                // Rebuilding the list drops the ball while the tube2
                                                // snapshot keeps its indexes.
                                                TubesToCheck[k] = TubesToCheck[k].Where(n => n != tube2.ToList()[seg2 + bUpdate]).ToList();
                                                
                                                // Each removal frees one slope place and moves the
                                                // slope's resting spot one ball back down, undoing
                                                // the climb from Update.
                                                whichFunnelCount[k][2] += 1;
                                                if (k > 1)
                                                {
                                                    whichFunnel[k][2].X -= (0.56f * (ballTexture.Width / 4) + 2);

                                                }
                                                else
                                                {
                                                    whichFunnel[k][2].X += (0.56f * (ballTexture.Width / 4) + 2);
                                                }
                                                whichFunnel[k][2].Y += (0.64f * (ballTexture.Height / 4) + 2);

                                            }
                                            // Each match is worth 100 times the current
                                            // multiplier.
                                            GameplayScreen.Score += (100 * GameplayScreen.Doubler);

                                            // Counts down the tube's pin value, never below zero.
                                            if (GameplayScreen.pinMax[k] > 0)
                                            {
                                                GameplayScreen.pinMax[k] += -1;
                                            }

                                            GameplayScreen.fourBallsPlay.playSoundFx();

                                            // A match slows later falls, but only while the speed
                                            // is above the minimum.
                                            if (ballSpeed > minSpeed)
                                            {
                                                ballSpeed -= slowDownOffset * adSpeed;
                                            }

                                            // Compares the tube index with a fresh roll of 0 to 3,
                                            // so about one match in four once the score reaches
                                            // 500 requests a random ball.
                                            if (k == randomX.Next(0, 4) && GameplayScreen.Score >= 500)
                                            {
                                                spawnRandomNew = true;
                                            }

                                            // At most one slope match is taken per tube per call.
                                            break;
                                        }
                                    }
                                }
                            }
                            else if (tube2.Count() == 1)
                            {
                                // A single slope ball matches with the three most recent run
                                // arrivals, which in the run's fill order sit closest to the foot
                                // of the slope.
                                if (tube2.ToList()[0].ballColor == color[k] &&
                                    tube3.ToList()[tube3.Count() - 1].ballColor == color[k] &&
                                    tube3.ToList()[tube3.Count() - 2].ballColor == color[k] &&
                                    tube3.ToList()[tube3.Count() - 3].ballColor == color[k])
                                {
                                    // The slope ball goes first, freeing its place and lowering
                                    // the slope's resting spot.
                                    tube2.ToList()[0].isVisible = false;
                                    TubesToCheck[k] = TubesToCheck[k].Where(n => n != tube2.ToList()[0]).ToList();
                                    
                                    whichFunnelCount[k][2] += 1;

                                    if (k > 1)
                                    {
                                        whichFunnel[k][2].X -= (0.56f * (ballTexture.Width / 4) + 2);

                                    }
                                    else
                                    {
                                        whichFunnel[k][2].X += (0.56f * (ballTexture.Width / 4) + 2);
                                    }
                                    whichFunnel[k][2].Y += (0.64f * (ballTexture.Height / 4) + 2);

                                    // backCount 1 to 3 picks the last three run arrivals from the
                                    // end of the snapshot.
                                    for (int backCount = 1; backCount <= 3; backCount += 1)
                                    {
                                        tube3.ToList()[tube3.Count() - backCount].isVisible = false;
                                        TubesToCheck[k] = TubesToCheck[k].Where(n => n != tube3.ToList()[tube3.Count() - backCount]).ToList();
                                        
                                        whichFunnelCount[k][3] += 1;
                                        if (k > 1)
                                        {
                                            // Moves the run's resting spot one ball width back
                                            // toward the run's far end, undoing the shift made in
                                            // Update.
                                            whichFunnel[k][3].X -= ballTexture.Width / 4;

                                        }
                                        else
                                        {
                                            whichFunnel[k][3].X += ballTexture.Width / 4;
                                        }
                                    }

                                    // Same pin, score, sound, speed and random-spawn bookkeeping
                                    // as a slope-only match.
                                    if (GameplayScreen.pinMax[k] > 0)
                                    {
                                        GameplayScreen.pinMax[k] += -1;
                                    }

                                    GameplayScreen.Score += (100 * GameplayScreen.Doubler);
                                    GameplayScreen.fourBallsPlay.playSoundFx();

                                    if (ballSpeed > minSpeed)
                                    {
                                        ballSpeed -= slowDownOffset * adSpeed;
                                    }

                                    if (k == randomX.Next(0, 4) && GameplayScreen.Score >= 500)
                                    {
                                        spawnRandomNew = true;
                                    }
                                }


                            }
                            else if (tube2.Count() == 2)
                            {
                                // Two slope balls plus the two most recent run arrivals form the
                                // line of four.
                                if (tube2.ToList()[0].ballColor == color[k] &&
                                    tube2.ToList()[1].ballColor == color[k] &&
                                    tube3.ToList()[tube3.Count() - 1].ballColor == color[k] &&
                                    tube3.ToList()[tube3.Count() - 2].ballColor == color[k])
                                {
                                    tube2.ToList()[0].isVisible = false;
                                    TubesToCheck[k] = TubesToCheck[k].Where(n => n != tube2.ToList()[0]).ToList();

                                    tube2.ToList()[1].isVisible = false;
                                    TubesToCheck[k] = TubesToCheck[k].Where(n => n != tube2.ToList()[1]).ToList();
                                    
                                    // Two places return to the slope at once, so the spot below
                                    // moves back two diagonal steps.
                                    whichFunnelCount[k][2] += 2;

                                    if (k > 1)
                                    {
                                        whichFunnel[k][2].X -= (2 * (0.56f * (ballTexture.Width / 4) + 2));

                                    }
                                    else
                                    {
                                        whichFunnel[k][2].X += (2 * (0.56f * (ballTexture.Width / 4) + 2));
                                    }
                                    whichFunnel[k][2].Y += (2 * (0.64f * (ballTexture.Height / 4) + 2));


                                    // Removes the last two run arrivals and frees their places.
                                    for (int backCount = 1; backCount <= 2; backCount += 1)
                                    {
                                        tube3.ToList()[tube3.Count() - backCount].isVisible = false;
                                        TubesToCheck[k] = TubesToCheck[k].Where(n => n != tube3.ToList()[tube3.Count() - backCount]).ToList();
                                        
                                        whichFunnelCount[k][3] += 1;
                                        if (k > 1)
                                        {
                                            whichFunnel[k][3].X -= ballTexture.Width / 4;

                                        }
                                        else
                                        {
                                            whichFunnel[k][3].X += ballTexture.Width / 4;
                                        }
                                    }

                                    // Same scoring and bookkeeping as the other match shapes.
                                    GameplayScreen.Score += (100 * GameplayScreen.Doubler);
                                    if (GameplayScreen.pinMax[k] > 0)
                                    {
                                        GameplayScreen.pinMax[k] += -1;
                                    }
                                    GameplayScreen.fourBallsPlay.playSoundFx();

                                    if (ballSpeed > minSpeed)
                                    {
                                        ballSpeed -= slowDownOffset * adSpeed;
                                    }

                                    if (k == randomX.Next(0, 4) && GameplayScreen.Score >= 500)
                                    {
                                        spawnRandomNew = true;
                                    }
                                }

                            }
                            else if (tube2.Count() == 3 && tube2.ToList()[0].ballColor == color[k] &&
                                    tube2.ToList()[1].ballColor == color[k] && tube2.ToList()[2].ballColor == color[k] &&
                                    tube3.ToList()[tube3.Count() - 1].ballColor == color[k])
                            {
                                // Three slope balls plus the most recent run arrival make the
                                // four.
                                tube2.ToList()[0].isVisible = false;
                                TubesToCheck[k] = TubesToCheck[k].Where(n => n != tube2.ToList()[0]).ToList();
                                
                                tube2.ToList()[1].isVisible = false;
                                TubesToCheck[k] = TubesToCheck[k].Where(n => n != tube2.ToList()[1]).ToList();
                                
                                tube2.ToList()[2].isVisible = false;
                                TubesToCheck[k] = TubesToCheck[k].Where(n => n != tube2.ToList()[2]).ToList();
                                
                                // Three places return to the slope, and the spot moves back three
                                // diagonal steps.
                                whichFunnelCount[k][2] += 3;

                                if (k > 1)
                                {
                                    whichFunnel[k][2].X -= (3 * (0.56f * (ballTexture.Width / 4) + 2));

                                }
                                else
                                {
                                    whichFunnel[k][2].X += (3 * (0.56f * (ballTexture.Width / 4) + 2));
                                }
                                whichFunnel[k][2].Y += (3 * (0.64f * (ballTexture.Height / 4) + 2));

                                // Runs once, removing only the newest run ball.
                                for (int backCount = 1; backCount <= 1; backCount += 1)
                                {
                                    tube3.ToList()[tube3.Count() - backCount].isVisible = false;
                                    TubesToCheck[k] = TubesToCheck[k].Where(n => n != tube3.ToList()[tube3.Count() - backCount]).ToList();
                                    
                                    whichFunnelCount[k][3] += 1;

                                    if (k > 1)
                                    {
                                        whichFunnel[k][3].X -= ballTexture.Width / 4;

                                    }
                                    else
                                    {
                                        whichFunnel[k][3].X += ballTexture.Width / 4;
                                    }
                                }

                                // Same scoring and bookkeeping as the other match shapes.
                                GameplayScreen.Score += (100 * GameplayScreen.Doubler);

                                if (GameplayScreen.pinMax[k] > 0)
                                {
                                    GameplayScreen.pinMax[k] += -1;
                                }

                                GameplayScreen.fourBallsPlay.playSoundFx();

                                if (ballSpeed > minSpeed)
                                {
                                    ballSpeed -= slowDownOffset * adSpeed;
                                }

                                if (k == randomX.Next(0, 4) && GameplayScreen.Score >= 500)
                                {
                                    spawnRandomNew = true;
                                }
                            }
                        }
                        else if (tube3.Count() > 3)
                        {
                            // With an empty slope, windows of four consecutive run balls in
                            // arrival order are tried.
                            for (int seg3 = 0; seg3 < tube3.Count() - 1; seg3 += 1)
                            {
                                if (seg3 + 3 <= tube3.Count() - 1)
                                {
                                    if (tube3.ToList()[seg3].ballColor == color[k] &&
                                        tube3.ToList()[seg3 + 1].ballColor == color[k] &&
                                        tube3.ToList()[seg3 + 2].ballColor == color[k] &&
                                        tube3.ToList()[seg3 + 3].ballColor == color[k])
                                    {
                                        // Each removal frees a run place and moves the run's
                                        // resting spot one ball width back.
                                        for (int bUpdate = 0; bUpdate <= 3; bUpdate += 1)
                                        {
                                            tube3.ToList()[seg3 + bUpdate].isVisible = false;
                                            TubesToCheck[k] = TubesToCheck[k].Where(n => n != tube3.ToList()[seg3 + bUpdate]).ToList();
                                            whichFunnelCount[k][3] += 1;
                                            if (k > 1)
                                            {
                                                whichFunnel[k][3].X -= ballTexture.Width / 4;

                                            }
                                            else
                                            {
                                                whichFunnel[k][3].X += ballTexture.Width / 4;
                                            }
                                        }
                                        // Same scoring and bookkeeping as the slope matches.
                                        GameplayScreen.Score += (100 * GameplayScreen.Doubler);

                                        if (GameplayScreen.pinMax[k] > 0)
                                        {
                                            GameplayScreen.pinMax[k] += -1;
                                        }

                                        GameplayScreen.fourBallsPlay.playSoundFx();

                                        if (ballSpeed > minSpeed)
                                        {
                                            ballSpeed -= slowDownOffset * adSpeed;
                                        }

                                        if (k == randomX.Next(0, 4) && GameplayScreen.Score >= 500)
                                        {
                                            spawnRandomNew = true;
                                        }

                                        // At most one run match per tube per call.
                                        break;
                                    }
                                }
                            }
                        }
                    }


                }
            }
        }

        /// <summary>
        /// Draws power balls with their own texture and plain balls as the tinted ball texture at
        /// quarter size.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Matches the quarter-size bounds built in the constructors and Update.
            float ballScale = 0.25f;
            Vector2 origin = Vector2.Zero;

            // if there is a power item draw its texture
            if (isPower != -1)
            {
                // Power textures are drawn at full size and untinted, so isPower must be a valid
                // index into the power texture list.
                spriteBatch.Draw(whichPower[ isPower], ballPosition, Color.White);
                return;
            }

            // if there is no power item
            spriteBatch.Draw(ballTexture, ballPosition, null, ballColor, 0, origin,
            ballScale, SpriteEffects.None, 0);

        }




    }
}
