using System.Diagnostics;
using System.IO;
using WebProxy = Telrilor.Sandhi.LynX.WebProxy;
using Xunit;

namespace LynX.Tests
{
    /// <summary>
    /// Compressed calls at version 1.1 go through WebProxy11, which runs zip.exe and unzip.exe
    /// from UtilityPath; here those are links to the machine's zip and unzip.
    /// </summary>
    public class Version11Tests : IClassFixture<StandInFixture>
    {
        private const string Password = StandInFixture.Password;
        private readonly StandInFixture _standIn;

        public Version11Tests(StandInFixture standIn)
        {
            _standIn = standIn;
        }

        [Fact]
        public void CompressedCallsGoThroughTheZipUtilities()
        {
            string utilities = Path.Combine(_standIn.Folder, "utilities");
            Directory.CreateDirectory(utilities);
            Process.Start("ln", "-s /usr/bin/zip \"" + Path.Combine(utilities, "zip.exe") + "\"").WaitForExit();
            Process.Start("ln", "-s /usr/bin/unzip \"" + Path.Combine(utilities, "unzip.exe") + "\"").WaitForExit();

            WebProxy proxy = _standIn.NewProxy();
            proxy.UtilityPath = utilities;
            proxy.SetWebServiceVersion("1.1");

            int id = proxy.ProcessDocumentBatch("<memo />", Password, 0);
            Assert.Contains("DocumentId=\"" + id + "\" Root=\"memo\"", proxy.GetDocument2(id, true));
            Assert.Contains("Root=\"order\" Elements=\"2\"", proxy.ProcessDocument2(true, "<order><line /></order>", true, Password, 0, 0));
            Assert.Contains("Root=\"order\" Elements=\"1\"", proxy.ProcessDocument2(false, "<order />", true, Password, 0, 0));

            string bad = _standIn.WriteFile("bad11.xml", "<rows><row></rows>");
            int batch = proxy.UploadInterfaceBatch(0, false, "ledger", bad, true, true);
            Assert.StartsWith("Part 1:", proxy.GetInterfaceBatchErrors(batch, true));
        }
    }
}
