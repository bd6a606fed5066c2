/*
 * One preview ray, drawn as the one-pixel texture stretched to dist pixels. It is rotated by angle
 * about the source's pixel position and updated by Source each frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Game200
{
    public class Ray
    {
        public Rectangle rec;
        public Texture2D image;
        public float angle;
        public Color color;
        public Ray()
        {
            image = GameUtil.LoadImage("pixel");
        }
        public void Update(Vec position, float dist, float angle, Color color)
        {
            this.angle = angle;
            this.color = color;
            this.rec = new Rectangle(GameUtil.FromCoord(position), new Point((int)(dist+0.5f), 1));
        }

        public void Draw()
        {
            // Rotating about the top-left origin points the line along (cos angle, sin angle) in
            // screen x and y.
            GameUtil.spriteBatch.Draw(image,rec, null, color, angle, Vector2.Zero, SpriteEffects.None, 0); 
        }
    }
}
