/*
 * Mutable integer pair for grid positions, with X as the row and Y as the column. Vec is a class,
 * so one instance held in two places is shared. The operators return new instances and leave their
 * operands unchanged.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Game200
{
    public class Vec
    {
        public int X;
        public int Y;

        public Vec(int X, int Y)
        {
            this.X = X;
            this.Y = Y; 
        }

        public Vector2 ToVector2()
        {
            return new Vector2(this.X, this.Y);
        }

        public static void Swap(Vec a, Vec b)
        {
            Vec temp = new Vec(a.X, a.Y);
            a = new Vec(b.X, b.Y);
            b = new Vec(temp.X, temp.Y);
        }
        public static Vec operator+(Vec a, Vec b)
        {
            return new Vec(a.X + b.X, a.Y + b.Y);
        }
        public static Vec operator*(Vec a, int b)
        {
            return new Vec(a.X*b, a.Y*b);
        }
        public static Vec operator*(int b, Vec a)
        {
            return a*b;
        }
    }
}
