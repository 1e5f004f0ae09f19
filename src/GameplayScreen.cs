/*
 * Runs one play session: the player steers a catch funnel with the gamepad, and a ball scores when
 * it enters the colored funnel that matches its color. LoadContent loads assets, fills Ball's
 * shared static tables and builds the clouds, birds and bricks of every level into one list, each
 * gated by a level range. On each input frame, HandleInput moves the funnel, upDateFunnel clamps
 * it and carries caught balls, and checkCollisions pushes it out of obstacles. Update advances the
 * clock, obstacles, balls, power-ups, music and level-ups, and Draw renders the scene and HUD.
 * UnloadContent empties the static lists that LoadContent fills, so the two must stay paired.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using EasyStorage;




#endregion

namespace funnel
{
    /// <summary>
    /// This screen implements the actual game logic.
    /// </summary>
    class GameplayScreen : GameScreen
    {
        #region Fields




        /// <summary>
        /// Level tracker data indexed by color slot 0 to 3: the pin texture, the number of pins
        /// still shown for that slot, and where that slot's row of pins starts. Update ends a level
        /// once all four pinMax entries are zero, then refills each of them with levelMax.
        /// </summary>
        public static List<Texture2D> pinTexture = new List<Texture2D>();
        public static List<int> pinMax = new List<int>();
        public static List<Vector2> pinVector = new List<Vector2>();

        /// <summary>
        /// Seconds that power-up effects last, counted from the moment a power ball spawns rather
        /// than from when it is caught. Update copies this into timeRemaining, and when the count
        /// reaches zero it resets doubler, colorPower and powerToDraw.
        /// </summary>
        private const float timeTilNextpower = 10;
        /// <summary>
        /// Captured in LoadContent right after the mouse is moved to the viewport centre.
        /// </summary>
        private MouseState originalMouseState;

        /// <summary>
        /// Live balls. Update may add balls while it is looping over this list, and balls added
        /// that way are processed in the same pass because the loop re-reads Count. Removing an
        /// invisible ball rebuilds the list instead of editing it in place.
        /// </summary>
        List<Ball> gameBalls = new List<Ball>();
        /// <summary>
        /// Clouds, birds and bricks for every level, built once in LoadContent. Update marks each
        /// entry visible or hidden every frame by comparing the current level with the entry's
        /// LevelVisible and EndLevelVisible range.
        /// </summary>
        List<levelObj> levelObjects = new List<levelObj>();

        /// <summary>
        /// noScoreList holds the burst animations drawn where a ball disappeared; Update drops an
        /// entry once it turns invisible. endAnimation is indexed by position: 0 green, 1 blue, 2
        /// red, 3 yellow sheets, then 4 the power-gone sheet, so the Add order in LoadContent must
        /// not change.
        /// </summary>
        static List<animate> yesScoreList = new List<animate>();
        static List<animate> noScoreList = new List<animate>();
        static List<Texture2D> endAnimation = new List<Texture2D>();

        ContentManager content;
        SpriteFont gameFont;

        Texture2D gameBg1;
        Texture2D catchFunnel;
        Texture2D score360;
        Texture2D time360;
        Texture2D power360;
        Texture2D level360;
        Texture2D levelTracker360;
        Texture2D pTexture;



        /// <summary>
        /// Pins each color slot must clear in a level. It starts at 1, and Update raises it by one
        /// whenever the new level is a multiple of 4, up to a cap of 4.
        /// </summary>
        public static int levelMax;

        Texture2D bf;
        Texture2D gf;
        Texture2D rf;
        Texture2D yf;
        Texture2D cloud;

        Texture2D yellowTexture;
        Texture2D greenTexture;
        Texture2D redTexture;
        Texture2D blueTexture;

        Texture2D powerGone;

        Vector2 cloudPosition = new Vector2(-258, 280);
        Vector2 cloudPosition2 = new Vector2(-258, 280);
        Vector2 cloudPosition3 = new Vector2(-258, 280);
        Vector2 cloudPosition4 = new Vector2(-258, 280);

        /// <summary>
        /// Three background loops. Update chooses one from Ball.BallSpeed and stops the other two
        /// if they are playing.
        /// </summary>
        SoundManager playStartScreen;
        SoundManager playMedScreen;
        SoundManager playFastScreen;

        SoundManager playPowerUp;
        SoundManager catchFunnelSound;
        SoundManager colorFunnelSound;
        SoundManager birdSound;
        SoundManager levelUp;
        SoundManager noGoodSound;
        public static SoundManager fourBallsPlay;
        public static SoundManager clearTubePlay;

        /// <summary>
        /// HUD text positions, recomputed in every Draw so the text stays centred on its panel as
        /// the string width changes.
        /// </summary>
        Vector2 scorePos = new Vector2(0.0f, 0.0f);
        Vector2 timePos = new Vector2(0.0f, 0.0f);
        Vector2 powerPos = new Vector2(0.0f, 0.0f);
        Vector2 levelPos = new Vector2(0.0f, 0.0f);

        /// <summary>
        /// HUD panel positions, laid out once in LoadContent from the viewport's title-safe area.
        /// </summary>
        Vector2 score360Pos = new Vector2(0.0f, 0.0f);
        Vector2 time360Pos = new Vector2(0.0f, 0.0f);
        Vector2 power360Pos = new Vector2(0.0f, 0.0f);
        Vector2 level360Pos = new Vector2(0.0f, 0.0f);
        Vector2 levelTracker360Pos = new Vector2(0.0f, 0.0f);

        /// <summary>
        /// Fixed top-left corners of the green, blue, red and yellow funnels. LoadContent turns
        /// them into the bound rectangles that Update tests each ball against; Draw uses them as
        /// sprite positions.
        /// </summary>
        Vector2 bfPos = new Vector2(171, 363);
        Vector2 gfPos = new Vector2(80, 363);
        Vector2 rfPos = new Vector2(537, 363);
        Vector2 yfPos = new Vector2(630, 363);

        Vector2 bg1 = new Vector2(0.0f, 0.0f);
        Vector2 bg2 = new Vector2(653.0f, 0.0f);
        /// <summary>
        /// tempPos is the funnel position after this input's move, and checkCollisions corrects it
        /// one axis at a time. oldPos is the position before the move and lets checkCollisions tell
        /// whether the funnel crossed an obstacle's top or bottom edge during this step.
        /// </summary>
        Vector2 tempPos = new Vector2(0.0f, 0.0f);
        Vector2 oldPos = new Vector2(0.0f, 0.0f);

        Rectangle bfBound;
        Rectangle gfBound;
        Rectangle rfBound;
        Rectangle yfBound;
        /// <summary>
        /// Width is the funnel texture width and height is the texture height minus 25, both set
        /// once in LoadContent. Only X and Y are refreshed afterwards, by upDateFunnel.
        /// </summary>
        Rectangle catchFunnelBound;

        /// <summary>
        /// Four boxes that approximate the catch funnel's outline for obstacle pushes. There are
        /// 18x18 boxes at the top-left (+3, 0), the top-right (+65, 0) and the bottom centre (+33,
        /// +42), plus a 41x42 box at (+22, 0). LoadContent and upDateFunnel must use identical
        /// offsets, or the boxes drift away from the sprite.
        /// </summary>
        Rectangle funnelSmallOneBound;
        Rectangle funnelSmallTwoBound;
        Rectangle funnelSmallThreeBound;
        Rectangle funnelLargeOneBound;

        /// <summary>
        /// Per-color offsets added to every waypoint of that color's table in LoadContent. For
        /// example, the first green point (39, 495) becomes (115, 395).
        /// </summary>
        public static Vector2 gOffSet = new Vector2(76, -100);
        public static Vector2 bOffSet = new Vector2(70, -100);
        public static Vector2 rOffSet = new Vector2(69, -100);
        public static Vector2 yOffSet = new Vector2(63, -100);
        static Vector2 catchFunnelPos;

        /// <summary>
        /// Static, so these values outlive one screen instance. Each correct funnel entry adds 15
        /// times doubler, and doubler goes back to 1 whenever timeRemaining is zero.
        /// </summary>
        static int score = 0;
        static int doubler = 1;

        /// <summary>
        /// Current level, starting at 1. Update compares it against every level object's range and
        /// against 9, 19 and 15 for speed resets and brick rules.
        /// </summary>
        static int level;

        /// <summary>
        /// Title-safe left and right edges. upDateFunnel uses them to let the funnel hang at most
        /// half its width past either edge.
        /// </summary>
        public static int safeViewleft;
        public static int safeViewRight;
        /// <summary>
        /// Seconds left on the current power-up, clamped at 0. Because it starts at 0, the power
        /// reset in Update runs on every frame until the first power ball spawns.
        /// </summary>
        float timeRemaining;
        /// <summary>
        /// colorPower is -1 or an index from 0 to 3 into Ball.color, and it recolors each newly
        /// spawned ball. powerToDraw is -1 or an index into Ball.WhichPower, and Draw uses it to
        /// pick the HUD icon.
        /// </summary>
        int colorPower = -1;
        int powerToDraw = -1;

        /// <summary>
        /// Play clock assembled from frame times. Draw formats it as m:ss, and it is written to
        /// storage together with a new high score.
        /// </summary>
        string timeConvert;
        int seconds = 0;
        int milliseconds = 0;
        int minutes = 0;

        static Random randomPower = new Random();
        static Random randomStork = new Random();
        Random random = new Random();

        /// <summary>
        /// Milliseconds that make up one clock second in Update.
        /// </summary>
        float interval = 1000f;

        /// <summary>
        /// Phase counters in tenths of a degree for the sine and cosine sway of moving bricks. All
        /// bricks share them, so in one frame every visible moving brick advances the counter by
        /// its own speed. Three bricks with speed 5 move it by 15 per frame.
        /// </summary>
        int xAngle = 0;
        int yAngle = 0;
        int xNegAngle = 0;
        int yNegAngle = 0;

        Random rng = new Random();
        /// <summary>
        /// Scale drawn from [0.5, 0.9). It is shared by every cloud created in LoadContent; Update
        /// draws a new value for each cloud when it wraps.
        /// </summary>
        double scaled;

        static bool gameOver = false;

        /// <summary>
        /// Ranges from 0 to 1 and rises while another screen covers this one. Draw mixes it into
        /// the back-buffer fade.
        /// </summary>
        float pauseAlpha;

        #endregion

        #region Initialization

        /// <summary>
        /// Spawn and exit points passed to every bird entry. Birds move left and wrap back once
        /// they pass the exit X of -80.
        /// </summary>
        Vector2 startPos = new Vector2(830, 251);
        Vector2 tempStartPos = new Vector2(830, 251);          

        Vector2 endPos = new Vector2(0 - 80, 0);                
      
        
        /// <summary>
        /// Constructor.
        /// </summary>
        public GameplayScreen()
        {
            // Fade-in takes 1.5 seconds and fade-out takes 0.5 seconds; Draw reads the progress
            // through TransitionPosition and TransitionAlpha.
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        /// <summary>
        /// These static accessors let code outside this instance read and change session state.
        /// LoadContent resets GameOver, Score and CatchFunnelPos when a new session starts.
        /// </summary>
        public static bool GameOver           
         {
             get { return gameOver; }
             set { gameOver = value; }
         }   

        /// <summary>
        /// ScoreProperty for gameScore
        /// </summary>
        public static int Score
        {
            get { return score; }
            set { score = value; }
        }

        public static int Doubler
        {
            get { return doubler; }
            set { doubler = value; }
        }

        public static Vector2 CatchFunnelPos
        {
            get { return catchFunnelPos; }
            set { catchFunnelPos = value; }
        }

        /// <summary>
        /// The setters replace the whole list, so any reference held to the old list stops seeing
        /// entries this screen adds later.
        /// </summary>
        public static List<animate> YesScoreList
        {
            get { return yesScoreList; }
            set { yesScoreList = value; }
        }

        public static List<animate> NoScoreList
        {
            get { return noScoreList; }
            set { noScoreList = value; }
        }

        public static List<Texture2D> EndAnimation
        {
            get { return endAnimation; }
            set { endAnimation = value; }
        }

        /// <summary>
        /// Loads every asset, fills the shared static tables, builds all level objects and resets
        /// session state. The static lists it appends to are emptied only by UnloadContent. Calling
        /// it twice without unloading would therefore duplicate entries and shift the indices that
        /// Update and Draw read, such as endAnimation[4] and Ball.WhichPower[powerToDraw].
        /// </summary>
        public override void LoadContent()
        {
           
            // Created only once per instance, so a reload reuses the same manager, which
            // UnloadContent then unloads.
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }

            // Moves the mouse to the viewport centre before reading its state, so
            // originalMouseState records that centred position.
            Mouse.SetPosition(ScreenManager.GraphicsDevice.Viewport.Width / 2,
                                      ScreenManager.GraphicsDevice.Viewport.Height / 2);

            originalMouseState = Mouse.GetState();
         
            gameFont = content.Load<SpriteFont>("menufont");

            greenTexture = content.Load<Texture2D>("greenaniBallSheet");
            blueTexture = content.Load<Texture2D>("blueaniBallSheet");
            redTexture = content.Load<Texture2D>("redaniBallSheet");
            yellowTexture = content.Load<Texture2D>("yellowaniBallSheet");
            powerGone = content.Load<Texture2D>("powerGone");
            
            // The position in this list is the lookup key: Update takes indices 0 to 3 for the
            // green, blue, red and yellow bursts and index 4 for a spent power ball.
            endAnimation.Add(greenTexture);
            endAnimation.Add(blueTexture);
            endAnimation.Add(redTexture);
            endAnimation.Add(yellowTexture);
            endAnimation.Add(powerGone);



            // An invisible placeholder. Update removes invisible entries, so this one is discarded
            // on the first active frame.
            noScoreList.Add(new animate(endAnimation[0], 10, 80, true));        //new animation for bad hits
            noScoreList[noScoreList.Count - 1].IsVisible = false;


            gameBg1 = content.Load<Texture2D>("gameScreen360");
            score360 = content.Load<Texture2D>("score360");
            time360 = content.Load<Texture2D>("time360");
            power360 = content.Load<Texture2D>("power360");
            level360 = content.Load<Texture2D>("level360");
            levelTracker360 = content.Load<Texture2D>("levelTracker");

            // The safe-area edges are kept in statics because upDateFunnel clamps the funnel
            // against them on every move.
            safeViewRight = ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.Right;
            safeViewleft = ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.Left;

            score360Pos = new Vector2(ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.Left, ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.Top);
            // The power panel sits left of the safe-area centre by one and a third of its own
            // width. For a safe area from 64 to 1216 (centre 640) and a width of 90, its X is 640
            // - (90 + 30) = 520. The level panel mirrors it to the right at 640 + 30.
            power360Pos = new Vector2(((safeViewRight - safeViewleft) / 2 + safeViewleft) - (power360.Width + (power360.Width / 3)), ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.Top);
            time360Pos = new Vector2(ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.Right - time360.Width, ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.Top);
            level360Pos = new Vector2(((safeViewRight - safeViewleft) / 2 + safeViewleft) + (power360.Width / 3), ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.Top);
            // The tracker is centred horizontally on the safe area, so its middle lines up with
            // the midpoint between the power and level panels.
            levelTracker360Pos = new Vector2(((safeViewRight - safeViewleft) / 2 + safeViewleft) - (levelTracker360.Width / 2), ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.Top);

            catchFunnel = content.Load<Texture2D>("funnel2");
            cloud = content.Load<Texture2D>("largeCloud");

            bf = content.Load<Texture2D>("blueFunnel");
            rf = content.Load<Texture2D>("redFunnel");
            yf = content.Load<Texture2D>("yellowFunnel");
            gf = content.Load<Texture2D>("greenFunnel");

            // Bounds cover each whole funnel texture at its fixed position. Update tests ball
            // bounds against these, checking green, blue, red and yellow in that order.
            bfBound = new Rectangle((int)bfPos.X, (int)bfPos.Y, bf.Width, bf.Height);
            rfBound = new Rectangle((int)rfPos.X, (int)rfPos.Y, rf.Width, rf.Height);
            yfBound = new Rectangle((int)yfPos.X, (int)yfPos.Y, yf.Width, yf.Height);
            gfBound = new Rectangle((int)gfPos.X, (int)gfPos.Y, gf.Width, gf.Height);

            catchFunnelPos = new Vector2(357, 270);
            // The catch funnel starts at (357, 270). Its ball-catching rectangle is 25 px shorter
            // than the texture, so contact near the bottom edge does not count as a catch.
            catchFunnelBound = new Rectangle((int)catchFunnelPos.X, (int)catchFunnelPos.Y, catchFunnel.Width, catchFunnel.Height - 25);

            // Initial placement of the outline boxes, using the same offsets that upDateFunnel
            // reapplies after every move.
            funnelSmallOneBound = new Rectangle((int)catchFunnelPos.X + 3, (int)catchFunnelPos.Y, 18, 18);
            funnelSmallTwoBound = new Rectangle((int)catchFunnelPos.X + 65, (int)catchFunnelPos.Y, 18, 18);
            funnelSmallThreeBound = new Rectangle((int)catchFunnelPos.X + 33, (int)catchFunnelPos.Y + 42, 18, 18);
            funnelLargeOneBound = new Rectangle((int)catchFunnelPos.X + 22, (int)catchFunnelPos.Y, 41, 42);

            Ball.BallTexture = content.Load<Texture2D>("ball_XBOX");

            Ball.DoublePower = content.Load<Texture2D>("timesTwo");
            Ball.OneColorPower = content.Load<Texture2D>("colors");
            Ball.SlowPower = content.Load<Texture2D>("slow");
            Ball.ClearPower = content.Load<Texture2D>("empty");
            Ball.ClearPowerBall = content.Load<Texture2D>("clearTubeBall");

            // The list index equals a ball's IsPower value: 0 double, 1 one-color, 2 slow, 3
            // clear, 4 the clear ball. Update stores IsPower in powerToDraw, and Draw indexes this
            // list with it.
            Ball.WhichPower.Add(Ball.DoublePower);
            Ball.WhichPower.Add(Ball.OneColorPower);
            Ball.WhichPower.Add(Ball.SlowPower);
            Ball.WhichPower.Add(Ball.ClearPower);
            Ball.WhichPower.Add(Ball.ClearPowerBall);

            // Four waypoints for the green table, each shifted by gOffSet. Blue, red and yellow
            // follow the same four-point pattern with their own offsets.
            Ball.GFunnel = new Vector2[] { new Vector2(39 + gOffSet.X, 495 + gOffSet.Y), 
                                            new Vector2(39 + gOffSet.X, 516 + gOffSet.Y), 
                                            new Vector2(94 + gOffSet.X, 579 + gOffSet.Y),
                                            new Vector2(230 + gOffSet.X, 579 + gOffSet.Y)

                                                                    };

            // WhichFunnel and WhichFunnelCount receive green, blue, red and yellow in that order.
            // Update uses the same order when it sets IsInTube to 0, 1, 2 or 3.
            Ball.WhichFunnel.Add(Ball.GFunnel);

            // A four-entry int array that parallels the four waypoints of the same color. Each
            // color's count array is added to WhichFunnelCount right after its waypoints are added
            // to WhichFunnel.
            Ball.GFunnelCount = new int[] { 10, 10, 6,9};

            Ball.WhichFunnelCount.Add(Ball.GFunnelCount);

            Ball.BFunnel = new Vector2[] { new Vector2(138 + bOffSet.X, 495 + bOffSet.Y), 
                                            new Vector2(138 + bOffSet.X, 516 + bOffSet.Y), 
                                            new Vector2(172 + bOffSet.X, 557 + bOffSet.Y),
                                            new Vector2(308 + bOffSet.X, 557 + bOffSet.Y),

                                                                    };

            Ball.WhichFunnel.Add(Ball.BFunnel);

            Ball.BFunnelCount = new int[] { 10, 10, 4,9 };

            Ball.WhichFunnelCount.Add(Ball.BFunnelCount);

            Ball.RFunnel = new Vector2[] { new Vector2(503 + rOffSet.X, 495 + rOffSet.Y), 
                                            new Vector2(503 + rOffSet.X, 516 + rOffSet.Y), 
                                            new Vector2(468 + rOffSet.X, 557 + rOffSet.Y),
                                            new Vector2(333 + rOffSet.X, 557 + rOffSet.Y),

                                                                    };

            Ball.WhichFunnel.Add(Ball.RFunnel);

            Ball.RFunnelCount = new int[] { 10, 10,4,9 };

            Ball.WhichFunnelCount.Add(Ball.RFunnelCount);

            Ball.YFunnel = new Vector2[] { new Vector2(601 + yOffSet.X, 495 + yOffSet.Y), 
                                            new Vector2(601 + yOffSet.X, 516 + yOffSet.Y), 
                                            new Vector2(547 + yOffSet.X, 579 + yOffSet.Y),
                                            new Vector2(411 + yOffSet.X, 579 + yOffSet.Y),

                                                                    };

            Ball.WhichFunnel.Add(Ball.YFunnel);

            Ball.YFunnelCount = new int[] { 10, 10, 6,9 };

            Ball.WhichFunnelCount.Add(Ball.YFunnelCount);

            // Adds the tube contents in the same green, blue, red, yellow order as WhichFunnel.
            Ball.TubesToCheck.Add(Ball.BallsInGreenTube);
            Ball.TubesToCheck.Add(Ball.BallsInBlueTube);
            Ball.TubesToCheck.Add(Ball.BallsInRedTube);
            Ball.TubesToCheck.Add(Ball.BallsInYellowTube);

            // Starting tuning for Ball. A speed of 0.5 selects the slow music range in Update, and
            // MaxSpeed also scales how far the funnel moves per input in HandleInput. Update
            // raises MaxSpeed at level-ups and restores these values at levels 9 and 19.
            Ball.BallSpeed = 0.5f;
            Ball.AdSpeed = .0125f;
            Ball.MaxSpeed = 1.5f;
            Ball.MinSpeed = 1.0f;
            Ball.SlowDownOffset = 4.5f;
            Ball.SpawnPower = true;

            // The three background loops. Update starts and stops them according to Ball.BallSpeed
            // and calls checkVolume on whichever one is playing.
            playStartScreen = new SoundManager(content.Load<SoundEffect>("start"), true, true, 0.1f);
            playMedScreen = new SoundManager(content.Load<SoundEffect>("med"), true, true, 0.1f);
            playFastScreen = new SoundManager(content.Load<SoundEffect>("fast"), true, true, 0.1f);

            // One-shot effects. Every call to play one is guarded by
            // OptionsMenuScreen.getSoundFx().
            playPowerUp = new SoundManager(content.Load<SoundEffect>("powerUp"), true, false, 0.2f);
            catchFunnelSound = new SoundManager(content.Load<SoundEffect>("enterCatchFunnel"), true, false, 0.5f);
            colorFunnelSound = new SoundManager(content.Load<SoundEffect>("enterColoredFunnel"), true, false, 0.5f);
            birdSound = new SoundManager(content.Load<SoundEffect>("bird"), true, false, 0.2f);
            levelUp = new SoundManager(content.Load<SoundEffect>("levelUp"), true, false, 0.2f);
            noGoodSound = new SoundManager(content.Load<SoundEffect>("hitGround"), true, false, 0.3f);
            fourBallsPlay = new SoundManager(content.Load<SoundEffect>("4Balls"), true, false, 0.2f);
            clearTubePlay = new SoundManager(content.Load<SoundEffect>("disappearClear"), true, false, 0.2f);

            // Maps NextDouble's [0, 1) onto [0.5, 0.9). For example, 0.25 gives 0.25 * 0.4 + 0.5 =
            // 0.6.
            scaled = rng.NextDouble() * (0.9 - 0.5) + 0.5;

            // level one

            levelObjects.Add(new levelObj(false, content.Load<Texture2D>("largeCloud"), new Vector2(-258, 0), 0, 0, false, 0, 0, 0, 0,
                                          new Vector2(-258, 0), new Vector2(753, 0), true, false, true, 1, 0,  2, 8, true, false, 0, true, 0, new Vector2((float)scaled, (float)scaled)));       //cloud

            levelObjects.Add(new levelObj(false, content.Load<Texture2D>("largeCloud"), new Vector2(-258, 0), 0, 0, false, 0, 0, 0, 0,
                                          new Vector2(-258, 0), new Vector2(753, 0), true, false, true, 1, 0, 3, 8, true, false, 0, true, 0, new Vector2((float)scaled, (float)scaled)));       //cloud
            levelObjects.Add(new levelObj(false, content.Load<Texture2D>("largeCloud"), new Vector2(-258, 0), 0, 0, false, 0, 0, 0, 0,
                                          new Vector2(-258, 0), new Vector2(753, 0), true, false, true, 1, 0, 4, 8, true, false, 0, true, 0, new Vector2((float)scaled, (float)scaled)));       //cloud
            levelObjects.Add(new levelObj(false, content.Load<Texture2D>("largeCloud"), new Vector2(-258, 0), 0, 0, false, 0, 0, 0, 0,
                                          new Vector2(-258, 0), new Vector2(753, 0), true, false, true, 1, 0, 5, 8, true, false, 0, true, 0, new Vector2((float)scaled, (float)scaled)));       //cloud

            // Birds use the stork sprite sheet and fly from startPos toward endPos. Update checks
            // them against balls and the funnel only while the current level is inside each bird's
            // range.
            levelObjects.Add(new levelObj(true, content.Load<Texture2D>("storkSheet"), tempStartPos, 6, 80, false, 20, 20, 20, 20,
                                          startPos, endPos, true, false, true, 1, 0, 6, 8, true, false, 1, false, 0, tempStartPos));       //bird
            levelObjects.Add(new levelObj(true, content.Load<Texture2D>("storkSheet"), tempStartPos, 6, 80, false, 20, 20, 20, 20,
                                          startPos, endPos, true, false, true, 1, 0, 7, 8, true, false, 1, false, 0, tempStartPos));       //bird
            levelObjects.Add(new levelObj(true, content.Load<Texture2D>("storkSheet"), tempStartPos, 6, 80, false, 20, 20, 20, 20,
                                          startPos, endPos, true, false, true, 1, 0, 8, 8, true, false, 1, false, 0, tempStartPos));       //bird



            //testing

            levelObjects.Add(new levelObj(false, content.Load<Texture2D>("brick"), new Vector2(366, 280), 0, 0,true,0,0,0,0,
                                          new Vector2(0, 0), new Vector2(0, 0), false, false, false,0,0,9,15,true,false,2,false,0,new Vector2(0,0)));       //test movement 1

            // Static bricks listed under testing. Update only moves bricks whose MovesX or MovesY
            // flag is set.
            levelObjects.Add(new levelObj(false, content.Load<Texture2D>("brick"), new Vector2(366, 186), 0, 0, true, 0, 0, 0, 0,
                                          new Vector2(0, 0), new Vector2(0, 0), false, false, false, 0, 0, 10, 15,true, false, 2, false, 0, new Vector2(0, 0)));       //test movement 1

            levelObjects.Add(new levelObj(false, content.Load<Texture2D>("brick"), new Vector2(647, 186), 0, 0, true, 0, 0, 0, 0,
                                          new Vector2(0, 0), new Vector2(0, 0), false, false, false, 0, 0, 11, 15, true, false, 2, false, 0, new Vector2(0, 0)));       //test movement 1

            levelObjects.Add(new levelObj(false, content.Load<Texture2D>("brick"), new Vector2(80, 186), 0, 0, true, 0, 0, 0, 0,
                                          new Vector2(0, 0), new Vector2(0,0), false, false, false, 0, 0, 11, 15, true, false, 2, false, 0, new Vector2(0, 0)));       //test movement 1

            // level two

            levelObjects.Add(new levelObj(false, content.Load<Texture2D>("largeCloud"), new Vector2(-258, 0), 0,0, false, 0, 0, 0, 0,
                                          new Vector2(-258, 0), new Vector2(753, 0), true, false, true, 1, 0, 12, 18, true, false, 0, true, 0, new Vector2((float)scaled, (float)scaled)));       //cloud
            levelObjects.Add(new levelObj(false, content.Load<Texture2D>("largeCloud"), new Vector2(-258, 0), 0, 0, false, 0, 0, 0, 0,
                                          new Vector2(-258, 0), new Vector2(753, 0), true, false, true, 1, 0, 13, 18, true, false, 0, true, 0,new Vector2((float)scaled,(float)scaled)));       //cloud
            levelObjects.Add(new levelObj(false, content.Load<Texture2D>("largeCloud"), new Vector2(-258, 0), 0, 0, false, 0, 0, 0, 0,
                                          new Vector2(-258, 0), new Vector2(753, 0), true, false, true, 1, 0, 14, 18, true, false, 0, true, 0, new Vector2((float)scaled, (float)scaled)));       //cloud
            levelObjects.Add(new levelObj(false, content.Load<Texture2D>("largeCloud"), new Vector2(-258, 0), 0, 0, false, 0,0,0,0,
                                          new Vector2(-258, 0), new Vector2(753, 0), true, false, true, 1, 0, 15, 18, true, false, 0, true, 0, new Vector2((float)scaled, (float)scaled)));       //cloud

            // Level-two bricks. Their start and end points differ only in Y.
            levelObjects.Add(new levelObj(false, content.Load<Texture2D>("brick"), new Vector2(366, 280), 0, 0, true, 0, 0, 0, 0,
                                          new Vector2(366, 280), new Vector2(366, 360), false, true, false, 0, 0, 16, 18, true, false, 2, false, 0, new Vector2(0, 0)));       //test movement 1

            levelObjects.Add(new levelObj(false, content.Load<Texture2D>("brick"), new Vector2(366, 186), 0, 0, true, 0, 0, 0, 0,
                                          new Vector2(366, 186), new Vector2(366, 266), false, true, false, 0, 0, 16, 18, true, false, 2, false, 0, new Vector2(0, 0)));       //test movement 1

            levelObjects.Add(new levelObj(false, content.Load<Texture2D>("brick"), new Vector2(647, 186), 0, 0, true, 0, 0, 0, 0,
                                          new Vector2(647, 186), new Vector2(647, 266), false, true, false, 0, 0, 16, 18, true, false, 2, false, 0, new Vector2(0, 0)));       //test movement 1

            levelObjects.Add(new levelObj(false, content.Load<Texture2D>("brick"), new Vector2(80, 186), 0, 0, true, 0, 0, 0, 0,
                                          new Vector2(80, 186), new Vector2(80, 186), false, true, false, 0, 0, 16, 18, true, false, 2, false, 0, new Vector2(0, 0)));       //test movement 1


            levelObjects.Add(new levelObj(true, content.Load<Texture2D>("storkSheet"), tempStartPos, 6, 80, false, 20, 20, 20, 20,
                                          startPos, endPos, true, false, true, 1, 0, 16, 18, true, false, 1, false, 0, tempStartPos));       //bird
            levelObjects.Add(new levelObj(true, content.Load<Texture2D>("storkSheet"), tempStartPos, 6, 80, false, 20, 20, 20, 20,
                                          startPos, endPos, true, false, true, 1, 0, 17, 18, true, false, 1, false, 0, tempStartPos));       //bird
            levelObjects.Add(new levelObj(true, content.Load<Texture2D>("storkSheet"), tempStartPos, 6, 80, false, 20, 20, 20, 20,
                                          startPos, endPos, true, false, true, 1, 0, 18, 18, true, false, 1, false, 0, tempStartPos));       //bird

            //level three

            levelObjects.Add(new levelObj(false, content.Load<Texture2D>("brick"), new Vector2(366, 186), 0, 0, true, 0, 0, 0, 0,
                                          new Vector2(366, 186), new Vector2(366, 160), false, true, false, 0, 5, 19, 19, true, false, 2, false, 0, new Vector2(0, 0)));       //test movement 2

            levelObjects.Add(new levelObj(false, content.Load<Texture2D>("brick"), new Vector2(180, 186), 0, 0, true, 0, 0, 0, 0,
                                          new Vector2(180, 186), new Vector2(280, 266), true, false, false, 5, 0, 20, 20, true, false, 2, false, 0, new Vector2(0, 0)));       //test movement 2

            levelObjects.Add(new levelObj(false, content.Load<Texture2D>("brick"), new Vector2(547, 186), 0, 0, true, 0, 0, 0, 0,
                                          new Vector2(547, 186), new Vector2(647, 266), true, false, false, 5, 0, 20, 20, true, false, 2, false, 0, new Vector2(0, 0)));       //test movement 2

            levelObjects.Add(new levelObj(false, content.Load<Texture2D>("brick"), new Vector2(180, 186), 0, 0, true, 0, 0, 0, 0,
                                          new Vector2(180, 186), new Vector2(180, 260), false, true, false, 0, 5, 21, 21, true, false, 2, false, 0, new Vector2(0, 0)));       //test movement 2

            levelObjects.Add(new levelObj(false, content.Load<Texture2D>("brick"), new Vector2(547, 186), 0, 0, true, 0, 0, 0, 0,
                                          new Vector2(647, 186), new Vector2(647, 360), false, true, false, 0, 5, 21, 21, true, false, 2, false, 0, new Vector2(0, 0)));       //test movement 2

            levelObjects.Add(new levelObj(false, content.Load<Texture2D>("brick"), new Vector2(366, 186), 0, 0, true, 0, 0, 0, 0,
                                          new Vector2(366, 186), new Vector2(366, 300), false, true, false, 0, 5, 22, 22, true, false, 2, false, 0, new Vector2(0, 0)));       //test movement 2

            levelObjects.Add(new levelObj(false, content.Load<Texture2D>("brick"), new Vector2(180, 186), 0, 0, true, 0, 0, 0, 0,
                                          new Vector2(180, 186), new Vector2(280, 266), true, false, false, 5, 0, 22, 22, true, false, 2, false, 0, new Vector2(0, 0)));       //test movement 2

            levelObjects.Add(new levelObj(false, content.Load<Texture2D>("brick"), new Vector2(547, 186), 0, 0, true, 0, 0, 0, 0,
                                          new Vector2(547, 186), new Vector2(647, 266), true, false, false, -5, 0, 22, 22, true, false, 2, false, 0, new Vector2(0, 0)));       //test movement 2


            // Update handles a negative XSpeed or YSpeed by swaying the brick with the separate
            // xNegAngle or yNegAngle counter instead of the positive one.
            levelObjects.Add(new levelObj(false, content.Load<Texture2D>("brick"), new Vector2(366, 186), 0, 0, true, 0, 0, 0, 0,
                                          new Vector2(366, 186), new Vector2(366, 300), false, true, false, 0, 5, 23, 50, true, false, 2, false, 0, new Vector2(0, 0)));       //test movement 3

            levelObjects.Add(new levelObj(false, content.Load<Texture2D>("brick"), new Vector2(180, 130), 0, 0, true, 0, 0, 0, 0,
                                          new Vector2(180, 186), new Vector2(180,200), false, true, false, 0, -5, 23, 50, true, false, 2, false, 0, new Vector2(0, 0)));       //test movement 3

            levelObjects.Add(new levelObj(false, content.Load<Texture2D>("brick"), new Vector2(547, 130), 0, 0, true, 0, 0, 0, 0,
                                          new Vector2(647, 186), new Vector2(647, 300), false, true, false, 0, -5, 23, 50, true, false, 2, false, 0, new Vector2(0, 0)));       //test movement 3


            // Level-three clouds. They are built like the earlier clouds but use a later level
            // range.
            levelObjects.Add(new levelObj(false, content.Load<Texture2D>("largeCloud"), new Vector2(-258, 0), 0, 0, false, 0, 0, 0, 0,
                                          new Vector2(-258, 0), new Vector2(753, 0), true, false, true, 1, 0, 24, 50, true, false, 0, true, 0, new Vector2((float)scaled, (float)scaled)));       //cloud
            levelObjects.Add(new levelObj(false, content.Load<Texture2D>("largeCloud"), new Vector2(-258, 0), 0, 0, false, 0, 0, 0, 0,
                                          new Vector2(-258, 0), new Vector2(753, 0), true, false, true, 1, 0, 25, 50, true, false, 0, true, 0, new Vector2((float)scaled, (float)scaled)));       //cloud
            levelObjects.Add(new levelObj(false, content.Load<Texture2D>("largeCloud"), new Vector2(-258, 0), 0, 0, false, 0, 0, 0, 0,
                                          new Vector2(-258, 0), new Vector2(753, 0), true, false, true, 1, 0, 26, 50, true, false, 0, true, 0, new Vector2((float)scaled, (float)scaled)));       //cloud
            levelObjects.Add(new levelObj(false, content.Load<Texture2D>("largeCloud"), new Vector2(-258, 0), 0, 0, false, 0, 0, 0, 0,
                                          new Vector2(-258, 0), new Vector2(753, 0), true, false, true, 1, 0, 27, 50, true, false, 0, true, 0, new Vector2((float)scaled, (float)scaled)));       //cloud

            levelObjects.Add(new levelObj(true, content.Load<Texture2D>("storkSheet"), tempStartPos, 6, 80, false, 20, 20, 20, 20,
                                          startPos, endPos, true, false, true, 1, 0, 28, 50, true, false, 1, false, 0, tempStartPos));       //bird
            levelObjects.Add(new levelObj(true, content.Load<Texture2D>("storkSheet"), tempStartPos, 6, 80, false, 20, 20, 20, 20,
                                          startPos, endPos, true, false, true, 1, 0, 29, 50, true, false, 1, false, 0, tempStartPos));       //bird
            levelObjects.Add(new levelObj(true, content.Load<Texture2D>("storkSheet"), tempStartPos, 6, 80, false, 20, 20, 20, 20,
                                          startPos, endPos, true, false, true, 1, 0, 29, 50, true, false, 1, false, 0, tempStartPos));       //bird
                                    

            // Resets per-session state held in statics and fields, because those values survive
            // from any earlier session on this or another instance.
            gameBalls.Add(new Ball());
            GameOver = false;
            Score = 0;
            pauseAlpha = 0f;
            

            // Level-up logic in Update assumes play begins at level 1 with one pin per color.
            level = 1;

            levelMax = 1;

            // Restarts every brick's sway phase so moving bricks begin from their start offset.
            xAngle = 0;
            yAngle = 0;
            xNegAngle = 0;
            yNegAngle = 0;

           

            pTexture = content.Load<Texture2D>("trackerPin");
            // Four tracker slots, each starting with levelMax pins (1). Update refills all four
            // with levelMax after every level-up.
            for (int t = 0; t < 4; t++)
            {
                pinTexture.Add(content.Load<Texture2D>("trackerPin"));
                pinMax.Add(levelMax);
            }

            // Lays the tracker pins out as a 2x2 grid around the tracker's horizontal centre:
            // slots 0 and 1 on the upper row (Y + 8), slots 2 and 3 on the lower row (Y + 33),
            // with left columns at centre - 40 and right columns at centre + 5.
            pinVector.Add(new Vector2(levelTracker360Pos.X + (levelTracker360.Width / 2) - 40, levelTracker360Pos.Y + 8));
            pinVector.Add(new Vector2(levelTracker360Pos.X + (levelTracker360.Width / 2) + 5, levelTracker360Pos.Y + 8));
            pinVector.Add(new Vector2(levelTracker360Pos.X + (levelTracker360.Width / 2) - 40, levelTracker360Pos.Y + 33));
            pinVector.Add(new Vector2(levelTracker360Pos.X + (levelTracker360.Width / 2) + 5, levelTracker360Pos.Y + 33));


                       
            // Prevents the time spent loading from reaching the first Update as one long frame,
            // which would jump the clock and the power timer.
            ScreenManager.Game.ResetElapsedTime();

            
            
        }
        /// <summary>
        /// Unloads the content.
        /// </summary>
        public override void UnloadContent()
        {
            // Unloads every asset loaded through this screen's ContentManager, then empties the
            // static tables so the next LoadContent starts them from scratch.
            content.Unload();

            // Each loop body runs at most once, because Clear empties the list the loop counts. An
            // empty list is skipped entirely, and the outcome matches a plain Clear.
            for (int n = 0; n < gameBalls.Count; n++)
            {
                gameBalls.Clear();
            }
            for (int n = 0; n < Ball.WhichFunnel.Count; n++)
            {
                Ball.WhichFunnel.Clear();
            }
            for (int m = 0; m < Ball.WhichFunnelCount.Count; m++)
            {
                Ball.WhichFunnelCount.Clear();
            }

            for (int n = 0; n < Ball.TubesToCheck.Count; n++)
            {
                Ball.TubesToCheck.Clear();
            }
            for (int n = 0; n < Ball.BallsInFunnel.Count; n++)
            {
                Ball.BallsInFunnel.Clear();
            }

            for (int n = 0; n < Ball.BallsInGreenTube.Count; n++)
            {
                Ball.BallsInGreenTube.Clear();
            }
            for (int n = 0; n < Ball.BallsInBlueTube.Count; n++)
            {
                Ball.BallsInBlueTube.Clear();
            }
            for (int n = 0; n < Ball.BallsInRedTube.Count; n++)
            {
                Ball.BallsInRedTube.Clear();
            }
            for (int n = 0; n < Ball.BallsInYellowTube.Count; n++)
            {
                Ball.BallsInYellowTube.Clear();
            }
            for (int n = 0; n < Ball.WhichPower.Count; n++)
            {
                Ball.WhichPower.Clear();
            }

            // These lists are indexed by position, so clearing them here lets the next LoadContent
            // rebuild them in the expected order.
            endAnimation.Clear();
            NoScoreList.Clear();
            yesScoreList.Clear();

            levelObjects.Clear();

            pinMax.Clear();
            pinTexture.Clear();
            pinVector.Clear();
            

        }



        /// <summary>
        /// Runs when the high-score message box raises Quit, and adds the end-game screen for the
        /// same controlling player.
        /// </summary>
        void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new endGameScreen(), ControllingPlayer);
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates the state of the game. This method checks the GameScreen.IsActive
        /// property, so the game will stop updating when the pause menu is active,
        /// or if you tab away to a different application.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {

            // Passes false for coveredByOtherScreen so the base class does not transition this
            // screen off while the pause menu is shown over it. The real flag is still used below
            // to fade the scene.
            base.Update(gameTime, otherScreenHasFocus, false);

            // The fade moves by 1/32 per update, so going from clear to fully dimmed, or back,
            // takes 32 updates.
            if (coveredByOtherScreen)
                pauseAlpha = Math.Min(pauseAlpha + (1f / 32f), 1);
            else
                pauseAlpha = Math.Max(pauseAlpha - (1f / 32f), 0);

            
            // IsActive is false while another screen holds focus, so play freezes under menus and
            // message boxes.
            if (IsActive)
            {
                if (GameOver)
                {
                    // A new high score is recorded only outside trial mode. Otherwise the end
                    // screen is shown directly.
                    if (Score > Global.highScore && Guide.IsTrialMode == false)          
                    {

                        // Global.highScore is updated only when the save device is ready. The
                        // message box below is shown in either case.
                        if (Global.SaveDevice.IsReady)
                        {
                            Global.highScore = Score;
                            Global.SaveDevice.SaveAsync(
Global.containerName,
Global.fileName_game,
delegate(System.IO.Stream stream)
{
    // Writes four lines in this order: score, level, minutes and seconds. Anything reading the
    // file back must use the same order.
    using (StreamWriter sw = new StreamWriter(stream))
    {
        sw.WriteLine(Score);
        sw.WriteLine(level);
        sw.WriteLine(minutes);
        sw.WriteLine(seconds);
    }
});
                        }
                        // Once the player dismisses this box, its Quit event runs
                        // ConfirmQuitMessageBoxAccepted, which leads to the end-game screen.
                        highScoreMessageBox confirmQuitMessageBox = new highScoreMessageBox("highScore");
                        confirmQuitMessageBox.Quit += new EventHandler<PlayerIndexEventArgs>(ConfirmQuitMessageBoxAccepted);


                        ScreenManager.AddScreen(confirmQuitMessageBox, ControllingPlayer);
                    }
                    else
                    {
                        ScreenManager.AddScreen(new endGameScreen(), ControllingPlayer);
                    }
                    // ControllingPlayer must have a value here, since .Value on an empty nullable
                    // throws. A purchase offer opens only for a signed-in gamer with purchase
                    // rights while the Guide is closed.
                    var ControllingGamer = Gamer.SignedInGamers[ControllingPlayer.Value];
                    if ((ControllingGamer != null)
                      && (ControllingGamer.Privileges.AllowPurchaseContent)
                      && (Guide.IsVisible == false)
                    )
                    {
                        // GuideAlreadyVisibleException is caught and ignored, so if the Guide
                        // opens between the check above and this call, the offer is simply
                        // skipped.
                        try
                        {
                            Guide.ShowMarketplace(ControllingPlayer.Value);
                        }
                        catch (GuideAlreadyVisibleException)
                        {

                        }
                    }
                }
                else
                {
                    // Selects one loop by speed band: [0.5, 1.0) for start, [1.0, 1.5] for medium,
                    // above 1.5 for fast. The other two are stopped before checkInstance handles
                    // the chosen one. Below 0.5 no band matches, but the level-up and slow-power
                    // code keep the speed at 0.5 or higher.
                    if (Ball.BallSpeed >= 0.5f && Ball.BallSpeed < 1.0f)
                    {
                        if (playMedScreen.SoundInstance.State == SoundState.Playing)
                        {
                            playMedScreen.stopInstance();
                        }
                        if (playFastScreen.SoundInstance.State == SoundState.Playing)
                        {
                            playFastScreen.stopInstance();
                        }
                        playStartScreen.checkInstance();
                    }
                    else if (Ball.BallSpeed >= 1.0f && Ball.BallSpeed <= 1.5f)
                    {
                        if (playStartScreen.SoundInstance.State == SoundState.Playing)
                        {
                            playStartScreen.stopInstance();
                        }
                        if (playFastScreen.SoundInstance.State == SoundState.Playing)
                        {
                            playFastScreen.stopInstance();
                        }
                        playMedScreen.checkInstance();
                    }
                    else if (Ball.BallSpeed > 1.5f)
                    {
                        if (playStartScreen.SoundInstance.State == SoundState.Playing)
                        {
                            playStartScreen.stopInstance();
                        }
                        if (playMedScreen.SoundInstance.State == SoundState.Playing)
                        {
                            playMedScreen.stopInstance();
                        }
                        playFastScreen.checkInstance();
                    }
                    // Volume is adjusted only on loops that are currently playing.
                    if (playStartScreen.SoundInstance.State == SoundState.Playing)
                    {
                        playStartScreen.checkVolume();
                    }
                    if (playMedScreen.SoundInstance.State == SoundState.Playing)
                    {
                        playMedScreen.checkVolume();
                    }
                    if (playFastScreen.SoundInstance.State == SoundState.Playing)
                    {
                        playFastScreen.checkVolume();
                    }

                    // A level is finished once every color's pin counter has reached zero.
                    if (pinMax[0] == 0 && pinMax[1] == 0 && pinMax[2] == 0 && pinMax[3] == 0)
                    {
                        level += 1;
                        // MaxSpeed grows by 0.05 per level while it is at or below 2.0, so it can
                        // end just above 2.0. HandleInput multiplies funnel movement by it as
                        // well.
                        if (Ball.MaxSpeed <= 2.0f)
                        {
                            Ball.MaxSpeed += .05f;
                        }
                        // At levels 9 and 19, all three speed values return to their starting
                        // settings before the halving below.
                        if (level == 9 || level == 19)
                        {
                            Ball.BallSpeed = 0.5f;
                            Ball.AdSpeed = .0125f;
                            Ball.MaxSpeed = 1.5f;

                        }
                        // Halves the ball speed with a floor of 0.5. For example, 1.4 becomes 0.7
                        // and 0.8 becomes 0.5, which also moves the music back to a slower band.
                        Ball.BallSpeed = Math.Max(0.5f, (Ball.BallSpeed - (Ball.BallSpeed * 0.5f)));                //prevent negative values
                        if (OptionsMenuScreen.getSoundFx() == true)
                        {
                            levelUp.playSoundFx();
                        }
                        // Refills the pins from the current levelMax before it may rise. On
                        // reaching level 4, the pins are set to 1 and levelMax becomes 2, so two
                        // pins per color are needed only from level 5 on.
                        for (int n = 0; n < 4; n++)
                        {
                            pinMax[n] = levelMax;
                        }

                        // levelMax rises at levels 4, 8 and 12 and stays at 4 from then on.
                        if ((level % 4 == 0) && (levelMax < 4))
                            levelMax += 1;
                    }

                    // The count stops at 0, which is what the per-ball check for timeRemaining ==
                    // 0 relies on.
                    timeRemaining = Math.Max(0, timeRemaining - (float)(gameTime.ElapsedGameTime.TotalSeconds));

                    // Frame time is truncated to whole milliseconds, and any excess is dropped
                    // when a second rolls over. At 60 fps each frame adds 16, so a clock second
                    // takes 63 frames (1008 ms).
                    milliseconds += (int)gameTime.ElapsedGameTime.TotalMilliseconds;

                    if (milliseconds >= interval)
                    {
                        seconds += 1;
                        milliseconds = 0;
                    }
                    if (seconds >= 60)
                    {
                        minutes += 1;
                        seconds = 0;
                    }

                    // Every level object is re-evaluated each frame. Entries outside the current
                    // level's range are hidden, and hidden entries are neither moved, drawn nor
                    // collided with.
                    for (int i = 0; i < levelObjects.Count; i++)
                    {
                        if (level >= levelObjects[i].LevelVisible && level <= levelObjects[i].EndLevelVisible)
                        {
                            levelObjects[i].IsVisible = true;

                            // Bricks sway around AnimationStart with an amplitude of 100 px. Their
                            // bounding rectangle is rebuilt after every move so that ball and
                            // funnel collisions use the new position.
                            if (levelObjects[i].Type == 2)
                            {
                                if (levelObjects[i].MovesY == true)
                                {
                                    Vector2 temp = levelObjects[i].Location;

                                    if (levelObjects[i].YSpeed < 0)
                                    {
                                        // Since sin(-a) = -sin(a), both branches give start.Y -
                                        // 100 sin(|angle|/10 degrees). The only difference is
                                        // which counter they advance. With speed 5, the brick
                                        // reaches 100 px above its start after 180 frames (angle
                                        // 900, that is 90 degrees) and completes a cycle every 720
                                        // frames.
                                        temp.Y = levelObjects[i].AnimationStart.Y + (int)(100 * Math.Sin(MathHelper.ToRadians(0.1f * yNegAngle)));
                                        yNegAngle += levelObjects[i].YSpeed;
                                    }
                                    else
                                    {
                                        temp.Y = levelObjects[i].AnimationStart.Y - (int)(100 * Math.Sin(MathHelper.ToRadians(0.1f * yAngle)));
                                        yAngle += levelObjects[i].YSpeed;
                                    }

                                    levelObjects[i].Location = temp;
                                    levelObjects[i].BoundingRec = new Rectangle((int)temp.X, (int)temp.Y, levelObjects[i].ObjTexture.Width, levelObjects[i].ObjTexture.Height);
                                }

                                if (levelObjects[i].MovesX == true)
                                {
                                    Vector2 temp = levelObjects[i].Location;

                                    if (levelObjects[i].XSpeed < 0)
                                    {
                                        // Cosine starts at 1, so on its first frame a
                                        // positive-speed brick appears 100 px left of
                                        // AnimationStart.X and a negative-speed brick 100 px right
                                        // of it. At an angle of 900 both pass through the start X.
                                        temp.X = levelObjects[i].AnimationStart.X + (int)(100 * Math.Cos(MathHelper.ToRadians(0.1f * xNegAngle)));
                                        xNegAngle += levelObjects[i].XSpeed;
                                    }
                                    else
                                    {
                                        temp.X = levelObjects[i].AnimationStart.X - (int)(100 * Math.Cos(MathHelper.ToRadians(0.1f * xAngle)));
                                        xAngle += levelObjects[i].XSpeed;
                                    }
                                    levelObjects[i].Location = temp;
                                    levelObjects[i].BoundingRec = new Rectangle((int)temp.X, (int)temp.Y, levelObjects[i].ObjTexture.Width, levelObjects[i].ObjTexture.Height);
                                }
                            }
                            // Birds move left by XSpeed each frame. Their animation position and
                            // shrunken bounding box follow the location, and the sprite sheet
                            // advances in levelObjects[i].Update.
                            if (levelObjects[i].Type == 1)
                            {
                                Vector2 temp = levelObjects[i].Location;
                                temp.X -= levelObjects[i].XSpeed;

                                // After passing the exit X, a bird restarts at AnimationStart.X.
                                // If random starts are enabled it gets a new Y in [25, 349], and
                                // in every case a new speed of 1 to 3.
                                if (temp.X < levelObjects[i].AnimationEnd.X)
                                {
                                    temp.X = levelObjects[i].AnimationStart.X;
                                    if (levelObjects[i].IsRandomStartPoint == true)
                                    {
                                        temp.Y = randomPower.Next(25, 350);
                                    }
                                    // A Y between 290 and 310 is moved to 312, so birds do not fly
                                    // through that band.
                                    if (temp.Y >= 290 && temp.Y <= 310)
                                    {
                                        temp.Y = 312;
                                    }
                                    
                                    
                                    
                                    levelObjects[i].XSpeed = randomPower.Next(1, 4);
                                }

                                
                                levelObjects[i].Location = temp;
                                levelObjects[i].Animation.Position = levelObjects[i].Location;
                                // The box is inset by the object's offsets: it starts
                                // XBoundingOffset and YBoundingOffset in from the location and is
                                // narrowed by XWidthBoundingOffset and YHeightBoundingOffset from
                                // the animation frame size.
                                levelObjects[i].BoundingRec = new Rectangle((int)temp.X + levelObjects[i].XBoundingOffset, (int)temp.Y + levelObjects[i].YBoundingOffset, levelObjects[i].Animation.getWidth() - levelObjects[i].XWidthBoundingOffset, levelObjects[i].Animation.getHeight() - levelObjects[i].YHeightBoundingOffset);
                                levelObjects[i].Update(gameTime);
                            }
                            
                            // Clouds drift right and wrap back to AnimationStart.X after passing
                            // AnimationEnd.X. Only their location is updated; their bounding
                            // rectangle stays unchanged.
                            if (levelObjects[i].Type == 0)
                            {
                              Vector2 temp = levelObjects[i].Location;
                              temp.X += levelObjects[i].XSpeed;

                              if (temp.X > levelObjects[i].AnimationEnd.X)
                              {
                                  temp.X = levelObjects[i].AnimationStart.X;

                                  if (levelObjects[i].IsRandomStartPoint == true)
                                  {
                                      temp.Y = randomPower.Next(25, 350);
                                  }
                                 // A wrapping cloud gets a new scale in [0.5, 0.9), so clouds no
                                 // longer share the single value used at load time.
                                 if (levelObjects[i].IsScaled == true)
                                 {
                                     levelObjects[i].Scaled = rng.NextDouble() * (0.9 - 0.5) + 0.5;
                                     levelObjects[i].ScaleObj = new Vector2((float)levelObjects[i].Scaled, (float)levelObjects[i].Scaled);
                                 }
                                  
                                        
                                         
                                  
                                  levelObjects[i].XSpeed = randomPower.Next(1, 4);

                              }


                              levelObjects[i].Location = temp;
                              
                           }
                        }
                       else
                        {
                            levelObjects[i].IsVisible = false;
                        }
                    }
                     
                    // Re-runs the funnel pushes after obstacles have moved, so a brick or bird
                    // moving into a funnel that is standing still still pushes it.
                    checkCollisions();

                    // Removing an entry shifts the later ones down while n still advances.
                    if (noScoreList.Count > 0)
                    {
                        for (int n = 0; n < noScoreList.Count; n++)
                        {
                            if (!noScoreList[n].IsVisible)
                            {
                                noScoreList.Remove(noScoreList[n]);
                            }
                            else
                            {
                                noScoreList[n].Update(gameTime);
                            }
                        }
                    }

                    // Keeps a ball in play when the list is empty and no spawn is already queued
                    // through Ball.SpawnNew.
                    if (gameBalls.Count <= 0 && Ball.SpawnNew == false)
                    {
                        gameBalls.Add(new Ball());
                    }

                    // If every ball has stopped, with no spawn queued, one more ball is added so
                    // play continues.
                    var tempball = gameBalls.Where(n => n.IsStopped == true).ToList();

                    if (tempball.Count == gameBalls.Count && Ball.SpawnNew == false)
                    {
                        gameBalls.Add(new Ball());
                    }

                    if (gameBalls.Count > 0)
                    {
                        for (int n = 0; n < gameBalls.Count; n++)
                        {
                            for (int i = 0; i < levelObjects.Count; i++)
                            {
                                // A bird destroys any ball not yet inside a tube. Balls flagged
                                // IsRandom do not queue a replacement, so only main-sequence balls
                                // trigger SpawnNew.
                                if (gameBalls[n].IsInTube == -1 && levelObjects[i].IsVisible && levelObjects[i].Type == 1 && gameBalls[n].BallBound.Intersects(levelObjects[i].BoundingRec))           //check for birds
                                {
                                    gameBalls[n].IsVisible = false;
                                    if (OptionsMenuScreen.getSoundFx() == true)
                                    {
                                        birdSound.playSoundFx();
                                    }
                                    if (gameBalls[n].IsRandom == false)
                                    {
                                        Ball.SpawnNew = true;
                                    }
                                }
                                // Bricks destroy balls the same way, except that balls riding in
                                // the catch funnel pass through them.
                                if (gameBalls[n].IsInTube == -1 && gameBalls[n].IsInCatchFunnel == false && levelObjects[i].IsVisible && levelObjects[i].Type == 2 && gameBalls[n].BallBound.Intersects(levelObjects[i].BoundingRec))           //check for bricks
                                {
                                    gameBalls[n].IsVisible = false;
                                    if (OptionsMenuScreen.getSoundFx() == true)
                                    {
                                        noGoodSound.playSoundFx();
                                    }
                                    if (gameBalls[n].IsRandom == false)
                                    {
                                        Ball.SpawnNew = true;
                                    }
                                    
                               }
                            }

                            // A catch needs the ball inside a narrow window around the funnel
                            // mouth: X from funnel X - 5 to funnel X + width - 5, and Y from
                            // funnel Y - 20 to funnel Y + 10. Outside that window the rumble is
                            // switched off.
                            if (gameBalls[n].IsInCatchFunnel == false &&
                                gameBalls[n].BallPosition.X >= CatchFunnelPos.X - 5 &&
                                gameBalls[n].BallPosition.X <= catchFunnelPos.X + catchFunnel.Width - 5)
                            {
                                if (gameBalls[n].BallPosition.Y >= catchFunnelPos.Y - 20 &&
                                    gameBalls[n].BallPosition.Y <= catchFunnelPos.Y + 10)
                                {
                                  // A ball can be caught at most twice. On a third contact the
                                  // controller rumbles instead of catching.
                                  if (gameBalls[n].BallBound.Intersects(catchFunnelBound) && gameBalls[n].FunnelCatchCount < 2)
                                  {
                                     // A caught power ball takes effect at once and sets the HUD
                                     // icon. Powers 0 to 2 are used up and hidden; powers 3 and 4
                                     // stay in the funnel as clear balls.
                                     if (gameBalls[n].IsPower != -1)
                                     {
                                         if (OptionsMenuScreen.getSoundFx() == true)
                                         {
                                             playPowerUp.playSoundFx();
                                         }
                                         if (gameBalls[n].IsPower == 2)
                                         {
                                             // The slow power halves the ball speed with a floor
                                             // of 0.5, the same rule the level-up code uses.
                                             Ball.BallSpeed = Math.Max(0.5f, (Ball.BallSpeed - (Ball.BallSpeed * 0.5f)));           //prevent negative values;
                                             powerToDraw = gameBalls[n].IsPower;
                                             gameBalls[n].IsVisible = false;
                                         }
                                         else if (gameBalls[n].IsPower == 0)
                                         {
                                             // Each double power stacks on top of the last: one
                                             // catch makes each correct entry worth 30, a second
                                             // makes it 60. The reset to 1 comes when
                                             // timeRemaining reaches zero.
                                             doubler = doubler * 2;
                                             powerToDraw = gameBalls[n].IsPower;
                                             gameBalls[n].IsVisible = false;
                                         }
                                         else if (gameBalls[n].IsPower == 1)
                                         {
                                             powerToDraw = gameBalls[n].IsPower;
                                             // Picks one of the four color slots. Balls spawned
                                             // from now on take Ball.color[colorPower] until the
                                             // power times out.
                                             colorPower = random.Next(0, 4);
                                             gameBalls[n].IsVisible = false;
                                         }
                                         else if (gameBalls[n].IsPower == 3 || gameBalls[n].IsPower == 4)
                                         {
                                             // A clear ball is changed to IsPower 4 and carried in
                                             // the funnel like a normal catch, so it can later be
                                             // delivered into a tube.
                                             powerToDraw = gameBalls[n].IsPower;
                                             gameBalls[n].IsPower = 4;
                                             gameBalls[n].IsInCatchFunnel = true;
                                             Ball.BallsInFunnel.Add(gameBalls[n]);
                                         }
                                         else
                                         {
                                             gameBalls[n].IsVisible = false;

                                         }
                                     }
                                     else
                                     {
                                         // A plain ball is added to BallsInFunnel, and
                                         // upDateFunnel then moves it with the funnel by its
                                         // InFunnelVector offset.
                                         if (OptionsMenuScreen.getSoundFx() == true)
                                         {
                                             catchFunnelSound.playSoundFx();
                                         }
                                         gameBalls[n].IsInCatchFunnel = true;
                                         gameBalls[n].FunnelCatchCount += 1;
                                         Ball.BallsInFunnel.Add(gameBalls[n]);
                                     }
                                 }
                                 else
                                 {
                                     // Rumble is set once per ball in the loop, so the last ball
                                     // handled in the frame decides whether the controller
                                     // vibrates.
                                     if (gameBalls[n].BallBound.Intersects(catchFunnelBound) && gameBalls[n].FunnelCatchCount >= 2)
                                     {
                                         GamePad.SetVibration(ControllingPlayer.Value, 1.0f, 1.0f);
                                     }
                                     else
                                     {
                                         GamePad.SetVibration(ControllingPlayer.Value, 0.0f, 0.0f);
                                     }
                                 }
                                }
                            }
                            else
                            {
                                 GamePad.SetVibration(ControllingPlayer.Value, 0.0f, 0.0f);
                            }



                            // Only free balls are tested against the colored funnels: still
                            // visible, still moving, not already in a tube and not riding the
                            // catch funnel. The else-if chain means at most one funnel handles a
                            // ball per frame.
                            if (gameBalls[n].IsInTube == -1 && gameBalls[n].IsStopped == false && gameBalls[n].IsVisible == true && gameBalls[n].IsInCatchFunnel == false)
                            {
                                if (gameBalls[n].BallBound.Intersects(gfBound))
                                {
                                    // Power balls 0 to 2 are lost if they reach a colored funnel,
                                    // because those powers take effect only when caught in the
                                    // catch funnel.
                                    if (gameBalls[n].IsPower != -1 && gameBalls[n].IsPower < 3)
                                    {
                                        if (OptionsMenuScreen.getSoundFx() == true)
                                        {
                                            noGoodSound.playSoundFx();
                                        }
                                            gameBalls[n].IsVisible = false;
                                    }
                                    else if (gameBalls[n].IsPower != -1 && gameBalls[n].IsPower < 4)
                                    {
                                        // An uncaught clear power (3) that lands in a funnel
                                        // becomes a clear ball in that tube, which also sets the
                                        // HUD icon.
                                        if (gameBalls[n].IsPower == 3)
                                        {
                                            if (OptionsMenuScreen.getSoundFx() == true)
                                            {
                                                playPowerUp.playSoundFx();
                                            }
                                            powerToDraw = gameBalls[n].IsPower;
                                            gameBalls[n].IsPower = 4;
                                            gameBalls[n].IsInTube = 0;
                                        }
                                    }
                                    else
                                    {
                                        // Plain balls and clear balls (IsPower 4) enter tube 0.
                                        // The score rises only when the ball's color matches the
                                        // funnel; a wrong color still enters the tube but plays
                                        // the no-good sound.
                                        gameBalls[n].IsInTube = 0;
                                        if (gameBalls[n].IsRandom == false)
                                        {
                                            Ball.SpawnNew = true;
                                        }
                                        if (gameBalls[n].BallColor == Color.Green)
                                        {
                                            // Worth 15 times the current doubler, for example 15
                                            // with no power and 30 after one double catch.
                                            Score += (15 * doubler);
                                            if (OptionsMenuScreen.getSoundFx() == true)
                                            {
                                                colorFunnelSound.playSoundFx();
                                            }
                                        }
                                        else
                                        {
                                            if (OptionsMenuScreen.getSoundFx() == true)
                                            {
                                                noGoodSound.playSoundFx();
                                            }
                                        }
                                    }
                                }
                                else if (gameBalls[n].BallBound.Intersects(bfBound))
                                {
                                    // Blue funnel, tube 1. The rules match the green branch.
                                    if (gameBalls[n].IsPower != -1 && gameBalls[n].IsPower < 3)
                                    {
                                        gameBalls[n].IsVisible = false;
                                        if (OptionsMenuScreen.getSoundFx() == true)
                                        {
                                            noGoodSound.playSoundFx();
                                        }
                                    }
                                    else if (gameBalls[n].IsPower != -1 && gameBalls[n].IsPower < 4)
                                    {
                                        if (gameBalls[n].IsPower == 3)
                                        {
                                            if (OptionsMenuScreen.getSoundFx() == true)
                                            {
                                                playPowerUp.playSoundFx();
                                            }
                                            powerToDraw = gameBalls[n].IsPower;
                                            gameBalls[n].IsPower = 4;
                                            gameBalls[n].IsInTube = 1;
                                        }
                                    }
                                    else
                                    {
                                        gameBalls[n].IsInTube = 1;
                                        if (gameBalls[n].IsRandom == false)
                                        {
                                            Ball.SpawnNew = true;
                                        }
                                        if (gameBalls[n].BallColor == Color.Blue)
                                        {
                                            Score += (15 * doubler);
                                            if (OptionsMenuScreen.getSoundFx() == true)
                                            {
                                                colorFunnelSound.playSoundFx();
                                            }
                                        }
                                        else
                                        {
                                            if (OptionsMenuScreen.getSoundFx() == true)
                                            {
                                                noGoodSound.playSoundFx();
                                            }
                                        }
                                    }
                                }
                                else if (gameBalls[n].BallBound.Intersects(rfBound))
                                {
                                    // Red funnel, tube 2. Same rules as green; here the power
                                    // sound plays after the state change.
                                    if (gameBalls[n].IsPower != -1 && gameBalls[n].IsPower < 3)
                                    {
                                        gameBalls[n].IsVisible = false;
                                        if (OptionsMenuScreen.getSoundFx() == true)
                                        {
                                            noGoodSound.playSoundFx();
                                        }
                                    }
                                    else if (gameBalls[n].IsPower != -1 && gameBalls[n].IsPower < 4)
                                    {
                                        if (gameBalls[n].IsPower == 3)
                                        {
                                            powerToDraw = gameBalls[n].IsPower;
                                            gameBalls[n].IsPower = 4;
                                            gameBalls[n].IsInTube = 2;
                                            if (OptionsMenuScreen.getSoundFx() == true)
                                            {
                                                playPowerUp.playSoundFx();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        gameBalls[n].IsInTube = 2;
                                        if (gameBalls[n].IsRandom == false)
                                        {
                                            Ball.SpawnNew = true;
                                        }
                                        if (gameBalls[n].BallColor == Color.Red)
                                        {
                                            Score += (15 * doubler);
                                            if (OptionsMenuScreen.getSoundFx() == true)
                                            {
                                                colorFunnelSound.playSoundFx();
                                            }
                                        }
                                        else
                                        {
                                            if (OptionsMenuScreen.getSoundFx() == true)
                                            {
                                                noGoodSound.playSoundFx();
                                            }
                                        }
                                    }
                                }
                                else if (gameBalls[n].BallBound.Intersects(yfBound))
                                {
                                    // Yellow funnel, tube 3. Same rules as red.
                                    if (gameBalls[n].IsPower != -1 && gameBalls[n].IsPower < 3)
                                    {
                                        gameBalls[n].IsVisible = false;
                                        if (OptionsMenuScreen.getSoundFx() == true)
                                        {
                                            noGoodSound.playSoundFx();
                                        }
                                    }
                                    else if (gameBalls[n].IsPower != -1 && gameBalls[n].IsPower < 4)
                                    {
                                        if (gameBalls[n].IsPower == 3)
                                        {
                                            powerToDraw = gameBalls[n].IsPower;
                                            gameBalls[n].IsPower = 4;
                                            gameBalls[n].IsInTube = 3;
                                            if (OptionsMenuScreen.getSoundFx() == true)
                                            {
                                                playPowerUp.playSoundFx();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        gameBalls[n].IsInTube = 3;
                                        if (gameBalls[n].IsRandom == false)
                                        {
                                            Ball.SpawnNew = true;
                                        }
                                        if (gameBalls[n].BallColor == Color.Yellow)
                                        {
                                            Score += (15 * doubler);
                                            if (OptionsMenuScreen.getSoundFx() == true)
                                            {
                                                colorFunnelSound.playSoundFx();
                                            }
                                        }
                                        else
                                        {
                                            if (OptionsMenuScreen.getSoundFx() == true)
                                            {
                                                noGoodSound.playSoundFx();
                                            }
                                        }
                                    }
                                }
                            }
                            // Once the power timer has run out, another power ball may spawn and
                            // every active power effect ends. This runs inside the per-ball loop,
                            // so it happens only while at least one ball exists.
                            if (timeRemaining == 0)
                            {
                                Ball.SpawnPower = true;
                                doubler = 1;
                                colorPower = -1;
                                powerToDraw = -1;
                            }
                            // Each ball index n gets its own 1-in-4000 draw per frame, and only
                            // once the score is at least 100 and SpawnPower is set. With three
                            // balls the chance is 3/4000 per frame. A spawn clears SpawnPower and
                            // restarts the 10-second timer, and it drops any queued ordinary
                            // spawn.
                            if (score >= 100 && randomPower.Next(0, 4000) == n && Ball.SpawnPower == true)
                            {
                                gameBalls.Add(new Ball(randomPower.Next(0, 4), false));
                                gameBalls[gameBalls.Count - 1].IsRandom = true;
                                Ball.SpawnPower = false;
                                Ball.SpawnNew = false;
                                Ball.SpawnRandomNew = false;
                                timeRemaining = timeTilNextpower;
                            }
                            // A queued main-sequence ball is spawned here and takes the active
                            // one-color power if there is one.
                            if (Ball.SpawnNew == true)
                            {
                                gameBalls.Add(new Ball());
                                if (colorPower != -1)
                                {
                                    gameBalls[gameBalls.Count - 1].BallColor = Ball.color[colorPower];
                                }
                                Ball.SpawnNew = false;
                            }
                            // The same as above, but the new ball is flagged IsRandom, so losing
                            // it does not queue another spawn.
                            if (Ball.SpawnRandomNew == true)
                            {
                                gameBalls.Add(new Ball());
                                Ball.SpawnRandomNew = false;
                                if (colorPower != -1)
                                {
                                    gameBalls[gameBalls.Count - 1].BallColor = Ball.color[colorPower];
                                }
                                gameBalls[gameBalls.Count - 1].IsRandom = true;
                            }
                            // A hidden ball leaves an animation where it vanished. Plain and clear
                            // balls (-1 or 4) get the burst for their color; powers 0 to 3 get the
                            // power-gone sheet from endAnimation[4].
                            if (gameBalls[n].IsVisible == false)
                            {

                                if (gameBalls[n].IsPower == -1 || gameBalls[n].IsPower == 4)
                                {
                                    if (gameBalls[n].BallColor == Color.Green)
                                    {
                                        noScoreList.Add(new animate(endAnimation[0], 10, 80, true));
                                    }
                                    if (gameBalls[n].BallColor == Color.Blue)
                                    {
                                        noScoreList.Add(new animate(endAnimation[1], 10, 80, true));

                                    }
                                    if (gameBalls[n].BallColor == Color.Red)
                                    {
                                        noScoreList.Add(new animate(endAnimation[2], 10, 80, true));
                                    }
                                    if (gameBalls[n].BallColor == Color.Yellow)
                                    {
                                        noScoreList.Add(new animate(endAnimation[3], 10, 80, true));
                                    }
                                    noScoreList[noScoreList.Count - 1].position = gameBalls[n].BallPosition;
                                }

                                if (gameBalls[n].IsPower >= 0 && gameBalls[n].IsPower <= 3)
                                {
                                    noScoreList.Add(new animate(endAnimation[4], 5, 80, true));
                                    noScoreList[noScoreList.Count - 1].position = gameBalls[n].BallPosition;
                                }
                                // The ground-hit sound plays only for balls whose HitGround flag
                                // is set.
                                if (gameBalls[n].HitGround == true && OptionsMenuScreen.getSoundFx() == true)
                                {
                                    noGoodSound.playSoundFx();
                                }
                                // Rebuilds the list without this ball reference. Code holding the
                                // old list keeps the old contents.
                                gameBalls = gameBalls.Where(m => m != gameBalls[n]).ToList();
                            }
                            else
                            {
                                // Visible balls advance their own movement here, after all
                                // collision checks for this frame.
                                gameBalls[n].Update(gameTime);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lets the game respond to player input. Unlike the Update method,
        /// this will only be called when the gameplay screen is active.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // Called only while this screen is active. It either opens the pause menu or moves the
            // funnel and resolves obstacle pushes.
            if (input == null)
                throw new ArgumentNullException("input");
            // Look up inputs for the active player profile.
            int playerIndex = (int)ControllingPlayer.Value;

            // The controlling player's index selects which gamepad state is read, so
            // ControllingPlayer must be set.
            GamePadState gamePadState = input.CurrentGamePadStates[playerIndex];

            // The game pauses either if the user presses the pause button, or if
            // they unplug the active gamepad. This requires us to keep track of
            // whether a gamepad was ever plugged in, because we don't want to pause
            // on PC if they are playing with a keyboard and have no gamepad at all!
            bool gamePadDisconnected = !gamePadState.IsConnected &&
                                       input.GamePadWasConnected[playerIndex];

            if (input.IsPauseGame(ControllingPlayer) || gamePadDisconnected)
            {
                ScreenManager.AddScreen(new PauseMenuScreen(), ControllingPlayer);
                return;
            }

            
            // Saves the position before the move; checkCollisions compares against it to detect
            // edge crossings.
            oldPos = catchFunnelPos;

            Vector2 moveOffset = Vector2.Zero;

            // Combines both sticks and the D-pad. Stick Y is negated because a stick pushed up
            // reads positive while screen Y grows downward.
            moveOffset.X += gamePadState.ThumbSticks.Left.X;
            moveOffset.Y -= gamePadState.ThumbSticks.Left.Y;

            moveOffset.X += gamePadState.ThumbSticks.Right.X;
            moveOffset.Y -= gamePadState.ThumbSticks.Right.Y;

            if (gamePadState.DPad.Up == ButtonState.Pressed)
                moveOffset.Y -= 1;

            if (gamePadState.DPad.Down == ButtonState.Pressed)
                moveOffset.Y += 1;
            
            if (gamePadState.DPad.Right == ButtonState.Pressed)
                moveOffset.X += 1;

            if (gamePadState.DPad.Left == ButtonState.Pressed)
                moveOffset.X -= 1;

            //Length is the magnitude of a vector
            if (moveOffset.Length() > 1 || moveOffset.Length() < -1)
            {
                // Caps the combined input at length 1, so both sticks at full right, (2, 0),
                // become (1, 0) and stacking inputs cannot speed the funnel up.
                moveOffset.Normalize();
            }
            // The step is 10 times MaxSpeed: at full tilt the funnel moves 15 px per input at
            // MaxSpeed 1.5 and 20 px at 2.0.
            catchFunnelPos +=  moveOffset*(10*Ball.MaxSpeed);

            // tempPos starts from the moved position, and checkCollisions corrects one axis of it
            // at a time.
            tempPos = catchFunnelPos;

            // Clamping and syncing the bounds must happen before checkCollisions, which tests the
            // outline boxes at the new spot.
            upDateFunnel();

            checkCollisions();
        }

        /// <summary>
        /// Clamps the funnel to its play area, then makes everything attached to it follow:
        /// Ball.CatchFunnel's two points, the balls riding inside, the catch rectangle and the four
        /// outline boxes. checkCollisions calls it after every push so later tests see synced
        /// boxes.
        /// </summary>
        void upDateFunnel()
        {
            // The funnel may hang at most half its width past either safe-area edge. For a 100 px
            // funnel and a left edge of 64, X cannot go below 14.
            if (catchFunnelPos.X < safeViewleft - catchFunnel.Width / 2)
            { catchFunnelPos.X = safeViewleft - catchFunnel.Width / 2; }


            if (catchFunnelPos.X > safeViewRight - catchFunnel.Width / 2)
            { catchFunnelPos.X = safeViewRight - catchFunnel.Width / 2; }

            //stay on screen
            if (catchFunnelPos.Y < 20)
            { catchFunnelPos.Y = 20; }

            // Y is kept between 20 and 350 minus the funnel height, so the funnel's bottom edge
            // stays at or above Y 350.
            if (catchFunnelPos.Y > (350 - catchFunnel.Height))
            { catchFunnelPos.Y = 350 - catchFunnel.Height; }

            // Two reference points inside the funnel, at (+35, +11) and (+35, +57) from its
            // corner, are written into Ball's shared array.
            Ball.CatchFunnel[0].X = catchFunnelPos.X + 35f;
            Ball.CatchFunnel[0].Y = catchFunnelPos.Y + 11f;

            Ball.CatchFunnel[1].X = catchFunnelPos.X + 35f;
            Ball.CatchFunnel[1].Y = catchFunnelPos.Y + 57f;

            // Each caught ball keeps its own offset from the funnel corner, so the balls move
            // rigidly with it.
            if (Ball.BallsInFunnel.Count != 0)
            {
                for (int n = 0; n < Ball.BallsInFunnel.Count; n++)
                {
                    Ball.BallsInFunnel[n].BallPosition = catchFunnelPos + Ball.BallsInFunnel[n].InFunnelVector;
                }
            }

            // The offsets here must match the ones used in LoadContent.
            catchFunnelBound.X = (int)catchFunnelPos.X;
            catchFunnelBound.Y = (int)catchFunnelPos.Y;

            funnelSmallOneBound.X = (int)catchFunnelPos.X + 3;
            funnelSmallOneBound.Y = (int)catchFunnelPos.Y;

            funnelSmallTwoBound.X = (int)catchFunnelPos.X + 65;
            funnelSmallTwoBound.Y = (int)catchFunnelPos.Y;

            funnelSmallThreeBound.X = (int)catchFunnelPos.X + 33;
            funnelSmallThreeBound.Y = (int)catchFunnelPos.Y + 42;

            funnelLargeOneBound.X = (int)catchFunnelPos.X + 22;
            funnelLargeOneBound.Y = (int)catchFunnelPos.Y;
        }

      /// <summary>
      /// Pushes the catch funnel out of visible, collidable birds and then bricks. For each object
      /// it first checks vertical edge crossings, then horizontal overlap, and chooses the push
      /// from which outline box touches. Each push moves the funnel, resyncs it through
      /// upDateFunnel and mostly skips to the next object.
      /// </summary>
      void checkCollisions()
      {
          for (int n = 0; n < levelObjects.Count; n++)
          {
              if (levelObjects[n].IsVisible == true && levelObjects[n].CanCollide == true && levelObjects[n].Type == 1)            //bird
              {
                  // True when, during this step, the funnel's top passed upward through the bird's
                  // bottom edge, or the funnel moved down far enough that its bottom could reach
                  // the bird's top.
                  if (((catchFunnelPos.Y < levelObjects[n].BoundingRec.Y + levelObjects[n].BoundingRec.Height) && oldPos.Y >= levelObjects[n].BoundingRec.Y + levelObjects[n].BoundingRec.Height)
                     || ((catchFunnelPos.Y >= levelObjects[n].BoundingRec.Y - catchFunnel.Height) && oldPos.Y < levelObjects[n].BoundingRec.Y - catchFunnel.Height))
                  {
                      // The funnel is above the bird, so it is pushed up onto the bird's top by
                      // whichever box made contact.
                      if (catchFunnelPos.Y < levelObjects[n].Location.Y)
                      {
                          if (levelObjects[n].BoundingRec.Intersects(funnelSmallThreeBound))
                          {
                              // Bottom-box contact puts the whole funnel texture one pixel above
                              // the bird's top edge.
                              tempPos.Y = levelObjects[n].BoundingRec.Y - (catchFunnel.Height + 1);
                              catchFunnelPos = tempPos;
                              upDateFunnel();
                              continue;
                          }
                          else if (levelObjects[n].BoundingRec.Intersects(funnelSmallTwoBound) || levelObjects[n].BoundingRec.Intersects(funnelSmallOneBound))
                          {
                              // This simplifies to top - 18. For a bird top of 200, the funnel Y
                              // becomes 182, so the 18 px corner boxes end exactly at Y 200.
                              tempPos.Y = levelObjects[n].BoundingRec.Y - catchFunnel.Height + (catchFunnel.Height - funnelSmallOneBound.Height);
                              catchFunnelPos = tempPos;
                              upDateFunnel();
                              continue;
                          }
                          else if (levelObjects[n].BoundingRec.Intersects(funnelLargeOneBound))
                          {
                              // The large box starts at the funnel's top, so the funnel is placed
                              // 17 px lower than a texture-height rest on the bird.
                              tempPos.Y = levelObjects[n].BoundingRec.Y - catchFunnel.Height + 17;
                              catchFunnelPos = tempPos;
                              upDateFunnel();
                              continue;
                          }
                      }
                      // The funnel is below the bird, so it is pushed down until its top meets the
                      // bird's bottom edge.
                      if (catchFunnelPos.Y > levelObjects[n].Location.Y)
                      {
                          if (levelObjects[n].BoundingRec.Intersects(funnelSmallTwoBound) || levelObjects[n].BoundingRec.Intersects(funnelSmallOneBound))
                          {
                              tempPos.Y = levelObjects[n].BoundingRec.Y + levelObjects[n].BoundingRec.Height;
                              catchFunnelPos = tempPos;
                              upDateFunnel();
                              continue;
                          }

                          else if (levelObjects[n].BoundingRec.Intersects(funnelLargeOneBound))
                          {
                              tempPos.Y = levelObjects[n].BoundingRec.Y + levelObjects[n].BoundingRec.Height;
                              catchFunnelPos = tempPos;
                              upDateFunnel();
                              continue;
                          }
                      }
                  }
                  // After a vertical push that returned early, this horizontal step is skipped for
                  // the object.
                  if (catchFunnelPos.X < levelObjects[n].BoundingRec.X + levelObjects[n].BoundingRec.Width || catchFunnelPos.X > levelObjects[n].BoundingRec.X - catchFunnel.Width)
                  {
                      // The funnel is to the right of the bird's left edge, so it is pushed right
                      // until the touching box starts at the bird's right edge.
                      if (catchFunnelPos.X > levelObjects[n].BoundingRec.X)
                      {
                          if (levelObjects[n].BoundingRec.Intersects(funnelSmallOneBound))
                          {
                              // The left corner box sits at +3, so X = right - 3 places that box
                              // exactly on the right edge; the +33 and +22 pushes below follow the
                              // same idea.
                              tempPos.X = levelObjects[n].BoundingRec.X + levelObjects[n].BoundingRec.Width - 3;
                              catchFunnelPos = tempPos;
                              upDateFunnel();
                              continue;
                          }
                          else if (levelObjects[n].BoundingRec.Intersects(funnelSmallThreeBound))
                          {
                              tempPos.X = levelObjects[n].BoundingRec.X + levelObjects[n].BoundingRec.Width - 33;
                              catchFunnelPos = tempPos;
                              upDateFunnel();
                              continue;
                          }
                          else if (levelObjects[n].BoundingRec.Intersects(funnelLargeOneBound))
                          {
                              tempPos.X = levelObjects[n].BoundingRec.X + levelObjects[n].BoundingRec.Width - 21;
                              catchFunnelPos = tempPos;
                              upDateFunnel();
                              continue;
                          }
                      }
                      // The funnel is to the left of the bird's location, so it is pushed left
                      // until the touching box ends at the bird's left edge.
                      if (catchFunnelPos.X < levelObjects[n].Location.X)
                      {
                          if (levelObjects[n].BoundingRec.Intersects(funnelSmallTwoBound))
                          {
                              tempPos.X = levelObjects[n].BoundingRec.X - catchFunnel.Width;
                              catchFunnelPos = tempPos;
                              upDateFunnel();
                              continue;
                          }
                          else if (levelObjects[n].BoundingRec.Intersects(funnelSmallThreeBound))
                          {
                              // Places the bottom box's right side on the bird's left edge. For a
                              // bird X of 400, the funnel X becomes 400 - (18 + 33) = 349, the box
                              // spans 382 to 400.
                              tempPos.X = levelObjects[n].BoundingRec.X - (funnelSmallThreeBound.Width + (funnelSmallThreeBound.X - catchFunnelPos.X));
                              catchFunnelPos = tempPos;
                              upDateFunnel();
                              continue;
                          }
                          else if (levelObjects[n].BoundingRec.Intersects(funnelLargeOneBound))
                          {
                              tempPos.X = levelObjects[n].BoundingRec.X - (funnelLargeOneBound.Width + (funnelLargeOneBound.X - catchFunnelPos.X));
                              catchFunnelPos = tempPos;
                              upDateFunnel();
                              continue;
                          }
                      }
                      // If an outline box still overlaps after the pushes above, the funnel
                      // returns to its position before this input.
                      if (funnelSmallThreeBound.Intersects(levelObjects[n].BoundingRec) ||
                      funnelSmallTwoBound.Intersects(levelObjects[n].BoundingRec) ||
                      funnelLargeOneBound.Intersects(levelObjects[n].BoundingRec) ||
                      funnelSmallOneBound.Intersects(levelObjects[n].BoundingRec)
                         )
                      {
                          catchFunnelPos = oldPos;
                          upDateFunnel();
                      }
                  }
              }
          }
          // Bricks use the same push rules as birds, with extra rules for bricks that move
          // vertically.
          for (int n = 0; n < levelObjects.Count; n++)
          {
              if (levelObjects[n].IsVisible == true && levelObjects[n].CanCollide == true && levelObjects[n].Type == 2)            //brick
              {
                  if (levelObjects[n].MovesY == true)
                  {
                      // After level 15, a vertically moving brick that reaches into the lowest
                      // band the funnel can occupy is resolved sideways first. upDateFunnel caps
                      // the funnel's Y there, so a downward push could not clear it.
                      if (levelObjects[n].MovesY == true && levelObjects[n].BoundingRec.Y + levelObjects[n].BoundingRec.Height > 350 - catchFunnel.Height && level > 15)
                      {
                          if (catchFunnelPos.X > levelObjects[n].BoundingRec.X)
                          {
                              if (levelObjects[n].BoundingRec.Intersects(funnelSmallOneBound))
                              {
                                  tempPos.X = levelObjects[n].BoundingRec.X + levelObjects[n].BoundingRec.Width - 3;
                                  catchFunnelPos = tempPos;
                                  upDateFunnel();
                                  continue;
                              }
                              else if (levelObjects[n].BoundingRec.Intersects(funnelSmallThreeBound))
                              {
                                  tempPos.X = levelObjects[n].BoundingRec.X + levelObjects[n].BoundingRec.Width - 33;
                                  catchFunnelPos = tempPos;
                                  upDateFunnel();
                                  continue;
                              }
                              else if (levelObjects[n].BoundingRec.Intersects(funnelLargeOneBound))
                              {
                                  tempPos.X = levelObjects[n].BoundingRec.X + levelObjects[n].BoundingRec.Width - 21;
                                  catchFunnelPos = tempPos;
                                  upDateFunnel();
                                  continue;
                              }
                          }
                          if (catchFunnelPos.X < levelObjects[n].Location.X)
                          {
                              if (levelObjects[n].BoundingRec.Intersects(funnelSmallTwoBound))
                              {
                                  tempPos.X = levelObjects[n].BoundingRec.X - catchFunnel.Width;
                                  catchFunnelPos = tempPos;
                                  upDateFunnel();
                                  continue;
                              }
                              else if (levelObjects[n].BoundingRec.Intersects(funnelSmallThreeBound))
                              {
                                  tempPos.X = levelObjects[n].BoundingRec.X - (funnelSmallThreeBound.Width + (funnelSmallThreeBound.X - catchFunnelPos.X));
                                  catchFunnelPos = tempPos;
                                  upDateFunnel();
                                  continue;
                              }
                              else if (levelObjects[n].BoundingRec.Intersects(funnelLargeOneBound))
                              {
                                  tempPos.X = levelObjects[n].BoundingRec.X - (funnelLargeOneBound.Width + (funnelLargeOneBound.X - catchFunnelPos.X));
                                  catchFunnelPos = tempPos;
                                  upDateFunnel();
                                  continue;
                              }
                          }
                      }
                      // Moving bricks are pushed up or down without the crossing test, because the
                      // brick can move into a funnel that has not moved at all.
                      if (catchFunnelPos.Y < levelObjects[n].Location.Y)
                      {
                          if (levelObjects[n].BoundingRec.Intersects(funnelSmallThreeBound))
                          {
                              tempPos.Y = levelObjects[n].BoundingRec.Y - (catchFunnel.Height + 1);
                              catchFunnelPos = tempPos;
                              upDateFunnel();
                              continue;
                          }
                          else if (levelObjects[n].BoundingRec.Intersects(funnelSmallTwoBound) || levelObjects[n].BoundingRec.Intersects(funnelSmallOneBound))
                          {
                              tempPos.Y = levelObjects[n].BoundingRec.Y - catchFunnel.Height + (catchFunnel.Height - funnelSmallOneBound.Height);
                              catchFunnelPos = tempPos;
                              upDateFunnel();
                              continue;
                          }
                          else if (levelObjects[n].BoundingRec.Intersects(funnelLargeOneBound))
                          {
                              tempPos.Y = levelObjects[n].BoundingRec.Y - catchFunnel.Height + 17;
                              catchFunnelPos = tempPos;
                              upDateFunnel();
                              continue;
                          }
                      }
                      if (catchFunnelPos.Y > levelObjects[n].Location.Y)
                      {
                          if (levelObjects[n].BoundingRec.Intersects(funnelSmallTwoBound) || levelObjects[n].BoundingRec.Intersects(funnelSmallOneBound) || levelObjects[n].BoundingRec.Intersects(funnelLargeOneBound))
                          {
                              tempPos.Y = levelObjects[n].BoundingRec.Y + levelObjects[n].BoundingRec.Height;
                              catchFunnelPos = tempPos;
                              upDateFunnel();
                              continue;
                          }
                      }
                  }
                  
                  // The crossing-based vertical push, as for birds. Its last branch does not skip
                  // ahead, so the horizontal step still runs afterwards.
                  if (((catchFunnelPos.Y < levelObjects[n].BoundingRec.Y + levelObjects[n].BoundingRec.Height) && oldPos.Y >= levelObjects[n].BoundingRec.Y + levelObjects[n].BoundingRec.Height)
                     || ((catchFunnelPos.Y >= levelObjects[n].BoundingRec.Y - catchFunnel.Height) && oldPos.Y < levelObjects[n].BoundingRec.Y - catchFunnel.Height))
                  {
                      if (catchFunnelPos.Y < levelObjects[n].Location.Y)
                      {
                          if (levelObjects[n].BoundingRec.Intersects(funnelSmallThreeBound))
                          {
                              tempPos.Y = levelObjects[n].BoundingRec.Y - (catchFunnel.Height + 1);
                              catchFunnelPos = tempPos;
                              upDateFunnel();
                              continue;
                          }
                          else if (levelObjects[n].BoundingRec.Intersects(funnelSmallTwoBound) || levelObjects[n].BoundingRec.Intersects(funnelSmallOneBound))
                          {
                              tempPos.Y = levelObjects[n].BoundingRec.Y - catchFunnel.Height + (catchFunnel.Height - funnelSmallOneBound.Height);
                              catchFunnelPos = tempPos;
                              upDateFunnel();
                              continue;
                          }
                          else if (levelObjects[n].BoundingRec.Intersects(funnelLargeOneBound))
                          {
                              tempPos.Y = levelObjects[n].BoundingRec.Y - catchFunnel.Height + 17;
                              catchFunnelPos = tempPos;
                              upDateFunnel();
                              continue;
                          }
                      }
                      if (catchFunnelPos.Y > levelObjects[n].Location.Y)
                      {
                          if (levelObjects[n].BoundingRec.Intersects(funnelSmallTwoBound) || levelObjects[n].BoundingRec.Intersects(funnelSmallOneBound) || levelObjects[n].BoundingRec.Intersects(funnelLargeOneBound))
                          {
                              tempPos.Y = levelObjects[n].BoundingRec.Y + levelObjects[n].BoundingRec.Height;
                              catchFunnelPos = tempPos;
                              upDateFunnel();
                          }
                      }
                  }
                  // Horizontal pushes, as for birds. The leftward pushes here also fall through to
                  // the next object without skipping.
                  if (catchFunnelPos.X < levelObjects[n].BoundingRec.X + levelObjects[n].BoundingRec.Width || catchFunnelPos.X > levelObjects[n].BoundingRec.X - catchFunnel.Width)
                  {
                      if (catchFunnelPos.X > levelObjects[n].BoundingRec.X)
                      {
                          if (levelObjects[n].BoundingRec.Intersects(funnelSmallOneBound))
                          {
                              tempPos.X = levelObjects[n].BoundingRec.X + levelObjects[n].BoundingRec.Width - 3;
                              catchFunnelPos = tempPos;
                              upDateFunnel();
                              continue;
                          }
                          else if (levelObjects[n].BoundingRec.Intersects(funnelSmallThreeBound))
                          {
                              tempPos.X = levelObjects[n].BoundingRec.X + levelObjects[n].BoundingRec.Width - 33;
                              catchFunnelPos = tempPos;
                              upDateFunnel();
                              continue;
                          }
                          else if (levelObjects[n].BoundingRec.Intersects(funnelLargeOneBound))
                          {
                              tempPos.X = levelObjects[n].BoundingRec.X + levelObjects[n].BoundingRec.Width - 21;
                              catchFunnelPos = tempPos;
                              upDateFunnel();
                              continue;
                          }
                      }
                      if (catchFunnelPos.X < levelObjects[n].Location.X)
                      {
                          if (levelObjects[n].BoundingRec.Intersects(funnelSmallTwoBound))
                          {
                              tempPos.X = levelObjects[n].BoundingRec.X - catchFunnel.Width;
                              catchFunnelPos = tempPos;
                              upDateFunnel();
                          }
                          else if (levelObjects[n].BoundingRec.Intersects(funnelSmallThreeBound))
                          {
                              tempPos.X = levelObjects[n].BoundingRec.X - (funnelSmallThreeBound.Width + (funnelSmallThreeBound.X - catchFunnelPos.X));
                              catchFunnelPos = tempPos;
                              upDateFunnel();
                          }
                          else if (levelObjects[n].BoundingRec.Intersects(funnelLargeOneBound))
                          {
                              tempPos.X = levelObjects[n].BoundingRec.X - (funnelLargeOneBound.Width + (funnelLargeOneBound.X - catchFunnelPos.X));
                              catchFunnelPos = tempPos;
                              upDateFunnel();
                          }
                      }
                  }
              }
          }
      }

      /// <summary>
      /// Draws the background, balls, vanish animations, colored funnels, catch funnel and level
      /// objects, then the HUD panels, tracker pins, text and power icon. Later draws cover earlier
      /// ones.
      /// </summary>
      public override void Draw(GameTime gameTime)
      {
          ScreenManager.GraphicsDevice.Clear(ClearOptions.Target,
                                             Color.Black, 0, 0);

          var spriteBatch = ScreenManager.SpriteBatch;

          // Pads seconds to two digits, so 1 minute 5 seconds shows as "1:05".
          if (seconds < 10)
          { timeConvert = minutes.ToString() + ":0" + seconds.ToString(); }
          else
          { timeConvert = minutes.ToString() + ":" + seconds.ToString(); }

          // Centres each string on its panel. For a panel at X 1000, 200 px wide, and text 40 px
          // wide, X = 1000 + 100 - 20 = 1080. Y is half of the text height minus 4, below the
          // panel top.
          timePos.X = time360Pos.X + (time360.Width / 2) - (float)(0.5 * (int)gameFont.MeasureString(timeConvert).X);
          timePos.Y = time360Pos.Y + (float)(0.5 * ((int)gameFont.MeasureString(timeConvert).Y - 4));
          scorePos.X = score360Pos.X + (score360.Width / 2) - (float)(0.5 * (int)gameFont.MeasureString(score.ToString()).X);
          scorePos.Y = score360Pos.Y + (float)(0.5 * ((int)gameFont.MeasureString(score.ToString()).Y - 4));
          levelPos.X = level360Pos.X + (level360.Width / 2) - (float)(0.5 * (int)gameFont.MeasureString(level.ToString()).X);
          levelPos.Y = level360Pos.Y + (float)(0.5 * ((int)gameFont.MeasureString(level.ToString()).Y - 4));

          // Centres the active power's icon horizontally on the power panel.
          if (powerToDraw != -1)
          {
              powerPos.X = power360Pos.X + (power360.Width / 2) - (Ball.WhichPower[powerToDraw].Width / 2);
              powerPos.Y = power360Pos.Y + ((power360.Height / 2) - 4);
          }

          spriteBatch.Begin();

          spriteBatch.Draw(gameBg1, bg1, Color.White);


          for (int n = 0; n < gameBalls.Count; n++)
          {

              if (gameBalls[n].IsVisible == true)
              {
                  gameBalls[n].Draw(gameTime, spriteBatch);
              }
          }
          if (noScoreList.Count > 0)
          {
              for (int n = 0; n < noScoreList.Count; n++)
              {
                  noScoreList[n].Render(spriteBatch, Color.White);
              }
          }

          // The colored funnels are drawn after the balls, so balls entering them are drawn
          // beneath the funnels.
          spriteBatch.Draw(bf, bfPos, Color.White);
          spriteBatch.Draw(rf, rfPos, Color.White);
          spriteBatch.Draw(gf, gfPos, Color.White);
          spriteBatch.Draw(yf, yfPos, Color.White);

          // Drawn after the balls, so caught balls appear inside the catch funnel.
          spriteBatch.Draw(catchFunnel, catchFunnelPos, Color.White);




          // Level objects are drawn after the funnels, so clouds, birds and bricks overlap them.
          for (int n = 0; n < levelObjects.Count; n++)
          {
              if (levelObjects[n].IsVisible == true)
              {
                  levelObjects[n].Draw(gameTime, spriteBatch);
              }
          }

          spriteBatch.Draw(time360, time360Pos, Color.White);
          spriteBatch.Draw(power360, power360Pos, Color.White);
          spriteBatch.Draw(score360, score360Pos, Color.White);
          spriteBatch.Draw(level360, level360Pos, Color.White);
          spriteBatch.Draw(levelTracker360, levelTracker360Pos, Color.White);

          // Each color slot draws pinMax[n] pins spaced 10 px apart from its grid position, tinted
          // with Ball.color[n]. A slot with 3 pins left draws at X + 0, + 10 and + 20.
          for (int n = 0; n < 4; n++)
          {
              for (int i = 0; i < pinMax[n]; i++)
              {
                  Vector2 tempP = pinVector[n];
                  tempP.X = tempP.X + (i * 10);
                  spriteBatch.Draw(pinTexture[0], tempP, Ball.color[n]);

              }

          }
        

          spriteBatch.DrawString(gameFont, score.ToString(), scorePos, Color.White);
          spriteBatch.DrawString(gameFont, timeConvert, timePos, Color.White);
          spriteBatch.DrawString(gameFont, level.ToString(), levelPos, Color.White);
          if (powerToDraw != -1)
          { spriteBatch.Draw(Ball.WhichPower[powerToDraw], powerPos, Color.White); }

          spriteBatch.End();

          // The fade uses the transition alpha and pause darkening together. When fully
          // transitioned in (TransitionAlpha 1) with pauseAlpha 1, alpha = Lerp(0, 1, 0.5) = 0.5,
          // so the scene is drawn half darkened behind the pause menu.
          if (TransitionPosition > 0 || pauseAlpha > 0)
          {
              float alpha = MathHelper.Lerp(1f - TransitionAlpha, 1f, pauseAlpha / 2);
              ScreenManager.FadeBackBufferToBlack(alpha);
          }

      }


      #endregion
      }
}
