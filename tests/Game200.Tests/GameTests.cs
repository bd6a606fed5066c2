/*
 * xUnit tests share one Game1, created by GameFixture and handed to GameTests through
 * IClassFixture, because the game's classes depend on the device and content that a single frame
 * sets up. The tests check the full-screen setup and how LevelEditor.Export fills a Map. They also
 * check how ShineRoom and Source.ShedLight light walls and leave shadows, and how GameUtil
 * converts grid points to pixels and back. Each lighting test builds its own map from
 * MapWithTwoWalls.
 */
using System;
using Game200;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

// The game's classes need its GraphicsDevice and Content: one real Game1, run for one frame, sets up GameUtil.
public class GameFixture : IDisposable
{
    public Game1 Game = new Game1();
    /// <summary>
    /// RunOneFrame runs in the constructor so GameUtil and the GraphicsDevice are set up before any
    /// test reads them.
    /// </summary>
    public GameFixture() { Game.RunOneFrame(); }
    public void Dispose() { Game.Dispose(); }
}

public class GameTests : IClassFixture<GameFixture>
{
    readonly Game1 game;
    public GameTests(GameFixture fixture) { game = fixture.Game; }

    // A 6x6 map with a horizontal wall from (3,2) to (3,3) and another right behind it, from (4,2) to (4,3).
    static Map MapWithTwoWalls()
    {
        var map = new Map();
        new LevelEditor(6, 6).Export(map);
        // EditorUpd makes the segment a wall, as ExportHandsTheEditorGridToTheMap checks through
        // isWallCopy.
        map.HorizontalSegments[3, 2].EditorUpd();
        map.HorizontalSegments[4, 2].EditorUpd();
        return map;
    }

    [Fact]
    public void StartsFullScreenAtTheDisplaySize()
    {
        var display = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode;
        var presentation = game.GraphicsDevice.PresentationParameters;
        Assert.True(presentation.IsFullScreen);
        Assert.Equal(new Point(display.Width, display.Height), new Point(presentation.BackBufferWidth, presentation.BackBufferHeight));
        Assert.Equal(new Point(display.Width, display.Height), new Point(GameUtil.screenDim.X, GameUtil.screenDim.Y));
    }

    [Fact]
    public void ExportHandsTheEditorGridToTheMap()
    {
        var map = new Map();
        new LevelEditor(4, 6).Export(map);
        Assert.Equal(new Point(4, 6), new Point(map.Dimensions.X, map.Dimensions.Y));
        // The background is Dimensions.Y cells wide and Dimensions.X cells tall, so (4,6) gives a
        // texture 6*length by 4*length.
        Assert.Equal(new Point(6 * GameUtil.length, 4 * GameUtil.length), new Point(map.background.Width, map.background.Height));
        // A map with no walls counts as done, and one unlit wall makes IsDone false.
        Assert.True(map.IsDone());
        map.VerticalSegments[1, 5].EditorUpd();
        Assert.True(map.VerticalSegments[1, 5].isWallCopy);
        Assert.False(map.IsDone());
    }

    [Fact]
    public void ShineRoomLightsWallsInSightAndLeavesShadows()
    {
        var map = MapWithTwoWalls();
        map.ShineRoom(new Source(new Vec(1, 2), Color.Red));
        Assert.True(map.HorizontalSegments[3, 2].isDone);
        Assert.False(map.HorizontalSegments[4, 2].isDone);
        Assert.False(map.IsDone());

        var pixels = new Color[map.background.Width * map.background.Height];
        map.background.GetData(pixels);
        // Pixels are row-major, indexed x + y * Width; the test expects the first pixel lit red
        // and the second, behind the walls, left black.
        Color lit = pixels[40 + 50 * map.background.Width], shadow = pixels[40 + 70 * map.background.Width];
        Assert.True(lit.R > 0 && lit.G == 0 && lit.B == 0);
        Assert.Equal(Color.Black, shadow);

        // The wall hidden from (1,2) can be lit from (5,2), on its far side, which finishes the
        // map.
        map.ShineRoom(new Source(new Vec(5, 2), Color.Green));
        Assert.True(map.IsDone());
    }

    [Fact]
    public void ShedLightColoursWallsInSightAndStopsRaysThereUntilMapUpdate()
    {
        var map = MapWithTwoWalls();
        var source = new Source(new Vec(1, 2), Color.Blue);
        source.ShedLight(map);
        Assert.Equal(Color.Blue, map.HorizontalSegments[3, 2].curColor);
        Assert.Equal(Color.Black, map.HorizontalSegments[4, 2].curColor);
        // The source is at row 1 and the first wall at row 3, so the downward ray stops after 2 *
        // length.
        Assert.Equal(2 * GameUtil.length, source.rays[source.rayCount / 4].rec.Width); // down, to the wall two rows below
        Assert.True(source.rays[0].rec.Width > map.background.Width); // right, no wall: past the edge
        // Update puts wall colours back to black.
        map.Update();
        Assert.Equal(Color.Black, map.HorizontalSegments[3, 2].curColor);
    }

    [Fact]
    public void ToCoordRoundsPixelsToTheNearestGridPointOfFromCoord()
    {
        var point = GameUtil.FromCoord(new Vec(3, 7)).ToVector2();
        foreach (var offset in new[] { -9f, 0f, 9f })
        {
            var coord = GameUtil.ToCoord(point + new Vector2(offset));
            Assert.Equal(new Point(3, 7), new Point(coord.X, coord.Y));
        }
        // Offsets of up to 9 pixels round back to (3,7) while 11 reaches (4,8), so the rounding
        // boundary lies between 9 and 11 pixels from a grid point.
        var next = GameUtil.ToCoord(point + new Vector2(11));
        Assert.Equal(new Point(4, 8), new Point(next.X, next.Y));
    }
}
