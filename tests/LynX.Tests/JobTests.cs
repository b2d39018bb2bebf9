using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using Telrilor.LBI;
using Telrilor.Sandhi.LynX;
using WebProxy = Telrilor.Sandhi.LynX.WebProxy;
using Xunit;

namespace LynX.Tests
{
    /// <summary>
    /// One test a job, through the library's public calls against the stand-in.
    /// </summary>
    public class JobTests : IClassFixture<StandInFixture>
    {
        private const string Password = StandInFixture.Password;
        private readonly StandInFixture _standIn;

        public JobTests(StandInFixture standIn)
        {
            _standIn = standIn;
        }

        [Fact]
        public void ConnectsWithCredentialsAndIsRefusedAfterReset()
        {
            IWebServiceProxy proxy = new WebProxy();
            proxy.SetUrl(_standIn.Service.Url);
            proxy.SetTimeout(10);
            proxy.SetCredentials(StandInFixture.User, Password, "");
            Assert.True(proxy.TestConnectivity());

            proxy.ResetCredentials();
            WebException refused = Assert.Throws<WebException>(() => proxy.TestConnectivity());
            Assert.Equal(HttpStatusCode.Unauthorized, ((HttpWebResponse)refused.Response).StatusCode);
        }

        [Fact]
        public void LoginUserAcceptsOnlyTheKnownUserAndPassword()
        {
            IWebServiceProxy proxy = _standIn.NewProxy();
            Assert.True(proxy.LoginUser(StandInFixture.User, Password, "clerk", "test", false));
            Assert.False(proxy.LoginUser(StandInFixture.User, "guess", "clerk", "test", false));
        }

        [Fact]
        public void ProcessDocumentAnswersFromTheDocument()
        {
            string reply = _standIn.NewProxy().ProcessDocument("<order><line /><line /></order>", Password, 0);
            // Elements counts every element including the root: order plus two lines makes 3. Set
            // id 0 means no set, so Attachments is 0.
            Assert.Contains("Root=\"order\" Elements=\"3\" Attachments=\"0\"", reply);
        }

