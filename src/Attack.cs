/*
 * Resolves abilities for a turn-based grid game: it works out which tiles an ability may target,
 * which tiles its effect covers, and what happens to each actor standing on them. Targeting
 * helpers (getTargets, magnetTargets, standable, targetFilter) build map-sized bool grids from the
 * global map g.map and the actors in a GameState. setTarget turns a chosen tile into an effect
 * grid through getEffectsArea. cast then runs Charge movement or summoning, and walks gs.actors
 * applying the per-ability effect, with damage passing through calcDamage and modifyDamage. Static
 * tables keyed by Attack.Type supply names, damage ranges, heal amounts and AP and MP costs, and
 * the preview text built by getTargetDescription. Every grid is sized g.map.w by g.map.h, and
 * setTarget must run before cast because cast reads this.targets.
 */
using System;
using System.Linq;

namespace Tactics
{
    class Attack
    {
        // values shouldn't skip; item effect messages work on such assumption
        public enum Type
        {
            /// <summary>
            /// Members run without gaps from 0 through 108, so a new ability takes the next number
            /// and needs its own cases in name, mpUsed, apUsed and cast to behave; any member
            /// missing from a switch gets that switch's default, such as "????" for the name, 2 AP,
            /// 3000 MP, or no effect in cast.
            /// </summary>
            None = 0,
            Slash = 1, SwigRum = 2, FlashPowder = 3, PistolShot = 4, Slice = 5, SmokeBomb = 6, ThrowingStar = 7,
            Leap = 8, Skewer = 9, ShieldWall = 10, ThrowingSpear = 11, SpearDance = 12, SuddenBlow = 13, CombatFocus = 14, Paralyze = 15, GuardBreak = 16, PrecisionCut = 17, Sprint = 18, Charge = 19, Rage = 20, Cleave = 21,
            Fireball = 22, Bolt = 23, Flare = 24, Freeze = 25, ThrowRock = 26, Flamethrower = 27, StickyGoo = 28, HealingPotion = 29, ManaPotion = 30, ShieldBash = 31, WarCry = 32, ThrowingKnife = 33, Barrage = 34, PoisonArrow = 35,
            AutoTurret = 36, TimeBomb = 37, SwingHammer = 38, HardenArmor = 39, Needles = 40, LightningBolt = 41, IceStorm = 42, EarthQuake = 43, VoidStone = 44, Curse = 45, HealingPrayer = 46, SummonGhost = 47, StoneGolem = 48, WillOWisp = 49, SmitingPrayer = 50, LayOnHands = 51, HolyLight = 52, Dispel = 53, WrithingTouch = 54, DrainingTouch = 55, Age = 56, Slow = 57, Hasten = 58, ToySoldier = 59, Entrench = 60,

            SpreadShot = 61, ArcShot = 62, MoveOut = 63, PoisonDart = 64, ParalyzingDart = 65, HealingBalm = 66, SummonWulf = 67, FierySpirit = 68, StoneArmor = 69, WhirlStaff = 70,
            Dirge = 71, Crescendo = 72, March = 73, Feedback = 74, Absorb = 75, Energize = 76, StiffPorter = 77, HeartyStout = 78, StrongAle = 79, Grenade = 80, Cannonball = 81, Musket = 82, BoneMinion = 83, HealMinions = 84,
            RigorMortis = 85, PoisonBlade = 86, NetTrap = 87, Dice = 88, Sharpen = 89, FrozenArmor = 90, HeavyFog = 91, HealingRain = 92, HealingBreeze = 93,
            PinDown = 94, SpiritSiphon = 95, SlitThroat = 96,
            Courage = 97, Flee = 98, Recover = 99, Stab = 100,

            Chorus = 101, CleansingSong = 102, Explosion = 103, AutoShot = 104, Bash = 105, Hex = 106, WildSlash = 107, Whirl = 108
        }

        /// <summary>
        /// Selects the branch cast runs and the row read from every static table; set once by the
        /// constructor.
        /// </summary>
        public Attack.Type id;
        /// <summary>
        /// Map-sized grid indexed [x, y]; true marks a tile the effect reaches. It stays null until
        /// setTarget fills it, and cast indexes it for every actor, so calling cast first throws.
        /// </summary>
        public bool[,] targets;
        /// <summary>
        /// The chosen tile. cast derives its facing from it, and summons and the ai Leap place
        /// actors on it; the local tx, ty declared inside cast are separate variables.
        /// </summary>
        public int tx, ty;

        /// <summary>
        /// The acting actor, whose owner, buff and status feed modifyDamage and the owner tests in
        /// cast.
        /// </summary>
        public Actor caster;

        /// <summary>
        /// True selects the deterministic path: average damage, no crits, no blind-miss roll, and
        /// the ai-only variants in cast. It is false only when the static Cast clears it.
        /// </summary>
        public bool ai;

        /// <summary>
        /// New attacks start on the ai path; the static Cast is the only code here that switches an
        /// attack to rolled damage.
        /// </summary>
        public Attack(Attack.Type id, Actor actor)
        {
            this.id = id;
            this.caster = actor;
            this.ai = true;
        }

        // sets this attack's targets to selected tile and stores target coordinates in the case that targeting is directional
        public void setTarget(int x, int y)
        {
            // The caster's position is truncated to whole tiles, and getEffectsArea gets both the
            // caster tile and the chosen tile, because some shapes centre on the caster and others
            // on the target.
            this.targets = Attack.getEffectsArea(id, (int)this.caster.x, (int)this.caster.y, x, y);
            // Kept after the area is built, because cast needs the raw chosen tile for direction,
            // summon placement and Leap.
            this.tx = x; this.ty = y;
        }

        /// <summary>
        /// Builds, targets and resolves an ability in one call with ai off, so damage is rolled and
        /// crits can occur; gs is passed by ref but cast only changes objects reached through it.
        /// </summary>
        public static void Cast(Attack.Type id, Actor act, int x, int y, ref GameState gs)
        {
            Attack attack = new Attack(id, act);
            attack.setTarget(x, y);
            attack.ai = false; attack.cast(ref gs);
        }

        public int calcDamage(int min, int max, Actor caster, Actor target)
        {
            // Starts at zero only as a placeholder; both branches below assign it before use.
            int damage = 0;
            if (this.ai)
            {
                // Deterministic midpoint using integer division: Slash 18 to 21 gives (18 + 21) /
                // 2 = 19 every time, and target.crit is left unchanged on this path.
                damage = (min + max) / 2;
            }
            else
            {
                damage = g.rand.Next(min, max + 1); // yes max is inclusive
                // Crit odds depend on hard mode and on the caster's owner: with hard mode off and
                // owner 1 the roll is Next(8) == 0; every other case, hard mode included, uses
                // Next(10) == 0. The result is written to target.crit, so the target carries the
                // last roll.
                if (!g.inHardMode && caster.owner == 1)
                {
                    // accounts for computers 1 in 8 chance of crits
                    target.crit = g.rand.Next(8) == 0;
                }
                else
                {
                    // player's 1 in 10 chance of crits
                    target.crit = g.rand.Next(10) == 0;
                }
                if (target.crit)
                {
                    // A crit ignores the rolled value and starts from 5 * max / 4 with integer
                    // division before modifiers: Slash max 21 gives 105 / 4 = 26.
                    return this.modifyDamage(5 * max / 4, caster, target);
                }
            }
            return this.modifyDamage(damage, caster, target);
        }
        /// <summary>
        /// Applies the multipliers in a fixed order, truncating after each: caster Attack buff
        /// times 1.25, caster Weakened times 0.4, target Defense times 0.6, then halving for an ai
        /// cast by a blinded caster. Example: 20 with an Attack buff becomes 25, and against a
        /// Defense target 15. Because of the truncation between steps, reordering them can change
        /// results by one.
        /// </summary>
        public static int modifyDamage(int damage, Actor caster, Actor target, bool ai)
        {
            if (caster.buff == Buff.Attack)
            {
                damage = (int)(5.0 * damage / 4);
            }
            if (caster.status == StatusEffect.Weakened)
            {
                damage = (int)(4.0 * damage / 10);
            }
            if (target.buff == Buff.Defense)
            {
                damage = (int)(6.0 * damage / 10);
            }
            // The blind halving applies only to ai casts; a blinded caster on the rolled path
            // instead faces the one-in-three miss in cast, so one cast never gets both penalties.
            if (ai && caster.status == StatusEffect.Blinded)
            {
                damage = damage / 2;
            }
            return damage;
        }
        /// <summary>
        /// Instance shortcut that supplies this attack's ai flag to the static version.
        /// </summary>
        public int modifyDamage(int damage, Actor caster, Actor target)
        {
            return Attack.modifyDamage(damage, caster, target, this.ai);
        }

        /// <summary>
        /// Walks from (x, y) along dir and reports in tx, ty the last tile reached before something
        /// blocks: an unwalkable tile, an occupied tile, or a step whose height differs from the
        /// previous tile by more than one. Charge uses it to find its landing tile.
        /// </summary>
        public static void moveAt(int x, int y, Direction dir, int range, GameState gs, out int tx, out int ty)
        {
            // Seeds the outputs with the start tile, so a zero-length or blocked first step
            // reports the caster's own tile.
            tx = x; ty = y;

            int startHeight = g.map.height(x, y);

            // The loop runs range + 1 times, but each pass records the current tile before
            // stepping, so a clear path ends exactly range steps out. Range 5 from (0,0) heading
            // +x ends at (5,0); if (3,0) blocks, the break comes after recording (2,0).
            for (int i = 0; i <= range; i++)
            {
                tx = x; ty = y;
                x += dir.X(); y += dir.Y();
                // don't move when hitting
                // 1. unwalkable tile
                // 2. an actor
                // 3. Huge height difference
                if (!g.map.walkable(x, y) || gs.getActor(x, y) != null
                    || (Math.Abs(g.map.height(x, y) - startHeight) > 1
                   || Math.Abs(g.map.height(x, y) - startHeight) < -1))
                    break;
                // Height is compared with the previous tile, not the starting one, so a slope
                // rising one level per step can be followed the whole way.
                startHeight = g.map.height(x, y);
            }
        }

