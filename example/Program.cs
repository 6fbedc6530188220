// Does the game server's part: loads the plug-in, starts the game and runs the typed commands.
using System;
using Terraria;
using TerrariaApi.Server;
using TShockAPI;

if (args.Length > 0) TShock.SavePath = args[0];
using var plugin = new Plugin.Plugin(new Main());
Console.WriteLine($"{plugin.Name} {plugin.Version} by {plugin.Author}: {plugin.Description}");
plugin.Initialize();
ServerApi.Hooks.GameInitialize.Invoke(EventArgs.Empty);
var player = new TSPlayer();
for (string line; (line = Console.ReadLine()) != null;) Commands.HandleCommand(player, line);
