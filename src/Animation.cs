/*
 * Builds and plays the effects for one attack: the constructor picks a branch by attack type and
 * fills a list of timed objects (sounds, sprites, actor moves, overlays and a screen object), each
 * driven by its own list of key frames stamped with frame numbers. Positions come from the
 * caster's and target's coordinates and the map height under them, read through maph. Several
 * branches also nudge actors on the target tile or in the effect area through bump. After
 * construction the owner calls draw once per frame; draw gives every object the same step counter,
 * advances it, and sets isDone once all objects report they have finished. The constructor also
 * writes the shared camera fields on g.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace Tactics
{
    /// <summary>
    /// The objects list is filled only in the constructor and never changed afterwards, and step
    /// only moves forward, so an instance plays its timeline once from frame 0 to the end.
    /// </summary>
    class Animation
    {
        /// <summary>
        /// Frame counter shared by every object. The first draw call passes 0, and step goes up by
        /// one after all objects are drawn, so a key frame stamped N is drawn on the (N+1)th call
        /// to draw.
        /// </summary>
        int step = 0;
        /// <summary>
        /// Public and writable from outside. The constructor sets it only in the fallback branch
        /// for unhandled attack types; otherwise draw recomputes it on every call from the objects'
        /// own isDone flags.
        /// </summary>
        public bool isDone = false;
        /// <summary>
        /// Objects are drawn in the order they were added, which is the order written inside each
        /// branch.
        /// </summary>
        List<AObject> objects;

        /// <summary>
        /// Static and independent of any instance; it initialises the two object types that need
        /// shared setup, sprites before sounds. The Cleave, SwingHammer and WhirlStaff branches
        /// index ASprite.images directly while they are being built.
        /// </summary>
        public static void init()
        {
            ASprite.init();
            ASound.init();
        }

        /// <summary>
        /// screenx and screeny feed only the camera fields. tx and ty are the target tile; they are
        /// value parameters, so the Charge, Flamethrower and HealMinions branches can overwrite
        /// them locally without affecting the caller. The result is the objects list, whose
        /// contents depend entirely on id.
        /// </summary>
        public Animation(Attack.Type id, int screenx, int screeny, ref Actor caster, int tx, int ty, List<Actor> targets)
        {
            // These are shared fields on g, so building a new Animation moves the animation camera
            // even before the first draw.
            g.animCameraX = screenx;
            g.animCameraY = screeny;
            // The camera height is the map height under the screen tile times 16. For example, a
            // tile of height 3 gives 48, and a tile outside the map gives 16 because maph returns
            // 1 there.
            g.animCameraZ = maph(screenx, screeny) * 16;

            // head and side are built from the same tile delta from caster to target. Branches use
            // head.x and head.y as offset multipliers and head.toDegrees() for rotation, and use
            // side for tile steps (side.X(), side.Y() and Attack.moveAt).
            Heading head = new Heading(tx - caster.ix, ty - caster.iy);
            Direction side = new Direction(tx - caster.ix, ty - caster.iy);
            List<KeyFrame> pos;
            // Shared flip setting. Some branches change it before use (Slice, StiffPorter,
            // Grenade, RigorMortis), and many others pass it unchanged as None.
            SpriteEffects seff = SpriteEffects.None;
            //prepare positions
            float cx = caster.x;
            float cy = caster.y;
            // The cast truncates toward zero, so a caster at x 2.7 gives ix 2. ix and iy feed
            // maph, the effects area and every distance calculation.
            int ix = (int)cx;
            int iy = (int)cy;
            // Scratch frame count, assigned inside a branch before it is read. Most branches set
            // it to distance times 4 or 5; the Needles and IceStorm loops set it to the loop
            // index.
            int buffer;
            // Sprite heights sit one below the tile height: a tile of height 3 gives cz 2, and any
            // off-map tile gives 0 because maph returns 1 there.
            float cz = maph(ix, iy) - 1;
            float tz = maph(tx, ty) - 1;

            // The list is created before the branch chain, so an attack that adds nothing still
            // has an empty list. draw then reports done on its first call, because an empty loop
            // leaves allDone true.
            objects = new List<AObject>();
            // targetActor is the actor standing on the target tile, or null when the tile is empty.
            // Branches that only decorate a hit check it before adding per-target parts.
            Actor targetActor = g.gs.getActor(tx, ty);
            // The area is computed from the truncated caster tile and the target tile, then turned
            // into the list of actors inside it.
            bool[,] area = Attack.getEffectsArea(id, ix, iy, tx, ty);
            // Only the Skewer, SwingHammer and HealMinions branches read affectees; the other
            // branches work from targetActor or from positions alone.
            List<Actor> affectees = g.gs.targeted(area);

            // Two slash sprites cross the target: the first plays over frames 0-30 and the second,
            // mirrored, over 30-60. The sound's key frames at 0, 30 and 60 line up with those
            // starts and the end, and the hit bump starts once the second slash ends.
            if (id == Attack.Type.Slash)
            {
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(30));
                pos.Add(new KeyFrame(60));
                objects.Add(new ASound(2, pos));

                pos = new List<KeyFrame>();
                // The slash starts two below the target tile height at full alpha (255) and drifts
                // by -0.3 in x and -0.1 in y while fading to 64. The DF size and height arguments
                // are left to KeyFrame's own handling.
                pos.Add(new KeyFrame(0, tx, ty, tz - 2, DF, DF, 255, 0));
                pos.Add(new KeyFrame(30, tx - 0.3f, ty - 0.1f, DF, DF, DF, 64, 0));
                objects.Add(new ASprite(3, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(30, tx, ty, tz - 2, DF, DF, 255, 0));
                pos.Add(new KeyFrame(60, tx - 0.1f, ty - 0.3f, DF, DF, DF, 64, 0));
                // The mirrored copy drifts along the other diagonal (-0.1 in x, -0.3 in y), so the
                // two passes form a cross.
                objects.Add(new ASprite(3, pos, SpriteEffects.FlipHorizontally, Color.White));

                if (targetActor != null)
                {
                    // A bump starting at 60 adds key frames at 60, 68 and 76, so with a target
                    // present this animation runs until frame 76 rather than 60.
                    objects.Add(bump(targetActor, head, 60));
                }
            }
            #region class1
            else if (id == Attack.Type.SwigRum)
            {
                // The sound's key frames carry extra values (0.6, 0.6, 1) that ASound reads. Three
                // red 16 by 16 sprites follow at 30-frame intervals, each moving from cz-2 to cz
                // beside the caster.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, 0.6f, 0, 0));
                pos.Add(new KeyFrame(60, 0.6f, 0, 0));
                pos.Add(new KeyFrame(90, 1, 0, 0));
                objects.Add(new ASound(1, pos));

                pos = new List<KeyFrame>();
                // Each red sprite starts at a slightly different offset from the caster (+0.1 x,
                // then 0, then +0.1 x) and ends at a different offset, so the three do not
                // overlap.
                pos.Add(new KeyFrame(0, cx+0.1f, cy, cz-2, 16, 16));
                pos.Add(new KeyFrame(30, cx+0.2f, cy, cz));
                objects.Add(new ASprite(9, pos, seff, Color.Red));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(30, cx, cy, cz - 2, 16, 16));
                pos.Add(new KeyFrame(60, cx-0.2f, cy, cz));
                objects.Add(new ASprite(9, pos, seff, Color.Red));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(60, cx + 0.1f, cy, cz - 2, 16, 16));
                pos.Add(new KeyFrame(90, cx, cy-0.2f, cz));
                objects.Add(new ASprite(9, pos, seff, Color.Red));

            }
            else if (id == Attack.Type.FlashPowder)
            {
                // Two sounds play back to back: 0-30 with extra values of 0.8, then 30-60. The
                // powder sprite moves from cz to cz+2 over frames 0-30, and at frame 30 a
                // full-screen overlay appears.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, 0.8f, 0, 0));
                pos.Add(new KeyFrame(30, 0.8f, 0, 0));
                objects.Add(new ASound(3, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(30));
                pos.Add(new KeyFrame(60));
                objects.Add(new ASound(4, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx, cy, cz));
                pos.Add(new KeyFrame(30, DF, DF, cz+2));
                objects.Add(new ASprite(1, pos));

                pos = new List<KeyFrame>();
                // The overlay sits at 0,0,0 with a 1600 by 1600 size. It starts at alpha 255 and
                // falls to 60 by frame 45, giving a 15-frame flash that begins as the powder
                // sprite finishes.
                pos.Add(new KeyFrame(30, 0, 0, 0, 1600, 1600, 255, 0));
                pos.Add(new KeyFrame(45, DF, DF, DF, DF, DF, 60, 0));
                objects.Add(new AOverlay(2, pos, seff, Color.LightYellow));

            }
            else if (id == Attack.Type.PistolShot)
            {
                // Shot travel time grows with distance at 4 frames per tile. For example, at
                // distance 3 buffer is 12: the bullet flies over frames 0-12, and the hit bump
                // runs at 12, 20 and 28.
                buffer = g.distanceTo(ix, iy, tx, ty)*4;
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(buffer));
                objects.Add(new ASound(26, pos));
                
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx, cy, cz - 1));
                pos.Add(new KeyFrame(buffer, tx, ty, tz));
                objects.Add(new ASprite(5, pos));

                pos = new List<KeyFrame>();

                if (targetActor != null)
                {
                    objects.Add(bump(targetActor, head, buffer));
                }
            }
            else if (id == Attack.Type.Slice)
            {
                // The later checks overwrite the earlier one, so the x sign decides when it is
                // non-zero. A head of (0,1) gives both flips, (1,1) ends as FlipVertically, (-1,1)
                // as FlipHorizontally, and (0,-1) or (0,0) keeps None.
                if (head.y > 0)
                {
                    seff = SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically;
                }
                if (head.x > 0)
                {
                    seff = SpriteEffects.FlipVertically;
                }
                if (head.x < 0)
                {
                    seff = SpriteEffects.FlipHorizontally;
                }

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(60));
                objects.Add(new ASound(22, pos));


                pos = new List<KeyFrame>();
                // The cut sweeps across the target perpendicular to head. For example, with head
                // (1,0) it moves from (tx, ty+0.2) to (tx, ty-0.2); with head (0,1) from (tx+0.5,
                // ty) to (tx-0.5, ty). Alpha falls from 255 to 64 over 60 frames.
                pos.Add(new KeyFrame(0, tx+0.5f*head.y, ty+0.2f*head.x, tz-2, DF, DF, 255, 0));
                pos.Add(new KeyFrame(60, tx-0.5f*head.y, ty-0.2f*head.x, DF, DF, DF, 64, 0));
                objects.Add(new ASprite(4, pos, seff, Color.White));
            }
            else if (id == Attack.Type.SmokeBomb)
            {
                #region smoke bomb
                // A central puff plays over frames 0-100. Four more puffs start at frame 40, two
                // tiles out along each axis, and end at 140, so the animation outlasts its
                // 100-frame sound by 40 frames.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(100));
                objects.Add(new ASound(4, pos));

                pos = new List<KeyFrame>();
                // Alpha falls from 200 to 20 while z drops by 0.8. The outer puffs start one lower
                // (cz-1) and drop to cz-1.8.
                pos.Add(new KeyFrame(0, cx, cy, cz, DF, DF, 200, 0));
                pos.Add(new KeyFrame(100, DF, DF, cz - 0.8f, DF, DF, 20, 0));
                objects.Add(new ASprite(8, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(40, cx - 2, cy, cz - 1, DF, DF, 200, 0));
                pos.Add(new KeyFrame(140, DF, DF, cz - 1.8f, DF, DF, 20, 0));
                objects.Add(new ASprite(8, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(40, cx + 2, cy, cz - 1, DF, DF, 200, 0));
                pos.Add(new KeyFrame(140, DF, DF, cz - 1.8f, DF, DF, 20, 0));
                objects.Add(new ASprite(8, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(40, cx, cy - 2, cz - 1, DF, DF, 200, 0));
                pos.Add(new KeyFrame(140, DF, DF, cz - 1.8f, DF, DF, 20, 0));
                objects.Add(new ASprite(8, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(40, cx, cy + 2, cz - 1, DF, DF, 200, 0));
                pos.Add(new KeyFrame(140, DF, DF, cz - 1.8f, DF, DF, 20, 0));
                objects.Add(new ASprite(8, pos));
                #endregion
            }
            else if (id == Attack.Type.ThrowingStar)
            {
                #region throwing star
                // The star flies 5 frames per tile and spins 20 degrees per frame of flight. At
                // distance 2 buffer is 10, so it lands at frame 10 having turned 200 degrees, and
                // the bump follows at 10, 18 and 26.
                buffer = g.distanceTo(ix, iy, tx, ty) * 5;
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx, cy, cz - 1, DF, DF, DF, 0));
                pos.Add(new KeyFrame(buffer, tx, ty, tz, DF, DF, DF, buffer * 20));
                objects.Add(new ASprite(7, pos));

                if (targetActor != null)
                {
                    objects.Add(bump(targetActor, head, buffer));
                }
                #endregion
            }
            else if (id == Attack.Type.Leap)
            {
                // The caster itself is moved by an AActor: z goes from 0 to cz-500 by frame 30,
                // the caster crosses to the target tile by 80, and z returns to 0 at 110. The
                // sound covers frames 0-80 only.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(80));
                objects.Add(new ASound(20, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, caster.x, caster.y, 0));
                pos.Add(new KeyFrame(30, DF, DF, cz - 500));
                // At frame 80 only x and y are set and z is DF, so the z value set at frame 30
                // governs the horizontal crossing.
                pos.Add(new KeyFrame(80, tx, ty, DF));
                pos.Add(new KeyFrame(110, DF, DF, 0));
                objects.Add(new AActor(pos, caster));
            }
            #endregion
            #region class2
            else if (id == Attack.Type.Skewer)
            {
                #region skewer
                // The spear sprite is rotated to head.toDegrees() on every key frame. It thrusts
                // two steps along head by frame 20 and returns by 40. Every actor in the effects
                // area, not only targetActor, then gets a bump starting at 40.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx, cy, cz - 1, DF, DF, DF, head.toDegrees()));
                pos.Add(new KeyFrame(20, cx+2*head.x, cy+2*head.y, cz-1, DF, DF, DF, head.toDegrees()));
                pos.Add(new KeyFrame(40, cx, cy, cz - 1, DF, DF, DF, head.toDegrees()));
                objects.Add(new ASprite(6, pos));

                foreach (Actor affectee in affectees)
                {
                    objects.Add(bump(affectee, head, 40));
                }
                #endregion
            }
            else if (id == Attack.Type.ShieldWall)
            {
                // The caster hops (AActor z 0, -16, 0 over frames 0-20). Then four shield sprites
                // appear on the four neighbouring tiles at frame 20 and sink by one while fading
                // to alpha 60 at frame 80.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(40));
                objects.Add(new ASound(3, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx, cy, 0));
                pos.Add(new KeyFrame(10, cx, cy, -16));
                pos.Add(new KeyFrame(20, cx, cy, 0));
                objects.Add(new AActor(pos, caster));

                pos = new List<KeyFrame>();
                // Sprite 10 is used for +x and, flipped, for +y; sprite 11 for -y and, flipped,
                // for -x. Swapping an image id or a flip here changes only the matching side of
                // the wall.
                pos.Add(new KeyFrame(20, cx+1, cy, cz));
                pos.Add(new KeyFrame(80, cx+1, cy, cz-1, DF, DF, 60, 0));
                objects.Add(new ASprite(10, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(20, cx, cy - 1, cz));
                pos.Add(new KeyFrame(80, cx, cy-1, cz-1, DF, DF, 60, 0));
                objects.Add(new ASprite(11, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(20, cx-1, cy, cz));
                pos.Add(new KeyFrame(80, cx-1, cy, cz-1, DF, DF, 60, 0));
                objects.Add(new ASprite(11, pos, SpriteEffects.FlipHorizontally, Color.White));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(20, cx, cy+1, cz));
                pos.Add(new KeyFrame(80, cx, cy+1, cz-1, DF, DF, 60, 0));
                objects.Add(new ASprite(10, pos, SpriteEffects.FlipHorizontally, Color.White));

            }
            else if (id == Attack.Type.ThrowingSpear)
            {
                #region throwing spear

                // The spear climbs straight up to a fixed z of 35 by frame 40, crosses to the
                // target at that height while turned 180 degrees by 60, and drops to the target's
                // ground height by 100. The 35 is an absolute height, not relative to cz.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(80));
                pos.Add(new KeyFrame(100));
                objects.Add(new ASound(10, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx, cy, cz));
                pos.Add(new KeyFrame(40, cx, cy, 35));
                pos.Add(new KeyFrame(60, tx, ty, 35, DF, DF, DF, 180));
                // This uses maph directly (the raw tile height), not tz, which is one lower, so
                // the spear lands one unit higher than sprites placed at tz.
                pos.Add(new KeyFrame(100, tx, ty, maph(tx, ty), DF, DF, DF, 180));
                objects.Add(new ASprite(6, pos));

                #endregion
            }
            else if (id == Attack.Type.SpearDance)
            {
                #region spear dance
                // The caster's spear rises from cz-1 to cz+1 by frame 20, spins 1080 degrees
                // (three turns) between frames 20 and 120, then holds until 140.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx, cy, cz - 1));
                pos.Add(new KeyFrame(20, cx, cy, cz + 1));
                pos.Add(new KeyFrame(120, cx, cy, cz+1, DF, DF, DF, 1080));
                pos.Add(new KeyFrame(140, cx, cy, cz+1, DF, DF, DF, 1080));
                objects.Add(new ASprite(6, pos));

                // One throw sound fires at each of the four launches; the last key frame marks the end.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(20));
                pos.Add(new KeyFrame(40));
                pos.Add(new KeyFrame(60));
                pos.Add(new KeyFrame(80));
                pos.Add(new KeyFrame(100));
                objects.Add(new ASound(10, pos));

                pos = new List<KeyFrame>();
                // Each of the four spears takes 40 frames from z 35 above the caster to a tile two
                // away: +x launches at 20, -x at 40, -y at 60 and +y at 80, so the last one lands
                // at 120.
                pos.Add(new KeyFrame(20, cx, cy, 35, DF, DF, DF, 180));
                // Landing height comes from the integer tile two away, so a landing tile off the
                // map uses height 1 while x still uses the fractional cx+2.
                pos.Add(new KeyFrame(60, cx + 2, cy, maph(ix + 2, iy), DF, DF, DF, 180));
                objects.Add(new ASprite(6, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(40, cx, cy, 35, DF, DF, DF, 180));
                pos.Add(new KeyFrame(80, cx - 2, cy, maph(ix - 2, iy), DF, DF, DF, 180));
                objects.Add(new ASprite(6, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(60, cx, cy, 35, DF, DF, DF, 180));
                pos.Add(new KeyFrame(100, cx, cy - 2, maph(ix, iy - 2), DF, DF, DF, 180));
                objects.Add(new ASprite(6, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(80, cx, cy, 35, DF, DF, DF, 180));
                pos.Add(new KeyFrame(120, cx, cy + 2, maph(ix, iy + 2), DF, DF, DF, 180));
                objects.Add(new ASprite(6, pos));

                #endregion
            }
            else if (id == Attack.Type.SuddenBlow)
            {
                // The hand sprite thrusts from 0.2 to one full step along head, brightening from
                // 60 to 255 by frame 10, and holds until 26. The hit bump starts at 10 and ends at
                // 26, the same frame the sound ends.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(26));
                objects.Add(new ASound(13, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx + 0.2f * head.x, cy + 0.2f * head.y, cz - 1, DF, DF, 60, 0));
                pos.Add(new KeyFrame(10, cx + head.x, cy + head.y, cz - 1, DF, DF, 255, 0));
                // A key frame with only time and position, and DF for the position, marks the end
                // of the sprite's life at frame 26.
                pos.Add(new KeyFrame(26, DF, DF, DF));
                objects.Add(new ASprite(12, pos));

                if (targetActor != null)
                {
                    objects.Add(bump(targetActor, head, 10));
                }
            }
            else if (id == Attack.Type.CombatFocus)
            {
                // A green 64 by 64 aura on the caster brightens from 60 to 255 over 120 frames.
                // Four sprites converge on the caster one after another, each taking 30 frames,
                // from ±0.4 in x and one above or below cz. The sound stops at 60 while the
                // visuals run to 120.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(60));
                objects.Add(new ASound(14, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx, cy, cz, 64, 64, 60, 0));
                pos.Add(new KeyFrame(120, cx, cy, cz, 64, 64, 255, 0));
                objects.Add(new ASprite(13, pos, SpriteEffects.None, Color.Green));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx + 0.4f, cy, cz + 1));
                pos.Add(new KeyFrame(30, cx, cy, cz));
                objects.Add(new ASprite(14, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(30, cx - 0.4f, cy, cz + 1));
                pos.Add(new KeyFrame(60, cx, cy, cz));
                objects.Add(new ASprite(14, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(60, cx - 0.4f, cy, cz - 1));
                pos.Add(new KeyFrame(90, cx, cy, cz));
                objects.Add(new ASprite(14, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(90, cx + 0.4f, cy, cz - 1));
                pos.Add(new KeyFrame(120, cx, cy, cz));
                objects.Add(new ASprite(14, pos));
            }
            else if (id == Attack.Type.Paralyze)
            {
                // The thrust is rotated to head and goes 0.2, 0.8, then 0.2 steps along head over
                // frames 0-20, peaking at alpha 255 at frame 10. The sound starts only at 20,
                // after the thrust has returned.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(20));
                pos.Add(new KeyFrame(60));
                objects.Add(new ASound(11, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx + 0.2f * head.x, cy + 0.2f * head.y, cz - 1, DF, DF, 60, head.toDegrees()));
                pos.Add(new KeyFrame(10, cx + 0.8f * head.x, cy + 0.8f * head.y, cz - 1, DF, DF, 255, head.toDegrees()));
                pos.Add(new KeyFrame(20, cx + 0.2f * head.x, cy + 0.2f * head.y, cz - 1, DF, DF, 60, head.toDegrees()));
                objects.Add(new ASprite(12, pos));
            }
            else if (id == Attack.Type.GuardBreak)
            {
                // Four short flashes of the same sprite land on the tile one step along head,
                // offset by +0.2 x, -0.2 x, -0.2 y and +0.2 y. They start at frames 0, 5, 10 and
                // 15, and each fades from 255 to 60.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(20));
                objects.Add(new ASound(13, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx+0.2f+head.x, cy+head.y, cz-1, DF, DF, 255, 0));
                pos.Add(new KeyFrame(10, cx+0.2f+head.x, cy+head.y, cz-1, DF, DF, 60, 0));
                objects.Add(new ASprite(12, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(5, cx-0.2f+head.x, cy+head.y, cz-1, DF, DF, 255, 0));
                pos.Add(new KeyFrame(15, cx-0.2f+head.x, cy+head.y, cz-1, DF, DF, 60, 0));
                objects.Add(new ASprite(12, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(10, cx+head.x, cy-0.2f+head.y, cz-1, DF, DF, 255, 0));
                pos.Add(new KeyFrame(15, cx+head.x, cy-0.2f+head.y, cz-1, DF, DF, 60, 0));
                objects.Add(new ASprite(12, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(15, cx + head.x, cy+0.2f+head.y, cz-1, DF, DF, 255, 0));
                pos.Add(new KeyFrame(20, cx + head.x, cy+0.2f+head.y, cz-1, DF, DF, 60, 0));
                objects.Add(new ASprite(12, pos));
            }
            else if (id == Attack.Type.PrecisionCut)
            {
                // Two cuts at fixed angles of 315 and 45 degrees cross the target. The first plays
                // over frames 0-20 and the second over 30-50, and the three sound key frames match
                // those starts and the end.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(30));
                pos.Add(new KeyFrame(50));
                objects.Add(new ASound(2, pos));


                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, tx, ty, tz - 2, DF, DF, 255, 315));
                pos.Add(new KeyFrame(20, tx - 0.3f, ty - 0.1f, DF, DF, DF, 64, 315));
                objects.Add(new ASprite(16, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(30, tx, ty, tz - 2, DF, DF, 255, 45));
                pos.Add(new KeyFrame(50, tx - 0.1f, ty - 0.3f, DF, DF, DF, 64, 45));
                objects.Add(new ASprite(16, pos));
            }
            else if (id == Attack.Type.Sprint)
            {
                // This matches CombatFocus in layout but with a yellow aura and sprite 15. Each
                // small sprite moves up by one in z at a fixed offset instead of converging on the
                // caster.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(60));
                objects.Add(new ASound(20, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx, cy, cz, 64, 64, 60, 0));
                pos.Add(new KeyFrame(120, cx, cy, cz, 64, 64, 255, 0));
                objects.Add(new ASprite(13, pos, SpriteEffects.None, Color.Yellow));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx + 0.4f, cy, cz));
                pos.Add(new KeyFrame(30, cx + 0.4f, cy, cz + 1));
                objects.Add(new ASprite(15, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(30, cx - 0.4f, cy, cz));
                pos.Add(new KeyFrame(60, cx - 0.4f, cy, cz + 1));
                objects.Add(new ASprite(15, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(60, cx - 0.4f, cy, cz - 1));
                pos.Add(new KeyFrame(90, cx - 0.4f, cy, cz));
                objects.Add(new ASprite(15, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(90, cx + 0.4f, cy, cz - 1));
                pos.Add(new KeyFrame(120, cx + 0.4f, cy, cz));
                objects.Add(new ASprite(15, pos));
            }
            else if (id == Attack.Type.Charge)
            {
                #region charge

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(60));
                objects.Add(new ASound(20, pos));

                pos = new List<KeyFrame>();
                // The out arguments overwrite tx and ty with the tile where the charge stops, up
                // to 5 tiles along side. Everything after this line in the branch uses that
                // landing tile. targetActor was looked up from the original target before this.
                Attack.moveAt(caster.ix, caster.iy, side, 5, g.gs, out tx, out ty);
                // Seven frames per tile from the truncated caster tile to the landing tile. For
                // example, a 3-tile charge gives 21 frames, and the bump on the original target
                // runs at 21, 29 and 37.
                int chargeFrames = g.distanceTo(ix, iy, tx, ty) * 7;
                // The actor starts from its exact fractional position and ends on the landing
                // tile's integer coordinates at z 0.
                pos.Add(new KeyFrame(0, caster.x, caster.y, 0));
                pos.Add(new KeyFrame(chargeFrames, tx, ty, 0));
                objects.Add(new AActor(pos, caster));

                if (targetActor != null)
                {
                    objects.Add(bump(targetActor, head, chargeFrames));
                }
                #endregion
            }
            else if (id == Attack.Type.Rage)
            {
                // A red aura brightens over 50 frames while four sprites all start at frame 0 and
                // converge together at 50, unlike the staggered CombatFocus. The sound runs to 60.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(60));
                objects.Add(new ASound(14, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx, cy, cz, 64, 64, 60, 0));
                pos.Add(new KeyFrame(50, cx, cy, cz, 64, 64, 255, 0));
                objects.Add(new ASprite(13, pos, SpriteEffects.None, Color.Red));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx + 0.4f, cy, cz));
                pos.Add(new KeyFrame(50, cx, cy, cz));
                objects.Add(new ASprite(17, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx - 0.4f, cy, cz));
                pos.Add(new KeyFrame(50, cx, cy, cz));
                objects.Add(new ASprite(17, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx - 0.4f, cy, cz - 1));
                pos.Add(new KeyFrame(50, cx, cy, cz));
                objects.Add(new ASprite(17, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx + 0.4f, cy, cz - 1));
                pos.Add(new KeyFrame(50, cx, cy, cz));
                objects.Add(new ASprite(17, pos));
            }
            else if (id == Attack.Type.Cleave)
            {
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(60));
                objects.Add(new ASound(22, pos));

                pos = new List<KeyFrame>();
                // The pixel height of image 18 drives the sprite's height argument, so the blade
                // is drawn at full height, then half, alternately.
                int height = ASprite.images[18].Height;
                // The blade turns 90 degrees backwards every 20 frames, from 90 to -270 (one full
                // turn) over 80 frames. Its height alternates between full and half, and it keeps
                // going 20 frames after the 60-frame sound ends.
                pos.Add(new KeyFrame(0, cx, cy, cz - 2, DF, height, DF, 90));
                pos.Add(new KeyFrame(20, cx, cy, cz - 2, DF, height / 2, DF, 0));
                pos.Add(new KeyFrame(40, cx, cy, cz - 2, DF, height, DF, -90));
                pos.Add(new KeyFrame(60, cx, cy, cz - 2, DF, height / 2, DF, -180));
                pos.Add(new KeyFrame(80, cx, cy, cz - 2, DF, height, DF, -270));
                objects.Add(new ASprite(18, pos));
            }
            else if (id == Attack.Type.Fireball)
            {
                // The fireball falls from 35 above the target to tz by frame 60, then fades to
                // alpha 60 by frame 80. The sound switches from the flight sound (0-60) to the
                // impact sound (60-80) at the moment it lands.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(60));
                objects.Add(new ASound(10, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(60));
                pos.Add(new KeyFrame(80));
                objects.Add(new ASound(4, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, tx, ty, tz + 35));
                pos.Add(new KeyFrame(60, tx, ty, tz));
                // The rotation argument takes an int, so DF is cast here and passes as -99999.
                pos.Add(new KeyFrame(80, tx, ty, tz, DF, DF, 60, (int)DF));
                objects.Add(new ASprite(19, pos));
            }
            else if (id == Attack.Type.Bolt)
            {
                // The bolt sprite sits on the target at full alpha and fades to 10 over 30 frames,
                // with a 30-frame sound.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(30));
                objects.Add(new ASound(6, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, tx, ty, tz, DF, DF, 255, 0));
                pos.Add(new KeyFrame(30, tx, ty, tz, DF, DF, 10, 0));
                objects.Add(new ASprite(20, pos));
            }
            else if (id == Attack.Type.Flare)
            {
                // Same shape as Bolt but with sprite 19, a different sound, and a fade all the way
                // to 0.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(30));
                objects.Add(new ASound(4, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, tx, ty, tz, DF, DF, 255, 0));
                pos.Add(new KeyFrame(30, tx, ty, tz, DF, DF, 0, 0));
                objects.Add(new ASprite(19, pos));
            }
            else if (id == Attack.Type.Freeze)
            {
                // The frost sprite brightens from 60 to 200 by frame 60 and holds until 120. The
                // sound starts only at 60, when the sprite reaches full brightness.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(60));
                pos.Add(new KeyFrame(120));
                objects.Add(new ASound(12, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, tx, ty, tz, DF, DF, 60, 0));
                pos.Add(new KeyFrame(60, tx, ty, tz, DF, DF, 200, 0));
                pos.Add(new KeyFrame(120, tx, ty, tz, DF, DF, 200, 0));
                objects.Add(new ASprite(21, pos));
            }
            else if (id == Attack.Type.ThrowRock)
            {
                // The rock starts 6 above the caster's height (cz+6) but already over the target,
                // fades in by 40, and drops to tz by 80. The impact sound plays from 80 to 90,
                // when it lands.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(80));
                pos.Add(new KeyFrame(90));
                objects.Add(new ASound(26, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, tx, ty, cz + 6, DF, DF, 60, 0));
                pos.Add(new KeyFrame(40, tx, ty, DF, DF, DF, 255, 0));
                pos.Add(new KeyFrame(80, tx, ty, tz));
                pos.Add(new KeyFrame(90, tx, ty, tz));
                objects.Add(new ASprite(22, pos));
            }
            else if (id == Attack.Type.Flamethrower)
            {
                // The target moves three tiles further along side. For example, with side.X() 1
                // and side.Y() 0 the flames aim three tiles past the target in x. tz still comes
                // from the original target tile.
                tx += 3 * side.X();
                ty += 3 * side.Y();
                int min = 0;
                int max = 40;
                // Forty flame sprites launch one frame apart, and each flies for 40 frames: flame
                // i runs from frame i to i+40. Each aims at a random point in [0,2) past the
                // shifted target in x and y, so the last flame ends at 79, just inside the
                // 80-frame sound.
                for (int i = min; i < max; i++)
                {
                    objects.Add(spawnAndMove(i, i + max, 19, cx, cy, cz - 1, tx+2*(float)g.rand.NextDouble(), ty+2*(float)g.rand.NextDouble(), tz));
                }

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(80));
                objects.Add(new ASound(12, pos));

            }
            else if (id == Attack.Type.StickyGoo)
            {
                // The goo sprite follows the same climb, cross and drop path as ThrowingSpear,
                // landing at tz at frame 100. The impact sound plays over 100-110.
                buffer = g.distanceTo(ix, iy, tx, ty) * 5;
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx, cy, cz - 1));
                pos.Add(new KeyFrame(40, cx, cy, 35));
                pos.Add(new KeyFrame(60, tx, ty, 35, DF, DF, DF, 180));
                pos.Add(new KeyFrame(100, tx, ty, tz, DF, DF, DF, 180));
                objects.Add(new ASprite(25, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(100));
                pos.Add(new KeyFrame(110));
                objects.Add(new ASound(26, pos));

                // Five splats spread from the target over frames 100-130: one each toward x-1,
                // y-1, x+1 and y+1, and one that stays put. DF passed as a coordinate reaches the
                // end key frame unchanged.
                objects.Add(spawnAndMove(100, 130, 27, tx, ty, tz, tx - 1, DF, DF));
                objects.Add(spawnAndMove(100, 130, 27, tx, ty, tz, DF, ty - 1, DF));
                objects.Add(spawnAndMove(100, 130, 27, tx, ty, tz, tx + 1, DF, DF));
                objects.Add(spawnAndMove(100, 130, 27, tx, ty, tz, DF, ty + 1, DF));
                objects.Add(spawnAndMove(100, 130, 27, tx, ty, tz, DF, DF, DF));
            }
            else if (id == Attack.Type.HealingPotion)
            {
                // The potion sprite rises from cz to cz+2 and brightens from 90 to 255 over the
                // caster by frame 30, then ends at 50. Everything after the short sound is added
                // only when an actor stands on the target tile.
                buffer = g.distanceTo(ix, iy, tx, ty) * 5;
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx, cy, cz, DF, DF, 90, 0));
                pos.Add(new KeyFrame(30, cx, cy, cz+2, DF, DF, 255, 0));
                pos.Add(new KeyFrame(50, cx, cy, cz+2));
                objects.Add(new ASprite(23, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(20));
                objects.Add(new ASound(3, pos));

                if (targetActor != null)
                {
                    pos = new List<KeyFrame>();
                    // A dark red 64 by 64 aura brightens over 30-150. Four heart sprites rise by
                    // one at ±0.4 offsets, one per 30 frames from 30 to 150, and the heal bump and
                    // sound start at 150 when the last heart finishes.
                    pos.Add(new KeyFrame(30, tx, ty, tz, 64, 64, 60, 0));
                    pos.Add(new KeyFrame(150, tx, ty, tz, 64, 64, 255, 0));
                    objects.Add(new ASprite(13, pos, SpriteEffects.None, Color.DarkRed));
                    objects.Add(spawnAndMove(30, 60, 9, tx + 0.4f, ty, tz, DF, DF, tz + 1, Color.Red));
                    objects.Add(spawnAndMove(60, 90, 9, tx - 0.4f, ty, tz, DF, DF, tz + 1, Color.Red));
                    objects.Add(spawnAndMove(90, 120, 9, tx, ty + 0.4f, tz, DF, DF, tz + 1, Color.Red));
                    objects.Add(spawnAndMove(120, 150, 9, tx, ty - 0.4f, tz, DF, DF, tz + 1, Color.Red));
                    // Heading(DF, DF) is passed as the bump direction, so the middle bump key
                    // frame is offset by 0.15 times whatever x and y that Heading holds.
                    objects.Add(bump(targetActor, new Heading(DF, DF), 150));

                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(150));
                    pos.Add(new KeyFrame(166));
                    objects.Add(new ASound(23, pos));
                }
            }
            else if (id == Attack.Type.ManaPotion)
            {
                // Same timeline as HealingPotion with potion sprite 24, a dark blue aura, white
                // sparkles and sound 25 in place of sound 23.
                buffer = g.distanceTo(ix, iy, tx, ty) * 5;
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx, cy, cz, DF, DF, 90, 0));
                pos.Add(new KeyFrame(30, cx, cy, cz + 2, DF, DF, 255, 0));
                pos.Add(new KeyFrame(50, cx, cy, cz + 2));
                objects.Add(new ASprite(24, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(20));
                objects.Add(new ASound(3, pos));

                if (targetActor != null)
                {
                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(30, tx, ty, tz, 64, 64, 60, 0));
                    pos.Add(new KeyFrame(150, tx, ty, tz, 64, 64, 255, 0));
                    objects.Add(new ASprite(13, pos, SpriteEffects.None, Color.DarkBlue));
                    objects.Add(spawnAndMove(30, 60, 9, tx + 0.4f, ty, tz, DF, DF, tz + 1, Color.White));
                    objects.Add(spawnAndMove(60, 90, 9, tx - 0.4f, ty, tz, DF, DF, tz + 1, Color.White));
                    objects.Add(spawnAndMove(90, 120, 9, tx, ty + 0.4f, tz, DF, DF, tz + 1, Color.White));
                    objects.Add(spawnAndMove(120, 150, 9, tx, ty - 0.4f, tz, DF, DF, tz + 1, Color.White));
                    objects.Add(bump(targetActor, new Heading(DF, DF), 150));

                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(150));
                    pos.Add(new KeyFrame(166));
                    objects.Add(new ASound(25, pos));
                }
            }
            #endregion
            #region class 3
            else if (id == Attack.Type.ShieldBash)
            {
                // Only the caster moves: a bump along head starting at 0 gives key frames at 0, 8
                // and 16, within the 30-frame sound.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(30));
                objects.Add(new ASound(5, pos));

                pos = new List<KeyFrame>();

                objects.Add(bump(caster, head, 0));
            }
            else if (id == Attack.Type.WarCry)
            {
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(30));
                objects.Add(new ASound(7, pos));

                pos = new List<KeyFrame>();

                // Same as ShieldBash, but the caster's bump uses Heading(DF, DF) instead of the
                // real heading, and sound 7 plays.
                objects.Add(bump(caster, new Heading(DF, DF), 0));
            }
            else if (id == Attack.Type.ThrowingKnife)
            {
                // The knife is rotated to head only on its first key frame and flies 5 frames per
                // tile. At distance 4 it lands at frame 20, with the bump at 20, 28 and 36.
                buffer = g.distanceTo(ix, iy, tx, ty) * 5;
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx, cy, cz - 1, DF, DF, DF, head.toDegrees()));
                pos.Add(new KeyFrame(buffer, tx, ty, tz));
                objects.Add(new ASprite(28, pos));

                if (targetActor != null)
                {
                    objects.Add(bump(targetActor, head, buffer));
                }
            }
            else if (id == Attack.Type.Barrage)
            {
                // Fifteen arrows share the spear-style path (up to z 35 by 40, over to the target
                // by 60). Each lands at a random frame and a random spot near the target, so the
                // volley spreads out in both time and place.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(80));
                pos.Add(new KeyFrame(100));
                objects.Add(new ASound(10, pos));

                for (int i = 0; i < 15; i++)
                {
                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(0, cx, cy, cz - 1));
                    pos.Add(new KeyFrame(40, cx, cy, 35));
                    pos.Add(new KeyFrame(60, tx, ty, 35, DF, DF, DF, 180));
                    // Random.Next(15) returns 0 to 14, so arrows land between frames 100 and 114.
                    // The landing point is offset by up to ±1 in x and y, with height from maph of
                    // the target tile.
                    pos.Add(new KeyFrame(100 + g.rand.Next(15), tx + 2 * (float)g.rand.NextDouble() - 1, ty + 2 * (float)g.rand.NextDouble() - 1, maph(tx, ty), DF, DF, DF, 180));
                    objects.Add(new ASprite(29, pos));
                }
            }
            else if (id == Attack.Type.PoisonArrow)
            {
                // The arrow lands at frame 100 on the same path as ThrowingSpear. With a target
                // present, a dark green aura brightens over 100-220, and four green sprites drop
                // from tz+1 to tz at ±0.4 offsets, one per 30 frames.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(80));
                pos.Add(new KeyFrame(100));
                objects.Add(new ASound(10, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx, cy, cz - 1));
                pos.Add(new KeyFrame(40, cx, cy, 35));
                pos.Add(new KeyFrame(60, tx, ty, 35, DF, DF, DF, 180));
                pos.Add(new KeyFrame(100, tx, ty, maph(tx, ty), DF, DF, DF, 180));
                objects.Add(new ASprite(29, pos));

                if (targetActor != null)
                {
                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(100, tx, ty, tz, 64, 64, 60, 0));
                    pos.Add(new KeyFrame(220, tx, ty, tz, 64, 64, 255, 0));
                    objects.Add(new ASprite(13, pos, SpriteEffects.None, Color.DarkGreen));
                    objects.Add(spawnAndMove(100, 130, 30, tx + 0.4f, ty, tz + 1, DF, DF, tz, Color.Green));
                    objects.Add(spawnAndMove(130, 160, 30, tx - 0.4f, ty, tz + 1, DF, DF, tz, Color.Green));
                    objects.Add(spawnAndMove(160, 190, 30, tx, ty + 0.4f, tz + 1, DF, DF, tz, Color.Green));
                    objects.Add(spawnAndMove(190, 220, 30, tx, ty - 0.4f, tz + 1, DF, DF, tz, Color.Green));

                }

            }
            else if (id == Attack.Type.SwingHammer)
            {
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(50));
                objects.Add(new ASound(22, pos));

                pos = new List<KeyFrame>();
                // The height comes from image 18 even though sprite 31 is drawn, so the swing's
                // height follows image 18's size.
                int height = ASprite.images[18].Height;
                // The hammer sweeps from 45 degrees before the heading to 45 after over 50 frames.
                // The middle key at frame 10 has no rotation argument. The bump on every affected
                // actor starts at 50, when the sweep ends.
                pos.Add(new KeyFrame(0, cx, cy, cz - 2, DF, height, DF, head.toDegrees()-45));
                pos.Add(new KeyFrame(10, cx, cy, cz - 2, DF, height));
                pos.Add(new KeyFrame(50, cx, cy, cz - 2, DF, height, DF, head.toDegrees() + 45));
                objects.Add(new ASprite(31, pos));

                foreach (Actor a in affectees)
                {
                    objects.Add(bump(a, head, 50));
                }
            }
            else if (id == Attack.Type.HardenArmor)
            {
                // The effect is placed on the target tile, not the caster. A gray aura brightens
                // over 120 frames while four vertically flipped sprites rise by one at ±0.4
                // offsets, starting at frames 0, 30, 60 and 90.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(60));
                objects.Add(new ASound(14, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, tx, ty, tz, 64, 64, 60, 0));
                pos.Add(new KeyFrame(120, tx, ty, tz, 64, 64, 255, 0));
                objects.Add(new ASprite(13, pos, SpriteEffects.None, Color.Gray));
                objects.Add(spawnAndMove(0, 30, 30, tx + 0.4f, ty, tz, DF, DF, tz + 1, Color.White, SpriteEffects.FlipVertically));
                objects.Add(spawnAndMove(30, 60, 30, tx - 0.4f, ty, tz, DF, DF, tz + 1, Color.White, SpriteEffects.FlipVertically));
                objects.Add(spawnAndMove(60, 90, 30, tx, ty + 0.4f, tz, DF, DF, tz + 1, Color.White, SpriteEffects.FlipVertically));
                objects.Add(spawnAndMove(90, 120, 30, tx, ty - 0.4f, tz, DF, DF, tz + 1, Color.White, SpriteEffects.FlipVertically));
            }
            else if(id == Attack.Type.Needles)
            {
                // Fifteen needles fly toward random points within ±0.5 of the target, launched one
                // frame apart. Because the existing comment's flight time uses the integer
                // distance, every needle in a throw flies for the same number of frames.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(80));
                objects.Add(new ASound(10, pos));

                for (int i = 0; i < 15; i++)
                {
                    buffer = i;
                    pos = new List<KeyFrame>();
                    float aimX, aimY;
                    aimX = tx + (float)g.rand.NextDouble() - .5f;
                    aimY = ty + (float)g.rand.NextDouble() - .5f;
                    // head is replaced with each needle's own direction. After the loop it holds
                    // the last needle's heading, and nothing later in this branch reads it.
                    head = new Heading(aimX-cx, aimY-cy);
                    // Needles start one frame apart. Each flies for 5 frames per tile of distance,
                    // so at distance 3 needle i flies from frame i to frame i+15. The extra 90
                    // degrees aligns the thin 4x1 sprite with its line of travel.
                    pos.Add(new KeyFrame(buffer, cx, cy, cz - 1, 4, 1, DF, head.toDegrees()+90));
                    pos.Add(new KeyFrame(buffer+g.distanceTo(ix, iy, tx, ty) * 5, aimX, aimY, tz - 1, DF, DF, DF, head.toDegrees()+90));
                    objects.Add(new ASprite(2, pos, seff, Color.LightSlateGray));

                }
            }
            else if (id == Attack.Type.IceStorm)
            {
                // Sixty ice shards start one frame apart at random points within ±1.5 of the
                // target. Each falls from tz+5 to tz+3 while brightening from 140 to 200 over 40
                // frames, then down to tz-1 by 120 frames after its start, so the last shard ends
                // at frame 179.
                for (int i = 0; i < 60; i++)
                {
                    buffer = i;
                    pos = new List<KeyFrame>();
                    // cx and cy are overwritten with each shard's position. This is the final use
                    // of both in the branch, so the caster position is not needed again here.
                    cx = tx + (float)(g.rand.NextDouble() * 3) - 1.5f;
                    cy = ty + (float)(g.rand.NextDouble() * 3) - 1.5f;
                    pos.Add(new KeyFrame(buffer, cx, cy, tz + 5, DF, DF, 140, 0));
                    pos.Add(new KeyFrame(buffer + 40, cx, cy, tz + 3, DF, DF, 200, 0));
                    pos.Add(new KeyFrame(buffer + 120, cx, cy, tz - 1));
                    objects.Add(new ASprite(26, pos));
                }
            }
            else if (id == Attack.Type.EarthQuake)
            {
                // The screen object shakes diagonally around the caster with shrinking offsets of
                // 0.2, 0.1 and 0.05, alternating sides every 10 frames. It ends at frame 70
                // exactly on cx, cy and cz after starting at cz+1.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx, cy, cz+1));
                pos.Add(new KeyFrame(10, cx + 0.2f, cy - 0.2f, DF));
                pos.Add(new KeyFrame(20, cx - 0.2f, cy + 0.2f, DF));
                pos.Add(new KeyFrame(30, cx + 0.1f, cy - 0.1f, DF));
                pos.Add(new KeyFrame(40, cx - 0.1f, cy + 0.1f, DF));
                pos.Add(new KeyFrame(50, cx + 0.05f, cy - 0.05f, DF));
                pos.Add(new KeyFrame(60, cx - 0.05f, cy + 0.05f, DF));
                pos.Add(new KeyFrame(70, cx, cy, cz));
                objects.Add(new AScreen(pos));
            }
            else if (id == Attack.Type.VoidStone)
            {
                // Two sounds share the 90, 150 and 210 key frames but start at 30 and 0
                // respectively. A gray aura brightens over 0-220, and the stone sprite rises by
                // one while brightening by frame 50, then stays until 220.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(30));
                pos.Add(new KeyFrame(90));
                pos.Add(new KeyFrame(150));
                pos.Add(new KeyFrame(210));
                objects.Add(new ASound(14, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(90));
                pos.Add(new KeyFrame(150));
                pos.Add(new KeyFrame(210));
                objects.Add(new ASound(19, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx, cy, cz, 64, 64, 60, 0));
                pos.Add(new KeyFrame(220, cx, cy, cz, 64, 64, 255, 0));
                objects.Add(new ASprite(13, pos, SpriteEffects.None, Color.Gray));


                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx, cy, cz, DF, DF, 60, 0));
                pos.Add(new KeyFrame(50, cx, cy, cz+1, DF, DF, 255, 0));
                pos.Add(new KeyFrame(220));
                objects.Add(new ASprite(33, pos));

                // Three five-frame bolt flashes at frames 30, 90 and 150 line up with the first
                // sound's key frames. DF end coordinates are passed straight into their second key
                // frame.
                objects.Add(spawnAndMove(30, 35, 20, cx, cy, cz - 1, DF, DF, DF));
                objects.Add(spawnAndMove(90, 95, 20, cx, cy, cz - 1, DF, DF, DF));
                objects.Add(spawnAndMove(150, 155, 20, cx, cy, cz - 1, DF, DF, DF));
            }
            else if (id == Attack.Type.Curse)
            {
                // Nothing is added when the target tile is empty, so draw reports done on its
                // first call. Otherwise a dark aura grows to 150 and a red symbol rotated 180
                // degrees rises by one over 80 frames, followed by the sound over 80-150.
                if (targetActor != null)
                {
                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(0, tx, ty, tz, 64, 64, 60, 0));
                    pos.Add(new KeyFrame(80, tx, ty, tz, 64, 64, 150, 0));
                    objects.Add(new ASprite(13, pos, SpriteEffects.None, Color.DarkGray));

                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(0, tx, ty, tz, DF, DF, 150, 180));
                    pos.Add(new KeyFrame(80, tx, ty, tz+1, DF, DF, 255, 180));
                    objects.Add(new ASprite(32, pos, seff, Color.Red));

                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(80));
                    pos.Add(new KeyFrame(150));
                    objects.Add(new ASound(12, pos));
                }
            }
            else if (id == Attack.Type.HealingPrayer)
            {
                // The prayer sound plays even on an empty tile. With a target, the heal visuals
                // match HealingPotion's, but the bump uses Heading(-1,-1), so its middle key frame
                // is offset by 0.15 times that Heading's x and y.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(30));
                objects.Add(new ASound(15, pos));

                if (targetActor != null)
                {
                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(30, tx, ty, tz, 64, 64, 60, 0));
                    pos.Add(new KeyFrame(150, tx, ty, tz, 64, 64, 255, 0));
                    objects.Add(new ASprite(13, pos, SpriteEffects.None, Color.DarkRed));
                    objects.Add(spawnAndMove(30, 60, 9, tx + 0.4f, ty, tz, DF, DF, tz + 1, Color.Red));
                    objects.Add(spawnAndMove(60, 90, 9, tx - 0.4f, ty, tz, DF, DF, tz + 1, Color.Red));
                    objects.Add(spawnAndMove(90, 120, 9, tx, ty + 0.4f, tz, DF, DF, tz + 1, Color.Red));
                    objects.Add(spawnAndMove(120, 150, 9, tx, ty - 0.4f, tz, DF, DF, tz + 1, Color.Red));
                    objects.Add(bump(targetActor, new Heading(-1,-1), 150));

                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(150));
                    pos.Add(new KeyFrame(166));
                    objects.Add(new ASound(23, pos));
                }
            }
            else if (id == Attack.Type.SummonGhost)
            {
                // The summon types add only a sound spanning frames 0-1, so they finish almost at
                // once.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(1));
                objects.Add(new ASound(17, pos));
            }
            else if (id == Attack.Type.SummonWulf)
            {
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(1));
                objects.Add(new ASound(30, pos));
            }
            else if (id == Attack.Type.WillOWisp)
            {
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(1));
                objects.Add(new ASound(6, pos));
            }
            else if (id == Attack.Type.SmitingPrayer)
            {
                // With a target, a black aura grows to 180 over 30-150 while four white sprites
                // drop from tz+1. A white symbol rises to tz+2 by 80 and holds, and a red copy at
                // the same spot fades in from 0 to 255 over 80-150.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(30));
                objects.Add(new ASound(15, pos));

                if (targetActor != null)
                {
                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(30, tx, ty, tz, 64, 64, 60, 0));
                    pos.Add(new KeyFrame(150, tx, ty, tz, 64, 64, 180, 0));
                    objects.Add(new ASprite(13, pos, SpriteEffects.None, Color.Black));
                    objects.Add(spawnAndMove(30, 60, 30, tx + 0.4f, ty, tz + 1, DF, DF, tz, Color.White));
                    objects.Add(spawnAndMove(60, 90, 30, tx - 0.4f, ty, tz + 1, DF, DF, tz, Color.White));
                    objects.Add(spawnAndMove(90, 120, 30, tx, ty + 0.4f, tz + 1, DF, DF, tz, Color.White));
                    objects.Add(spawnAndMove(120, 150, 30, tx, ty - 0.4f, tz + 1, DF, DF, tz, Color.White));

                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(30, tx, ty, tz, DF, DF, 60, 0));
                    pos.Add(new KeyFrame(80, tx, ty, tz + 2, DF, DF, 255, 0));
                    pos.Add(new KeyFrame(150, tx, ty, tz + 2, DF, DF, DF, 0));
                    objects.Add(new ASprite(32, pos, SpriteEffects.None, Color.White));

                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(80, tx, ty, tz + 2, DF, DF, 0, 0));
                    pos.Add(new KeyFrame(150, DF, DF, DF, DF, DF, 255, 0));
                    objects.Add(new ASprite(32, pos, SpriteEffects.None, Color.Red));

                    pos = new List<KeyFrame>();


                }
            }
            else if (id == Attack.Type.LayOnHands)
            {
                // The sound and the caster's hand thrust at the end of the branch are always
                // added. The white aura, the rising white symbol and the four hearts appear only
                // with a target, and the hearts run until 150, well past the 60-frame sound.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(60));
                objects.Add(new ASound(15, pos));

                if (targetActor != null)
                {
                    pos = new List<KeyFrame>();
                    // The aura sits one below the target height, brightens from 90 to 255 by frame
                    // 30, and ends at 60.
                    pos.Add(new KeyFrame(10, tx, ty, tz-1, 64, 64, 90, 0));
                    pos.Add(new KeyFrame(30, tx, ty, tz-1, DF, DF, 255, 0));
                    pos.Add(new KeyFrame(60, DF, DF, DF));
                    objects.Add(new ASprite(13, pos, seff, Color.White));

                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(10, tx, ty, tz, DF, DF, 60, 0));
                    pos.Add(new KeyFrame(30, tx, ty, tz + 2, DF, DF, 255, 0));
                    pos.Add(new KeyFrame(60, tx, ty, tz + 2, DF, DF, DF, 0));
                    objects.Add(new ASprite(32, pos, SpriteEffects.None, Color.White));

                    objects.Add(spawnAndMove(30, 60, 9, tx + 0.4f, ty, tz, DF, DF, tz + 1, Color.Red));
                    objects.Add(spawnAndMove(60, 90, 9, tx - 0.4f, ty, tz, DF, DF, tz + 1, Color.Red));
                    objects.Add(spawnAndMove(90, 120, 9, tx, ty + 0.4f, tz, DF, DF, tz + 1, Color.Red));
                    objects.Add(spawnAndMove(120, 150, 9, tx, ty - 0.4f, tz, DF, DF, tz + 1, Color.Red));
                }

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx + 0.2f * head.x, cy + 0.2f * head.y, cz - 1, DF, DF, 60, 0));
                pos.Add(new KeyFrame(10, cx + head.x, cy + head.y, cz - 1, DF, DF, 255, 0));
                pos.Add(new KeyFrame(60));
                objects.Add(new ASprite(12, pos));
            }
            else if (id == Attack.Type.HolyLight)
            {
                // A tall beam 32 wide and 512 high is placed 29 above the target and offset by
                // -0.5 in x. Its alpha goes from 20 to 120, 180 and then 40 between frames 10 and
                // 130.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(60));
                objects.Add(new ASound(15, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(10, tx - 0.5f, ty, tz + 29, 32, 512, 20, 0));
                pos.Add(new KeyFrame(30, DF, DF, DF, 32,DF, 120, 0));
                pos.Add(new KeyFrame(90, DF, DF, DF, 32, DF, 180, 0));
                pos.Add(new KeyFrame(130, DF, DF, DF, 32, DF, 40, 0));
                objects.Add(new ASprite(2, pos, seff, Color.LightBlue));

                for (int i = 0; i < 20; i++)
                {
                    // Twenty motes start one frame apart from frame 30 and each falls for 40
                    // frames, from tz+20 to tz-1, with x and y jittered within ±0.2 of the target.
                    objects.Add(spawnAndMove(30 + i, 70 + i, 34, tx+(float)g.rand.NextDouble() * 0.4f - 0.2f, ty+(float)g.rand.NextDouble() * 0.4f - 0.2f, tz + 20, DF, DF, tz - 1, Color.LightSkyBlue));
                }
            }
            else if (id == Attack.Type.Dispel)
            {
                // A blue aura on the target rises from 60 to 255 in 8 frames and then fades to 0
                // by frame 30.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(30));
                objects.Add(new ASound(22, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, tx, ty, tz, 64, 64, 60, 0));
                pos.Add(new KeyFrame(8, DF, DF, DF, DF, DF, 255, 0));
                pos.Add(new KeyFrame(30, DF, DF, DF, DF, DF, 0, 0));
                objects.Add(new ASprite(13, pos, seff, Color.Blue));
            }
            else if (id == Attack.Type.WrithingTouch)
            {
                // This follows LayOnHands with a black aura that stops at alpha 150, a flipped red
                // symbol held until 120, and four red sprites dropping at 30, 50, 70 and 90. The
                // last sprite lasts 30 frames instead of 20.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(60));
                objects.Add(new ASound(15, pos));

                if (targetActor != null)
                {
                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(10, tx, ty, tz - 1, 64, 64, 90, 0));
                    pos.Add(new KeyFrame(30, tx, ty, tz - 1, DF, DF, 150, 0));
                    pos.Add(new KeyFrame(120, DF, DF, DF));
                    objects.Add(new ASprite(13, pos, seff, Color.Black));

                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(10, tx, ty, tz, DF, DF, 60, 0));
                    pos.Add(new KeyFrame(30, tx, ty, tz + 2, DF, DF, 255, 0));
                    pos.Add(new KeyFrame(120, tx, ty, tz + 2, DF, DF, DF, 0));
                    objects.Add(new ASprite(32, pos, SpriteEffects.FlipVertically, Color.Red));

                    objects.Add(spawnAndMove(30, 50, 30, tx + 0.4f, ty, tz + 1, DF, DF, tz, Color.Red));
                    objects.Add(spawnAndMove(50, 70, 30, tx - 0.4f, ty, tz + 1, DF, DF, tz, Color.Red));
                    objects.Add(spawnAndMove(70, 90, 30, tx, ty + 0.4f, tz + 1, DF, DF, tz, Color.Red));
                    objects.Add(spawnAndMove(90, 120, 30, tx, ty - 0.4f, tz + 1, DF, DF, tz, Color.Red));
                }

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx + 0.2f * head.x, cy + 0.2f * head.y, cz - 1, DF, DF, 60, 0));
                pos.Add(new KeyFrame(10, cx + head.x, cy + head.y, cz - 1, DF, DF, 255, 0));
                pos.Add(new KeyFrame(60));
                objects.Add(new ASprite(12, pos));
            }
            else if (id == Attack.Type.DrainingTouch)
            {
                // With a target, four red sprites drop at the target while four hearts rise at the
                // caster, both at start frames 30, 60, 90 and 120. They are listed out of time
                // order, which changes only their draw order.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(60));
                objects.Add(new ASound(15, pos));

                if (targetActor != null)
                {
                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(10, tx, ty, tz-1, 64, 64, 90, 0));
                    pos.Add(new KeyFrame(30, tx, ty, tz-1, DF, DF, 120, 0));
                    pos.Add(new KeyFrame(60));
                    objects.Add(new ASprite(13, pos, seff, Color.DarkRed));

                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(10, tx, ty, tz, DF, DF, 60, 0));
                    pos.Add(new KeyFrame(30, tx, ty, tz + 2, DF, DF, 255, 0));
                    pos.Add(new KeyFrame(60));
                    objects.Add(new ASprite(32, pos, SpriteEffects.FlipVertically, Color.Red));
                    objects.Add(spawnAndMove(90, 120, 30, tx, ty + 0.4f, tz + 1, DF, DF, tz, Color.Red));
                    objects.Add(spawnAndMove(30, 60, 30, tx + 0.4f, ty, tz + 1, DF, DF, tz, Color.Red));
                    objects.Add(spawnAndMove(60, 90, 30, tx - 0.4f, ty, tz + 1, DF, DF, tz, Color.Red));
                    objects.Add(spawnAndMove(120, 150, 30, tx, ty - 0.4f, tz + 1, DF, DF, tz, Color.Red));

                    objects.Add(spawnAndMove(90, 120, 9, cx- 0.4f, cy, cz, DF, DF, cz + 1, Color.Red));
                    objects.Add(spawnAndMove(30, 60, 9, cx, cy + 0.4f, cz, DF, DF, cz + 1, Color.Red));
                    objects.Add(spawnAndMove(60, 90, 9, cx, cy - 0.4f, cz, DF, DF, cz + 1, Color.Red));
                    objects.Add(spawnAndMove(120, 150, 9, cx + 0.4f, cy, cz, DF, DF, cz + 1, Color.Red));
                }

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx + 0.2f * head.x, cy + 0.2f * head.y, cz - 1, DF, DF, 60, 0));
                pos.Add(new KeyFrame(10, cx + head.x, cy + head.y, cz - 1, DF, DF, 255, 0));
                pos.Add(new KeyFrame(60));
                objects.Add(new ASprite(12, pos));
            }
            else if (id == Attack.Type.Age)
            {
                // A base sprite sits three below the target height for 206 frames. Two copies of
                // sprite 36 turn over the same span, one by 60 degrees and the other by 1440
                // degrees (four turns), a 24 to 1 ratio. The first copy is given a size argument
                // of 1.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, tx, ty, tz - 3));
                pos.Add(new KeyFrame(206));
                objects.Add(new ASprite(35, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, tx, ty, tz - 3, 1, DF, 200, 0));
                pos.Add(new KeyFrame(206, DF, DF, DF, DF, DF, DF, 60));
                objects.Add(new ASprite(36, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, tx, ty, tz-3));
                pos.Add(new KeyFrame(206, DF, DF, DF, DF, DF, DF, 1440));
                objects.Add(new ASprite(36, pos));
            }
            else if (id == Attack.Type.Slow)
            {
                // The spinning sprite slows down: full turns take 30, then 60, then 90 frames, and
                // the last 40 frames add only 90 degrees (1080 to 1170).
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, tx, ty, tz - 3));
                pos.Add(new KeyFrame(220));
                objects.Add(new ASprite(35, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, tx, ty, tz - 3));
                pos.Add(new KeyFrame(30, DF, DF, DF, DF, DF, DF, 360));
                pos.Add(new KeyFrame(90, DF, DF, DF, DF, DF, DF, 720));
                pos.Add(new KeyFrame(180, DF, DF, DF, DF, DF, DF, 1080));
                pos.Add(new KeyFrame(220, DF, DF, DF, DF, DF, DF, 1170));
                objects.Add(new ASprite(36, pos));
            }
            else if (id == Attack.Type.Hasten)
            {
                // The spinning sprite speeds up: full turns take 70, 50, 30 and 30 frames, ending
                // at four turns by frame 180.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, tx, ty, tz - 3));
                pos.Add(new KeyFrame(180));
                objects.Add(new ASprite(35, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, tx, ty, tz - 3));
                pos.Add(new KeyFrame(70, DF, DF, DF, DF, DF, DF, 360));
                pos.Add(new KeyFrame(120, DF, DF, DF, DF, DF, DF, 720));
                pos.Add(new KeyFrame(150, DF, DF, DF, DF, DF, DF, 1080));
                pos.Add(new KeyFrame(180, DF, DF, DF, DF, DF, DF, 1440));
                objects.Add(new ASprite(36, pos));
            }
            else if (id == Attack.Type.Entrench)
            {
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(45));
                objects.Add(new ASound(15, pos));
            }
            else if (id == Attack.Type.SpreadShot)
            {
                #region spread shot
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(45));
                objects.Add(new ASound(26, pos));

                // The aim point is four steps along head from the caster; for example, head (1,0)
                // aims at cx+4. Each of 15 pellets flies over the same 0-45 window to a random
                // point within ±1 of it, at height tz-1.
                float aimX, aimY;
                aimX = cx + 4 * head.x;
                aimY = cy + 4 * head.y;
                for (int i = 0; i < 15; i++)
                {
                    objects.Add(spawnAndMove(0, 45, 17, cx, cy, cz - 1, aimX + (float)g.rand.NextDouble()*2-1, aimY+(float)g.rand.NextDouble()*2-1, tz-1));
                }
                #endregion
            }
            else if (id == Attack.Type.ArcShot)
            {
                #region arcshot
                // The 10 by 10 shot climbs to z 35 by 40, crosses to the target by 100, and drops
                // to tz by 140. The launch sound covers 0-80 and the second sound 30-100.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(30));
                pos.Add(new KeyFrame(100));
                objects.Add(new ASound(21, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(80));
                objects.Add(new ASound(26, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx, cy, cz - 1, 10, 10));
                pos.Add(new KeyFrame(40, cx, cy, 35));
                pos.Add(new KeyFrame(100, tx, ty, 35));
                pos.Add(new KeyFrame(140, tx, ty, tz));
                objects.Add(new ASprite(37, pos));
                #endregion
            }
            else if (id == Attack.Type.MoveOut)
            {
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(45));
                objects.Add(new ASound(15, pos));
            }
            else if (id == Attack.Type.PoisonDart)
            {
                // The dart flies 5 frames per tile and the target effects start when it lands. For
                // example, at distance 2 buffer is 10: the aura runs 10-130 and the four green
                // sprites start at 10, 40, 70 and 100.
                buffer = g.distanceTo(ix, iy, tx, ty) * 5;
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx, cy, cz - 1, DF, DF, DF, head.toDegrees()));
                pos.Add(new KeyFrame(buffer, tx, ty, tz-1));
                objects.Add(new ASprite(29, pos));

                // One list serves the aura here, and it stays empty when there is no target.
                pos = new List<KeyFrame>();

                if (targetActor != null)
                {
                    pos.Add(new KeyFrame(buffer, tx, ty, tz, 64, 64, 60, 0));
                    pos.Add(new KeyFrame(buffer + 120, tx, ty, tz, 64, 64, 255, 0));
                    objects.Add(new ASprite(13, pos, seff, Color.DarkGreen));

                    objects.Add(spawnAndMove(buffer, buffer + 30, 30, tx + 0.4f, ty, tz + 1, DF, DF, tz, Color.Green));
                    objects.Add(spawnAndMove(buffer + 30, buffer + 60, 30, tx - 0.4f, ty, tz + 1, DF, DF, tz, Color.Green));
                    objects.Add(spawnAndMove(buffer + 60, buffer + 90, 30, tx, ty + 0.4f, tz + 1, DF, DF, tz, Color.Green));
                    objects.Add(spawnAndMove(buffer + 90, buffer + 120, 30, tx, ty - 0.4f, tz + 1, DF, DF, tz, Color.Green));
                }
            }
            else if (id == Attack.Type.ParalyzingDart)
            {
                // Same timeline as PoisonDart with a light green aura that stops at 200 and red
                // sprites instead of green.
                buffer = g.distanceTo(ix, iy, tx, ty) * 5;
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx, cy, cz - 1, DF, DF, DF, head.toDegrees()));
                pos.Add(new KeyFrame(buffer, tx, ty, tz - 1));
                objects.Add(new ASprite(29, pos));

                pos = new List<KeyFrame>();

                if (targetActor != null)
                {
                    pos.Add(new KeyFrame(buffer, tx, ty, tz, 64, 64, 60, 0));
                    pos.Add(new KeyFrame(buffer + 120, tx, ty, tz, 64, 64, 200, 0));
                    objects.Add(new ASprite(13, pos, seff, Color.LightGreen));

                    objects.Add(spawnAndMove(buffer, buffer + 30, 30, tx + 0.4f, ty, tz + 1, DF, DF, tz, Color.Red));
                    objects.Add(spawnAndMove(buffer + 30, buffer + 60, 30, tx - 0.4f, ty, tz + 1, DF, DF, tz, Color.Red));
                    objects.Add(spawnAndMove(buffer + 60, buffer + 90, 30, tx, ty + 0.4f, tz + 1, DF, DF, tz, Color.Red));
                    objects.Add(spawnAndMove(buffer + 90, buffer + 120, 30, tx, ty - 0.4f, tz + 1, DF, DF, tz, Color.Red));
                }
            }
            else if (id == Attack.Type.HealingBalm)
            {
                // The sound and the caster's hand thrust are always added; the white aura and four
                // rising hearts appear only with a target.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(60));
                objects.Add(new ASound(3, pos));

                if (targetActor != null)
                {
                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(10, tx, ty, tz-1, 64, 64, 90, 0));
                    pos.Add(new KeyFrame(30, tx, ty, tz-1, DF, DF, 255, 0));
                    pos.Add(new KeyFrame(60));
                    objects.Add(new ASprite(13, pos, seff, Color.White));

                    objects.Add(spawnAndMove(30, 60, 9, tx + 0.4f, ty, tz, DF, DF, tz + 1, Color.Red));
                    objects.Add(spawnAndMove(60, 90, 9, tx - 0.4f, ty, tz, DF, DF, tz + 1, Color.Red));
                    objects.Add(spawnAndMove(90, 120, 9, tx, ty + 0.4f, tz, DF, DF, tz + 1, Color.Red));
                    objects.Add(spawnAndMove(120, 150, 9, tx, ty - 0.4f, tz, DF, DF, tz + 1, Color.Red));
                }

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx + 0.2f * head.x, cy + 0.2f * head.y, cz - 1, DF, DF, 60, 0));
                pos.Add(new KeyFrame(10, cx + head.x, cy + head.y, cz - 1, DF, DF, 255, 0));
                pos.Add(new KeyFrame(60));
                objects.Add(new ASprite(12, pos));
            }
            else if(id == Attack.Type.StoneArmor)
            {
                // Three 16 by 16 rocks arrive at the caster 30 frames apart and each stays until
                // frame 120. A sprite at the caster then fades from 255 to 60 over 90-120. The
                // four sound key frames are spaced 30 frames apart to match.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(30));
                pos.Add(new KeyFrame(60));
                pos.Add(new KeyFrame(90));
                objects.Add(new ASound(10, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx + 0.6f, cy, cz, 16, 16));
                // Only x changes toward the caster; DF leaves y and z to the KeyFrame defaults.
                pos.Add(new KeyFrame(30, cx + 0.2f, DF, DF));
                pos.Add(new KeyFrame(120));
                objects.Add(new ASprite(22, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(30, cx, cy+0.6f, cz, 16, 16));
                pos.Add(new KeyFrame(60, cx+0.2f, DF, DF));
                pos.Add(new KeyFrame(120));
                objects.Add(new ASprite(22, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(60, cx, cy, cz+1, 16, 16));
                pos.Add(new KeyFrame(90, cx + 0.2f, DF, DF));
                pos.Add(new KeyFrame(120));
                objects.Add(new ASprite(22, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(90, cx, cy, cz, DF, DF, 255, 0));
                pos.Add(new KeyFrame(120, DF, DF, DF, DF, DF, 60, 0));
                objects.Add(new ASprite(13, pos));
            }
            else if(id == Attack.Type.WhirlStaff)
            {
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(30));
                pos.Add(new KeyFrame(60));
                pos.Add(new KeyFrame(90));
                objects.Add(new ASound(10, pos));

                pos = new List<KeyFrame>();
                // As in Cleave, the sprite's own image height is passed. The staff turns from 90
                // to 1080 degrees (2.75 turns) over 90 frames, with sound key frames every 30.
                int height = ASprite.images[38].Height;
                pos.Add(new KeyFrame(0, cx, cy, cz - 2, DF, height, DF, 90));
                pos.Add(new KeyFrame(90, cx, cy, cz - 2, DF, height, DF, 1080));
                objects.Add(new ASprite(38, pos));

            }
            else if (id == Attack.Type.Dirge)
            {
                // Dirge, Crescendo and March add a single sound lasting 120, 200 and 120 frames
                // respectively, and nothing else.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(120));
                objects.Add(new ASound(9, pos));
            }
            else if (id == Attack.Type.Crescendo)
            {
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(200));
                objects.Add(new ASound(8, pos));
            }
            else if (id == Attack.Type.March)
            {
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(120));
                objects.Add(new ASound(16, pos));
            }
            else if (id == Attack.Type.Absorb)
            {
                // Everything, including the sound, is skipped on an empty tile. Otherwise over
                // frames 10-50 the target's purple aura fades from 180 to 90 while the caster's
                // grows from 90 to 180.
                if (targetActor != null)
                {
                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(0));
                    pos.Add(new KeyFrame(50));
                    objects.Add(new ASound(3, pos));

                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(10, tx, ty, tz-1, 64, 64, 180, 0));
                    pos.Add(new KeyFrame(50, DF, DF, DF, DF, DF, 90, 0));
                    objects.Add(new ASprite(13, pos, seff, Color.Purple));

                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(10, cx, cy, cz - 1, 64, 64, 90, 0));
                    pos.Add(new KeyFrame(50, DF, DF, DF, DF, DF, 180, 0));
                    objects.Add(new ASprite(13, pos, seff, Color.Purple));

                    pos = new List<KeyFrame>();
                }

            }
            
            else if (id == Attack.Type.Feedback)
            {
                // Only with a target: a sound and a dark red aura on the target that fades from
                // 180 to 90 over 70 frames.
                if (targetActor != null)
                {
                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(0));
                    pos.Add(new KeyFrame(70));
                    objects.Add(new ASound(19, pos));

                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(0, tx, ty, tz - 1, 64, 64, 180, 0));
                    pos.Add(new KeyFrame(70, DF, DF, DF, DF, DF, 90, 0));
                    objects.Add(new ASprite(13, pos, seff, Color.DarkRed));

                    pos = new List<KeyFrame>();
                }

            }
            else if (id == Attack.Type.Energize)
            {
                // The reverse of Absorb: the caster's blue aura fades from 180 to 90 while, with a
                // target, the target's aura grows from 90 to 180. A second sound and a bump in the
                // Heading(-1,-1) direction then start at 50.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(50));
                objects.Add(new ASound(3, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(10, cx, cy, cz - 1, 64, 64, 180, 0));
                pos.Add(new KeyFrame(50, DF, DF, DF, DF, DF, 90, 0));
                objects.Add(new ASprite(13, pos, seff, Color.Blue));

                pos = new List<KeyFrame>();

                if (targetActor != null)
                {
                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(10, tx, ty, tz - 1, 64, 64, 90, 0));
                    pos.Add(new KeyFrame(50, DF, DF, DF, DF, DF, 180, 0));
                    objects.Add(new ASprite(13, pos, seff, Color.Blue));

                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(50));
                    pos.Add(new KeyFrame(80));
                    objects.Add(new ASound(23, pos));

                    objects.Add(bump(targetActor, new Heading(-1, -1), 50));
                }
            }
            else if (id == Attack.Type.StiffPorter)
            {
                if (targetActor != null)
                {
                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(0));
                    pos.Add(new KeyFrame(50));
                    objects.Add(new ASound(1, pos));

                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(50));
                    pos.Add(new KeyFrame(100));
                    objects.Add(new ASound(23, pos));
                    // The mug is mirrored only when head.x is less than head.y. For example, head
                    // (0,1) flips it and head (1,0) does not.
                    if(head.x<head.y)
                        seff = SpriteEffects.FlipHorizontally;
                    pos = new List<KeyFrame>();
                    // The 20 by 20 mug over the target rises by one while brightening from 90 to
                    // 255 by frame 50, then ends at 100. The second sound starts at 50 as the mug
                    // reaches full alpha.
                    pos.Add(new KeyFrame(0, tx, ty, tz, 20, 20, 90, 0));
                    pos.Add(new KeyFrame(50, DF, DF, tz + 1, DF, DF, 255, 0));
                    pos.Add(new KeyFrame(100));
                    objects.Add(new ASprite(39, pos, seff, Color.White));
                }
            }
            else if (id == Attack.Type.HeartyStout)
            {
                if (targetActor != null)
                {
                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(0));
                    pos.Add(new KeyFrame(50));
                    objects.Add(new ASound(1, pos));

                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(50));
                    pos.Add(new KeyFrame(100));
                    objects.Add(new ASound(25, pos));
                    // Same drink timeline as StiffPorter with sound 25 as the second sound.
                    if (head.x < head.y)
                        seff = SpriteEffects.FlipHorizontally;
                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(0, tx, ty, tz, 20, 20, 90, 0));
                    pos.Add(new KeyFrame(50, DF, DF, tz + 1, DF, DF, 255, 0));
                    pos.Add(new KeyFrame(100));
                    objects.Add(new ASprite(39, pos, seff, Color.White));
                }
            }
            else if (id == Attack.Type.StrongAle)
            {
                if (targetActor != null)
                {
                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(0));
                    pos.Add(new KeyFrame(50));
                    objects.Add(new ASound(1, pos));

                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(50));
                    pos.Add(new KeyFrame(100));
                    objects.Add(new ASound(13, pos));
                    // Same drink timeline as StiffPorter with sound 13 as the second sound.
                    if (head.x < head.y)
                        seff = SpriteEffects.FlipHorizontally;
                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(0, tx, ty, tz, 20, 20, 90, 0));
                    pos.Add(new KeyFrame(50, DF, DF, tz + 1, DF, DF, 255, 0));
                    pos.Add(new KeyFrame(100));
                    objects.Add(new ASprite(39, pos, seff, Color.White));
                }
            }
            else if(id == Attack.Type.Grenade)
            {
                // Half a unit lower than the usual target height; this affects the landing and all
                // four burst sprites below.
                tz -= 0.5f;

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(140));
                pos.Add(new KeyFrame(145));
                pos.Add(new KeyFrame(150));
                pos.Add(new KeyFrame(155));
                objects.Add(new ASound(26, pos));

                pos = new List<KeyFrame>();

                // The comparison is the opposite of the drink branches: here the sprite flips when
                // head.x is greater than head.y, for example head (1,0).
                if (head.x > head.y)
                {
                    seff = SpriteEffects.FlipHorizontally;
                }

                // The grenade follows the ArcShot path and lands at frame 140. Four sound key
                // frames 5 frames apart start at impact, and four burst sprites spread 0.4 along
                // each axis and fade to 60 over 140-160.
                pos.Add(new KeyFrame(0, cx, cy, cz - 1, 10, 10));
                pos.Add(new KeyFrame(40, cx, cy, 35));
                pos.Add(new KeyFrame(100, tx, ty, 35));
                pos.Add(new KeyFrame(140, tx, ty, tz));
                objects.Add(new ASprite(40, pos, seff, Color.White));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(140, tx, ty, tz));
                pos.Add(new KeyFrame(160, tx + 0.4f, ty, tz, DF, DF, 60, 0));
                objects.Add(new ASprite(19, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(140, tx, ty, tz));
                pos.Add(new KeyFrame(160, tx, ty + 0.4f, tz, DF, DF, 60, 0));
                objects.Add(new ASprite(19, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(140, tx, ty, tz));
                pos.Add(new KeyFrame(160, tx - 0.4f, ty, tz, DF, DF, 60, 0));
                objects.Add(new ASprite(19, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(140, tx, ty, tz));
                pos.Add(new KeyFrame(160, tx, ty - 0.4f, tz, DF, DF, 60, 0));
                objects.Add(new ASprite(19, pos));
            }
            else if (id == Attack.Type.Cannonball)
            {
                // The ball appears at z 35 over the target at frame 100 and drops to tz by 140, so
                // nothing is visible over frames 0-100 while the sound's first key frame plays at
                // 0.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(140));
                pos.Add(new KeyFrame(145));
                pos.Add(new KeyFrame(150));
                pos.Add(new KeyFrame(155));
                objects.Add(new ASound(26, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(100, tx, ty, 35));
                pos.Add(new KeyFrame(140, tx, ty, tz));
                objects.Add(new ASprite(37, pos));

                pos = new List<KeyFrame>();

            }
            else if (id == Attack.Type.Musket)
            {
                // Like PistolShot at 4 frames per tile, with a sprite from the caster to the
                // target and an extra sound key frame at 5. For example, at distance 3 buffer is
                // 12.
                buffer = g.distanceTo(ix, iy, tx, ty) * 4;

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(5));
                pos.Add(new KeyFrame(buffer));
                objects.Add(new ASound(26, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx, cy, cz - 1));
                pos.Add(new KeyFrame(buffer, tx, ty, tz));
                objects.Add(new ASprite(37, pos));

                pos = new List<KeyFrame>();

                if (targetActor != null)
                {
                    objects.Add(bump(targetActor, head, buffer));
                }
            }
            else if (id == Attack.Type.HealMinions)
            {
                // Every actor in the effects area whose id is at least 70 gets one red sprite
                // moving from two below its tile height to that height over frames 0-50. tx, ty
                // and tz are overwritten per actor, and if none qualify the list stays empty.
                foreach (Actor a in affectees)
                {
                    if (a.id >= 70)
                    {
                        tx = a.ix;
                        ty = a.iy;
                        tz = maph(tx, ty);
                        objects.Add(spawnAndMove(0, 50, 9, tx, ty, tz - 2, tx, ty, tz, Color.Red));
                    }
                }
            }
            else if (id == Attack.Type.RigorMortis)
            {
                // Set before the target check so both the red symbol and the gray aura are drawn
                // flipped vertically.
                seff = SpriteEffects.FlipVertically;
                if (targetActor != null)
                {

                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(0, tx, ty, tz, DF, DF, 60, 0));
                    pos.Add(new KeyFrame(50, tx, ty, tz, DF, DF, 255, 0));
                    objects.Add(new ASprite(32, pos, seff, Color.Red));

                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(0, tx, ty, tz, DF, DF, 60, 0));
                    pos.Add(new KeyFrame(50, tx, ty, tz, DF, DF, 255, 0));
                    objects.Add(new ASprite(13, pos, seff, Color.Gray));

                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(0));
                    pos.Add(new KeyFrame(50));
                    objects.Add(new ASound(11, pos));
                }
            }
            else if (id == Attack.Type.PoisonBlade)
            {
                // Same knife flight as ThrowingKnife. With a target, the bump and a green sprite
                // sinking from tz to tz-1 start on landing, and a green aura brightens over 30
                // frames from buffer.
                buffer = g.distanceTo(ix, iy, tx, ty) * 5;
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx, cy, cz - 1, DF, DF, DF, head.toDegrees()));
                pos.Add(new KeyFrame(buffer, tx, ty, tz));
                objects.Add(new ASprite(28, pos));

                pos = new List<KeyFrame>();

                if (targetActor != null)
                {
                    objects.Add(bump(targetActor, head, buffer));
                    objects.Add(spawnAndMove(buffer, buffer+30, 30, tx, ty, tz, tx, ty, tz - 1, Color.Green));

                    pos.Add(new KeyFrame(buffer, tx, ty, tz, DF, DF, 60, 0));
                    pos.Add(new KeyFrame(buffer+30, tx, ty, tz, DF, DF, 255, 0));
                    objects.Add(new ASprite(13, pos, seff, Color.Green));
                }
            }
            else if (id == Attack.Type.NetTrap)
            {
                // The net fades in from 0 to 255 three above the target by frame 30, drops to tz
                // by 60, and ends at 90, with the sound over the last 30 frames.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, tx, ty, tz + 3, DF, DF, 0, 0));
                pos.Add(new KeyFrame(30, tx, ty, tz + 3, DF, DF, 255, 0));
                pos.Add(new KeyFrame(60, tx, ty, tz));
                pos.Add(new KeyFrame(90));
                objects.Add(new ASprite(41, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(60));
                pos.Add(new KeyFrame(90));
                objects.Add(new ASound(11, pos));
            }
            else if (id == Attack.Type.Dice)
            {
                // Four slashes 25 frames apart: the plain ones at 0 and 50 and the mirrored ones
                // at 25 and 75, each drifting and fading as in Slash. The sound has a key frame at
                // each start and at the end.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(25));
                pos.Add(new KeyFrame(50));
                pos.Add(new KeyFrame(75));
                pos.Add(new KeyFrame(100));
                objects.Add(new ASound(2, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, tx, ty, tz - 2, DF, DF, 255, 0));
                pos.Add(new KeyFrame(25, tx - 0.3f, ty - 0.1f, DF, DF, DF, 64, 0));
                objects.Add(new ASprite(3, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(50, tx, ty, tz - 2, DF, DF, 255, 0));
                pos.Add(new KeyFrame(75, tx - 0.3f, ty - 0.1f, DF, DF, DF, 64, 0));
                objects.Add(new ASprite(3, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(25, tx, ty, tz - 2, DF, DF, 255, 0));
                pos.Add(new KeyFrame(50, tx - 0.1f, ty - 0.3f, DF, DF, DF, 64, 0));
                objects.Add(new ASprite(3, pos, SpriteEffects.FlipHorizontally, Color.White));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(75, tx, ty, tz - 2, DF, DF, 255, 0));
                pos.Add(new KeyFrame(100, tx - 0.1f, ty - 0.3f, DF, DF, DF, 64, 0));
                objects.Add(new ASprite(3, pos, SpriteEffects.FlipHorizontally, Color.White));
            }
            else if (id == Attack.Type.Sharpen)
            {
                // A single 50-frame sound and nothing else.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(50));
                objects.Add(new ASound(18, pos));
            }
            else if (id == Attack.Type.FrozenArmor)
            {
                // The Freeze effect placed on the caster one below cz, with the sound again
                // starting at 60.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(60));
                pos.Add(new KeyFrame(120));
                objects.Add(new ASound(12, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx, cy, cz - 1, DF, DF, 60, 0));
                pos.Add(new KeyFrame(60, cx, cy, cz - 1, DF, DF, 200, 0));
                pos.Add(new KeyFrame(120, cx, cy, cz - 1, DF, DF, 200, 0));
                objects.Add(new ASprite(21, pos));
            }
            else if (id == Attack.Type.HeavyFog)
            {
                // The fog overlay is 2000 by 2000 at the origin. It fades in from alpha 1 to 120
                // over 120 frames with no sound.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, 0, 0, 0, 2000, 2000, 1, 0));
                pos.Add(new KeyFrame(120, DF, DF, DF, DF, DF, 120, 0));
                objects.Add(new AOverlay(2, pos));
            }
            else if (id == Attack.Type.HealingRain)
            {
            }
            else if (id == Attack.Type.HealingBreeze)
            {
                // A single 80-frame sound.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(80));
                objects.Add(new ASound(22, pos));
            }
            else if (id == Attack.Type.PinDown)
            {
                // Identical flight and sound to PoisonArrow, without the aura or sprites on the
                // target.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(80));
                pos.Add(new KeyFrame(100));
                objects.Add(new ASound(10, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx, cy, cz - 1));
                pos.Add(new KeyFrame(40, cx, cy, 35));
                pos.Add(new KeyFrame(60, tx, ty, 35, DF, DF, DF, 180));
                pos.Add(new KeyFrame(100, tx, ty, maph(tx, ty), DF, DF, DF, 180));
                objects.Add(new ASprite(29, pos));
            }
            else if (id == Attack.Type.SpiritSiphon)
            {
                if (targetActor != null)
                {
                    // The orbs take ten times buffer, that is 40 frames per tile. For example, at
                    // distance 2 each orb flies for 80 frames, and the caster's purple aura runs
                    // 80-140.
                    buffer = g.distanceTo(ix, iy, tx, ty) * 4;
                    pos = new List<KeyFrame>();
                    // Four purple orbs leave the target 10 frames apart, offset 0.1 in each
                    // direction, and all travel to the caster's exact position.
                    pos.Add(new KeyFrame(0, tx + 0.1f, ty, tz));
                    pos.Add(new KeyFrame(buffer * 10, cx, cy, cz));
                    objects.Add(new ASprite(26, pos, seff, Color.Purple));

                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(10, tx, ty + 0.1f, tz));
                    pos.Add(new KeyFrame(buffer * 10 + 10, cx, cy, cz));
                    objects.Add(new ASprite(26, pos, seff, Color.Purple));

                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(20, tx - 0.1f, ty, tz));
                    pos.Add(new KeyFrame(buffer * 10 + 20, cx, cy, cz));
                    objects.Add(new ASprite(26, pos, seff, Color.Purple));

                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(30, tx, ty - 0.1f, tz));
                    pos.Add(new KeyFrame(buffer * 10 + 30, cx, cy, cz));
                    objects.Add(new ASprite(26, pos, seff, Color.Purple));

                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(buffer * 10, cx, cy, cz));
                    pos.Add(new KeyFrame(buffer * 10+60, DF, DF, DF, DF, DF, 65, 0));
                    objects.Add(new ASprite(13, pos, seff, Color.Purple));
                }

            }
            else if (id == Attack.Type.SlitThroat)
            {
                // The blade is rotated to head, reaches one step along head by frame 15 at full
                // alpha, and fades to 0 there by 25. No sound is added.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx, cy, cz - 1, DF, DF, 255, head.toDegrees()));
                pos.Add(new KeyFrame(15, cx + head.x, cy + head.y, cz - 1, DF, DF, 255, head.toDegrees()));
                pos.Add(new KeyFrame(25, cx + head.x, cy + head.y, cz - 1, DF, DF, 0, head.toDegrees()));
                objects.Add(new ASprite(28, pos));
            }
            else if (id == Attack.Type.Courage)
            {
                // Identical sounds, aura and converging sprites to Rage.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(60));
                objects.Add(new ASound(14, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx, cy, cz, 64, 64, 60, 0));
                pos.Add(new KeyFrame(50, cx, cy, cz, 64, 64, 255, 0));
                objects.Add(new ASprite(13, pos, SpriteEffects.None, Color.Red));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx + 0.4f, cy, cz));
                pos.Add(new KeyFrame(50, cx, cy, cz));
                objects.Add(new ASprite(17, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx - 0.4f, cy, cz));
                pos.Add(new KeyFrame(50, cx, cy, cz));
                objects.Add(new ASprite(17, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx - 0.4f, cy, cz - 1));
                pos.Add(new KeyFrame(50, cx, cy, cz));
                objects.Add(new ASprite(17, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx + 0.4f, cy, cz - 1));
                pos.Add(new KeyFrame(50, cx, cy, cz));
                objects.Add(new ASprite(17, pos));
            }
            else if (id == Attack.Type.Flee)
            {
                // Identical sounds, aura and sprites to Sprint.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(60));
                objects.Add(new ASound(20, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx, cy, cz, 64, 64, 60, 0));
                pos.Add(new KeyFrame(120, cx, cy, cz, 64, 64, 255, 0));
                objects.Add(new ASprite(13, pos, SpriteEffects.None, Color.Yellow));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx + 0.4f, cy, cz));
                pos.Add(new KeyFrame(30, cx + 0.4f, cy, cz + 1));
                objects.Add(new ASprite(15, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(30, cx - 0.4f, cy, cz));
                pos.Add(new KeyFrame(60, cx - 0.4f, cy, cz + 1));
                objects.Add(new ASprite(15, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(60, cx - 0.4f, cy, cz - 1));
                pos.Add(new KeyFrame(90, cx - 0.4f, cy, cz));
                objects.Add(new ASprite(15, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(90, cx + 0.4f, cy, cz - 1));
                pos.Add(new KeyFrame(120, cx + 0.4f, cy, cz));
                objects.Add(new ASprite(15, pos));
            }
            else if (id == Attack.Type.Recover)
            {
                // A single 16 by 16 red sprite rises by one over the caster by frame 30 and ends
                // at 60. The sound starts at 40.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(40));
                pos.Add(new KeyFrame(80));
                objects.Add(new ASound(23, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx, cy, cz, 16, 16));
                pos.Add(new KeyFrame(30, DF, DF, cz + 1));
                pos.Add(new KeyFrame(60));
                objects.Add(new ASprite(9, pos, seff, Color.Red));
            }
            else if (id == Attack.Type.Stab)
            {
                // The blade thrusts one step along head by frame 15 and returns by 30, rotated to
                // head throughout, with no sound.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx, cy, cz - 1, DF, DF, DF, head.toDegrees()));
                pos.Add(new KeyFrame(15, cx + head.x, cy + head.y, cz - 1, DF, DF, DF, head.toDegrees()));
                pos.Add(new KeyFrame(30, cx, cy, cz - 1, DF, DF, DF, head.toDegrees()));
                objects.Add(new ASprite(28, pos));
            }
            else if (id == Attack.Type.Chorus)
            {
                // A single 160-frame sound.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(160));
                objects.Add(new ASound(29, pos));
            }
            else if (id == Attack.Type.CleansingSong)
            {
                // A single 350-frame sound, the longest single span in the constructor.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(350));
                objects.Add(new ASound(31, pos));
            }
            else if (id == Attack.Type.Explosion)
            {
            }
            else if (id == Attack.Type.AutoShot)
            {
            }
            else if (id == Attack.Type.Bash)
            {
                // Identical to ShieldBash: a 30-frame sound and a caster bump along head over
                // frames 0-16.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(30));
                objects.Add(new ASound(5, pos));

                pos = new List<KeyFrame>();

                objects.Add(bump(caster, head, 0));
            }
            else if (id == Attack.Type.Whirl)
            {
                #region whirl

                // Four slash arcs circle the caster in pairs: the -y and +y sides over 0-50, then
                // the +x and -x sides over 50-100. Each uses a different flip so the blade faces
                // outward, and all are set at the target's height (tz-1).
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(50));
                pos.Add(new KeyFrame(100));
                objects.Add(new ASound(22, pos));

                pos = new List<KeyFrame>();
                // On the first pair alpha rises from 64 to 255 on one arc and falls from 255 to 64
                // on the other, so the sweep appears to travel around the caster.
                pos.Add(new KeyFrame(0, cx - 0.5f, cy - 1 + 0.2f, tz-1, DF, DF, 64, 0));
                pos.Add(new KeyFrame(50, cx + 0.5f, cy - 1 - 0.2f, DF, DF, DF, 255, 0));
                objects.Add(new ASprite(4, pos, SpriteEffects.None, Color.White));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, cx + 0.5f, cy + 1 + 0.2f, tz-1, DF, DF, 255, 0));
                pos.Add(new KeyFrame(50, cx - 0.5f, cy + 1 - 0.2f, DF, DF, DF, 64, 0));
                objects.Add(new ASprite(4, pos, SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically, Color.White));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(50, cx + 1 + 0.2f, cy + 0.5f, tz-1, DF, DF, 255, 0));
                pos.Add(new KeyFrame(100, cx + 1 - 0.2f, cy - 0.5f, DF, DF, DF, 64, 0));
                objects.Add(new ASprite(4, pos, SpriteEffects.FlipVertically, Color.White));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(50, cx - 1 - 0.2f, cy - 0.5f, tz-1, DF, DF, 255, 0));
                pos.Add(new KeyFrame(100, cx - 1 + 0.2f, cy + 0.5f, DF, DF, DF, 64, 0));
                objects.Add(new ASprite(4, pos, SpriteEffects.FlipHorizontally, Color.White));
                #endregion

            }
            else if(id == Attack.Type.Hex)
            {
                // Same layout as Curse, with an orange aura and purple symbol sprite 44; nothing
                // is added on an empty tile.
                if(targetActor!=null)
                {
                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(0, tx, ty, tz, 64, 64, 60, 0));
                    pos.Add(new KeyFrame(80, tx, ty, tz, 64, 64, 150, 0));
                    objects.Add(new ASprite(13, pos, seff, Color.Orange));

                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(0, tx, ty, tz, DF, DF, 150, 180));
                    pos.Add(new KeyFrame(80, tx, ty, tz + 1, DF, DF, 255, 180));
                    objects.Add(new ASprite(44, pos, seff, Color.Purple));

                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(80));
                    pos.Add(new KeyFrame(150));
                    objects.Add(new ASound(12, pos));
                }
            }
            else if (id == Attack.Type.WildSlash)
            {
                // Same timing and drift as Slash with sprite 43 and no hit bump.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0));
                pos.Add(new KeyFrame(30));
                pos.Add(new KeyFrame(60));
                objects.Add(new ASound(2, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(0, tx, ty, tz - 2, DF, DF, 255, 0));
                pos.Add(new KeyFrame(30, tx - 0.3f, ty - 0.1f, DF, DF, DF, 64, 0));
                objects.Add(new ASprite(43, pos));

                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(30, tx, ty, tz - 2, DF, DF, 255, 0));
                pos.Add(new KeyFrame(60, tx - 0.1f, ty - 0.3f, DF, DF, DF, 64, 0));
                objects.Add(new ASprite(43, pos, SpriteEffects.FlipHorizontally, Color.White));

            }
            else if (id == Attack.Type.LightningBolt)
            {
                // Six copies of the bolt are stacked at tz, tz+3, up to tz+15 and fade from 255 to
                // 12 over 15 frames. The sound starts at 15, as the flash ends, and runs to 45.
                pos = new List<KeyFrame>();
                pos.Add(new KeyFrame(15));
                pos.Add(new KeyFrame(45));
                objects.Add(new ASound(27, pos));

                for (int i = 0; i < 6; i++)
                {
                    pos = new List<KeyFrame>();
                    pos.Add(new KeyFrame(0, tx, ty, tz + 3*i, DF, DF, 255, 0));
                    pos.Add(new KeyFrame(15, tx, ty, DF, DF, DF, 12, 0));
                    objects.Add(new ASprite(45, pos));
                }
            }
            #endregion
            else
            {
                // An attack type with no branch gets no objects and is marked done at once. draw
                // would also find the empty list and keep isDone true.
                isDone = true;
            }
        }

        /// <summary>
        /// Any coordinate outside the map width or height returns 1 instead of reading the map. For
        /// example, maph(-1, 0) is 1, so effects aimed off the map get a height of 1 and tz or cz
        /// of 0.
        /// </summary>
        private int maph(int x, int y)
        {
            if (x < 0 || x >= g.map.w || y < 0 || y >= g.map.h)
            {
                return 1;
            }
            return g.map.height(x, y);
        }

        /// <summary>
        /// The target leans toward head and back over 16 frames, with key frames at start, start+8
        /// and start+16. For example, start 40 with head (1,0) moves it 0.15 in x at frame 48. The
        /// last key frame uses the integer ix and iy, so an actor standing at a fractional position
        /// ends on whole coordinates.
        /// </summary>
        public AActor bump(Actor target, Heading head, int start)
        {
            List<KeyFrame> pos = new List<KeyFrame>();
            // The first key frame starts from the actor's current fractional position at z 0.
            pos.Add(new KeyFrame(start, target.x, target.y, 0));
            pos.Add(new KeyFrame(start + 8, target.x + 0.15f * head.x, target.y + 0.15f * head.y, DF));
            pos.Add(new KeyFrame(start + 16, target.ix, target.iy, 0));
            return new AActor(pos, target);
        }

        /// <summary>
        /// Two-key sprite that appears at (x, y, z) on frame start and moves in a straight line to
        /// (tx, ty, tz) by frame end. Any DF argument is copied into the key frame unchanged.
        /// </summary>
        public ASprite spawnAndMove(int start, int end, int id, float x, float y, float z, float tx, float ty, float tz)
        {
            List<KeyFrame> pos = new List<KeyFrame>();
            pos.Add(new KeyFrame(start, x, y, z));
            pos.Add(new KeyFrame(end, tx, ty, tz));
            return new ASprite(id, pos);
        }

        /// <summary>
        /// Same two-key motion with a tint and no flip.
        /// </summary>
        public ASprite spawnAndMove(int start, int end, int id, float x, float y, float z, float tx, float ty, float tz, Color color)
        {
            List<KeyFrame> pos = new List<KeyFrame>();
            pos.Add(new KeyFrame(start, x, y, z));
            pos.Add(new KeyFrame(end, tx, ty, tz));
            return new ASprite(id, pos, SpriteEffects.None, color);
        }

        /// <summary>
        /// Same two-key motion with both a tint and a flip; HardenArmor uses it for its vertically
        /// flipped sprites.
        /// </summary>
        public ASprite spawnAndMove(int start, int end, int id, float x, float y, float z, float tx, float ty, float tz, Color color, SpriteEffects seff)
        {
            List<KeyFrame> pos = new List<KeyFrame>();
            pos.Add(new KeyFrame(start, x, y, z));
            pos.Add(new KeyFrame(end, tx, ty, tz));
            return new ASprite(id, pos, seff, color);
        }

        /// <summary>
        /// Call once per frame. Every object is drawn with the current step in list order, then
        /// step advances. The camera arguments are passed through to each object unchanged.
        /// </summary>
        public void draw(float camerax, float cameray, float cameraz)
        {
            bool allDone = true;
            foreach (AObject o in objects)
            {
                o.draw(camerax, cameray, cameraz, step);
                // The &= does not short-circuit, so every object is still drawn after one has
                // reported it is not done. isDone becomes true only on a call where all objects
                // report done, or when the list is empty.
                allDone &= o.isDone;
            }
            isDone = allDone;
            step++;
        }
        /// <summary>
        /// Public, static and not readonly, so assigning it would change the value every later
        /// animation passes. It is handed to KeyFrame and Heading wherever a branch leaves a
        /// coordinate, size, alpha or rotation to their handling.
        /// </summary>
        public static float DF = -99999;
    }
}
