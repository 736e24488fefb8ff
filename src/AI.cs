#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
#endregion

namespace Tactics {
    /// <summary>
    /// Plans one actor's turn through a depth-limited search over cloned GameStates. The plan is a
    /// string of "|"-separated steps: M,x,y moves; A,slot,x,y attacks; B blocks; C ends the turn.
    /// </summary>
    class AI {
        public Actor actor;
        public string plan;
        string originalPlan;
        GameState originalGs;

        public bool done;
        public int count;
        public bool lastMove;
        int ex;
        int ey; //target positions (center of all)

        int[,] dists; //cached distances array

        /// <summary>
        /// Attack target masks, indexed by tile, attack slot and direction index. The masks are
        /// reused across the whole search for this AI.
        /// </summary>
        bool[, , , ][,] cache; //cached nice simulated results

        /// <summary>
        /// Drops the leading step. When no separator is left after position 0 the plan becomes
        /// empty.
        /// </summary>
        public void moveToNextStep() {
            int i = plan.IndexOf("|");
            if (i > 0)
                plan = plan.Substring(i + 1);
            else
                plan = "";
        }

        public AI(Actor caster) {
            this.actor = caster;
            done = false;
            count = 0;
            cache = new bool[g.map.w, g.map.h, 4, 5][,];
            dists = new int[g.map.w, g.map.h];
            lastMove = false;
        }

        /// <summary>
        /// Aims at the rounded centroid of every actor whose absolute player value differs from
        /// this actor's. If there are none, the map centre is used instead.
        /// </summary>
        public void CreatePlan() {
            float x = 0, y = 0, n = 0;
            g.usingAI = true;
            originalGs = g.gs.Clone();
            foreach (Actor act in originalGs.actors)
                if (Math.Abs(act.player) != Math.Abs(actor.player)) {
                    x += act.x;
                    y += act.y;
                    n++;
                }
            ex = (int)Math.Round(x / n);
            ey = (int)Math.Round(y / n);

            if (n < 1) //error correction
            {
                ex = g.map.w / 2;
                ey = g.map.h / 2;
            }

            calculateDistances(ex, ey);

            //if the actor is cut off from the target, aim for a single enemy instead

            if (dists[actor.ix, actor.iy] > g.map.w * g.map.h) //if actor is on a deadzone
            {
                Actor target = null;
                foreach (Actor act in g.gs.actors) {
                    if (act.owner != actor.owner && act.hp > 0) //find a living target
                    {
                        if (target == null)
                            target = act;
                        if (act.hp < target.hp) //find a low hp target, want to kill low hp targets
                            target = act;
                    }
                }
                if (target != null)
                    calculateDistances(target.ix, target.iy);
            }

            string plan = "";
            // The starting score is lowered by 100, so a plan can still be chosen even when every
            // line of play scores a little below the current state.
            float bestScore = evaluate(originalGs, actor.player, 0) - 100;
            rec(originalGs, originalGs.getActorID((int)actor.x, (int)actor.y), "", 0, ref plan, ref bestScore, lastMove);

            if (plan.Length > 0)
                this.plan = plan.Substring(1); //remove first '|'
            else
                this.plan = "";
            g.usingAI = false;

            originalPlan = this.plan;
            // done may be polled from another thread. The barrier makes plan and originalPlan
            // visible before done becomes true.
            System.Threading.Thread.MemoryBarrier();
            done = true;

            count++;
        }

        class xyz {
            public int x, y, z;
            public xyz(int a, int b, int c) {
                x = a;
                y = b;
                z = c;
            }
        }

        /// <summary>
        /// A breadth-first fill of walking steps from the start tile. Unreached tiles are seeded
        /// with w*h plus twice their straight distance to the target, so they still rank closer
        /// tiles as better.
        /// </summary>
        void calculateDistances(int startx, int starty) {
            Queue<xyz> queue = new Queue<xyz>();
            queue.Enqueue(new xyz(startx, starty, 0));

            xyz current;
            int x, y, z;

            for (x = 0; x < g.map.w; x++)
                for (y = 0; y < g.map.h; y++) {
                    dists[x, y] = g.map.w * g.map.h + g.distanceTo(x, y, startx, starty) * 2; //deadzone areas
                }

            while (queue.Count() > 0) {
                current = queue.Dequeue();
                x = current.x;
                y = current.y;
                z = current.z;

                if (dists[x, y] > z) {
                    dists[x, y] = z;
                    z++;
                    if (x > 0 && canWalk(x, y, -1, 0) && dists[x - 1, y] > z)
                        queue.Enqueue(new xyz(x - 1, y, z));
                    if (x < g.map.w && canWalk(x, y, 1, 0) && dists[x + 1, y] > z)
                        queue.Enqueue(new xyz(x + 1, y, z));
                    if (y > 0 && canWalk(x, y, 0, -1) && dists[x, y - 1] > z)
                        queue.Enqueue(new xyz(x, y - 1, z));
                    if (y < g.map.h && canWalk(x, y, 0, 1) && dists[x, y + 1] > z)
                        queue.Enqueue(new xyz(x, y + 1, z));
                }
            }
        }