        public void cast(ref GameState gs)
        {
            // These locals receive moveAt's landing tile for Charge and are not the fields of the
            // same name.
            int tx = 0, ty = 0;
            // Holds the HP actually taken from a Draining Touch target, so the caster gains no
            // more than the target had.
            int drainedHP; // used for Draining Touch
            // Facing from the caster's tile toward the chosen tile; getEffectsArea builds its
            // direction the other way round, from caster minus target.
            Direction dir = new Direction(this.tx - this.caster.ix, this.ty - this.caster.iy);

            // A blinded caster on the rolled path misses one time in three: caster.miss is set and
            // the method returns before any movement, summoning or effect.
            if ((!this.ai) && this.caster.status == StatusEffect.Blinded && g.rand.Next(3) == 0)
            {
                this.caster.miss = true;
                return;
            }

            // Holds the Charge victim or the newly summoned actor; the per-tile loop below uses
            // its own loop variable instead.
            Actor target = null;

            if (this.id == Attack.Type.Charge)
            {
                // The run is capped at five steps, and the chosen tile only supplies the
                // direction.
                moveAt(this.caster.ix, this.caster.iy, dir, 5, gs, out tx, out ty);
                // Only the ai path moves the caster here; on the rolled path the caster's position
                // is not changed in this method.
                if (this.ai) { this.caster.x = tx; this.caster.y = ty; }
                // The victim is whoever stands one step past the landing tile, which is the actor
                // that stopped the run; a run ended by terrain, height or distance finds no one.
                target = gs.getActor((tx + dir.X()), (ty + dir.Y()));
                // The loop below has no Charge branch, so this is the only damage Charge deals;
                // its 15 to 20 matches the minDamage and maxDamage entries.
                if (target != null)
                    target.adjHP(-calcDamage(15, 20, this.caster, target));
            }
            else if (this.id == Attack.Type.AutoTurret)
            {
                // Each summon branch creates an Actor on the chosen tile, owned by the negated
                // caster owner and stamped with the current turn, and adds it to gs.actors before
                // the loop starts. The loop has no branch for any summon id, so nothing else is
                // applied.
                target = new Actor(73, this.tx, this.ty, -this.caster.owner, gs.turn);
                gs.actors.Add(target);
            }
            else if (this.id == Attack.Type.TimeBomb)
            {
                target = new Actor(72, this.tx, this.ty, -this.caster.owner, gs.turn);
                // A Time Bomb starts with zero MP, unlike the other summons, which keep whatever
                // the Actor constructor sets.
                target.mp = 0;
                gs.actors.Add(target);
            }
            else if (this.id == Attack.Type.SummonGhost)
            {
                target = new Actor(71, this.tx, this.ty, -this.caster.owner, gs.turn);
                gs.actors.Add(target);
            }
            else if (this.id == Attack.Type.StoneGolem)
            {
                target = new Actor(75, this.tx, this.ty, -this.caster.owner, gs.turn);
                gs.actors.Add(target);
            }
            else if (this.id == Attack.Type.WillOWisp)
            {
                target = new Actor(78, this.tx, this.ty, -this.caster.owner, gs.turn);
                gs.actors.Add(target);
            }
            else if (this.id == Attack.Type.ToySoldier)
            {
                target = new Actor(77, this.tx, this.ty, -this.caster.owner, gs.turn);
                gs.actors.Add(target);
            }
            else if (this.id == Attack.Type.SummonWulf)
            {
                target = new Actor(76, this.tx, this.ty, -this.caster.owner, gs.turn);
                gs.actors.Add(target);
            }
            else if (this.id == Attack.Type.BoneMinion)
            {
                target = new Actor(74, this.tx, this.ty, -this.caster.owner, gs.turn);
                gs.actors.Add(target);
            }
            else if (this.id == Attack.Type.FierySpirit)
            {
                target = new Actor(79, this.tx, this.ty, -this.caster.owner, gs.turn);
                gs.actors.Add(target);
            }

            // For all targets, which in this bool[,] stuff
            foreach (Actor act in gs.actors)
            {
                if (this.targets[(int)act.x, (int)act.y])
                {
                    // Plain damage branches pass the minDamage and maxDamage entries to
                    // calcDamage, so editing those tables changes live damage. Any id that uses
                    // this pattern needs entries in both tables, because a -1 from a missing entry
                    // would turn the hit into a heal.
                    if (this.id == Attack.Type.Slash)   // Fight: Slash 
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                    else if (this.id == Attack.Type.SwigRum) // Fight: Swigrum
                    {
                        // Swig Rum gives a two-turn healing buff plus 15 HP at once; the 15
                        // matches healTarget.
                        act.buff = Buff.Healing;
                        act.buffLeft = 2;
                        act.adjHP(15);
                    }
                    else if (this.id == Attack.Type.FlashPowder)  // Rogue: Flashpowder
                    {
                        // Only actors of another owner are stunned, so allies inside the radius-3
                        // burst around the caster are spared.
                        if (act.owner != this.caster.owner)
                            act.status = StatusEffect.Stunned;
                    }
                    else if (this.id == Attack.Type.PistolShot)   // Rogue: Pistolshot
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                    else if (this.id == Attack.Type.Slice)  // Rogue: Slice
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                    else if (this.id == Attack.Type.SmokeBomb)    // Rogue: Smokebomb
                    {
                        if (act.owner != this.caster.owner)
                            act.status = StatusEffect.Blinded;
                    }
                    else if (this.id == Attack.Type.ThrowingStar) // Rogue: ThrowingStar
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                    else if (this.id == Attack.Type.Leap)   // Knight: Leap
                    {
                        // The ai Leap moves the caster to the chosen tile and deals a flat 15
                        // through modifyDamage, with no roll, to every actor in the neighbor area
                        // around that tile.
                        if (this.ai)
                        {
                            this.caster.x = this.tx; this.caster.y = this.ty;
                            act.adjHP(-this.modifyDamage(15, this.caster, act));

                        }
                        else
                        {
                            // On the rolled path the caster is excluded by uid, so a Leap that
                            // lands beside its own start tile cannot hurt the caster.
                            if (act.uid != this.caster.uid)
                                act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                        }
                    }
                    else if (this.id == Attack.Type.Skewer) // Knight: Skewer 
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                    else if (this.id == Attack.Type.ShieldWall)   // Knight: Shieldwall
                    {
                        // Allies in radius 2 of the caster gain Defense for two turns and lose any
                        // status; enemies in the area are untouched.
                        if (act.owner == this.caster.owner)
                        {
                            act.buff = Buff.Defense;
                            act.buffLeft = 2;
                            act.status = StatusEffect.None;
                        }
                    }
                    else if (this.id == Attack.Type.ThrowingSpear)    // Knight: ThrowSpear
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                    else if (this.id == Attack.Type.SpearDance)   // Knight: Spear kill/spin dance
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                    else if (this.id == Attack.Type.SuddenBlow)   // Knight: Sudden Blow
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                    else if (this.id == Attack.Type.CombatFocus)  // Knight: Combat Focus
                        act.buff = Buff.Attack;
                    else if (this.id == Attack.Type.Paralyze) // Knight: Paralyze
                        act.status = StatusEffect.Stuck;
                    else if (this.id == Attack.Type.GuardBreak)   // Knight: GuardBreak
                    {
                        // Guard Break only strips Defense; any other buff is left alone.
                        if (act.buff == Buff.Defense)
                        {
                            act.buff = Buff.None;
                        }
                    }
                    else if (this.id == Attack.Type.PrecisionCut) // Knight: PrecisionCut
                    {
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                        // Status branches like this one leave statLeft unchanged, unlike Ice
                        // Storm, Age and Entrench, which set it.
                        act.status = StatusEffect.Stuck;
                    }
                    else if (this.id == Attack.Type.Sprint)   // Knight: Sprint
                        act.buff = Buff.Speed;
                    else if (this.id == Attack.Type.Rage)     // Knight: Rage
                    {
                        // Rage gives the Attack buff and 15 HP with no owner test; its area is the
                        // single chosen tile.
                        act.buff = Buff.Attack;
                        act.adjHP(15);
                    }
                    else if (this.id == Attack.Type.Cleave)   // Berserker: Cleave
                    {
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                    }
                    else if (this.id == Attack.Type.Whirl)    // Berserker: Whirl
                    {
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                    }
                    else if (this.id == Attack.Type.Fireball) // Mage: Fire
                    {
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                    }
                    else if (this.id == Attack.Type.Bolt) // Mage: Bolt
                    {
                        // Bolt stuns before dealing damage, and ShieldBash does the same, while
                        // LightningBolt and EarthQuake damage first.
                        act.status = StatusEffect.Stunned;
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                    }
                    else if (this.id == Attack.Type.Flare)    // Mage: Flare
                    {
                        act.status = StatusEffect.Blinded;
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                    }
                    else if (this.id == Attack.Type.Freeze)   // Mage: Freeze
                    {
                        act.status = StatusEffect.Stuck;
                    }
                    else if (this.id == Attack.Type.ThrowRock)    // Mage: Throw Rock
                    {
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                    }
                    else if (this.id == Attack.Type.Flamethrower) // Mage: Flamethrower
                    {
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                    }
                    else if (this.id == Attack.Type.StickyGoo)    // Mage: StickyGoo
                    {
                        act.status = StatusEffect.Stuck;
                    }
                    else if (this.id == Attack.Type.HealingPotion)    // Rogue: Healing Potion
                    {
                        act.adjHP(20);
                    }
                    else if (this.id == Attack.Type.ManaPotion)   // Rogue: Mana Potion
                    {
                        act.adjMP(25);
                    }
                    else if (this.id == Attack.Type.ShieldBash)   // Knight: Shield Bash
                    {
                        act.status = StatusEffect.Stunned;
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                    }
                    else if (this.id == Attack.Type.WarCry)   // Berserker: War Cry
                    {
                        if (act.owner == this.caster.owner)
                            act.buff = Buff.Attack;
                    }
                    else if (this.id == Attack.Type.ThrowingKnife)    // Rogue: ThrowingKnife
                    {
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                    }
                    else if (this.id == Attack.Type.Barrage)      // Rogue: Barrage
                    {
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                    }
                    else if (this.id == Attack.Type.PoisonArrow)  // Rogue: PoisonArrow
                    {
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                        act.status = StatusEffect.Poison;
                    }
                    else if (this.id == Attack.Type.SwingHammer)  // Fight: SwingHammer
                    {
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));

                    }
                    else if (this.id == Attack.Type.HardenArmor)  // Fight: Harden armor
                    {
                        act.buff = Buff.Defense;
                    }
                    else if (this.id == Attack.Type.Needles)  // Mage: 1000 Needles
                    {
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                    }
                    else if (this.id == Attack.Type.LightningBolt)    // Mage: Lightnign Bolt
                    {
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                        act.status = StatusEffect.Stunned;
                    }
                    else if (this.id == Attack.Type.IceStorm)     // Mage: Ice Storm
                    {
                        // On the ai path Ice Storm deals a fixed 18 before modifiers instead of
                        // the table's 20 to 28, and roots for one turn instead of two.
                        if (ai) act.adjHP(-calcDamage(18, 18, this.caster, act));
                        else act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                        act.status = StatusEffect.Stuck;
                        // Ice Storm sets an explicit duration, overriding whatever statLeft the
                        // target had.
                        act.statLeft = 2;
                        if (ai)
                            act.statLeft = 1;
                    }
                    else if (this.id == Attack.Type.EarthQuake)   // Fight: EarthQuake
                    {
                        // Only other owners are damaged and stunned; the area is radius 30 around
                        // the chosen tile, which getTargets fixes to the caster's own tile.
                        if (act.owner != this.caster.owner)
                        {
                            act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                            act.status = StatusEffect.Stunned;
                        }
                    }
                    else if (this.id == Attack.Type.VoidStone)    // Mage: Void Stone
                    {
                        if (ai)
                        {
                            // The ai path never transforms the caster; it adds 50 HP directly,
                            // bypassing adjHP, and only when the caster has at least 40 HP and 40
                            // MP.
                            if (this.caster.hp >= 40 && this.caster.mp >= 40)
                            {
                                this.caster.hp += 50;
                            }
                        }
                        else
                        {
                            // Transforming changes the caster's id, doubles its current HP and MP,
                            // grants the Attack buff, clears status and resets voidTurns. The work
                            // is done once per actor found in the area, and the area defaults to
                            // the chosen tile.
                            this.caster.id = 60;
                            this.caster.hp *= 2; this.caster.mp *= 2;
                            this.caster.buff = Buff.Attack;
                            this.caster.status = StatusEffect.None;
                            this.caster.voidTurns = 0;
                        }
                    }
                    else if (this.id == Attack.Type.Curse)    // Knight: Curse
                    {
                        act.status = StatusEffect.Weakened;
                    }
                    else if (this.id == Attack.Type.HealingPrayer)    // Knight: Healing Prayer
                    {
                        act.adjHP(30);
                    }
                    else if (this.id == Attack.Type.SmitingPrayer)    // Knight: Smiting Prayer
                    {
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                        act.status = StatusEffect.Weakened;
                    }
                    else if (this.id == Attack.Type.LayOnHands)   // Knight: Lay on hands
                    {
                        act.adjHP(30);
                        act.status = StatusEffect.None;
                    }
                    else if (this.id == Attack.Type.HolyLight)    // Knight: Holy Light
                    {
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                        act.status = StatusEffect.Blinded;
                    }
                    else if (this.id == Attack.Type.Dispel)   // Knight: Dispel
                    {
                        act.status = StatusEffect.None;
                    }
                    else if (this.id == Attack.Type.WrithingTouch)    // Knight: Writhing Touch
                    {
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                        act.status = StatusEffect.Weakened;
                    }
                    else if (this.id == Attack.Type.DrainingTouch)    // Knight: Draining Touch
                    {
                        // Draining Touch ignores modifiers and always applies 15 damage, but the
                        // caster gains only what the target had: a target on 9 HP gives the caster
                        // 9.
                        drainedHP = Math.Min(act.hp, 15);

                        act.adjHP(-15);
                        this.caster.adjHP(drainedHP);
                    }
                    else if (this.id == Attack.Type.Age)      // Knight: Age
                    {
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                        // Age weakens for four turns, the longest Weakened duration set in this
                        // method.
                        act.status = StatusEffect.Weakened; act.statLeft = 4;
                    }
                    else if (this.id == Attack.Type.Slow)     // Knight: Slow
                        act.status = StatusEffect.Slow;
                    else if (this.id == Attack.Type.Hasten)       // Knight: Hasten
                        act.buff = Buff.Speed;
                    else if (this.id == Attack.Type.Entrench)     // Knight: Entrench
                    {
                        act.adjHP(15);
                        // Every actor in the area heals 15. Only on the rolled path is it also
                        // rooted, for six turns.
                        if (!ai)
                        {
                            act.status = StatusEffect.Stuck;
                            act.statLeft = 6;
                        }
                    }
                    else if (this.id == Attack.Type.SpreadShot)	// Rogue: Spread shot
                    {
                        // Spread Shot depends on the caster's status: a Stuck caster deals 20 to
                        // 26, any other caster 1 to 6. These ranges are not in minDamage or
                        // maxDamage.
                        if (this.caster.status == StatusEffect.Stuck)
                            act.adjHP(-calcDamage(20, 26, this.caster, act));
                        else
                            act.adjHP(-calcDamage(1, 6, this.caster, act));
                    }
                    else if (this.id == Attack.Type.ArcShot) // Rogue: Arc shot
                    {
                        // Arc Shot does nothing unless the caster is Stuck; then it deals 40 to
                        // 56, a range also absent from the damage tables.
                        if (this.caster.status == StatusEffect.Stuck)
                            act.adjHP(-calcDamage(40, 56, this.caster, act));
                    }
                    else if (this.id == Attack.Type.MoveOut)        // Rogue: Move out, buff self
                    {
                        // Move Out clears Stuck only on the rolled path; both paths grant Speed.
                        if (!ai && act.status == StatusEffect.Stuck)
                        {
                            act.status = StatusEffect.None;
                        }
                        act.buff = Buff.Speed;
                    }
                    else if (this.id == Attack.Type.PoisonDart)       // Rogue: Poison Dart
                    {
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                        act.status = StatusEffect.Poison;
                    }
                    else if (this.id == Attack.Type.ParalyzingDart)        // Rogue: Paralyzing Dart
                    {

                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                        act.status = StatusEffect.Stuck;
                    }
                    else if (this.id == Attack.Type.HealingBalm)        // Rogue: Healing Balm
                    {
                        act.adjHP(25);
                        act.buff = Buff.Healing;
                    }
                    else if (this.id == Attack.Type.StoneArmor)     // Fight: Stone armor
                    {
                        act.adjHP(10);
                        act.buff = Buff.Defense;
                    }
                    else if (this.id == Attack.Type.WhirlStaff)         // Fight: Whirl staff
                    {
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                    }
                    else if (this.id == Attack.Type.Dirge)          // Mage: Dirge
                    {
                        if (act.owner != this.caster.owner)
                            act.status = StatusEffect.Weakened;
                    }
                    else if (this.id == Attack.Type.Crescendo)      // Mage: Crescendo
                    {
                        if (act.owner == this.caster.owner)
                            act.buff = Buff.Speed;
                    }
                    else if (this.id == Attack.Type.March)      // Mage: March
                    {
                        if (act.owner == this.caster.owner)
                            act.buff = Buff.Attack;
                    }
                    else if (this.id == Attack.Type.Absorb)     // Mage: Absorb
                    {
                        // The caster copies the target's buff and status, then the target's are
                        // cleared, so the order matters: clearing first would hand the caster
                        // nothing. The caster also gains 5 HP for each actor in the area.
                        this.caster.buff = act.buff;
                        this.caster.status = act.status;
                        act.status = StatusEffect.None;
                        act.buff = Buff.None;
                        this.caster.adjHP(5);
                    }
                    else if (this.id == Attack.Type.Energize)       // Mage: Energize
                    {
                        act.adjMP(30);
                        act.adjHP(15);
                    }
                    else if (this.id == Attack.Type.StiffPorter)    // Mage: Stiff Porter
                    {
                        act.adjMP(30);
                    }
                    else if (this.id == Attack.Type.HeartyStout)    // Mage: Hearty Stout
                    {
                        act.adjHP(15);
                        act.buff = Buff.Healing;
                    }
                    else if (this.id == Attack.Type.StrongAle)     // Mage: Strong Ale
                    {
                        act.buff = Buff.Attack;
                        act.status = StatusEffect.None;
                    }
                    else if (this.id == Attack.Type.Grenade)    // Mage: Grenade
                    {
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                    }
                    else if (this.id == Attack.Type.Cannonball)     // Mage: Cannonball
                    {
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                    }
                    else if (this.id == Attack.Type.Musket)     // Mage: Musket
                    {
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                    }
                    else if (this.id == Attack.Type.HealMinions)     // Mage: Heal Minions
                    {
                        // Heals only actors whose id is above 70; every summon id created in cast
                        // falls in 71 to 79.
                        if (act.id > 70)
                            act.adjHP(20);
                    }
                    else if (this.id == Attack.Type.RigorMortis)     // Mage: Rigor Mortis
                    {
                        // Rigor Mortis uses a fixed 6 to 11, which matches its table entries.
                        act.adjHP(-calcDamage(6, 11, this.caster, act));
                        act.status = StatusEffect.Stuck;
                    }
                    else if (this.id == Attack.Type.PoisonBlade)     // Mage: PoisonBlade
                    {
                        act.status = StatusEffect.Poison;
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                    }
                    else if (this.id == Attack.Type.NetTrap)     // Mage: Net Trap
                    {
                        act.status = StatusEffect.Stuck;
                    }
                    else if (this.id == Attack.Type.Dice)       // Mage: Dice
                    {
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                    }
                    else if (this.id == Attack.Type.Sharpen)     // Berserker: Sharpen
                    {
                        act.buff = Buff.Attack;
                    }
                    else if (this.id == Attack.Type.FrozenArmor)     // Berserker: Frozen Armor
                    {
                        act.status = StatusEffect.None;
                        act.buff = Buff.Defense;
                    }
                    else if (this.id == Attack.Type.HeavyFog)     // Berserker: Heavy Fog
                    {
                        act.status = StatusEffect.Blinded;
                    }
                    else if (this.id == Attack.Type.HealingRain)     // Berserker: Healing Rain
                    {
                        act.adjHP(25);
                        act.buff = Buff.Healing;
                    }
                    else if (this.id == Attack.Type.HealingBreeze)     // Berserker: Healing Breeze
                    {
                        act.adjHP(25);
                        act.status = StatusEffect.None;
                    }
                    else if (this.id == Attack.Type.PinDown)     // Berserker: Pin Down
                    {
                        // Pin Down's 10 to 20 is written here, and matches its table entries.
                        act.adjHP(-calcDamage(10, 20, this.caster, act));
                        act.status = StatusEffect.Stuck;
                    }
                    else if (this.id == Attack.Type.SpiritSiphon)     // Berserker: Spirit Siphon
                    {
                        // A flat transfer with no modifiers: the target loses 10 and the caster
                        // gains 10, even if the target had less than 10 HP, unlike Draining Touch.
                        act.adjHP(-10);
                        this.caster.adjHP(10);
                    }
                    else if (this.id == Attack.Type.SlitThroat)     // Berserker: Slit Throat
                    {
                        // The damage lands only on a Stuck target; otherwise caster.miss is set
                        // and the target is untouched.
                        if (act.status == StatusEffect.Stuck)
                            act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                        else this.caster.miss = true;
                    }
                    else if (this.id == Attack.Type.Courage)     // Berserker: Courage
                    {
                        act.buff = Buff.Attack;
                    }
                    else if (this.id == Attack.Type.Flee)     // Berserker: Flee
                    {
                        act.buff = Buff.Speed; act.status = StatusEffect.None;
                    }
                    else if (this.id == Attack.Type.Recover)     // Berserker: Recover
                    {
                        act.adjHP(25);
                    }
                    else if (this.id == Attack.Type.Stab)     // Berserker: Stab
                    {
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                    }
                    else if (this.id == Attack.Type.Chorus)     // Mage: Chorus
                    {
                        // Allies within radius 4 of the caster heal 25; enemies in the area are
                        // skipped.
                        if (act.owner == this.caster.owner)
                            act.adjHP(25);
                    }
                    else if (this.id == Attack.Type.CleansingSong)     // Mage: Cleansing Song
                    {
                        if (act.owner == this.caster.owner)
                            act.status = StatusEffect.None;
                    }
                    else if (this.id == Attack.Type.Explosion)     // Mage: Explosion
                    {
                        // The ai path deals no damage; it adds 200 HP to the caster for each actor
                        // in the area. The rolled path damages every actor in radius 4, allies and
                        // the caster included, using the table range.
                        if (ai)
                            this.caster.hp += 200;
                        else
                            act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                    }
                    else if (this.id == Attack.Type.AutoShot)     // Rogue: Auto Shot
                    {
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                    }
                    else if (this.id == Attack.Type.Bash)     // Berserker: Bash
                    {
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                    }
                    else if (this.id == Attack.Type.Hex)     // Mage: Hex
                    {
                        // normally choice 1 in 6, but this affect on ai too much
                        //to guarantee a working ai
                        if (ai)
                        {
                            // On the ai path Hex always blinds, so its result is predictable;
                            // continue moves straight to the next actor.
                            act.status = StatusEffect.Blinded; continue;
                        }
                        // Next(6) yields 0 through 5 with equal odds, one per case, so each status
                        // has a one-in-six chance and no default is needed.
                        int choice = g.rand.Next(6);
                        switch (choice)
                        {
                            case 0:
                                act.status = StatusEffect.Blinded;
                                break;
                            case 1:
                                act.status = StatusEffect.Poison;
                                break;
                            case 2:
                                act.status = StatusEffect.Slow;
                                break;
                            case 3:
                                act.status = StatusEffect.Stuck;
                                break;
                            case 4:
                                act.status = StatusEffect.Stunned;
                                break;
                            case 5:
                                act.status = StatusEffect.Weakened;
                                break;
                        }
                    }
                    else if (this.id == Attack.Type.Feedback)     // Mage: Feedback
                    {
                        if (act != null)
                        {
                            // Damage equals the target's MP capped at 25, with min and max equal
                            // so there is no spread: a target with 10 MP takes 10 before
                            // modifiers, then loses 25 MP through adjMP.
                            act.adjHP(-calcDamage(Math.Min(act.mp, 25), Math.Min(act.mp, 25), this.caster, act));
                            act.adjMP(-25);
                        }
                    }
                    else if (this.id == Attack.Type.WildSlash)      // Berserker: WildSlash
                    {
                        act.adjHP(-calcDamage(Attack.minDamage(this.id), Attack.maxDamage(this.id), this.caster, act));
                    }
                }
            }
        }

        /// <summary>
        /// Display name for each ability. Cases are alphabetical by member, and the "????" default
        /// covers None and any member without a case.
        /// </summary>
        public static string name(Attack.Type id)
        {
            switch (id)
            {
                case Attack.Type.Absorb:
                    return "Absorb";
                case Attack.Type.Age:
                    return "Age";
                case Attack.Type.ArcShot:
                    return "Arc Shot";
                case Attack.Type.AutoShot:
                    return "Auto Shot";
                case Attack.Type.AutoTurret:
                    return "Auto Turret";
                case Attack.Type.Barrage:
                    return "Barrage";
                case Attack.Type.Bash:
                    return "Bash";
                case Attack.Type.BoneMinion:
                    // The shown label differs from the member name, and matches the Summon:_Zombie
                    // text in affectString.
                    return "Zombie";
                case Attack.Type.Bolt:
                    return "Bolt";
                case Attack.Type.Cannonball:
                    return "Cannonball";
                case Attack.Type.Charge:
                    return "Charge";
                case Attack.Type.Chorus:
                    return "Chorus";
                case Attack.Type.CleansingSong:
                    return "Cleansing Song";
                case Attack.Type.Cleave:
                    return "Cleave";
                case Attack.Type.CombatFocus:
                    return "Combat Focus";
                case Attack.Type.Courage:
                    return "Courage";
                case Attack.Type.Crescendo:
                    return "Crescendo";
                case Attack.Type.Curse:
                    return "Curse";
                case Attack.Type.Dice:
                    return "Dice";
                case Attack.Type.Dirge:
                    return "Dirge";
                case Attack.Type.Dispel:
                    return "Dispel";
                case Attack.Type.DrainingTouch:
                    return "Draining Touch";
                case Attack.Type.EarthQuake:
                    return "Earthquake";
                case Attack.Type.Energize:
                    return "Energize";
                case Attack.Type.Entrench:
                    return "Entrench";
                case Attack.Type.Explosion:
                    return "Explosion";
                case Attack.Type.Feedback:
                    return "Feedback";
                case Attack.Type.FierySpirit:
                    return "Fire Spirit";
                case Attack.Type.Fireball:
                    return "Fireball";
                case Attack.Type.Flamethrower:
                    return "Flamethrower";
                case Attack.Type.Flare:
                    return "Flare";
                case Attack.Type.FlashPowder:
                    return "Flash Powder";
                case Attack.Type.Flee:
                    return "Flee";
                case Attack.Type.Freeze:
                    return "Freeze";
                case Attack.Type.FrozenArmor:
                    return "Frozen Armor";
                case Attack.Type.Grenade:
                    return "Grenade";
                case Attack.Type.GuardBreak:
                    return "Guard Break";
                case Attack.Type.HardenArmor:
                    return "Harden Armor";
                case Attack.Type.Hasten:
                    return "Hasten";
                case Attack.Type.HealingBalm:
                    return "Healing Balm";
                case Attack.Type.HealingBreeze:
                    return "Healing Breeze";
                case Attack.Type.HealingPotion:
                    return "Healing Potion";
                case Attack.Type.HealingPrayer:
                    return "Healing Prayer";
                case Attack.Type.HealingRain:
                    return "Healing Rain";
                case Attack.Type.HealMinions:
                    return "Heal Minions";
                case Attack.Type.HeartyStout:
                    return "Hearty Stout";
                case Attack.Type.HeavyFog:
                    return "Heavy Fog";
                case Attack.Type.Hex:
                    return "Hex";
                case Attack.Type.HolyLight:
                    return "Holy Light";
                case Attack.Type.IceStorm:
                    return "Ice Storm";
                case Attack.Type.LayOnHands:
                    return "Lay On Hands";
                case Attack.Type.Leap:
                    return "Leap";
                case Attack.Type.LightningBolt:
                    return "Lightning Bolt";
                case Attack.Type.ManaPotion:
                    return "Mana Potion";
                case Attack.Type.March:
                    return "March";
                case Attack.Type.MoveOut:
                    return "Moveout";
                case Attack.Type.Musket:
                    // The shown label for Musket is Blunderbuss, so searching by display text will
                    // not find the member name.
                    return "Blunderbuss";
                case Attack.Type.Needles:
                    return "1000 Needles";
                case Attack.Type.NetTrap:
                    return "Net Trap";
                case Attack.Type.Paralyze:
                    return "Paralyze";
                case Attack.Type.ParalyzingDart:
                    return "Paralysis Dart";
                case Attack.Type.PinDown:
                    return "Pin Down";
                case Attack.Type.PistolShot:
                    return "Pistol Shot";
                case Attack.Type.PoisonArrow:
                    return "Poison Arrow";
                case Attack.Type.PoisonBlade:
                    return "Poison Blade";
                case Attack.Type.PoisonDart:
                    return "Poison Dart";
                case Attack.Type.PrecisionCut:
                    return "Precision cut";
                case Attack.Type.Rage:
                    return "Rage";
                case Attack.Type.Recover:
                    return "Recover";
                case Attack.Type.RigorMortis:
                    return "Rigor Mortis";
                case Attack.Type.Sharpen:
                    return "Sharpen";
                case Attack.Type.ShieldBash:
                    return "Shield Bash";
                case Attack.Type.ShieldWall:
                    return "Shield Wall";
                case Attack.Type.Skewer:
                    return "Skewer";
                case Attack.Type.Slash:
                    return "Slash";
                case Attack.Type.Slice:
                    return "Slice";
                case Attack.Type.SlitThroat:
                    return "Slit Throat";
                case Attack.Type.Slow:
                    return "Slow";
                case Attack.Type.SmitingPrayer:
                    return "Smiting Prayer";
                case Attack.Type.SmokeBomb:
                    return "Smoke Bomb";
                case Attack.Type.SpearDance:
                    return "Spear Dance";
                case Attack.Type.SpiritSiphon:
                    return "Sprit Siphon";
                case Attack.Type.SpreadShot:
                    return "Spread Shot";
                case Attack.Type.Sprint:
                    return "Sprint";
                case Attack.Type.Stab:
                    return "Stab";
                case Attack.Type.StickyGoo:
                    return "Sticky Goo";
                case Attack.Type.StiffPorter:
                    return "Stiff Porter";
                case Attack.Type.StoneArmor:
                    return "Stone Armor";
                case Attack.Type.StoneGolem:
                    return "Stone Golumn";
                case Attack.Type.StrongAle:
                    return "Strong Ale";
                case Attack.Type.SuddenBlow:
                    return "Sudden Blow";
                case Attack.Type.SummonGhost:
                    return "Summon Ghost";
                case Attack.Type.SummonWulf:
                    return "Summon Wulf";
                case Attack.Type.SwigRum:
                    return "Swig Rum";
                case Attack.Type.SwingHammer:
                    return "Swing Hammer";
                case Attack.Type.ThrowingKnife:
                    return "Throwing Knife";
                case Attack.Type.ThrowingSpear:
                    return "Throwing Spear";
                case Attack.Type.ThrowingStar:
                    return "Throwing Star";
                case Attack.Type.ThrowRock:
                    return "Throw Rock";
                case Attack.Type.TimeBomb:
                    return "Time Bomb";
                case Attack.Type.ToySoldier:
                    return "Toy Soldier";
                case Attack.Type.VoidStone:
                    return "Void Stone";
                case Attack.Type.WarCry:
                    return "War Cry";
                case Attack.Type.Whirl:
                    return "Whirl";
                case Attack.Type.WhirlStaff:
                    return "Whirl Staff";
                case Attack.Type.WildSlash:
                    return "Wild Slash";
                case Attack.Type.WillOWisp:
                    return "Will O Wisp";
                case Attack.Type.WrithingTouch:
                    return "Writhing Touch";
                default:
                    return "????";
            }
        }

        // -1 for no damage
        public static int minDamage(Attack.Type id)
        {
            switch (id)
            {
                case Attack.Type.Barrage: return 12;
                case Attack.Type.Bolt: return 10;
                case Attack.Type.Cannonball: return 40;
                case Attack.Type.Charge: return 15;
                case Attack.Type.Cleave: return 18;
                // Earth Quake's 2 to 8 applies only to actors of another owner.
                case Attack.Type.EarthQuake: return 2;
                case Attack.Type.Fireball: return 20;
                case Attack.Type.Flamethrower: return 22;
                case Attack.Type.Flare: return 2;
                case Attack.Type.Grenade: return 18;
                case Attack.Type.HolyLight: return 12;
                // Used only on the rolled path; the ai Ice Storm uses a fixed 18.
                case Attack.Type.IceStorm: return 20;
                case Attack.Type.Leap: return 11;
                case Attack.Type.LightningBolt: return 40;
                case Attack.Type.Musket: return 30;
                case Attack.Type.ParalyzingDart: return 8;
                case Attack.Type.PinDown: return 10;
                case Attack.Type.PistolShot: return 6;
                case Attack.Type.PoisonArrow: return 4;
                case Attack.Type.PoisonBlade: return 5;
                case Attack.Type.PoisonDart: return 1;
                case Attack.Type.PrecisionCut: return 5;
                case Attack.Type.RigorMortis: return 6;
                case Attack.Type.ShieldBash: return 7;
                case Attack.Type.Skewer: return 20;
                case Attack.Type.Slash: return 18;
                case Attack.Type.Slice: return 16;
                // Equal to its maximum, so a rolled Slit Throat deals 60 before modifiers, and the
                // preview shows a single number.
                case Attack.Type.SlitThroat: return 60;
                case Attack.Type.SmitingPrayer: return 15;
                case Attack.Type.SpearDance: return 12;
                case Attack.Type.SuddenBlow: return 14;
                case Attack.Type.ThrowingKnife: return 5;
                case Attack.Type.ThrowingSpear: return 13;
                case Attack.Type.ThrowingStar: return 8;
                case Attack.Type.WhirlStaff: return 11;
                case Attack.Type.WrithingTouch: return 24;
                case Attack.Type.Whirl: return 15;
                case Attack.Type.Bash: return 12;
                case Attack.Type.Stab: return 7;
                case Attack.Type.WildSlash: return 12;
            }
            // Ids without an entry here, including SpreadShot and ArcShot whose ranges are written
            // inside cast, get -1, so getTargetDescription shows no damage line for them.
            return -1;
        }

        // -1 for no damage
        public static int maxDamage(Attack.Type id)
        {
            switch (id)
            {
                case Attack.Type.Barrage: return 20;
                case Attack.Type.Bolt: return 15;
                case Attack.Type.Cannonball: return 50;
                case Attack.Type.Charge: return 20;
                case Attack.Type.Cleave: return 24;
                case Attack.Type.EarthQuake: return 8;
                case Attack.Type.Fireball: return 24;
                case Attack.Type.Flamethrower: return 32;
                case Attack.Type.Flare: return 9;
                case Attack.Type.Grenade: return 22;
                case Attack.Type.HolyLight: return 22;
                case Attack.Type.IceStorm: return 28;
                case Attack.Type.Leap: return 15;
                case Attack.Type.LightningBolt: return 46;
                case Attack.Type.Musket: return 35;
                case Attack.Type.ParalyzingDart: return 10;
                case Attack.Type.PinDown: return 20;
                case Attack.Type.PistolShot: return 14;
                case Attack.Type.PoisonArrow: return 10;
                case Attack.Type.PoisonBlade: return 7;
                case Attack.Type.PoisonDart: return 9;
                case Attack.Type.PrecisionCut: return 8;
                case Attack.Type.RigorMortis: return 11;
                case Attack.Type.ShieldBash: return 9;
                case Attack.Type.Skewer: return 25;
                case Attack.Type.Slash: return 21;
                case Attack.Type.Slice: return 22;
                case Attack.Type.SlitThroat: return 60;
                case Attack.Type.SmitingPrayer: return 23;
                case Attack.Type.SpearDance: return 20;
                case Attack.Type.SuddenBlow: return 18;
                case Attack.Type.ThrowingKnife: return 9;
                case Attack.Type.ThrowingSpear: return 21;
                case Attack.Type.ThrowingStar: return 11;
                case Attack.Type.WhirlStaff: return 16;
                case Attack.Type.WrithingTouch: return 29;
                case Attack.Type.Whirl: return 20;
                case Attack.Type.Bash: return 14;
                case Attack.Type.Stab: return 10;
                case Attack.Type.WildSlash: return 18;
            }
            // Must stay -1 for ids without damage, because getTargetDescription tests maxDamage >
            // 0 to decide whether to show a damage line.
            return -1;
        }

        // -1 for no healing
        public static int healTarget(Attack.Type id)
        {
            switch (id)
            {
                case Attack.Type.HealingBalm: return 25;
                case Attack.Type.HealingPotion: return 20;
                case Attack.Type.HealingPrayer: return 30;
                case Attack.Type.LayOnHands: return 30;
                case Attack.Type.Rage: return 15;
                case Attack.Type.SwigRum: return 15;
                case Attack.Type.Chorus: return 25;
                case Attack.Type.Energize: return 15;
                case Attack.Type.HealMinions: return 20;
                case Attack.Type.HeartyStout: return 15;
                case Attack.Type.Recover: return 25;
                case Attack.Type.StiffPorter: return 30;
            }
            return -1;
        }

        // Non-AOE targets itself spells
        public static bool doesNotAffectTarget(Attack.Type id)
        {
            switch (id)
            {
                // SELF
                case Attack.Type.FlashPowder: return true;
                case Attack.Type.SmokeBomb: return true;
                case Attack.Type.Leap: return true;
                case Attack.Type.ShieldWall: return true;
                case Attack.Type.SpearDance: return true;
                case Attack.Type.CombatFocus: return true;
                case Attack.Type.Charge: return true;
                case Attack.Type.Cleave: return true;
                case Attack.Type.WarCry: return true;
                case Attack.Type.EarthQuake: return true;

                // RADIUS
                case Attack.Type.IceStorm: return true;
                case Attack.Type.Barrage: return true;
                case Attack.Type.Flamethrower: return true;
                case Attack.Type.Dispel: return true;
                case Attack.Type.Grenade: return true;

                // BOX
                case Attack.Type.Whirl: return true;
                case Attack.Type.WhirlStaff: return true;

                // LIST
                case Attack.Type.HealMinions: return true;
                case Attack.Type.Chorus: return true;
                case Attack.Type.CleansingSong: return true;
                case Attack.Type.Courage: return true;
            }
            return false;
        }

        // If the char only targets itself
        public static bool selfTarget(Attack.Type id)
        {
            switch (id)
            {
                case Attack.Type.SwigRum: return true;
                case Attack.Type.FlashPowder: return true;
                case Attack.Type.PistolShot: return false;
                case Attack.Type.Slice: return false;
                case Attack.Type.SmokeBomb: return true;
                case Attack.Type.ShieldWall: return true;
                case Attack.Type.ThrowingSpear: return false;
                case Attack.Type.SpearDance: return true;
                case Attack.Type.SuddenBlow: return false;
                case Attack.Type.CombatFocus: return true;
                case Attack.Type.Sprint: return true;
                case Attack.Type.Charge: return false;
                case Attack.Type.Rage: return true;
                case Attack.Type.Cleave: return true;
                case Attack.Type.SwingHammer: return true;
                case Attack.Type.HardenArmor: return true;
                case Attack.Type.Needles: return false;
                case Attack.Type.LightningBolt: return false;
                case Attack.Type.IceStorm: return false;
                case Attack.Type.EarthQuake: return true;
                case Attack.Type.VoidStone: return true;
                case Attack.Type.WarCry: return true;
                case Attack.Type.Entrench: return true;

                case Attack.Type.MoveOut: return true;
                case Attack.Type.PoisonDart: return false;
                case Attack.Type.ParalyzingDart: return false;
                case Attack.Type.HealingBalm: return false;
                case Attack.Type.SummonWulf: return false;
                case Attack.Type.FierySpirit: return false;
                case Attack.Type.StoneArmor: return true;
                case Attack.Type.WhirlStaff: return true;
                case Attack.Type.Dirge: return true;
                case Attack.Type.Crescendo: return true;
                case Attack.Type.March: return true;
                case Attack.Type.HealMinions: return true;

                case Attack.Type.RigorMortis: return false;
                case Attack.Type.PoisonBlade: return false;
                case Attack.Type.NetTrap: return false;
                case Attack.Type.Dice: return false;

                case Attack.Type.Sharpen: return true;
                case Attack.Type.FrozenArmor: return true;
                case Attack.Type.HeavyFog: return true;
                case Attack.Type.HealingRain: return false;
                case Attack.Type.HealingBreeze: return true;
                case Attack.Type.PinDown: return false;
                case Attack.Type.SpiritSiphon: return false;
                case Attack.Type.SlitThroat: return false;

                case Attack.Type.Courage: return true;
                case Attack.Type.Flee: return true;
                case Attack.Type.Recover: return true;
                case Attack.Type.Stab: return false;
                case Attack.Type.Chorus: return true;
                case Attack.Type.CleansingSong: return true;
                case Attack.Type.Explosion: return true;
                case Attack.Type.Whirl: return true;
                case Attack.Type.Bash: return false;
            }
            return false;
        }

        // Get a two dimensional array representing the area of effect of a spell cast at tx, ty
        public static bool[,] getEffectsArea(Attack.Type id, int x, int y, int tx, int ty)
        {
            // Caster minus target, the reverse of cast's dir; directional and spreadShot step
            // along the negation of it.
            Direction dir = new Direction(x - tx, y - ty);
            switch (id)
            {
                // A ring from distance 0 to 3 around the caster; Smoke Bomb below starts at 1 and
                // so leaves out the caster's own tile.
                case Attack.Type.FlashPowder: return radius(3, 0, x, y);
                case Attack.Type.Slice: return directional(tx, ty, dir, 1, 2);
                case Attack.Type.SmokeBomb: return radius(3, 1, x, y);
                case Attack.Type.Leap: return neighbor(tx, ty);
                case Attack.Type.Skewer: return directional(tx, ty, dir, 2, 1);
                case Attack.Type.ShieldWall: return radius(2, x, y);
                case Attack.Type.SpearDance: return radius(2, 1, x, y);
                case Attack.Type.Charge: return directional(tx, ty, dir, 5, 1);
                // A one-tile box around the caster with the caster's tile cancelled, so the caster
                // cannot hit itself; Whirl and Whirl Staff use the same shape.
                case Attack.Type.Cleave: return cancel(box(1, x, y), x, y);
                case Attack.Type.Flamethrower: return spreadShot(tx, ty, dir);
                case Attack.Type.StickyGoo: return box(1, tx, ty);
                case Attack.Type.WarCry: return radius(3, x, y);
                case Attack.Type.Barrage: return box(1, tx, ty);
                case Attack.Type.SwingHammer: return directional(tx, ty, dir, 1, 2);
                case Attack.Type.Needles: return box(1, tx, ty);
                case Attack.Type.IceStorm: return radius(2, tx, ty);
                // Centred on the chosen tile, but getTargets offers Earth Quake only the caster's
                // tile, so in practice it centres on the caster.
                case Attack.Type.EarthQuake: return radius(30, tx, ty);
                case Attack.Type.HolyLight: return radius(1, tx, ty);
                case Attack.Type.Dispel: return radius(1, tx, ty);
                case Attack.Type.Slow: return radius(3, tx, ty);
                case Attack.Type.Hasten: return radius(3, tx, ty);

                case Attack.Type.Chorus: return radius(4, x, y);
                case Attack.Type.CleansingSong: return radius(4, x, y);
                case Attack.Type.Crescendo: return radius(4, x, y);
                case Attack.Type.Dirge: return radius(4, x, y);
                case Attack.Type.Explosion: return radius(4, x, y);
                case Attack.Type.Grenade: return radius(1, tx, ty);
                case Attack.Type.HealingBreeze: return radius(3, tx, ty);
                case Attack.Type.HealingRain: return radius(2, tx, ty);
                case Attack.Type.HealMinions: return radius(3, tx, ty);
                case Attack.Type.HeavyFog: return directional(tx, ty, dir, 4, 2);
                case Attack.Type.March: return radius(4, x, y);
                case Attack.Type.Sharpen: return self(x, y);
                case Attack.Type.SpreadShot: return spreadShot(tx, ty, dir);
                case Attack.Type.Whirl: return cancel(box(1, x, y), x, y);
                case Attack.Type.WhirlStaff: return cancel(box(1, x, y), x, y);
            }

            // A single-tile area on the chosen tile, and only when that tile is targetable.
            return self(tx, ty);
        }

        // Which targets to use when using this attack
        public static bool[,] magnetTargets(Attack.Type id, Actor act, int x, int y, GameState gs)
        {
            switch (id)
            {
                // PASSIVE FRIENDLY SPELLS
                case Attack.Type.Absorb: return characters(getTargets(id, x, y, gs), gs);

                // PASSIVE ENEMY OR ENEMY++ SPELLS
                case Attack.Type.Slash: return enemies(getTargets(id, x, y, gs), gs);
                case Attack.Type.PistolShot: return enemies(getTargets(id, x, y, gs), gs);
                case Attack.Type.ThrowingStar: return enemies(getTargets(id, x, y, gs), gs);
                // Chosen tiles for these shaped attacks need not hold an enemy themselves; they
                // survive if the effect area from that tile reaches one.
                case Attack.Type.Slice: return targetFilter(getTargets(id, x, y, gs), id, act, x, y, gs);
                case Attack.Type.ThrowingSpear: return enemies(getTargets(id, x, y, gs), gs);
                case Attack.Type.Skewer: return targetFilter(getTargets(id, x, y, gs), id, act, x, y, gs);
                case Attack.Type.SuddenBlow: return enemies(getTargets(id, x, y, gs), gs);
                case Attack.Type.Paralyze: return enemies(getTargets(id, x, y, gs), gs);
                case Attack.Type.GuardBreak: return enemies(getTargets(id, x, y, gs), gs);
                case Attack.Type.PrecisionCut: return enemies(getTargets(id, x, y, gs), gs);
                case Attack.Type.Charge: return targetFilter(getTargets(id, x, y, gs), id, act, x, y, gs);
                case Attack.Type.Fireball: return enemies(getTargets(id, x, y, gs), gs);
                case Attack.Type.Bolt: return enemies(getTargets(id, x, y, gs), gs);
                case Attack.Type.Flare: return enemies(getTargets(id, x, y, gs), gs);
                case Attack.Type.Freeze: return enemies(getTargets(id, x, y, gs), gs);
                case Attack.Type.ThrowRock: return enemies(getTargets(id, x, y, gs), gs);
                case Attack.Type.Flamethrower: return targetFilter(getTargets(id, x, y, gs), id, act, x, y, gs);
                case Attack.Type.ShieldBash: return enemies(getTargets(id, x, y, gs), gs);
                case Attack.Type.ThrowingKnife: return enemies(getTargets(id, x, y, gs), gs);
                case Attack.Type.PoisonArrow: return enemies(getTargets(id, x, y, gs), gs);
                case Attack.Type.LightningBolt: return enemies(getTargets(id, x, y, gs), gs);
                case Attack.Type.Curse: return enemies(getTargets(id, x, y, gs), gs);
                case Attack.Type.SmitingPrayer: return enemies(getTargets(id, x, y, gs), gs);
                case Attack.Type.HolyLight: return enemies(getTargets(id, x, y, gs), gs);
                case Attack.Type.WrithingTouch: return enemies(getTargets(id, x, y, gs), gs);
                case Attack.Type.DrainingTouch: return enemies(getTargets(id, x, y, gs), gs);
                case Attack.Type.PoisonDart: return enemies(getTargets(id, x, y, gs), gs);
                case Attack.Type.ParalyzingDart: return enemies(getTargets(id, x, y, gs), gs);
                case Attack.Type.Feedback: return enemies(getTargets(id, x, y, gs), gs);
                case Attack.Type.Cannonball: return enemies(getTargets(id, x, y, gs), gs);
                case Attack.Type.Musket: return enemies(getTargets(id, x, y, gs), gs);
                case Attack.Type.RigorMortis: return enemies(getTargets(id, x, y, gs), gs);
                case Attack.Type.PoisonBlade: return enemies(getTargets(id, x, y, gs), gs);
                case Attack.Type.NetTrap: return enemies(getTargets(id, x, y, gs), gs);
                case Attack.Type.Dice: return enemies(getTargets(id, x, y, gs), gs);
                case Attack.Type.PinDown: return enemies(getTargets(id, x, y, gs), gs);
                case Attack.Type.SpiritSiphon: return enemies(getTargets(id, x, y, gs), gs);
                case Attack.Type.SlitThroat: return enemies(getTargets(id, x, y, gs), gs);
                case Attack.Type.Stab: return enemies(getTargets(id, x, y, gs), gs);
                case Attack.Type.Bash: return enemies(getTargets(id, x, y, gs), gs);
                case Attack.Type.Hex: return enemies(getTargets(id, x, y, gs), gs); // bad status effect

                // ACTIVE FRIENLDY SPELLS
                case Attack.Type.HealingPotion: return friendlies(getTargets(id, x, y, gs), gs);
                case Attack.Type.ManaPotion: return friendlies(getTargets(id, x, y, gs), gs);
                case Attack.Type.HealingPrayer: return friendlies(getTargets(id, x, y, gs), gs);
                case Attack.Type.LayOnHands: return friendlies(getTargets(id, x, y, gs), gs);
                case Attack.Type.HealingBalm: return friendlies(getTargets(id, x, y, gs), gs);
                case Attack.Type.Energize: return friendlies(getTargets(id, x, y, gs), gs);
                case Attack.Type.StiffPorter: return friendlies(getTargets(id, x, y, gs), gs);
                case Attack.Type.HeartyStout: return friendlies(getTargets(id, x, y, gs), gs);
                case Attack.Type.StrongAle: return friendlies(getTargets(id, x, y, gs), gs);

            }
            return null;
        }

        // returns targets normally unless the ai is checking ability usage in which case empty space can be considered
        public static bool[,] getTargets(Attack.Type id, int x, int y, GameState gs)
        {
            // While g.usingAI is set, Leap needs a landing tile at least 2 away instead of 1,
            // still within 4 and unoccupied.
            if (g.usingAI && id == Attack.Type.Leap) { return standable(radius(4, 2, x, y), gs); }
            switch (id)
            {
                case Attack.Type.Absorb: return radius(3, 1, x, y);
                case Attack.Type.Age: return radius(2, x, y);
                case Attack.Type.ArcShot: return radius(5, 3, x, y);
                case Attack.Type.AutoShot: return radius(4, x, y);
                case Attack.Type.AutoTurret: return standable(neighbor(x, y), gs);
                case Attack.Type.Barrage: return radius(5, x, y);
                case Attack.Type.Bolt: return radius(5, x, y);
                case Attack.Type.BoneMinion: return standable(neighbor(x, y), gs);
                case Attack.Type.Cannonball: return radius(30, x, y);
                case Attack.Type.Chorus: return self(x, y);
                case Attack.Type.CleansingSong: return self(x, y);
                case Attack.Type.Cleave: return self(x, y);
                case Attack.Type.CombatFocus: return self(x, y);
                case Attack.Type.Courage: return self(x, y);
                case Attack.Type.Crescendo: return self(x, y);
                case Attack.Type.Curse: return radius(4, x, y);
                case Attack.Type.Dirge: return self(x, y);
                case Attack.Type.Dispel: return radius(5, x, y);
                case Attack.Type.EarthQuake: return self(x, y);
                case Attack.Type.Entrench: return self(x, y);
                case Attack.Type.Explosion: return self(x, y);
                case Attack.Type.Feedback: return radius(2, 1, x, y);
                case Attack.Type.FierySpirit: return standable(neighbor(x, y), gs);
                case Attack.Type.Fireball: return radius(4, x, y);
                case Attack.Type.Flare: return radius(3, x, y);
                case Attack.Type.FlashPowder: return self(x, y);
                case Attack.Type.Flee: return self(x, y);
                case Attack.Type.Freeze: return radius(3, x, y);
                case Attack.Type.FrozenArmor: return self(x, y);
                case Attack.Type.Grenade: return radius(4, x, y);
                case Attack.Type.HardenArmor: return self(x, y);
                case Attack.Type.Hasten: return radius(5, x, y);
                case Attack.Type.HealingBalm: return radius(1, x, y);
                case Attack.Type.HealingBreeze: return self(x, y);
                case Attack.Type.HealingPotion: return radius(5, x, y);
                case Attack.Type.HealingPrayer: return radius(3, x, y);
                case Attack.Type.HealingRain: return radius(5, x, y);
                case Attack.Type.HealMinions: return self(x, y);
                case Attack.Type.HeartyStout: return radius(3, x, y);
                case Attack.Type.HeavyFog: return self(x, y);
                case Attack.Type.Hex: return radius(4, x, y);
                case Attack.Type.HolyLight: return radius(3, x, y);
                case Attack.Type.IceStorm: return radius(4, x, y);
                // Leap lands on empty walkable tiles only; standable removes occupied and
                // unwalkable tiles.
                case Attack.Type.Leap: return standable(Attack.radius(4, 1, x, y), gs);
                case Attack.Type.LightningBolt: return radius(4, x, y);
                case Attack.Type.ManaPotion: return radius(5, 1, x, y);
                case Attack.Type.March: return self(x, y);
                case Attack.Type.MoveOut: return self(x, y);
                case Attack.Type.Musket: return radius(4, x, y);
                case Attack.Type.Needles: return radius(4, x, y);
                case Attack.Type.NetTrap: return radius(3, x, y);
                case Attack.Type.ParalyzingDart: return radius(4, x, y);
                case Attack.Type.PinDown: return radius(3, x, y);
                case Attack.Type.PistolShot: return radius(5, 1, x, y);
                case Attack.Type.PoisonArrow: return radius(5, x, y);
                case Attack.Type.PoisonDart: return radius(3, x, y);
                case Attack.Type.Rage: return self(x, y);
                case Attack.Type.Recover: return self(x, y);
                case Attack.Type.RigorMortis: return radius(2, x, y);
                case Attack.Type.Sharpen: return self(x, y);
                case Attack.Type.ShieldWall: return self(x, y);
                case Attack.Type.Slow: return radius(5, x, y);
                case Attack.Type.SmitingPrayer: return radius(3, x, y);
                case Attack.Type.SmokeBomb: return self(x, y);
                case Attack.Type.SpearDance: return self(x, y);
                case Attack.Type.SpiritSiphon: return radius(2, 1, x, y);
                case Attack.Type.Sprint: return self(x, y);
                case Attack.Type.SummonGhost: return standable(neighbor(x, y), gs);
                case Attack.Type.SummonWulf: return standable(neighbor(x, y), gs);
                case Attack.Type.StickyGoo: return radius(5, x, y);
                case Attack.Type.StiffPorter: return radius(3, x, y);
                case Attack.Type.StoneArmor: return self(x, y);
                case Attack.Type.StoneGolem: return standable(neighbor(x, y), gs);
                case Attack.Type.StrongAle: return radius(3, x, y);
                case Attack.Type.SwigRum: return self(x, y);
                case Attack.Type.SwingHammer: return self(x, y);
                case Attack.Type.ThrowingKnife: return radius(6, x, y);
                case Attack.Type.ThrowingSpear: return radius(4, 1, x, y);
                case Attack.Type.ThrowingStar: return radius(6, 1, x, y);
                case Attack.Type.ThrowRock: return radius(4, x, y);
                case Attack.Type.TimeBomb: return standable(neighbor(x, y), gs);
                case Attack.Type.ToySoldier: return standable(neighbor(x, y), gs);
                case Attack.Type.VoidStone: return self(x, y);
                case Attack.Type.WarCry: return self(x, y);
                case Attack.Type.Whirl: return self(x, y);
                case Attack.Type.WhirlStaff: return self(x, y);
                case Attack.Type.WillOWisp: return standable(neighbor(x, y), gs);

                // Covers every melee-style id without a case, such as Slash, Slice, Skewer and
                // Paralyze: adjacent targetable tiles within one height level.
                default: return Attack.neighbor(x, y);
            }
        }

        /// <summary>
        /// Action points each ability costs; ids without a case cost 2.
        /// </summary>
        public static int apUsed(Attack.Type id)
        {
            switch (id)
            {
                case Attack.Type.ArcShot: return 3;
                case Attack.Type.Barrage: return 4;
                case Attack.Type.BoneMinion: return 3;
                case Attack.Type.Cannonball: return 4;
                case Attack.Type.Charge: return 3;
                case Attack.Type.Cleave: return 3;
                case Attack.Type.CombatFocus: return 1;
                case Attack.Type.Courage: return 1;
                case Attack.Type.Dice: return 4;
                case Attack.Type.EarthQuake: return 4;
                case Attack.Type.Explosion: return 4;
                case Attack.Type.Feedback: return 3;
                case Attack.Type.FierySpirit: return 3;
                case Attack.Type.Flamethrower: return 4;
                case Attack.Type.FlashPowder: return 3;
                case Attack.Type.Flee: return 1;
                case Attack.Type.FrozenArmor: return 1;
                case Attack.Type.Grenade: return 4;
                case Attack.Type.GuardBreak: return 1;
                case Attack.Type.HardenArmor: return 1;
                case Attack.Type.HealingBreeze: return 3;
                case Attack.Type.HealingPrayer: return 3;
                case Attack.Type.HealingRain: return 3;
                case Attack.Type.HolyLight: return 3;
                case Attack.Type.IceStorm: return 4;
                case Attack.Type.Leap: return 3;
                case Attack.Type.LightningBolt: return 4;
                case Attack.Type.MoveOut: return 1;
                case Attack.Type.Musket: return 4;
                case Attack.Type.Needles: return 3;
                case Attack.Type.Paralyze: return 1;
                case Attack.Type.PistolShot: return 3;
                case Attack.Type.PoisonArrow: return 3;
                case Attack.Type.SlitThroat: return 3;
                case Attack.Type.SmitingPrayer: return 3;
                case Attack.Type.SmokeBomb: return 3;
                case Attack.Type.SpearDance: return 3;
                case Attack.Type.SpreadShot: return 3;
                case Attack.Type.Sprint: return 1;
                case Attack.Type.Stab: return 1;
                case Attack.Type.StoneGolem: return 3;
                case Attack.Type.SuddenBlow: return 1;
                case Attack.Type.SummonGhost: return 3;
                case Attack.Type.SummonWulf: return 4;
                case Attack.Type.SwingHammer: return 3;
                case Attack.Type.ThrowingKnife: return 3;
                case Attack.Type.ThrowingSpear: return 3;
                case Attack.Type.ThrowingStar: return 2;
                case Attack.Type.ThrowRock: return 3;
                case Attack.Type.ToySoldier: return 4;
                case Attack.Type.VoidStone: return 4;
                case Attack.Type.WarCry: return 1;
                case Attack.Type.Whirl: return 3;
                case Attack.Type.WillOWisp: return 3;
            }
            // The default applies to many ids, for example Slash, Fireball and Rage, so removing a
            // case can silently change a cost to 2.
            return 2;
        }

        /// <summary>
        /// MP cost per ability; the instance mpUsed reads it through this.id.
        /// </summary>
        public static int mpUsed(Attack.Type id)
        {
            switch (id)
            {
                case Attack.Type.Absorb: return 10;
                case Attack.Type.Age: return 20;
                case Attack.Type.ArcShot: return 35;
                case Attack.Type.AutoShot: return 15;
                case Attack.Type.AutoTurret: return 60;
                case Attack.Type.Barrage: return 40;
                case Attack.Type.Bash: return 15;
                case Attack.Type.BoneMinion: return 70;
                case Attack.Type.Bolt: return 35;
                case Attack.Type.Cannonball: return 50;
                case Attack.Type.Charge: return 20;
                case Attack.Type.Chorus: return 25;
                case Attack.Type.CleansingSong: return 25;
                case Attack.Type.Cleave: return 25;
                case Attack.Type.CombatFocus: return 15;
                case Attack.Type.Courage: return 15;
                case Attack.Type.Crescendo: return 20;
                case Attack.Type.Curse: return 15;
                case Attack.Type.Dice: return 25;
                case Attack.Type.Dirge: return 20;
                case Attack.Type.Dispel: return 15;
                case Attack.Type.DrainingTouch: return 35;
                case Attack.Type.EarthQuake: return 40;
                case Attack.Type.Energize: return 20;
                case Attack.Type.Entrench: return 20;
                case Attack.Type.Explosion: return 80;
                case Attack.Type.Feedback: return 30;
                case Attack.Type.FierySpirit: return 50;
                case Attack.Type.Fireball: return 45;
                case Attack.Type.Flamethrower: return 50;
                case Attack.Type.Flare: return 30;
                case Attack.Type.FlashPowder: return 20;
                case Attack.Type.Flee: return 15;
                case Attack.Type.Freeze: return 10;
                case Attack.Type.FrozenArmor: return 10;
                case Attack.Type.Grenade: return 30;
                case Attack.Type.GuardBreak: return 10;
                case Attack.Type.HardenArmor: return 5;
                case Attack.Type.Hasten: return 30;
                case Attack.Type.HealingBalm: return 30;
                case Attack.Type.HealingBreeze: return 35;
                case Attack.Type.HealingPotion: return 30;
                case Attack.Type.HealingPrayer: return 40;
                case Attack.Type.HealingRain: return 30;
                case Attack.Type.HealMinions: return 35;
                case Attack.Type.HeartyStout: return 25;
                case Attack.Type.HeavyFog: return 40;
                case Attack.Type.Hex: return 15;
                case Attack.Type.HolyLight: return 35;
                case Attack.Type.IceStorm: return 50;
                case Attack.Type.LayOnHands: return 25;
                case Attack.Type.Leap: return 15;
                case Attack.Type.LightningBolt: return 40;
                case Attack.Type.ManaPotion: return 30;
                case Attack.Type.March: return 20;
                case Attack.Type.MoveOut: return 10;
                case Attack.Type.Musket: return 20;
                case Attack.Type.Needles: return 35;
                case Attack.Type.NetTrap: return 10;
                case Attack.Type.Paralyze: return 10;
                case Attack.Type.ParalyzingDart: return 20;
                case Attack.Type.PinDown: return 25;
                case Attack.Type.PistolShot: return 15;
                case Attack.Type.PoisonArrow: return 30;
                case Attack.Type.PoisonBlade: return 15;
                case Attack.Type.PoisonDart: return 20;
                case Attack.Type.PrecisionCut: return 15;
                case Attack.Type.Rage: return 25;
                case Attack.Type.Recover: return 15;
                case Attack.Type.RigorMortis: return 15;
                case Attack.Type.Sharpen: return 5;
                case Attack.Type.ShieldBash: return 20;
                case Attack.Type.ShieldWall: return 20;
                case Attack.Type.Skewer: return 20;
                case Attack.Type.Slash: return 15;
                case Attack.Type.Slice: return 20;
                case Attack.Type.SlitThroat: return 40;
                case Attack.Type.Slow: return 30;
                case Attack.Type.SmitingPrayer: return 25;
                case Attack.Type.SmokeBomb: return 25;
                case Attack.Type.SpearDance: return 30;
                case Attack.Type.SpiritSiphon: return 25;
                case Attack.Type.SpreadShot: return 40;
                case Attack.Type.Sprint: return 10;
                case Attack.Type.Stab: return 10;
                case Attack.Type.StickyGoo: return 30;
                case Attack.Type.StiffPorter: return 20;
                case Attack.Type.StoneArmor: return 10;
                case Attack.Type.StoneGolem: return 65;
                case Attack.Type.StrongAle: return 20;
                case Attack.Type.SuddenBlow: return 15;
                case Attack.Type.SummonGhost: return 65;
                case Attack.Type.SummonWulf: return 60;
                case Attack.Type.SwigRum: return 20;
                case Attack.Type.SwingHammer: return 20;
                case Attack.Type.ThrowingKnife: return 10;
                case Attack.Type.ThrowingSpear: return 25;
                case Attack.Type.ThrowingStar: return 25;
                case Attack.Type.ThrowRock: return 40;
                case Attack.Type.TimeBomb: return 45;
                case Attack.Type.ToySoldier: return 70;
                case Attack.Type.VoidStone: return 30;
                case Attack.Type.WarCry: return 30;
                case Attack.Type.Whirl: return 25;
                case Attack.Type.WhirlStaff: return 20;
                case Attack.Type.WildSlash: return 15;
                case Attack.Type.WillOWisp: return 40;
                case Attack.Type.WrithingTouch: return 25;
            }
            // Returned for None and for any member without a case.
            return 3000;
        }

        // Effect areas may be in the opposite direction that the attack is cast
        public static bool effectsDirDependant(Attack.Type id)
        {
            switch (id)
            {
                case Attack.Type.Slice: return true;
                case Attack.Type.Skewer: return true;
                case Attack.Type.Charge: return true;
                case Attack.Type.Flamethrower: return true;
                case Attack.Type.SwingHammer: return true;
                case Attack.Type.SpreadShot: return true;
                case Attack.Type.HeavyFog: return true;
            }
            return false;
        }

        // certain spells can be cast if no actors are targeted, just not used by the AI properly
        public static bool aiCanTargetEmpty(Attack.Type id)
        {
            switch (id)
            {
                case Attack.Type.Leap: return true;
                case Attack.Type.AutoTurret: return true;
                case Attack.Type.TimeBomb: return true;
                case Attack.Type.SummonGhost: return true;
                case Attack.Type.StoneGolem: return true;
                case Attack.Type.WillOWisp: return true;
                case Attack.Type.ToySoldier: return true;
                case Attack.Type.SummonWulf: return true;
                case Attack.Type.FierySpirit: return true;
                case Attack.Type.BoneMinion: return true;
            }
            return false;
        }

        // Use for displaying usage and description of item
        public static string description(Attack.Type id)
        {
            if (id == Attack.Type.Slash)
                return "Slash";
            return Attack.name(id);
        }

        /// <summary>
        /// Instance shortcuts to the static cost tables for this attack's id.
        /// </summary>
        public int mpUsed() { return Attack.mpUsed(this.id); }
        public int apUsed() { return Attack.apUsed(this.id); }



        /// <summary>
        /// Radius zero keeps only the tile at distance 0 from (x, y), and only if it is targetable.
        /// </summary>
        public static bool[,] self(int x, int y) { return Attack.radius(0, 0, x, y); }

        /// <summary>
        /// Filled disc with no inner hole.
        /// </summary>
        public static bool[,] radius(int range, int x, int y) { return Attack.radius(range, 0, x, y); }

        /// <summary>
        /// Scans the whole map and keeps targetable tiles whose g.distanceTo from (x, y) lies
        /// between minrange and range inclusive. A minrange of 1 removes the centre, which is how
        /// ranged attacks avoid targeting the caster's own tile. Each call costs one full pass over
        /// the w by h map.
        /// </summary>
        public static bool[,] radius(int range, int minrange, int x, int y)
        {
            bool[,] target = new bool[g.map.w, g.map.h];

            for (int i = 0; i < g.map.w; i++)
            {
                for (int j = 0; j < g.map.h; j++)
                {
                    target[i, j] = g.map.targetable(i, j) && g.distanceTo(x, y, i, j) <= range && !(g.distanceTo(x, y, i, j) < minrange);
                }
            }

            return target;
        }

        /// <summary>
        /// Like radius but measured with g.squareDistTo, keeping targetable tiles within range.
        /// </summary>
        public static bool[,] box(int range, int x, int y)
        {
            bool[,] target = new bool[g.map.w, g.map.h];

            for (int i = 0; i < g.map.w; i++)
            {
                for (int j = 0; j < g.map.h; j++)
                {
                    target[i, j] = g.map.targetable(i, j) && !(g.squareDistTo(x, y, i, j) > range);
                }
            }

            return target;
        }

        /// <summary>
        /// Only the four orthogonal tiles can be true, and only when they are on the map,
        /// targetable, and within one stack level of (x, y); (x, y) itself is never included.
        /// </summary>
        public static bool[,] neighbor(int x, int y)      // targets adjacent tiles (which can be walked to and fro)
        {
            bool[,] target = new bool[g.map.w, g.map.h];
            int i, j;

            for (i = 0; i < g.map.w; i++)
            {
                for (j = 0; j < g.map.h; j++)
                {
                    target[i, j] = false;
                }
            }

            // Tile height is the number of entries stacked in the map cell, the same measure
            // walkableRec uses.
            int height = g.map.map[x, y].Count();

            if (x > 0 && g.map.targetable(x - 1, y) && Math.Abs(g.map.map[x - 1, y].Count() - height) <= 1)
                target[x - 1, y] = true;

            if (x + 1 < g.map.w && g.map.targetable(x + 1, y) && Math.Abs(g.map.map[x + 1, y].Count() - height) <= 1)
                target[x + 1, y] = true;

            if (y > 0 && g.map.targetable(x, y - 1) && Math.Abs(g.map.map[x, y - 1].Count() - height) <= 1)
                target[x, y - 1] = true;

            if (y + 1 < g.map.h && g.map.targetable(x, y + 1) && Math.Abs(g.map.map[x, y + 1].Count() - height) <= 1)
                target[x, y + 1] = true;

            return target;
        }

        // This function returns an array based on the length and width of an attack
        // with the current tile at the array's origin.
        public static bool[,] directional(int x, int y, Direction dir, int l, int w)
        {
            bool[,] target = new bool[g.map.w, g.map.h];
            int i = 0;
            for (; i < g.map.w; i++)
            {
                for (int j = 0; j < g.map.h; j++)
                {
                    target[i, j] = false;
                }
            }

            // increments length
            for (i = 0; i < l; i++)
            {
                // The length stops only when a step leaves the map; an unwalkable tile is written
                // false but the strip carries on past it.
                if (!apply(ref target, -dir.X() * i + x, -dir.Y() * i + y, true))
                {
                    break;
                }
                // increments width, one to the left, one to the right
                for (int j = 1; j < w; j++)
                {
                    // The side offset swaps the axes of -dir, giving the perpendicular for
                    // straight directions: -dir of (1,0) puts the extra tiles at (x, y + j) and
                    // (x, y - j).
                    apply(ref target, -dir.X() * i + x + -dir.Y() * j, -dir.Y() * i + y + -dir.X() * j, true);

                    apply(ref target, -dir.X() * i + x - -dir.Y() * j, -dir.Y() * i + y - -dir.X() * j, true);
                }
            }

            return target;
        }

        /// <summary>
        /// A strip four long and three wide that starts one step past (x, y) along -dir, the way
        /// directional extends, with (x, y) itself added afterwards.
        /// </summary>
        public static bool[,] spreadShot(int x, int y, Direction dir)
        {
            bool[,] targets = Attack.directional(x - dir.X(), y - dir.Y(), dir, 4, 2);
            Attack.apply(ref targets, x, y, true); return targets;
        }

        // Fill in the array at (x, y) without going out of bounds with the specified value
        // returns true if successful, false if failed (now used in directional)
        public static bool apply(ref bool[,] arr, int x, int y, bool value)
        {
            if (x >= g.map.w || x < 0 || y >= g.map.h || y < 0) { return false; }
            else
            {
                arr[x, y] = g.map.walkable(x, y) == false ? false : value;
                return true;
            }
        }

        /// <summary>
        /// Free tiles reachable within range steps from (x, y), found by walkableRec's flood and
        /// then filtered to tiles with no actor.
        /// </summary>
        public static bool[,] walkable(int range, int x, int y, GameState gs)
        {
            bool[,] arr = new bool[g.map.w, g.map.h];
            int[,] trav = new int[g.map.w, g.map.h];
            for (int i = 0; i < g.map.w; i++)
            {
                for (int j = 0; j < g.map.h; j++)
                {
                    trav[i, j] = 0; // Set all values to 0 before recursion sets all the positive values
                }
            }

            // Seeding with range + 1 makes the start tile hold range + 1 and a tile k steps away
            // hold range + 1 - k, so a positive value means reachable within range. Example with
            // range 2: start 3, neighbours 2, two steps out 1, and three steps out is never
            // written.
            Attack.walkableRec(range + 1, ref trav, x, y, gs);
            for (int i = 0; i < g.map.w; i++)
            {
                for (int j = 0; j < g.map.h; j++)
                {
                    arr[i, j] = g.map.walkable(x, y) && trav[i, j] > 0 && gs.getActor(i, j) == null;
                }
            }
            return arr;
        }

        // Actor owner must equal player when sameOwner is true, and must differ from player when
        // sameOwner is false. enemies therefore keeps actors not owned by the active player,
        // friendlies keeps actors owned by the active player, and characters keeps every
        // actor whose owner is not 0.
        private static bool[,] characterHelper(bool[,] arr, GameState gs, int player, bool sameOwner)
        {
            // Builds a fresh grid, so the arr passed in is not modified; actor positions are
            // truncated to whole tiles.
            bool[,] targetClear = new bool[g.map.w, g.map.h];
            for (int i = 0; i < g.map.w; i++)
            {
                for (int j = 0; j < g.map.h; j++)
                {
                    targetClear[i, j] = false;
                }
            }

            foreach (Actor c in gs.actors)
            {
                // xor(a, !sameOwner) is the owner test described above. Only tiles that are already true
                // in arr and hold a matching actor survive.
                if (arr[(int)c.x, (int)c.y] && Attack.xor(player == c.owner, !sameOwner))
                    Attack.apply(ref targetClear, (int)c.x, (int)c.y, true);
            }

            return targetClear;
        }

        /// <summary>
        /// True exactly when the two flags differ.
        /// </summary>
        private static bool xor(bool c1, bool c2)
        {
            if (c1 == true && c2 == true) { return false; }
            else if (c1 == false && c2 == false) { return false; }
            return true;
        }

        /// <summary>
        /// Keeps tiles in arr holding actors whose owner differs from gs.activePlayer.
        /// </summary>
        private static bool[,] enemies(bool[,] arr, GameState gs)
        {
            return Attack.characterHelper(arr, gs, gs.activePlayer, false);
        }

        /// <summary>
        /// Keeps tiles in arr holding actors owned by gs.activePlayer.
        /// </summary>
        private static bool[,] friendlies(bool[,] arr, GameState gs)
        {
            return Attack.characterHelper(arr, gs, gs.activePlayer, true);
        }

        private static bool[,] characters(bool[,] arr, GameState gs)
        {
            return Attack.characterHelper(arr, gs, 0, false);
        }

        /// <summary>
        /// Changes arr in place and also returns it: tiles holding any actor are cleared, then
        /// every unwalkable tile on the map is cleared.
        /// </summary>
        public static bool[,] standable(bool[,] arr, GameState gs)
        {
            foreach (Actor act in gs.actors)
                Attack.apply(ref arr, (int)act.x, (int)act.y, false);

            foreach (int i in Enumerable.Range(0, g.map.w))
                foreach (int j in Enumerable.Range(0, g.map.h))
                    if (!g.map.walkable(i, j))
                        Attack.cancel(arr, i, j);

            return arr;
        }

        // For a single ability given array, loops through targets and only returns targets that have a
        // non-allied target in its area of effect
        public static bool[,] targetFilter(bool[,] arr, Attack.Type id, Actor act, int x, int y, GameState gs)
        {
            for (int i = 0; i < g.map.w; i++)
            {
                for (int j = 0; j < g.map.h; j++)
                {
                    if (arr[i, j])
                        if (!gs.anyEnemyIn(Attack.getEffectsArea(id, x, y, i, j), act.owner))
                            arr[i, j] = false;
                }
            }
            return arr;
        }

        // Remove target from array (like apply with value = false)
        public static bool[,] cancel(bool[,] arr, int x, int y) { Attack.apply(ref arr, x, y, false); return arr; }

        /// <summary>
        /// Reachability grid like walkable, but returns the raw remaining-step counts and does not
        /// drop tiles holding actors.
        /// </summary>
        public static int[,] walkableCache(int x, int y, int range, GameState gs)
        {
            int[,] arr = new int[g.map.w, g.map.h];

            for (int i = 0; i < g.map.w; i++)
                for (int j = 0; j < g.map.h; j++)
                    arr[i, j] = 0; // Set all values to 0 before recursion sets all the positive values

            Attack.walkableRec(range + 1, ref arr, x, y, gs);
            // The start tile is zeroed after the flood so the mover's own tile does not count as a
            // destination.
            arr[x, y] = 0;

            return arr;
        }

        // Bread and butter on Actor's walkable array.
        private static void walkableRec(int range, ref int[,] array, int x, int y, GameState gs)
        {
            // Budget spent: the tile is not marked, which is why a zero in the result means out of
            // reach.
            if (range == 0) { return; }
            if (g.map.walkable(x, y) == false) { return; }
            array[x, y] = range;
            int height = g.map.map[x, y].Count();

            // A neighbour is revisited only if this path would give it more budget than it already
            // has, which keeps a shorter path from being overwritten by a longer one and bounds
            // the recursion.
            if (x > 0 && g.map.walkable(x - 1, y) && array[x - 1, y] < range - 1 && Math.Abs(g.map.map[x - 1, y].Count() - height) <= 1 && gs.getActor(x - 1, y) == null)
                Attack.walkableRec(range - 1, ref array, x - 1, y, gs);

            if (y > 0 && g.map.walkable(x, y - 1) && array[x, y - 1] < range - 1 && Math.Abs(g.map.map[x, y - 1].Count() - height) <= 1 && gs.getActor(x, y - 1) == null)
                Attack.walkableRec(range - 1, ref array, x, y - 1, gs);

            if (x + 1 < g.map.w && g.map.walkable(x + 1, y) && array[x + 1, y] < range - 1 && Math.Abs(g.map.map[x + 1, y].Count() - height) <= 1 && gs.getActor(x + 1, y) == null)
                Attack.walkableRec(range - 1, ref array, x + 1, y, gs);

            if (y + 1 < g.map.h && g.map.walkable(x, y + 1) && array[x, y + 1] < range - 1 && Math.Abs(g.map.map[x, y + 1].Count() - height) <= 1 && gs.getActor(x, y + 1) == null)
                Attack.walkableRec(range - 1, ref array, x, y + 1, gs);

        }

        /// <summary>
        /// True only when exactly one cell is true, with x and y set to it. On two or more it
        /// returns false, and x and y then hold the second true cell found in column-major order;
        /// on none they are unchanged.
        /// </summary>
        public static bool singleOption(bool[,] arr, ref int x, ref int y)
        {
            bool exists = false;

            for (int i = 0; i < g.map.w; i++)
                for (int j = 0; j < g.map.h; j++)
                    if (arr[i, j])
                    {
                        x = i;
                        y = j;
                        if (exists)
                            return false;
                        else
                            exists = true;
                    }

            return exists;
        }

        /// <summary>
        /// Scans the whole map and stops at the first true cell.
        /// </summary>
        public static bool isAllFalse(bool[,] arr)
        {
            for (int i = 0; i < g.map.w; i++)
                for (int j = 0; j < g.map.h; j++)
                    if (arr[i, j])
                        return false;
            return true;
        }

        /// <summary>
        /// Text for what the caster itself gains; only Absorb, Draining Touch and Spirit Siphon
        /// have one, and every other id returns null.
        /// </summary>
        public static AttackDescription getCasterDescription(Attack.Type id)
        {
            switch (id)
            {
                case Attack.Type.Absorb:
                    return new AttackDescription("+ Status_+ Buff_+ 5 HP");
                case Attack.Type.DrainingTouch:
                    return new AttackDescription("+ (up to) 15 HP");
                case Attack.Type.SpiritSiphon:
                    return new AttackDescription("+ (up to) 10 HP");
                default: return null;
            }
        }

        /// <summary>
        /// Builds the preview text, joining parts with underscores. In details mode it shows the
        /// base range plus a note for each active modifier. Otherwise it shows the damage range
        /// after modifiers, or the heal amount, followed by affectString's effects. Returns null
        /// when nothing was written.
        /// </summary>
        public static AttackDescription getTargetDescription(Attack.Type id, Actor caster, Actor target, bool details)
        {
            string result = "";

            // Details are shown only for ids with damage; the percentages match modifyDamage's
            // 0.4, 1.25 and 0.6 factors, but blindness is not listed.
            if (details && Attack.maxDamage(id) > 0)
            {
                result += "Base: " + Attack.minDamage(id);

                if (Attack.minDamage(id) != Attack.maxDamage(id))
                    result += "-" + Attack.maxDamage(id);
                if (caster.status == StatusEffect.Weakened)
                    result += "_- 60% (#weak)";
                if (caster.buff == Buff.Attack)
                    result += "_+ 25% (#attack)";
                if (target != null && target.buff == Buff.Defense)
                    result += "_- 40% (#defense)";
            }
            else
            {
                string effects = Attack.affectString(id);
                if (Attack.maxDamage(id) > 0)
                {
                    if (target == null)
                    {
                        result += "Base: " + Attack.minDamage(id);
                        if (Attack.minDamage(id) != Attack.maxDamage(id))
                            result += "-" + Attack.maxDamage(id);
                    }
                    else
                    {
                        // Bounds go through modifyDamage with ai false, so blindness is ignored.
                        // Example: Fireball 20 to 24 with a caster Attack buff and a Defense
                        // target gives 25 then 15, and 30 then 18, so "Damage: 15-18".
                        result += "Damage: " + Attack.modifyDamage(Attack.minDamage(id), caster, target, false);
                        if (Attack.minDamage(id) != Attack.maxDamage(id))
                            result += "-" + Attack.modifyDamage(Attack.maxDamage(id), caster, target, false);
                    }
                    // The separator is added only when an effects line will follow, so the text
                    // never ends with an underscore.
                    if (effects != null)
                        result += "_";
                }
                else if (Attack.healTarget(id) > 0)
                {
                    result += "+ " + Attack.healTarget(id) + " HP";
                    if (effects != null)
                        result += "_";
                }
                if (effects != null)
                    result += effects;
            }

            // An empty result yields null rather than an empty AttackDescription, so callers must
            // check for null.
            return result.Length > 0 ? new AttackDescription(result) : null;
        }

        /// <summary>
        /// Short effect text per ability, for getTargetDescription; tokens such as #stun are passed
        /// through unchanged, and ids without a case return null so no effect line is shown.
        /// </summary>
        private static string affectString(Attack.Type id)
        {
            switch (id)
            {
                case Attack.Type.Absorb: return "- Status_- Buff";
                case Attack.Type.Bash: return "+ #stun";
                case Attack.Type.Bolt: return "+ #stun";
                case Attack.Type.BoneMinion: return "Summon:_Zombie";
                case Attack.Type.Charge: return "Advance";
                case Attack.Type.CleansingSong: return "- status";
                case Attack.Type.CombatFocus: return "+ #attack";
                case Attack.Type.Courage: return "+ #attack";
                case Attack.Type.Curse: return "+ #weak";
                case Attack.Type.Dispel: return "- Status";
                case Attack.Type.DrainingTouch: return "- 15 HP";
                case Attack.Type.EarthQuake: return "+ #stun";
                case Attack.Type.Energize: return "+ 30 MP";
                case Attack.Type.Feedback: return "- HP and MP_(up to 25)";
                case Attack.Type.FierySpirit: return "Summon:_Spirit";
                case Attack.Type.Flare: return "+ #blind";
                case Attack.Type.FlashPowder: return "+ #stun";
                case Attack.Type.Flee: return "- Status_+ #speed";
                case Attack.Type.Freeze: return "+ #stuck";
                case Attack.Type.FrozenArmor: return "+ #defense";
                case Attack.Type.GuardBreak: return "- #defense";
                case Attack.Type.HealMinions: return "(minions only)";
                case Attack.Type.HealingBalm: return "+ #heal";
                case Attack.Type.HeartyStout: return "+ #heal";
                case Attack.Type.Hex: return "+ Random Status";
                case Attack.Type.HolyLight: return "+ #blind";
                case Attack.Type.IceStorm: return "+ #stuck";
                case Attack.Type.LayOnHands: return "- Status";
                case Attack.Type.Leap: return "Move Here";
                case Attack.Type.LightningBolt: return "+ #stun";
                case Attack.Type.ManaPotion: return "+ 25 MP";
                case Attack.Type.NetTrap: return "+ #stuck";
                case Attack.Type.Paralyze: return "+ #stuck";
                case Attack.Type.ParalyzingDart: return "+ #stuck";
                case Attack.Type.PinDown: return "+ #stuck";
                case Attack.Type.PoisonArrow: return "+ #poison";
                case Attack.Type.PoisonDart: return "+ #poison";
                case Attack.Type.PoisonBlade: return "+ #poison";
                case Attack.Type.PrecisionCut: return "+ #stuck";
                case Attack.Type.Rage: return "+ #attack";
                case Attack.Type.RigorMortis: return "+ #stuck";
                case Attack.Type.Sharpen: return "+ #attack";
                case Attack.Type.ShieldBash: return "+ #stun";
                case Attack.Type.ShieldWall: return "- Status_+ #defense";
                case Attack.Type.SlitThroat: return "Only if stuck";
                case Attack.Type.SmitingPrayer: return "+ #weak";
                case Attack.Type.SmokeBomb: return "+ #blind";
                case Attack.Type.SpiritSiphon: return "- 10 HP";
                case Attack.Type.Sprint: return "+ #speed";
                case Attack.Type.StrongAle: return "- Status_+ #attack";
                case Attack.Type.SummonGhost: return "Summon:_Ghost";
                case Attack.Type.SummonWulf: return "Summon:_Wulf";
                case Attack.Type.SwigRum: return "+ #heal";
                case Attack.Type.VoidStone: return "Transform";
                case Attack.Type.WarCry: return "+ #attack";
                case Attack.Type.WrithingTouch: return "+ #weak";
            }
            return null;
        }
    }
}
