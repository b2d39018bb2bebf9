/*
 * A SOAP client for the document-integration service that COM callers can create and drive. Every
 * call that goes to the wire first applies the stored or default credentials, then invokes the
 * operation by name and casts the first result. The compressed wrappers check the service version
 * first. At version 2 or above they compress or decompress locally with CompressionUtil and call
 * the byte-array operations. Below version 2 they pass the whole call to a WebProxy11 helper,
 * created on first use, that shares this proxy's URL, timeout and credentials. DocumentRequest
 * objects are mapped to and from the web-reference types, and uncompressed text travels as UTF-16
 * bytes.
 */
using System;
using System.IO;
using System.Net;
using System.Data;
using System.Xml;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.ComponentModel.Design;
using System.Web.Services.Description;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using System.IO.Compression;
using Telrilor.LBI;
using Telrilor.LBI.Common;

namespace Telrilor.Sandhi.LynX
{
    /// <summary>
    /// The ProgId and Guid let COM clients create this class by name. ClassInterfaceType.None means
    /// COM sees only the members of IWebServiceProxy, not an interface generated from the class.
    /// </summary>
    [WebServiceBinding(Name = "LynXWebServiceSoap", Namespace = "http://telrilor.com/eai/lynxwebserice/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [GuidAttribute("9EB65F5C-9E17-4427-9E45-B4F5DD91F12C")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("Telrilor.LynXWebServiceProxy")]
    public class WebProxy : System.Web.Services.Protocols.SoapHttpClientProtocol, IWebServiceProxy
    {
        /// <summary>
        /// This holds the explicit credentials from SetCredentials. While it is null, each request
        /// falls back to the process's default credentials.
        /// </summary>
        private NetworkCredential _credentials = null;

        /// <summary>
        /// Use this value in case the actual utilities are available in 
        /// a different folder on the Web Service Server.
        /// </summary>
        public string UtilityPath = null;

        /// <summary>
        /// A value of 0 means no version has been chosen yet. The first compressed call then treats
        /// it as 2.1, and a failed version check sets it back to 0.
        /// </summary>
        private decimal _webserviceversion = 0;
        /// <summary>
        /// The helper is created only when the version is below 2. It is dropped whenever the
        /// version changes, so the next compressed call builds it again from the current settings.
        /// </summary>
        private WebProxy11 _proxy11 = null;

        public WebProxy() : base()
        {
        }

        /// <summary>
        /// Setting a different version clears the cached helper. Setting the same value keeps it.
        /// </summary>
        public decimal WebServiceVersion
        {
            get { return _webserviceversion; }
            set
            {
                // Any value below 1 is rejected here, so 0.5 throws even though the version check
                // treats 0 as "use the default".
                if (value < 1)
                {
                    throw new Exception("Web Service Version cannot be a negative or less than 1.");
                }

                // This comparison avoids throwing away a working helper when the same version is
                // set again.
                if (_webserviceversion != value)
                {
                    _proxy11 = null;
                    _webserviceversion = value;
                }
            }
        }

        /// <summary>
        /// The argument is an object so COM callers can pass a variant. For example, "1.1" gives
        /// 1.1, while 0 or -3 both give 2.1, and 0.5 passes the &lt;= 0 test but then fails the
        /// setter's check.
        /// </summary>
        public void SetWebServiceVersion(object version)
        {
            try 
	        {
                // The default 2.1 is applied before the conversion. If Convert.ToDecimal throws,
                // the version is left at 2.1 and the exception goes to the caller.
                this.WebServiceVersion = 2.1m;
                decimal requestedVersion = Convert.ToDecimal(version);
                // Zero and negative inputs mean "use the default" rather than an error.
                if (requestedVersion <= 0)
                    this.WebServiceVersion = 2.1m;
                else
                    this.WebServiceVersion = requestedVersion;
	        }//end try
	        catch (Exception)
	        {
                throw;
	        }
        }

        /// <summary>
        /// This overrides request creation, so every SOAP call made through Invoke gets these
        /// connection settings.
        /// </summary>
        protected override WebRequest GetWebRequest(Uri uri)
        {
            HttpWebRequest request = (HttpWebRequest)base.GetWebRequest(uri);

            // Keep-alive, together with unsafe authenticated connection sharing, lets later calls
            // reuse an already authenticated connection instead of negotiating again. Each identity
            // gets its own connection group, so a switch of credentials never reuses another's.
            request.KeepAlive = true;
            request.UnsafeAuthenticatedConnectionSharing = true;
            request.ConnectionGroupName = (_credentials == null) ? null : _credentials.Domain + "\\" + _credentials.UserName;

            // Timeout is in milliseconds. It is also used as the read/write timeout so that a slow
            // stream cannot outlast the overall limit.
            request.Timeout = this.Timeout;
            request.ReadWriteTimeout = this.Timeout;

            return request;
        }
        
        /// <summary>
        /// This method is in the interest of calling from COM environments 
        /// like VB6.0.
        /// </summary>
        public void SetUrl(string url)
        {
            this.Url = url;

            // A helper created later copies Url when it is built, so only an existing helper needs
            // updating here.
            if (_proxy11 != null)
                _proxy11.Url = url;
        }

        /// <summary>
        /// The input is in seconds and the stored value in milliseconds, so 30 becomes 30000. The
        /// same value goes to an existing helper.
        /// </summary>
        public void SetTimeout(int secs)
        {
            this.Timeout = secs * 1000;

            if (_proxy11 != null)
                _proxy11.Timeout = this.Timeout;
        }

        /// <summary>
        /// The credentials are only stored here. They are applied to this proxy by
        /// CheckAndSetRequestCredentials at the next call.
        /// </summary>
        public void SetCredentials(string userName, string password, string domain)
        {
            _credentials = null;
            _credentials = new NetworkCredential(userName, password, domain);

            // Set the credentials in the version 1.1 object.
            if (_proxy11 != null)
                _proxy11.Credentials = _credentials;
        }

        /// <summary>
        /// After a reset, the next call goes back to the default credentials, but the helper is
        /// left with null until a call or the version check sets them again.
        /// </summary>
        public void ResetCredentials()
        {
            _credentials = null;

            // Reset the credentials in the version 1.1 object.
            if (_proxy11 != null)
                _proxy11.Credentials = null;
        }

        /// <summary>
        /// Every public operation that goes to the wire runs this before Invoke. It copies either
        /// the stored credentials or the default ones onto this proxy and onto the helper if one
        /// exists.
        /// </summary>
        private void CheckAndSetRequestCredentials()
        {
            if (_credentials == null)
            {
                this.Credentials = CredentialCache.DefaultCredentials;
            }
            else
            {
                this.Credentials = _credentials;
            }

            // Set the credentials in the version 1.1 object.
            if (_proxy11 != null)
                _proxy11.Credentials = this.Credentials;
        }

        /// <summary>
        /// The pattern here is repeated by every SOAP method below: set credentials, call Invoke
        /// with the operation name and arguments in declared order, then cast element 0 of the
        /// result array.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://telrilor.com/eai/lynxwebserice/TestConnectivity", RequestNamespace = "http://telrilor.com/eai/lynxwebserice/", ResponseNamespace = "http://telrilor.com/eai/lynxwebserice/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool TestConnectivity()
        {
            this.CheckAndSetRequestCredentials();

            // The operation takes no arguments, so an empty array is passed. The response's single
            // value is the boolean.
            object[] results = this.Invoke("TestConnectivity", new object[0]);
            return ((bool)(results[0]));
        }

        /// <summary>
        /// The document goes as a plain string together with a password and the id of an attachment
        /// set made earlier, for example by CreateAttachmentSet.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://telrilor.com/eai/lynxwebserice/ProcessDocument", RequestNamespace = "http://telrilor.com/eai/lynxwebserice/", ResponseNamespace = "http://telrilor.com/eai/lynxwebserice/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ProcessDocument(string document, string password, int attachmentsetID)
        {
            this.CheckAndSetRequestCredentials();

            object[] results = this.Invoke("ProcessDocument", new object[] {
                        document,
                        password,
                        attachmentsetID});
            return ((string)(results[0]));
        }

        /// <summary>
        /// This has the same arguments as ProcessDocument, but the service returns an integer
        /// instead of a string.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://telrilor.com/eai/lynxwebserice/ProcessDocumentBatch", RequestNamespace = "http://telrilor.com/eai/lynxwebserice/", ResponseNamespace = "http://telrilor.com/eai/lynxwebserice/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int ProcessDocumentBatch(string document, string password, int attachmentsetID)
        {
            this.CheckAndSetRequestCredentials();

            object[] results = this.Invoke("ProcessDocumentBatch", new object[] {
                        document,
                        password,
                        attachmentsetID});
            return ((int)(results[0]));
        }

        /// <summary>
        /// This returns the service's status text for one document id.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://telrilor.com/eai/lynxwebserice/GetDocumentStatus", RequestNamespace = "http://telrilor.com/eai/lynxwebserice/", ResponseNamespace = "http://telrilor.com/eai/lynxwebserice/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetDocumentStatus(int documentId)
        {
            this.CheckAndSetRequestCredentials();

            object[] results = this.Invoke("GetDocumentStatus", new object[] {
                        documentId});

            return ((string)(results[0]));
        }

        /// <summary>
        /// This returns the document as a string with no compression. GetDocument2 offers the
        /// choice.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://telrilor.com/eai/lynxwebserice/GetDocument", RequestNamespace = "http://telrilor.com/eai/lynxwebserice/", ResponseNamespace = "http://telrilor.com/eai/lynxwebserice/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetDocument(int documentId)
        {
            this.CheckAndSetRequestCredentials();

            object[] results = this.Invoke("GetDocument", new object[] {
                        documentId});

            return ((string)(results[0]));
        }

        #region Converted from Proxy11

        /// <summary>
        /// When compressed is false, this always uses GetDocumentEx and does not check the version.
        /// When compressed is true, the version decides between decompressing locally and handing
        /// the call to the helper.
        /// </summary>
        public string GetDocument2(int documentId, bool compressed)
        {
            if (compressed)
            {
                // This makes sure a version is known, defaulting it to 2.1, and creates the helper
                // when the version is below 2.
                this.CheckVersionAndCreateProxy11();
                if (_webserviceversion >= 2)
                {
                    // The int id is widened to ulong by an unchecked cast, so a negative id such
                    // as -1 becomes 18446744073709551615.
                    byte[] docBytes = GetDocumentEx((ulong)documentId, true);
                    return CompressionUtil.ConvertCompressedBytesToString(docBytes);
                }
                else
                {
                    // The whole request, including the compressed flag, goes to the helper, which
                    // talks to the older service.
                    return _proxy11.GetDocument2(documentId, compressed);
                }
            }
            else
            {
                byte[] docBytes = GetDocumentEx((ulong)documentId, false);
                // Uncompressed bytes are decoded as UTF-16, matching the encoding ProcessDocument2
                // uses when sending.
                return System.Text.Encoding.Unicode.GetString(docBytes);
            }
        }

        /// <summary>
        /// This is the raw operation behind GetDocument2. It returns bytes, which are compressed
        /// when requested, so the caller must decode them.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://telrilor.com/eai/lynxwebserice/GetDocumentEx", RequestNamespace = "http://telrilor.com/eai/lynxwebserice/", ResponseNamespace = "http://telrilor.com/eai/lynxwebserice/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public byte[] GetDocumentEx(ulong documentId, bool compressed)
        {
            this.CheckAndSetRequestCredentials();

            object[] results = this.Invoke("GetDocumentEx", new object[] {
                        documentId,
						compressed});
            return ((byte[])(results[0]));
        }

        #endregion

        #region Converted from Proxy11

        /// <summary>
        /// This changes the caller's own request object: attachments are cleared, AttachmentId is
        /// set to 0 and Contents is replaced. The caller should not expect to get those values
        /// back.
        /// </summary>
        public DocumentRequest GetDocumentRequest(DocumentRequest request)
        {
            this.CheckAndSetRequestCredentials();

            request.Attachments = null;
            request.AttachmentId = 0;

            // "<get />" is the body sent for a fetch. Note that the converter sends Contents only
            // when EnableCompression is false; otherwise it sends RawData.
            request.Contents = "<get />";
            WebReference.DocumentRequest wrRequest
                = this.ConvertToWebReferenceDocumentRequest(request);

            WebReference.DocumentRequest wrResponseRequest
                = this.GetDocumentRequest(wrRequest);

            return this.ConvertFromWebReferenceDocumentRequest(wrResponseRequest);
        }

        /// <summary>
        /// This overload does not set credentials itself. The typed wrapper above does it first, so
        /// calling this directly uses whatever Credentials were applied last.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://telrilor.com/eai/lynxwebserice/GetDocumentRequest", RequestNamespace = "http://telrilor.com/eai/lynxwebserice/", ResponseNamespace = "http://telrilor.com/eai/lynxwebserice/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WebReference.DocumentRequest GetDocumentRequest(WebReference.DocumentRequest request)
        {
            object[] results = this.Invoke("GetDocumentRequest", new object[] {
                        request});

            return ((WebReference.DocumentRequest)(results[0]));
        }

        #endregion

        #region Converted from Proxy11

        /// <summary>
        /// This passes the user, password, role and environment, plus a debug flag, to the service
        /// and returns whether the login succeeded.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://telrilor.com/eai/lynxwebserice/LoginUser",
        RequestNamespace = "http://telrilor.com/eai/lynxwebserice/",
        ResponseNamespace = "http://telrilor.com/eai/lynxwebserice/",
        Use = System.Web.Services.Description.SoapBindingUse.Literal,
        ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool LoginUser(string userID, string password, string role, string environment, bool debug)
        {
            this.CheckAndSetRequestCredentials();

            object[] results = this.Invoke("LoginUser", new object[] {
                        userID,
                        password,
                        role,
                        environment,
                        debug});
            return ((bool)(results[0]));
        }

        /// <summary>
        /// This returns the new set's id, which is then passed to AddAttachmentToSetEx and to the
        /// processing calls as attachmentsetID.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://telrilor.com/eai/lynxwebserice/CreateAttachmentSet", RequestNamespace = "http://telrilor.com/eai/lynxwebserice/", ResponseNamespace = "http://telrilor.com/eai/lynxwebserice/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int CreateAttachmentSet(string description)
        {
            this.CheckAndSetRequestCredentials();

            object[] results = this.Invoke("CreateAttachmentSet", new object[] {
                        description});
            return ((int)(results[0]));
        }

        /// <summary>
        /// This is the uncompressed form of AddAttachmentToSetEx2 and has the same checks.
        /// </summary>
        public bool AddAttachmentToSetEx(int setId, int attachmentType, string key, string queueName, string itemName, string fileName)
        {
            return AddAttachmentToSetEx2(setId, attachmentType, key, queueName, itemName, fileName, false);
        }

        /// <summary>
        /// This checks the file and the type, reads or compresses the content, and sends it. With
        /// compression against a version below 2, the helper does the whole job instead.
        /// </summary>
        public bool AddAttachmentToSetEx2(int setId, int attachmentType, string key, string queueName, string itemName, string fileName, bool compressed)
        {
            // The file must exist even for FilePointer, whose content is never read.
            if (!File.Exists(fileName))
            {
                throw new Exception("File <" + fileName + "> does not exist.");
            }

            // The int is cast to ushort without overflow checking, so 65537 is tested as 1.
            if (!Enum.IsDefined(typeof(MediaObjectType), (ushort)attachmentType))
            {
                throw new Exception("Attachment type <" + attachmentType.ToString() 
                                                                            + "> is not supported.");
            }

            FileInfo fileInfo = new FileInfo(fileName);
            // The extension is lowercased and keeps its leading dot, so "Report.TXT" gives ".txt"
            // and passes the ContentFile check.
            string extension = fileInfo.Extension.ToLower();

            // -----------------------------------------
            // Check if both the extension and attachment 
            // type are valid.
            // -----------------------------------------
            bool extValid = false;
            bool readfile = true;
            // Only the ContentFile case checks the extension. PDF, XML and UserExit1 accept any
            // file, and every type not listed here is rejected below.
            switch (attachmentType)
            {
                case (int)MediaObjectType.ContentFile:
                    {
                        if (extension == ".rtf" || extension == ".txt" || extension == ".text")
                            extValid = true;
                        break;
                    }
                case (int)MediaObjectType.PDF:
                    {
                        extValid = true;
                        break;
                    }
                case (int)MediaObjectType.UserExit1:
                case (int)MediaObjectType.XML:
                    {
                        extValid = true;
                        break;
                    }
                // A FilePointer sends the path instead of the file content, so no read takes
                // place.
                case (int)MediaObjectType.FilePointer:
                    {
                        extValid = true;
                        readfile = false;
                        break;
                    }
                // This type and CSV_Data leave extValid false, so they end in the
                // ArgumentException below just as an unknown type does.
                case (int)MediaObjectType.SmartDBStorageLocator:
                    {
                        // Not supported yet.
                        break;
                    }
                case (int)MediaObjectType.CSV_Data:
                    {
                        // Not supported yet.
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            if (!extValid)
            {
                throw new ArgumentException("This attachment type is not currently supported for the attachment type."
                    + " Extension: " + extension + ". Type: " + attachmentType.ToString());
            }

            byte[] bytes;

            if (readfile)
            {
                if (compressed)
                {
                    this.CheckVersionAndCreateProxy11();
                    // The version check runs only on the compressed path that reads the file.
                    // Uncompressed uploads and FilePointer always use the version 2 operation.
                    if (_webserviceversion >= 2)
                    {
                        bytes = CompressionUtil.ConvertFileToCompressedBytes(fileInfo.FullName);
                    }
                    else
                    {
                        // The helper gets the original arguments, including the file name, and
                        // does the reading and checks itself.
                        return _proxy11.AddAttachmentToSetEx2(setId, attachmentType, key, 
                                                                queueName, itemName, fileName, compressed);
                    }
                }
                else
                {
                    // The whole file is read into one array sized to the file's length, and the
                    // stream is closed once the read is done or fails.
                    using (FileStream fileStream = new FileStream(fileInfo.FullName, FileMode.Open, FileAccess.Read))
                    {
                        bytes = new byte[fileStream.Length];
                        fileStream.Read(bytes, 0, (int)fileStream.Length);
                    }
                }
            }
            else
            {
                // The path as the caller gave it is sent as UTF-16 bytes. It is not made absolute.
                bytes = System.Text.Encoding.Unicode.GetBytes(fileName);
            }

            // Only the file name without its folder and the dotted, lowercase extension go to the
            // service. For example, C:\in\Report.PDF is sent as "Report.PDF" and ".pdf".
            return AddAttachmentToSet(
                                      (ulong)setId, (ushort)attachmentType,
                                      fileInfo.Name, extension,
                                      key, queueName, itemName,
                                      bytes, compressed);
        }

        /// <summary>
        /// The setId and attachmentType are the unsigned forms of the values checked in
        /// AddAttachmentToSetEx2.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://telrilor.com/eai/lynxwebserice/AddAttachmentToSet", RequestNamespace = "http://telrilor.com/eai/lynxwebserice/", ResponseNamespace = "http://telrilor.com/eai/lynxwebserice/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool AddAttachmentToSet(ulong setId, ushort attachmentType, string filename, string extension, string key, string queueName, string itemName, byte[] bytes, bool compressed)
        {
            this.CheckAndSetRequestCredentials();

            object[] results = this.Invoke("AddAttachmentToSet", new object[] {
                        setId,
                        attachmentType,
                        filename,
                        extension,
                        key,
                        queueName,
                        itemName,
                        bytes,
						compressed});
            return ((bool)(results[0]));
        }

        /// <summary>
        /// This is a wrapper for COM callers. It reads or compresses the file, then calls the ulong
        /// overload, or it passes the whole call to the helper when compression is requested
        /// against a version below 2.
        /// </summary>
        public int UploadInterfaceBatch(int batchID, 
                                        bool developerMode, 
                                        string source, 
                                        string uploadFile,
                                        bool finalize,
                                        bool compressed)
        {
            // A missing file raises ArgumentException naming uploadFile, before any version check
            // or network call.
            if (! File.Exists(uploadFile))
            {
                throw new ArgumentException("Upload file does not exist.", "uploadFile");
            }

            byte[] bytes;

            if (compressed)
            {
                this.CheckVersionAndCreateProxy11();
                if (_webserviceversion >= 2)
                {
                    bytes = CompressionUtil.ConvertFileToCompressedBytes(uploadFile);
                }
                else
                {
                    // The helper receives the file path rather than bytes and uploads it with the
                    // older service's method.
                    return  _proxy11.UploadInterfaceBatch(batchID, 
                                                        developerMode, 
                                                        source, 
                                                        uploadFile,
                                                        finalize,
                                                        compressed);
                }
            }
            else
            {
                // The whole file is read into memory in one array with no compression.
                using (FileStream fileStream = new FileStream(uploadFile, FileMode.Open, FileAccess.Read))
                {
                    bytes = new byte[fileStream.Length];
                    fileStream.Read(bytes, 0, (int)fileStream.Length);
                }
            }

            // The service's ulong id is cast to int without overflow checking, so ids above
            // int.MaxValue wrap round.
            return (int)UploadInterfaceBatch((ulong)batchID, 
                                                developerMode, 
                                                source, 
                                                bytes,
                                                finalize,
                                                compressed);
        }

        /// <summary>
        /// This raw operation takes the file content as bytes and returns the batch id from the
        /// service.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://telrilor.com/eai/lynxwebserice/UploadInterfaceBatch", RequestNamespace = "http://telrilor.com/eai/lynxwebserice/", ResponseNamespace = "http://telrilor.com/eai/lynxwebserice/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ulong UploadInterfaceBatch(ulong batchID, bool developerMode, string source, byte[] uploadData, bool finalize, bool compressed)
        {
            this.CheckAndSetRequestCredentials();

            object[] results = this.Invoke("UploadInterfaceBatch", new object[] {
                        batchID,
                        developerMode,
                        source,
                        uploadData,
                        finalize,
                        compressed});
            return ((ulong)(results[0]));
        }

        /// <summary>
        /// The document is sent as bytes, compressed or not. How the reply is decoded depends on
        /// both the compressed flag and mode.
        /// </summary>
        public string ProcessDocument2(bool mode, 
                                       string document, 
                                       bool compressed,
                                       string password, 
                                       int attachmentsetID, 
                                       int interfacebatchID)
        {
            byte[] docBytes, respBytes;

            if (compressed)
            {
                this.CheckVersionAndCreateProxy11();
                if (_webserviceversion >= 2)
                {
                    // With compression against version 2 or above, the document is compressed
                    // locally and the true flag tells the service so.
                    docBytes = CompressionUtil.ConvertStringToCompressedBytes(document);
                    respBytes = this.ProcessDocumentEx(mode, password,
                                                        (ulong)attachmentsetID,
                                                        (ulong)interfacebatchID,
                                                        docBytes, true);

                    string respStr = String.Empty;
                    // With compression on, a true mode means the reply comes back as plain UTF-16
                    // and a false mode means it comes back compressed. The two branches must stay
                    // in step with what the service returns.
                    if (mode)
                    {
                        respStr = System.Text.Encoding.Unicode.GetString(respBytes);
                    }
                    else
                    {
                        respStr = CompressionUtil.ConvertCompressedBytesToString(respBytes);
                    }
                    return (respStr);
                }
                else
                {
                    // Below version 2, the helper receives the original string and returns the
                    // finished reply.
                    return this._proxy11.ProcessDocument2(mode, document, compressed,
                                                                password, attachmentsetID, interfacebatchID);
                }
            }
            else
            {
                // Without compression, UTF-16 is used in both directions, and the version is not
                // checked.
                docBytes = System.Text.Encoding.Unicode.GetBytes(document);
                respBytes = this.ProcessDocumentEx(mode, password,
                                                        (ulong)attachmentsetID,
                                                        (ulong)interfacebatchID,
                                                        docBytes, false);

                return System.Text.Encoding.Unicode.GetString(respBytes);
            }
        }

        /// <summary>
        /// This is the raw byte-array operation that ProcessDocument2 wraps. The integer ids are
        /// widened to ulong by the caller.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://telrilor.com/eai/lynxwebserice/ProcessDocumentEx", RequestNamespace = "http://telrilor.com/eai/lynxwebserice/", ResponseNamespace = "http://telrilor.com/eai/lynxwebserice/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public byte[] ProcessDocumentEx(bool mode, string password, ulong attachmentsetID, ulong interfacebatchID, byte[] data, bool compressed)
        {
            this.CheckAndSetRequestCredentials();

            object[] results = this.Invoke("ProcessDocumentEx", new object[] {
                        mode,
                        password,
                        attachmentsetID,
                        interfacebatchID,
                        data,
                        compressed});
            return ((byte[])(results[0]));
        }

        /// <summary>
        /// This maps the caller's request to the web-reference type, sends it, and maps the reply
        /// into a new DocumentRequest. The caller's object is not reused for the result.
        /// </summary>
        public DocumentRequest ProcessDocumentRequest(DocumentRequest documentRequest)
        {
            this.CheckAndSetRequestCredentials();

            WebReference.DocumentRequest wrRequest = 
                this.ConvertToWebReferenceDocumentRequest(documentRequest);
            
            WebReference.DocumentRequest wrResponseRequest  = 
                this.ProcessDocumentRequest(wrRequest);

            return this.ConvertFromWebReferenceDocumentRequest(wrResponseRequest);
        }

        /// <summary>
        /// Like the other web-reference overload, this relies on the caller to have set credentials
        /// first.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://telrilor.com/eai/lynxwebserice/ProcessDocumentRequest", RequestNamespace = "http://telrilor.com/eai/lynxwebserice/", ResponseNamespace = "http://telrilor.com/eai/lynxwebserice/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WebReference.DocumentRequest ProcessDocumentRequest(WebReference.DocumentRequest request)
        {
            object[] results = this.Invoke("ProcessDocumentRequest", new object[] {
                        request});

            return ((WebReference.DocumentRequest)(results[0]));
        }

        /// <summary>
        /// The service's list of batches comes back as a DataSet.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://telrilor.com/eai/lynxwebserice/GetInterfaceBatches", RequestNamespace = "http://telrilor.com/eai/lynxwebserice/", ResponseNamespace = "http://telrilor.com/eai/lynxwebserice/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetInterfaceBatches()
        {
            this.CheckAndSetRequestCredentials();

            object[] results = this.Invoke("GetInterfaceBatches", new object[0]);
            return ((System.Data.DataSet)(results[0]));
        }

        /// <summary>
        /// Nothing is returned, so only an exception shows failure.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://telrilor.com/eai/lynxwebserice/ResetInterfaceBatch", RequestNamespace = "http://telrilor.com/eai/lynxwebserice/", ResponseNamespace = "http://telrilor.com/eai/lynxwebserice/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ResetInterfaceBatch(ulong batchID)
        {
            this.CheckAndSetRequestCredentials();
            this.Invoke("ResetInterfaceBatch", new object[] {
                        batchID});
        }

        /// <summary>
        /// This follows the same path as GetDocument2: decompress locally at version 2 or above,
        /// use the helper below version 2, and decode as UTF-16 when not compressed.
        /// </summary>
        public string GetInterfaceBatchErrors(int batchID, bool compressed)
        {
            if (compressed)
            {
                this.CheckVersionAndCreateProxy11();
                if (_webserviceversion >= 2)
                {
                    byte[] byte_errors = GetInterfaceBatchErrors((ulong)batchID, true);
                    return CompressionUtil.ConvertCompressedBytesToString(byte_errors);
                }
                else
                {
                    return _proxy11.GetInterfaceBatchErrors(batchID, compressed);
                }
            }
            else
            {
                byte[] byte_errors = GetInterfaceBatchErrors((ulong)batchID, false);
                return System.Text.Encoding.Unicode.GetString(byte_errors);
            }            
        }

        /// <summary>
        /// This returns the batch errors as bytes, which are compressed when requested.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://telrilor.com/eai/lynxwebserice/GetInterfaceBatchErrors", RequestNamespace = "http://telrilor.com/eai/lynxwebserice/", ResponseNamespace = "http://telrilor.com/eai/lynxwebserice/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public byte[] GetInterfaceBatchErrors(ulong batchID, bool compressed)
        {
            this.CheckAndSetRequestCredentials();

            object[] results = this.Invoke("GetInterfaceBatchErrors", new object[] {
                        batchID,
                        compressed});
            return ((byte[]) (results[0]));
        }

        #endregion

        #region Private Functions

        private string GetTempPath()
        {
            string tmpPath = Path.GetTempPath();
            if (tmpPath.EndsWith("\\"))
                tmpPath = tmpPath.Substring(0, tmpPath.Length - 1);

            return tmpPath;
        }

        /// <summary>
        /// This resolves the version before a compressed call. A missing version becomes 2.1,
        /// version 2 or above needs nothing more, and a version from 1 up to 2 makes sure the
        /// helper exists with current credentials.
        /// </summary>
        private void CheckVersionAndCreateProxy11()
        {
            try
            {
                // A version that has not been set, or was cleared after a failure, defaults to the
                // newer service.
                if (_webserviceversion <= 0)
                    _webserviceversion = 2.1m;

                if (_webserviceversion >= 2)
                    return;

                if (_webserviceversion >= 1)
                {
                    if (_proxy11 == null)
                        CreateProxy11();

                    // Credentials are applied again on each check, because the helper may have
                    // been created before SetCredentials or ResetCredentials was called.
                    if (_credentials == null)
                    {
                        _proxy11.Credentials = CredentialCache.DefaultCredentials;
                    }
                    else
                    {
                        _proxy11.Credentials = _credentials;
                    }
                    return;
                }

                string versionFile = this.Url.Substring(0, this.Url.LastIndexOf("/"))
                                     + "/version.xml";

                Uri versionFileUri = new Uri(versionFile);

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(versionFileUri);
                if (_credentials == null)
                {
                    request.Credentials = CredentialCache.DefaultCredentials;
                }
                else
                {
                    request.Credentials = _credentials;
                }

                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    StreamReader reader = new StreamReader(response.GetResponseStream());
                    string xml = reader.ReadToEnd();

                    reader.Close();

                    XmlDocument xdoc = new XmlDocument();
                    xdoc.LoadXml(xml);
                    // The first text node of the root element is read as a decimal, so
                    // <version>1.1</version> gives 1.1. A root with no text leads to the general
                    // catch below.
                    XmlText xtext = (XmlText)xdoc.DocumentElement.SelectSingleNode("text()");

                    _webserviceversion = XmlConvert.ToDecimal(xtext.Value);
                }

                CreateProxy11();
            }
            catch (WebException webEx)
            {
                // A 404 for the version file is taken to mean the older 1.0 service, and the
                // helper is created for it.
                HttpWebResponse resp = (HttpWebResponse)webEx.Response;
                if (resp.StatusCode == HttpStatusCode.NotFound)
                {
                    _webserviceversion = 1;
                    CreateProxy11();
                    return;
                }

                // Any other failure clears the version to 0, so the next compressed call starts
                // again from the default.
                _webserviceversion = 0;
                throw webEx;
            }
            catch (Exception ex)
            {
                _webserviceversion = 0;
                throw ex;
            }
        }

        /// <summary>
        /// This does nothing at version 2 or above. The helper copies the URL, timeout, credentials
        /// and UtilityPath as they are at that moment.
        /// </summary>
        private void CreateProxy11()
        {
            if (_webserviceversion < 2)
            {
                _proxy11 = new WebProxy11();

                _proxy11.Credentials = this.Credentials;
                _proxy11.Url = this.Url;
                _proxy11.Timeout = this.Timeout;
                _proxy11.UtilityPath = this.UtilityPath;
            }
        }

        private string CopyUploadFileToTempPath(string uploadFile, Guid fileid, string extension)
        {
            string tmpPath = GetTempPath();

            string tempUploadFile = string.Format("{0}\\{1}.{2}", tmpPath, fileid.ToString(), extension);
            File.Copy(uploadFile, tempUploadFile);

            return tempUploadFile;
        }
        #endregion

        /// <summary>
        /// This copies the request into the web-reference type, sending either RawData or Contents
        /// but not both, and attachments only when AttachmentId is 0.
        /// </summary>
        private WebReference.DocumentRequest ConvertToWebReferenceDocumentRequest(
                                                DocumentRequest documentRequest)
        {
            // This runs before any field is read, so every value copied below reflects its
            // changes.
            documentRequest.PrepareForTransferToWebService();

            WebReference.DocumentRequest webRequest
                            = new WebReference.DocumentRequest();

            webRequest.Attachments = null;

            webRequest.AttachmentId = documentRequest.AttachmentId;
            webRequest.AttachmentSetDescription
                = documentRequest.AttachmentSetDescription;
            webRequest.BatchMode = documentRequest.BatchMode;
            webRequest.DocumentId = documentRequest.DocumentId;
            webRequest.EnableCompression = documentRequest.EnableCompression;
            webRequest.GetOutputAttachmentRecordsOnly
                = documentRequest.GetOutputAttachmentRecordsOnly;
            webRequest.GetOutputAttachments
                = documentRequest.GetOutputAttachments;
            webRequest.InterfaceBatchId = documentRequest.InterfaceBatchId;
            webRequest.OutputAttachmentType = (WebReference.MediaObjectType)documentRequest.OutputAttachmentType;
            // The password is taken through GetPassword rather than a property. EncryptPassword is
            // copied alongside it.
            webRequest.Password = documentRequest.GetPassword();
            webRequest.EncryptPassword = documentRequest.EncryptPassword;
            webRequest.RawData = null;
            webRequest.Contents = null;

            // EnableCompression decides which body is sent. The other stays null.
            if (documentRequest.EnableCompression)
            {
                webRequest.RawData = documentRequest.RawData;
            }
            else
            {
                webRequest.Contents = documentRequest.Contents;
            }

            // When AttachmentId is not 0 or the list is empty, Attachments stays null instead of
            // becoming an empty array.
            if (documentRequest.Attachments != null
                && documentRequest.AttachmentId == 0) // Attachments can be fed if AttachmentId is 0.
            {
                if (documentRequest.Attachments.Count > 0)
                {
                    webRequest.Attachments
                        = new WebReference.DocumentAttachment[documentRequest.Attachments.Count];

                    int index = 0;
                    foreach(DocumentAttachment attachment in documentRequest.Attachments)
                    {
                        WebReference.DocumentAttachment wrAttachment
                                = new WebReference.DocumentAttachment();

                        wrAttachment.ObjectType = (WebReference.MediaObjectType)attachment.ObjectType;
                        wrAttachment.FileName = attachment.FileName;
                        wrAttachment.ItemName = attachment.ItemName;
                        wrAttachment.Key = attachment.Key;
                        wrAttachment.QueueName = attachment.QueueName;
                        wrAttachment.RawData = attachment.RawData;
                        wrAttachment.SequenceNumber = attachment.SequenceNumber;

                        // Local paths are reduced to their file name, for example C:\docs\a.pdf
                        // becomes a.pdf. FilePointer entries keep the full path because the path
                        // is their content.
                        if (attachment.ObjectType != MediaObjectType.FilePointer)
                        {
                            wrAttachment.FileName = System.IO.Path.GetFileName(attachment.FileName);
                        }

                        webRequest.Attachments[index] = wrAttachment;
                        index++;
                    }
                }
            }

            return webRequest;
        }

        /// <summary>
        /// This builds a new DocumentRequest from the reply. The password fields are not copied
        /// back, and attachments are copied only when output attachments were asked for and some
        /// came back.
        /// </summary>
        private DocumentRequest ConvertFromWebReferenceDocumentRequest(
                                                WebReference.DocumentRequest wrRequest)
        {
            DocumentRequest responseRequest = new DocumentRequest();

            responseRequest.AttachmentId = wrRequest.AttachmentId;
            responseRequest.Attachments = null;
            responseRequest.AttachmentSetDescription = wrRequest.AttachmentSetDescription;
            responseRequest.BatchMode = wrRequest.BatchMode;
            responseRequest.DocumentId = wrRequest.DocumentId;
            responseRequest.EnableCompression = wrRequest.EnableCompression;
            responseRequest.GetOutputAttachmentRecordsOnly
                = wrRequest.GetOutputAttachmentRecordsOnly;
            responseRequest.GetOutputAttachments
                = wrRequest.GetOutputAttachments;
            responseRequest.InterfaceBatchId = wrRequest.InterfaceBatchId;
            // The wire value is cast to MediaObjectType without checking that it is a defined
            // member.
            responseRequest.OutputAttachmentType = (MediaObjectType)wrRequest.OutputAttachmentType;
            responseRequest.RawData = wrRequest.RawData;
            responseRequest.Contents = wrRequest.Contents;

            // A reply with no attachments, or one where output attachments were not requested,
            // leaves Attachments null rather than an empty list.
            if (wrRequest.GetOutputAttachments
                && wrRequest.Attachments != null)
            {
                if (wrRequest.Attachments.Length > 0)
                {
                    responseRequest.Attachments = new List<DocumentAttachment>();
                    foreach(WebReference.DocumentAttachment wrAttachment in wrRequest.Attachments)
                    {
                        DocumentAttachment attachment = new DocumentAttachment();
                
                        attachment.FileName = wrAttachment.FileName;
                        attachment.ItemName = wrAttachment.ItemName;
                        attachment.Key = wrAttachment.Key;
                        attachment.ObjectType = (MediaObjectType) wrAttachment.ObjectType;
                        attachment.QueueName = wrAttachment.QueueName;
                        attachment.RawData = wrAttachment.RawData;
                        attachment.SequenceNumber = wrAttachment.SequenceNumber;

                        responseRequest.Attachments.Add(attachment);
                    }
                }
            }

            // This runs last, after every field and attachment has been set.
            responseRequest.PrepareForTransferFromWebService();
            return responseRequest;
        }
    }
}
