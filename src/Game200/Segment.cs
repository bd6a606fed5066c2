/*
 * One edge of the grid cell whose top-left node is position. Horizontal segments run length pixels
 * right and vertical ones run down, each 2 pixels thick. color is the base look, black for a wall
 * and white otherwise. curColor is what gets drawn; Map.ShineRay may tint it until Update restores
 * it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Game200
{
    public class Segment
    {
        public Vec position;
        public Texture2D image;
        bool isWall;

        public bool isX;
        public bool isDone;

        /// <summary>
        /// Public mirror of isWall, kept equal by the constructor and EditorUpd. Reading it does
        /// not mark the segment done.
        /// </summary>
        public bool isWallCopy;

        public Rectangle rec;
        public Color color;

        public Color curColor;
        public Segment(int x, int y, bool isX, bool isWall)
        {
            this.position = new Vec(x, y);
            this.isWall = isWall;
            this.isX = isX;
            image = GameUtil.LoadImage("pixel");
            if(isWall) color = Color.Black;
            else color = Color.White;
            curColor = color;

            if(isX) rec = new Rectangle(GameUtil.FromCoord(position), new Point(GameUtil.length, 2));
            else rec = new Rectangle(GameUtil.FromCoord(position), new Point(2, GameUtil.length));

            isDone = false;
            isWallCopy = isWall;
        }

        public void Update()
        {
            curColor = color;
        }

        public void EditorUpd()
        {
            isWall = !isWall;
            isWallCopy = isWall;
            if(isWall) color = Color.Black;
            else color = Color.White;
            curColor = color;
        }
        public bool IsWall()
        {
            // Each query marks the segment, and Map.IsDone counts marked segments as lit.
            isDone = true;
            return isWall;
        }
        public void Draw()
        {
            if(curColor != Color.White) GameUtil.spriteBatch.Draw(image, rec, curColor);
        }
        public void EditorDraw()
        {
            GameUtil.spriteBatch.Draw(image, rec, curColor);
        }
    }
}
