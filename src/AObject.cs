/*
 * Plays keyframed animations: each object owns a list of KeyFrame values, fills unset fields from
 * earlier frames when it is built, and on each draw call interpolates linearly between the first
 * two frames at the given tick. Each subclass applies the result in its own way: an actor's
 * position, the animation camera fields, a projected sprite, a screen-space overlay or a timed
 * sound. Once the tick passes the second frame's time, the first frame is removed, so the list is
 * consumed from the front. An object sets isDone when fewer than two frames remain. ASprite.init
 * and ASound.init must run before sprites, overlays or sounds draw, since they fill the static
 * arrays those classes read.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace Tactics {
    class AObject {
        /// <summary>
        /// Set by draw once fewer than two frames remain. AActor also sets it at construction when
        /// it is given no actor.
        /// </summary>
        public bool isDone = false;
        /// <summary>
        /// Shared with the caller: constructors store and fill in the very list they are given, and
        /// draw removes entries from it.
        /// </summary>
        protected List<KeyFrame> frames;

        /// <summary>
        /// Linear interpolation by integer tick: begin up to start, end from stop on, and a
        /// straight line in between. Example: begin 0, end 10, start 100, stop 200 and now 150 give
        /// 50 * 10 / 100 + 0 = 5. An unset end (Animation.DF) holds begin throughout. When start
        /// equals stop, every now meets one of the first two checks, so the division is never
        /// reached.
        /// </summary>
        public float progress(float begin, float end, int start, int stop, int now) {
            if (now <= start || end == Animation.DF)
                return begin;
            if (now >= stop)
                return end;

            return ((now - start) * (end - begin) / (stop - start)) + begin; //linear equation
        }

        public virtual void draw(float camerax, float cameray, float cameraz, int now) { }

        //connect the keyframes
        protected void cleanFrames(ref List<KeyFrame> frames) {
            // Starts at the second frame so each unset field inherits from the frame before, which
            // is already filled; a run of unset frames all copy the nearest earlier set value. The
            // first frame is left as given, and r is never filled because every KeyFrame
            // constructor assigns it.
            for (int a = 1; a < frames.Count(); a++) {
                //if any values are unset make it the previous value
                if (frames[a].alpha == Animation.DF)
                    frames[a].alpha = frames[a - 1].alpha;
                if (frames[a].h == Animation.DF)
                    frames[a].h = frames[a - 1].h;
                if (frames[a].time == Animation.DF)
                    frames[a].time = frames[a - 1].time;
                if (frames[a].w == Animation.DF)
                    frames[a].w = frames[a - 1].w;
                if (frames[a].x == Animation.DF)
                    frames[a].x = frames[a - 1].x;
                if (frames[a].y == Animation.DF)
                    frames[a].y = frames[a - 1].y;
                if (frames[a].z == Animation.DF)
                    frames[a].z = frames[a - 1].z;
            }
        }
    }

    /// <summary>
    /// Moves an existing Actor along the keyframe path, writing x, y and jump on each draw.
    /// </summary>
    class AActor:AObject {
        public Actor actor;

        public AActor(List<KeyFrame> frames, Actor act) {
            this.actor = act;
            cleanFrames(ref frames);
            this.frames = frames;
            // With no actor there is nothing to move, so the animation is finished at once and
            // draw never dereferences actor.
            isDone = (act==null);
        }

        public override void draw(float camerax, float cameray, float cameraz, int now) {
            if (frames.Count() <= 1)
                isDone = true;
            if (isDone)
                return;

            float thisx, thisy, thisz;

            // Only frames[0] and frames[1] are read. At most one frame is dropped per call, so a
            // tick that jumps past several keyframes catches up over later calls, clamping to each
            // segment's end value meanwhile.
            thisx = progress(frames[0].x, frames[1].x, frames[0].time, frames[1].time, now);
            thisy = progress(frames[0].y, frames[1].y, frames[0].time, frames[1].time, now);
            thisz = progress(frames[0].z, frames[1].z, frames[0].time, frames[1].time, now);

            actor.x = thisx;
            actor.y = thisy;
            actor.jump = thisz;

            //for the next frame
            if (now > frames[1].time)
                frames.RemoveAt(0);
        }
    }

    /// <summary>
    /// Animates the camera with the same interpolation as AActor, writing to g.animCameraX, Y and Z
    /// instead of to an actor.
    /// </summary>
    class AScreen : AObject {

        public AScreen(List<KeyFrame> frames) {
            cleanFrames(ref frames);
            this.frames = frames;
        }

        public override void draw(float camerax, float cameray, float cameraz, int now) {
            if (frames.Count() <= 1)
                isDone = true;
            if (isDone)
                return;

            float thisx, thisy, thisz;

            thisx = progress(frames[0].x, frames[1].x, frames[0].time, frames[1].time, now);
            thisy = progress(frames[0].y, frames[1].y, frames[0].time, frames[1].time, now);
            thisz = progress(frames[0].z, frames[1].z, frames[0].time, frames[1].time, now);

            g.animCameraX = thisx;
            g.animCameraY = thisy;
            g.animCameraZ = thisz;

            //for the next frame
            if (now > frames[1].time)
                frames.RemoveAt(0);
        }
    }

    class ASprite:AObject {
        int id;
        SpriteEffects effect;
        Color filter;

        /// <summary>
        /// Indexed by sprite id and also read by AOverlay. A slot whose file failed to load stays
        /// null, and draw skips it.
        /// </summary>
        public static Texture2D[] images;

        public static void init() {
            const int N = 50; //how many animation images

            images = new Texture2D[N];
            // Each image loads inside its own try, so one missing file leaves only its slot null
            // instead of stopping the rest.
            for (int a = 0; a < N; a++) //load animation images
                try { 
                    images[a] = g.LoadImg("animation/" + a, true);
                } catch (Exception) {}
        }

        public ASprite(int id, List<KeyFrame> frames) {
            cleanFrames(ref frames);
            this.frames = frames;
            this.id = id;
            effect = SpriteEffects.None;
            filter = Color.White;
        }

        public ASprite(int id, List<KeyFrame> frames, SpriteEffects effect, Color color) {
            cleanFrames(ref frames);
            this.frames = frames;
            this.id = id;
            this.effect = effect;
            this.filter = color;
        }

        public override void draw(float camerax, float cameray, float cameraz, int now) {
            if (frames.Count() <= 1)
                isDone = true;
            if (isDone)
                return;

            //do not actually animate until the time has gone by
            //or if id was accidentally an invalid value
            if (images[id] == null || frames[0].time > now)
                return;

            float x, y, z, r;
            Color animColor;
            Rectangle dest = new Rectangle();

            x = progress(frames[0].x, frames[1].x, frames[0].time, frames[1].time, now);
            y = progress(frames[0].y, frames[1].y, frames[0].time, frames[1].time, now);
            z = progress(frames[0].z, frames[1].z, frames[0].time, frames[1].time, now);

            // The on-screen point is the sprite's projected position minus the camera's projected
            // position, measured from the centre of g.render. The camera's z is not projected but
            // added to y.
            float drawx = (g.render.Width / 2) + g.isoX(x, y, z) - g.isoX(camerax, cameray, 0);
            float drawy = (g.render.Height / 2) + g.isoY(x, y, z) - g.isoY(camerax, cameray, 0) + cameraz; //add cameraz to lift image higher

            // A negative alpha in the current frame keeps the plain filter colour. Otherwise alpha
            // is interpolated and clamped to 0..255 before the byte cast, so overshooting
            // keyframes cannot wrap around.
            if (frames[0].alpha < 0)
                animColor = filter;
            else
                animColor = g.makeColor( filter, (byte)MathHelper.Clamp( //alpha
                    progress(frames[0].alpha, frames[1].alpha, frames[0].time, frames[1].time, now), 0, 255));

            // A negative width or height draws at the image's own size on that axis; otherwise the
            // size is interpolated, so keyframes can stretch or shrink the sprite.
            if (frames[0].w < 0) //if width is unset
                dest.Width = images[id].Width; //draw full width
            else
                dest.Width = (int)progress(frames[0].w, frames[1].w, frames[0].time, frames[1].time, now);
            if (frames[0].h < 0)
                dest.Height = images[id].Height;
            else
                dest.Height = (int)progress(frames[0].h, frames[1].h, frames[0].time, frames[1].time, now);

            dest.X = (int)drawx;
            dest.Y = (int)drawy;

            r = progress(frames[0].r, frames[1].r, frames[0].time, frames[1].time, now);

            // r is stored in degrees and converted to radians here. Rotation is about the image
            // centre, which also makes dest.X/Y the centre point on screen.
            g.spriteBatch.Draw(images[id], dest, null, animColor, 
                (float)(r * Math.PI / 180.0), new Vector2(images[id].Width / 2, images[id].Height / 2), effect, 0f);
            
            //for the next frame
            if (now > frames[1].time)
                frames.RemoveAt(0);
        }
    }

    /// <summary>
    /// Like ASprite but in screen space: x and y are used directly as pixel positions, so the
    /// camera and z are ignored. Images come from ASprite.images.
    /// </summary>
    class AOverlay:AObject {
        int id;
        SpriteEffects effect;
        Color filter;

        public AOverlay(int id, List<KeyFrame> frames) {
            cleanFrames(ref frames);
            this.frames = frames;
            this.id = id;
            effect = SpriteEffects.None;
            filter = Color.White;
        }

        public AOverlay(int id, List<KeyFrame> frames, SpriteEffects effect, Color color) {
            cleanFrames(ref frames);
            this.frames = frames;
            this.id = id;
            this.effect = effect;
            this.filter = color;
        }

        public override void draw(float camerax, float cameray, float cameraz, int now) {
            if (frames.Count() <= 1)
                isDone = true;
            if (isDone)
                return;

            //do not actually animate until the time has gone by
            //or the id was accidentally an invalid value
            if (ASprite.images[id]==null || frames[0].time > now)
                return;

            float x, y, r;
            Color animColor;
            Rectangle dest = new Rectangle();

            x = progress(frames[0].x, frames[1].x, frames[0].time, frames[1].time, now);
            y = progress(frames[0].y, frames[1].y, frames[0].time, frames[1].time, now);

            // With alpha unset this draws plain white, not filter, so a tint only shows when alpha
            // is keyframed.
            if (frames[0].alpha < 0)
                animColor = Color.White;
            else
                animColor = g.makeColor( filter, (byte)MathHelper.Clamp( //alpha
                    progress(frames[0].alpha, frames[1].alpha, frames[0].time, frames[1].time, now), 0, 255));

            if (frames[0].w < 0) //if width is unset
                dest.Width = ASprite.images[id].Width; //draw full width
            else
                dest.Width = (int)progress(frames[0].w, frames[1].w, frames[0].time, frames[1].time, now);
            if (frames[0].h < 0)
                dest.Height = ASprite.images[id].Height;
            else
                dest.Height = (int)progress(frames[0].h, frames[1].h, frames[0].time, frames[1].time, now);

            dest.X = (int)x;
            dest.Y = (int)y;

            r = progress(frames[0].r, frames[1].r, frames[0].time, frames[1].time, now);

            g.spriteBatch.Draw(ASprite.images[id], dest, null, animColor,
                (float)(r * Math.PI / 180.0), new Vector2(ASprite.images[id].Width / 2, ASprite.images[id].Height / 2), effect, 0f);

            //for the next frame
            if (now > frames[1].time)
                frames.RemoveAt(0);
        }
    }

    class ASound : AObject {
        /// <summary>
        /// Indexed by sound id. init starts at 1, so slot 0 is never loaded, and failed loads stay
        /// null.
        /// </summary>
        public static SoundEffect[] soundbank;
        int id;

        public static void init() {
            const int n = 35; //how many sounds are in sound bank
            soundbank = new SoundEffect[n];
            for (int a = 1; a < n; a++) //load them all
                try {
                    soundbank[a] = g.con.Load<SoundEffect>("sound/effects/" + a);
                } catch (Exception) { }
        }

        /// <summary>
        /// Needs at least one frame. Unset x, y and z on the first frame default to 1, 0 and 0
        /// before cleanFrames runs, so later frames inherit these values rather than staying unset.
        /// </summary>
        public ASound(int id, List<KeyFrame> frames) {
            //fill in default values
            if (frames[0].x == Animation.DF)
                frames[0].x = 1;
            if (frames[0].y == Animation.DF)
                frames[0].y = 0;
            if (frames[0].z == Animation.DF)
                frames[0].z = 0;

            cleanFrames(ref frames);
            this.frames = frames;
            this.id = id;
        }

        public override void draw(float camerax, float cameray, float cameraz, int now) {
            if (frames.Count() <= 1)
                isDone = true;
            if (isDone)
                return;

            // A frame plays only when draw is called on exactly its tick; if that tick is skipped,
            // the sound never plays. The frame is dropped on the next call after its time. Since
            // draw stops once one frame remains, the final frame never plays and serves only as an
            // end marker.
            if (frames.Count != 1 && frames[0].time == now)
                g.PlaySound(soundbank[id], frames[0].x, frames[0].y, frames[0].z, false);

            //for the next frame
            if (now > frames[0].time)
                frames.RemoveAt(0);
        }
    }

    /// <summary>
    /// One point on an animation path at tick time. Fields not passed to a constructor are set to
    /// Animation.DF so cleanFrames can fill them, except r, which is 0 and so never inherits.
    /// </summary>
    class KeyFrame
    {
        public float x, y, z, w, h, r, alpha;
        public int time;

        public KeyFrame(int time)
        {
            this.time = time;
            this.x = Animation.DF;
            this.y = Animation.DF;
            this.z = Animation.DF;
            this.w = Animation.DF;
            this.h = Animation.DF;
            this.alpha = Animation.DF;
            this.r = 0;
        }

        public KeyFrame(int time, float x, float y, float z)
        {
            this.time = time;
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = Animation.DF;
            this.h = Animation.DF;
            this.alpha = Animation.DF;
            this.r = 0;
        }

        public KeyFrame(int time, float x, float y, float z, float w, float h)
        {
            this.time = time;
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
            this.h = h;
            this.alpha = Animation.DF;
            this.r = 0;
        }

        public KeyFrame(int time, float x, float y, float z, float w, float h, float a, int r)
        {
            this.time = time;
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
            this.h = h;
            this.r = r;
            this.alpha = a;
        }
    }
}
