/*
 * Holds the exported wall grid and computes light in two ways. ShineRay steps through grid cells
 * along one angle to the first wall, tints that wall and returns the distance; Source uses it for
 * its preview. ShineRoom runs once a source is fixed. It casts pixel rays from the source, adds
 * them into a persistent background, and through Segment.IsWall marks the walls it reaches, which
 * IsDone checks.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace Game200
{
    public class Map
    {
        public Vec Dimensions;
        public Segment[,] HorizontalSegments;
        public Segment[,] VerticalSegments;
        public Texture2D background;

        /// <summary>
        /// Accumulated background pixels in row-major order, Dimensions.Y*length wide. Light from
        /// each fixed source is added into it and never removed.
        /// </summary>
        Color[] colorData;

        public Map()
        {
        }

        public void SetColorData()
        {
            // Example: 54 rows by 96 columns at length 20 gives a 1920×1080 texture of 2,073,600
            // black pixels.
            colorData = new Color[Dimensions.X * Dimensions.Y * GameUtil.length * GameUtil.length];
            for(int i = 0; i < colorData.Length; i++) colorData[i] = Color.Black;
            background = new Texture2D(GameUtil.graphicsDevice, Dimensions.Y * GameUtil.length, Dimensions.X * GameUtil.length);
            background.SetData(colorData);

        }
        public void Update()
        {
            foreach(var s in HorizontalSegments) s.Update();
            foreach(var s in VerticalSegments) s.Update();
        }
        public bool IsDone()
        {
            // isDone is set only by Segment.IsWall, which PaintRay calls on segments its rays
            // reach. This returns true once every wall has been reached at least once.
            foreach(var s in HorizontalSegments) if(s.isWallCopy && !s.isDone) return false;
            foreach(var s in VerticalSegments) if(s.isWallCopy && !s.isDone) return false;
            return true;
        }
        /// <summary>
        /// Sine moves along rows (Vec.X) and cosine along columns (Vec.Y). The first loop steps one
        /// row at a time and tests horizontal segments; the second steps one column at a time and
        /// tests vertical segments. The nearer hit wins. At π/4 from (10, 10) the first loop visits
        /// (10, 10), (11, 11), (12, 12).
        /// </summary>
        public float ShineRay(Source source, float angle)
        {
            int dirX = 1;
            int dirY = 1;
            float dy = 1.0f/(float)Math.Tan(angle);
            float dx = (float)Math.Tan(angle);
            if(Math.Sin(angle) < 0) 
            { 
                dirX *= -1;
                dy *= -1;
            }
            
            if(Math.Cos(angle) < 0)
            { 
                dx *= -1;
                dirY *= -1;
            }

            // 100000 marks "no hit", so a loop that leaves the grid loses the comparison below.
            Vector2 dist = new Vector2(100000);
            Vec wallPosX = new Vec(-1,-1);
            Vec wallPosY = new Vec(-1,-1);
            Vector2 pos1 = new Vector2(-1);
            Vector2 pos2 = new Vector2(-1);

            int countX = 0;
            while(true)
            {
                int c = source.position.X + countX * dirX;
                float l = source.position.Y + countX * dy;
                pos1 = new Vector2(c,l);
                if(c >= 0 && c < Dimensions.X && (int)l >= 0 && (int)l < Dimensions.Y){
                    if(HorizontalSegments[c, (int)l].isWallCopy)
                    {
                        wallPosX = new Vec(c, (int)l);
                        dist.X = Vector2.Distance(new Vector2(c, l), new Vector2(source.position.X, source.position.Y));
                        break;
                    }
                }
                else break;
                
                countX++;
            }
            int countY = 0;
            while(true)
            {
                int c = source.position.Y + countY * dirY;
                float l = source.position.X + countY * dx;
                pos2 = new Vector2(l,c);
                if((int)l >= 0 && (int)l < Dimensions.X && c >= 0 && c < Dimensions.Y){
                    if(VerticalSegments[(int)l, c].isWallCopy)
                    {
                        wallPosY = new Vec((int)l, c);
                        dist.Y = Vector2.Distance(new Vector2(l, c), new Vector2(source.position.X, source.position.Y));
                        break;
                    }
                }
                else break;
                
                countY++;
            }

            // The winning segment keeps the source colour until the next Map.Update. With no hit
            // in either loop, the result is one cell more than the screen width in cells.
            if(dist.X < dist.Y){
                if(dist.X < 100000){
                    HorizontalSegments[wallPosX.X, wallPosX.Y].curColor = source.color;
                    return Vector2.Distance(pos1, source.position.ToVector2());
                }
                else return GameUtil.screenDim.X/GameUtil.length + 1;
            }
            else{
                if(dist.Y < 100000){
                    VerticalSegments[wallPosY.X, wallPosY.Y].curColor = source.color;
                    return Vector2.Distance(pos2, source.position.ToVector2());
                }
                else return GameUtil.screenDim.X/GameUtil.length + 1;
            }
            
        }
        public void ShineRoom(Source source)
        {
            // Starts transparent, so pixels no ray reaches add nothing when combined.
            Color[] newColorData = new Color[colorData.Length];
            for(int i = 0; i < newColorData.Length; i++) newColorData[i] = Color.Transparent;
            
            // Rays target each pixel on the map's four border lines, in pixel coordinates with X
            // as the row.
            for(int i = 0; i < Dimensions.X * GameUtil.length; i++)
            {
                PaintRay(source, new Vec(i, 0), newColorData);
                PaintRay(source, new Vec(i, Dimensions.Y * GameUtil.length - 1), newColorData);
            }
            for(int j = 0; j < Dimensions.Y * GameUtil.length; j++)
            {
                PaintRay(source, new Vec(0, j), newColorData);
                PaintRay(source, new Vec(Dimensions.X * GameUtil.length - 1, j), newColorData);
            }

            // PaintRay writes newColorData column-major (row + column*height), while colorData is
            // row-major to match the texture. The swapped indices here transpose between the two
            // layouts.
            for(int j = 0; j < Dimensions.Y * GameUtil.length; j++)
            {
                for(int i = 0; i < Dimensions.X * GameUtil.length; i++)
                {
                    colorData[j + i * Dimensions.Y * GameUtil.length] = Combine(colorData[j + i * Dimensions.Y * GameUtil.length], newColorData[i + j * Dimensions.X * GameUtil.length]);
                }
            }

            background.SetData(colorData);
        }

        public void PaintRay(Source source, Vec position, Color[] newColorData)
        {
            // The source node in pixels. Each walk steps one pixel along the axis with the larger
            // difference and moves along the other axis by the slope, rounded by the +0.5.
            Vec sourcePos = source.position * GameUtil.length;
            if(Math.Abs(sourcePos.X - position.X) < Math.Abs(sourcePos.Y - position.Y)) // == X wall
            {       
                // The row difference is smaller than the column difference here, so the divisor
                // cannot be zero.
                float dir = (float)(sourcePos.X - position.X) / (sourcePos.Y - position.Y);
                int incr; if(sourcePos.Y < position.Y) incr = 1; else incr = -1;

                int count = 0;
                while(true)
                {
                    int y = sourcePos.Y + count;
                    float x = sourcePos.X + count * (dir) + 0.5f;

                    // Check if pixel is out of the map
                    if(!IsInBounds((int)x, y)) break;

                    // Check if pixel is a wall
                    if((int)x % GameUtil.length == 0 && HorizontalSegments[(int)x / GameUtil.length ,y / GameUtil.length].IsWall()) break;
                    // On a column line the vertical segment of the current cell is tested, just as
                    // the line above tests horizontal segments on row lines.
                    if(y % GameUtil.length == 0 && VerticalSegments[(int)x / GameUtil.length ,y / GameUtil.length].IsWall()) break;
                    // At a grid node the ray also stops if the vertical segment one cell up or the
                    // horizontal one one cell left is a wall or lies outside the map.
                    if((int)x % GameUtil.length == 0 && y % GameUtil.length == 0 && (IsYWall((int)x - GameUtil.length, y) || IsXWall((int)x , y - GameUtil.length))) break;
                    
                    // The value passed is the squared pixel distance: count 3 with slope 0.5 gives
                    // 9*1.25 = 11.25 = 3²+1.5².
                    newColorData[(int)x + y * Dimensions.X * GameUtil.length] = ChangeLuminosity(source.color, count*count*(dir * dir + incr*incr));

                    count += incr;
                }
            }
            else // == Y Wall
            {
                // Returns early when the border pixel is the source itself, where both differences
                // are zero and the division below would be 0/0.
                if(sourcePos.X == position.X && sourcePos.Y == position.Y) return;
                float dir = (float)(sourcePos.Y - position.Y) / (sourcePos.X - position.X);
                int incr; if(sourcePos.X < position.X) incr = 1; else incr = -1;

                int count = 0;
                while(true)
                {
                    int x = sourcePos.X + count;
                    float y = sourcePos.Y + count * dir + 0.5f;

                    // Check if pixel is out of the map
                    if(!IsInBounds(x, (int)y)) break;

                    // Check if pixel is a wall
                    if(x % GameUtil.length == 0 && this.HorizontalSegments[x / GameUtil.length ,(int)y / GameUtil.length].IsWall()) break;
                    if((int)y % GameUtil.length == 0 && this.VerticalSegments[x / GameUtil.length ,(int)y / GameUtil.length].IsWall()) break;
                    if(x % GameUtil.length == 0 && (int)y % GameUtil.length == 0 && (IsYWall(x - GameUtil.length, (int)y) || IsXWall(x , (int)y - GameUtil.length))) break;
                    
                    newColorData[x + (int)y * Dimensions.X * GameUtil.length] = ChangeLuminosity(source.color, count*count*(incr * incr + dir * dir));

                    count += incr;
                }  
            }
        }
        private bool IsXWall(int posX, int posY)
        {
            // Positions outside the map count as walls.
            return (!IsInBounds(posX, posY) || HorizontalSegments[posX / GameUtil.length, posY / GameUtil.length].IsWall());
        }
        private bool IsYWall(int posX, int posY)
        {
            return (!IsInBounds(posX, posY) || VerticalSegments[posX / GameUtil.length, posY / GameUtil.length].IsWall());
        }
        Color ChangeLuminosity(Color color, float distSq)
        {
            // Returns the colour with R, G and B each scaled by 0.8 and rounded, keeping alpha, so
            // 255 becomes 204.
            Color c = new Color(color, color.A);
            float radius = 1000000;
            distSq = Math.Min(radius, distSq);
            float coef = 0.8f;
            c.R = (byte)(Math.Min(color.R * coef + 0.5f, 255));
            c.G = (byte)(Math.Min(color.G * coef + 0.5f, 255));
            c.B = (byte)(Math.Min(color.B * coef + 0.5f, 255));

            return c;
        }
        Color Combine(Color a, Color b){
            // Adds channel by channel, capped at 255: (200, 0, 0) plus (100, 50, 0) gives (255,
            // 50, 0).
            return new Color(Mix(a.R, b.R), Mix(a.G, b.G), Mix(a.B, b.B), Mix(a.A, b.A));
        }
        byte Mix(int a, int b){
            return (byte)(Math.Min(a + b, 255));
        }
        bool IsInBounds(int posX, int posY)
        {
            return (posX>=0 && posX< Dimensions.X * GameUtil.length && posY>=0 && posY < Dimensions.Y * GameUtil.length );
        }
        public void DrawBackground()
        {
            GameUtil.spriteBatch.Draw(background, Vector2.Zero, Color.White);
        }

        public void Draw()
        {
            // Segment.Draw skips white segments, so only walls and tinted segments appear over the
            // background.
            foreach(var s in HorizontalSegments) s.Draw();
            foreach(var s in VerticalSegments) s.Draw();
        }
    }
}
