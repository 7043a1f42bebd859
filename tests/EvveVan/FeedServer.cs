/*
 * A small HTTP server on 127.0.0.1 for the updater tests: serves the files it is given (an update XML,
 * an installer) by path and answers 404 for any other path. Each test starts its own and disposes it.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace VelrelorDCEPlayer.Tests.Updates
{
    public sealed class FeedServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();

        /// <summary>
        /// Starts listening on a free loopback port
        /// </summary>
        public FeedServer()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            BaseUri = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            listener.Prefixes.Add(BaseUri);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Root address of the server, ending with a slash
        /// </summary>
        public string BaseUri { get; private set; }

        /// <summary>
        /// Serves the bytes at the path (e.g. "setup.exe"); returns the full address
        /// </summary>
        public string Put(string path, byte[] body)
        {
            lock (files)
            {
                files["/" + path] = body;
            }
            return BaseUri + path;
        }

        /// <summary>
        /// Serves the text as UTF-8 at the path; returns the full address
        /// </summary>
        public string Put(string path, string text)
        {
            return Put(path, Encoding.UTF8.GetBytes(text));
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // closed
                }
                byte[] body;
                lock (files)
                {
                    files.TryGetValue(context.Request.Url.AbsolutePath, out body);
                }
                context.Response.StatusCode = body == null ? 404 : 200;
                body = body ?? new byte[0];
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
