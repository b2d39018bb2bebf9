using System.Collections.Generic;
using Telrilor.LBI.Common;
using Telrilor.Sandhi.LynX;

namespace Telrilor.LBI
{
    /// <summary>
    /// A document with its options and attachments, as WebProxy.ProcessDocumentRequest and
    /// GetDocumentRequest send it and give it back. With EnableCompression the document travels
    /// compressed in RawData, otherwise as text in Contents.
    /// </summary>
    public class DocumentRequest
    {
        private string _password = null;

        public bool BatchMode { get; set; }
        public bool EncryptPassword { get; set; }
        public ulong AttachmentId { get; set; }
        public string AttachmentSetDescription { get; set; }
        public ulong InterfaceBatchId { get; set; }
        public bool EnableCompression { get; set; }
        public byte[] RawData { get; set; }
        public ulong DocumentId { get; set; }
        public List<DocumentAttachment> Attachments { get; set; }
        public bool GetOutputAttachments { get; set; }
        public bool GetOutputAttachmentRecordsOnly { get; set; }
        public MediaObjectType OutputAttachmentType { get; set; }
        public string Contents { get; set; }

        public void SetPassword(string password)
        {
            _password = password;
        }

        public string GetPassword()
        {
            return _password;
        }

        public void PrepareForTransferToWebService()
        {
            if (EnableCompression)
                RawData = CompressionUtil.ConvertStringToCompressedBytes(Contents);
        }

        public void PrepareForTransferFromWebService()
        {
            if (EnableCompression)
                Contents = CompressionUtil.ConvertCompressedBytesToString(RawData);
        }
    }

    /// <summary>
    /// One attachment of a DocumentRequest. For a FilePointer, FileName is the content.
    /// </summary>
    public class DocumentAttachment
    {
        public MediaObjectType ObjectType { get; set; }
        public uint SequenceNumber { get; set; }
        public string Key { get; set; }
        public string ItemName { get; set; }
        public string FileName { get; set; }
        public string QueueName { get; set; }
        public byte[] RawData { get; set; }
    }
}