        //including the difference of height
        bool canWalk(int x, int y, int offx, int offy) {
            if (!g.map.walkable(x + offx, y + offy))
                return false;
            // A step is allowed only when the stack heights of the two tiles differ by at most 1.
            return Math.Abs(g.map.map[x, y].Count() - g.map.map[x + offx, y + offy].Count()) < 2;
        }

        /// <summary>
        /// Depth-first search over moves, attacks, block and wait. The best leaf score is kept in
        /// bestScore and its plan in bestplan. At most MAXDEPTH actions are taken, and two fewer for
        /// actor ids 34 and 2.
        /// </summary>
        void rec(GameState gs, int actorID, string plan, int depth, ref string bestplan, ref float bestScore, bool justMoved) {
            const int MAXDEPTH = 4;
            bool[,] targets;
            int[,] walkable;
            int x, y, range;
            GameState gs2;
            Actor act = gs.actors[actorID];

            depth++;

            if (act.hp <= 0)
                return;

            if (act.ap <= 0 || depth > MAXDEPTH
                || ((act.id == 34 || act.id == 2) && depth > MAXDEPTH - 2)) //two-turn summoners
            {
                // Any AP left over is worth 10 points each.
                float result = evaluate(gs, act.player, act.ap * 10); //for when some ap is left

                if (result > bestScore) {
                    bestScore = result;
                    bestplan = plan;
                }

                return;
            }

            // A move is never followed directly by another move, which cuts down on redundant
            // paths.
            if (!justMoved && act.status != StatusEffect.Stuck && act.id != 73 && act.id != 72)
            {
                range = Math.Min(act.ap, 4); //calculate walkable tiles
                walkable = Attack.walkableCache(act.ix, act.iy, range, gs);

                for (x = 0; x < g.map.w; x++)
                    for (y = 0; y < g.map.h; y++)
                        if (walkable[x, y] > 0) //move to this new spot
                        {
                            gs2 = gs.Clone(); //all simulated results need new GameStates
                            Actor act2 = gs2.actors[actorID];

                            //need to see how much ap used to get there
                            act2.ap -= (range - walkable[x, y]) + 1;

                            if (act2.ap >= 0 && act2.ap != act.ap) {
                                act2.x = x;
                                act2.y = y;
                                rec(gs2, actorID, plan + "|M," + x + "," + y, depth, ref bestplan, ref bestScore, true);
                            }
                        }
            }

            //now use some attacks
            for (int a = 0; a < 4; a++) {
                Attack atk = new Attack(act.getAttack(a), act);

                if (atk.mpUsed() > act.mp || atk.apUsed() > act.ap)
                    continue;

                targets = Attack.getTargets(atk.id, (int)act.x, (int)act.y, gs);

                for (x = 0; x < g.map.w; x++) 
                    for (y = 0; y < g.map.h; y++)
                        if(targets[x,y]) { //this is a possible spot
                            Direction dir = new Direction((int)act.x - x, (int)act.y - y);

                            // Attacks whose effect does not depend on direction share slot 0 of
                            // the cache whatever the facing.
                            if (!Attack.effectsDirDependant(atk.id) && cache[x, y, a, 0] != null) //works when attack does not have dir
                            {
                                atk.targets = cache[x, y, a, 0];
                                atk.tx = x;
                                atk.ty = y;
                            } else if (cache[x, y, a, dir.toInt()] != null) { //cache
                                atk.targets = cache[x, y, a, dir.toInt()];
                                atk.tx = x;
                                atk.ty = y;
                            } else {
                                atk.setTarget(x, y); //normal
                                cache[x, y, a, dir.toInt()] = atk.targets; //cache
                            }

                            if (gs.anyActorIn(atk.targets) || Attack.aiCanTargetEmpty(atk.id)) { //this attack is worth it
                                gs2 = gs.Clone(); //all simulated results need new GameStates

                                Actor act2 = gs2.actors[actorID];

                                atk.caster = act2;
                                atk.cast(ref gs2);

                                act2.ap -= atk.apUsed();
                                act2.adjMP(-atk.mpUsed());

                                rec(gs2, actorID, plan + "|A," + a + "," + x + "," + y, depth, ref bestplan, ref bestScore, false); //also try moving now
                            }
                        }
            }
            //defend
            if (act.id < 70 && act.ap > StateBattle.BLOCK_COST) {
                gs2 = gs.Clone(); //all simulated results need new GameStates
                Actor act2 = gs2.actors[actorID];
                act2.ap -= StateBattle.BLOCK_COST;
                act2.buff = Buff.Defense;
                act2.buffLeft = 1;
                act2.adjMP(act2.ap * StateBattle.MP_FROM_MED);
                // Blocking turns all remaining AP into MP and ends the turn, which the "|B|C" plan
                // records.
                act2.ap = 0;
                rec(gs2, actorID, plan + "|B|C", depth, ref bestplan, ref bestScore, false);
            }
            //wait
            {
                gs2 = gs.Clone(); //all simulated results need new GameStates
                Actor act2 = gs2.actors[actorID];
                act2.adjMP(act2.ap * StateBattle.MP_FROM_MED);
                act2.ap = 0;
                rec(gs2, actorID, plan + "|C", depth, ref bestplan, ref bestScore, false);
            }
        }

