/*
 * Writes every document the tests expect into a temporary data folder, then starts the server on a
 * port of its own and blocks until the server prints its first line. Only then can a test run the
 * program. Url goes both into this process's environment and into each child's, so the program
 * finds the same server either way. Dispose ends the server, whose request loop never stops by
 * itself.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Loadwebapi.Tests
{
    /// <summary>
    /// Starts the stand-in API of stubs/DDWApi on a free loopback port over a data folder made here,
    /// and runs the built Loadwebapi.exe under mono against it.
    /// </summary>
    public class StubApiFixture : IDisposable
    {
        public static readonly string[] HerdDocuments = { "animals", "lactations", "milkmeteryields", "milkrecordings", "movements", "reproevents" };
        /// <summary>
        /// Field initializers run before the constructor body, so this folder exists by the time
        /// Serve writes into it.
        /// </summary>
        public readonly string DataFolder = NewFolder();
        public readonly string Url;
        readonly Process _stub;

        public StubApiFixture()
        {
            Serve("GplusE/samples", "SampleId;Value\r\n1;0.8\r\n2;1.1\r\n");
            Serve("GplusE/phenotypes", "SampleId;Trait\r\n1;BHB\r\n");
            Serve("herdKPI/fertility", "HerdId;CalvingInterval\r\n1;392\r\n2;405\r\n");
            Serve("herds.json", "[{\"Id\":1,\"Name\":\"North Farm\"},{\"Id\":2,\"Name\":\"South Farm\"}]");
            foreach (string herd in new[] { "1", "2" })
                foreach (string document in HerdDocuments)
                    Serve($"herds/{herd}/{document}.csv", $"AnimalId;{document}\r\n{herd}0;{document} of {herd}\r\n");

            // Port 0 lets the system choose a free loopback port; the listener is stopped at once
            // so the server process can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = $"http://127.0.0.1:{port}/api/";
            // The tests that call the client in-process read the address from here too.
            Environment.SetEnvironmentVariable("DDW_API_URL", Url);

            string stub = Path.Combine(RepoFolder(), "stubs", "DDWApi", "bin", "Debug", "net48", "DDWApi.exe");
            _stub = Process.Start(new ProcessStartInfo("mono", $"\"{stub}\" \"{DataFolder}\" {port} alice secret")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            // The server prints its "Serving" line only after its listener has started, so any
            // output line means it is accepting requests. Without one within 30 seconds, fixture
            // setup fails.
            var serving = new ManualResetEventSlim();
            _stub.OutputDataReceived += (sender, e) => serving.Set();
            _stub.BeginOutputReadLine();
            if (!serving.Wait(TimeSpan.FromSeconds(30)))
            {
                throw new TimeoutException("the stand-in API did not start");
            }
        }

        public void Serve(string path, string content)
        {
            string file = Path.Combine(DataFolder, path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, content);
        }

        /// <summary>Runs the program in a new working folder and returns that folder and what it printed.</summary>
        public (string folder, string output) RunProgram(string exe, params string[] args)
        {
            string folder = NewFolder();
            // Arguments are joined with single spaces and no quotes, so each must be free of
            // spaces.
            var start = new ProcessStartInfo("mono", $"\"{exe}\" {string.Join(" ", args)}")
            {
                UseShellExecute = false,
                WorkingDirectory = folder,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            start.EnvironmentVariables["DDW_API_URL"] = Url;
            // MONO_IOMAP=all lets mono resolve file paths without regard to case and with
            // backslash separators.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process program = Process.Start(start))
            {
                // Closing standard input gives the program end of input, so a console read cannot
                // block the run. Reading all output before WaitForExit keeps a full pipe from
                // stalling the child.
                program.StandardInput.Close();
                string output = program.StandardOutput.ReadToEnd();
                program.WaitForExit();
                return (folder, output);
            }
        }

        public (string folder, string output) Run(params string[] args) =>
            RunProgram(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Loadwebapi.exe"), args);

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "loadwebapi-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        static string RepoFolder()
        {
            var folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Climbs from the test output folder to the first ancestor holding "stubs"; past the
            // root, Parent is null and the loop throws.
            while (!Directory.Exists(Path.Combine(folder.FullName, "stubs")))
            {
                folder = folder.Parent;
            }
            return folder.FullName;
        }

        public void Dispose()
        {
            // Kill is needed because the server loops forever waiting for requests.
            _stub.Kill();
            _stub.Dispose();
        }
    }
}
