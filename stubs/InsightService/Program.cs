// Stand-in for the Obrotro Insight Service: InsightService.exe <port> <newest-version> <folder>.
// An HttpListener on 127.0.0.1 that stores the body of each upload (a POST) as a new file in
// <folder> and answers any other request with <newest-version>, as the version URL does.
using System;
using System.IO;
using System.Net;
using System.Text;

namespace InsightService
{
    /// <summary>
    /// The stand-in's entry point.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Directory.CreateDirectory(args[2]);
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("Listening on port {0}.", args[0]);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string answer = args[1];
                if (context.Request.HttpMethod == "POST")
                {
                    answer = Path.Combine(args[2], Guid.NewGuid() + ".log");
                    using (FileStream file = File.Create(answer))
                    {
                        context.Request.InputStream.CopyTo(file);
                    }
                }
                byte[] body = Encoding.UTF8.GetBytes(answer);
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
