/*
 * A stand-in for the document-integration web service, so that the client library can be tried
 * and tested here. It is not that service: it answers SOAP 1.1 by hand on HttpListener, keeps its
 * state in memory, and computes every answer from what it was sent. The body's first element names
 * the operation, and its namespace tells version 2 from version 1.1, whose compressed data is a zip
 * made by zip.exe instead of GZip. Each operation is a method below whose parameters carry the
 * element names of the call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using Telrilor.LBI.Common;
using WebReference;

namespace StandIn
{
    public class StandInService
    {
        public const string Version11Namespace = "http://vendor.example/eai/lynxwebserice/";
        private const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

        private class StoredDocument
        {
            public ulong Id;
            public string Xml;
            public ulong AttachmentSetId;
            public bool Processed;
        }

        private class AttachmentSet
        {
            public string Description;
            public List<DocumentAttachment> Attachments = new List<DocumentAttachment>();
        }

        private class InterfaceBatch
        {
            public ulong Id;
            public string Source;
            public List<byte[]> Parts = new List<byte[]>();
            public List<string> Errors = new List<string>();
            public bool Finalized;
        }

        private readonly HttpListener _listener = new HttpListener();
        private readonly string _user, _password;
        private readonly Dictionary<ulong, AttachmentSet> _sets = new Dictionary<ulong, AttachmentSet>();
        private readonly Dictionary<ulong, StoredDocument> _documents = new Dictionary<ulong, StoredDocument>();
        private readonly Dictionary<ulong, InterfaceBatch> _batches = new Dictionary<ulong, InterfaceBatch>();
        private ulong _nextId = 1;
        // Requests are answered one at a time, so this holds the version of the current call.
        private bool _version11;

        public string Url { get; private set; }

        public StandInService(int port, string user, string password)
        {
            _user = user;
            _password = password;
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            Url = "http://127.0.0.1:" + port + "/LynXWebService.asmx";
        }

        public void Start()
        {
            _listener.Start();
            Thread thread = new Thread(Serve);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            if (_user != null)
            {
                // HTTP Basic is checked here: Mono's listener, left to do it, answers the challenge
                // without reading the request, and the connection then stalls.
                string authorization = context.Request.Headers["Authorization"] ?? "";
                string given = authorization.StartsWith("Basic ")
                    ? Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(6))) : null;
                if (given != _user + ":" + _password)
                {
                    // The body is read first, so that the connection is ready for the next request.
                    context.Request.InputStream.CopyTo(Stream.Null);
                    response.StatusCode = 401;
                    response.AddHeader("WWW-Authenticate", "Basic realm=\"stand-in\"");
                    response.Close();
                    return;
                }
            }

            MemoryStream reply = new MemoryStream();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = new UTF8Encoding(false);
            using (XmlWriter writer = XmlWriter.Create(reply, settings))
            {
                writer.WriteStartElement("soap", "Envelope", SoapNamespace);
                writer.WriteStartElement("soap", "Body", SoapNamespace);
                try
                {
                    XmlDocument request = new XmlDocument();
                    request.Load(context.Request.InputStream);
                    XmlElement operation = FirstElement(FirstElement(request.DocumentElement, "Body"), null);
                    WriteResult(writer, operation);
                }
                catch (Exception ex)
                {
                    response.StatusCode = 500;
                    writer.WriteStartElement("soap", "Fault", SoapNamespace);
                    writer.WriteElementString("faultcode", "soap:Server");
                    writer.WriteElementString("faultstring", ex is TargetInvocationException ? ex.InnerException.Message : ex.Message);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
            }

            response.ContentType = "text/xml; charset=utf-8";
            response.ContentLength64 = reply.Length;
            response.OutputStream.Write(reply.ToArray(), 0, (int)reply.Length);
            response.Close();
        }

        /// <summary>
        /// Calls the method named by the operation with the parameters read by element name, and
        /// writes its result as OpResponse/OpResult in the request's namespace.
        /// </summary>
        private void WriteResult(XmlWriter writer, XmlElement operation)
        {
            string ns = operation.NamespaceURI;
            _version11 = ns == Version11Namespace;
            MethodInfo method = GetType().GetMethod(operation.LocalName, BindingFlags.NonPublic | BindingFlags.Instance);
            if (method == null)
                throw new Exception("Unknown operation " + operation.LocalName + ".");

            ParameterInfo[] parameters = method.GetParameters();
            object[] args = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                Type type = parameters[i].ParameterType;
                XmlElement element = FirstElement(operation, parameters[i].Name);
                if (element == null)
                    args[i] = type.IsValueType ? Activator.CreateInstance(type) : null;
                else
                    args[i] = Serializer(type, parameters[i].Name, ns).Deserialize(new XmlNodeReader(element));
            }
            object result = method.Invoke(this, args);

            writer.WriteStartElement(operation.LocalName + "Response", ns);
            if (method.ReturnType != typeof(void))
                Serializer(method.ReturnType, operation.LocalName + "Result", ns).Serialize(writer, result);
            writer.WriteEndElement();
        }

        private static XmlSerializer Serializer(Type type, string name, string ns)
        {
            XmlRootAttribute root = new XmlRootAttribute(name);
            root.Namespace = ns;
            return new XmlSerializer(type, root);
        }

        private static XmlElement FirstElement(XmlNode parent, string localName)
        {
            foreach (XmlNode node in parent.ChildNodes)
            {
                if (node is XmlElement && (localName == null || node.LocalName == localName))
                    return (XmlElement)node;
            }
            return null;
        }

        #region Compression and text

        /// <summary>
        /// Version 2 sends GZip; version 1.1 sends a zip of one file, whose content is wanted.
        /// </summary>
        private byte[] Decompress(byte[] data)
        {
            MemoryStream output = new MemoryStream();
            if (_version11)
            {
                using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
                using (Stream entry = zip.Entries[0].Open())
                {
                    entry.CopyTo(output);
                }
            }
            else
            {
                using (GZipStream zip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
                {
                    zip.CopyTo(output);
                }
            }
            return output.ToArray();
        }

        /// <summary>
        /// UTF-16 text, with or without the byte order mark that a file written by the client has.
        /// </summary>
        private static string Text(byte[] data)
        {
            return new StreamReader(new MemoryStream(data), Encoding.Unicode, true).ReadToEnd();
        }

        /// <summary>
        /// UTF-16 bytes; compressed, they are GZip at version 2 and, at version 1.1, a zip whose one
        /// entry is compressedFileName.xml, as the client's unzip expects.
        /// </summary>
        private byte[] Encode(string text, bool compressed, string compressedFileName)
        {
            if (!compressed)
                return Encoding.Unicode.GetBytes(text);
            if (!_version11)
                return CompressionUtil.ConvertStringToCompressedBytes(text);

            MemoryStream output = new MemoryStream();
            using (ZipArchive zip = new ZipArchive(output, ZipArchiveMode.Create, true))
            using (Stream entry = zip.CreateEntry(compressedFileName + ".xml").Open())
            {
                byte[] bytes = Encoding.Unicode.GetBytes(text);
                entry.Write(bytes, 0, bytes.Length);
            }
            return output.ToArray();
        }

        #endregion

        #region Lookups

        private void CheckPassword(string password)
        {
            if (_user != null && password != _password)
                throw new Exception("The password is not valid.");
        }

        private AttachmentSet FindSet(ulong id)
        {
            if (!_sets.ContainsKey(id))
                throw new Exception("Attachment set " + id + " does not exist.");
            return _sets[id];
        }

        private StoredDocument FindDocument(ulong id)
        {
            if (!_documents.ContainsKey(id))
                throw new Exception("Document " + id + " does not exist.");
            return _documents[id];
        }

        private InterfaceBatch FindBatch(ulong id)
        {
            if (!_batches.ContainsKey(id))
                throw new Exception("Interface batch " + id + " does not exist.");
            return _batches[id];
        }

        #endregion

        #region Documents

        /// <summary>
        /// Checks the password, the attachment set and that the document is XML, and stores the
        /// document unprocessed.
        /// </summary>
        private StoredDocument Submit(string document, string password, ulong attachmentSetId)
        {
            CheckPassword(password);
            if (attachmentSetId != 0)
                FindSet(attachmentSetId);
            new XmlDocument().LoadXml(document);

            StoredDocument stored = new StoredDocument();
            stored.Id = _nextId++;
            stored.Xml = document;
            stored.AttachmentSetId = attachmentSetId;
            _documents[stored.Id] = stored;
            return stored;
        }

        /// <summary>
        /// Processes the document: the reply tells its id, root element, element count and the
        /// number of attachments in its set.
        /// </summary>
        private string Reply(StoredDocument document)
        {
            document.Processed = true;
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(document.Xml);
            int attachments = document.AttachmentSetId == 0 ? 0 : _sets[document.AttachmentSetId].Attachments.Count;
            return string.Format("<DocumentReply DocumentId=\"{0}\" Root=\"{1}\" Elements=\"{2}\" Attachments=\"{3}\" />",
                                 document.Id, xml.DocumentElement.Name, xml.GetElementsByTagName("*").Count, attachments);
        }

        private static string Status(StoredDocument document)
        {
            return document.Processed ? "Processed" : "Queued";
        }

        private bool TestConnectivity()
        {
            return true;
        }

        private bool LoginUser(string userID, string password, string role, string environment, bool debug)
        {
            return _user != null && userID == _user && password == _password;
        }

        private string ProcessDocument(string document, string password, int attachmentsetID)
        {
            return Reply(Submit(document, password, (ulong)attachmentsetID));
        }

        private int ProcessDocumentBatch(string document, string password, int attachmentsetID)
        {
            return (int)Submit(document, password, (ulong)attachmentsetID).Id;
        }

        private string GetDocumentStatus(int documentId)
        {
            return Status(FindDocument((ulong)documentId));
        }

        private string GetDocument(int documentId)
        {
            return Reply(FindDocument((ulong)documentId));
        }

        private byte[] GetDocumentEx(ulong documentId, bool compressed, string compressedFileName)
        {
            return Encode(Reply(FindDocument(documentId)), compressed, compressedFileName);
        }

        private byte[] ProcessDocumentEx(bool mode, string password, ulong attachmentsetID, ulong interfacebatchID,
                                         byte[] data, bool compressed, string compressedFileName)
        {
            string reply = Reply(Submit(Text(compressed ? Decompress(data) : data), password, attachmentsetID));
            // At version 2 a compressed call in mode true is answered as plain UTF-16.
            return Encode(reply, compressed && (_version11 || !mode), compressedFileName);
        }

        #endregion

        #region Attachment sets

        private int CreateAttachmentSet(string description)
        {
            AttachmentSet set = new AttachmentSet();
            set.Description = description;
            ulong id = _nextId++;
            _sets[id] = set;
            return (int)id;
        }

        private bool AddAttachmentToSet(ulong setId, ushort attachmentType, string filename, string extension, string key,
                                        string queueName, string itemName, byte[] bytes, bool compressed, string compressedFileName)
        {
            AttachmentSet set = FindSet(setId);
            DocumentAttachment attachment = new DocumentAttachment();
            attachment.ObjectType = (MediaObjectType)attachmentType;
            attachment.SequenceNumber = (uint)set.Attachments.Count + 1;
            attachment.FileName = filename;
            attachment.Key = key;
            attachment.QueueName = queueName;
            attachment.ItemName = itemName;
            attachment.RawData = compressed ? Decompress(bytes) : bytes;
            set.Attachments.Add(attachment);
            return true;
        }

        #endregion

        #region Interface batches

        /// <summary>
        /// Batch 0 opens a new batch, any other id appends to it. Finalize checks that each part
        /// is XML and records the errors.
        /// </summary>
        private ulong UploadInterfaceBatch(ulong batchID, bool developerMode, string source, byte[] uploadData,
                                           bool finalize, bool compressed, string compressedFileName)
        {
            InterfaceBatch batch;
            if (batchID == 0)
            {
                batch = new InterfaceBatch();
                batch.Id = _nextId++;
                batch.Source = source;
                _batches[batch.Id] = batch;
            }
            else
            {
                batch = FindBatch(batchID);
            }
            batch.Parts.Add(compressed ? Decompress(uploadData) : uploadData);

            if (finalize)
            {
                batch.Errors.Clear();
                for (int i = 0; i < batch.Parts.Count; i++)
                {
                    try
                    {
                        new XmlDocument().Load(new MemoryStream(batch.Parts[i]));
                    }
                    catch (XmlException ex)
                    {
                        batch.Errors.Add("Part " + (i + 1) + ": " + ex.Message);
                    }
                }
                batch.Finalized = true;
            }
            return batch.Id;
        }

        private byte[] GetInterfaceBatchErrors(ulong batchID, bool compressed, string compressedFileName)
        {
            return Encode(string.Join(Environment.NewLine, FindBatch(batchID).Errors), compressed, compressedFileName);
        }

        private DataSet GetInterfaceBatches()
        {
            DataTable table = new DataTable("InterfaceBatch");
            table.Columns.Add("BatchId", typeof(ulong));
            table.Columns.Add("Source", typeof(string));
            table.Columns.Add("Parts", typeof(int));
            table.Columns.Add("Finalized", typeof(bool));
            table.Columns.Add("Errors", typeof(int));
            foreach (InterfaceBatch batch in _batches.Values)
                table.Rows.Add(batch.Id, batch.Source, batch.Parts.Count, batch.Finalized, batch.Errors.Count);

            DataSet dataSet = new DataSet("InterfaceBatches");
            dataSet.Tables.Add(table);
            return dataSet;
        }

        private void ResetInterfaceBatch(ulong batchID)
        {
            InterfaceBatch batch = FindBatch(batchID);
            batch.Parts.Clear();
            batch.Errors.Clear();
            batch.Finalized = false;
        }

        #endregion

        #region Document requests

        /// <summary>
        /// Inline attachments form a new set unless the request names one. In batch mode the
        /// document is queued and the reply's contents tell its status.
        /// </summary>
        private DocumentRequest ProcessDocumentRequest(DocumentRequest request)
        {
            string contents = request.EnableCompression
                ? CompressionUtil.ConvertCompressedBytesToString(request.RawData) : request.Contents;
            ulong setId = request.AttachmentId;
            if (setId == 0 && request.Attachments != null)
            {
                AttachmentSet set = new AttachmentSet();
                set.Description = request.AttachmentSetDescription;
                set.Attachments.AddRange(request.Attachments);
                setId = _nextId++;
                _sets[setId] = set;
            }
            StoredDocument document = Submit(contents, request.Password, setId);
            return Respond(request, document, request.BatchMode ? Status(document) : Reply(document));
        }

        private DocumentRequest GetDocumentRequest(DocumentRequest request)
        {
            CheckPassword(request.Password);
            StoredDocument document = FindDocument(request.DocumentId);
            return Respond(request, document, Reply(document));
        }

        /// <summary>
        /// The request comes back with the document's ids, its contents compressed or not, and,
        /// when asked for, the set's attachments of the output type.
        /// </summary>
        private DocumentRequest Respond(DocumentRequest request, StoredDocument document, string contents)
        {
            request.DocumentId = document.Id;
            request.AttachmentId = document.AttachmentSetId;
            request.Password = null;
            request.Contents = request.EnableCompression ? null : contents;
            request.RawData = request.EnableCompression ? CompressionUtil.ConvertStringToCompressedBytes(contents) : null;
            request.Attachments = null;
            if (request.GetOutputAttachments && document.AttachmentSetId != 0)
            {
                List<DocumentAttachment> output = new List<DocumentAttachment>();
                foreach (DocumentAttachment stored in _sets[document.AttachmentSetId].Attachments)
                {
                    if (stored.ObjectType != request.OutputAttachmentType)
                        continue;
                    DocumentAttachment attachment = new DocumentAttachment();
                    attachment.ObjectType = stored.ObjectType;
                    attachment.SequenceNumber = stored.SequenceNumber;
                    attachment.Key = stored.Key;
                    attachment.ItemName = stored.ItemName;
                    attachment.FileName = stored.FileName;
                    attachment.QueueName = stored.QueueName;
                    attachment.RawData = request.GetOutputAttachmentRecordsOnly ? null : stored.RawData;
                    output.Add(attachment);
                }
                request.Attachments = output.ToArray();
            }
            return request;
        }

        #endregion
    }
}
