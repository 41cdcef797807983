/*
 * Runs the built Preloader.exe under mono in an empty temporary working directory and judges it
 * from outside: by windows found with xdotool, by its redirected standard output and by the files
 * it leaves. Start puts stubs first on PATH, so programs that Preloader starts by name are looked
 * up there first. Content comes from python3's http.server over a temporary folder, or from
 * stubs/serve, on a free loopback port. Tests run one at a time because they search the same X
 * display for windows by title.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the built Preloader.exe with mono, as a user does, under the X display of the test command.
public class PreloaderTests
{
    /// <summary>
    /// FindRoot walks up from the test binaries to the first folder that contains stubs. TrimEnd
    /// matters because BaseDirectory ends in a slash, and GetDirectoryName("/a/b/") gives "/a/b"
    /// instead of "/a".
    /// </summary>
    static readonly string Root = FindRoot(AppContext.BaseDirectory);
    static readonly string Stubs = Path.Combine(Root, "stubs");

    static string FindRoot(string dir) =>
        Directory.Exists(Path.Combine(dir, "stubs")) ? dir : FindRoot(Path.GetDirectoryName(dir.TrimEnd('/'))!);

    static Process Start(string file, string dir, StringBuilder output, params string[] args)
    {
        var info = new ProcessStartInfo(file) { WorkingDirectory = dir, RedirectStandardOutput = true };
        foreach (var arg in args) info.ArgumentList.Add(arg);
        // Joined with ':', so the stubs folder is searched before the inherited PATH.
        info.Environment["PATH"] = Stubs + ":" + Environment.GetEnvironmentVariable("PATH");
        // Mono then resolves Windows-style paths without regard to case or backslashes.
        info.Environment["MONO_IOMAP"] = "all";
        var process = Process.Start(info)!;
        // Output lines arrive on another thread, so each append takes the lock that Prints also
        // takes. At end of stream Data is null and appends an empty line.
        process.OutputDataReceived += (_, e) => { lock (output) output.AppendLine(e.Data); };
        process.BeginOutputReadLine();
        return process;
    }

    static Process StartPreloader(string dir, StringBuilder output, params string[] args) =>
        Start("mono", dir, output, [Path.Combine(Root, "src/bin/Debug/net48/Preloader.exe"), .. args]);

    static bool Eventually(Func<bool> condition, int seconds = 60)
    {
        // Polls every 250 ms until the deadline and returns false if the condition never holds.
        for (var end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(250))
            if (condition()) return true;
        return false;
    }

    // xdotool's exit code: 0 when a window of that name was found (and the chained commands ran).
    static bool Xdotool(params string[] args)
    {
        using var process = Process.Start("xdotool", args);
        process.WaitForExit();
        return process.ExitCode == 0;
    }

    /// <summary>
    /// The name is a regular expression, so the ^ and $ anchors keep "Commence" from also matching
    /// "Commence cannot load".
    /// </summary>
    static bool WindowAppears(string name) => Eventually(() => Xdotool("search", "--onlyvisible", "--name", "^" + name + "$"));

    static bool Prints(StringBuilder output, string text) => Eventually(() => { lock (output) return output.ToString().Contains(text); });

    static string TempDir() => Directory.CreateTempSubdirectory("preloader").FullName;

    // Serves www, or with www null the stand-in server stubs/serve, on a free port of 127.0.0.1.
    static (Process server, string url) Serve(string? www)
    {
        // Port 0 makes the system choose a free port. The listener is stopped again so the server
        // can bind that port.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
        listener.Stop();
        var server = www == null
            ? Start(Path.Combine(Stubs, "serve"), Root, new StringBuilder(), port)
            : Start("python3", www, new StringBuilder(), "-m", "http.server", port, "--bind", "127.0.0.1");
        // The server counts as ready once a TCP connection succeeds, which is retried for up to
        // 300 seconds.
        Assert.True(Eventually(() => { try { new TcpClient("127.0.0.1", int.Parse(port)).Dispose(); return true; } catch (SocketException) { return false; } }, 300));
        return (server, "http://127.0.0.1:" + port);
    }

    [Theory]
    [InlineData()]
    [InlineData("not a url")]
    public void WithoutValidUrlShowsErrorAndExits(params string[] args)
    {
        var dir = TempDir();
        using var preloader = StartPreloader(dir, new StringBuilder(), args);
        try
        {
            Assert.True(WindowAppears("Commence cannot load"));
            // windowfocus --sync waits until the window has focus before Return is sent.
            Assert.True(Xdotool("search", "--onlyvisible", "--name", "^Commence cannot load$", "windowfocus", "--sync", "key", "Return"));
            Assert.True(preloader.WaitForExit(30000));
            Assert.Equal(0, preloader.ExitCode);
            Assert.Empty(Directory.GetFileSystemEntries(dir));
        }
        finally { preloader.Kill(true); }
    }

    [Fact]
    public void LoadsFromServerAndStartsCommence()
    {
        var dir = TempDir();
        var output = new StringBuilder();
        var (server, url) = Serve(null);
        using var preloader = StartPreloader(dir, output, url);
        try
        {
            Assert.True(WindowAppears("Commence"));
            Assert.True(File.Exists(Path.Combine(dir, "Commence", "Commence.exe")));
            Assert.True(Prints(output, "wpeutil: keyboard layout set to 0407:00000407"));
        }
        finally { preloader.Kill(true); server.Kill(true); }
    }

    [Fact]
    public void InvalidKeyboardLayoutFallsBackToUsEnglish()
    {
        var dir = TempDir();
        var www = TempDir();
        // The layout code is a word, not a number, so the expected fallback in the output is 0409.
        File.WriteAllText(Path.Combine(www, "settings.cnf"),
            "<Boost><Application><KeyboardLayoutCode>German</KeyboardLayoutCode></Application></Boost>");
        // Waits for gcab to finish so the cabinet exists before the server starts.
        Start("gcab", www, new StringBuilder(), "-c", "-n", "commence.cab", "settings.cnf").WaitForExit();
        var output = new StringBuilder();
        var (server, url) = Serve(www);
        using var preloader = StartPreloader(dir, output, url);
        try
        {
            Assert.True(Prints(output, "wpeutil: keyboard layout set to 0409:00000409"));
        }
        finally { preloader.Kill(true); server.Kill(true); }
    }

    [Fact]
    public void DownloadErrorShowsMessageAndExits()
    {
        var dir = TempDir();
        var www = TempDir();
        // The served folder is empty, so the download fails.
        var (server, url) = Serve(www);
        using var preloader = StartPreloader(dir, new StringBuilder(), url);
        try
        {
            Assert.True(WindowAppears("OK"));
            // Checks that no settings.cnf was extracted before the message is dismissed.
            Assert.False(File.Exists(Path.Combine(dir, "Commence", "settings.cnf")));
            Assert.True(Xdotool("search", "--onlyvisible", "--name", "^OK$", "windowfocus", "--sync", "key", "Return"));
            Assert.True(preloader.WaitForExit(30000));
        }
        finally { preloader.Kill(true); server.Kill(true); }
    }
}
