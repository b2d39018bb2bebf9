/*
 * Tests the proxy's input checks and the service's fault reporting, using one shared
 * StandInFixture that xUnit creates once for the whole class through IClassFixture. The tests
 * cover refused attachment types and extensions, missing files, the version rules and a malformed
 * document. Proxies come from the fixture already pointed at the running service. The test that
 * checks for missing files builds its own unconfigured WebProxy instead.
 */
using System;
using System.Web.Services.Protocols;
using Telrilor.Sandhi.LynX;
using WebProxy = Telrilor.Sandhi.LynX.WebProxy;
using Xunit;

namespace LynX.Tests
{
    /// <summary>
    /// The checks the jobs rest on: attachment types and extensions, files, the version and
    /// faults from the service.
    /// </summary>
    public class RuleTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture _standIn;

        public RuleTests(StandInFixture standIn)
        {
            _standIn = standIn;
        }

        [Theory]
        [InlineData(MediaObjectType.ContentFile, "report.pdf")]
        [InlineData(MediaObjectType.SmartDBStorageLocator, "locator.txt")]
        [InlineData(MediaObjectType.CSV_Data, "rows.csv")]
        public void UnsupportedAttachmentTypeOrExtensionIsRefused(MediaObjectType type, string name)
        {
            // The file really exists, so the refusal must come from the type or the extension and
            // not from a missing file.
            string file = _standIn.WriteFile(name, "data");
            Assert.Throws<ArgumentException>(() => _standIn.NewProxy().AddAttachmentToSetEx(1, (int)type, "key", "queue", "item", file));
        }

        /// <summary>
        /// A proxy with no URL fails on any call to the service, so these must throw before one.
        /// </summary>
        [Fact]
        public void UndefinedTypeAndMissingFilesThrowBeforeAnyCall()
        {
            IWebServiceProxy proxy = new WebProxy();
            string file = _standIn.WriteFile("note.txt", "data");
            // Assert.Throws needs the exact type, so a subclass of Exception would fail this
            // check; 999 is expected to match no MediaObjectType member.
            Exception undefined = Assert.Throws<Exception>(() => proxy.AddAttachmentToSetEx(1, 999, "key", "queue", "item", file));
            Assert.Contains("<999> is not supported", undefined.Message);

            // Nothing was written under this name in the fresh folder.
            string missing = file + ".gone";
            Exception noAttachment = Assert.Throws<Exception>(() => proxy.AddAttachmentToSetEx(1, (int)MediaObjectType.PDF, "key", "queue", "item", missing));
            Assert.Contains("does not exist", noAttachment.Message);
            // Unlike AddAttachmentToSetEx, UploadInterfaceBatch reports a missing file as an
            // ArgumentException naming its uploadFile parameter.
            ArgumentException noUpload = Assert.Throws<ArgumentException>(() => proxy.UploadInterfaceBatch(0, false, "ledger", missing, true, false));
            Assert.Equal("uploadFile", noUpload.ParamName);
        }

        [Fact]
        public void VersionBelowOneIsRefusedAndZeroMeansTheDefault()
        {
            WebProxy proxy = new WebProxy();
            // The property setter refuses 0.5, but SetWebServiceVersion(0) falls back to the
            // default of 2.1.
            Assert.Throws<Exception>(() => proxy.WebServiceVersion = 0.5m);
            proxy.SetWebServiceVersion(0);
            Assert.Equal(2.1m, proxy.WebServiceVersion);
        }

        [Fact]
        public void MalformedDocumentComesBackAsSoapFault()
        {
            // The unclosed element makes the document invalid, and ThrowsAny also accepts
            // subclasses of SoapException.
            Assert.ThrowsAny<SoapException>(() => _standIn.NewProxy().ProcessDocument("<order>", StandInFixture.Password, 0));
        }
    }
}
