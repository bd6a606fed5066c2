/*
 * A light the player places. Until fixed, it follows the mouse node, shows 1001 preview rays and
 * tints the walls it faces. A fresh mouse press fixes it. Game1 then lights the room from it and
 * adds the next source.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Game200
{
    public class Source
    {
        public Vec position;
        public Texture2D image;
        public Color color;
        public int diam;
        public bool isFixed;
        bool wasPressed;

        public int rayCount;
        public Ray[] rays;

        public Source(Vec position, Color color)
        {
            this.position = position;
            this.image = GameUtil.LoadImage("disc");
            this.color = color;
            this.diam = 10;
            this.isFixed = false;
            this.wasPressed = true; // a press held when the light appears does not fix it

            // Preview rays are evenly spaced: ray i points at angle i*2π/1001.
            this.rayCount = 1001;
            this.rays = new Ray[rayCount];
            for(int i = 0; i < rayCount; i++) rays[i] = new Ray();
        }

        public void ShedLight(Map map)
        {
            if(!this.isFixed)
            {
                for(int i = 0; i < map.Dimensions.X; i++)
                {
                    for(int j = 0; j < map.Dimensions.Y; j++)
                    {
                        // Aims at the segment's midpoint, half a cell along it, so ShineRay tints
                        // the first wall hit in that direction. The returned distance is not used.
                        if(map.HorizontalSegments[i,j].isWallCopy) map.ShineRay(this, (float)Math.Atan2(i - position.X, (j - position.Y) + 0.5f));
                        if(map.VerticalSegments[i,j].isWallCopy) map.ShineRay(this, (float)Math.Atan2((i - position.X) + 0.5f, j - position.Y));
                    }
                }
                for(int i = 0; i < rayCount; i++)
                {
                    float angle = i * 2 * (float)Math.PI / rayCount;
                    // ShineRay returns a distance in cells, so multiplying by length gives the
                    // ray's length in pixels.
                    rays[i].Update(position, map.ShineRay(this, angle) * GameUtil.length, angle, color);
                }
            }
        }
        public void Update()
        {
            if(!this.isFixed)
            {
                this.position = GameUtil.MousePos();
                // Fixing needs the button to have been up in the previous frame, so a held press
                // does not fix the source.
                if(GameUtil.IsMousePressed() && !wasPressed) this.isFixed = true;
                wasPressed = GameUtil.IsMousePressed();
            }
        }

        public void DrawRays()
        {
            if(!this.isFixed) foreach(var ray in rays) ray.Draw();
        }

        public void Draw()
        {
            // Scales the disc texture so it is diam (10) pixels wide whatever its size.
            GameUtil.SimpleDraw(image, position, color, (float)diam/image.Width);
        }
    }
}
