using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json;

/// <summary>
/// Starts the game as the README does (the host program, player commands on standard input) in a
/// data folder of its own, and returns what it printed.
/// </summary>
public sealed class HostRun : IDisposable
{
    public readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    public readonly Dictionary<string, string> Env = new Dictionary<string, string>();

    public HostRun() => Directory.CreateDirectory(DataDir);

    /// <summary>The game's save in its data folder, in the game's own format.</summary>
    public PlayerData Save
    {
        get => JsonConvert.DeserializeObject<PlayerData>(SaveManager.DecodeAndUncompressString(File.ReadAllText(Path.Combine(DataDir, "playerData.sav"))));
        set => File.WriteAllText(Path.Combine(DataDir, "playerData.sav"), SaveManager.CompressAndEncodeString(JsonConvert.SerializeObject(value)));
    }

    public string Play(params string[] commands)
    {
        var info = new ProcessStartInfo("dotnet", "\"" + typeof(Program).Assembly.Location + "\"")
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
            WorkingDirectory = Path.GetDirectoryName(typeof(Program).Assembly.Location),
        };
        info.Environment["GAME_DATA_DIR"] = DataDir;
        foreach (var e in Env) info.Environment[e.Key] = e.Value;
        using var process = Process.Start(info);
        var stderr = process.StandardError.ReadToEndAsync();
        var stdout = process.StandardOutput.ReadToEndAsync();
        foreach (var c in commands) process.StandardInput.WriteLine(c);
        process.StandardInput.WriteLine("quit");
        process.StandardInput.Close();
        if (!process.WaitForExit(120000)) { process.Kill(true); throw new TimeoutException("the game did not quit"); }
        return stdout.Result + stderr.Result;
    }

    public void Dispose() { try { Directory.Delete(DataDir, true); } catch (IOException) { } }
}
