using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Collections.Generic;

namespace Game200
{
    /// <summary>
    /// This is the main type for your game.
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Flow is Menu → CreateLevel (start button) → Play (Enter) → Won (every wall lit) → Menu,
        /// with NewRound resetting the level on the way back.
        /// </summary>
        enum GameState
        {
            Menu,
            CreateLevel,
            Play,
            Won
        }
        
        GraphicsDeviceManager graphics;
        LevelEditor levelEditor;
        Map map;
        List<Source> sources;

        Button start;
        Button youWon;
        Button exit;
        Button explain;

        GameState gameState;

        public Game1()
        {
            // The back buffer takes the display size that GameUtil reads, at full screen, so one
            // grid cell is GameUtil.length pixels on screen.
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = GameUtil.screenDim.X;
            graphics.PreferredBackBufferHeight = GameUtil.screenDim.Y;
            graphics.IsFullScreen = true;
            Content.RootDirectory = "Content";

            IsMouseVisible = true;
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // These must be set before NewRound, because Source's constructor loads its texture
            // through GameUtil.Content.
            GameUtil.Content = Content;
            GameUtil.spriteBatch = new SpriteBatch(GraphicsDevice);
            GameUtil.graphicsDevice = graphics.GraphicsDevice;

            gameState = GameState.Menu;

            NewRound();

            //UI
            start = new Button("start", GameUtil.screenDim.X/2, GameUtil.screenDim.Y/2 - 100);
            youWon = new Button("you_won", GameUtil.screenDim.X/2, GameUtil.screenDim.Y/2);
            exit = new Button("exit", GameUtil.screenDim.X/2, GameUtil.screenDim.Y/2 + 100);
            explain = new Button("explain", GameUtil.screenDim.X/2, GameUtil.screenDim.Y/2);
        }

        void NewRound()
        {
            // Rows come first, then columns. At 1920 by 1080 with length 20, the grid is 54 rows
            // by 96 columns.
            levelEditor = new LevelEditor(GameUtil.screenDim.Y / GameUtil.length, GameUtil.screenDim.X / GameUtil.length);
            map = new Map();
            sources = new List<Source>();
            // The list is never empty from here on, so Update indexes its last entry without a
            // check.
            sources.Add(new Source(new Vec(10, 10), Color.Red));
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// game-specific content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            if (Keyboard.GetState().IsKeyDown(Keys.Escape))
                Exit();

            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            switch(gameState)
            {
                case GameState.Menu:
                    start.Update();
                    exit.Update();
                    explain.Update();
                    if(start.isPressed) gameState = GameState.CreateLevel;
                    if(exit.isPressed) this.Exit();
                    break;
                case GameState.CreateLevel:
                    levelEditor.Update(elapsedTime);
                    if(Keyboard.GetState().IsKeyDown(Keys.Enter))
                    {
                        levelEditor.Export(map);
                        gameState = GameState.Play;
                        // The cursor stays hidden through play, so only the unfixed light's disc
                        // marks the mouse. It is shown again on winning.
                        IsMouseVisible = false;
                    }
                break;
                case GameState.Play:
                    // This clears segment colours from last frame's rays before the sources cast
                    // new ones this frame.
                    map.Update();
                    foreach(var source in sources)
                    {
                        source.Update();
                        source.ShedLight(map);
                    }
                    // Only the last source can be unfixed. Once it is fixed, its light is baked
                    // into the background and a new source is appended right away, so this branch
                    // runs once per placed light.
                    if(sources[sources.Count - 1].isFixed)
                    {
                        map.ShineRoom(sources[sources.Count - 1]);
                        if(map.IsDone()) 
                        {
                            IsMouseVisible = true;
                            gameState = GameState.Won;
                        }
                        // The colour comes from the count before adding: 1 gives green, 2 gives
                        // blue, 3 gives red, and so on. The new source starts with wasPressed set,
                        // so the click that fixed the previous one does not fix it. It is appended
                        // even on the winning frame, and NewRound discards it.
                        sources.Add(new Source(GameUtil.MousePos(), new Color(sources.Count%3 == 0? 255 : 0, sources.Count%3 == 1? 255 : 0, sources.Count%3 == 2? 255 : 0, 255)));
                    }
                break;
                case GameState.Won:
                    youWon.Update();
                    if(youWon.isPressed)
                    {
                        // This replaces the editor, map and sources, so the next round starts from
                        // an empty grid.
                        NewRound();
                        gameState = GameState.Menu;
                    }
                break;
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            switch(gameState)
            {
                case GameState.Menu:
                    GraphicsDevice.Clear(Color.CornflowerBlue);
                    GameUtil.spriteBatch.Begin();
                    start.Draw();
                    exit.Draw();
                    explain.Draw();
                    GameUtil.spriteBatch.End();
                break;
                case GameState.CreateLevel:
                    GraphicsDevice.Clear(Color.CornflowerBlue);
                    GameUtil.spriteBatch.Begin();
                    levelEditor.Draw();
                    GameUtil.spriteBatch.End();
                break;
                // Drawing goes back to front: baked light, live rays, discs, then wall segments on
                // top.
                case GameState.Play:
                    GraphicsDevice.Clear(Color.Black);
                    GameUtil.spriteBatch.Begin();
                    map.DrawBackground();
                    foreach(var source in sources)source.DrawRays();

                    foreach(var source in sources)source.Draw();

                    map.Draw();
                    GameUtil.spriteBatch.End();
                break;
                case GameState.Won:
                    GraphicsDevice.Clear(Color.CornflowerBlue);
                    GameUtil.spriteBatch.Begin();
                    youWon.Draw();
                    GameUtil.spriteBatch.End();
                break;
            }
            
            base.Draw(gameTime);
        }
    }
}
