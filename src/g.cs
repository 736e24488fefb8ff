/*
 * Global state and helpers shared by every screen: the screen stack, the loaded content, sound and
 * music, map geometry and the campaign with its save file. init runs on its own thread and ends by
 * calling reset under loadlock, which builds the encounters and then the World, since the World
 * reads g.encounters. The private mute flag, musicVolume and the config's volumes together decide
 * how loud sounds and songs play; setting Mute also changes the volume of the song already
 * playing. saveGame and loadGame use the same three key=value lines, and loadGame rebuilds the
 * revealed paths from the encounter states it reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace Tactics
{
    /// <summary>
    /// The screen's margins that stay visible, in buffer pixels.
    /// </summary>
    class SafeRegion
    {
        public int top, bottom, left, right;
    }

    /// <summary>
    /// Button and pointer pictures shared by several screens.
    /// </summary>
    class Images
    {
        public Texture2D pointer, A, Y, RB, lclick1, lclick2, vertButtons;
    }

    /// <summary>
    /// The game's global state: the screen stack, drawing, input, content, sound and the campaign.
    /// </summary>
    static class g
    {
        public const string SAVE_CONTAINER = "Tactics";
        public const string SAVE_FILE = "campaign.sav";

        // Screens; index 0 is the one on top.
        public static List<State> stateStack;

        // Drawing
        public static SpriteBatch spriteBatch;
        public static GraphicsDevice gd;
        public static GraphicsDeviceManager gdm;
        public static ContentManager con;
        public static RenderTarget2D render;
        public static List<Texture2D> renderReferences;
        public static int bufferW, bufferH;
        public static float pixelRatio = 1;
        public static bool HD, widescreen;
        public static SafeRegion safe;

        public static Config config;
        public static Random rand;
        public static MKeyboard keys;
        public static MMouse mouse;
        public static PlayerList players;
        public static Player player;

        // Loading
        public static Mutex loadlock;
        public static Thread initThread;
        /// <summary>
        /// Volatile because the loader thread sets these flags while other threads read them.
        /// </summary>
        public static volatile bool contentLoaded;
        public static volatile bool playerDataLoaded;
        public static bool EXIT;

        // Content
        public static SpriteFont font, bold, fontLarger, largerHilite, fontBigNums, fontBigHighlight;
        public static Texture2D pixel;
        public static Images imgs;
        public static SoundEffect tick, halt;
        public static Song musicTitle, musicMap, musicVictory;
        public static Song[] musicBattle;

        // Sound settings
        static bool mute;
        public static bool muteMusic;
        public static bool StopMusic;
        /// <summary>
        /// The volume of the current song as PlayMusic asked for it, before the config's music
        /// volume is applied; it is kept so that toggling Mute can work out the volume again.
        /// </summary>
        static float musicVolume = 1;

        // Battle
        public static int gameSpeed = 1;
        public static bool lockActorDetails;
        public static bool[] aiControlled;
        public static bool usingAI;
        public static float animCameraX, animCameraY, animCameraZ;
        public static GameState gs;
        public static Map map;

        // Campaign
        public static World world;
        public static Encounter[] encounters;
        public static Encounter currEncounter;
        public static int currBattle;
        public static int encounterbeaten;
        public static int savedEncounter;
        public static List<int> availableActors;
        public static bool inHardMode;

        // Saving
        public static volatile bool saveDone;
        public static bool saved;
        public static string saveFailedReason = "";

        /// <summary>
        /// The texts already written with onlyOnce. It is locked because init logs from its own
        /// thread.
        /// </summary>
        static HashSet<string> loggedOnce = new HashSet<string>();

        /// <summary>
        /// The loader thread: loads the content, runs every screen's static init and builds the
        /// campaign. Texture and font loads wait on the game thread, so loadlock is only taken for
        /// the last step, which touches no content.
        /// </summary>
        public static void init()
        {
            // A background thread doesn't keep the process running if the game exits before
            // loading ends.
            Thread.CurrentThread.IsBackground = true;
            try
            {
                font = con.Load<SpriteFont>("font");
                bold = con.Load<SpriteFont>("bold");
                largerHilite = con.Load<SpriteFont>("largerHilite");
                fontBigNums = con.Load<SpriteFont>("bignums");
                fontBigHighlight = con.Load<SpriteFont>("bignumsHilite");
                pixel = LoadImg("UI/pixel");

                imgs = new Images();
                imgs.pointer = LoadImg("UI/pointer");
                imgs.A = LoadImg("UI/A");
                imgs.Y = LoadImg("UI/Y");
                imgs.RB = LoadImg("UI/RB");
                imgs.lclick1 = LoadImg("UI/lclick1");
                imgs.lclick2 = LoadImg("UI/lclick2");
                imgs.vertButtons = LoadImg("UI/vertButtons");

                tick = con.Load<SoundEffect>("sound/tick");
                halt = con.Load<SoundEffect>("sound/halt");
                musicTitle = con.Load<Song>("music/title");
                musicMap = con.Load<Song>("music/map");
                musicVictory = con.Load<Song>("music/victory");
                // The battle songs are named battle1 to battle8, so the index is shifted by one.
                musicBattle = new Song[8];
                for (int i = 0; i < musicBattle.Length; i++)
                    musicBattle[i] = con.Load<Song>("music/battle" + (i + 1));

                World.background = LoadImg("world/background");
                World.minifig = LoadImg("world/minifig");

                Actor.init();
                Animation.init();
                CMapArrow.init();
                CMapLocator.init();
                Map.init();
                MenuState.init();
                StateBattle.init();
                StateDialog.Init();
                StateIntro.Init();
                StateWorld.Init();

                // The campaign and contentLoaded are set together while holding loadlock, so any
                // code that also takes loadlock finds the campaign built whenever the flag is
                // true.
                loadlock.WaitOne();
                try
                {
                    reset();
                    contentLoaded = true;
                }
                finally
                {
                    loadlock.ReleaseMutex();
                }
            }
            catch (Exception e)
            {
                // Any failure ends the thread without rethrowing, and contentLoaded stays false.
                LogError("Error loading content: " + e.Message + "@" + e.StackTrace, false);
            }
        }

        public static Texture2D LoadImg(string name)
        {
            return LoadImg(name, false);
        }

        /// <summary>
        /// Loads a picture from the content. A missing picture throws; mayBeMissing leaves the
        /// error to the caller without logging it.
        /// </summary>
        public static Texture2D LoadImg(string name, bool mayBeMissing)
        {
            try
            {
                return con.Load<Texture2D>(name);
            }
            catch (Exception e)
            {
                if (!mayBeMissing)
                    LogError("Missing picture " + name + ": " + e.Message);
                throw;
            }
        }

        public static void LogError(string text)
        {
            LogError(text, false);
        }

        /// <summary>
        /// Writes an error to the standard error stream. With onlyOnce a text that was already
        /// written is not written again, for errors that repeat every frame.
        /// </summary>
        public static void LogError(string text, bool onlyOnce)
        {
            lock (loggedOnce)
            {
                // HashSet.Add returns false for a text that is already there. A text logged
                // without onlyOnce is never added, so a later onlyOnce call with the same text
                // still writes it once.
                if (onlyOnce && !loggedOnce.Add(text))
                    return;
            }
            // The write is outside the lock, so a slow console doesn't hold up other threads that
            // log.
            Console.Error.WriteLine(text);
        }

        public static void statePush(State state)
        {
            // The newest screen goes to index 0, which is the top.
            stateStack.Insert(0, state);
        }

        public static void statePop(int count)
        {
            // Removes screens from the top; RemoveRange throws when count is larger than the
            // stack.
            stateStack.RemoveRange(0, count);
        }

        public static bool Mute
        {
            get { return mute; }
            set
            {
                mute = value;
                // The new mute state reaches the song that is playing at once, without restarting
                // it.
                applyMusicVolume();
            }
        }

        static void applyMusicVolume()
        {
            try
            {
                // For example, a song volume of 0.5 and a config music volume of 0.8 give 0.4, and
                // a product of 1.5 is clamped to 1. Either mute flag gives 0. Any exception is
                // ignored, and the player's volume stays as it was.
                MediaPlayer.Volume = mute || muteMusic ? 0 : MathHelper.Clamp(musicVolume * config.GetNum(Config.MUSIC_VOLUME), 0, 1);
            }
            catch (Exception)
            {
            }
        }

        public static void PlaySound(SoundEffect sound)
        {
            PlaySound(sound, 1f);
        }

        public static void PlaySound(SoundEffect sound, float volume)
        {
            PlaySound(sound, volume, 0, 0, false);
        }

        /// <summary>
        /// Plays a sound at a volume, pitch and pan, scaled by the config's sound_volume; nothing
        /// plays while muted.
        /// </summary>
        public static void PlaySound(SoundEffect sound, float volume, float pitch, float pan, bool loop)
        {
            // A null sound is allowed and plays nothing. Mute is checked before any instance is
            // made.
            if (sound == null || mute)
                return;
            // For example, 0.5 times a config sound volume of 1.5 gives 0.75, and 0.8 times 2 is
            // clamped to 1.
            volume = MathHelper.Clamp(volume * config.GetNum(Config.SOUND_VOLUME), 0, 1);
            try
            {
                // Each call makes a new instance, so the same sound can overlap itself. The
                // instance isn't kept, so a looped sound can't be stopped through this method.
                SoundEffectInstance instance = sound.CreateInstance();
                instance.Volume = volume;
                instance.Pitch = MathHelper.Clamp(pitch, -1, 1);
                instance.Pan = MathHelper.Clamp(pan, -1, 1);
                instance.IsLooped = loop;
                instance.Play();
            }
            catch (Exception e)
            {
                // Logged only once per message, so a sound that fails on every play doesn't flood
                // the error stream.
                LogError("Sound error: " + e.Message, true);
            }
        }

        /// <summary>
        /// Starts a song unless music is stopped; a song that is already playing goes on. The
        /// volume is scaled by the config's music_volume and is 0 while muted.
        /// </summary>
        public static void PlayMusic(Song song, bool repeat, float volume)
        {
            // When music is stopped or the song is null, the song that is playing and the stored
            // volume are both left as they were.
            if (StopMusic || song == null)
                return;
            // Stored before the try, so a later change to Mute uses this volume even if the player
            // throws.
            musicVolume = volume;
            try
            {
                MediaPlayer.IsRepeating = repeat;
                applyMusicVolume();
                // Calling this every frame with the same song doesn't restart it, while the repeat
                // setting and the volume are still applied each time.
                if (MediaPlayer.State != MediaState.Playing || MediaPlayer.Queue.ActiveSong != song)
                    MediaPlayer.Play(song);
            }
            catch (Exception e)
            {
                LogError("Music error: " + e.Message, true);
            }
        }

        public static Color makeColor(Color color, byte alpha)
        {
            // Color times a float scales all four channels, which gives a premultiplied colour. An
            // alpha of 255 keeps the colour, and 128 scales it by about 0.5.
            return color * (alpha / 255f);
        }

        public static Color makeColor(Color color, float alpha)
        {
            // Values outside 0 to 1 are clamped, so 1.5 gives the full colour.
            return color * MathHelper.Clamp(alpha, 0, 1);
        }

        public static long clamp(long value, long min, long max)
        {
            return Math.Max(min, Math.Min(max, value));
        }

        /// <summary>
        /// One to three dots, changing twice a second.
        /// </summary>
        public static string elipsis()
        {
            // The mask clears the sign bit, so the count stays non-negative after TickCount wraps.
            // For example, 1200 ms gives 1200 / 500 = 2, which is 3 dots, and 1700 ms gives 3 % 3
            // = 0, which is 1 dot.
            return new string('.', (Environment.TickCount & int.MaxValue) / 500 % 3 + 1);
        }

        public static void DrawRectangle(int x, int y, int w, int h, Color fill, Color edge)
        {
            // The edge colour fills the whole rectangle, and the fill is drawn 1 pixel inside it,
            // leaving a 1-pixel border. For example, a 14x14 marker has a 12x12 centre.
            spriteBatch.Draw(pixel, new Rectangle(x, y, w, h), edge);
            spriteBatch.Draw(pixel, new Rectangle(x + 1, y + 1, w - 2, h - 2), fill);
        }

        /// <summary>
        /// Screen offset of a map position: a tile is 64 pixels across and 32 down, and a height
        /// level lifts it 16 pixels.
        /// </summary>
        public static int isoX(float x, float y, float z)
        {
            // z plays no part in x. Tile (2, 1) lies (2 - 1) * 32 = 32 pixels right of tile (0,
            // 0).
            return (int)((x - y) * 32);
        }

        public static int isoY(float x, float y, float z)
        {
            // Tile (2, 1) at level 0 gives 3 * 16 = 48, and each level subtracts 16, so at level 1
            // it is 32.
            return (int)((x + y) * 16 - z * 16);
        }

        public static int distanceTo(int x1, int y1, int x2, int y2)
        {
            // Manhattan distance: from (0, 0) to (3, 1) it is 4.
            return Math.Abs(x1 - x2) + Math.Abs(y1 - y2);
        }

        public static int squareDistTo(int x1, int y1, int x2, int y2)
        {
            // Chebyshev distance, where diagonal neighbours count as 1: from (0, 0) to (3, 1) it
            // is 3.
            return Math.Max(Math.Abs(x1 - x2), Math.Abs(y1 - y2));
        }

        /// <summary>
        /// The number of steps a walk on the map takes between two tiles; map width times height
        /// when no walk joins them.
        /// </summary>
        public static int distanceWalk(int x1, int y1, int x2, int y2)
        {
            // A breadth-first search from the start, where -1 marks a tile not reached yet. Every
            // step costs 1, so the first time a tile comes off the queue it has its shortest
            // count.
            int[,] dist = new int[map.w, map.h];
            for (int i = 0; i < map.w; i++)
                for (int j = 0; j < map.h; j++)
                    dist[i, j] = -1;
            Queue<Point> open = new Queue<Point>();
            dist[x1, y1] = 0;
            open.Enqueue(new Point(x1, y1));
            while (open.Count > 0)
            {
                Point p = open.Dequeue();
                // The target is checked when a tile is dequeued, so a start equal to the target
                // returns 0 even on a tile that can't be walked on.
                if (p.X == x2 && p.Y == y2)
                    return dist[p.X, p.Y];
                for (int d = 0; d < 4; d++)
                {
                    Direction dir = new Direction(d);
                    int nx = p.X + dir.X(), ny = p.Y + dir.Y();
                    // The bounds are checked before dist is indexed. Map.canWalk also requires
                    // both tiles to be walkable and their heights to differ by at most 1.
                    if (nx >= 0 && ny >= 0 && nx < map.w && ny < map.h && dist[nx, ny] < 0 && map.canWalk(p.X, p.Y, dir))
                    {
                        dist[nx, ny] = dist[p.X, p.Y] + 1;
                        open.Enqueue(new Point(nx, ny));
                    }
                }
            }
            // No walk on a grid can reach w * h steps, since it visits at most w * h tiles, so
            // this value stands above every real distance.
            return map.w * map.h;
        }

        /// <summary>
        /// Starts a fresh campaign: every encounter as it first stands, the first two warriors and
        /// the party at encounter 1.
        /// </summary>
        public static void reset()
        {
            // This order is needed because the World constructor looks up g.encounters by id.
            encounters = Encounter.createAll();
            world = new World();
            availableActors = new List<int> { 7, 57 };
            savedEncounter = 1;
            encounterbeaten = 0;
            currEncounter = null;
            currBattle = 0;
            inHardMode = false;
        }

        public static void addActor(int id)
        {
            // Adding an id that is already there changes nothing, so the list holds no duplicates.
            if (!availableActors.Contains(id))
                availableActors.Add(id);
        }

        static StorageContainer openContainer(StorageDevice device)
        {
            // EndOpenContainer blocks until the container is open, so this call is synchronous.
            return device.EndOpenContainer(device.BeginOpenContainer(SAVE_CONTAINER, null, null));
        }

        /// <summary>
        /// Writes the campaign through player 1's storage device: each encounter's state, the
        /// available warriors and where the party stands.
        /// </summary>
        public static void saveGame()
        {
            // The result fields are cleared first. saveDone is set only at the very end, so a
            // thread waiting on it reads saved and saveFailedReason in their final state.
            saveDone = false;
            saved = false;
            saveFailedReason = "";
            try
            {
                StorageDevice device = players.device(1);
                // A missing or disconnected device is turned into an exception, so it takes the
                // same failure path as a failed write and leaves a readable reason.
                if (device == null || !device.IsConnected)
                    throw new IOException("No storage device is selected.");
                using (StorageContainer container = openContainer(device))
                using (StreamWriter w = new StreamWriter(container.CreateFile(SAVE_FILE)))
                {
                    // For example, states=-1,1,0 holds one state per encounter index, starting at
                    // index 0. It is followed by lines such as actors=7,57 and at=1.
                    w.WriteLine("states=" + string.Join(",", encounters.Select(e => e.state.ToString()).ToArray()));
                    w.WriteLine("actors=" + string.Join(",", availableActors.Select(a => a.ToString()).ToArray()));
                    w.WriteLine("at=" + savedEncounter);
                }
                saved = true;
            }
            catch (Exception e)
            {
                saveFailedReason = e.Message;
                LogError("Save failed: " + e.Message);
            }
            saveDone = true;
        }

        /// <summary>
        /// Reads the campaign back from a device; with no save, or one that can't be read, the
        /// campaign starts fresh.
        /// </summary>
        public static void loadGame(StorageDevice device)
        {
            // The load begins from a fresh campaign, which it then overwrites. The catch resets
            // again because a failure can leave some values already changed.
            reset();
            try
            {
                if (device != null && device.IsConnected)
                {
                    using (StorageContainer container = openContainer(device))
                    {
                        if (container.FileExists(SAVE_FILE))
                        {
                            Dictionary<string, string> values = new Dictionary<string, string>();
                            using (StreamReader r = new StreamReader(container.OpenFile(SAVE_FILE, FileMode.Open)))
                            {
                                string line;
                                while ((line = r.ReadLine()) != null)
                                {
                                    int eq = line.IndexOf('=');
                                    // Lines without '=' or with an empty key are skipped, and a
                                    // repeated key keeps its last value.
                                    if (eq > 0)
                                        values[line.Substring(0, eq)] = line.Substring(eq + 1);
                                }
                            }
                            // A missing key throws, so the campaign starts fresh. A save with a
                            // different number of encounters than world.txt now lists is refused.
                            int[] states = values["states"].Split(',').Select(int.Parse).ToArray();
                            if (states.Length != encounters.Length)
                                throw new InvalidDataException("The save holds " + states.Length + " encounters.");
                            for (int i = 0; i < states.Length; i++)
                                encounters[i].state = states[i];
                            availableActors = values["actors"].Split(',').Select(int.Parse).ToList();
                            savedEncounter = int.Parse(values["at"]);
                            // The party must stand on a real encounter, never index 0, and that
                            // encounter must have been reached.
                            if (savedEncounter < 1 || savedEncounter >= encounters.Length || encounters[savedEncounter].state < 0)
                                throw new InvalidDataException("The party stands nowhere.");
                            // The paths that the won encounters revealed.
                            foreach (Encounter e in encounters)
                                if (e.state > 0)
                                    while (world.setNextPathStep(e)) { }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogError("Could not read the save, starting fresh: " + e.Message);
                reset();
            }
            // Set after a good load and after a fallback alike, so code waiting on it never waits
            // forever.
            playerDataLoaded = true;
        }
    }
}
