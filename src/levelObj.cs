/*
 * A single placeable level object that draws in one of three ways: as an animated sprite through
 * the animate class, as a texture scaled per axis, or as a plain texture. The constructor fixes
 * the collision rectangle from the start location, the texture size and four offsets. Movement
 * flags, speeds, the visible level range, type and collision flag are stored and exposed through
 * properties, but this class does not act on them. Update only advances the animation, and Draw
 * picks the rendering path from isAnimation first, then isScaled.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace funnel
{
    class levelObj
    {
        Texture2D objTexture;
        Vector2 location;

        //animations
        bool isAnimation;
        /// <summary>
        /// Created only when isAnimation is true; otherwise it stays null, and Update and Draw skip
        /// it by checking the flag rather than testing for null.
        /// </summary>
        animate animation;
        Vector2 animationStart;
        Vector2 animationEnd;

        //collisions
        Rectangle boundingRec;
        /// <summary>
        /// These four values shrink the collision box inward from the texture's edges; see the
        /// worked example at the rectangle's construction.
        /// </summary>
        int xBoundingOffset;
        int yBoundingOffset;
        int xWidthBoundingOffset;
        int yHeightBoundingOffset;

        //move
        bool movesX;
        bool movesY;
        bool isRandomStartPoint;

        int xSpeed;
        int ySpeed;

        //visibility/othervars
        int levelVisible;
        /// <summary>
        /// Together with levelVisible this gives a range of levels, but nothing in this class
        /// compares either value against a current level.
        /// </summary>
        int endLevelVisible;
        bool canCollide;
        bool isVisible;



        /// <summary>
        /// The default of 0 is always overwritten by the constructor.
        /// </summary>
        int type = 0;

        //scaled
        bool isScaled;
        /// <summary>
        /// Draw scales by scaleObj, not by this value.
        /// </summary>
        double scaled;
        Vector2 scaleObj;

        /// <summary>
        /// The texture must be non-null because its Width and Height are read. numOfFrames,
        /// msFrames and hasEnd are used only when isAnimation is true.
        /// </summary>
        public levelObj(bool isAnimation, Texture2D texture, Vector2 startLocation, int numOfFrames, int msFrames, bool hasEnd, int xOffSet, int yOffSet, int xWidthOffSet, int yHeightOffset, Vector2 startPos,
            Vector2 endPos, bool movesX, bool movesY, bool isRandomStartPoint, int xSpeed, int ySpeed, int levelVisible, int endLevelVisible, bool collide, bool visible, int type, bool isScaled, double scaled,
            Vector2 scaleObj)
        {
            this.isAnimation = isAnimation;
            objTexture = texture;

            if (isAnimation)
            {
                animation = new animate(objTexture, numOfFrames, msFrames, hasEnd);
                // The animation keeps its own position, separate from location, so a later change
                // to Location does not move an animated object.
                animation.position = startLocation;
            }


            animationStart = startPos;
            animationEnd = endPos;

            xBoundingOffset = xOffSet;
            yBoundingOffset = yOffSet;

            xWidthBoundingOffset = xWidthOffSet;
            yHeightBoundingOffset = yHeightOffset;

            // The rectangle is computed once from the whole texture size. For example, a start of
            // (100,50), offsets 4 and 6, width and height offsets 8 and 12, and a 64x64 texture
            // give a rectangle of (104,56,56,52).
            boundingRec = new Rectangle((int)startLocation.X + xOffSet, (int)startLocation.Y + yOffSet,
                texture.Width - xWidthOffSet, texture.Height - yHeightOffset);
            location = startLocation;

            this.movesX = movesX;
            this.movesY = movesY;
            this.isRandomStartPoint = isRandomStartPoint;

            this.xSpeed = xSpeed;
            this.ySpeed = ySpeed;

            this.levelVisible = levelVisible;
            this.isVisible = visible;
            this.endLevelVisible = endLevelVisible;

            this.type = type;

            this.isScaled = isScaled;
            this.scaled = scaled;
            this.scaleObj = scaleObj;

            this.canCollide = collide;

        }

        /// <summary>
        /// Setting any of the offset properties does not recompute BoundingRec; callers must
        /// rebuild it themselves.
        /// </summary>
        public int XBoundingOffset
        {
            get { return xBoundingOffset; }
            set { xBoundingOffset = value; }
        }
        public int YBoundingOffset
        {
            get { return yBoundingOffset; }
            set { yBoundingOffset = value; }
        }
        public int XWidthBoundingOffset
        {
            get { return xWidthBoundingOffset; }
            set { xWidthBoundingOffset = value; }
        }
        public int YHeightBoundingOffset
        {
            get { return yHeightBoundingOffset; }
            set { yHeightBoundingOffset = value; }
        }
        public animate Animation
        {
            get { return animation; }
            set { animation = value; }
        }
        public Texture2D ObjTexture
        {
            get { return objTexture; }
            set { objTexture = value; }
        }

        /// <summary>
        /// Changing Location moves only the plain and scaled draws, not BoundingRec or the
        /// animation.
        /// </summary>
        public Vector2 Location
        {
            get { return location; }
            set { location = value; }
        }

        public Vector2 AnimationStart
        {
            get { return animationStart; }
            set { animationStart = value; }
        }

        public Vector2 AnimationEnd
        {
            get { return animationEnd; }
            set { animationEnd = value; }
        }

        public Rectangle BoundingRec
        {
            get { return boundingRec; }
            set { boundingRec = value; }
        }

        public bool MovesX
        {
            get { return movesX; }
            set { movesX = value; }
        }

        public bool MovesY
        {
            get { return movesY; }
            set { movesY = value; }
        }

        public bool IsRandomStartPoint
        {
            get { return isRandomStartPoint; }
            set { isRandomStartPoint = value; }
        }

        public int LevelVisible
        {
            get { return levelVisible; }
            set { levelVisible = value; }
        }

        public int EndLevelVisible
        {
            get { return endLevelVisible; }
            set { endLevelVisible = value; }
        }

        public bool IsVisible
        {
            get { return isVisible; }
            set { isVisible = value; }
        }

        public int Type
        {
            get { return type; }
            set { type = value; }
        }

        public int XSpeed
        {
            get { return xSpeed; }
            set { xSpeed = value; }
        }

        public int YSpeed
        {
            get { return ySpeed; }
            set { ySpeed = value; }
        }

        public bool IsScaled
        {
            get { return isScaled; }
            set { isScaled = value; }
        }

        public bool CanCollide
        {
            get { return canCollide; }
            set { canCollide = value; }
        }

        public double Scaled
        {
            get { return scaled; }
            set { scaled = value; }
        }

        public Vector2 ScaleObj
        {
            get { return scaleObj; }
            set { scaleObj = value; }
        }


        /// <summary>
        /// Only the animation advances here; speeds and the move flags are not applied to the
        /// position.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (isAnimation)
            {
                animation.Update(gameTime);
            }

        }

        /// <summary>
        /// Animation takes precedence, so an animated object ignores isScaled.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (isAnimation)
            {
                animation.Render(spriteBatch, Color.White);

            }
            else if (isScaled)
            {
                // The origin is (0,0), so scaling grows right and down from location, with
                // separate X and Y factors from scaleObj.
                spriteBatch.Draw(objTexture, location, null, Color.White, 0, new Vector2(0, 0), scaleObj, SpriteEffects.None, 0);
            }
            else
            {
                // Drawn at the texture's natural size with no tint.
                spriteBatch.Draw(objTexture, location, Color.White);
            }
        }

    }
}
