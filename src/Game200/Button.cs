/*
 * Implements a clickable image for the menu and win screens. The image is centred on the given
 * point and turns yellow while the mouse is over it. Callers read isPressed after Update each
 * frame. Moving off the image clears both press flags.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Game200
{
    public class Button
    {
        Texture2D image;
        Rectangle rec;

        Color color;
        bool wasPressed;
        public bool isPressed;
        public Button(string name, int x, int y)
        {
            this.image = GameUtil.LoadImage(name);
            // Offsets the rectangle by half the texture size so that (x, y) becomes the image
            // centre.
            this.rec = new Rectangle(x - image.Width/2, y - image.Height/2, image.Width, image.Height);
            this.color = Color.White;
            this.isPressed = false;
            this.wasPressed = false;
        }
        public void Update()
        {
            
            if(rec.Contains(GameUtil.MousePoint())) 
            {
                color = Color.Yellow;
                isPressed = GameUtil.IsMousePressed();

                // While hovering, isPressed ends equal to the mouse state. On the first held frame
                // wasPressed becomes true; later held frames skip the update; a release sets both
                // false.
                if(wasPressed && isPressed)
                {

                }
                else
                {
                    wasPressed = isPressed;
                }
                if(!wasPressed) isPressed = false;
            }
            else
            {
                isPressed = false;
                wasPressed = false;
                color = Color.White;
            }
            
        }
        public void Draw()
        {
            GameUtil.spriteBatch.Draw(image,rec, color);
        }
    }
}
