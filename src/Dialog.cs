/*
 * Shows scripted conversations one line at a time over another state's picture. Static lookups
 * turn a battle number into a dialog number, but only while that battle's encounter state is zero
 * or less. DoBeforeBattle or DoAfterBattle then inserts a StateDialog built from that number at
 * index 0 of g.stateStack. The dialog's Update reacts to clicks and keys by finishing or dropping
 * the current line, while Draw advances the typing timer and paints the wrapped state, then the
 * box, portrait, revealed text and a blinking prompt. Init must load the box texture before the
 * first Draw, which reads its size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace Tactics
{
    /// <summary>
    /// One spoken line: who says it, the text, and whether the speaker is shown as hostile.
    /// </summary>
    class DialogLine
    {
        public int actor;
        public string line;
        public bool evil;

        /// <summary>
        /// A negative act marks the line evil and keeps its absolute value, so -46 becomes actor 46
        /// with evil true. Underscores in str become newlines, splitting a line into rows. An act
        /// of zero is stored as zero, and Draw shows no portrait for it.
        /// </summary>
        public DialogLine(int act, string str)
        {
            if (act < 0)
            {
                evil = true;
                act = -act;
            }
            actor = act;
            line = str.Replace("_", "\n");
        }
    }

    class StateDialog : State
    {
        /// <summary>
        /// Length of the prompt blink cycle. timer2 runs from 0 to 31 and wraps, showing the first
        /// click image for values below 16 and the second for the rest.
        /// </summary>
        private const int timer2max = 32;
        /// <summary>
        /// Timer units per revealed character. A line of length n is complete once timer1 reaches 4
        /// * n, so a 6-character line like "Uh-oh." completes at 24.
        /// </summary>
        private const int CHAR_TIME = 4;

        /// <summary>
        /// Queue of lines still to show. The first entry is the current one, and it is removed when
        /// the player advances past it.
        /// </summary>
        private List<DialogLine> lines;
        /// <summary>
        /// timer1 measures progress through the current line and is reset to -10 between lines,
        /// starting at zero from field defaults. timer2 only drives the prompt blink.
        /// </summary>
        private int timer1, timer2;

        /// <summary>
        /// Shared dialog box texture, set by Init. Every instance draws it and uses its width and
        /// height to place everything else.
        /// </summary>
        public static Texture2D bg;
        /// <summary>
        /// State painted underneath the dialog box each frame, so the scene behind stays visible.
        /// </summary>
        private State drawstate;

        /// <summary>
        /// Uses the given list object directly and removes from it as lines are shown, so the
        /// caller's list is emptied as the dialog runs.
        /// </summary>
        public StateDialog(List<DialogLine> lines, State drawstate)
        {
            this.drawstate = drawstate;
            this.lines = lines;
            this.timer2 = 0;
        }
        /// <summary>
        /// Builds the script for a numbered dialog. Dialog numbers are separate from battle numbers
        /// and come from DialogBeforeBattle or DialogAfterBattle. A number without a case leaves
        /// the list empty, and the first Update then ends the dialog at once.
        /// </summary>
        public StateDialog(int id, State drawstate)
        {
            this.drawstate = drawstate;
            this.lines = new List<DialogLine>();
            this.timer2 = 0;

            switch (id)
            {
                case 1:
                    lines.Add(new DialogLine(27, "Right, I want you two to practice_your skills."));
                    lines.Add(new DialogLine(27, "It'll take a lot of practice if you want_to beat these necromancers."));
                    lines.Add(new DialogLine(27, "See if you can't beat up this_training dummy."));
                    lines.Add(new DialogLine(57, "Yes, sir!"));
                    break;
                case 2:
                    lines.Add(new DialogLine(57, "We did it!"));
                    lines.Add(new DialogLine(7, "That wasn't so hard."));
                    lines.Add(new DialogLine(27, "Yes, but most enemies hit back._You've still got a lot to learn."));
                    break;
                case 3:
                    lines.Add(new DialogLine(27, "Aha! This legionnaire has been possessed."));
                    lines.Add(new DialogLine(27, "If you defeat him, you can free him from_the spell."));
                    lines.Add(new DialogLine(27, "Watch out for his spear, legionnaire's_are highly trained fighters."));
                    break;
                case 4:
                    lines.Add(new DialogLine(57, "Woo Hoo!"));
                    lines.Add(new DialogLine(3, "Woah. How did I get here?"));
                    break;
                case 5:
                    lines.Add(new DialogLine(-46, "You have to pay the toll."));
                    lines.Add(new DialogLine(27, "We're just poor travellers,_we don't have any gold."));
                    lines.Add(new DialogLine(-46, "Then pay with your lives!"));
                    break;
                case 6:
                    lines.Add(new DialogLine(46, "Ouch, my head is killing me."));
                    break;
                case 7:
                    lines.Add(new DialogLine(27, "Well, you seem to be getting the hang of_this. I'm much to old to be much use."));
                    lines.Add(new DialogLine(27, "From here on out, you'll be on your own._Good luck!"));
                    break;
                case 8:
                    lines.Add(new DialogLine(7, "These guys look pretty tough..."));
                    lines.Add(new DialogLine(46, "I've fought some of these pirates before._Maybe we should retreat and regroup?"));
                    break;
                case 9:
                    lines.Add(new DialogLine(7, "We made it! It's the necromancers temple!"));
                    lines.Add(new DialogLine(-45, "What are these pathetic insects?"));
                    lines.Add(new DialogLine(57, "We will put a stop to your evil ways!"));
                    lines.Add(new DialogLine(-45, "No. You will try."));
                    break;
                case 10:
                    lines.Add(new DialogLine(57, "Hey look, another squire."));
                    lines.Add(new DialogLine(27, "Watch how he handles himself, maybe_you could learn something."));
                    break;
                case 11:
                    lines.Add(new DialogLine(43, "Oh, I think I'm going to be seasick."));
                    break;
                case 12:
                    lines.Add(new DialogLine(-1, "Arr! Landlubbers! Get 'em!"));
                    break;
                case 13:
                    lines.Add(new DialogLine(32, "The necromancers did this? Count me in!_I won't even charge my usual fee."));
                    break;
                case 14:
                    lines.Add(new DialogLine(12, "We're in the realm of the desert people now._Keep on your guard."));
                    break;
                case 15:
                    lines.Add(new DialogLine(34, "For the glory of Great Pasha Caput-Cepa,_we will join your quest!"));
                    break;
                case 16:
                    lines.Add(new DialogLine(12, "Zealots! I thought they were a myth!"));
                    lines.Add(new DialogLine(34, "They are very real my friend."));
                    lines.Add(new DialogLine(57, "I don't know, they look like a bunch_of book worms."));
                    lines.Add(new DialogLine(12, "You say that now..."));
                    break;
                case 17:
                    lines.Add(new DialogLine(22, "Zealot follows you, in accordance_with prophecy."));
                    break;
                case 18:
                    lines.Add(new DialogLine(-54, "You shall pay for daring to approach_this holy place!"));
                    break;
                case 19:
                    lines.Add(new DialogLine(7, "It's good to see another student of magic."));
                    lines.Add(new DialogLine(10, "We should go north and see if we can't_find some more students."));
                    lines.Add(new DialogLine(7, "You don't think the high wizards could_be possessed, do you?"));
                    lines.Add(new DialogLine(10, "Don't be silly, they're the most powerful_magic users in the land."));
                    lines.Add(new DialogLine(7, "That's what worries me..."));
                    break;
                case 20:
                    lines.Add(new DialogLine(38, "My people cannot thank you enough."));
                    break;
                case 21:
                    lines.Add(new DialogLine(38, "I have heard stories of dark magic deep in_these swamps. Stay Alert!"));
                    break;
                case 22:
                    lines.Add(new DialogLine(38, "I always thought the swamp was haunted."));
                    lines.Add(new DialogLine(55, "No, I just like peace and quiet and know_a spell or two."));
                    lines.Add(new DialogLine(55, "But this swamp won't be peaceful with_necromancer magic in the air."));
                    break;
                case 23:
                    lines.Add(new DialogLine(57, "I thought the wizard tower would be..._bigger."));
                    lines.Add(new DialogLine(7, "Your mind just can't comprehend the 17th_dimensional neo-ectagonal architecture."));
                    lines.Add(new DialogLine(57, "Huh?"));
                    lines.Add(new DialogLine(7, "..._It's bigger on the inside."));
                    lines.Add(new DialogLine(57, "Well why didn't you just say so?"));
                    lines.Add(new DialogLine(-20, "INTRUDERS!"));
                    lines.Add(new DialogLine(10, "Uh-oh."));
                    break;
                case 24:
                    lines.Add(new DialogLine(12, "This is not the sort of welcome I_was hoping for."));
                    break;
                case 25:
                    lines.Add(new DialogLine(14, "Hold on, this is a dead end?"));
                    lines.Add(new DialogLine(-35, "Give up now! We have you surrounded!"));
                    break;
                case 26:
                    lines.Add(new DialogLine(-8, "To those who are about to die,_we salute you!"));
                    break;
                case 27:
                    lines.Add(new DialogLine(59, "You will need a doctor on this journey, no?"));
                    lines.Add(new DialogLine(59, "Then I shall join you, no?"));
                    break;
                case 28:
                    lines.Add(new DialogLine(57, "Anyone else just feel a chill down_their spine?"));
                    break;
                case 29:
                    lines.Add(new DialogLine(7, "Ugh. How can this place be hotter than_the desert?"));
                    lines.Add(new DialogLine(12, "How do you think I feel, I'm wearing_two tons of armor."));
                    break;
                case 30:
                    lines.Add(new DialogLine(57, "We've freed you from the_necromancer's curse!"));
                    lines.Add(new DialogLine(40, "..."));
                    lines.Add(new DialogLine(7, "We could really use your help to defeat_the necromancers."));
                    lines.Add(new DialogLine(40, "..."));
                    lines.Add(new DialogLine(7, "We'd really appreciate it."));
                    lines.Add(new DialogLine(40, "..."));
                    lines.Add(new DialogLine(7, "Fine. Do whatever you want."));
                    break;
                case 31:
                    lines.Add(new DialogLine(6, "FREEEEEEEDOM!!!!!"));
                    lines.Add(new DialogLine(57, "The fight's over, you can stop yelling_whenever you want."));
                    break;
                case 32:
                    lines.Add(new DialogLine(-56, "Our new masters have put a price_on your heads."));
                    lines.Add(new DialogLine(-32, "And we intend to collect."));
                    lines.Add(new DialogLine(-46, "What we're trying to say is,_we're going to kill you now."));
                    break;
                case 33:
                    lines.Add(new DialogLine(-2, "Be thankful your death shall be swift!"));
                    break;
                case 34:
                    lines.Add(new DialogLine(-5, "Honor unto death!"));
                    break;
                case 35:
                    lines.Add(new DialogLine(5, "I have been disgraced."));
                    lines.Add(new DialogLine(5, "I must assist you in your quest if I am_to regain my honor."));
                    break;
                case 36:
                    lines.Add(new DialogLine(-44, "Sacrebleu! Envahisseurs!"));
                    lines.Add(new DialogLine(57, "What did he say?"));
                    lines.Add(new DialogLine(7, "I don't know, but it didn't sound friendly."));
                    lines.Add(new DialogLine(-44, "En garde!"));                    
                    break;
                case 37:
                    lines.Add(new DialogLine(44, "Avoir le gueule de bois."));
                    break;
            }
        }

        /// <summary>
        /// Maps a battle number to the dialog shown before it; for example, battle 1 gives 1 and
        /// battle 41 gives 9. Zero means no dialog: it is returned for unlisted battles and
        /// whenever the encounter state is above zero, and no constructor case uses it. The battle
        /// number indexes g.encounters directly, so it must be a valid index there.
        /// </summary>
        public static int DialogBeforeBattle(int battle)
        {
            if (g.encounters[battle].state <= 0)
            {
                switch (battle)
                {
                    case 1:
                        return 1;
                    case 2:
                        return 3;
                    case 3:
                        return 5;
                    case 4:
                        return 10;
                    case 5:
                        return 12;
                    case 6:
                        return 14;
                    case 12:
                        return 32;
                    case 13:
                        return 33;
                    case 14:
                        return 34;
                    case 17:
                        return 26;
                    case 19:
                        return 24;
                    case 20:
                        return 25;
                    case 23:
                        return 18;
                    case 31:
                        return 29;
                    case 33:
                        return 28;
                    case 35:
                        return 36;
                    case 40:
                        return 23;
                    case 41:
                        return 9;
                    case 55:
                        return 16;
                    case 56:
                        return 21;
                }
            }
            return 0;
        }
        /// <summary>
        /// Same scheme for the dialog after a battle, behind the same encounter state check.
        /// Battles 4 and 6 have dialogs on both sides, while 8 and 9 have only an after dialog.
        /// </summary>
        public static int DialogAfterBattle(int battle)
        {
            if (g.encounters[battle].state <= 0)
            {
                switch (battle)
                {
                    case 1:
                        return 2;
                    case 2:
                        return 4;
                    case 3:
                        return 6;
                    case 4:
                        return 7;
                    case 6:
                        return 15;
                    case 8:
                        return 11;
                    case 9:
                        return 13;
                    case 11:
                        return 20;
                    case 14:
                        return 35;
                    case 28:
                        return 30;
                    case 35:
                        return 37;
                    
                    case 39:
                        return 31;
                    case 43:
                        return 27;
                    case 44:
                        return 19;
                    case 55:
                        return 17;
                    case 56:
                        return 22;
                }
            }
            return 0;
        }

        /// <summary>
        /// Looks up the before-battle dialog and, only for a positive number, inserts a new
        /// StateDialog at index 0 of g.stateStack. drawstate is passed on so the dialog can paint
        /// it underneath.
        /// </summary>
        public static void DoBeforeBattle(int battle, State drawstate)
        {
            int dialogID = DialogBeforeBattle(battle);
            if (dialogID > 0)
            {
                g.stateStack.Insert(0, new StateDialog(dialogID, drawstate));
            }
        }
        /// <summary>
        /// Counterpart using the after-battle lookup; a zero result adds nothing.
        /// </summary>
        public static void DoAfterBattle(int battle, State drawstate)
        {
            int dialogID = DialogAfterBattle(battle);
            if (dialogID > 0)
            {
                g.stateStack.Insert(0, new StateDialog(dialogID, drawstate));
            }
        }

        /// <summary>
        /// Must run before any StateDialog draws, since Draw reads bg.Width and bg.Height.
        /// </summary>
        public static void Init()
        {
            bg = g.LoadImg("UI/dialog bg", false);
        }
        public override void Update()
        {
            // With no lines left, calls g.statePop(1) and returns before lines[0] is read, which
            // would throw on an empty list. A null list is treated the same way.
            if (lines == null || lines.Count == 0)
            {
                g.statePop(1);
                return;
            }

            DialogLine line = lines[0];

            // Advanced once per Update regardless of input, so the prompt keeps blinking while the
            // player waits.
            timer2 = (timer2 + 1) % timer2max;
            if (g.keys.press(Keys.Space) || g.keys.press(Keys.Enter) || g.mouse.click())
            {
                //Advance to next line, but ONLY if we've finished the current one.
                if (timer1 < CHAR_TIME * line.line.Length)
                {
                    // A press during typing reveals the whole line at once by jumping timer1 to
                    // its end value. It then returns, so the same press cannot also skip the line.
                    timer1 = CHAR_TIME * line.line.Length;
                    return;
                }

                // Removing the finished line makes the next one current. When none are left, the
                // next Update ends the dialog.
                lines.RemoveAt(0);
                // Starting below zero makes Draw show an empty box for a short gap before the next
                // line starts typing. Draw adds g.gameSpeed each frame until timer1 climbs past
                // zero.
                timer1 = -10;
            }
        }
        public override void Draw()
        {
            // Painted first so the box and text cover it.
            drawstate.Draw();

            // Draw the dialog box BG
            int x = g.bufferW / 2 - bg.Width / 2;
            // The box is centred horizontally, and its bottom sits 30 pixels above the bottom of
            // the buffer.
            int y = g.bufferH - (bg.Height + 30);
            Vector2 vec = new Vector2(x, y);

            // The box is drawn before the empty check, so it appears even when no lines remain.
            g.spriteBatch.Draw(bg, vec, Color.White);

            if (lines == null || lines.Count == 0)
                return;
            DialogLine line = lines[0];

            // Increment the timer (up to the end, for text fade out purposes)
            if (timer1 < CHAR_TIME * line.line.Length)
            {
                // Counting stops once the line is complete. Because each step is g.gameSpeed,
                // timer1 can overshoot the end value, which the >= test and Math.Min below allow
                // for.
                timer1 += g.gameSpeed;
            }

            // Timer gets iterated into negatives between lines //
            // So if it's negative, we don't need to draw yet
            if (timer1 < 0)
            {
                return;
            }

            // Draw the image if there is one
            Rectangle rect;
            // Only positive actor numbers get a portrait; actor zero shows text alone.
            if (line.actor > 0)
            {
                // The same 32 by 31 region at (16, 4) is cut from the aura, actor and eyes images.
                // The portrait is centred vertically by placing it 16 pixels above the box's
                // middle.
                rect = new Rectangle(16, 4, 32, 31);
                vec = new Vector2(x + 9, y + bg.Height / 2 - 16);
                if (line.evil)
                {
                    // The aura goes under the actor image and the eyes over it, so draw order sets
                    // the layering.
                    g.spriteBatch.Draw(Actor.evilAura, vec, rect, Color.White);
                }
                g.spriteBatch.Draw(Actor.getImg(line.actor), vec, rect, Color.White);
                // Actors 54 and 59 keep the aura but skip the eyes layer.
                if (line.evil && line.actor != 54 && line.actor != 59)
                {
                    g.spriteBatch.Draw(Actor.evilEyes, vec, rect, Color.White);
                }
            }

            // One character shows from timer1 zero, then one more every CHAR_TIME units: timer1 10
            // gives 10 / 4 + 1 = 3 characters. The cap at the line length keeps Substring in
            // range.
            int numchars = Math.Min(line.line.Length, timer1 / CHAR_TIME + 1);

            vec = new Vector2(x + 46, y + 10);
            g.spriteBatch.DrawString(g.font, line.line.Substring(0, numchars), vec, Color.Black);

            // The prompt appears only after the whole line is shown, alternating images on the
            // timer2 cycle.
            if (timer1 >= CHAR_TIME * line.line.Length)
            {
                vec = new Vector2(x + bg.Width - 20, y + bg.Height - 20);

                if (timer2 < 16)
                {
                    g.spriteBatch.Draw(g.imgs.lclick1, vec, Color.White);
                }
                else
                {
                    g.spriteBatch.Draw(g.imgs.lclick2, vec, Color.White);
                }
            }
        }
    }
}
