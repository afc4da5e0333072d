/*
 * Entry point: builds the config and its client, downloads all documents, then waits for Enter. A
 * failure surfaces from Wait as an AggregateException.
 */
using System;
using System.Threading.Tasks;

namespace Loadwebapi {
    class Program
    {
        static void Main(string[] args)
        {
            Loaddata(args).Wait();
        }

        static async Task Loaddata(string[] args)
        {
            var config = await AbstractDDWClientConfigBuilder.Create(args);
            AbstractDDWClientBuilder.Create(config).getData();
            "Finished normally. Press Enter to exit".WriteToConsoleWithColor();
            Console.ReadLine();
        }
    }
}
