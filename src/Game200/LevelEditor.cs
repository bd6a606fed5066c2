/*
 * Lets the player draw walls on a grid of nodes before play. A mouse press on a node starts
 * drawing from there. While the button stays down, the arrow keys walk from node to node and
 * toggle each segment crossed, so retracing a path erases it. Export hands the segments to the
 * Map, after which Game1 switches to play.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Game200
{
    public class LevelEditor
    {
        Vec dim;
        Vec coord;

        Segment[,] horizontalSegments;
        Segment[,] verticalSegments;

        bool isDrawing;

        float curTime;
        float maxTime;

        /// <summary>
        /// dimX is the number of rows and dimY the number of columns. Each node owns one horizontal
        /// segment running right and one vertical segment running down.
        /// </summary>
        public LevelEditor(int dimX, int dimY)
        {
            dim = new Vec(dimX, dimY);
            this.isDrawing = false;
            this.curTime = 0;
            this.maxTime = 0.05f;

            this.horizontalSegments = new Segment[dim.X, dim.Y];
            this.verticalSegments = new Segment[dim.X, dim.Y];

            for(int i = 0; i < dim.X; i++)
            {
                for(int j = 0; j < dim.Y; j++)
                {
                    horizontalSegments[i,j] = new Segment(i,j,true, false);
                    verticalSegments[i,j] = new Segment(i,j,false, false);
                }
            }
        }
        public void Update(float elapsed)
        {
            curTime += elapsed;
            KeyboardState ks = Keyboard.GetState();
            if(isDrawing)
            {
                // Every move resets curTime, so at most one step happens per frame and steps are
                // at least maxTime (0.05 s) apart. Up crosses the vertical segment stored at the
                // node above, which spans down to the current node.
                if(curTime > maxTime && ks.IsKeyDown(Keys.Up) && coord.X > 0)
                {
                    curTime = 0;
                    verticalSegments[coord.X - 1, coord.Y].EditorUpd();
                    coord.X--;
                }
                if(curTime > maxTime && ks.IsKeyDown(Keys.Down) && coord.X < dim.X - 1)
                {
                    curTime = 0;
                    verticalSegments[coord.X, coord.Y].EditorUpd();
                    coord.X++;
                }
                if(curTime > maxTime && ks.IsKeyDown(Keys.Left) && coord.Y > 0)
                {
                    curTime = 0;
                    horizontalSegments[coord.X, coord.Y - 1].EditorUpd();
                    coord.Y--;
                }
                if(curTime > maxTime && ks.IsKeyDown(Keys.Right) && coord.Y < dim.Y - 1)
                {
                    curTime = 0;
                    horizontalSegments[coord.X, coord.Y].EditorUpd();
                    coord.Y++;
                }
                if(GameUtil.IsMouseReleased()) isDrawing = false;
            }
            else
            {
                // While not drawing, the current node follows the mouse. A press outside the grid
                // does not start drawing.
                coord = GameUtil.MousePos();
                if(GameUtil.IsMousePressed() && coord.X >= 0 && coord.X < dim.X && coord.Y >= 0 && coord.Y < dim.Y) isDrawing = true;
            }
        }

        public void Export(Map map)
        {
            map.Dimensions = dim;
            map.HorizontalSegments = new Segment[dim.X, dim.Y];
            map.VerticalSegments = new Segment[dim.X, dim.Y];

            for(int i = 0; i < dim.X; i++)
            {
                for(int j = 0; j < dim.Y; j++)
                {
                    // Segment is a class, so the map receives the same instances the editor
                    // edited, not copies.
                    map.HorizontalSegments[i,j] = horizontalSegments[i,j];
                    map.VerticalSegments[i,j] = verticalSegments[i,j];
                }
            }
            // SetColorData sizes its buffer from Dimensions, so it must run after Dimensions is
            // assigned.
            map.SetColorData();
        }

        public void Draw()
        {
            foreach(var s in horizontalSegments)
            {
                s.EditorDraw();
            }
            foreach(var s in verticalSegments)
            {
                s.EditorDraw();
            }
        }
    }
}
