/*
 * Models one unit on a turn-based battle grid: its stats, four abilities, timed status and buff
 * effects, and how it is drawn. Most per-unit numbers are not stored. They are looked up from id
 * through switch tables, so changing id, as ApplyBuffs does for id 60, changes every derived value
 * at once. The static init must run before any drawing, because it fills the shared sprite and
 * icon tables that drawAt, drawStatus and getImg index by id or enum value. Clone takes a
 * snapshot, comparison turns the difference between two states into text lines, and atkOverwrite
 * copies a state back onto an existing unit. ApplyBuffs is the per-turn step: it regains MP, ticks
 * the effect counters and refills ap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Tactics
{
    class Actor
    {
        /// <summary>
        /// Shared by every Actor. This is the running serial used in uid, and it is reset to 0
        /// whenever a unit is built with a turn greater than uniqueTurn.
        /// </summary>
        public static long unique = 0;
        /// <summary>
        /// Highest turn seen by the constructor. A unit created with a smaller or equal turn keeps
        /// counting from the current unique value instead of restarting at 0.
        /// </summary>
        public static long uniqueTurn = 0;

        /// <summary>
        /// Key for every lookup table in this class. sprites is indexed by it too, so it has to
        /// stay within 0..84 for drawing.
        /// </summary>
        public int id;
        public int hp;
        public int mp;
        /// <summary>
        /// Action points for the current turn. ApplyBuffs refills them to maxAp() at its end, and
        /// adjAP clamps them.
        /// </summary>
        public int ap;
        /// <summary>
        /// Stored as floats so a unit can be drawn between cells; ix and iy round them for map
        /// lookups.
        /// </summary>
        public float x;
        public float y;
        /// <summary>
        /// Used only by draw, which subtracts jump / 16 from the draw height, so jump 16 moves the
        /// unit by 1 in z.
        /// </summary>
        public float jump = 0;
        /// <summary>
        /// drawAt picks the front or back sprite, and whether to mirror it, from the X() and Y() of
        /// this value.
        /// </summary>
        public Direction dir;
        /// <summary>
        /// Clone copies this counter, but atkOverwrite does not.
        /// </summary>
        public int voidTurns = 0;

        /// <summary>
        /// Setting any value other than None restarts statLeft at 2, or at 1 for Stunned, because
        /// the second check overrides the first. Setting None leaves statLeft untouched, so code
        /// that copies state assigns the status first and the counter after it.
        /// </summary>
        public StatusEffect status
        {
            get { return myStatus; }
            set { myStatus = value;
                if (value != StatusEffect.None)
                {
                    statLeft = 2;
                }
                if (value == StatusEffect.Stunned)
                {
                    statLeft = 1;
                }
            }
        }
        /// <summary>
        /// Any buff other than None restarts buffLeft at 2. Assigning None leaves buffLeft as it
        /// was.
        /// </summary>
        public Buff buff
        {
            get { return myBuff; }
            set { myBuff = value;
                if (value != Buff.None)
                {
                    buffLeft = 2;
                }
            }
        }
        /// <summary>
        /// Rounded cell coordinates. Math.Round's default rounds halves to even, so x 2.5 gives
        /// cell 2 and x 3.5 gives cell 4.
        /// </summary>
        public int ix { get { return (int)Math.Round(x); } }
        public int iy { get { return (int)Math.Round(y); } }
        /// <summary>
        /// Team number without the sign of player, so players 2 and -2 count as the same owner for
        /// order, aura, eyes and MP regen.
        /// </summary>
        public int owner { get { return Math.Abs(player); } }
        public bool hasGone;

        /// <summary>
        /// [id, 0] holds the front sprite and [id, 1] the back sprite. init leaves an entry null
        /// when its load throws, and drawAt only uses a back sprite that is not null.
        /// </summary>
        public static Texture2D[,] sprites;
        private static Texture2D pixel;
        public static Texture2D evilEyes;
        public static Texture2D evilAura;
        private static Texture2D blink;
        /// <summary>
        /// Number of drawAt calls left until the next blink. drawAt counts it down once per call
        /// and reseeds it to 600 plus g.rand.Next(200) when it is 0 or below.
        /// </summary>
        private int blinkCount = 0;
        /// <summary>
        /// While true, drawAt shows the blink overlay on every front-facing frame and adds 20 to
        /// blinkCount each time, which keeps postponing the regular blink.
        /// </summary>
        private Boolean wince = false;

        /// <summary>
        /// Alpha for drawing. drawAt clamps it to 0..255 for the sprite and to 0..180 for the aura,
        /// so the field itself may go outside that range.
        /// </summary>
        public int fade = 255;
        /// <summary>
        /// comparison reports this flag once and then clears it on the unit it is called on; crit
        /// below is handled the same way.
        /// </summary>
        public bool miss = false;
        /// <summary>
        /// Sort key set by the constructor: owner * 100, plus a random part only for units created
        /// on turn 0.
        /// </summary>
        public int order = 0;
        public bool crit = false;

        private Buff myBuff;
        private StatusEffect myStatus;
        /// <summary>
        /// Turns left on the buff and on the status. ApplyBuffs removes an effect when its counter
        /// is already 0 at the expiry check, and otherwise decrements the counter afterwards.
        /// </summary>
        public int buffLeft;
        public int statLeft;

        /// <summary>
        /// Signed player number; owner is its absolute value.
        /// </summary>
        public int player;
        /// <summary>
        /// Text key of the form turn:player:serial, built in the constructor. Clone and
        /// atkOverwrite carry it over unchanged.
        /// </summary>
        public String uid;
        public static Texture2D[] iconStatus;
        public static Texture2D[] iconBuffs;
        /// <summary>
        /// Indexes the icon array by the enum's integer value, so the array order in init must
        /// follow StatusEffect. Only six icons exist while StatusEffect also has None, and
        /// drawStatus checks for None before indexing.
        /// </summary>
        public Texture2D txStatus { get { return iconStatus[(int)status]; } }
        public Texture2D txBuff { get { return iconBuffs[(int)buff]; } }

		/// <summary>
		/// Must run before any drawing. Sprites are tried for indices 0..84 as a front ("f") and a
		/// back ("b") image. The empty catch skips any index whose load throws, and the table
		/// entries for it stay null.
		/// </summary>
		public static void init()
		{
            const int numSprites = 85;
            sprites = new Texture2D[numSprites, 2];
            for (int i = 0; i < numSprites; i++)
            {
                try
                {
                    // If this front load throws, the back load on the next line is never
                    // attempted, so both entries for that index stay null.
                    sprites[i, 0] = g.LoadImg("sprites/" + i + "f", true);
                    sprites[i, 1] = g.LoadImg("sprites/" + i + "b", true);
                }
                catch (Exception) { }
            }

            // The order of the icons must match the integer values of Buff and StatusEffect,
            // because txBuff, txStatus and drawStatus index these arrays by casting the enum.
            iconBuffs = new Texture2D[4];
            iconBuffs[0] = g.LoadImg("UI/icons/speed");
            iconBuffs[1] = g.LoadImg("UI/icons/defense");
            iconBuffs[2] = g.LoadImg("UI/icons/attack");
            iconBuffs[3] = g.LoadImg("UI/icons/healing");
            iconStatus = new Texture2D[6];
            iconStatus[0] = g.LoadImg("UI/icons/slow");
            iconStatus[1] = g.LoadImg("UI/icons/stun");
            iconStatus[2] = g.LoadImg("UI/icons/weak");
            iconStatus[3] = g.LoadImg("UI/icons/blind");
            iconStatus[4] = g.LoadImg("UI/icons/stuck");
            iconStatus[5] = g.LoadImg("UI/icons/poison");

            evilAura = g.LoadImg("evil aura");
            evilEyes = g.LoadImg("evil eyes");
            blink = g.LoadImg("blink");
            pixel = g.LoadImg("UI/pixel");
		}


        /// <summary>
        /// Called by Clone, so a copy skips the constructor's side effects: no new uid serial, no
        /// random order, and no reset of hp, mp or ap.
        /// </summary>
        private Actor() { }

        /// <summary>
        /// Same as the five-argument form with turn 0, which means the unit also gets a random part
        /// in order.
        /// </summary>
        public Actor(int id, int x, int y, int player)
        {
            constructor(id, x, y, player, 0);
        }
        public Actor(int id, int x, int y, int player, int turn)
        {
            constructor(id, x, y, player, turn);
        }
        /// <summary>
        /// Shared body of both public constructors. hp, mp and ap start full from the id tables, so
        /// id must be set before those calls. ap is filled after status and buff are reset, so no
        /// Speed or Slow adjustment applies.
        /// </summary>
        private void constructor(int id, int x, int y, int player, int turn)
        {
            this.id = id;
            this.x = x;
            this.y = y;
            this.hp = maxhp();
            this.mp = maxmp();
            this.voidTurns = 0;
            // Both setters are given None, so statLeft keeps its default 0, and buffLeft is set to
            // 0 explicitly right after.
            this.status = StatusEffect.None;
            this.buff = Buff.None;
            this.buffLeft = 0;
            this.player = player;
            this.ap = maxAp();
            this.hasGone = false;
            this.dir = new Direction(1, 0);
            this.fade = 255;
            this.miss = false;
            this.crit = false;

            // The counter is reset before it is used, so the first unit created on a new turn
            // gets 0. For example, counter 5 on turn 0, then a unit on turn 3, gives "3:1:0"; the
            // next unit gets "3:1:1".
            if (turn > uniqueTurn)
            {
                uniqueTurn = turn;
                unique = 0;
            }
            uid = turn + ":" + player + ":" + unique++;
            // Example: player -1 on turn 0 gives order 100 plus g.rand.Next(99); a unit created on
            // a later turn gets a flat 100 * owner.
            order = owner * 100;
            if (turn == 0)
            {
                order += g.rand.Next(99);
            }
        }

        /// <summary>
        /// Full HP per id. Ids with no case, such as 0, 15 to 17, 21, 29, 30, 33, 41, 50 and 61 to
        /// 69, fall to 10. Because id is read at call time, the cap moves as soon as id changes.
        /// </summary>
        public int maxhp()
        {
            switch (id)
            {
                case 1: return 95;
                case 2: return 85;
                case 3: return 130;
                case 4: return 80;
                case 5: return 130;
                case 6: return 80;
                case 7: return 85;
                case 8: return 105;
                case 9: return 120;
                case 10: return 90;
                case 11: return 80;
                case 12: return 135;
                case 13: return 95;
                case 14: return 95;

                case 18: return 95;
                case 19: return 130;
                case 20: return 75;

                case 22: return 75;
                case 23: return 90;
                case 24: return 110;
                case 25: return 90;
                case 26: return 125;
                case 27: return 90;
                case 28: return 95;

                case 31: return 105;
                case 32: return 95;
                case 34: return 100;
                case 35: return 95;
                case 36: return 80;
                case 37: return 105;
                case 38: return 100;
                case 39: return 95;
                case 40: return 90;
                case 42: return 110;
                case 43: return 95;
                case 44: return 95;
                case 45: return 85;
                case 46: return 105;
                case 47: return 110;
                case 48: return 95;
                case 49: return 95;
                case 51: return 85;
                case 52: return 90;
                case 53: return 115;
                case 54: return 80;
                case 55: return 90;
                case 56: return 80;
                case 57: return 90;
                case 58: return 90;
                case 59: return 90;
                case 60: return 150;

                case 70: return 200;
                case 71: return 50;
                case 72: return 40;
                case 73: return 45;
                case 74: return 45;
                case 75: return 60;
                case 76: return 50;
                case 77: return 55;
                case 78: return 25;
                case 79: return 25;

                default: return 10;
            }
            
        }

        /// <summary>
        /// Base AP from the id table, plus 2 under Speed and minus 2 under Slow. For a base of 6
        /// that gives 8, 4, or 6 with both. ApplyBuffs uses it as the refill value and adjAP as the
        /// cap.
        /// </summary>
        public int maxAp()
        {
            int max = maxBaseAp();
            if (buff == Buff.Speed)
            {
                max += 2;
            }
            if (status == StatusEffect.Slow)
            {
                max -= 2;
            }

            return max;
        }
        /// <summary>
        /// Ids with no case get 2. Id 70 gets 0, so a unit with that id has AP only while Speed
        /// applies.
        /// </summary>
        public int maxBaseAp()
        {
            switch (id)
            {
                case 1: return 6;
                case 2: return 7;
                case 3: return 5;
                case 4: return 6;
                case 5: return 5;
                case 6: return 7;
                case 7: return 5;
                case 8: return 6;
                case 9: return 6;
                case 10: return 4;
                case 11: return 4;
                case 12: return 5;
                case 13: return 6;
                case 14: return 6;


                case 18: return 4;
                case 19: return 5;
                case 20: return 4;

                case 22: return 4;
                case 23: return 4;
                case 24: return 6;
                case 25: return 5;
                case 26: return 5;
                case 27: return 5;
                case 28: return 4;

                case 31: return 5;
                case 32: return 6;
                case 34: return 7;
                case 35: return 5;
                case 36: return 6;
                case 37: return 6;
                case 38: return 5;
                case 39: return 5;
                case 40: return 5;
                case 42: return 6;
                case 43: return 5;
                case 44: return 6;
                case 45: return 5;
                case 46: return 6;
                case 47: return 6;
                case 48: return 5;
                case 49: return 5;
                case 51: return 4;
                case 52: return 5;
                case 53: return 4;
                case 54: return 4;
                case 55: return 4;
                case 56: return 6;
                case 57: return 6;
                case 58: return 5;
                case 59: return 5;
                case 60: return 7;

                case 70: return 0;
                case 71: return 4;
                case 72: return 4;
                case 73: return 4;
                case 74: return 4;
                case 75: return 4;
                case 76: return 5;
                case 77: return 4;
                case 78: return 6;
                case 79: return 5;

                default: return 2;
            }
        }

        /// <summary>
        /// Returns the base table value unchanged. adjMP, drawStats and the constructor all read
        /// the MP cap through here.
        /// </summary>
        public int maxmp()
        {
            return maxBasemp();
        }
        /// <summary>
        /// Unlike the HP and AP tables there is no case for 70, so id 70 gets the default of 10.
        /// </summary>
        public int maxBasemp()
        {
            switch (id)
            {
                case 1: return 80;
                case 2: return 90;
                case 3: return 80;
                case 4: return 90;
                case 5: return 80;
                case 6: return 80;
                case 7: return 100;
                case 8: return 90;
                case 9: return 90;
                case 10: return 120;
                case 11: return 80;
                case 12: return 80;
                case 13: return 70;
                case 14: return 80;

                case 18: return 100;
                case 19: return 95;
                case 20: return 130;

                case 22: return 75;
                case 23: return 110;
                case 24: return 90;
                case 25: return 120;
                case 26: return 100;
                case 27: return 80;
                case 28: return 70;

                case 31: return 70;
                case 32: return 90;
                case 34: return 85;
                case 35: return 90;
                case 36: return 110;
                case 37: return 110;
                case 38: return 90;
                case 39: return 105;
                case 40: return 110;
                case 42: return 90;
                case 43: return 70;
                case 44: return 80;
                case 45: return 120;
                case 46: return 95;
                case 47: return 85;
                case 48: return 110;
                case 49: return 110;
                case 51: return 100;
                case 52: return 100;
                case 53: return 80;
                case 54: return 115;
                case 55: return 100;
                case 56: return 80;
                case 57: return 70;
                case 58: return 85;
                case 59: return 105;
                case 60: return 150;

                case 71: return 80;
                case 72: return 80;
                case 73: return 60;
                case 74: return 45;
                case 75: return 40;
                case 76: return 40;
                case 77: return 50;
                case 78: return 30;
                case 79: return 60;

                default: return 10;
            }
        }


        /// <summary>
        /// Writes the four ability slots for the current id. Every branch assigns all four, so
        /// whatever the caller passed in is replaced; ids with no case get None in every slot.
        /// </summary>
        public void getAttacks(ref Attack.Type skill1, ref Attack.Type skill2, ref Attack.Type skill3, ref Attack.Type skill4)
        {
            switch (id)
            {
                case 1:
                    skill1 = Attack.Type.Slash;
                    skill2 = Attack.Type.SwigRum;
                    skill3 = Attack.Type.FlashPowder;
                    skill4 = Attack.Type.PistolShot;
                    break;
                case 2:
                    skill1 = Attack.Type.Slice;
                    skill2 = Attack.Type.SmokeBomb;
                    skill3 = Attack.Type.ThrowingStar;
                    skill4 = Attack.Type.Leap;
                    break;
                case 3:
                    skill1 = Attack.Type.Skewer;
                    skill2 = Attack.Type.ShieldWall;
                    skill3 = Attack.Type.ThrowingSpear;
                    skill4 = Attack.Type.ShieldBash;
                    break;
                case 4:
                    skill1 = Attack.Type.SuddenBlow;
                    skill2 = Attack.Type.CombatFocus;
                    skill3 = Attack.Type.Paralyze;
                    skill4 = Attack.Type.GuardBreak;
                    break;
                case 5:
                    skill1 = Attack.Type.Slash;
                    skill2 = Attack.Type.PrecisionCut;
                    skill3 = Attack.Type.Slice;
                    skill4 = Attack.Type.Sprint;
                    break;
                case 6:
                    skill1 = Attack.Type.Charge;
                    skill2 = Attack.Type.Rage;
                    skill3 = Attack.Type.Cleave;
                    skill4 = Attack.Type.Slice;
                    break;
                case 7:
                    skill1 = Attack.Type.Fireball;
                    skill2 = Attack.Type.Bolt;
                    skill3 = Attack.Type.Flare;
                    skill4 = Attack.Type.Freeze;
                    break;
                case 8:
                    skill1 = Attack.Type.Slash;
                    skill2 = Attack.Type.Slice;
                    skill3 = Attack.Type.ShieldBash;
                    skill4 = Attack.Type.Recover;
                    break;
                case 9:
                    skill1 = Attack.Type.Skewer;
                    skill2 = Attack.Type.NetTrap;
                    skill3 = Attack.Type.Sprint;
                    skill4 = Attack.Type.Recover;
                    break;
                case 10:
                    skill1 = Attack.Type.Bolt;
                    skill2 = Attack.Type.ManaPotion;
                    skill3 = Attack.Type.Freeze;
                    skill4 = Attack.Type.FierySpirit;
                    break;
                case 11:
                    skill1 = Attack.Type.Flamethrower;
                    skill2 = Attack.Type.StickyGoo;
                    skill3 = Attack.Type.HealingPotion;
                    skill4 = Attack.Type.ManaPotion;
                    break;
                case 12:
                    skill1 = Attack.Type.Slash;
                    skill2 = Attack.Type.ShieldBash;
                    skill3 = Attack.Type.GuardBreak;
                    skill4 = Attack.Type.WarCry;
                    break;
                case 13:
                    skill1 = Attack.Type.PoisonBlade;
                    skill2 = Attack.Type.ThrowingKnife;
                    skill3 = Attack.Type.PrecisionCut;
                    skill4 = Attack.Type.Flee;
                    break;
                case 14:
                    skill1 = Attack.Type.Barrage;
                    skill2 = Attack.Type.PoisonArrow;
                    skill3 = Attack.Type.Stab;
                    skill4 = Attack.Type.Dispel;
                    break;

                case 18:
                    skill1 = Attack.Type.AutoTurret;
                    skill2 = Attack.Type.TimeBomb;
                    skill3 = Attack.Type.Grenade;
                    skill4 = Attack.Type.FlashPowder;
                    break;
                case 19:
                    skill1 = Attack.Type.SwingHammer;
                    skill2 = Attack.Type.ShieldBash;
                    skill3 = Attack.Type.HardenArmor;
                    skill4 = Attack.Type.Needles;
                    break;
                case 20:
                    skill1 = Attack.Type.Fireball;
                    skill2 = Attack.Type.EarthQuake;
                    skill3 = Attack.Type.IceStorm;
                    skill4 = Attack.Type.LightningBolt;
                    break;

                case 22:
                    skill1 = Attack.Type.VoidStone;
                    skill2 = Attack.Type.Curse;
                    skill3 = Attack.Type.Dispel;
                    skill4 = Attack.Type.HealingPrayer;
                    break;
                case 23:
                    skill1 = Attack.Type.SummonGhost;
                    skill2 = Attack.Type.StoneGolem;
                    skill3 = Attack.Type.WillOWisp;
                    skill4 = Attack.Type.HealingPrayer;
                    break;
                case 24:
                    skill1 = Attack.Type.Slash;
                    skill2 = Attack.Type.SmitingPrayer;
                    skill3 = Attack.Type.ShieldBash;
                    skill4 = Attack.Type.LayOnHands;
                    break;
                case 25:
                    skill1 = Attack.Type.SmitingPrayer;
                    skill2 = Attack.Type.HolyLight;
                    skill3 = Attack.Type.Dispel;
                    skill4 = Attack.Type.HealingPrayer;
                    break;
                case 26:
                    skill1 = Attack.Type.WrithingTouch;
                    skill2 = Attack.Type.DrainingTouch;
                    skill3 = Attack.Type.GuardBreak;
                    skill4 = Attack.Type.LayOnHands;
                    break;
                case 27:
                    skill1 = Attack.Type.Age;
                    skill2 = Attack.Type.Slow;
                    skill3 = Attack.Type.Hasten;
                    skill4 = Attack.Type.SummonGhost;
                    break;
                case 28:
                    skill1 = Attack.Type.ToySoldier;
                    skill2 = Attack.Type.Slow;
                    skill3 = Attack.Type.Energize;
                    skill4 = Attack.Type.TimeBomb;
                    break;

                case 31:
                    skill1 = Attack.Type.Entrench;
                    skill2 = Attack.Type.SpreadShot;
                    skill3 = Attack.Type.ArcShot;
                    skill4 = Attack.Type.MoveOut;
                    break;
                case 32:
                    skill1 = Attack.Type.PistolShot;
                    skill2 = Attack.Type.Stab;
                    skill3 = Attack.Type.NetTrap;
                    skill4 = Attack.Type.HeartyStout;
                    break;
                case 34:
                    skill1 = Attack.Type.Whirl;
                    skill2 = Attack.Type.Leap;
                    skill3 = Attack.Type.PoisonBlade;
                    skill4 = Attack.Type.Sprint;
                    break;
                case 35:
                    skill1 = Attack.Type.PoisonDart;
                    skill2 = Attack.Type.ParalyzingDart;
                    skill3 = Attack.Type.HealingBalm;
                    skill4 = Attack.Type.SummonWulf;
                    break;
                case 36:
                    skill1 = Attack.Type.Flamethrower;
                    skill2 = Attack.Type.Fireball;
                    skill3 = Attack.Type.Rage;
                    skill4 = Attack.Type.FierySpirit;
                    break;
                case 37:
                    skill1 = Attack.Type.ThrowRock;
                    skill2 = Attack.Type.StoneGolem;
                    skill3 = Attack.Type.EarthQuake;
                    skill4 = Attack.Type.StoneArmor;
                    break;
                case 38:
                    skill1 = Attack.Type.WhirlStaff;
                    skill2 = Attack.Type.Curse;
                    skill3 = Attack.Type.WarCry;
                    skill4 = Attack.Type.HealingBalm;
                    break;
                case 39:
                    skill1 = Attack.Type.Dirge;
                    skill2 = Attack.Type.Chorus;
                    skill3 = Attack.Type.Crescendo;
                    skill4 = Attack.Type.March;
                    break;
                case 40:
                    skill1 = Attack.Type.Feedback;
                    skill2 = Attack.Type.Absorb;
                    skill3 = Attack.Type.Dispel;
                    skill4 = Attack.Type.Energize;
                    break;
                case 42:
                    skill1 = Attack.Type.SuddenBlow;
                    skill2 = Attack.Type.StiffPorter;
                    skill3 = Attack.Type.HeartyStout;
                    skill4 = Attack.Type.StrongAle;
                    break;
                case 43:
                    skill1 = Attack.Type.Slice;
                    skill2 = Attack.Type.Stab;
                    skill3 = Attack.Type.Cannonball;
                    skill4 = Attack.Type.Grenade;
                    break;
                case 44:
                    skill1 = Attack.Type.Musket;
                    skill2 = Attack.Type.Grenade;
                    skill3 = Attack.Type.Slice;
                    skill4 = Attack.Type.Courage;
                    break;
                case 45:
                    skill1 = Attack.Type.DrainingTouch;
                    skill2 = Attack.Type.BoneMinion;
                    skill3 = Attack.Type.HealMinions;
                    skill4 = Attack.Type.RigorMortis;
                    break;
                case 46:
                    skill1 = Attack.Type.Slice;
                    skill2 = Attack.Type.Sharpen;
                    skill3 = Attack.Type.SwigRum;
                    skill4 = Attack.Type.NetTrap;
                    break;
                case 47:
                    skill1 = Attack.Type.Dice;
                    skill2 = Attack.Type.Slice;
                    skill3 = Attack.Type.Sharpen;
                    skill4 = Attack.Type.SwigRum;
                    break;
                case 48:
                    skill1 = Attack.Type.IceStorm;
                    skill2 = Attack.Type.FrozenArmor;
                    skill3 = Attack.Type.Freeze;
                    skill4 = Attack.Type.SummonGhost;
                    break;
                case 49:
                    skill1 = Attack.Type.HolyLight;
                    skill2 = Attack.Type.LightningBolt;
                    skill3 = Attack.Type.Flare;
                    skill4 = Attack.Type.WillOWisp;
                    break;
                case 51:
                    skill1 = Attack.Type.HeavyFog;
                    skill2 = Attack.Type.Freeze;
                    skill3 = Attack.Type.Grenade;
                    skill4 = Attack.Type.Hex;
                    break;
                case 52:
                    skill1 = Attack.Type.Needles;
                    skill2 = Attack.Type.LightningBolt;
                    skill3 = Attack.Type.Leap;
                    skill4 = Attack.Type.HealingBreeze;
                    break;
                case 53:
                    skill1 = Attack.Type.Barrage;
                    skill2 = Attack.Type.PoisonArrow;
                    skill3 = Attack.Type.CombatFocus;
                    skill4 = Attack.Type.PinDown;
                    break;
                case 54:
                    skill1 = Attack.Type.SummonGhost;
                    skill2 = Attack.Type.SpiritSiphon;
                    skill3 = Attack.Type.Absorb;
                    skill4 = Attack.Type.Dispel;
                    break;
                case 55:
                    skill1 = Attack.Type.DrainingTouch;
                    skill2 = Attack.Type.Hex;
                    skill3 = Attack.Type.ManaPotion;
                    skill4 = Attack.Type.HealingPotion;
                    break;
                case 56:
                    skill1 = Attack.Type.SlitThroat;
                    skill2 = Attack.Type.PrecisionCut;
                    skill3 = Attack.Type.Leap;
                    skill4 = Attack.Type.Flee;
                    break;
                case 57:
                    skill1 = Attack.Type.Slash;
                    skill2 = Attack.Type.Courage;
                    skill3 = Attack.Type.Flee;
                    skill4 = Attack.Type.Recover;
                    break;
                case 58:
                    skill1 = Attack.Type.Stab;
                    skill2 = Attack.Type.CleansingSong;
                    skill3 = Attack.Type.Flee;
                    skill4 = Attack.Type.Chorus;
                    break;
                case 59:
                    skill1 = Attack.Type.WhirlStaff;
                    skill2 = Attack.Type.Hex;
                    skill3 = Attack.Type.HealingBalm;
                    skill4 = Attack.Type.HealingPrayer;
                    break;
                case 60:
                    // Assigned out of order, but the result is still WrithingTouch, IceStorm,
                    // SpiritSiphon, LightningBolt in slots 1 to 4.
                    skill3 = Attack.Type.SpiritSiphon;
                    skill4 = Attack.Type.LightningBolt;
                    skill1 = Attack.Type.WrithingTouch;
                    skill2 = Attack.Type.IceStorm;
                    break;

                // Ids from 71 to 79 have one ability, in slot 1 only, and 70 has none.
                case 70:
                    skill1 = Attack.Type.None;
                    skill2 = Attack.Type.None;
                    skill3 = Attack.Type.None;
                    skill4 = Attack.Type.None;
                    break;
                case 71:
                    skill1 = Attack.Type.SpiritSiphon;
                    skill2 = Attack.Type.None;
                    skill3 = Attack.Type.None;
                    skill4 = Attack.Type.None;
                    break;
                case 72:
                    skill1 = Attack.Type.Explosion;
                    skill2 = Attack.Type.None;
                    skill3 = Attack.Type.None;
                    skill4 = Attack.Type.None;
                    break;
                case 73:
                    skill1 = Attack.Type.AutoShot;
                    skill2 = Attack.Type.None;
                    skill3 = Attack.Type.None;
                    skill4 = Attack.Type.None;
                    break;
                case 74:
                    skill1 = Attack.Type.DrainingTouch;
                    skill2 = Attack.Type.None;
                    skill3 = Attack.Type.None;
                    skill4 = Attack.Type.None;
                    break;
                case 75:
                    skill1 = Attack.Type.Bash;
                    skill2 = Attack.Type.None;
                    skill3 = Attack.Type.None;
                    skill4 = Attack.Type.None;
                    break;
                case 76:
                    skill1 = Attack.Type.WildSlash;
                    skill2 = Attack.Type.None;
                    skill3 = Attack.Type.None;
                    skill4 = Attack.Type.None;
                    break;
                case 77:
                    skill1 = Attack.Type.Stab;
                    skill2 = Attack.Type.None;
                    skill3 = Attack.Type.None;
                    skill4 = Attack.Type.None;
                    break;
                case 78:
                    skill1 = Attack.Type.DrainingTouch; 
                    skill2 = Attack.Type.None;
                    skill3 = Attack.Type.None;
                    skill4 = Attack.Type.None;
                    break;
                case 79:
                    skill1 = Attack.Type.Flare;
                    skill2 = Attack.Type.None;
                    skill3 = Attack.Type.None;
                    skill4 = Attack.Type.None;
                    break;
                default:
                    skill1 = Attack.Type.None;
                    skill2 = Attack.Type.None;
                    skill3 = Attack.Type.None;
                    skill4 = Attack.Type.None;
                    break;
            }
            
        }

        /// <summary>
        /// Slots 0, 1 and 2 map to the first three abilities. Any other value, including negatives
        /// or 4 and above, returns the fourth. The whole table is evaluated again on every call.
        /// </summary>
        public Attack.Type getAttack(int slot)
        {
            // These None values only satisfy the definite-assignment rule for ref arguments;
            // getAttacks replaces all of them.
            Attack.Type skill1 = Attack.Type.None;
            Attack.Type skill2 = Attack.Type.None;
            Attack.Type skill3 = Attack.Type.None;
            Attack.Type skill4 = Attack.Type.None;

            getAttacks(ref skill1, ref skill2, ref skill3, ref skill4);

            if (slot == 0)
                return skill1;
            if (slot == 1)
                return skill2;
            if (slot == 2)
                return skill3;
            return skill4;

        }

        /// <summary>
        /// Per-turn upkeep whose order matters. MP regen runs first, then the id 60 reversion, then
        /// healing and poison, then expiry, then the counter decrements, and ap is refilled last.
        /// Each returned string is one display line.
        /// </summary>
        public List<String> ApplyBuffs()
        {
            List<String> messages = new List<string>();

            int temp, temp2; 
            //Various buff stuffs, regen MP each turn
            if (g.inHardMode && owner > 1)
            {
                temp2 = mp;
                adjMP(20);
                messages.Add("+" + (mp - temp2) + " MP");
            }
            else
            {
                temp2 = mp;
                adjMP(10);
                messages.Add("+" + (mp - temp2) + " MP");
            }

            // For id 60, voidTurns counts turns spent in that form. On the third call it reverts to
            // id 22 with half HP (integer division, so 95 becomes 47), 15 MP and the counter
            // reset.
            if (id == 60)
                voidTurns++;

            if (id == 60 && voidTurns > 2)
            {
                messages.Add("Recharge Void Stone");
                hp /= 2;
                // This overwrites the MP regained at the top of the call. From here on every table
                // lookup, including the caps in the healing step below, uses the values for id 22.
                mp = 15;
                id = 22;
                voidTurns = 0;
            }

            // A stun ends on the call that runs this check. Its counter is zeroed here, so the
            // expiry step below removes it with "Not stunned" whatever statLeft held.
            if (status == StatusEffect.Stunned)
            {
                statLeft = 0;
            }
            // With buffLeft starting at 2, healing applies on the first two calls and the buff is
            // dropped on the third, when the counter is already 0. Gains are measured after adjHP
            // and adjMP cap them, so a unit at full HP and MP reports +0.
            if (buff == Buff.Healing && buffLeft > 0)
            {
                temp = hp; temp2 = mp;
                adjHP(15);
                adjMP(15);
                temp = hp - temp;
                temp2 = mp - temp2;
                messages.Add("+" + temp + " HP (Healing)");
                messages.Add("+" + temp2 + " MP (Healing)");
            }
            // Poison cannot kill: hp is floored at 1. Example: hp 10 drops to -5 and is raised to
            // 1, which gives "-9 HP (Poisoned)". At hp 1 the change is 0 and no line is added.
            if (status == StatusEffect.Poison)
            {
                temp = hp;
                adjHP(-15);
                if (hp <= 0)
                    hp = 1;
                temp = hp - temp;
                if (temp != 0)
                    messages.Add(temp + " HP (Poisoned)");
            }
            
            // Expiry is checked before the decrement below. A counter therefore reaches 0 on one
            // call and the effect is removed on the next. Assigning None through the setter leaves
            // buffLeft at 0.
            if (buffLeft == 0 && buff != Buff.None)
            {
                messages.Add("No longer " + buffStr(buff, 0));
                buff = Buff.None;
            }
            // Poison is excluded here, so it never expires through its counter and stays until
            // status is assigned another value.
            if (statLeft == 0 && status != StatusEffect.None && status != StatusEffect.Poison)
            {
                if (status == StatusEffect.Stunned)
                {
                    messages.Add("Not stunned");
                    status = StatusEffect.None;
                }
                else
                {
                    messages.Add("No longer " + statusStr(status, 0));
                    status = StatusEffect.None;
                }
            }
            // Counters only decrement while positive, so here they settle at 0 and never go
            // negative.
            if (statLeft > 0)
                statLeft--;
            if (buffLeft > 0)
                buffLeft--;

            // Refilled after expiry, so a Speed buff that ended during this call no longer adds
            // its 2 AP.
            ap = maxAp();
            if (messages.Count() < 1)
                return null;
            return messages;
        }

        /// <summary>
        /// The draw height is the number of entries in the map cell at the rounded position, minus
        /// 1, minus jump / 16. For example, jump 8 takes 0.5 off.
        /// </summary>
        public void draw(float offx, float offy, float offz)
        {
            drawAt(x, y, g.map.map[ix, iy].Count() - 1 - jump / 16f, offx, offy, offz);
        }
        /// <summary>
        /// The x and y parameters hide the fields of the same name, so the drawn position comes
        /// only from the arguments. Facing +X draws the front sprite, +Y the front mirrored, -Y the
        /// back, and -X the back mirrored. Any other facing, or a missing back sprite, falls
        /// through to the unmirrored front.
        /// </summary>
        public void drawAt(float x, float y, float z, float offsetX, float offsetY, float offz)
        {
            // The camera offset goes through the same projection as the unit and is then
            // subtracted; offz shifts everything in screen y.
            int ox = g.isoX(offsetX, offsetY, 0);
            int oy = g.isoY(offsetX, offsetY, 0) - (int)offz;

            // The blink timer advances once per drawAt call, so blink timing depends on how often
            // a unit is drawn.
            if (blinkCount <= 0)
                blinkCount = g.rand.Next(200) + 600;
            else
                blinkCount--;

            // The sprite alpha follows fade within 0..255, while the value passed for the aura is
            // capped at 180.
            Color color = new Color(255, 255, 255, (int)MathHelper.Clamp(fade, 0, 255));
            Color col = g.makeColor(Color.White, (Byte)MathHelper.Clamp(fade, 0, 180));

            // Screen position is the render centre plus the projected map position, less the
            // camera offset, with 32 and 20 pixel shifts. drawStats repeats the same shifts, so
            // the bars line up with the sprite.
            Vector2 drawing = new Vector2(
                    g.render.Width / 2 + g.isoX(x, y, z) - 32 - ox,
                    g.render.Height / 2 + g.isoY(x, y, z) - oy - 20
                );
            // Facing +X draws the front sprite unmirrored, with aura, eyes and blink.
            if (dir.X() == 1)
            {
                // Aura for ids below 70 whose owner is above 1.
                if (id < 70 && owner > 1)
                    g.spriteBatch.Draw(evilAura, drawing, col);
                g.spriteBatch.Draw(sprites[id, 0], drawing, color);
                // Eyes are drawn only for owner 2. Ids 54 and 70 and up get none, and id 59 gets
                // them shifted 2 pixels right and 1 down.
                if (owner == 2)
                {
                    if (id < 70 && id != 59 && id != 54)
                    {
                        g.spriteBatch.Draw(evilEyes, drawing, color);
                    }
                    else if (id == 59)
                    {
                        g.spriteBatch.Draw(evilEyes, new Vector2(drawing.X + 2, drawing.Y + 1), color);
                    }
                }
                // Blink overlay for ids under 60 except 54. It shows while blinkCount is below 6,
                // which is six calls per countdown (values 5 down to 0), or on every call while
                // wince is set.
                if ((blinkCount < 6 || wince) && id != 54 && id < 60)
                {
                    g.spriteBatch.Draw(blink, drawing, color);
                    if (wince)
                        blinkCount += 20;
                }
            }
            else if (dir.Y() == 1)
            {
                // Mirrored front view for +Y. Here the aura test is owner == 2, and the eyes for
                // id 59 shift 2 pixels left to follow the flip.
                if (id < 70 && owner == 2)
                    g.spriteBatch.Draw(evilAura, drawing, null, col, 0, new Vector2(0, 0), 1, SpriteEffects.FlipHorizontally, 0);
                g.spriteBatch.Draw(sprites[id, 0], drawing, null, color, 0, new Vector2(0, 0), 1, SpriteEffects.FlipHorizontally, 0);
                if (owner == 2)
                {
                    if (id < 70 && id != 59 && id != 54)
                    {
                        g.spriteBatch.Draw(evilEyes, drawing, null, color, 0, new Vector2(0, 0), 1, SpriteEffects.FlipHorizontally, 0);
                    }
                    else if (id == 59)
                    {
                        g.spriteBatch.Draw(evilEyes, new Vector2(drawing.X - 2, drawing.Y + 1), null, color, 0, new Vector2(0, 0), 1, SpriteEffects.FlipHorizontally, 0);
                    }
                }
                if ((blinkCount < 6 || wince) && id != 54 && id < 60)
                {
                    g.spriteBatch.Draw(blink, drawing, null, color, 0, new Vector2(0, 0), 1, SpriteEffects.FlipHorizontally, 0);
                    if (wince)
                        blinkCount += 20;
                }
            }
            else if (dir.Y() == -1 && sprites[id, 1] != null)
            {
                if (id < 70 && owner == 2)
                    g.spriteBatch.Draw(evilAura, drawing, col);
                g.spriteBatch.Draw(sprites[id, 1], drawing, color);
            }
            else if (dir.X() == -1 && sprites[id, 1] != null)
            {
                if (id < 70 && owner == 2)
                    g.spriteBatch.Draw(evilAura, drawing, null, col, 0, new Vector2(0, 0), 1, SpriteEffects.FlipHorizontally, 0);
                g.spriteBatch.Draw(sprites[id, 1], drawing, null, color, 0, new Vector2(0, 0), 1, SpriteEffects.FlipHorizontally, 0);
            }
            else
            {
                if (id < 70 && owner == 2)
                    g.spriteBatch.Draw(evilAura, drawing, col);
                g.spriteBatch.Draw(sprites[id, 0], drawing, color);
                if (owner == 2)
                {
                    if (id < 70 && id != 59 && id != 54)
                    {
                        g.spriteBatch.Draw(evilEyes, drawing, color);
                    }
                    else if (id == 59)
                    {
                        g.spriteBatch.Draw(evilEyes, new Vector2(drawing.X + 2, drawing.Y + 1), color);
                    }
                }
            }
        }
        /// <summary>
        /// Draws the HP and MP bars at the unit's cell, with the same screen shifts as drawAt. The
        /// height ignores jump, so the bars stay on the cell while the sprite moves.
        /// </summary>
        public void drawStats(float offsetX, float offsetY, float offz)
        {

            int ox = g.isoX(offsetX, offsetY, 0);
            int oy = g.isoY(offsetX, offsetY, 0) - (int)offz;

            int z = g.map.map[ix, iy].Count() - 1;

            int x = g.render.Width / 2 + g.isoX(this.x, this.y, z) - 32 - ox;
            int y = g.render.Height / 2 + g.isoY(this.x, this.y, z) - oy - 20;

            //draw health
            Rectangle rec = new Rectangle(x + 11, y, 42, 4);
            g.spriteBatch.Draw(pixel, rec, Color.Maroon);

            // Fill width is 40 * hp / maxhp() in integer division, with a minimum of 1 pixel. For
            // hp 47 of 95 that is 1880 / 95 = 19. Multiplying first keeps small ratios from
            // truncating to 0.
            rec = new Rectangle(x + 12, y + 1, Math.Max(40 * hp / maxhp(), 1), 2);
            g.spriteBatch.Draw(pixel, rec, Color.Red);

            //draw mana
            rec = new Rectangle(x + 11, y + 5, 42, 4);
            g.spriteBatch.Draw(pixel, rec, Color.MidnightBlue);

            // The MP fill has no 1-pixel minimum, so at 0 MP the bar has width 0 and only the dark
            // background shows.
            rec = new Rectangle(x + 12, y + 6, 40 * mp / maxmp(), 2);
            g.spriteBatch.Draw(pixel, rec, Color.RoyalBlue);

        }
        /// <summary>
        /// Status icon at x + 15 and buff icon at x + 31, both 18 pixels above the bars' reference
        /// point. Here the map cell comes from truncating with (int), not rounding, so x 2.6 reads
        /// cell 2 where drawStats reads cell 3. The centre comes from bufferW and bufferH, not the
        /// render size.
        /// </summary>
        public void drawStatus(float offsetX, float offsetY, float offz)
        {

            int ox = g.isoX(offsetX, offsetY, 0);
            int oy = g.isoY(offsetX, offsetY, 0) - (int)offz;

            int z = g.map.map[(int)this.x, (int)this.y].Count() - 1;

            int x = g.bufferW / 2 + g.isoX(this.x, this.y, z) - 32 - ox;
            int y = g.bufferH / 2 + g.isoY(this.x, this.y, z) - oy - 20;

            Vector2 pos = new Vector2(x + 15, y - 18);
            if (status != StatusEffect.None)
                g.spriteBatch.Draw(iconStatus[(int)status], pos, Color.White);
            pos.X = x + 31;
            if (buff != Buff.None)
                g.spriteBatch.Draw(iconBuffs[(int)buff], pos, Color.White);

        }
        /// <summary>
        /// Fields not copied here keep their defaults, including state such as jump,
        /// order, hasGone, miss and crit. Status and buff are assigned first, because their setters
        /// overwrite the counters that are copied right after.
        /// </summary>
        public Actor Clone()
        {
            Actor act = new Actor();
            act.id = id;
            act.hp = hp;
            act.mp = mp;
            act.ap = ap;
            act.x = x;
            act.y = y;
            act.status = status;
            act.buff = buff;
            act.statLeft = statLeft;
            act.buffLeft = buffLeft;
            act.player = player;
            act.uid = uid;
            act.dir = dir;
            act.voidTurns = voidTurns;
            act.fade = 255;
            return act;
        }
        /// <summary>
        /// Capped at maxhp() with no lower bound, so hp can reach 0 or below. ApplyBuffs floors
        /// poison damage itself, and comparison stops early at hp &lt;= 0.
        /// </summary>
        public void adjHP(int num)
        {
            hp = Math.Min(num + hp, maxhp());
        }
        /// <summary>
        /// Clamped to 0..maxmp(): mp 5 with -20 gives 0, and mp 75 with +10 under a cap of 80 gives
        /// 80.
        /// </summary>
        public void adjMP(int num)
        {
            mp = Math.Min(Math.Max(num + mp, 0), maxmp());
        }
        /// <summary>
        /// The cap is maxAp(), which already includes Speed and Slow, so the limit changes with the
        /// current buff and status.
        /// </summary>
        public void adjAP(int num)
        {
            ap = Math.Min(Math.Max(num + ap, 0), maxAp());
        }
        /// <summary>
        /// Treats this unit as the newer state and act as the earlier one, so hp 70 against act.hp
        /// 90 gives "-20 HP". Returns an empty list for a null act and null when nothing changed.
        /// </summary>
        public List<String> comparison(Actor act)
        {
            List<String> res = new List<String>();

            if (act == null)
                return res;

            // A miss flag on either side reports only "Miss" and returns at once; only this unit's
            // own flag is cleared.
            if (miss || act.miss)
            {
                res.Add("Miss");
                miss = false;
                return res;
            }

            if (hp < act.hp)
            {
                res.Add("-" + (act.hp - hp) + " HP");
            }
            // The critical line follows the damage line. As with miss, only this unit's flag is
            // reset.
            if (crit || act.crit)
            {
                res.Add("Critical Hit!");
                crit = false;
            }

            // At 0 HP or below only damage and the critical line are reported; MP, status and buff
            // changes are skipped.
            if (hp <= 0)
            {
                return res;
            }

            if (hp > act.hp)
            {
                res.Add("+" + (hp - act.hp) + " HP");
            }
            if (mp < act.mp)
            {
                res.Add("-" + (act.mp - mp) + " MP");
            }
            if (mp > act.mp)
            {
                res.Add("+" + (mp - act.mp) + " MP");
            }
            
            // A changed status, or a restarted counter on the same status, reports the current
            // status. A status that became None reports the old one as "No longer" instead.
            // Example: Poison with statLeft 2 replacing Slow gives "Poisoned".
            if (status != act.status || act.statLeft != statLeft)
            {
                if (status != StatusEffect.None)
                    res.Add(statusStr(status, statLeft));
            }
            if (status != act.status && status == StatusEffect.None)
            {
                res.Add("No longer " + statusStr(act.status, 0));
            }
            // Buffs follow the same rule. Speed with buffLeft 2 against an earlier 1 gives
            // "Hastened", and Speed turning into None gives "No longer Hastened".
            if (buff != act.buff || buffLeft != act.buffLeft)
            {
                if (buff != Buff.None)
                    res.Add(buffStr(buff, buffLeft));
            }
            if (buff != act.buff && buff == Buff.None)
            {
                res.Add("No longer " + buffStr(act.buff, 0));
            }
            if (res.Count() < 1)
                return null;
            return res;
        }
        /// <summary>
        /// This copies combat results onto a live unit. Position, facing, voidTurns and draw state
        /// are kept. Status and buff go through their setters, so the counters are copied after
        /// them to override the setter defaults.
        /// </summary>
        public void atkOverwrite(Actor act)
        {
            id = act.id;
            hp = act.hp;
            mp = act.mp;
            ap = act.ap;
            status = act.status;
            buff = act.buff;
            statLeft = act.statLeft;
            buffLeft = act.buffLeft;
            player = act.player;
            uid = act.uid;
            miss = act.miss;
            crit = act.crit;
        }

        /// <summary>
        /// Display name for a status, also used in the "No longer" lines. Values not listed map to
        /// "None".
        /// </summary>
        public String statusStr(StatusEffect status, int duration)
        {
            string str;

            switch (status)
            {
                case StatusEffect.Blinded: str = "Blinded"; break;
                case StatusEffect.Poison: str = "Poisoned"; break;
                case StatusEffect.Slow: str = "Slowed"; break;
                case StatusEffect.Stunned: str = "Stunned"; break;
                case StatusEffect.Weakened: str = "Weakened"; break;
                case StatusEffect.Stuck: str = "Stuck"; break;
                default: str = "None"; break;
            }

            return str;
        }
        /// <summary>
        /// Display name for a buff, used by ApplyBuffs and comparison. Values not listed map to
        /// "None".
        /// </summary>
        public String buffStr(Buff buff, int duration)
        {
            string str;

            switch (buff)
            {

                case Buff.Attack: str = "Pumped"; break;
                case Buff.Defense: str = "Gaurded"; break;
                case Buff.Healing: str = "Healing"; break;
                case Buff.Speed: str = "Hastened"; break;
                default: str = "None"; break;
            }

            return str;
        }

        /// <summary>
        /// drawAt reads dir on every call, so a new facing shows on the next draw.
        /// </summary>
        public void face(Direction dir)
        {
            this.dir = dir;
        }

        /// <summary>
        /// Front sprite only. It is null if init's load for this id threw.
        /// </summary>
        public Texture2D getImg()
        {
            return sprites[id, 0];
        }
        /// <summary>
        /// sprites has 85 rows, so an id outside 0..84 throws IndexOutOfRangeException here.
        /// </summary>
        public static Texture2D getImg(int id)
        {
            return sprites[id, 0];
        }
        /// <summary>
        /// Id 0 maps to "Random", which has no entries in the stat tables. Ids with no case return
        /// an empty string.
        /// </summary>
        public static string name(int id)
        {
            switch (id)
            {
                case 0: return "Random";
                case 1: return "Pirate";
                case 2: return "Ninja";
                case 3: return "Legionnaire";
                case 4: return "Monk";
                case 5: return "Samurai";
                case 6: return "Berserker";
                case 7: return "Adept";
                case 8: return "Gladiator";
                case 9: return "Grappler";
                case 10: return "Scholar";
                case 11: return "Alchemist";
                case 12: return "Knight";
                case 13: return "Thief";
                case 14: return "Ranger";

                case 18: return "Engineer";
                case 19: return "Metalurgist";
                case 20: return "Wizard";

                case 22: return "Zealot";
                case 23: return "Ritualist";
                case 24: return "Paladin";
                case 25: return "Priest";
                case 26: return "Inquisitor";
                case 27: return "Historian";
                case 28: return "Clock Maker";

                case 31: return "Artillaryman";
                case 32: return "Bounty Hunter";
                case 34: return "Dervish";
                case 35: return "Herbalist";
                case 36: return "Pyromancer";
                case 37: return "Geomancer";
                case 38: return "Shaman";
                case 39: return "Musician";
                case 40: return "Spellbreaker";
                case 42: return "Brewmaster";
                case 43: return "Dread Pirate";
                case 44: return "Musketeer";
                case 45: return "Necromancer";
                case 46: return "Highwayman";
                case 47: return "Butcher";
                case 48: return "Cryomancer";
                case 49: return "Solarmancer";
                case 51: return "Water Witch";
                case 52: return "Wind Mage";
                case 53: return "Crossbowman";
                case 54: return "Channeller";
                case 55: return "Witch";
                case 56: return "Assassin";
                case 57: return "Squire";
                case 58: return "Bard";
                case 59: return "Witch Doctor";
                case 60: return "Voidwalker";

                case 70: return "Dummy";
                case 71: return "Ghost";
                case 72: return "Time Bomb";
                case 73: return "Auto Turret";
                case 74: return "Zombie";
                case 75: return "Golem";
                case 76: return "Wulf";
                case 77: return "Toy Soldier";
                case 78: return "Will O Wisp";
                case 79: return "Fire Spirit";

                default: return "";
            }
        }
        public string name()
        {
            return name(id);
        }
        /// <summary>
        /// Fixed list of ids; every id not listed, including 0, returns false.
        /// </summary>
        public static Boolean AvailableInDemo(int id)
        {
            switch (id)
            {
                case 1:
                case 3:
                case 7:
                case 8:
                case 10:
                case 12:
                case 20:
                case 32:
                case 38:
                case 46:
                case 55:
                case 56:
                case 57:
                case 58:
                case 70:
                case 79:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Underscores in the stored text mark line breaks and are turned into newlines here.
        /// </summary>
        public string desc()
        {
            return descHelp(id).Replace("_","\n");
        }
        public static string desc(int id)
        {
            return descHelp(id).Replace("_", "\n");
        }
        /// <summary>
        /// Text for each id, with '_' as a line break. Ids without text, such as 9, 11 and 13,
        /// return an empty string, so desc returns one too.
        /// </summary>
        private static string descHelp(int id)
        {
            switch (id)
            {

                case 1:
                    return "The pirate is a_swashbuckling sailor,_thief, bandit, and_mercenary of the high_seas.";
                case 2:
                    return "If you see a ninja,_it's already too late_for you.";
                case 3:
                    return "Legionnaires are paid_soldiers that fight_together as one. Their_combintation of_shield and spear is_formidable.";
                case 4:
                    return "Monks devote their_lives to meditation_and reflection. Also_hand-to-hand martial_arts.";
                case 5:
                    return "The samurai is a_master of the blade._His mastery of the_sword is unrivaled.";
                case 6:
                    return "A berserker doesn't_need armor, it would_only slow him down._Word of advice - don't_call it a skirt if you_value your life.";
                case 7:
                    return "A wizard in training,_the adept has learned_a few spells and is_ready to make his mark_on the world.";
                case 8:
                    return "The gladiator's only_training comes from_what he learned in_the arena. It's a_rough school to learn_from, there aren't_many graduates.";

                case 10:
                    return "The scholar passes_his day in the_library, studying all_manner of spells and_incantations.";
                case 12:
                    return "The noble knight_fights for his King._He has spent many_years to become_skilled in the ways_of war.";

                case 14:
                    return "The ranger is used to_spending months in_the wilderness,_surviving only with_the help of his bow,_knife, and years of_experience.";

                case 20:
                    return "The immensly powerful_wizard stays locked_away in his tower,_creating new spells_and willing the flow_of magic to his will.";

                case 22:
                    return "Zealots use mysterious_void stones to summon_powerful spirits from_the netherworld and_allow them to possess_their body.";

                case 32:
                    return "A proffessional_tracker, trapper, and_hunter. His net trap_holds his target at a_distance so he can_take them out with_his pistol.";

                case 34:
                    return "Dervishes are the_Sultan's personal_guards. They're fast_and deadly, you'll_never see them coming.";
                case 35:
                    return "The herbalist is one_with the forest, he_knows all the plants_and animals by name._He protects the_forest and the forest_protects him.";
                case 36:
                    return "Pyromancers are part_of an ancient sect of_magic users who have_mastered the element_of fire.";

                case 38:
                    return "A shaman is the holy_man of his people._He heals the sick and_injured and leads his_tribe in to battle.";

                case 40:
                    return "The spellbreaker is a_very specialized mage._He studies the flow of_magic itself, and can_bend it to his will.";

                case 43:
                    return "The leader of the_pirates, feared by all_who sail the seas. He_can call his men to_fire a cannonball_down anywhere.";
                case 44:
                    return "The King's royal gaurd_were disbanded several_years ago, who knows_what they're up to_these days.";
                case 45:
                    return "Necromancer magic has_to power to raise the_dead, which makes_them quite feared._Very few practice the_arcane art.";
                case 46:
                    return "Highwayman prey on_unsuspecting_travellers, ambushing_them and stealing_their valuables.";
                case 47:
                    return "Butcher";
                case 48:
                    return "A master of the magics_of ice and snow. The_cryomancer sends_chills down the_spines of all of his_enemies.";


                case 54:
                    return "The channeller can_see the spirit world_and call upin the_spirits to come to_his aid. He covers_his eyes to help his_focus.";
                case 55:
                    return "Witches don't bother_too much with spells_or other flashy magic,_but they are quite_good with some roots_and a cauldron.";
                case 56:
                    return "Assassins are_ruthless, efficient_hired killers._The best defense_against them is to_hire them before_someone else does.";
                case 57:
                    return "The squire is a knight_in training. He's_brave and ambitious,_but he has a lot to_learn.";
                case 58:
                    return "Singer of songs,_teller of tales. The_bard's songs can liven_spirits, and his_scrappy nature has_given him many tales.";
                case 59:
                    return "Witch doctors have_their own unique_brand of magic. Few_know it's secrets, and_even fewer have_mastered it.";
                default:
                    return "";

            }
        }
    }
}
