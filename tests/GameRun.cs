using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// A save folder and a game server stand-in of its own; Play runs the Player on them as a user
/// would, with commands on stdin, and gives what it printed.
/// </summary>
public sealed class GameRun : IDisposable
{
    public const string Enter = "click HomePanel/Home/Des/Info/Btn_Enter\nwait 0.5\n";
    public const string Tap = "click GamePanel/DialogPanel/ClickArea\n";
    public const string ToChoice = Enter + Tap + Tap + Tap;
    public const string Win = ToChoice + "click GamePanel/ChoosePanel/Btns/11\n" + Tap;
    public const string Fail = ToChoice + "click GamePanel/ChoosePanel/Btns/12\n" + Tap + "click GamePanel/ChoosePanel/Btns/22\n";

    /// <summary>
    /// The Player's build output, of the same configuration as the tests.
    /// </summary>
    public static readonly string PlayerDir = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory,
        "../../../../stubs/Player/bin", new DirectoryInfo(AppContext.BaseDirectory).Parent.Name, "net10.0"));

    public readonly string Save = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
    public readonly int Port = FreePort();
    readonly GameServer server;
    string player = PlayerDir;

    public GameRun(string version = "1.0", bool serve = true)
    {
        if (!serve)
            return;
        server = new GameServer(Port, version);
        server.Start();
    }

    public string Play(string commands, bool debug = false)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
            StandardOutputEncoding = Encoding.UTF8,
        };
        start.ArgumentList.Add(Path.Combine(player, "Player.dll"));
        start.ArgumentList.Add("--save");
        start.ArgumentList.Add(Save);
        if (debug)
            start.ArgumentList.Add("--debug");
        start.Environment["HTTP_PROXY"] = "http://127.0.0.1:" + Port;
        start.Environment.Remove("http_proxy");
        start.Environment.Remove("no_proxy");
        start.Environment.Remove("NO_PROXY");
        using (Process p = Process.Start(start))
        {
            var output = p.StandardOutput.ReadToEndAsync();
            try
            {
                p.StandardInput.Write(commands);
                p.StandardInput.Close();
            }
            catch (IOException)
            {
                // The game quit before it read every command.
            }
            if (!p.WaitForExit(60000))
            {
                p.Kill();
                throw new TimeoutException("the Player did not end");
            }
            return output.Result;
        }
    }

    /// <summary>
    /// Later plays run a copy of the Player whose StreamingAssets lack the file at path.
    /// </summary>
    public void Remove(string path)
    {
        player = Save + "-player";
        foreach (string dir in Directory.GetDirectories(PlayerDir, "*", SearchOption.AllDirectories))
            Directory.CreateDirectory(player + dir.Substring(PlayerDir.Length));
        foreach (string file in Directory.GetFiles(PlayerDir, "*", SearchOption.AllDirectories))
            File.Copy(file, player + file.Substring(PlayerDir.Length));
        File.Delete(Path.Combine(player, "StreamingAssets", path));
    }

    /// <summary>
    /// The n-th screen that show printed.
    /// </summary>
    public static string Screen(string output, int n = 0)
    {
        return Regex.Matches(output, @"\[screen\]\n(.*?)\[end\]", RegexOptions.Singleline)[n].Groups[1].Value;
    }

    /// <summary>
    /// A file under the game's writable folder, SAVE/Constellation.
    /// </summary>
    public string Saved(string path)
    {
        return Path.Combine(Save, "Constellation", path);
    }

    public string Prefs { get { return Path.Combine(Save, "data/data/game/files/PlayerPrefs.txt"); } }

    static int FreePort()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    public void Dispose()
    {
        if (server != null)
            server.Stop();
        if (Directory.Exists(Save))
            Directory.Delete(Save, true);
        if (player != PlayerDir)
            Directory.Delete(player, true);
    }
}
