// Stand-in for the hall's servers, on 127.0.0.1 only: the resource server (files of a data
// folder; a folder asked for by name is sent as a zip of its files, the stand-in bundle format),
// the crash-log server (keeps each upload's multipart field "bug" in a logs folder) and the
// in-app purchase receipt check, which answers "0" (unpaid) unless MarkPaid was called for that
// receipt by a test's own code.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace StandInServer
{
    public class ResourceServer
    {
        private readonly WebApplication _app;
        private readonly string _data;
        private readonly string _logs;
        private readonly ConcurrentDictionary<string, string> _paid = new ConcurrentDictionary<string, string>();

        public ResourceServer(string url, string dataFolder, string logFolder)
        {
            _data = dataFolder;
            _logs = logFolder;
            WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls(url);
            _app = builder.Build();
            _app.MapPost("/CatchCrash/Logs", SaveLog);
            _app.MapPost("/receipt", CheckReceipt);
            _app.MapGet("/{**path}", Serve);
        }

        public void Start()
        {
            _app.StartAsync().Wait();
        }

        public void Stop()
        {
            _app.StopAsync().Wait();
        }

        public void MarkPaid(string receipt, int amount, int total)
        {
            _paid[receipt] = "1," + amount + "," + total;
        }

        private IResult Serve(string path)
        {
            string full = Path.GetFullPath(Path.Combine(_data, path ?? ""));
            if (!full.StartsWith(Path.GetFullPath(_data)))
            {
                return Results.NotFound();
            }
            if (File.Exists(full))
            {
                return Results.Bytes(File.ReadAllBytes(full));
            }
            if (!Directory.Exists(full))
            {
                return Results.NotFound();
            }
            using (MemoryStream zip = new MemoryStream())
            {
                using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create))
                {
                    foreach (string file in Directory.GetFiles(full))
                    {
                        archive.CreateEntryFromFile(file, Path.GetFileName(file));
                    }
                }
                return Results.Bytes(zip.ToArray());
            }
        }

        private async Task<string> SaveLog(HttpRequest request)
        {
            IFormFile bug = (await request.ReadFormAsync()).Files["bug"];
            if (bug == null)
            {
                return "no bug field";
            }
            Directory.CreateDirectory(_logs);
            using (FileStream file = File.Create(Path.Combine(_logs, Path.GetFileName(bug.FileName))))
            {
                await bug.CopyToAsync(file);
            }
            return "saved " + Path.GetFileName(bug.FileName);
        }

        private async Task<string> CheckReceipt(HttpRequest request)
        {
            string receipt = (await request.ReadFormAsync())["receipt"];
            string reply;
            return _paid.TryGetValue(receipt ?? "", out reply) ? reply : "0unpaid";
        }

        public static void Main(string[] args)
        {
            string url = args.Length > 0 ? args[0] : "http://127.0.0.1:10180";
            ResourceServer server = new ResourceServer(url, Path.Combine(AppContext.BaseDirectory, "data"), Path.GetFullPath("logs"));
            server.Start();
            Console.WriteLine("stand-in servers on " + url + "; crash logs go to " + Path.GetFullPath("logs"));
            Task.Delay(-1).Wait();
        }
    }
}
