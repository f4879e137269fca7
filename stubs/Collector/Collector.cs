// Stand-in for the telemetry collector, a server that can't be had here. It listens on the
// address given on its command line (127.0.0.1), checks and decodes each POST the way the library
// sends it (gzip, a 32-byte HMAC-SHA256 of the client key over the rest, then a compact binary
// ClientToCollectorRequest), prints each record and answers 200, or 400 when the body doesn't
// check out.
namespace Stubs
{
    using System;
    using System.Collections.Concurrent;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Net;
    using System.Security.Cryptography;
    using System.Text;
    using System.Threading;
    using Microsoft.Applications.Telemetry.DataModels;
    using Microsoft.Bond;

    public class Collector : IDisposable
    {
        private const int HashSize = 32;
        private readonly HttpListener _listener = new HttpListener();
        private readonly byte[] _clientKey;
        private readonly Thread _thread;

        /// <summary>
        /// Every request that checked out, with its headers, in the order it came.
        /// </summary>
        public readonly BlockingCollection<Received> Requests = new BlockingCollection<Received>();

        /// <summary>
        /// While above zero, a request that checks out is answered with FailureStatus instead of
        /// 200, and the count goes down by one.
        /// </summary>
        public int FailuresBeforeSuccess;

        public HttpStatusCode FailureStatus = HttpStatusCode.ServiceUnavailable;

        /// <summary>
        /// Every record is printed here as it arrives; null prints nothing.
        /// </summary>
        public TextWriter Log;

        public Collector(string prefix, string clientKey)
        {
            _clientKey = Encoding.ASCII.GetBytes(clientKey);
            _listener.Prefixes.Add(prefix);
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true };
            _thread.Start();
        }

        public static void Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: Collector.exe http://127.0.0.1:PORT/ CLIENT_KEY");
                Environment.Exit(2);
            }

            using (new Collector(args[0], args[1]) { Log = Console.Out })
            {
                Console.WriteLine("Collector listening on {0}", args[0]);
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                HttpStatusCode status = HttpStatusCode.OK;
                try
                {
                    Received received = Decode(context.Request);
                    if (FailuresBeforeSuccess > 0)
                    {
                        FailuresBeforeSuccess--;
                        status = FailureStatus;
                    }
                    else
                    {
                        Print(received.Request);
                        Requests.Add(received);
                    }
                }
                catch (Exception e)
                {
                    status = HttpStatusCode.BadRequest;
                    if (Log != null)
                    {
                        Log.WriteLine("Refused a request: {0}", e.Message);
                    }
                }

                context.Response.StatusCode = (int)status;
                context.Response.Close();
            }
        }

        private Received Decode(HttpListenerRequest request)
        {
            var body = new MemoryStream();
            Stream input = request.InputStream;
            if (request.Headers["Content-Encoding"] == "gzip")
            {
                input = new GZipStream(input, CompressionMode.Decompress);
            }

            input.CopyTo(body);
            byte[] bytes = body.ToArray();
            if (bytes.Length <= HashSize)
            {
                throw new InvalidDataException("The body is too short.");
            }

            using (var hmac = new HMACSHA256(_clientKey))
            {
                byte[] hash = hmac.ComputeHash(bytes, HashSize, bytes.Length - HashSize);
                if (!hash.SequenceEqual(bytes.Take(HashSize)))
                {
                    throw new InvalidDataException("The HMAC does not match.");
                }
            }

            var c2c = new ClientToCollectorRequest();
            c2c.Read(new CompactBinaryProtocolReader(new MemoryStream(bytes, HashSize, bytes.Length - HashSize)));
            return new Received { Headers = request.Headers, Request = c2c };
        }

        private void Print(ClientToCollectorRequest request)
        {
            if (Log == null)
            {
                return;
            }

            foreach (Record record in request.DataPackages.SelectMany(package => package.Records))
            {
                Log.WriteLine("{0} {1} (retry {2})", record.EventType, record.Id, request.RequestRetryCount);
                foreach (var entry in record.Extension)
                {
                    Log.WriteLine("  {0} = {1}", entry.Key, entry.Value);
                }
            }
        }

        public class Received
        {
            public System.Collections.Specialized.NameValueCollection Headers;
            public ClientToCollectorRequest Request;
        }
    }
}
