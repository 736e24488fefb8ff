/*
 * Tracks four gamepad players. PlayerList creates Players with ids 1 to 4, and its per-player
 * methods take 1-based numbers that index players[player - 1]. Each Player polls its pad by
 * PlayerIndex and keeps the previous and current state, so pressed and released detect edges
 * between frames; PlayerList.Update must be called once per frame. Choosing a storage device is
 * asynchronous. setDevice starts the selector and sets storagePending, which blocks repeat
 * requests until the storageSelected callback clears it. savable then reports whether a connected
 * device is ready.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace Tactics
{
    class PlayerList
    {
        public List<Player> players;

        public PlayerList()
        {
            players = new List<Player>();
            players.Add(new Player(1));
            players.Add(new Player(2));
            players.Add(new Player(3));
            players.Add(new Player(4));
            // Polling twice fills both padState and lastPadstate with real readings, so a button
            // already down at startup is not reported as pressed on the first frame.
            foreach(Player p in players)
                p.Update();
            foreach(Player p in players)
                p.Update();
        }

        public void Update()
        {
            foreach (Player p in players)
                p.Update();
        }

        /// <summary>
        /// Returns true if any of the four players had a fresh press this frame.
        /// </summary>
        public bool pressed(Buttons button)
        {
            bool ret = false;
            foreach (Player p in players)
                ret |= p.pressed(button);
            return ret;
        }
        /// <summary>
        /// Player numbers are 1-based, and 0 or anything above 4 throws ArgumentOutOfRangeException
        /// from the list indexer.
        /// </summary>
        public bool released(int player, Buttons button)
        {
            return players[player - 1].released(button);
        }
        public bool pressed(int player, Buttons button)
        {
            return players[player - 1].pressed(button);
        }

        public bool held(Buttons button)
        {
            bool ret = false;
            foreach (Player p in players)
                ret |= p.held(button);
            return ret;
        }
        public bool held(int player, Buttons button)
        {
            return players[player - 1].held(button);
        }

        /// <summary>
        /// Returns the id of the first player, in list order, holding A or Start, and falls back to
        /// 1 when nobody is.
        /// </summary>
        public int getPlayer1()
        {
            foreach (Player p in players)
            {
                if (p.held(Buttons.A) || p.held(Buttons.Start))
                    return p.id;
            }
            return 1;
        }

        public void setController(int player, int controller)
        {
            players[player - 1].setController(controller);
        }
        /// <summary>
        /// Returns true once a selector has been started. It returns false if a request is already
        /// pending or if starting the selector throws; in the throwing case the pending flag is
        /// reset so the call can be retried.
        /// </summary>
        public bool setDevice(int player)
        {
            if (!players[player - 1].storagePending)
            {
                try
                {
                    players[player - 1].storagePending = true;
                    players[player - 1].mustStayLoggedIn = true;
                    // Player 1 gets a selector tied to its PlayerIndex, and other players use the
                    // overload without one; both pass storageSelected as the completion callback.
                    if (loggedIn(player))
                    {
                        StorageDevice.BeginShowSelector(players[player - 1].handle, players[player - 1].storageSelected, null);
                    }
                    else
                    {
                        StorageDevice.BeginShowSelector(players[player - 1].storageSelected, null);
                    }
                   
                    return true;
                }
                catch (Exception)
                {
                    players[player - 1].storagePending = false;
                }
            }
            return false;
        }
        public bool loggedIn(int player)
        {
            return player == 1;
        }
        public bool savable(int player)
        {
            return players[player - 1].savable();
        }
        /// <summary>
        /// This is also true before any request has been made, since storagePending starts false.
        /// </summary>
        public bool finishedSetDevice(int player)
        {
            return !players[player - 1].storagePending;
        }

        public Color color(int player)
        {
            return players[player - 1].color;
        }

        public double analog()
        {
            return 0;
        }

        public GamePadState pad(int player)
        {
            return players[player - 1].padState;
        }
        public GamePadState lpad(int player)
        {
            return players[player - 1].lastPadstate;
        }

        public Player Player(int player)
        {
            return players[player - 1];
        }

        public StorageDevice device(int player)
        {
            return players[player - 1].storageDevice;
        }
    }
    class Player
    {
        public PlayerIndex handle;
        public GamePadState padState;
        public GamePadState lastPadstate;
        public Color color;
        public int id;
        public StorageDevice storageDevice;
        public bool storagePending;
        public bool mustStayLoggedIn;
        public string user;

        /// <summary>
        /// Player 1 takes the OS user name and the others keep an empty user. An id outside 1 to 4
        /// gets no color and no handle from either switch.
        /// </summary>
        public Player(int id)
        {
            this.id = id;
            user = "";
            switch (id)
            {
                case 1:
                    color = Color.LimeGreen;
                    user = System.Environment.UserName;
                    break;
                case 2:
                    color = new Color(0.9f, 0.2f, 0.2f);
                    break;
                case 3:
                    color = Color.CornflowerBlue;
                    break;
                case 4:
                    color = Color.Goldenrod;
                    break;
            }

            setController(id);
        }

        /// <summary>
        /// Only ids 1 to 4 map to a PlayerIndex; any other value leaves handle unchanged.
        /// </summary>
        public void setController(int id)
        {
            switch(id)
            {
                case 1 :
                    handle = PlayerIndex.One;
                    break;
                case 2:
                    handle = PlayerIndex.Two;
                    break;
                case 3:
                    handle = PlayerIndex.Three;
                    break;
                case 4:
                    handle = PlayerIndex.Four;
                    break;
            }
        }
        public bool loggedIn()
        {
            return id == 1;
        }

        public void Update()
        {
            lastPadstate = padState;
            // The old state is saved before polling, so pressed and released compare this frame
            // with the one before.
            padState = GamePad.GetState(handle);
        }

        public bool pressed(Buttons button)
        {
            // This is true only on the frame the button goes down.
            return padState.IsButtonDown(button) && lastPadstate.IsButtonUp(button);
        }

        public bool released(Buttons button)
        {
            return lastPadstate.IsButtonDown(button) && padState.IsButtonUp(button);
        }

        public bool held(Buttons button)
        {
            return padState.IsButtonDown(button);
        }

        public void loadData()
        {
        }

        /// <summary>
        /// Runs when the selector completes. A device that is not connected is treated as none, and
        /// storagePending is cleared on both the success and the exception path, so setDevice can
        /// run again.
        /// </summary>
        public void storageSelected(IAsyncResult result)
        {
            try
            {
                
                storageDevice = StorageDevice.EndShowSelector(result);
                if (storageDevice != null && storageDevice.IsConnected == false)
                    storageDevice = null;

                storagePending = false;
            }
            catch (Exception ex)
            {
                g.LogError("Error in helper thread storage selector thingy: " + ex.Message + "@" + ex.Source, false);
                storagePending = false;
            }
        }
        public bool savable()
        {
            // Saving needs a finished selection and a device that is still connected now, not just
            // when it was chosen.
            return (!storagePending && storageDevice != null && storageDevice.IsConnected);
        }

        public bool canPurchase()
        {
            // Purchasing follows loggedIn, so only id 1 qualifies.
            return loggedIn();
        }
    }
        
}
