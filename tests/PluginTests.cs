/*
 * Starts the plug-in against the stub server in a new temporary save folder, then checks the
 * console output, the command list and the files. Commands.ChatCommands, TShock.SavePath and the
 * hook handlers are static and shared by all tests, so each test disposes its plug-in.
 */
using System;
using System.IO;
using Terraria;
using TerrariaApi.Server;
using TShockAPI;
using Xunit;

public class PluginTests
{
    readonly StringWriter output = new();

    // Loads the plug-in and starts the game, as the server does, in a fresh save folder whose
    // HelpFiles hold the given files, each of two lines.
    Plugin.Plugin Start(params string[] files)
    {
        TShock.SavePath = Directory.CreateTempSubdirectory().FullName;
        foreach (var file in files)
        {
            // The DirectoryInfo becomes its path string here, so a file named "rules.txt" holds
            // "rules.txt 1" and "rules.txt 2".
            File.WriteAllText(Directory.CreateDirectory(Path.Combine(TShock.SavePath, "HelpFiles")) + "/" + file, file + " 1\n" + file + " 2");
        }
        // Output is captured before the plug-in is built, so warnings written at start-up are
        // recorded too.
        Console.SetOut(output);
        var plugin = new Plugin.Plugin(new Main());
        plugin.Initialize();
        ServerApi.Hooks.GameInitialize.Invoke(EventArgs.Empty);
        return plugin;
    }

    [Fact]
    public void ShowsAHelpFileLineByLine()
    {
        using var plugin = Start("rules.txt", "notes.md", "faq.v2.txt", "faq.txt");
        // Words after the name, as in "page 2", still select the rules command and show the whole
        // file.
        foreach (var typed in new[] { "/rules page 2", "/faq.v2", "/faq" }) Commands.HandleCommand(new TSPlayer(), typed);
        Assert.Equal("rules.txt 1\nrules.txt 2\nfaq.v2.txt 1\nfaq.v2.txt 2\nfaq.txt 1\nfaq.txt 2\n", output.ToString());
        // Only the .txt files become commands, so notes.md adds nothing.
        Assert.DoesNotContain(Commands.ChatCommands, c => c.Names.Contains("notes"));
    }

    [Fact]
    public void KeepsAnExistingCommand()
    {
        using var plugin = Start("help.txt");
        Assert.Single(Commands.ChatCommands, c => c.Names.Contains("help"));
        Assert.Contains("Command 'help' already exists", output.ToString());
        Assert.Contains("Command 'help' already exists", File.ReadAllText(Path.Combine(TShock.SavePath, "log.txt")));
    }

    [Fact]
    public void CreatesAMissingHelpFilesFolder()
    {
        using var plugin = Start();
        Assert.True(Directory.Exists(Path.Combine(TShock.SavePath, "HelpFiles")));
    }

    [Fact]
    public void AddsNothingAfterDispose()
    {
        // After Dispose, invoking the hook again must not turn the new gone.txt into a command.
        Start().Dispose();
        File.WriteAllText(Path.Combine(TShock.SavePath, "HelpFiles", "gone.txt"), "");
        ServerApi.Hooks.GameInitialize.Invoke(EventArgs.Empty);
        Assert.DoesNotContain(Commands.ChatCommands, c => c.Names.Contains("gone"));
    }
}
