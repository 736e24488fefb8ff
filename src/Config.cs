using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;

namespace Tactics
{
    /// <summary>
    /// Configuration file class -- this class manages simple INI files
    /// </summary>
    class Config
    {
        /// <summary>
        /// The following IDs are used by code to lookup variables in the config file.
        /// </summary>
        public const String FULL_SCREEN = "full_screen";
        public const String SCREEN_X = "monitor_x";
        public const String SCREEN_Y = "monitor_y";
        public const String GAME_X = "game_x";
        public const String GAME_Y = "game_y";
        public const String SOUND_VOLUME = "sound_volume";
        public const String MUSIC_VOLUME = "music_volume";
        public const String TURBO = "turbo";

        /// <summary>
        /// The name of the configuration file
        /// </summary>
        private string _configFile;

        /// <summary>
        /// Sorted dictionary containing key/value associations for id/value pairs.
        /// If this gets too slow, could easily use a hash table instead.
        /// </summary>
        private SortedDictionary<string, string> _settings;

        /// <summary>
        /// Lets the code know when the config needs to be updated
        /// </summary>
        private bool _dirty;

        /// <summary>
        /// Has this object been loaded?
        /// </summary>
        private bool _loaded;

        /// <summary>
        /// Contents of the file, line by line, as read.
        /// </summary>
        private List<string> _fileContents;

        /// <summary>
        /// We'll have to track a structure "alongside" the entries in FileContents, so that we can maintain
        /// ordering as well as a record of what's already there so we know when we need to update values
        /// we've already overwritten.
        /// </summary>
        private List<string> _idAtFileLine;

        /// <summary>
        /// Public constructor.  Doesn't do anything but setup the structure.  Use of structures
        /// is optional.
        /// </summary>
        /// <param name="file">the file that we will use for configuration settings</param>
        public Config(string file)
        {
            _configFile = file;
            _dirty = false;

            _settings = new SortedDictionary<string, string>();
            _fileContents = new List<string>();
            _idAtFileLine = new List<string>();
        }

        /// <summary>
        /// Basic lookup function.  Returns the string associated with a given ID
        /// in our structure.
        /// </summary>
        /// <param name="id">the ID we'd like to return</param>
        /// <returns>the value of the given id, or null if not found.</returns>
        public string GetString(string id)
        {
            // When the key is missing, TryGetValue sets ret to null, so this returns null, not an
            // empty string.
            string ret = "";
            _settings.TryGetValue(id, out ret);

            return ret;
        }

        /// <summary>
        /// Wrapper to GetString -- converts to a long and returns that value.
        /// </summary>
        /// <param name="id">the ID we'd like to retrieve</param>
        /// <returns>numeric value of the given id, or 0 if not numeric/found.</returns>
        public long GetNum(string id)
        {
            try
            {
                // A missing key gives null and Parse throws; that and any text that is not a
                // number both return 0.
                return Int64.Parse(GetString(id));
            }
            catch (Exception)
            { }

            return 0;
        }

        /// <summary>
        /// Wrapper to GetString -- converts to a bool and returns that value.
        /// </summary>
        /// <param name="id">the ID we'd like to retrieve</param>
        /// <returns>boolean value of the given id, or false if not numeric/found.</returns>
        public bool GetBool(string id)
        {
            try
            {
                // Only "true" or "false", in any case, parse; anything else, or a missing key,
                // returns false.
                return bool.Parse(GetString(id));
            }
            catch (Exception)
            { }

            return false;
        }

        /// <summary>
        /// Sets the string associated with a given ID in our structure.
        /// </summary>
        /// <param name="id">the ID we'd like to set</param>
        /// <param name="value">the string to associate with the ID</param>
        public void Set(string id, string value)
        {
            // Setting a key to the value it already has does not mark the config dirty.
            if (value != GetString(id))
            {
                _dirty = true;
                _settings[id] = value;
            }
        }

        /// <summary>
        /// Wrapper to Set -- converts the num to a string.
        /// </summary>
        /// <param name="id">the ID we'd like to set</param>
        /// <param name="value">the number to associate with the key</param>
        public void Set(string id, long value)
        {
            // Numbers are stored as their decimal text, so GetNum reads back the same value.
            Set(id, "" + value);
        }
        /// <summary>
        /// Wrapper to Set -- converts the bool to a string.
        /// </summary>
        /// <param name="id">the ID we'd like to set</param>
        /// <param name="value">the bool to associate with the key</param>
        public void Set(string id, bool value)
        {
            // Booleans are stored as "True" or "False", which bool.Parse reads back.
            Set(id, "" + value);
        }

        /// <summary>
        /// Wrapper for Loads, gets a StreamReader for the current config file for loading.
        /// </summary>
        public void Load()
        {
            StreamReader sr;
            Stream stream;
            try
            {
                // The file is opened as a title resource, with ".ini" appended to the configured
                // name. Any failure, such as a missing file, leaves the settings empty without
                // raising an error.
                stream = TitleContainer.OpenStream(_configFile + ".ini");
                sr = new StreamReader(stream);
                using (sr)
                {
                    Load(sr);
                }
            }
            catch (Exception)
            {
                /// Gave it our best shot...?
                return;
            }
        }

        /// <summary>
        /// Loads in the given configuration file, parses it out into key/value pairs and
        /// stores them in the local structures.  Note we assume here that the file isn't
        /// big (&lt; 10MB or so)
        /// </summary>
        /// <param name="sr">A StreamReader for the data (file or otherwise)</param>
        private void Load(StreamReader sr)
        {
            /// This dictionary allows us to lookup the index into the FileContents structure we have
            /// for any given ID, so we don't lose things when the file is saved.
            Dictionary<string, int> idIndex = new Dictionary<string, int>();

            int index = 0;
            // Every raw line is kept, with a parallel slot for its id, so that both lists always
            // stay the same length.
            while (!sr.EndOfStream)
            {
                string line = sr.ReadLine();
                _fileContents.Add(line);
                _idAtFileLine.Add("");

                line = line.Trim();
                // Blank lines and lines starting with '#' are kept in the contents but are not
                // parsed.
                if (!(line.StartsWith("#")) && line.Length > 0)
                {
                    int spos = line.IndexOf("=");
                    // A line with no '=', or one that starts with '=', is skipped because it has
                    // no key.
                    if (spos > 0)
                    {
                        string id = line.Substring(0, spos).Trim();
                        // Everything after the first '=' is the value, so "a=b=c" gives key "a"
                        // and value "b=c".
                        string val = line.Substring(spos + 1).Trim();
                        // On a duplicate key the last one wins; the earlier line's id slot is
                        // cleared so that only the latest line holds the id.
                        if (_settings.ContainsKey(id))
                        {
                            _idAtFileLine[idIndex[id]] = "";
                            _settings[id] = val;
                            idIndex[id] = index;
                            _idAtFileLine[index] = id;
                        }
                        else
                        {
                            _settings.Add(id, val);
                            idIndex.Add(id, index);
                            _idAtFileLine[index] = id;
                        }
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Is the id in our set -- a la ContainsKey
        /// </summary>
        /// <param name="id">the key to look for</param>
        /// <returns>true if the id is a key in our settings.</returns>
        public bool IsDefined(string id)
        {
            return _settings.ContainsKey(id);
        }
    }
}
