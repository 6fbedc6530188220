// A plain stand-in for the game server that loads this plug-in (no registry serves it):
// only the members that src/Plugin.cs and example/ call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Terraria;

namespace Terraria
{
    public class Main { }
}

namespace TerrariaApi.Server
{
    public class ApiVersionAttribute : Attribute
    {
        public ApiVersionAttribute(int major, int minor) { }
    }

    public abstract class TerrariaPlugin : IDisposable
    {
        protected TerrariaPlugin(Main game) { }
        public virtual Version Version => new Version(1, 0);
        public virtual string Name => "";
        public virtual string Author => "";
        public virtual string Description => "";
        public int Order { get; set; }
        public abstract void Initialize();
        protected virtual void Dispose(bool disposing) { }
        public void Dispose() => Dispose(true);
    }

    public class HandlerCollection
    {
        readonly List<(TerrariaPlugin Plugin, Action<EventArgs> Handler)> handlers = new();

        /// <summary>
        /// Priority is ignored here, so handlers run in the order they were added; the real
        /// server's collection orders them by priority.
        /// </summary>
        public void Register(TerrariaPlugin plugin, Action<EventArgs> handler, int priority) => handlers.Add((plugin, handler));

        public void Deregister(TerrariaPlugin plugin, Action<EventArgs> handler) => handlers.RemoveAll(h => h.Plugin == plugin && h.Handler == handler);

        public void Invoke(EventArgs args)
        {
            foreach (var h in handlers.ToList()) h.Handler(args);
        }
    }

    public static class ServerApi
    {
        public static class Hooks
        {
            public static readonly HandlerCollection GameInitialize = new();
        }
    }
}

namespace TShockAPI
{
    public static class TShock
    {
        public static string SavePath = "tshock";

        public static class Utils
        {
            public static void ShowFileToUser(TSPlayer player, string file)
            {
                foreach (var line in File.ReadAllLines(Path.Combine(SavePath, file))) player.SendMessage(line);
            }
        }
    }

    public class TSPlayer
    {
        public void SendMessage(string message) => Console.WriteLine(message);
    }

    public class CommandArgs
    {
        public string Message;
        public TSPlayer Player;
    }

    public class Command
    {
        public readonly List<string> Names;
        readonly Action<CommandArgs> handler;

        /// <summary>
        /// The permission is dropped here, so any player can run any command; TShock checks the
        /// player's permissions before it runs a command.
        /// </summary>
        public Command(string permission, Action<CommandArgs> handler, params string[] names)
        {
            this.handler = handler;
            Names = names.ToList();
        }

        public void Run(CommandArgs args) => handler(args);
    }

    public static class Commands
    {
        public static List<Command> ChatCommands = new()
        {
            new Command("", args => args.Player.SendMessage(string.Join(", ", ChatCommands.SelectMany(c => c.Names))), "help")
        };

        // Runs typed text such as "/rules page 2" for the player.
        public static void HandleCommand(TSPlayer player, string text)
        {
            string message = text.TrimStart('/');
            var command = ChatCommands.FirstOrDefault(c => c.Names.Contains(message.Split(' ')[0]));
            if (command == null) player.SendMessage("Invalid command entered. Type /help for a list of valid commands.");
            else command.Run(new CommandArgs { Message = message, Player = player });
        }
    }

    public static class Log
    {
        public static void Warn(string message) => File.AppendAllText(Path.Combine(TShock.SavePath, "log.txt"), message + Environment.NewLine);
    }
}
