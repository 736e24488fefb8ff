/*
 * Holds the actors of a battle together with a turn counter and the active player, and answers
 * queries about them. Actors can be looked up by tile, by index or by uid, and filtered by a
 * boolean area mask. nextTurn refills each actor's ap and clears hasGone, and NextActor then picks
 * only among actors whose hasGone is false. DrawStats draws every actor's stats before any status
 * effects, so the status effects end up on top.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Tactics
{
    class GameState
    {
        public List<Actor> actors;
        /// <summary>
        /// The constructors never set turn, so it starts at the default 0. Clone does not copy it
        /// either.
        /// </summary>
        public int turn;
        public int activePlayer;

        public GameState()
        {
            actors = new List<Actor>();
            activePlayer = 0;
        }

        public GameState(List<Actor> actors)
        {
            // The caller's list is stored as is, not copied, so changes made through either
            // reference are seen by both.
            this.actors = actors;
            activePlayer = 0;
        }

        public void nextTurn()
        {
            turn++;
            for (int a = 0; a < actors.Count(); a++)
            {
                // maxAp is queried again every turn, so a change to an actor's maximum takes
                // effect on the next refill.
                actors[a].ap = actors[a].maxAp();
                actors[a].hasGone = false;
            }
        }

        public GameState Clone()
        {
            GameState clone = new GameState();
            clone.activePlayer = activePlayer;
            foreach (Actor actor in actors)
            {
                // Each actor is cloned through Actor.Clone into the clone's own new list.
                // activePlayer is carried over, but turn starts again at 0.
                clone.actors.Add(actor.Clone());
            }
            return clone;
        }

        /// <summary>
        /// Within one owner the actor with the highest order acts first. When player 2 has no one
        /// left it moves on to player 1, and player 0 moves on to player 2. When nobody is found,
        /// activePlayer falls back to 0. Player 1 moves on to no one. Only an empty actor list
        /// leaves activePlayer as it was.
        /// </summary>
        public Actor NextActor(int player)
        {
            if (this.actors.Count() <= 0) { return null; }

            Actor next = null;
            foreach (Actor actor in actors)
            {
                if (actor.owner == player && !actor.hasGone)
                {
                    // The strict comparison keeps the first actor seen when orders tie. Of two
                    // actors with order 5, the earlier one in the list wins.
                    if (next == null || next.order < actor.order)
                    {
                        next = actor;
                    }
                }
            }

            if (next == null && this.actors.Count > 0)
            {
                // The fallback recurses. Suppose player 0 and player 2 are both finished but
                // player 1 has an actor left. NextActor(0) calls NextActor(2), which calls
                // NextActor(1). That call finds the actor, NextActor(2) sets activePlayer to 1,
                // and the outer call sets it to 1 again.
                if (player == 2) { next = NextActor(1); }
                else if (player == 0) { next = NextActor(2); }
                if (next != null)
                {
                    activePlayer = next.owner;
                }
                else
                {
                    activePlayer = 0;
                }
            }

            return next;
        }

        public void DrawStats(float offx, float offy, float offz)
        {
            foreach (Actor actor in actors)
            {
                actor.drawStats(offx, offy, offz);
            }

            // Separate loop to guarantee that status effects are always drawn above everything
            foreach (Actor actor in actors)
            {
                actor.drawStatus(offx, offy, offz);
            }
        }

        public Actor getActor(int x, int y)
        {
            foreach (Actor actor in actors)
            {
                if (actor.x == x && actor.y == y)
                {
                    return actor;
                }
            }

            return null;
        }

        public int getActorID(int x, int y)
        {
            // The index points into actors, and -1 means the tile is empty. When actors share a
            // tile, the first one in the list wins.
            for (int a = 0; a < actors.Count(); a++)
            {
                if (actors[a].x == x && actors[a].y == y)
                {
                    return a;
                }
            }

            return -1;
        }

        public List<Actor> targeted(bool[,] affected)
        {
            List<Actor> targets = new List<Actor>();
            foreach (Actor actor in actors)
            {
                // The mask is indexed by ix and iy, not x and y. Every actor's ix and iy must lie
                // within the mask's bounds, or the lookup throws.
                if (affected[actor.ix, actor.iy])
                {
                    targets.Add(actor);
                }
            }
            return targets;
        }

        public bool anyActorIn(bool[,] affected)
        {
            foreach (Actor actor in actors)
            {
                if (affected[actor.ix, actor.iy]) { return true; }
            }
            return false;
        }

        public bool anyEnemyIn(bool[,] affected, int friend)
        {
            foreach (Actor actor in actors) {
                // friend is an owner id, and an actor with any other owner counts as an enemy.
                if (actor.owner != friend && affected[actor.ix, actor.iy]) { return true; }
            }
            return false;
        }

        public Actor getActor(string uid)
        {
            foreach (Actor actor in actors)
            {
                // uids are compared as strings, and the first match is returned.
                if (actor.uid == uid) { return actor; }
            }
            return null;
        }
    }
}
