/*
 * Runs one tactical battle as a per-frame state machine. Each Update first copies nState into
 * state, then the branch for that state does its work and picks the next state, often by way of
 * ReCenterActor with targetState. Players act through the action-menu handlers (evMove, evGuard,
 * evMeditate, evAttackClicked) and through mouse picking in GetIsoCoords. AI actors get a plan
 * from a background thread, and AIExecutePlan carries out its steps one at a time. An attack is
 * cast on a clone of the game state, and ResolveAttack walks that clone actor by actor, comparing
 * each with the live state to show effects, add summons or remove the dead. Draw reads the same
 * fields (state, timers, camera offsets, selActor, affects) to render the map, info boxes, costs
 * and floating text, so the return fields must be set before entering the states that read them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
namespace Tactics
{
	 /// <summary>
	 /// Battle screen held on g.stateStack. All battle progress lives in instance fields, while the
	 /// UI textures are static and come from init.
	 /// </summary>
	 class StateBattle : State
	 {
		  /// <summary>
		  /// AP that Guard costs. It is checked both by the menu colouring and by evGuard.
		  /// </summary>
		  public static int BLOCK_COST = 2;
		  /// <summary>
		  /// MP gained per remaining AP when meditating. For example, 3 AP left gives adjMP(15),
		  /// while the shown "+N MP" text is capped at the MP still missing.
		  /// </summary>
		  public static int MP_FROM_MED = 5;
		  /// <summary>
		  /// Phases of the state machine. None is the default value and also marks "no remembered
		  /// action" in prevActionState.
		  /// </summary>
		  private enum BattleState
		  {
				None = 0,
				SelectAction,
				SelectMovement,
				ConfirmBlock,
				ConfirmMeditate,
				SelectAttack,
				SelectTarget,
				Animate,
				Scroll,
				ReCenterActor,
				MoveActor,
				NextActor,
				NextTurn,
				AIExecutePlan,
				ResolveAttack,
				ShowAffects,
				ShowAttack,
				KillActor,
				AIShowRange,
				AIShowTarget
		  }

		  /// <summary>
		  /// state is the phase handled this frame and lState the one handled last frame. Branches
		  /// test lState != state to detect their first frame and run one-time setup there.
		  /// </summary>
		  private BattleState state;
		  private BattleState lState;
		  /// <summary>
		  /// Next phase, applied only at the top of the next Update, so at most one transition
		  /// happens per frame.
		  /// </summary>
		  private BattleState nState;

		  /// <summary>
		  /// Read by both ReCenterActor and Scroll when their timer reaches zero.
		  /// </summary>
		  private BattleState targetState; // state to move to if the state requires a delay ex: ReCenter->targetState

		  private BattleState affectsRet; //returns after showing affects
		  private BattleState showAttackRet; //returnes to after showing attack
		  private BattleState moveRet; //returns after moving an actor. If more AP than 0, go to this, if ap is zero, go to NextActor
		  private BattleState afterAttackComplete; //when done attacking, go here

		  private string lblAttackA;
		  private string lblAttackB;
		  private string lblAttackX;
		  private string lblAttackY;

		  private Color colorA;
		  private Color colorB;
		  private Color colorX;
		  private Color colorY;

		  private string lblMP;
		  private string lblAP;


		  Actor selActor; // AI actor or selected actor
		  /// <summary>
		  /// uid of the caster, saved on the first ResolveAttack frame. selActor is reassigned to
		  /// each affected actor while effects are shown, and this uid restores the caster
		  /// afterwards.
		  /// </summary>
		  string backupActorUID;
		  Attack.Type selAttack; // AI attack or selected attack
		  /// <summary>
		  /// timer1 and timer2 drop by g.gameSpeed each Update and stop at 0. timerMax keeps
		  /// timer1's start value so camera slides can use the fraction (timerMax - timer1) /
		  /// timerMax, which runs from 0 to 1.
		  /// </summary>
		  int timer1;
		  int timer2;
		  int timerMax;
		  /// <summary>
		  /// Tile the camera is centred on. MoveActor also uses it as the moving actor's current
		  /// tile.
		  /// </summary>
		  int centerX;
		  int centerY;
		  /// <summary>
		  /// Destination tile of a move, or the tile an attack is aimed at.
		  /// </summary>
		  int targetX;
		  int targetY;
		  /// <summary>
		  /// Tile the camera slides toward. Scroll, ReCenterActor and MoveActor copy it into
		  /// centerX/centerY when their timer finishes.
		  /// </summary>
		  int scrollTargetX;
		  int scrollTargetY;
		  /// <summary>
		  /// Fractional camera offsets in tiles. Update zeroes them every frame and recomputes them
		  /// only in the sliding states, so they never carry over between frames.
		  /// </summary>
		  float cameraOffX;
		  float cameraOffY;
		  float cameraOffZ;
		  int screenoffX; //moves camera around
		  /// <summary>
		  /// Pixel offsets built up by mouse dragging. ReCenterActor eases them back to zero.
		  /// </summary>
		  int screenoffY;

		  float backupCameraX;
		  float backupCameraY;
		  float backupCameraZ;

		  int turnCount;

		  bool showAttack;
		  /// <summary>
		  /// Clone of g.gs taken on the first Animate frame. The attack is cast on this clone, and
		  /// ResolveAttack compares it with the live state to find what changed.
		  /// </summary>
		  private GameState backupState;
		  /// <summary>
		  /// Works as a queue: index 0 is the text on screen, and ShowAffects or ShowAttack removes
		  /// it each time timer1 runs out.
		  /// </summary>
		  private List<string> affects; //"Heals 4 HP", "Poisoned", "Resist, Poisoned", "Paralyzed", etc.
		  /// <summary>
		  /// Created on the first Animate frame and set to null once isDone.
		  /// </summary>
		  Animation animation;
		  /// <summary>
		  /// Planner run on threadAI. While ai is non-null, kickOffAI starts nothing, so callers
		  /// set ai to null first when they want a fresh plan.
		  /// </summary>
		  AI ai;
		  Thread threadAI;
		  /// <summary>
		  /// True when the last AI step carried out was a move. It is handed to the next AI as
		  /// lastMove.
		  /// </summary>
		  bool aiMoveLast;
		  /// <summary>
		  /// Counts down by one per Update regardless of game speed. Draw shows "Thinking" only
		  /// once it reaches zero.
		  /// </summary>
		  int aiTimer;

		  /// <summary>
		  /// Player whose actor acts now, and the player before. When they differ, NextActor holds
		  /// so Draw can show a turn banner.
		  /// </summary>
		  int activeplayer;
		  int lastPlayer;

		  bool multiplayer;

		  int RBCount;

		  bool finished;

		  /// <summary>
		  /// Index into g.musicBattle, picked at random in begin.
		  /// </summary>
		  int musicTrack;

		  /// <summary>
		  /// Set in Draw, so Update sees the value from the previous frame.
		  /// </summary>
		  private bool holdingRightButton; //True if the space key or the right mouse button is held
		  private bool showAttackDesc;
		  /// <summary>
		  /// Set by evPause and cleared by SwitchTo. While it is true, Update returns before
		  /// handling any input or timers.
		  /// </summary>
		  private bool paused;
		  private string debugtext;

		  /// <summary>
		  /// Last player action: actor, state and attack. When the same actor is back in a
		  /// selection state, the menu reopens in that mode, such as movement or the same attack's
		  /// targeting.
		  /// </summary>
		  private Actor prevActionActor;
		  private BattleState prevActionState;
		  private Attack.Type prevActionAttack;

		  /// <summary>
		  /// Always-present controls: the Menu button and its popup.
		  /// </summary>
		  ControlArray controls;
		  CMenu mnuMenu;
		  CMenuItem mnuPause;
		  CMenuItem mnuHelp;
		  CMenuItem mnuQuit;
		  CMenuItem mnuRestart;
		  CMenuToggleItem mnuSpeed;
		  CMenuToggleItem mnuDetails;
		  CMenuToggleItem mnuMusic;
		  CMenuToggleItem mnuMute;
		  /// <summary>
		  /// Action menu for selActor. Update sets it to null on every state change and rebuilds it
		  /// in the selection states.
		  /// </summary>
		  CMenu mnuActions;

		  /// <summary>
		  /// Turns a float actor position into a tile index. Math.Round rounds halves to the even
		  /// number, so 2.5 gives 2 and 3.5 gives 4.
		  /// </summary>
		  int round(float x)
		  {
				return (int)Math.Round(x);
		  }

		  /// <summary>
		  /// actors holds one id array per team, and ai[i] marks team i as computer-controlled.
		  /// Team i is placed on map slot i + 1, with a negative player number (-i - 1) when
		  /// AI-controlled and a positive one (i + 1) otherwise. The camera then starts on the
		  /// owner-1 actors' summed positions divided by the encounter's maxActors.
		  /// </summary>
		  public StateBattle(List<int[]> actors, bool multiplayer, bool[] ai)
		  {
				// Must run first: begin loads g.map, which placePlayers scans.
				this.begin(g.currEncounter.battles[g.currBattle].id);
				List<Actor> temp = new List<Actor>();
				this.multiplayer = multiplayer;

				// Holding M and W while the battle is created puts every team under AI control.
				bool cheat = g.keys.held(Keys.M) && g.keys.held(Keys.W);
				for (int i = 0; i < actors.Count; i++)
				{
					 if (ai[i] || cheat)
					 {
						  // The first AI team gets -1, the second -2. placePlayers uses the
						  // absolute value to find the placement tiles.
						  placePlayers(ref temp, -i - 1, actors[i]);
					 }
					 else
					 {
						  placePlayers(ref temp, i + 1, actors[i]);
					 }
				}
				// Overrides the map-centre default set by begin.
				centerX = 0;
				centerY = 0;

				foreach (Actor act in temp)
				{
					 if (act.owner == 1)
					 {
						  centerX += act.ix;
						  centerY += act.iy;
					 }
				}
				// Integer division. For example, owner-1 actors at x 3 and 5 with maxActors 2 give
				// centerX 4.
				centerX /= g.currEncounter.maxActors;
				centerY /= g.currEncounter.maxActors;
				// The live state. Every later lookup and change goes through g.gs.
				g.gs = new GameState(temp);

				finished = false;

				// Clears selection and highlights that may remain on the map object.
				g.map.selectedActor = null;
				g.map.highlight1 = null;
				g.map.highlight2 = null;
				g.map.highlight3 = null;
				g.map.resetCursor();

				aiTimer = 0;
				debugtext = "";

				// No remembered action yet, so the first menu opens normally.
				prevActionActor = null;
				prevActionAttack = Attack.Type.None;
				prevActionState = BattleState.None;

				//Setup menus

				CButton menuButton = new CButton(8, 0, "Menu");
				// Bottom-left corner with an 8 px margin.
				menuButton.y = g.bufferH - menuButton.h - 8;
				menuButton.Clicked += new ClickedHandler(evMenu);
				menuButton.AddKeyHandler(Keys.M);
				mnuMenu = new CMenu(0, 0);
			   
				mnuQuit = new CMenuItem("Exit to Map");
				mnuRestart = new CMenuItem("Restart");

				mnuMute = new CMenuToggleItem("Mute", false);
				mnuMusic = new CMenuToggleItem("Music", false);
				mnuSpeed = new CMenuToggleItem("Double Speed", false);
				mnuDetails = new CMenuToggleItem("Show Details", false);

				mnuHelp = new CMenuItem("Help");
				mnuPause = new CMenuItem("Pause");

				mnuMenu.ClickedOff += new ClickedHandler(this.evHideMenu);
				mnuQuit.Clicked += new MenuItemClickedHandler(this.evExit);
				mnuRestart.Clicked += new MenuItemClickedHandler(this.evRestart);
				mnuMute.Toggled += new MenuItemClickedHandler(this.evMute);
				mnuMute.Untoggled += new MenuItemClickedHandler(this.evUnmute);
				mnuMusic.Toggled += new MenuItemClickedHandler(this.evPlayMusic);
				mnuMusic.Untoggled += new MenuItemClickedHandler(this.evStopMusic);
				mnuSpeed.Toggled += new MenuItemClickedHandler(this.evFaster);
				mnuSpeed.Untoggled += new MenuItemClickedHandler(this.evSlower);
				mnuHelp.Clicked += new MenuItemClickedHandler(this.evHelp);
				mnuPause.Clicked += new MenuItemClickedHandler(this.evPause);
				mnuDetails.Toggled += new MenuItemClickedHandler(this.evShowDetails);
				mnuDetails.Untoggled += new MenuItemClickedHandler(this.evHideDetails);

				// Initial toggle states follow the global settings.
				mnuMute.Toggle = g.Mute;
				mnuMusic.Toggle = !g.muteMusic;
				mnuSpeed.Toggle = g.gameSpeed != 1;
				mnuDetails.Toggle = g.lockActorDetails;

				mnuMenu.w = 100;
				// Exit and Restart are offered only when the encounter id is above 1 or its state
				// is above 0.
				if (g.currEncounter.id > 1 || g.currEncounter.state > 0)
				{
					 mnuMenu.Add(mnuQuit);
					 mnuMenu.Add(mnuRestart);
				}
				mnuMenu.Add(mnuMute);
				mnuMenu.Add(mnuMusic);
				mnuMenu.Add(mnuSpeed);
				mnuMenu.Add(mnuDetails);
				mnuMenu.Add(mnuHelp);
				mnuMenu.Add(mnuPause);
				mnuMenu.visible = false;
				// Opens upward, directly above the Menu button.
				mnuMenu.y = menuButton.y - mnuMenu.h;
				mnuMenu.x = menuButton.x;


				controls = new ControlArray();
				controls.Add(menuButton);
				controls.Add(mnuMenu);
		  }

		  /// <summary>
		  /// Records the preference and silences MediaPlayer. Any exception from MediaPlayer is
		  /// ignored, so the toggle still takes effect.
		  /// </summary>
		  private void evStopMusic()
		  {
				g.muteMusic = true;
				try
				{
					 MediaPlayer.Volume = 0.0f;
				}
				catch
				{
				}
		  }
		  /// <summary>
		  /// Turns music back on only if the global mute is off. Volume is 0.7 times the configured
		  /// music volume, so a setting of 0.5 gives 0.35.
		  /// </summary>
		  private void evPlayMusic()
		  {
				g.muteMusic = false;
				if (!g.Mute)
				{
					 try
					 {
						  MediaPlayer.Volume = 0.7f * g.config.GetNum(Config.MUSIC_VOLUME);
					 }
					 catch
					 {
					 }
				}
		  }
		  private void evUnmute()
		  {
				g.Mute = false;
		  }
		  private void evMute()
		  {
				g.Mute = true;
		  }
		  private void evRestart()
		  {
				// Asks first. cbRestart runs on Yes and cbCancel, which does nothing, on No.
				g.statePush(StateMessageBox.CreateYesNo("Are you sure you want to_return to the character_select? Any progress in this_battle will be lost.", new MsgBoxCallback(cbRestart), new MsgBoxCallback(cbCancel)));
		  }
		  /// <summary>
		  /// Restores the map music and pops two states off the stack.
		  /// </summary>
		  private void cbRestart()
		  {
				g.PlayMusic(g.musicMap, true, 0.4f);
				g.statePop(2);
		  }
		  private void cbCancel() { }
		  /// <summary>
		  /// gameSpeed is the step by which the timers count down, so a value of 2 halves most
		  /// waits.
		  /// </summary>
		  private void evSlower()
		  {
				g.gameSpeed = 1;
		  }
		  private void evFaster()
		  {
				g.gameSpeed = 2;
		  }
		  private void evShowDetails()
		  {
				g.lockActorDetails = true;
		  }
		  private void evHideDetails()
		  {
				g.lockActorDetails = false;
		  }
		  private void evHideMenu()
		  {
				this.mnuMenu.visible = false;
		  }
		  /// <summary>
		  /// Puts a pause screen at the front of g.stateStack and freezes Update until SwitchTo
		  /// clears paused.
		  /// </summary>
		  private void evPause()
		  {
				g.stateStack.Insert(0, new StatePause());
				paused = true;
		  }
		  private void evHelp()
		  {
				// Puts the help screen at the front of g.stateStack without pausing.
				g.stateStack.Insert(0, new StateHelp());
		  }
		  private void evExit()
		  {
				// Reads entry 3 of g.stateStack, so the stack must hold at least four states when
				// this runs.
				g.statePush(StateMessageBox.CreateYesNo("Are you sure you want to_return to the map? Any_progress in this battle_will be lost.", g.stateStack[3], this));
		  }
		  private void evMenu()
		  {
				this.mnuMenu.visible = !this.mnuMenu.visible;
		  }
		  /// <summary>
		  /// Builds the menu at 0,0 first because its size is known only after the items are added,
		  /// then anchors it to the bottom-right corner with an 8 px margin.
		  /// </summary>
		  private CMenu MakeAttackMenu(Actor act)
		  {
				CMenu menu = MakeAttackMenu(act, 0, 0);
				menu.x = g.bufferW - menu.w - 8;
				menu.y = g.bufferH - menu.h - 8;
				return menu;
		  }
		  /// <summary>
		  /// Item order sets the numOver indices that Update and Draw rely on: 0 Move, 1 Meditate,
		  /// 2 Guard, 3 spacer, 4 to 7 attack slots 0 to 3, so slot = numOver - 4. Unaffordable
		  /// items are only coloured dark red; the handlers check the costs again.
		  /// </summary>
		  private CMenu MakeAttackMenu(Actor act, int x, int y)
		  {
				CMenu mnu = new CMenu(x, y);
				CMenuItem Move = new CMenuItem("Move");
				Move.Clicked += new MenuItemClickedHandler(this.evMove);
				Move.AddKeyHandler(Keys.NumPad1);
				Move.AddKeyHandler(Keys.D1);
				// Move is marked unusable while the actor is Stuck, and evMove refuses it.
				if (selActor.status == StatusEffect.Stuck)
				{
					 Move.color = new Color(111, 22, 30);
				}
				mnu.Add(Move);
				CMenuItem Meditate = new CMenuItem("Meditate");
				Meditate.Clicked += new MenuItemClickedHandler(this.evMeditate);
				Meditate.AddKeyHandler(Keys.NumPad2);
				Meditate.AddKeyHandler(Keys.D2);
				mnu.Add(Meditate);
				CMenuItem Guard = new CMenuItem("Guard");
				Guard.Clicked += new MenuItemClickedHandler(this.evGuard);
				Guard.AddKeyHandler(Keys.NumPad3);
				Guard.AddKeyHandler(Keys.D3);

				if (selActor.ap < StateBattle.BLOCK_COST)
				{
					 Guard.color = new Color(111, 22, 30);
				}
				mnu.Add(Guard);

				mnu.Add(new CMenuSpacer());

				// Attack slots answer to keys 4 to 7 on both the number pad and the top row.
				Keys[] keys1 = new Keys[] { Keys.NumPad4, Keys.NumPad5, Keys.NumPad6, Keys.NumPad7 };
				Keys[] keys2 = new Keys[] { Keys.D4, Keys.D5, Keys.D6, Keys.D7 };
				for (int i = 0; i < 4; i++)
				{
					 // The slot index i comes back as the message argument of evAttackClicked.
					 CMenuMessageItem item = new CMenuMessageItem(Attack.name(act.getAttack(i)), i);
					 if (Attack.apUsed(act.getAttack(i)) > selActor.ap)
					 {
						  item.color = new Color(111, 22, 30);
					 }
					 else if (Attack.mpUsed(act.getAttack(i)) > selActor.mp)
					 {
						  item.color = new Color(111, 22, 30);
					 }
					 item.Clicked += new MenuItemClickedMessageHandler(this.evAttackClicked);
					 item.AddKeyHandler(keys1[i]);
					 item.AddKeyHandler(keys2[i]);
					 mnu.Add(item);
				}
				return mnu;
		  }

		  /// <summary>
		  /// In a selection state, a self-targeting attack is paid for and queued straight away:
		  /// recenter, show its name, animate, then return to SelectAction if AP is left. Any other
		  /// attack, or any call outside those states, only switches to SelectTarget through
		  /// ReCenterActor. There the cost is charged once a tile is confirmed.
		  /// </summary>
		  private void evAttackClicked(int message)
		  {
				if (state == BattleState.SelectTarget || state == BattleState.SelectAction || state == BattleState.SelectMovement || state == BattleState.SelectAttack)
				{
					 {
						  selAttack = selActor.getAttack(message);
						  if (Attack.selfTarget(selAttack))
						  {
								// Both costs must be affordable before either is spent. Otherwise
								// a halt sound plays and nothing changes.
								if (selActor.ap >= Attack.apUsed(selAttack) && selActor.mp >= Attack.mpUsed(selAttack))
								{
									 selActor.adjAP(-Attack.apUsed(selAttack));
									 selActor.adjMP(-Attack.mpUsed(selAttack));
									 g.PlaySound(g.tick, 0.5f);
									 g.map.resetCursor();
									 nState = BattleState.ReCenterActor;
									 targetState = BattleState.ShowAttack;
									 affects = new List<string>();
									 affects.Add(Attack.name(selAttack));
									 showAttackRet = BattleState.Animate;
									 afterAttackComplete = BattleState.SelectAction;
									 // A self-targeted attack is aimed at the caster's own tile.
									 targetX = selActor.ix;
									 targetY = selActor.iy;
									 showAttackDesc = false;

									 // If the same actor is given the menu again, it reopens in
									 // SelectTarget with this attack.
									 prevActionActor = selActor;
									 prevActionAttack = selAttack;
									 prevActionState = BattleState.SelectTarget;
								}
								else
								{
									 g.PlaySound(g.halt, 1.0f);
								}
								return;
						  }
					 }
				}

				nState = BattleState.ReCenterActor;
				targetState = BattleState.SelectTarget;
				selAttack = selActor.getAttack(message);
		  }

		  /// <summary>
		  /// Spends BLOCK_COST AP, sets the Defense buff with buffLeft 0 and shows "Defend".
		  /// Afterwards it returns to SelectAction if AP remains, otherwise to NextActor. For
		  /// example, 3 AP leaves 1 and the actor acts again, while 2 AP leaves 0 and ends its
		  /// turn.
		  /// </summary>
		  private void evGuard()
		  {
				if (selActor.ap < StateBattle.BLOCK_COST)
				{
					 g.PlaySound(g.halt, 1.0f);
					 return;
				}
				selActor.ap -= StateBattle.BLOCK_COST;
				selActor.buff = Buff.Defense;
				selActor.buffLeft = 0;
				g.map.resetCursor();
				nState = BattleState.ReCenterActor;
				targetState = BattleState.ShowAttack;
				affects = new List<string>();
				affects.Add("Defend");
				if (selActor.ap > 0)
				{
					 showAttackRet = BattleState.SelectAction;
				}
				else
				{
					 showAttackRet = BattleState.NextActor;
				}
		  }

		  /// <summary>
		  /// Turns all remaining AP into MP and always ends the turn. With 3 AP and 10 of 20 MP,
		  /// the text is "+10 MP" (the lesser of 15 and 10) and adjMP(15) is called. The "+MP" line
		  /// is left out when MP is already full. The text is built before adjMP and the AP reset
		  /// because it needs the old values.
		  /// </summary>
		  private void evMeditate()
		  {
				g.map.resetCursor();
				nState = BattleState.ReCenterActor;
				targetState = BattleState.ShowAttack;
				affects = new List<string>();
				affects.Add("Meditate");
				if (selActor.maxmp() > selActor.mp)
				{
					 affects.Add("+" + Math.Min((selActor.ap * StateBattle.MP_FROM_MED), (selActor.maxmp() - selActor.mp)) + " MP");
				}
				selActor.adjMP(selActor.ap * StateBattle.MP_FROM_MED);
				selActor.ap = 0;
				showAttackRet = BattleState.NextActor;
		  }

		  private void evMove()
		  {
				// A Stuck actor cannot open movement selection.
				if (selActor.status == StatusEffect.Stuck)
				{
					 g.PlaySound(g.halt, 1.0f);
					 return;
				}
				nState = BattleState.ReCenterActor;
				targetState = BattleState.SelectMovement;
		  }

		  /// <summary>
		  /// Shuffles ids in place, which changes the caller's array, then scans the map column by
		  /// column. Each tile whose actorPlacement equals |player| gets the next id until the ids
		  /// run out, so extra tiles stay empty and extra ids are not placed. Any |player| above 2
		  /// is placed on its own slot's tiles but given player -2, so player 3 becomes -2.
		  /// </summary>
		  private void placePlayers(ref List<Actor> temp, int player, int[] ids)
		  {
				int actualPlayer = player;
				for (int i = 0; i < ids.Count(); i++ )
				{
					 int rand = g.rand.Next(ids.Count());
					 int swap = ids[rand];
					 ids[rand] = ids[i];
					 ids[i] = swap;
				}
				int index = 0;
				if (Math.Abs(actualPlayer) > 2)
				{
					 actualPlayer = -2;
				}
				for (int x = 0; x < g.map.w; x++)
				{
					 for (int y = 0; y < g.map.h; y++)
					 {
						  if (g.map.actorPlacement[x, y] == Math.Abs(player) && index < ids.Count())
						  {
								temp.Add(new Actor(ids[index++], x, y, actualPlayer));
						  }
					 }
				}
		  }

		  /// <summary>
		  /// Loads the shared UI textures. This must run once before any battle is drawn.
		  /// </summary>
		  static public void init()
		  {
				buttonsUI = g.LoadImg("UI/buttons");
				bgButtonsUI = g.LoadImg("UI/buttons bg");
				pixel = g.LoadImg("UI/pixel2");
				RBumper = g.LoadImg("UI/RB");
				LBumper = g.LoadImg("UI/LB");
				infobox = g.LoadImg("UI/infobox");
		  }

		  /// <summary>
		  /// Starts in NextTurn, so the first Update opens turn 1. It also takes the current
		  /// battle's map, centres the camera on it and starts a random battle track.
		  /// </summary>
		  private void begin(int id)
		  {
				turnCount = 0;
				nState = BattleState.NextTurn;
				g.map = g.currEncounter.battles[g.currBattle].map;
				centerX = g.map.w / 2;
				centerY = g.map.h / 2;
				aiMoveLast = false;
				musicTrack = g.rand.Next(g.musicBattle.Length);

				g.PlayMusic(g.musicBattle[musicTrack], true, 0.7f);
				RBCount = 5000;
				cameraOffZ = 0;
		  }
		  /// <summary>
		  /// Starts a planning thread only when ai is null. The main thread then polls ai.done, and
		  /// AIExecutePlan joins the thread before reading ai.plan. The barrier makes the lastMove
		  /// value set here visible before the thread starts.
		  /// </summary>
		  private void kickOffAI(Actor act)
		  {
				if (ai == null)
				{
					 ai = new AI(act);
					 ai.lastMove = aiMoveLast;
					 Thread.MemoryBarrier();
					 threadAI = new Thread(new ThreadStart(ai.CreatePlan));
					 threadAI.Start();
				}
		  }

		  /// <summary>
		  /// Clears paused so Update runs again.
		  /// </summary>
		  public override void SwitchTo()
		  {
				this.paused = false;
		  }

		  /// <summary>
		  /// Picks a tile with no restriction mask.
		  /// </summary>
		  public bool GetIsoCoords(out int x, out int y)
		  {
				bool[,] restrict = null;
				return GetIsoCoords(out x, out y, ref restrict);
		  }
		  /// <summary>
		  /// Maps the mouse position to a tile. It first undoes the buffer centre, the camera
		  /// centre, the camera lift (height × 16 + cameraOffZ) and the drag offsets. It then walks
		  /// from the far column toward column 0 and tests the nearest candidate tiles, so the
		  /// first hit found is the one drawn in front. Tiles false in restrict are skipped. A miss
		  /// returns false with -1, -1.
		  /// </summary>
		  public bool GetIsoCoords(out int x, out int y, ref bool[,] restrict)
		  {
				int screenPosX = g.mouse.x;
				int screenPosY = g.mouse.y;
				int cameraLift = g.map.height(centerX, centerY) * 16 + (int)cameraOffZ;
				bool result = false;

				int cameraX = g.isoX(centerX + cameraOffX, centerY + cameraOffY, 0) + screenoffX;
				int cameraY = g.isoY(centerX + cameraOffX, centerY + cameraOffY, 0) - cameraLift + screenoffY;

				screenPosX -= (g.bufferW / 2) - cameraX;
				screenPosY -= ((g.bufferH / 2) - cameraY) + 32;

				g.mouse.rClick();
				// Tiles with equal x − y share a screen column at 32 px per step. This estimates
				// the row that matches column w - 1 under the cursor, and the loop lowers i and
				// yAdj together to stay on that diagonal.
				int yAdj = -(screenPosX - 32 * (g.map.w - 1)) / 32 + 1;
				for (int i = g.map.w - 1; i >= 0; i--)
				{
					 // Also tests the row behind, because the cursor can fall where two
					 // neighbouring tiles overlap on screen.
					 for (int behind = 0; behind < 2; behind++)
					 {

						  int tileX = i;
						  int tileY = yAdj - behind;

						  // Guesses the height level under the cursor: each step in x, in y and in
						  // height moves the screen by 16 px.
						  int height = -(screenPosY - 16 * tileX - 16 * tileY) / 16 + 1;

						  if (tileX >= 0 && tileX < g.map.w && tileY >= 0 && tileY < g.map.h && g.map.targetable(tileX, tileY))
						  {
								if (restrict != null && !restrict[tileX, tileY])
								{
									 continue;
								}

								int mapHeight = g.map.height(tileX, tileY);
								if (mapHeight == height)
								{
									 int rx = g.isoX(tileX, tileY, height);
									 int ry = g.isoY(tileX, tileY, height) + 16;
									 // The two tests keep the point below both upper edges of the
									 // tile's top diamond, whose edges slope by one half.
									 if (screenPosY - ry > -(screenPosX - rx) / 2 - 16)
									 {
										  if (screenPosY - ry > (screenPosX - rx) / 2 - 16)
										  {
												result = true;
										  }
									 }

								}
								else if (mapHeight > height && height > 0)
								{
									 result = true;
								}
								// An actor adds two height levels of clickable area within 24 px
								// of the tile centre. At exactly height + 2 the looser diamond
								// test with margin 10 applies, and below that any level counts.
								if (!result && g.gs.getActorID(tileX, tileY) >= 0)
								{
									 int rx = g.isoX(tileX, tileY, height);
									 int ry = g.isoY(tileX, tileY, height) + 16;
									 if (screenPosX - rx < 24 && screenPosX - rx > -24)
									 {
										  if (mapHeight + 2 == height)
										  {
												if (screenPosY - ry > -(screenPosX - rx) / 2 - 10 && screenPosY - ry > (screenPosX - rx) / 2 - 10)
												{
													 result = true;
												}
										  }
										  else if (mapHeight + 2 > height && height > 0)
										  {
												result = true;
										  }
									 }
								}
								if (result)
								{
									 x = tileX;
									 y = tileY;
									 return true;
								}
						  }
					 }
					 yAdj--;
				}

				x = -1;
				y = -1;
				return false;
		  }

		  /// <summary>
		  /// Each frame: update the UI and timers, apply nState, reset the camera offsets, then run
		  /// exactly one state branch. The many early returns end the frame's logic, so code
		  /// further down runs only when no earlier branch returned.
		  /// </summary>
		  public override void Update()
		  {
				Heading d;
				int cx = 0;
				int cy = 0;

				debugtext = "";
				if (RBCount > 0)
				{
					 RBCount--;
				}

				if (RBCount > 100 && holdingRightButton)
				{
					 RBCount -= 100;
				}

				// Returning before controls.Update means no input is taken and the timers freeze
				// while paused.
				if (paused)
				{
					 return;
				}

				controls.Update();

				if (mnuActions != null)
				{
					 mnuActions.Update();
				}

				// P pauses unless the mouse was already taken by the UI this frame.
				if (!g.mouse.handled && g.keys.press(Keys.P))
				{
					 this.evPause();
				}

				// Clamped at zero. At double speed a 60-tick wait lasts 30 frames.
				timer1 = Math.Max(timer1 - g.gameSpeed, 0);
				timer2 = Math.Max(timer2 - g.gameSpeed, 0);
				if (aiTimer > 0)
				{
					 aiTimer--;
				}

				lState = state;
				state = nState;
				cameraOffX = 0;
				cameraOffY = 0;
				cameraOffZ = 0;

				// A new state throws away the action menu so the selection block rebuilds it.
				if (lState != state)
				{
					 this.mnuActions = null;
				}

				showAttack = false;
				// The labels are kept while the camera scrolls and cleared in every other state.
				if (state != BattleState.Scroll)
				{
					 lblAttackA = "";
					 lblAttackB = "";
					 lblAttackX = "";
					 lblAttackY = "";
					 lblAP = "";
					 lblMP = "";
					 colorA = Color.Black;
					 colorB = Color.Black;
					 colorX = Color.Black;
					 colorY = Color.Black;
				}

				// Shared handling for the selection states. It does nothing while the UI holds the
				// mouse.
				if (state == BattleState.SelectAction || state == BattleState.SelectMovement || state == BattleState.SelectAttack || state == BattleState.SelectTarget)
				{
					 if (g.mouse.handled)
					 {
						  return;
					 }
					 // When the menu is rebuilt for the actor that made the last action, both
					 // state and nState jump straight to that action's state, so no frame is spent
					 // in SelectAction. For example, after a move the actor is back in
					 // SelectMovement. The remembered action is then cleared so it applies only
					 // once.
					 if (this.lState != this.state || this.mnuActions == null)
					 {
						  this.mnuActions = this.MakeAttackMenu(this.selActor);

						  if (this.prevActionActor == this.selActor)
						  {
								this.nState = this.prevActionState;
								this.state = this.prevActionState;
								if (this.state == BattleState.SelectTarget)
								{
									 this.selAttack = this.prevActionAttack;
								}
						  }
						  this.prevActionActor = null;
						  this.prevActionAttack = Attack.Type.None;
						  this.prevActionState = BattleState.None;
					 }

					 // Right-drag, or left-drag not taken by the UI, pans the view by the mouse
					 // movement.
					 if (g.mouse.rHeld() || (!g.mouse.handled && g.mouse.held()))
					 {
						  screenoffX -= g.mouse.dx;
						  screenoffY -= g.mouse.dy;
					 }

					 if (GetIsoCoords(out cx, out cy))
					 {
						  debugtext = "X: " + cx + ", Y: " + cy;
					 }

					 // Hovering the menu previews the item's area and returns, so map clicks are
					 // ignored meanwhile. 0 shows walkable tiles, 1 and 2 mark the actor's tile,
					 // and attack slots show range, magnet tiles and, for self-targeted attacks,
					 // the effect area. The spacer (3) is not a message item and shows nothing.
					 if (this.mnuActions.mouseover)
					 {
						  Attack.Type focus = Attack.Type.None;
						  switch (this.mnuActions.numOver)
						  {
								case 0:
									 {
										  if (selActor.status != StatusEffect.Stuck)
										  {
												g.map.highlight1 = Attack.walkable(selActor.ap, (int)this.selActor.x, (int)this.selActor.y, g.gs);
												g.map.highlight2 = null;
												g.map.highlight3 = null;
										  }
										  break;
									 }
								case 1:
								case 2:
									 {
										  g.map.highlight1 = Attack.self(this.selActor.ix, this.selActor.iy);
										  g.map.highlight2 = Attack.self(this.selActor.ix, this.selActor.iy);
										  g.map.highlight3 = null;
										  g.map.setCursor(this.selActor.ix, this.selActor.iy);
										  break;
									 }
								default:
									 {
										  if (this.mnuActions.itemOver is CMenuMessageItem)
										  {
												focus = this.selActor.getAttack(((CMenuMessageItem)this.mnuActions.itemOver).Message);
												bool[,] magnet = Attack.magnetTargets(focus, this.selActor, this.selActor.ix, this.selActor.iy, g.gs);
												g.map.highlight1 = Attack.getTargets(focus, this.selActor.ix, this.selActor.iy, g.gs);
												g.map.highlight3 = magnet;
												if (Attack.selfTarget(focus))
												{
													 g.map.highlight2 = Attack.getEffectsArea(focus, round(this.selActor.x), round(this.selActor.y), round(this.selActor.x), round(this.selActor.y));
												}
												else
												{
													 g.map.highlight2 = null;
												}
										  }
										  break;
									 }
						  }
						  return;
					 }
					 // Walkable tiles depend on the remaining AP, and the picker is limited to
					 // them. A click recenters, walks to the tile and returns to SelectAction. The
					 // actor faces the hovered tile.
					 if (state == BattleState.SelectMovement)
					 {
						  g.map.highlight1 = Attack.walkable(this.selActor.ap, (int)this.selActor.x, (int)this.selActor.y, g.gs);
						  if (GetIsoCoords(out cx, out cy, ref g.map.highlight1))
						  {
								if (g.mouse.click())
								{
									 this.nState = BattleState.ReCenterActor;
									 g.PlaySound(g.tick, 0.5f);
									 this.targetState = BattleState.MoveActor;
									 this.moveRet = BattleState.SelectAction;
									 this.targetX = cx;
									 this.targetY = cy;
									 // Remembers movement so the same actor lands back in
									 // SelectMovement after the move.
									 prevActionActor = selActor;
									 prevActionAttack = Attack.Type.None;
									 prevActionState = BattleState.SelectMovement;
								}
								this.selActor.face(new Direction(cx - this.selActor.ix, cy - this.selActor.iy));
						  }
						  g.map.setCursor(cx, cy);

						  return;
					 }
					 // Range comes from getTargets and the picker is limited to it. The effect
					 // area follows the hovered tile. A click pays the costs and goes straight to
					 // ShowAttack, then Animate, then back to SelectAction if AP remains.
					 if (this.state == BattleState.SelectTarget)
					 {
						  bool[,] magnet = Attack.magnetTargets(this.selAttack, this.selActor, this.selActor.ix, this.selActor.iy, g.gs);
						  g.map.highlight1 = Attack.getTargets(this.selAttack, this.selActor.ix, this.selActor.iy, g.gs);
						  g.map.highlight3 = magnet;
						  if (GetIsoCoords(out cx, out cy, ref g.map.highlight1))
						  {
								if (g.map.highlight1[cx, cy])
								{
									 g.map.highlight2 = Attack.getEffectsArea(this.selAttack, round(this.selActor.x), round(this.selActor.y), cx, cy);
								}
								else
								{
									 g.map.highlight2 = null;
								}
								if (g.mouse.click())
								{
									 // Both costs are checked before either is spent. Otherwise
									 // only a halt sound plays.
									 if (this.selActor.ap >= Attack.apUsed(this.selAttack) && this.selActor.mp >= Attack.mpUsed(this.selAttack))
									 {
										  this.selActor.adjAP(-Attack.apUsed(this.selAttack));
										  this.selActor.adjMP(-Attack.mpUsed(this.selAttack));
										  g.PlaySound(g.tick, 0.5f);
										  g.map.resetCursor();
										  if (cx != this.selActor.ix || cy != selActor.iy)
										  {
												this.selActor.dir = new Direction(this.centerX - this.selActor.ix, this.centerY - this.selActor.iy);
										  }
										  nState = BattleState.ShowAttack;
										  affects = new List<string>();
										  affects.Add(Attack.name(selAttack));
										  showAttackRet = BattleState.Animate;
										  afterAttackComplete = BattleState.SelectAction;
										  targetX = cx;
										  targetY = cy;
										  showAttackDesc = false;

										  prevActionActor = selActor;
										  prevActionAttack = selAttack;
										  prevActionState = BattleState.SelectTarget;
									 }
									 else
									 {
										  g.PlaySound(g.halt, 1.0f);
									 }
								}
								if (cx != this.selActor.ix || cy != this.selActor.iy)
								{
									 this.selActor.face(new Direction(cx - this.selActor.ix, cy - this.selActor.iy));
								}
						  }
						  else
						  {
								g.map.highlight2 = null;
						  }
						  g.map.setCursor(cx, cy);
						  return;
					 }
					 // Idle: the cursor sits on the actor and no area is highlighted.
					 if (this.state == BattleState.SelectAction)
					 {
						  g.map.setCursor(this.selActor.ix, this.selActor.iy);
						  g.map.highlight1 = null;
						  g.map.highlight2 = null;
						  g.map.highlight3 = null;
						  return;
					 }
				}
				else if (this.state == BattleState.Scroll)
				{
					 if (this.lState != this.state)
					 {
						  this.timer1 = this.timerMax;
					 }
					 if (this.timer1 == 0)
					 {
						  nState = targetState;
						  this.centerX = this.scrollTargetX;
						  this.centerY = this.scrollTargetY;
					 }
					 showAttack = true;
					 cameraOffX = -((float)(timerMax - timer1) * (centerX - scrollTargetX) / timerMax);
					 cameraOffY = -((float)(timerMax - timer1) * (centerY - scrollTargetY) / timerMax);
					 cameraOffZ = -((float)(timerMax - timer1) * (g.map.height(centerX, centerY) - g.map.height(scrollTargetX, scrollTargetY)) / timerMax);
					 return;
				}
				else if (this.state == BattleState.ReCenterActor)
				{
					 if (this.lState != this.state)
					 {
						  timer1 = timerMax = 16;
						  this.scrollTargetX = round(this.selActor.x);
						  this.scrollTargetY = round(this.selActor.y);
						  g.map.resetCursor();
						  g.map.highlight1 = null;
						  g.map.highlight2 = null;
						  g.map.highlight3 = null;
					 }
					 if (this.timer1 == 0)
					 {
						  nState = targetState;
						  this.centerX = this.scrollTargetX;
						  this.centerY = this.scrollTargetY;
						  screenoffX = 0;
						  screenoffY = 0;
					 }
					 this.cameraOffX = -((float)(timerMax - timer1) * (centerX - scrollTargetX) / timerMax);
					 this.cameraOffY = -((float)(timerMax - timer1) * (centerY - scrollTargetY) / timerMax);
					 this.cameraOffZ = -((float)(timerMax - timer1) * (g.map.height(centerX, centerY) - g.map.height(scrollTargetX, scrollTargetY)) / timerMax);
					 screenoffX -= screenoffX / (timer1 + 1);
					 screenoffY -= screenoffY / (timer1 + 1);
					 return;
				}
				else if (this.state == BattleState.MoveActor)
				{
					 if ((this.lState != this.state) || (timer2 == 0))
					 {
						  g.map.selectedActor = null;
						  // Only later steps commit scrollTarget. On the first frame the current
						  // centre, on the actor, is the start tile.
						  if (this.lState == this.state)
						  {
								this.centerX = scrollTargetX;
								this.centerY = scrollTargetY;
						  }
						  selActor.x = centerX;
						  selActor.y = centerY;
						  selActor.jump = 0;

						  if (centerX == this.targetX && centerY == this.targetY)
						  {
								if (selActor.ap > 0)
								{
									 nState = moveRet;
								}
								else
								{
									 nState = BattleState.NextActor;
								}
						  }
						  else
						  {
								g.PlaySound(g.tick, 0.4f);
								this.selActor.ap--;
						  }

						  // timer1 times the 8-tick hop. timer2 spaces steps 16 ticks apart, so
						  // the actor rests on each tile for the rest of the step.
						  timer1 = timerMax = 8;
						  timer2 = 16;

						  // Picks the walkable neighbour, checked in the order E, S, W, N, with
						  // the smallest walking distance to the target. map height × width stands
						  // for "none chosen yet".
						  int minDist = g.map.h * g.map.w;
						  if (g.map.canWalk(centerX, centerY, Direction.E()))
						  {
								int dist = g.distanceWalk(targetX, targetY, centerX + 1, centerY);
								if (dist < minDist)
								{
									 scrollTargetX = centerX + 1;
									 scrollTargetY = centerY;
									 minDist = dist;
								}
						  }
						  if (g.map.canWalk(centerX, centerY, Direction.S()))
						  {
								int dist = g.distanceWalk(targetX, targetY, centerX, centerY + 1);
								// Taken when nothing is chosen yet, when strictly closer, or on a
								// tie with a 50% chance.
								if (minDist == g.map.h * g.map.w || dist < minDist || (dist == minDist && g.rand.Next(2) == 0))
								{
									 scrollTargetX = centerX;
									 scrollTargetY = centerY + 1;
									 minDist = dist;
								}
						  }
						  if (g.map.canWalk(centerX, centerY, Direction.W()))
						  {
								int dist = g.distanceWalk(targetX, targetY, centerX - 1, centerY);
								if (minDist == g.map.h * g.map.w || dist < minDist || (dist == minDist && g.rand.Next(2) == 0))
								{
									 scrollTargetX = centerX - 1;
									 scrollTargetY = centerY;
									 minDist = dist;
								}
						  }
						  if (g.map.canWalk(centerX, centerY, Direction.N()))
						  {
								int dist = g.distanceWalk(targetX, targetY, centerX, centerY - 1);
								if (minDist == g.map.h * g.map.w || dist < minDist || (dist == minDist && g.rand.Next(2) == 0))
								{
									 scrollTargetX = centerX;
									 scrollTargetY = centerY - 1;
									 minDist = dist;
								}
						  }
						  // Hides the cursor by putting it at -1, -1.
						  g.map.cx = -1;
						  g.map.cy = -1;
						  g.map.highlight1 = null;
						  g.map.highlight2 = null;
						  g.map.highlight3 = null;
					 }

					 cameraOffX = -((float)(timerMax - timer1) * (centerX - scrollTargetX) / timerMax);
					 cameraOffY = -((float)(timerMax - timer1) * (centerY - scrollTargetY) / timerMax);
					 cameraOffZ = -((float)(timerMax - timer1) * (g.map.height(centerX, centerY) - g.map.height(scrollTargetX, scrollTargetY)) / timerMax);

					 // The actor is drawn between tiles using the same interpolation as the
					 // camera.
					 selActor.x = centerX + cameraOffX;
					 selActor.y = centerY + cameraOffY;

					 // Hop arc over timer1 from 8 down to 0: 0 at 8, −8 at 4, back to 0 at 0. It
					 // stays at 0 while timer2 finishes the step.
					 selActor.jump = (float)((timer1 - 4) * (timer1 - 4) * 0.5 - 8);

					 if (centerX != targetX || centerY != targetY)
					 {
						  selActor.face(new Direction(scrollTargetX - centerX, scrollTargetY - centerY));
					 }
				}
				else if (this.state == BattleState.NextActor)
				{
					 g.map.highlight1 = null;
					 g.map.highlight2 = null;
					 g.map.highlight3 = null;
					 this.mnuActions = null;
					 if (this.lState != this.state)
					 {
						  g.map.selectedActor = null;
						  if (this.selActor != null)
						  {
								this.selActor.hasGone = true;
						  }
						  this.selActor = g.gs.NextActor(this.activeplayer);
						  lastPlayer = activeplayer;
						  if (this.selActor != null)
						  {
								this.activeplayer = g.gs.activePlayer;
						  }
					 }
					 if (this.selActor == null)
					 {
						  this.nState = BattleState.NextTurn;
						  return;
					 }
					 if ((lastPlayer == activeplayer) || (lState == BattleState.NextActor && timer1 == 0))
					 {
						  // In the battle with id 1, the actor with id 70 shows "Do Nothing" and
						  // its turn passes.
						  if (g.currEncounter.battles[g.currBattle].id == 1)
						  {
								if (selActor.id == 70)
								{
									 affects = new List<string>();
									 affects.Add("Do Nothing");
									 nState = BattleState.ReCenterActor;
									 targetState = BattleState.ShowAffects;
									 affectsRet = BattleState.NextActor;
									 return;
								}
						  }

						  // A stunned actor has a 50% chance to lose the turn, which also clears
						  // the stun. Otherwise it acts with the status still set.
						  if (selActor.status == StatusEffect.Stunned && g.rand.Next(2) == 0)
						  {
								affects = new List<string>();
								affects.Add("Stunned!");
								selActor.status = StatusEffect.None;
								nState = BattleState.ReCenterActor;
								targetState = BattleState.ShowAffects;
								affectsRet = BattleState.NextActor;
								return;
						  }

						  // A negative player number means the AI controls the actor.
						  if (selActor.player < 0)
						  {
								nState = BattleState.ReCenterActor;
								targetState = BattleState.AIExecutePlan;
						  }
						  else
						  {
								nState = BattleState.ReCenterActor;
								targetState = BattleState.SelectAction;
						  }

						  // A non-null list of buff texts adds ShowAffects before the chosen
						  // target state, and ShowAffects then returns to it.
						  affects = selActor.ApplyBuffs();
						  if (affects != null)
						  {
								affectsRet = targetState;
								targetState = BattleState.ShowAffects;
						  }

						  // AI planning starts now, while the camera recenters. The kickOffAI call
						  // in AIExecutePlan then finds ai set and starts nothing new.
						  if (this.selActor.player < 0)
						  {
								ai = null;
								this.kickOffAI(selActor);
						  }
					 }
					 else if (state != lState)
					 {
						  timer1 = 119;
					 }
				}
				else if (this.state == BattleState.NextTurn)
				{
					 g.map.highlight1 = null;
					 g.map.highlight2 = null;
					 g.map.highlight3 = null;
					 if (this.lState != this.state)
					 {
						  turnCount++;
						  g.gs.nextTurn();
						  timer1 = 0;
						  selActor = null;
						  activeplayer = 0;
					 }
					 if (timer1 == 0)
					 {
						  nState = BattleState.NextActor;
						  return;
					 }
				}
				else if (this.state == BattleState.SelectAttack)
				{
					 Attack.Type atk1, atk2, atk3, atk4;
					 atk1 = atk2 = atk3 = atk4 = Attack.Type.None;
					 selActor.getAttacks(ref atk1, ref atk2, ref atk3, ref atk4);
					 lblAttackA = Attack.name(atk1);
					 lblAttackB = Attack.name(atk2);
					 lblAttackX = Attack.name(atk3);
					 lblAttackY = Attack.name(atk4);
					 if (Attack.mpUsed(atk1) > selActor.mp || Attack.apUsed(atk1) > selActor.ap)
					 {
						  colorA = Color.Maroon;
					 }
					 if (Attack.mpUsed(atk2) > selActor.mp || Attack.apUsed(atk2) > selActor.ap)
					 {
						  colorB = Color.Maroon;
					 }
					 if (Attack.mpUsed(atk3) > selActor.mp || Attack.apUsed(atk3) > selActor.ap)
					 {
						  colorX = Color.Maroon;
					 }
					 if (Attack.mpUsed(atk4) > selActor.mp || Attack.apUsed(atk4) > selActor.ap)
					 {
						  colorY = Color.Maroon;
					 }
					 if (g.player.held(Buttons.RightShoulder))
					 {
						  lblAttackA = "AP: " + Attack.apUsed(atk1) + " MP: " + Attack.mpUsed(atk1);
						  lblAttackB = "AP: " + Attack.apUsed(atk2) + " MP: " + Attack.mpUsed(atk2);
						  lblAttackX = "AP: " + Attack.apUsed(atk3) + " MP: " + Attack.mpUsed(atk3);
						  lblAttackY = "AP: " + Attack.apUsed(atk4) + " MP: " + Attack.mpUsed(atk4);
					 }
					 showAttack = true;
					 if (g.player.pressed(Buttons.A))
					 {
						  nState = BattleState.SelectTarget;
						  selAttack = atk1;
						  return;
					 }
					 if (g.player.pressed(Buttons.B))
					 {
						  nState = BattleState.SelectTarget;
						  selAttack = atk2;
						  return;
					 }
					 if (g.player.pressed(Buttons.X))
					 {
						  nState = BattleState.SelectTarget;
						  selAttack = atk3;
						  return;
					 }
					 if (g.player.pressed(Buttons.Y))
					 {
						  nState = BattleState.SelectTarget;
						  selAttack = atk4;
						  return;
					 }
					 if (g.player.pressed(Buttons.Back))
					 {
						  nState = BattleState.SelectAction;
						  g.map.resetCursor();
						  return;
					 }
				}
				else if (this.state == BattleState.SelectTarget)
				{
					 showAttackDesc = true;
					 bool[,] magnet = Attack.magnetTargets(selAttack, selActor, selActor.ix, selActor.iy, g.gs);
					 lblAttackA = Attack.name(selAttack);
					 lblAttackB = "Cancel";
					 lblAttackX = "";
					 lblAttackY = "";
					 lblAP = "" + Attack.apUsed(selAttack);
					 lblMP = "" + Attack.mpUsed(selAttack);
					 if (Attack.mpUsed(selAttack) > selActor.mp || Attack.apUsed(selAttack) > selActor.ap)
					 {
						  colorA = Color.Maroon;
					 }
					 showAttack = true;
					 if (this.lState != this.state)
					 {
						  g.map.highlight1 = Attack.getTargets(selAttack, (int)selActor.x, (int)selActor.y, g.gs);
						  g.map.highlight3 = magnet;
						  g.map.setCursor(centerX, centerY);
						  if (g.map.highlight1[centerX, centerY])
						  {
								g.map.highlight2 = Attack.getEffectsArea(selAttack, round(selActor.x), round(selActor.y), centerX, centerY);
						  }
						  else
						  {
								g.map.highlight2 = null;
						  }
						  if (magnet != null && Attack.singleOption(magnet, ref cx, ref cy) && lState == BattleState.SelectAttack)
						  {
								if (cx != centerX || cy != centerY)
								{
									 scrollTargetX = cx;
									 scrollTargetY = cy;
									 timerMax = 8 * g.gameSpeed;
									 nState = BattleState.Scroll;
									 targetState = BattleState.SelectTarget;
									 g.map.highlight2 = Attack.getEffectsArea(selAttack, round(selActor.x), round(selActor.y), cx, cy);

									 d = new Heading(centerX - cx, centerY - cy);
									 d.RotateLeft(1);
									 if (d.y == 0)
									 {
										  timerMax = 16 * g.gameSpeed;
									 }

									 g.map.setCursor(scrollTargetX, scrollTargetY);
									 return;
								}
						  }
					 }
					 if (g.player.pressed(Buttons.B) || g.player.pressed(Buttons.Back))
					 {
						  targetState = BattleState.SelectAction;
						  nState = BattleState.ReCenterActor;
						  showAttackDesc = false;
					 }
					 if (g.player.pressed(Buttons.A) && g.map.highlight1[centerX, centerY])
					 {
						  if (selActor.ap >= Attack.apUsed(selAttack) && selActor.mp >= Attack.mpUsed(selAttack))
						  {
								selActor.adjAP(-Attack.apUsed(selAttack));
								selActor.adjMP(-Attack.mpUsed(selAttack));
								g.PlaySound(g.tick, 0.5f);
								g.map.resetCursor();
								if (centerX != selActor.ix || centerY != selActor.iy)
								{
									 selActor.dir = new Direction(centerX - selActor.ix, centerY - selActor.iy);
								}
								nState = BattleState.ShowAttack;
								affects = new List<string>();
								affects.Add(Attack.name(selAttack));
								showAttackRet = BattleState.Animate;
								afterAttackComplete = BattleState.SelectAction;
								targetX = centerX;
								targetY = centerY;
								showAttackDesc = false;
						  }
						  else
						  {
								this.nState = BattleState.ReCenterActor;
								g.PlaySound(g.halt, 1.0f);
						  }
					 }

					 d = new Heading(g.player.padState);

					 if (!d.center() && d.Equals(new Heading(g.player.lastPadstate)))
					 {
						  cx = centerX;
						  cy = centerY;

						  timerMax = 8 * g.gameSpeed;

						  d.RotateRight(1);
						  if (magnet == null || g.player.held(Buttons.DPadDown) || g.player.held(Buttons.DPadLeft) || g.player.held(Buttons.DPadUp) || g.player.held(Buttons.DPadRight) || Attack.isAllFalse(magnet))
						  {
								magnet = g.map.highlight1;
						  }
						  if (g.map.moveSelection(ref cx, ref cy, d, ref magnet))
						  {
								nState = BattleState.Scroll;
								targetState = BattleState.SelectTarget;
								g.PlaySound(g.tick, 0.5f);
								scrollTargetX = cx;
								scrollTargetY = cy;
								if (g.map.highlight1[cx, cy])
								{
									 g.map.highlight2 = Attack.getEffectsArea(selAttack, round(selActor.x), round(selActor.y), cx, cy);
								}
								else
								{
									 g.map.highlight2 = null;
								}
								d = new Heading(centerX - cx, centerY - cy);
								d.RotateLeft(1);
								if (d.y == 0)
								{
									 timerMax = 16 * g.gameSpeed;
								}

								g.map.setCursor(scrollTargetX, scrollTargetY);
						  }
						  else
						  {
								scrollTargetX = cx;
								scrollTargetY = cy;
								g.PlaySound(g.halt, 1.0f);

								nState = BattleState.Scroll;
								targetState = BattleState.SelectTarget;
						  }
					 }
					 if (nState != BattleState.SelectTarget && nState != BattleState.Scroll)
					 {
						  g.map.resetCursor();
						  g.map.highlight1 = null;
						  g.map.highlight2 = null;
						  g.map.highlight3 = null;

					 }
				}
				else if (this.state == BattleState.Animate)
				{
					 g.map.highlight1 = null;
					 g.map.highlight2 = null;
					 g.map.highlight3 = null;
					 if (state != lState)
					 {
						  backupState = g.gs.Clone();
						  animation = new Animation(selAttack, centerX, centerY, ref selActor, targetX, targetY, g.gs.targeted(Attack.getEffectsArea(selAttack, round(selActor.x), round(selActor.y), targetX, targetY)));
					 }
					 if (animation.isDone)
					 {
						  animation = null;
						  nState = BattleState.ResolveAttack;
						  foreach (Actor act in g.gs.actors)
						  {
								act.x = act.ix;
								act.y = act.iy;
								act.jump = 0;
						  }
					 }
				}
				else if (this.state == BattleState.ResolveAttack)
				{
					 g.map.highlight1 = null;
					 g.map.highlight2 = null;
					 g.map.highlight3 = null;
					 if (lState == BattleState.Animate)
					 {
						  Attack.Cast(selAttack, backupState.getActor(selActor.uid), targetX, targetY, ref backupState);
						  backupActorUID = selActor.uid;
					 }
					 else
					 {
						  if (selActor != null)
						  {
								selActor.atkOverwrite(backupState.getActor(selActor.uid));
						  }
					 }
					 affects = null;
					 foreach (Actor act in backupState.actors)
					 {
						  if (act.hasGone == false)
						  {
								act.hasGone = true;

								selActor = g.gs.getActor(act.uid);
								if (selActor != null)
								{
									 affects = act.comparison(selActor);
									 selActor.miss = act.miss;
								}
								else
								{
									 g.gs.actors.Add(act.Clone());
									 selActor = act;
									 affects = new List<string>();
									 affects.Add("Summoned");
								}
								// comparison returns null when there is nothing to show, and the
								// scan moves on to the next actor.
								if (affects != null)
								{
									 break;
								}
						  }
					 }

					 // Nothing left to show: the caster is restored by uid, the clone is dropped,
					 // and play goes to afterAttackComplete if AP remains, else to NextActor.
					 if (affects == null)
					 {
						  selActor = g.gs.getActor(backupActorUID);
						  backupState = null;
						  if (selActor.ap > 0)
						  {
								nState = BattleState.ReCenterActor;
								targetState = afterAttackComplete;
						  }
						  else
						  {
								nState = BattleState.NextActor;
						  }
					 }
					 else if (selActor != null && backupState.getActor(selActor.uid).hp <= 0)
					 {
						  nState = BattleState.ReCenterActor;
						  targetState = BattleState.ShowAffects;
						  affectsRet = BattleState.KillActor;
					 }
					 else
					 {
						  nState = BattleState.ReCenterActor;
						  targetState = BattleState.ShowAffects;
						  affectsRet = BattleState.ResolveAttack;
					 }
				}
				else if (this.state == BattleState.ShowAffects)
				{
					 g.map.highlight1 = null;
					 g.map.highlight2 = null;
					 g.map.highlight3 = null;
					 if (this.lState != this.state)
					 {
						  this.timer1 = this.timerMax = 60;
					 }
					 else
					 {
						  if (this.timer1 == 0 && affects.Count() > 0)
						  {
								this.affects.RemoveAt(0);
								this.timer1 = this.timerMax;
								return;
						  }
						  if (this.affects.Count() == 0)
						  {
								timer1 = 0;
								nState = affectsRet;
						  }
					 }
				}
				else if (this.state == BattleState.ShowAttack)
				{
					 g.map.highlight1 = null;
					 g.map.highlight2 = null;
					 g.map.highlight3 = null;
					 if (this.lState != this.state)
					 {
						  if (this.targetX != this.selActor.ix || this.targetY != this.selActor.iy)
						  {
								this.selActor.face(new Direction(this.targetX - this.selActor.ix, this.targetY - this.selActor.iy));
						  }
						  this.timer1 = this.timerMax = 60;
					 }
					 else
					 {
						  if (this.timer1 == 0 && affects.Count != 0)
						  {
								this.affects.RemoveAt(0);
								this.timer1 = this.timerMax = 60;
								return;
						  }
						  if (this.affects.Count == 0)
						  {
								nState = this.showAttackRet;
						  }
					 }
				}
				else if (this.state == BattleState.AIExecutePlan)
				{
					 g.map.highlight1 = null;
					 g.map.highlight2 = null;
					 g.map.highlight3 = null;
					 // On entry ai is already set by NextActor, so nothing new starts. The call
					 // ensures ai is non-null before ai.done is read.
					 if (this.lState != this.state)
					 {
						  this.kickOffAI(selActor);
						  this.aiTimer = 60;
					 }
					 if (this.ai.done)
					 {
						  if (this.threadAI != null)
						  {
								this.threadAI.Join();
								this.threadAI = null;
						  }
						  this.timer1 = 1;
						  if (this.selActor.ap == 0)
						  {

								nState = BattleState.NextActor;
								ai = null;
								return;
						  }
						  if (ai.plan == "")
						  {
								ai = null;
								this.kickOffAI(selActor);
								this.aiTimer = 60;
								return;
						  }
						  string[] s = ai.plan.Split("|".ToCharArray());
						  string[] p = s[0].Split(",".ToCharArray());
						  aiMoveLast = false;

						  // For a plan starting with "M,4,6|...", the actor walks to tile (4,6).
						  if (p[0] == "M")
						  {
								this.targetX = int.Parse(p[1]);
								this.targetY = int.Parse(p[2]);
								this.nState = BattleState.MoveActor;
								this.moveRet = BattleState.AIExecutePlan;
								aiMoveLast = true;
								this.ai.moveToNextStep();
								return;
						  }
						  else if (p[0] == "C")
						  {
								this.affects = new List<string>();
								this.affects.Add("Meditate");
								if (selActor.maxmp() > selActor.mp)
								{
									 this.affects.Add("+" + Math.Min((this.selActor.ap * StateBattle.MP_FROM_MED), (this.selActor.maxmp() - this.selActor.mp)) + " MP");
								}
								this.selActor.adjMP(this.selActor.ap * StateBattle.MP_FROM_MED);
								this.selActor.ap = 0;
								this.nState = BattleState.ShowAttack;
								this.showAttackRet = BattleState.NextActor;
								this.targetX = centerX;
								this.targetY = centerY;
								ai = null;
								return;
						  }
						  else if (p[0] == "B")
						  {
								this.affects = new List<string>();
								this.affects.Add("Defend");
								this.selActor.adjAP(-StateBattle.BLOCK_COST);
								this.selActor.buff = Buff.Defense;
								this.selActor.buffLeft = 0;
								this.nState = BattleState.ShowAttack;
								this.showAttackRet = BattleState.AIExecutePlan;
								this.targetX = centerX;
								this.targetY = centerY;
								ai.moveToNextStep();
								return;
						  }
						  else if (p[0] == "A")
						  {
								this.selAttack = selActor.getAttack(int.Parse(p[1]));


								this.affects = new List<string>();
								this.affects.Add(Attack.name(selAttack));

								selActor.adjAP(-Attack.apUsed(selAttack));
								selActor.adjMP(-Attack.mpUsed(selAttack));

								// Decided here because the costs were just paid: with no AP left,
								// the turn ends after the attack resolves.
								if (selActor.ap == 0)
								{
									 this.afterAttackComplete = BattleState.NextActor;
								}
								else
								{
									 this.afterAttackComplete = BattleState.AIExecutePlan;
								}
								this.showAttackRet = BattleState.Animate;
								this.targetX = int.Parse(p[2]);
								this.targetY = int.Parse(p[3]);
								this.nState = BattleState.AIShowRange;
								ai = null;
								return;
						  }

					 }

				}
				else if (this.state == BattleState.AIShowRange)
				{

					 if (this.lState != this.state)
					 {
						  this.timer1 = this.timerMax = 40;
						  g.map.highlight1 = Attack.getTargets(this.selAttack, this.selActor.ix, this.selActor.iy, g.gs);
						  g.map.setCursor(centerX, centerY);
					 }
					 if (this.timer1 == 0)
					 {
						  this.nState = BattleState.AIShowTarget;
					 }
				}
				else if (this.state == BattleState.AIShowTarget)
				{
					 if (this.lState != this.state)
					 {
						  // Shows the effect area for 40 ticks once the camera is on the target or
						  // has just scrolled there.
						  if (this.lState == BattleState.Scroll || (this.targetX == this.centerX && this.targetY == this.centerY))
						  {
								this.timer1 = this.timerMax = 40;
								g.map.setCursor(this.targetX, this.targetY);
								g.map.highlight2 = Attack.getEffectsArea(this.selAttack, this.selActor.ix, selActor.iy, this.targetX, this.targetY);
						  }
						  else
						  {
								this.timerMax = g.distanceTo(this.targetX, this.targetY, this.centerX, this.centerY) * 10;
								this.nState = BattleState.Scroll;
								scrollTargetX = this.targetX;
								scrollTargetY = this.targetY;
								targetState = BattleState.AIShowTarget;
						  }
					 }
					 if (this.timer1 == 0)
					 {
						  this.nState = BattleState.ShowAttack;
						  g.map.highlight1 = null;
						  g.map.highlight2 = null;
						  g.map.resetCursor();
					 }
				}
				else if (this.state == BattleState.KillActor)
				{
					 if (this.lState != this.state)
					 {
						  timer1 = timerMax = 60;
						  g.PlaySound(ASound.soundbank[28]);
					 }
					 selActor.fade = 255 * timer1 / timerMax;
					 if (timer1 == 0)
					 {
						  nState = BattleState.ResolveAttack;
						  g.gs.actors.Remove(selActor);
						  selActor = null;
						  bool playerUnitsLeft = false;
						  bool enemyUnitsLeft = false;
						  foreach (Actor act in g.gs.actors)
						  {
								playerUnitsLeft = playerUnitsLeft || (act.owner == 1);
								enemyUnitsLeft = enemyUnitsLeft || (act.owner != 1);
						  }
						  if (!enemyUnitsLeft)
						  {
								g.stateStack.Insert(0, new StateVictory());
								StateDialog.DoAfterBattle(g.currEncounter.id, this );
						  }
						  else if (!playerUnitsLeft)
						  {
								g.stateStack.Insert(0, new StateDefeat());
						  }
					 }
				}
		  }

		  /// <summary>
		  /// Draws the map from the camera state that Update computed, then the overlays for the
		  /// current state, and the menus last so they lie on top.
		  /// </summary>
		  public override void  Draw()
		  {
				int bas = g.map.height(centerX, centerY) * 16;
				// Refreshed every Draw. Update and the info boxes read this value.
				holdingRightButton = g.keys.held(Keys.Space) || g.mouse.rHeld();
				g.gd.Clear(new Color(40, 40, 40));
				g.map.showActors = true;
				Actor act;
				int cx, cy;
				bool[,] restrict;
				if (state == BattleState.Animate)
				{
					 // During Animate the camera comes from globals set elsewhere, not from
					 // centerX/centerY.
					 g.map.Draw(g.animCameraX, g.animCameraY, g.animCameraZ, g.gs);
					 if (holdingRightButton || g.lockActorDetails)
					 {
						  g.gs.DrawStats(g.animCameraX, g.animCameraY, g.animCameraZ);
					 }

					 // Calls animation.draw g.gameSpeed times per frame.
					 for (int i = 0; i < g.gameSpeed; i++)
					 {
						  if (animation != null)
						  {
								animation.draw(g.animCameraX, g.animCameraY, g.animCameraZ);
						  }
					 }
				}
				else
				{

					 // Turns pixel drag into tile units with the inverse isometric projection. A
					 // 64 px drag in X shifts x by +1 and y by −1, and a 32 px drag in Y shifts
					 // both by +1.
					 float x = centerX + cameraOffX + (screenoffX / 64.0f + screenoffY / 32.0f);
					 float y = centerY + cameraOffY + (-screenoffX / 64.0f + screenoffY / 32.0f);
					 g.map.Draw(x, y, bas + (cameraOffZ * 16), g.gs);
					 if (holdingRightButton || g.lockActorDetails)
					 {
						  g.gs.DrawStats(x, y, bas + (cameraOffZ * 16));
					 }
				}

				if (state == BattleState.SelectAction || state == BattleState.SelectMovement || state == BattleState.SelectTarget)
				{
					// The info box is shown only for owner-1 actors.
					if(selActor != null && selActor.owner == 1)
					{
						DrawInfo();
						
					}
					// Uses the same numOver layout as MakeAttackMenu. Meditate shows "All" AP with
					// its MP gain, Guard shows BLOCK_COST, and slots 4 to 7 show attack slot num −
					// 4. Move and the spacer show no cost.
					if (this.mnuActions != null && this.mnuActions.mouseover)
					{
						 int num = this.mnuActions.numOver;
						
						 if (num != 0)
						 {
							  if (num == 1)
							  {
									this.DrawCosts("All", "");
									this.DrawActionInfo(new AttackDescription("+ " + (StateBattle.MP_FROM_MED * this.selActor.ap) + " MP"));
							  }
							  else if (num == 2)
							  {
									this.DrawCosts(StateBattle.BLOCK_COST.ToString(), "");
									this.DrawActionInfo(new AttackDescription("+ #defense"));
							  }
							  else if (num > 3)
							  {
									this.DrawCosts(Attack.apUsed(this.selActor.getAttack(num - 4)) + "", Attack.mpUsed(this.selActor.getAttack(num - 4)) + "");
									this.DrawAttackInfo(this.selActor.getAttack(num - 4), this.selActor, null, false);
							  }
						 }

					}
					else
					{
						 if (this.state == BattleState.SelectTarget)
						 {
							  this.DrawCosts(Attack.apUsed(this.selAttack) + "", Attack.mpUsed(this.selAttack) + "");
						 }
						 else if (this.state == BattleState.SelectMovement && g.map.cx >= 0 && g.map.cy >= 0)
						 {
							  // Movement cost is the walking distance from the actor to the cursor
							  // tile.
							  this.DrawCosts(g.distanceWalk((int)this.selActor.x, (int)this.selActor.y, g.map.cx, g.map.cy) + "", "");
						 }
					}
					// With the menu not hovered, pointing at another actor shows its box. In
					// SelectTarget it also shows the attack's predicted effect on that actor.
					if (mnuActions == null || !mnuActions.mouseover)
					{
						 if (state == BattleState.SelectAction)
						 {
							  if (GetIsoCoords(out cx, out cy))
							  {
									act = g.gs.getActor(cx, cy);
									if (act != null)
									{
										 if (act != selActor)
										 {
											  DrawEnemyInfo(act);
										 }
									}
							  }
						 }
						 else if (state == BattleState.SelectTarget)
						 {
							  restrict = Attack.getTargets(selAttack, selActor.ix, selActor.iy, g.gs);
							  if (GetIsoCoords(out cx, out cy, ref restrict))
							  {
									act = g.gs.getActor(cx, cy);
									if (act != null)
									{
										 if (act != selActor)
										 {
											  DrawEnemyInfo(act);
											  DrawAttackInfo(selAttack, selActor, act, true);
										 }
										 else
										 {
											  DrawAttackInfo(selAttack, selActor, act, false);
										 }
									}
							  }
						 }
					}
				}
				if (state == BattleState.NextActor)
				{
					 // Banner only while NextActor is holding between players: timer1 above zero
					 // and no state change this frame.
					 if (this.selActor != null && timer1 > 0 && lState == state)
					 {
						  string text;

						  if (selActor.owner == 1)
						  {
								text = "Player";
						  }
						  else
						  {
								text = "Enemy";

						  }
						  DrawTitle(text, g.players.color(g.gs.activePlayer));
					 }
				}
				if (state == BattleState.ShowAffects)
				{
					 // Affects are drawn in OrangeRed and action names, in the ShowAttack branch
					 // below, in DeepSkyBlue.
					 if (affects != null && affects.Count() > 0)
					 {
						  ShowAffects(Color.OrangeRed, bas + (cameraOffZ * 16));
					 }
				}
				if (state == BattleState.ShowAttack)
				{
					 if (affects != null && affects.Count() > 0)
					 {
						  ShowAffects(Color.DeepSkyBlue, bas + (cameraOffZ * 16));
					 }
				}
				if (state == BattleState.AIExecutePlan)
				{
					// "Thinking" appears only after the 60-tick aiTimer set on entry runs out.
					if (aiTimer == 0)
					{
						DrawMsg("Thinking" + g.elipsis(), Color.Yellow);
					}
				}
				
				if(mnuActions != null)
				{
					mnuActions.Draw();
				}
				controls.Draw();
		  }

		  /// <summary>
		  /// Stacks right-aligned text just left of the action menu: MP at the bottom if given, AP
		  /// above it, then the "Cost" heading. Each block moves bottomRight.Y up for the next one.
		  /// mnuActions must be non-null.
		  /// </summary>
		  private void DrawCosts(string ap, string mp)
		  {
				Vector2 bottomRight = new Vector2(mnuActions.x - 10, g.bufferH - 8);
				if (mp.Length > 0)
				{
					 Vector2 mpLoc = bottomRight - g.fontLarger.MeasureString(mp) + new Vector2(0, 4);
					 Vector2 mpLocLbl = new Vector2(mpLoc.X - 2, bottomRight.Y) - g.font.MeasureString("MP");
					 g.spriteBatch.DrawString(g.fontLarger, mp, mpLoc, Color.White);
					 g.spriteBatch.DrawString(g.font, "MP", mpLocLbl, Color.White);
					 bottomRight.Y = mpLoc.Y + 2;
				}
				if (ap.Length > 0)
				{
					 Vector2 apLoc = bottomRight - g.fontLarger.MeasureString(ap) + new Vector2(0, 4);
					 Vector2 apLocLbl = new Vector2(apLoc.X - 2, bottomRight.Y) - g.font.MeasureString("AP");
					 g.spriteBatch.DrawString(g.fontLarger, ap, apLoc, Color.White);
					 g.spriteBatch.DrawString(g.font, "AP", apLocLbl, Color.White);
					 bottomRight.Y = apLoc.Y + 2;
				}
				Vector2 lblLoc = bottomRight - g.bold.MeasureString("Cost");
				g.spriteBatch.DrawString(g.bold, "Cost", lblLoc, Color.White);
		  }

		  private void DrawFadeOverlay(float fade, Color color)
		  {
				Rectangle rect = new Rectangle(0, 0, g.render.Width, g.render.Height);
				Color overlay = g.makeColor(color, 1.0f - fade);
				g.spriteBatch.Draw(g.pixel, rect, overlay);
		  }

		  /// <summary>
		  /// Top-left box for the selected actor, tinted with g.player.color. Holding the right
		  /// button shows HP and MP as numbers right-aligned against "/max". Otherwise they show as
		  /// 66 px bars, with buff and status icons at the right. AP is always shown as numbers.
		  /// </summary>
		  private void DrawInfo()
		  {
				if (selActor == null)
				{
					 return;
				}
				int l = g.safe.left - 4;
				int t = g.safe.top - 2;

				// Portrait crop taken from the actor's sprite image.
				Rectangle sprite = new Rectangle(16, 4, 33, 40);

				Vector2 loc = new Vector2(l, t);
				g.spriteBatch.Draw(infobox, loc, g.player.color);

				loc.X = l + 3;
				loc.Y = t + 3;
				g.spriteBatch.Draw(selActor.getImg(), loc, sprite, Color.White);

				loc.X = l + 2;
				loc.Y = t + 43;

				g.spriteBatch.DrawString(g.font, selActor.name(), loc, Color.Black);

				if (holdingRightButton)
				{
					 loc.X = l + 37;
					 loc.Y = t + 3;
					 g.spriteBatch.DrawString(g.font, "HP: ", loc, Color.Black);
					 loc.X = l + 67 + 13;
					 g.spriteBatch.DrawString(g.font, "/" + selActor.maxhp(), loc, Color.Black);
					 // Negative HP is shown as 0.
					 loc.X = loc.X - g.font.MeasureString(Math.Max(0, selActor.hp).ToString()).X - 1;
					 g.spriteBatch.DrawString(g.font, Math.Max(0, selActor.hp).ToString(), loc, Color.Black);

					 loc.X = l + 37;
					 loc.Y = t + 17;
					 g.spriteBatch.DrawString(g.font, "MP: ", loc, Color.Black);
					 loc.X = l + 67 + 13;
					 g.spriteBatch.DrawString(g.font, "/" + selActor.maxmp(), loc, Color.Black);
					 loc.X = loc.X - g.font.MeasureString(selActor.mp.ToString()).X - 1;
					 g.spriteBatch.DrawString(g.font, selActor.mp.ToString(), loc, Color.Black);
				}
				else
				{
					 // HP bar width is 66 × hp / maxhp, at least 1 px; 10 of 30 HP gives 22 px.
					 // The MP bar has no minimum, so 0 MP draws nothing.
					 int hp = Math.Max(66 * selActor.hp / selActor.maxhp(), 1);
					 int mp = 66 * selActor.mp / selActor.maxmp();
					 Rectangle r = new Rectangle(l + 2 + 37, t + 3 + 2, 54 + 14, 10);
					 g.spriteBatch.Draw(g.pixel, r, Color.Maroon);
					 r = new Rectangle(l + 3 + 37, t + 3 + 3, hp, 8);
					 g.spriteBatch.Draw(g.pixel, r, Color.Tomato);
					 r = new Rectangle(l + 2 + 37, t + 18, 54 + 14, 10);
					 g.spriteBatch.Draw(g.pixel, r, new Color(40, 40, 128));
					 r = new Rectangle(l + 3 + 37, t + 19, mp, 8);
					 g.spriteBatch.Draw(g.pixel, r, Color.SteelBlue);

					 loc = new Vector2(l + 114, t + 10);
					 if (selActor.buff != Buff.None)
					 {
						  g.spriteBatch.Draw(selActor.txBuff, loc, Color.White);
					 }
					 loc.Y += 20;
					 if (selActor.status != StatusEffect.None)
					 {
						  g.spriteBatch.Draw(selActor.txStatus, loc, Color.White);
					 }
				}

				loc.X = l + 37;
				loc.Y = t + 31;
				g.spriteBatch.DrawString(g.font, "AP: ", loc, Color.Black);
				loc.X = l + 67 + 13;
				g.spriteBatch.DrawString(g.font, "/" + selActor.maxAp(), loc, Color.Black);
				loc.X = loc.X - g.font.MeasureString(selActor.ap.ToString()).X - 1;
				g.spriteBatch.DrawString(g.font, selActor.ap.ToString(), loc, Color.Black);

		  }

		  /// <summary>
		  /// Same layout as DrawInfo, anchored to the top-right and tinted with the owner's colour.
		  /// Icons sit to the left of the box, and AP is shown only for actors of the active
		  /// player.
		  /// </summary>
		  private void DrawEnemyInfo(Actor act)
		  {

				int l = g.safe.right - 106;
				int t = g.safe.top - 4;

				Rectangle sprite = new Rectangle(16, 4, 33, 40);
				Vector2 loc = new Vector2(l, t);
				g.spriteBatch.Draw(infobox, loc, g.players.color(act.owner));



				loc.X = l + 3;
				loc.Y = t + 3;
				g.spriteBatch.Draw(act.getImg(), loc, sprite, Color.White);

				loc.X = l + 2;
				loc.Y = t + 43;

				g.spriteBatch.DrawString(g.font, act.name(), loc, Color.Black);

				if (holdingRightButton)
				{
					 loc.X = l + 37;
					 loc.Y = t + 3;
					 g.spriteBatch.DrawString(g.font, "HP: ", loc, Color.Black);
					 loc.X = l + 67 + 13;
					 g.spriteBatch.DrawString(g.font, "/" + act.maxhp(), loc, Color.Black);
					 loc.X = loc.X - g.font.MeasureString(Math.Max(0, act.hp).ToString()).X - 1;
					 g.spriteBatch.DrawString(g.font, Math.Max(0, act.hp).ToString(), loc, Color.Black);
					 loc.X = l + 37;
					 loc.Y = t + 17;
					 g.spriteBatch.DrawString(g.font, "MP: ", loc, Color.Black);
					 loc.X = l + 67 + 13;
					 g.spriteBatch.DrawString(g.font, "/" + act.maxmp(), loc, Color.Black);

					 loc.X = loc.X - g.font.MeasureString(act.mp.ToString()).X - 1;
					 g.spriteBatch.DrawString(g.font, act.mp.ToString(), loc, Color.Black);

				}
				else
				{


					 int hp = Math.Max(66 * act.hp / act.maxhp(), 1);
					 int mp = 66 * act.mp / act.maxmp();
					 Rectangle r = new Rectangle(l + 2 + 37, t + 3 + 2, 54 + 14, 10);
					 g.spriteBatch.Draw(g.pixel, r, Color.Maroon);
					 r = new Rectangle(l + 3 + 37, t + 3 + 3, hp, 8);
					 g.spriteBatch.Draw(g.pixel, r, Color.Tomato);
					 r = new Rectangle(l + 2 + 37, t + 18, 54 + 14, 10);
					 g.spriteBatch.Draw(g.pixel, r, new Color(40, 40, 128));
					 r = new Rectangle(l + 3 + 37, t + 19, mp, 8);
					 g.spriteBatch.Draw(g.pixel, r, Color.SteelBlue);

					 loc = new Vector2(l - 19, t + 10);
					 if (act.buff != Buff.None)
					 {
						  g.spriteBatch.Draw(act.txBuff, loc, Color.White);
					 }
					 loc.Y += 20;
					 if (act.status != StatusEffect.None)
					 {
						  g.spriteBatch.Draw(act.txStatus, loc, Color.White);
					 }
				}
				if (act.owner == activeplayer)
				{
					 loc.X = l + 37;
					 loc.Y = t + 31;
					 g.spriteBatch.DrawString(g.font, "AP: ", loc, Color.Black);
					 loc.X = l + 67 + 13;
					 g.spriteBatch.DrawString(g.font, "/" + act.maxAp(), loc, Color.Black);
					 loc.X = loc.X - g.font.MeasureString(act.ap.ToString()).X - 1;
					 g.spriteBatch.DrawString(g.font, act.ap.ToString(), loc, Color.Black);
				}
		  }

		  /// <summary>
		  /// Panel below the own info box, 108 px wide, sized to the description.
		  /// </summary>
		  private void DrawActionInfo(AttackDescription desc)
		  {
				int l = g.safe.left - 3;
				int t = g.safe.top + 64;
				if (desc != null)
				{
					 g.DrawRectangle(l, t, 108, desc.height() + 4, g.makeColor(Color.Black, 0.5f), Color.Black);
					 desc.Draw(l + 4, t + 4);
				}
		  }
		  
		  /// <summary>
		  /// When the target is the caster standing in range and the attack affects its target, one
		  /// description fills the left panel. Otherwise a right-aligned target panel goes at the
		  /// right edge, 64 px lower when showTarget leaves room for the enemy box. A caster
		  /// description then goes on the left. Attack.Type.None draws nothing.
		  /// </summary>
		  private void DrawAttackInfo(Attack.Type atk, Actor caster, Actor target, bool showTarget)
		  {
				
				if (atk == Attack.Type.None)
					 return;

				int x, y;
				AttackDescription desc;
				if (caster == target && g.map.highlight1[caster.ix, caster.iy] && !Attack.doesNotAffectTarget(atk))
				{
					 desc = Attack.getTargetDescription(atk, caster, target, holdingRightButton);
					 x = g.safe.left - 3;
					 y = g.safe.top + 64;
					 if (desc != null)
					 {
						  g.DrawRectangle(x, y, 108, desc.height() + 4, g.makeColor(Color.Black, 0.5f), Color.Black);
						  desc.Draw(x + 4, y + 4);
					 }
				}
				else
				{
					 x = g.safe.right + 3;
					 y = g.safe.top;
					 if (showTarget)
					 {
						  y += 64;
					 }
					 if(caster == target)
					 {
						  desc = Attack.getTargetDescription(atk, caster, null, holdingRightButton);
					 }
					 else
					 {
						  desc = Attack.getTargetDescription(atk, caster, target, holdingRightButton);
					 }
					 if (desc != null)
					 {
						  g.DrawRectangle(x - 108, y, 108, desc.height() + 4, g.makeColor(Color.Black, 0.5f), Color.Black);
						  desc.DrawAlignRight(x - 4, y + 4);
					 }
					 desc = Attack.getCasterDescription(atk);
					 if (desc != null)
					 {
						  x = g.safe.left - 3;
						  y = g.safe.top + 64;
						  g.DrawRectangle(x, y, 108, desc.height() + 4, g.makeColor(Color.Black, 0.5f), Color.Black);
						  desc.Draw(x + 4, y + 4);
					 }
						  
				}
		  }


		  /// <summary>
		  /// Forwards to g.DrawRectangle.
		  /// </summary>
		  public void DrawRectangle(int x, int y, int w, int h, Color fill, Color edge)
		  {
				g.DrawRectangle(x, y, w, h, fill, edge);
		  }
		  /// <summary>
		  /// Centred 36 px above mid-screen. The highlight font is drawn over the text in black.
		  /// </summary>
		  private void DrawMsg(string text, Color color)
		  {
				Vector2 position = new Vector2((int)(g.bufferW / 2 - g.fontLarger.MeasureString(text).X / 2), g.bufferH / 2 - 36);
				g.spriteBatch.DrawString(g.fontLarger, text, position, color);
				g.spriteBatch.DrawString(g.largerHilite, text, position, Color.Black);
		  }


		  /// <summary>
		  /// Draws affects[0] 32 px above the selected actor, projected relative to the camera
		  /// centre and lifted by offz. While timer1 is above 40, the first 20 ticks of each 60,
		  /// the text rises and fades in: at timer1 60 it is 10 px low at alpha 1/3, and from 40 it
		  /// is full and still.
		  /// </summary>
		  void ShowAffects(Color color, float offz)
		  {
				int x, y, width;
				int showDelay = 40;
				Color hiliteColor = Color.Black;

				x = g.isoX(selActor.ix - centerX, selActor.iy - centerY, 0) + g.bufferW / 2;
				y = g.isoY(selActor.ix - centerX, selActor.iy - centerY, g.map.height(selActor.ix, selActor.iy)) + g.bufferH / 2 + (int)offz - 32;

				width = (int)g.fontLarger.MeasureString(affects[0]).X;

				Vector2 position = new Vector2();
				position.X = x - width / 2;

				if (timer1 > showDelay)
				{
					 position.Y = y + (timer1 - showDelay)/2;
					 color = g.makeColor(color, 1 - (timer1 - showDelay) / 30f);
					 hiliteColor = g.makeColor(hiliteColor, 1 - (timer1 - showDelay) / 30f);
				}
				else
				{
					 position.Y = y;
				}
				g.spriteBatch.DrawString(g.fontLarger, affects[0], position, color);
				g.spriteBatch.DrawString(g.largerHilite, affects[0], position, hiliteColor);
		  }

		  private void DrawButtons(string a, string b, string x, string y)
		  {
				int centerPoint = g.bufferW / 2 - 16;
				int middlePoint = g.safe.bottom - 32;
				Vector2 position = new Vector2(centerPoint - 100, middlePoint - 4);
				g.spriteBatch.Draw(bgButtonsUI, position, g.players.color(selActor.owner));
				position.X = centerPoint;
				position.Y = middlePoint;
				g.spriteBatch.Draw(buttonsUI, position, Color.White);
				position.X = centerPoint - g.font.MeasureString(x).X - 2;
				position.Y = middlePoint + 5;
				g.spriteBatch.DrawString(g.font, x, position, colorX);
				if (colorX == Color.Maroon)
				{
					 g.spriteBatch.Draw(g.pixel, new Rectangle((int)position.X, (int)position.Y + 7, centerPoint - (int)position.X - 2, 1), Color.Maroon);
				}
				position.X = centerPoint - g.font.MeasureString(a).X + 3;
				position.Y = middlePoint + 20;
				g.spriteBatch.DrawString(g.font, a, position, colorA);
				if (colorA == Color.Maroon)
				{
					 g.spriteBatch.Draw(g.pixel, new Rectangle((int)position.X, (int)position.Y + 7, centerPoint - (int)position.X + 3, 1), Color.Maroon);
				}
				position.X = centerPoint + 32 - 3;
				position.Y = middlePoint - 1;
				g.spriteBatch.DrawString(g.font, y, position, colorY);
				if (colorY == Color.Maroon)
				{
					 g.spriteBatch.Draw(g.pixel, new Rectangle((int)position.X, (int)position.Y + 7, (int)g.font.MeasureString(y).X, 1), Color.Maroon);
				}
				position.X = centerPoint + 32 + 3;
				position.Y = middlePoint + 15;
				g.spriteBatch.DrawString(g.font, b, position, colorB);
				if (colorB == Color.Maroon)
				{
					 g.spriteBatch.Draw(g.pixel, new Rectangle((int)position.X, (int)position.Y + 7, (int)g.font.MeasureString(b).X, 1), Color.Maroon);
				}
		  }

		  private void DrawAP()
		  {
				if (lblAP == "")
					 return;
				int center;

				int middlePoint = g.safe.bottom - 36;
				center = g.bufferW / 2 + 131;
				Vector2 position;
				position = new Vector2();
				position.X = center - 16;
				position.Y = middlePoint - 18;


				g.spriteBatch.DrawString(g.fontLarger, "AP", position, Color.White);
				g.spriteBatch.DrawString(g.largerHilite, "AP", position, Color.Black);

				position.X = center - g.fontBigNums.MeasureString(lblAP).X - 16;
				position.Y = middlePoint - 40;

				g.spriteBatch.DrawString(g.fontBigNums, lblAP, position, Color.White);
				g.spriteBatch.DrawString(g.fontBigHighlight, lblAP, position, Color.Black);
		  }

		  private void DrawMP()
		  {
				if (lblMP == "")
					 return;

				int center;

				int middlePoint = g.safe.bottom - 32;
				center = g.bufferW / 2 - 116;
				Vector2 mpPosition = new Vector2(center, middlePoint - 8);
				mpPosition.X = center - 22;
				mpPosition.Y = middlePoint - 18;

				g.spriteBatch.DrawString(g.fontLarger, "MP", mpPosition, Color.White);
				g.spriteBatch.DrawString(g.largerHilite, "MP", mpPosition, Color.Black);


				mpPosition.X = center;
				mpPosition.Y = middlePoint - 40;

				g.spriteBatch.DrawString(g.fontBigNums, lblMP, mpPosition, Color.White);
				g.spriteBatch.DrawString(g.fontBigHighlight, lblMP, mpPosition, Color.Black);
		  }

		  /// <summary>
		  /// Banner animation over NextActor's 119-tick hold, with time = 30 − timer1 % 30. Above
		  /// 90 the text slides in from the right edge: at 119 time is 1, near the edge. Below 30
		  /// it slides out to the left, and in between it stays centred. Two 2 px lines, 5 and 50
		  /// px below the text's top, travel with it.
		  /// </summary>
		  private void DrawTitle(string text, Color color)
		  {
				int time = 30 - (this.timer1 % 30);
				int textWidth = (int)g.fontBigNums.MeasureString(text).X;
				int centerPointX = g.bufferW / 2 - textWidth / 2;
				int centerPointY = g.bufferH / 2 - 30;
				Rectangle r = new Rectangle(0, 0, textWidth, 2);

				if(timer1 < 30)
				{
					Vector2 loc = new Vector2(0, centerPointY);
					loc.X = centerPointX - (g.bufferW - centerPointX) * time / 30;
					g.spriteBatch.DrawString(g.fontBigNums, text, loc, color);
					g.spriteBatch.DrawString(g.fontBigHighlight, text, loc, Color.Black);
					r.X = (centerPointX + textWidth) * time / 30 + centerPointX;
					r.Y = centerPointY + 5;
					g.spriteBatch.Draw(pixel, r, color);
					r.Y = centerPointY + 50;
					g.spriteBatch.Draw(pixel, r, color);
				}
				else if(timer1 > 90)
				{
					Vector2 loc = new Vector2(0, centerPointY);
					loc.X = g.bufferW - (g.bufferW - centerPointX) * time / 30;
					g.spriteBatch.DrawString(g.fontBigNums, text, loc, color);
					g.spriteBatch.DrawString(g.fontBigHighlight, text, loc, Color.Black);
					r.X = (centerPointX + textWidth) * time / 30 - textWidth;
					r.Y = centerPointY + 5;
					g.spriteBatch.Draw(pixel, r, color);
					r.Y = centerPointY + 50;
					g.spriteBatch.Draw(pixel, r, color);
				}
				else
				{
					 Vector2 loc = new Vector2(centerPointX, centerPointY);
					 g.spriteBatch.DrawString(g.fontBigNums, text, loc, color);
					 g.spriteBatch.DrawString(g.fontBigHighlight, text, loc, Color.Black);
					 r.X = centerPointX;
					 r.Y = centerPointY + 5;
					 g.spriteBatch.Draw(pixel, r, color);
					 r.X = centerPointX;
					 r.Y = centerPointY + 50;
					 g.spriteBatch.Draw(pixel, r, color);
				}
				
		  }
		  private void DrawStaticTitle(string text, Color color)
		  {
				int time = 30 - (this.timer1 % 30);
				int textWidth = (int)g.fontBigNums.MeasureString(text).X;
				int centerPointX = g.bufferW / 2 - textWidth / 2;
				int centerPointY = g.bufferH / 2 - 30;
				Rectangle r = new Rectangle(0, 0, textWidth, 2);

				if (timer1 > 60)
				{
					 Vector2 loc = new Vector2(0, centerPointY);
					 loc.X = g.bufferW - (g.bufferW - centerPointX) * time / 30;
					 g.spriteBatch.DrawString(g.fontBigNums, text, loc, color);
					 g.spriteBatch.DrawString(g.fontBigHighlight, text, loc, Color.Black);
					 r.X = (centerPointX + textWidth) * time / 30 - textWidth;
					 r.Y = centerPointY + 5;
					 g.spriteBatch.Draw(pixel, r, color);
					 r.Y = centerPointY + 50;
					 g.spriteBatch.Draw(pixel, r, color);
				}
				else
				{
					 Vector2 loc = new Vector2(centerPointX, centerPointY);
					 g.spriteBatch.DrawString(g.fontBigNums, text, loc, color);
					 g.spriteBatch.DrawString(g.fontBigHighlight, text, loc, Color.Black);
					 r.X = centerPointX;
					 r.Y = centerPointY + 5;
					 g.spriteBatch.Draw(pixel, r, color);
					 r.X = centerPointX;
					 r.Y = centerPointY + 50;
					 g.spriteBatch.Draw(pixel, r, color);
				}

		  }

		  /// <summary>
		  /// Shared textures loaded by init.
		  /// </summary>
		  static Texture2D buttonsUI;
		  static Texture2D bgButtonsUI;
		  static Texture2D pixel;
		  static Texture2D RBumper;
		  static Texture2D LBumper;
		  static Texture2D infobox;

		 
	 }
}
