// Stand-in for the PuzzleBank service (the studio's Azure Mobile Services backend, not here): started on its own
// before the game. Usage: PuzzleBankServer [--port N] [--key APPLICATION_KEY] [--promo-codes FILE]
// (FILE: a JSON array of promo code rows, e.g. [{ "code": "COINS", "VirtualGoods": [{ "Name": "Coins", "Value": 50 }] }]).
using System;
using System.IO;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace PuzzleBankServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 8631;
            string key = PuzzleBankService.DefaultKey;
            string promoCodes = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port")
                    port = int.Parse(args[i + 1]);
                else if (args[i] == "--key")
                    key = args[i + 1];
                else if (args[i] == "--promo-codes")
                    promoCodes = args[i + 1];
            }
            using (var service = PuzzleBankService.Start(port, key))
            {
                if (promoCodes != null)
                    foreach (JObject code in JArray.Parse(File.ReadAllText(promoCodes)))
                        service.Insert("PromoCode", code);
                Console.WriteLine("PuzzleBank stand-in listening on " + service.Url);
                using (var stop = new ManualResetEventSlim())
                {
                    Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                    stop.Wait();
                }
            }
        }
    }
}
