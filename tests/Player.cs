/*
 * Builds a fresh player for each test. The constructor clears the engine, registers and loads the
 * Player4DS scene and runs one frame, and Dispose deletes the temporary folder. Helpers find scene
 * objects by name, write sequence description files, open them through GameManager, set sliders,
 * and run a local HTTP server for network tests.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the player as the example does, on the example's scene, and acts on it as a user would.
/// Each test gets a new engine and a temporary folder, which also holds the remembered settings.
/// </summary>
public abstract class Player : IDisposable
{
    protected readonly string dir = Directory.CreateTempSubdirectory("player4ds").FullName;

    protected Player()
    {
        // Invariant culture keeps number text such as .50 and the written sequence files
        // independent of the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Directory.CreateDirectory(Path.Combine(dir, "config"));
        // Points XDG_CONFIG_HOME at the test's own config folder before the scene loads.
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(dir, "config"));
        // The engine's object list and the GameManager singleton are static, so both are cleared
        // to keep an earlier test's objects out; shared static state is also why parallel runs are
        // disabled.
        EngineLoop.Clear();
        GameManager.instance = null;
        EngineLoop.RegisterScene("Player4DS", Player4DSScene.Build);
        SceneManager.LoadScene("Player4DS");
        // One frame lets the newly loaded scene run before a test acts on it.
        Program.Frames(1);
    }

    public void Dispose() => Directory.Delete(dir, true);

    protected static void Frames(int count = 1) => Program.Frames(count);
    protected static GameObject Get(string name) => Program.Find(name);
    protected static T Get<T>(string name) => Program.Find(name).GetComponent<T>();
    protected static unity4dv.Plugin4DS Plugin => Get<unity4dv.Plugin4DS>("fdvsequence4DS");
    protected static Material SequenceMaterial => Get<Renderer>("fdvsequence4DS").sharedMaterial;

    /// <summary>Writes a sequence described as the plugin stand-in reads it.</summary>
    protected string Sequence(string name, int frames = 300, bool vertexColor = false)
    {
        var path = Path.Combine(dir, name);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        // The bool is interpolated as True or False.
        File.WriteAllText(path, $"SequenceNbOfFrames={frames}\nFramerate=30\nNbVertices=1200\nNbTriangles=2000\nTextureSize=1024\nTextureEncoding=ASTC\nHasVertexColor={vertexColor}\n");
        return path;
    }

    protected string Open(string name, int frames = 300, bool vertexColor = false)
    {
        var path = Sequence(name, frames, vertexColor);
        // Fails the test at once if GameManager refuses the file, then runs one frame.
        Assert.True(GameManager.instance.OpenSequence(path));
        Frames();
        return path;
    }

    protected static void Set(string slider, float value) => Get<UnityEngine.UI.Slider>(slider).value = value;

    protected static int FreePort()
    {
        // Port 0 lets the system pick a free port; the probe stops at once, so the port is free
        // again, and a request to it fails unless Serve is started on it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    /// <summary>Serves the text at every path of http://127.0.0.1:port/ until disposed.</summary>
    protected static HttpListener Serve(int port, string text)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        // An HttpListenerException from a request or from stopping is swallowed, and the loop ends
        // once IsListening turns false.
        Task.Run(() =>
        {
            while (listener.IsListening)
            {
                try
                {
                    var context = listener.GetContext();
                    // Every request, whatever its path, gets the same UTF-8 body.
                    var body = System.Text.Encoding.UTF8.GetBytes(text);
                    context.Response.OutputStream.Write(body);
                    context.Response.Close();
                }
                catch (HttpListenerException) { }
            }
        });
        return listener;
    }
}
