/*
 * Serves a folder's files over HTTP on a loopback port for tests that need an update server. The
 * constructor picks a port, starts the listener and starts a background thread that answers each
 * request with the file's bytes or a 404. Dispose closes the listener, which ends that thread.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

/// <summary>Serves a folder's files on a free port of 127.0.0.1, as the update server would.</summary>
sealed class LocalServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly string root;
    public readonly string Address;

    public LocalServer(string root)
    {
        this.root = root;
        // Port 0 lets the system choose a free port. It is released at once so that HttpListener
        // can take it.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Address = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(Address);
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            // GetContext throws once Dispose closes the listener, and the thread then returns.
            try { context = listener.GetContext(); }
            catch (Exception) { return; }
            // The path is unescaped and its leading slash trimmed so that Path.Combine keeps it
            // under root; "/a%20b.txt" maps to root/a b.txt.
            string file = Path.Combine(root, Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/'));
            if (File.Exists(file))
            {
                byte[] body = File.ReadAllBytes(file);
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            else
            {
                context.Response.StatusCode = 404;
            }
            // Close sends the response: the file's bytes, or an empty body with status 404.
            context.Response.Close();
        }
    }

    public void Dispose()
    {
        listener.Close();
    }
}