        #region evaluation functions

        /// <summary>
        /// A higher score is better for player. Own actors add hp, mp, buff and distance terms.
        /// Enemy terms are built as penalties and then negated and weighted by 1.2. evaluate also
        /// increments count.
        /// </summary>
        float evaluate(GameState gs, int player, int bonus) {
            count++;
            int score = 0;
            player = Math.Abs(player);

            foreach (Actor act in gs.actors) {
                int h = 0;

                //allow beneficial effect lasting to have an effect
                if (act.buff == Buff.Defense)
                    h += 8; //blocking qualifies as a sort of temporary hp boost
                else if (act.buff != Buff.None)
                    h += 8 * act.buffLeft;

                if (act.status != StatusEffect.None) {
                    //allow harmful effects to also have an effect
                    //but consider poison as serious
                    if (act.status == StatusEffect.Poison)
                        h -= 24;
                    else
                        h -= 8 * act.statLeft;
                }

                if (act.hp <= 0 && act.id < 70) //reduce value for dead actors (except legendary units)
                    h -= Math.Min(200, 10 * (-act.hp) + 60);

                // This clamps hp on the simulated clone, after the dead-unit penalty has already
                // been read.
                if (act.hp < 0)
                    act.hp = 0; //only for comparisons
                if (act.owner == player) {
                    h += (int)Math.Pow(act.hp, 1.2);
                    h += (int)(.4 * Math.Pow(act.mp, 1.2));
                    if (act.hp > 0 && act.id >= 70)
                    {
                        if (act.id == 79)
                            h += 25;
                        else
                            h += 75; //chieftain, special bonus
                    }

                    if (player > 1) {
                        // For players above 1, a distance of 3 costs nothing and it costs more
                        // quadratically either side. For example, dists 7 gives 16 off. Player 1
                        // is scored linearly, so closer is always better.
                        int a = dists[act.ix, act.iy] - 3;
                        h -= a * a; //distance between (-3,6) is good, careful about deadzone
                    } else
                        h -= dists[act.ix, act.iy] - 3; //aggressive
                } else {
                    if (act.hp <= 0 && act.id >= 70)
                        h -= 30;
                    h -= (int)Math.Pow(act.maxhp() - act.hp, 1.3); //prefer to target weaker cos
                    h -= (int)(.4 * Math.Pow(act.maxmp() - act.mp, 1.3)); //prefer to target weaker cos
                    h = (int)(-h * 1.2); //all of these are emphasized + bonus to all
                }

                score += h;
            }
            score += (int)(g.rand.NextDouble() * 4); //randomness for tiebreakers

            return score;
        }

        #endregion
    }
}
