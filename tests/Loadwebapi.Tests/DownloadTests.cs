/*
 * Runs the built program end to end against the served data folder and checks the CSV files it
 * leaves in its working folder, for each selection type and for a rejected password, a herd the
 * server lacks, and a settings file that overrides the arguments. The last test calls the herd
 * lookup in-process instead. The class fixture is created once, so every test here shares one
 * server process and one data folder, and each run gets its own fresh working folder.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace Loadwebapi.Tests
{
    public class DownloadTests : IClassFixture<StubApiFixture>
    {
        readonly StubApiFixture _api;

        public DownloadTests(StubApiFixture api)
        {
            _api = api;
        }

        /// <summary>The served text is saved as it is with its header, and without its first line.</summary>
        void AssertSaved(string folder, string document, string served)
        {
            // Each document yields two files: the served text unchanged under "-with-header.csv",
            // and the text after its first '\n' under ".csv"; for "SampleId;Value\r\n1;0.8\r\n"
            // the second holds "1;0.8\r\n".
            string content = File.ReadAllText(Path.Combine(_api.DataFolder, served));
            Assert.Equal(content, File.ReadAllText(Path.Combine(folder, document + "-with-header.csv")));
            Assert.Equal(content.Substring(content.IndexOf('\n') + 1), File.ReadAllText(Path.Combine(folder, document + ".csv")));
        }

        [Fact]
        public void Type1_downloads_each_listed_GplusE_document()
        {
            var (folder, _) = _api.Run("alice", "secret", "1");
            AssertSaved(Path.Combine(folder, "GplusE"), "phenotypes", "GplusE/phenotypes");
            AssertSaved(Path.Combine(folder, "GplusE"), "samples", "GplusE/samples");
            // Two GplusE documents, each saved in both forms, give four files.
            Assert.Equal(4, Directory.GetFiles(Path.Combine(folder, "GplusE")).Length);
        }

        [Fact]
        public void Type2_downloads_each_listed_datamart()
        {
            var (folder, _) = _api.Run("alice", "secret", "2");
            AssertSaved(Path.Combine(folder, "herdKPI"), "fertility", "herdKPI/fertility");
            Assert.Equal(2, Directory.GetFiles(Path.Combine(folder, "herdKPI")).Length);
        }

        [Fact]
        public void Type3_downloads_the_six_documents_of_each_herd()
        {
            var (folder, _) = _api.Run("alice", "secret", "3", "1,2");
            foreach (string herd in new[] { "1", "2" })
                foreach (string document in StubApiFixture.HerdDocuments)
                    AssertSaved(Path.Combine(folder, "herds", herd), document + ".csv", $"herds/{herd}/{document}.csv");
        }

        [Fact]
        public void A_wrong_password_prints_the_status_and_downloads_nothing()
        {
            var (folder, output) = _api.Run("alice", "wrong", "1");
            Assert.Contains("401 (Unauthorized)", output);
            Assert.Empty(Directory.GetFiles(Path.Combine(folder, "GplusE")));
        }

        [Fact]
        public void A_document_the_API_lacks_is_not_written()
        {
            // Herd 9 has no files in the data folder, so each request gets a 404. The run is still
            // expected to finish normally, with the herd folder created but left empty.
            var (folder, output) = _api.Run("alice", "secret", "3", "9");
            Assert.Contains("404 (Not Found)", output);
            Assert.Contains("Finished normally", output);
            Assert.Empty(Directory.GetFiles(Path.Combine(folder, "herds", "9")));
        }

        [Fact]
        public void The_settings_file_wins_over_the_arguments()
        {
            string program = StubApiFixture.NewFolder();
            foreach (string file in new[] { "Loadwebapi.exe", "Newtonsoft.Json.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(program, file));
            File.WriteAllText(Path.Combine(program, "Loadwebapi.exe.config"),
                "<configuration><appSettings><add key=\"username\" value=\"alice\" /><add key=\"password\" value=\"secret\" />" +
                "<add key=\"select\" value=\"3\" /><add key=\"herd\" value=\"2\" /></appSettings></configuration>");

            var (folder, _) = _api.RunProgram(Path.Combine(program, "Loadwebapi.exe"), "bob", "other", "1");
            AssertSaved(Path.Combine(folder, "herds", "2"), "animals.csv", "herds/2/animals.csv");
            // Six herd documents saved in both forms give twelve files, and the absent GplusE
            // folder shows that type 1 from the arguments was not used.
            Assert.Equal(12, Directory.GetFiles(Path.Combine(folder, "herds", "2")).Length);
            Assert.False(Directory.Exists(Path.Combine(folder, "GplusE")));
        }

        [Fact]
        public async Task getHerds_returns_the_served_herds()
        {
            // herds.json holds two herds, so Count is 2, the first Id is 1 and the second Name is
            // "South Farm".
            var herds = await AbstractDDWClient.getHerds("alice", "secret");
            Assert.Equal(2, (int)herds.Count);
            Assert.Equal(1, (int)herds[0].Id);
            Assert.Equal("South Farm", (string)herds[1].Name);
        }
    }
}