        [Fact]
        public void BatchDocumentIsQueuedThenProcessed()
        {
            IWebServiceProxy proxy = _standIn.NewProxy();
            int id = proxy.ProcessDocumentBatch("<invoice />", Password, 0);
            // The order of the three asserts matters. A batch submission only stores the document,
            // GetDocument processes it, and only after that does the status read Processed.
            Assert.Equal("Queued", proxy.GetDocumentStatus(id));
            Assert.Contains("DocumentId=\"" + id + "\" Root=\"invoice\"", proxy.GetDocument(id));
            Assert.Equal("Processed", proxy.GetDocumentStatus(id));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void GetDocument2ReadsTheReply(bool compressed)
        {
            IWebServiceProxy proxy = _standIn.NewProxy();
            int id = proxy.ProcessDocumentBatch("<note />", Password, 0);
            Assert.Contains("DocumentId=\"" + id + "\" Root=\"note\"", proxy.GetDocument2(id, compressed));
        }

        /// <summary>
        /// The attachment comes back from the set, by its existing AttachmentId, with the bytes
        /// the service stored: the file's, or for a FilePointer its path.
        /// </summary>
        [Theory]
        [InlineData(MediaObjectType.ContentFile, "Note.TXT", true)]
        [InlineData(MediaObjectType.PDF, "scan.pdf", false)]
        [InlineData(MediaObjectType.FilePointer, "pointer.doc", false)]
        public void AttachmentReachesTheSet(MediaObjectType type, string name, bool compressed)
        {
            // Only the ContentFile case is sent compressed, so both the compressed and the plain
            // upload paths are covered.
            WebProxy proxy = _standIn.NewProxy();
            string file = _standIn.WriteFile(name, "content of " + name);
            int setId = proxy.CreateAttachmentSet("set");
            Assert.True(proxy.AddAttachmentToSetEx2(setId, (int)type, "key", "queue", "item", file, compressed));

            DocumentRequest request = new DocumentRequest();
            request.SetPassword(Password);
            request.Contents = "<order />";
            request.AttachmentId = (ulong)setId;
            request.GetOutputAttachments = true;
            request.OutputAttachmentType = type;
            // The set holds exactly one attachment, and OutputAttachmentType selects it by its
            // type, so exactly one record comes back.
            DocumentAttachment stored = Assert.Single(proxy.ProcessDocumentRequest(request).Attachments);

            Assert.Equal(name, stored.FileName);
            // The test expects the stored bytes to be the file's UTF-8 text after any
            // decompression, and for a FilePointer the file's path as UTF-16 bytes.
            byte[] expected = type == MediaObjectType.FilePointer
                ? Encoding.Unicode.GetBytes(file) : Encoding.UTF8.GetBytes("content of " + name);
            Assert.Equal(expected, stored.RawData);
        }

        [Fact]
        public void InterfaceBatchCollectsChecksListsAndResets()
        {
            WebProxy proxy = _standIn.NewProxy();
            string good = _standIn.WriteFile("good.xml", "<rows><row /></rows>");
            string bad = _standIn.WriteFile("bad.xml", "<rows><row></rows>");

            // Batch id 0 opens a new batch with the good part, sent compressed. The second call
            // appends the bad part to the same id and finalizes, so only part 2 fails the XML
            // check.
            int id = proxy.UploadInterfaceBatch(0, false, "ledger", good, false, true);
            Assert.Equal(id, proxy.UploadInterfaceBatch(id, false, "ledger", bad, true, false));
            Assert.StartsWith("Part 2:", proxy.GetInterfaceBatchErrors(id, true));

            // Select by id, because other tests' batches are in the same shared service.
            DataRow row = proxy.GetInterfaceBatches().Tables[0].Select("BatchId = " + id)[0];
            Assert.Equal("ledger", row["Source"]);
            Assert.Equal(2, Convert.ToInt32(row["Parts"]));

            proxy.ResetInterfaceBatch((ulong)id);
            // Reset empties the parts and errors, and joining an empty error list gives an empty
            // string.
            Assert.Equal("", proxy.GetInterfaceBatchErrors(id, false));
        }

        [Theory]
        [InlineData(true, true)]
        [InlineData(false, true)]
        [InlineData(true, false)]
        [InlineData(false, false)]
        public void ProcessDocument2ReadsTheReply(bool mode, bool compressed)
        {
            string reply = _standIn.NewProxy().ProcessDocument2(mode, "<order><line /></order>", compressed, Password, 0, 0);
            Assert.Contains("Root=\"order\" Elements=\"2\"", reply);
        }

        /// <summary>
        /// Inline attachments form a new set; GetDocumentRequest then gives the set's attachments
        /// of the output type, and only their records when asked.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void DocumentRequestWithInlineAttachments(bool enableCompression)
        {
            WebProxy proxy = _standIn.NewProxy();
            DocumentRequest request = new DocumentRequest();
            request.SetPassword(Password);
            request.EnableCompression = enableCompression;
            request.Contents = "<order><line /></order>";
            request.AttachmentSetDescription = "inline";
            request.Attachments = new List<DocumentAttachment>();
            foreach (MediaObjectType type in new[] { MediaObjectType.XML, MediaObjectType.PDF })
            {
                DocumentAttachment attachment = new DocumentAttachment();
                attachment.ObjectType = type;
                attachment.FileName = "in/" + type + ".dat";
                attachment.RawData = new byte[] { 1, 2, 3 };
                request.Attachments.Add(attachment);
            }

            DocumentRequest reply = proxy.ProcessDocumentRequest(request);
            // Two inline attachments with no AttachmentId form a new set, so Attachments is 2 and
            // the reply carries that new set's nonzero id.
            Assert.Contains("Root=\"order\" Elements=\"2\" Attachments=\"2\"", reply.Contents);
            Assert.NotEqual(0UL, reply.AttachmentId);

            DocumentRequest fetch = new DocumentRequest();
            fetch.SetPassword(Password);
            fetch.EnableCompression = enableCompression;
            fetch.DocumentId = reply.DocumentId;
            fetch.GetOutputAttachments = true;
            fetch.GetOutputAttachmentRecordsOnly = true;
            fetch.OutputAttachmentType = MediaObjectType.PDF;
            DocumentRequest fetched = proxy.GetDocumentRequest(fetch);

            Assert.Contains("DocumentId=\"" + reply.DocumentId + "\"", fetched.Contents);
            DocumentAttachment output = Assert.Single(fetched.Attachments);
            // Of the XML and PDF attachments only the PDF matches the output type. The test
            // expects the folder part of the sent name "in/PDF.dat" to be gone, and RawData to be
            // null because only records were asked for.
            Assert.Equal("PDF.dat", output.FileName);
            Assert.Null(output.RawData);
        }

        /// <summary>
        /// Compressed calls at version 1.1 go through WebProxy11, which runs zip.exe and unzip.exe
        /// from UtilityPath; here those are links to the machine's zip and unzip.
        /// </summary>
        [Fact]
        public void CompressedCallsGoThroughTheZipUtilities()
        {
            string utilities = Path.Combine(_standIn.Folder, "utilities");
            Directory.CreateDirectory(utilities);
            // The links need a machine with zip and unzip in /usr/bin. The exit codes of ln are
            // not checked, so a failed link only shows up later in the compressed calls.
            Process.Start("ln", "-s /usr/bin/zip \"" + Path.Combine(utilities, "zip.exe") + "\"").WaitForExit();
            Process.Start("ln", "-s /usr/bin/unzip \"" + Path.Combine(utilities, "unzip.exe") + "\"").WaitForExit();

            WebProxy proxy = _standIn.NewProxy();
            proxy.UtilityPath = utilities;
            proxy.SetWebServiceVersion("1.1");

            int id = proxy.ProcessDocumentBatch("<memo />", Password, 0);
            Assert.Contains("DocumentId=\"" + id + "\" Root=\"memo\"", proxy.GetDocument2(id, true));
            // Both modes are sent compressed here. The documents have two elements and one
            // element, which tells the two replies apart.
            Assert.Contains("Root=\"order\" Elements=\"2\"", proxy.ProcessDocument2(true, "<order><line /></order>", true, Password, 0, 0));
            Assert.Contains("Root=\"order\" Elements=\"1\"", proxy.ProcessDocument2(false, "<order />", true, Password, 0, 0));

            string bad = _standIn.WriteFile("bad11.xml", "<rows><row></rows>");
            int batch = proxy.UploadInterfaceBatch(0, false, "ledger", bad, true, true);
            // The batch has one bad part, so its error is reported as Part 1.
            Assert.StartsWith("Part 1:", proxy.GetInterfaceBatchErrors(batch, true));
        }
    }
}
