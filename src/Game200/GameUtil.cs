/*
 * Holds the shared graphics objects and the grid conventions the other types rely on.
 * Game1.LoadContent fills in Content, spriteBatch and graphicsDevice, so loading and drawing only
 * work after that call. Grid positions are Vec values with X as the row and Y as the column, one
 * cell being length pixels. XNA points and vectors use X for the screen column, so the conversion
 * methods swap the axes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;

namespace Game200
{
    public static class GameUtil
    {
        static public ContentManager Content;
        static public SpriteBatch spriteBatch;
        static public GraphicsDevice graphicsDevice;
        static public Vec screenDim;
        /// <summary>
        /// Pixels per grid cell. It is also the scale between map cells and Map's per-pixel
        /// lighting buffer.
        /// </summary>
        static public int length;
        static GameUtil(){
            screenDim = new Vec(GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width,
                                GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height);
            length = 20;
        }
        static public Vector2 UnitVector(float angle)
        {
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }
        

        //
        // Graphics
        //

        static public Texture2D LoadImage(string name)
        {
            return Content.Load<Texture2D>(name);
        }

        static public void SimpleDraw(Texture2D image, Vec position, Color color, float scale)
        {
            // The origin is the texture centre, so the image is drawn centred on the grid node's
            // pixel position.
            spriteBatch.Draw(
                image, 
                FromCoord(position).ToVector2(),
                null,
                color,
                0.0f,
                new Vector2(image.Width / 2f, image.Height / 2f),
                scale,
                SpriteEffects.None,
                0.0f);
        }

        static public Vec ToCoord(Vector2 pos)
        {
            // Swaps the axes and rounds to the nearest grid node. Pixel (55, 31) gives row
            // (int)(1.55+0.5)=2 and column (int)(2.75+0.5)=3.
            return new Vec((int)(pos.Y/length + 0.5f), (int)(pos.X/length + 0.5f) );
        }
        static public Point FromCoord(Vec pos)
        {
            return new Point(pos.Y * length, pos.X * length );
        }
        static public Vector2 FromCoord(Vector2 pos)
        {
            return new Vector2(pos.Y * length, pos.X * length );
        }
        static public Vec MousePos()
        {
            return ToCoord(new Vector2(Mouse.GetState().X, Mouse.GetState().Y));
        }
        static public Point MousePoint()
        {
            return new Point(Mouse.GetState().X, Mouse.GetState().Y);
        }
        static public bool IsMousePressed()
        {
            if(Mouse.GetState().LeftButton == ButtonState.Pressed) return true;
            return false;
        }
        public static bool IsMouseReleased()
        {
            if(Mouse.GetState().LeftButton == ButtonState.Released) return true;
            return false;
        }
    }
}
