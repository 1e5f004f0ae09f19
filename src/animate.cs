using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace funnel
{
    /// <summary>
    /// A sprite sheet whose frames sit side by side at equal widths in one row.
    /// </summary>
    class animate
    {
        private Texture2D aniTex;
        public Vector2 position;
        private int currentFrame;
        private int lastFrame;
        private int numberOfFrames;
        private int msBetweenFrames;
        private Rectangle rect;
        private int width;
        private int height;
        private bool end;
        private bool isVisible;
        private float timer;

        public Rectangle Rect
        {
            get { return rect; }
            set { rect = value; }
        }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        //Class methods
        public int getWidth()
        { return width; }

        public bool IsVisible
        {
            get { return isVisible; }
            set { isVisible = value; }
        }

        public int getHeight()
        { return height; }

        public int getFrame()
        {
            return lastFrame;
        }

        public void setCurrentFrame(int newFrame)
        {
            currentFrame = newFrame;
            lastFrame = newFrame;
        }

        public int getNumFrames()
        { return numberOfFrames; }

        //Constructor for the animation class
        public animate(Texture2D texture, int numFrames, int
msBetweenFrames, bool hasEnd)
        {
            aniTex = texture;
            numberOfFrames = numFrames;
            this.msBetweenFrames = msBetweenFrames;
            // Integer division; a 512 px sheet with 8 frames gives 64 px frames, and frame 3
            // starts at x 192. A frame count of zero throws.
            width = texture.Width / numberOfFrames;
            height = texture.Height;
            end = hasEnd;
            isVisible = true;
            position = new Vector2(0, 0);
            rect.X = 0;
            rect.Y = 0;
            rect.Width = width;
            rect.Height = height;
        }

        public void Update(GameTime gameTime)
        {
            // Milliseconds is only the milliseconds part of the elapsed time, so frame intervals
            // must stay under one second.
            timer += gameTime.ElapsedGameTime.Milliseconds;
            if (timer >= msBetweenFrames)
            {
                // Resetting to zero drops any overshoot, so frames run slightly slower than
                // msBetweenFrames.
                timer = 0;
                //Moves the frame to the next one and checks whether
                //the last frame was the one just shown
                if (currentFrame++ == (numberOfFrames - 1) && isVisible == true)
                {
                    //If the animation is supposed to end
                    if (end == true)
                    {
                        //Sets the animation as invisible
                        isVisible = false;
                    }
                    else
                    {
                        // Records the frame count reached before wrapping, so getFrame returns it
                        // until setCurrentFrame is called.
                        lastFrame = currentFrame;
                        //Sets the current frame back to the first frame
                        currentFrame = 0;
                    }
                }
                //Determines where to start the frame
                rect.X = currentFrame * width;
                rect.Y = 0;
            }
        }

        /// <summary>
        /// Draws even when IsVisible is false; callers must check it.
        /// </summary>
        public void Render(SpriteBatch sb, Color color)
        {
            //Draws the sprite on the screen
            sb.Draw(aniTex, position, rect, color);
        }
    }
}
