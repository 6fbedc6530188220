/*
 * Turns each .txt file in a HelpFiles folder under the TShock save path into a chat command that
 * shows that file's text to the player. When the game initializes, it lists the files and strips
 * their paths and ".txt" endings to get command names. It drops any name an already registered
 * chat command uses, with a warning on the console and in the log. It then registers the rest
 * under the "usehelp" permission. Every such command shares one handler, which finds the file
 * again from the word that was typed.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Terraria;
using TShockAPI;
using TerrariaApi.Server;

namespace Plugin
{
    [ApiVersion(1, 14)]
    public class Plugin : TerrariaPlugin
    {
        public override Version Version
        {
            get { return new Version("1.0.0.0"); }
        }

        public override string Name
        {
            get { return "HelpCommands"; }
        }
        public override string Author
        {
            get { return "Example Author"; }
        }
        public override string Description
        {
            get { return "Adds commands with text outputs"; }
        }

        public Plugin(Main game)
            : base(game)
        {
            Order = -10000;
        }

        public override void Initialize()
        {
            ServerApi.Hooks.GameInitialize.Register(this, OnInitialize, -10000);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ServerApi.Hooks.GameInitialize.Deregister(this, OnInitialize);
            }
            base.Dispose(disposing);
        }

        public static string path = "";
        /// <summary>
        /// Holds full file paths right after the directory listing, then is replaced by the bare
        /// command names.
        /// </summary>
        public static List<string> cmd = new List<string>();

        private void OnInitialize(EventArgs args)
        {
            path = Path.Combine(TShock.SavePath, "HelpFiles");

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            try
            {
                cmd = Directory.GetFiles(path, "*.txt").ToList();

                List<string> names = new List<string>();
                foreach (var item in cmd)
                {
                    // Splitting on both separator characters keeps the last segment whichever
                    // separator the paths use, so "HelpFiles/rules.txt" gives "rules.txt".
                    string[] slashes = item.Split(new char[] { '/', '\\' });

                    string file = slashes[slashes.Length - 1];

                    string[] dot = file.Split(new char[] { '.' });

                    // Only the ".txt" ending is dropped, so "rules.v2.txt" becomes the command
                    // "rules.v2" and the handler's path finds that same file.
                    string not_ext = string.Join(".", dot, 0, dot.Length - 1).Trim();

                    names.Add(not_ext);
                }
                cmd = names;
            }
            catch { }


            //Filters hard coded built in commands such as help etc.
            List<string> existing = new List<string>();
            // This pass only collects clashing names. They are removed in a second pass because
            // removing from cmd while looping over it would throw.
            foreach (var item in Commands.ChatCommands)
            {
                foreach (var help in cmd)
                {
                    if (item.Names.Contains(help))
                    {
                        existing.Add(help);
                    }
                }
            }

            foreach (var item in Commands.ChatCommands)
            {
                foreach (var help in existing)
                {
                    if (item.Names.Contains(help))
                    {
                        Console.WriteLine("HelpCommands Warning: Command '" + help + "' already exists");
                        Log.Warn("HelpCommands Warning: Command '" + help + "' already exists");
                        cmd.Remove(help);
                    }
                }
            }

            //adding commands
            foreach (var item in cmd)
            {
                // Each command is given the same handler, which works out the file from the
                // message.
                Commands.ChatCommands.Add(new Command("usehelp", CommandHandler, item));
            }
        }


        public void CommandHandler(CommandArgs args)
        {
            string msg = args.Message;
            // Only the first space-separated word of the message is kept and used as the file
            // name, so extra words after it do not change which file is shown.
            msg = msg.Split(' ')[0];
            TShock.Utils.ShowFileToUser(args.Player, Path.Combine("HelpFiles", msg) + ".txt");
        }

    }
}
