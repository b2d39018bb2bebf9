#pragma warning disable 1591

using Telrilor.Sandhi.LynX;
using System;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using System.Reflection;
using System.Diagnostics;

namespace Telrilor.Sandhi.LynX {
	
	
	/// <remarks/>
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Web.Services.WebServiceBindingAttribute(Name="LynXWebServiceSoap", Namespace="http://vendor.example/eai/lynxwebserice/")]
	public class WebProxy11 : System.Web.Services.Protocols.SoapHttpClientProtocol {
		
		internal string UtilityPath;

		public WebProxy11() {
		}
		
		protected override System.Net.WebRequest GetWebRequest(Uri uri) {
			System.Net.HttpWebRequest webRequest = (System.Net.HttpWebRequest)base.GetWebRequest(uri);
			webRequest.KeepAlive = true;
			webRequest.Timeout = this.Timeout;
			webRequest.ReadWriteTimeout = this.Timeout;
			return webRequest;
		}

		internal string GetDocument2(int documentId, bool compressed) {
			if (compressed) {
				string zipexe = string.Empty;
				string unzipexe = string.Empty;
				ValidateZipAndUnZip(out zipexe, out unzipexe);
				Guid fileid = Guid.NewGuid();
				byte[] data = GetDocumentEx((ulong)documentId, true, fileid.ToString());
				return ConvertCompressedBytesToString(unzipexe, data, fileid);
			}
			else {
				byte[] data = GetDocumentEx((ulong)documentId, false, null);
				return Encoding.Unicode.GetString(data);
			}
		}

		/// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/eai/lynxwebserice/GetDocumentEx", RequestNamespace="http://vendor.example/eai/lynxwebserice/", ResponseNamespace="http://vendor.example/eai/lynxwebserice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public byte[] GetDocumentEx(ulong documentId, bool compressed, string compressedFileName) {
			object[] results = this.Invoke("GetDocumentEx", new object[] {
						documentId,
						compressed,
						compressedFileName});
			return ((byte[])(results[0]));
		}

		// <summary>
		// This method allows adding attachment in the raw format or using a complex command structure.
		// </summary>
		public Boolean AddAttachmentToSetEx2(int setId, int attachmentType, string key, string queueName, string itemName, string fileName, bool compressed) {
			if (!System.IO.File.Exists(fileName)) {
				throw new System.Exception("File <" + fileName + "> does not exist.");
			}

			if (!Enum.IsDefined(typeof(Telrilor.Sandhi.LynX.MediaObjectType), (ushort)attachmentType)) {
				throw new System.Exception("Attachment type <" + attachmentType.ToString() + "> is not supported.");
			}

			FileInfo fileinfo = new FileInfo(fileName);

			// Let's do some basic validation for ensuring the correct attachment type corresponds to the correct type for this type of file.
			string extension = fileinfo.Extension.ToLower();
			bool valid = false;
			switch (attachmentType) {
				case (int)Telrilor.Sandhi.LynX.MediaObjectType.Rtf:
					valid = (extension == ".rtf");
					break;
				case (int)Telrilor.Sandhi.LynX.MediaObjectType.File:
					valid = (extension == ".doc" || extension == ".xls" || extension == ".ppt" || extension == ".pdf");
					break;
				case (int)Telrilor.Sandhi.LynX.MediaObjectType.Url:
					valid = true;
					break;
			}

			if (!valid) {
				throw new ArgumentException("This attachment type is not currently supported for the attachment type. Extension: " + extension + ". Type: " + attachmentType.ToString());
			}

			byte[] data;
			string inputFileIdentifier = null;
			if (compressed) {
				string zipexe = string.Empty;
				string unzipexe = string.Empty;
				ValidateZipAndUnZip(out zipexe, out unzipexe);
				Guid fileid = Guid.NewGuid();
				inputFileIdentifier = fileid.ToString();
				string uploadTempFile = CopyUploadFileToTempPath(fileinfo.FullName, fileid, extension.TrimStart('.'));
				data = ConvertFileToCompressedBytes(zipexe, uploadTempFile, fileid);
				if (System.IO.File.Exists(uploadTempFile)) System.IO.File.Delete(uploadTempFile);
			}
			else {
				using (FileStream filestream = new FileStream(fileinfo.FullName, FileMode.Open, FileAccess.Read)) {
					data = new byte[filestream.Length];
					filestream.Read(data, 0, (int)filestream.Length);
				}
			}

			return this.AddAttachmentToSet((ulong)setId, (ushort)attachmentType, fileinfo.Name, extension, key, queueName, itemName, data, compressed, inputFileIdentifier);
		}

		/// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/eai/lynxwebserice/AddAttachmentToSet", RequestNamespace="http://vendor.example/eai/lynxwebserice/", ResponseNamespace="http://vendor.example/eai/lynxwebserice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool AddAttachmentToSet(ulong setId, ushort attachmentType, string filename, string extension, string key, string queueName, string itemName, byte[] bytes, bool compressed, string compressedFileName) {
			object[] results = this.Invoke("AddAttachmentToSet", new object[] {
						setId,
						attachmentType,
						filename,
						extension,
						key,
						queueName,
						itemName,
						bytes,
						compressed,
						compressedFileName});
			return ((bool)(results[0]));
		}
		
		// <summary>
		// This method is used to upload a document to the interface repository. The document can be uploaded
		// as well as compressed. In case of a compressed upload, the document is compressed using the
		// attached executable zip.exe.
		// </summary>
		public int UploadInterfaceBatch(int batchID, bool developerMode, string source, string uploadFile, bool finalize, bool compressed) {
			if (!File.Exists(uploadFile)) {
				throw new System.ArgumentException("Upload file does not exist.", "uploadFile");
			}

			byte[] data;
			string inputFileIdentifier = null;
			if (compressed) {
				string zipexe = string.Empty;
				string unzipexe = string.Empty;
				ValidateZipAndUnZip(out zipexe, out unzipexe);
				Guid fileid = Guid.NewGuid();
				inputFileIdentifier = fileid.ToString();
				string uploadTempFile = CopyUploadFileToTempPath(uploadFile, fileid, "xml");
				data = ConvertFileToCompressedBytes(zipexe, uploadTempFile, fileid);
				if (System.IO.File.Exists(uploadTempFile)) System.IO.File.Delete(uploadTempFile);
			}
			else {
				using (FileStream filestream = new FileStream(uploadFile, FileMode.Open, FileAccess.Read)) {
					data = new byte[filestream.Length];
					filestream.Read(data, 0, (int)filestream.Length);
				}
			}

			return (int)this.UploadInterfaceBatch((ulong)batchID, developerMode, source, data, finalize, compressed, inputFileIdentifier);
		}

		/// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/eai/lynxwebserice/UploadInterfaceBatch", RequestNamespace="http://vendor.example/eai/lynxwebserice/", ResponseNamespace="http://vendor.example/eai/lynxwebserice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public ulong UploadInterfaceBatch(ulong batchID, bool developerMode, string source, byte[] uploadData, bool finalize, bool compressed, string compressedFileName) {
			object[] results = this.Invoke("UploadInterfaceBatch", new object[] {
						batchID,
						developerMode,
						source,
						uploadData,
						finalize,
						compressed,
						compressedFileName});
			return ((ulong)(results[0]));
		}

		public string ProcessDocument2(bool mode, string document, bool compressed, string password, int attachmentsetID, int interfacebatchID) {
			if (compressed) {
				string zipexe = string.Empty;
				string unzipexe = string.Empty;
				ValidateZipAndUnZip(out zipexe, out unzipexe);
				Guid fileid = Guid.NewGuid();
				byte[] data = ConvertStringToCompressedBytes(zipexe, document, fileid);

				byte[] rdata = this.ProcessDocumentEx(mode, password, (ulong)attachmentsetID, (ulong)interfacebatchID, data, true, fileid.ToString());

				return ConvertCompressedBytesToString(unzipexe, rdata, fileid);
			}
			else {
				byte[] data = Encoding.Unicode.GetBytes(document);

				byte[] rdata = this.ProcessDocumentEx(mode, password, (ulong)attachmentsetID, (ulong)interfacebatchID, data, false, null);

				return Encoding.Unicode.GetString(rdata);
			}
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/eai/lynxwebserice/ProcessDocumentEx", RequestNamespace="http://vendor.example/eai/lynxwebserice/", ResponseNamespace="http://vendor.example/eai/lynxwebserice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public byte[] ProcessDocumentEx(bool mode, string password, ulong attachmentsetID, ulong interfacebatchID, byte[] data, bool compressed, string compressedFileName) {
			object[] results = this.Invoke("ProcessDocumentEx", new object[] {
						mode,
						password,
						attachmentsetID,
						interfacebatchID,
						data,
						compressed,
						compressedFileName});
			return ((byte[])(results[0]));
		}

		public string GetInterfaceBatchErrors(int batchID, bool compressed) {
			if (compressed) {
				string zipexe = string.Empty;
				string unzipexe = string.Empty;
				ValidateZipAndUnZip(out zipexe, out unzipexe);
				Guid fileid = Guid.NewGuid();
				byte[] data = this.GetInterfaceBatchErrors((ulong)batchID, true, fileid.ToString());
				return ConvertCompressedBytesToString(unzipexe, data, fileid);
			}
			else {				
				byte[] data = this.GetInterfaceBatchErrors((ulong)batchID, false, null);
				return Encoding.Unicode.GetString(data);
			}
		}

		/// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/eai/lynxwebserice/GetInterfaceBatchErrors", RequestNamespace="http://vendor.example/eai/lynxwebserice/", ResponseNamespace="http://vendor.example/eai/lynxwebserice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public byte[] GetInterfaceBatchErrors(ulong batchID, bool compressed, string compressedFileName) {
			object[] results = this.Invoke("GetInterfaceBatchErrors", new object[] {
						batchID,
						compressed,
						compressedFileName});
			return ((byte[])(results[0]));
		}

		private string GetTempPath() {
			string path = System.IO.Path.GetTempPath();
			if (path.EndsWith("\\")) path = path.Substring(0, path.Length - 1);
			return path;
		}

		private void ValidateZipAndUnZip(out string zipexe, out string unzipexe) {
			bool useLocalPath = false;
			if (! (UtilityPath == string.Empty) && UtilityPath != null) {
				useLocalPath = System.IO.Directory.Exists(UtilityPath);
			}

			if (!useLocalPath) {			
				Assembly assembly = System.Reflection.Assembly.GetAssembly(typeof(Telrilor.Sandhi.LynX.WebProxy));
				FileInfo fileinfo = new FileInfo(assembly.Location);
				zipexe = Path.Combine(fileinfo.DirectoryName, "zip.exe");
				unzipexe = Path.Combine(fileinfo.DirectoryName, "unzip.exe");
			}
			else {
				zipexe = Path.Combine(UtilityPath, "zip.exe");
				unzipexe = Path.Combine(UtilityPath, "unzip.exe");
			}

			if (!System.IO.File.Exists(zipexe)) {
				throw new System.Exception("Zip executable does not exist.");
			}

			if (!System.IO.File.Exists(unzipexe)) {
				throw new System.Exception("UnZip executable does not exist.");
			}
		}

		private byte[] ConvertStringToCompressedBytes(string zipexe, string data, Guid fileid) {
			// Convert in compressed format.
			string path = GetTempPath();
			string filename = Path.Combine(path, fileid.ToString() + ".xml");
			StreamWriter writer = new StreamWriter(filename, false, Encoding.Unicode);
			writer.Write(data);
			writer.Flush();
			writer.Close();
			string zipFilename = Path.Combine(path, fileid.ToString() + ".zip");
			ProcessStartInfo info = new ProcessStartInfo(zipexe);
			info.Arguments = string.Format("-r \"{0}\" \"{1}\"", zipFilename, filename);
			info.RedirectStandardOutput = true;
			info.UseShellExecute = false;
			info.WindowStyle = ProcessWindowStyle.Hidden;
			info.CreateNoWindow = true;
			Process process = new Process();
			process.StartInfo = info;
			process.Start();
			process.WaitForExit();
			process.StandardOutput.ReadToEnd();
			process.Close();

			if (!System.IO.File.Exists(zipFilename)) {
				throw new System.Exception("An error occured in compressing the data.");
			}

			System.IO.File.Delete(filename);
			FileStream zipFileHandle = new FileStream(zipFilename, FileMode.Open, FileAccess.Read, FileShare.Read);
			if (zipFileHandle.Length > int.MaxValue) {
				zipFileHandle.Close();
				throw new System.Exception("File size is too large. Size: " + zipFileHandle.Length.ToString());
			}
			byte[] zipData = new byte[zipFileHandle.Length];
            zipFileHandle.Read(zipData, 0, Convert.ToInt32(zipFileHandle.Length));
			zipFileHandle.Close();
			System.IO.File.Delete(zipFilename);

			return zipData;
		}

		private byte[] ConvertFileToCompressedBytes(string zipexe, string uncompressedFile, Guid fileid) {
			// Convert in compressed format.
			string path = GetTempPath();
			string zipFilename = Path.Combine(path, fileid.ToString() + ".zip");
			ProcessStartInfo info = new ProcessStartInfo(zipexe);
			info.Arguments = string.Format("-r \"{0}\" \"{1}\"", zipFilename, uncompressedFile);
			info.WindowStyle = ProcessWindowStyle.Hidden;
			Process process = new Process();
			process.StartInfo = info;
			process.Start();
			process.WaitForExit();
			process.Close();

			if (!System.IO.File.Exists(zipFilename)) {
				throw new System.Exception("An error occured in compressing the data.");
			}

			FileStream zipFileHandle = new FileStream(zipFilename, FileMode.Open, FileAccess.Read, FileShare.Read);
			if (zipFileHandle.Length > int.MaxValue) {
				zipFileHandle.Close();
				throw new System.Exception("File size is too large. Size: " + zipFileHandle.Length.ToString());
			}
			byte[] zipData = new byte[zipFileHandle.Length];
            zipFileHandle.Read(zipData, 0, Convert.ToInt32(zipFileHandle.Length));
			zipFileHandle.Close();
			System.IO.File.Delete(zipFilename);

			return zipData;
		}

		private string ConvertCompressedBytesToString(string unzipexe, byte[] data, Guid fileid) {
			// Write the bytes to a file first.
			string path = GetTempPath();
			string filename = Path.Combine(path, fileid + ".zip");
			FileStream filehandle = System.IO.File.Open(filename, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.None);
			filehandle.Write(data, 0, data.Length);
			filehandle.Flush();
			filehandle.Close();

			// We should have the file unzipped in the filename specified.
			string newFilename = Path.Combine(path, fileid + ".xml");
			ProcessStartInfo info = new ProcessStartInfo(unzipexe);
			info.Arguments = string.Format("-o -j \"{0}\"", filename);
			info.WorkingDirectory = path;
			info.RedirectStandardOutput = true;
			info.UseShellExecute = false;
			info.WindowStyle = ProcessWindowStyle.Hidden;
			info.CreateNoWindow = true;
			Process process = new Process();
			process.StartInfo = info;
			process.Start();
			process.WaitForExit();
			process.StandardOutput.ReadToEnd();
			process.Close();
			if (!System.IO.File.Exists(newFilename)) {
				throw new System.Exception("An error occured in decompressing the data.");
			}

			System.IO.File.Delete(filename);
			StreamReader reader = new StreamReader(newFilename, Encoding.Unicode);
			string rdata = reader.ReadToEnd();
			reader.Close();
			System.IO.File.Delete(newFilename);
			return rdata;
		}

		private string CopyUploadFileToTempPath(string uploadFile, Guid fileid, string extension) {
			string path = GetTempPath();
			string newFilename = Path.Combine(path, fileid.ToString() + "." + extension);
			System.IO.File.Copy(uploadFile, newFilename);
			return newFilename;
		}
	}
}


namespace WebReference {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34230")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vendor.example/eai/lynxwebserice/")]
    public partial class DocumentAttachment {
        
        private MediaObjectType objectTypeField;
        
        private uint sequenceNumberField;
        
        private string keyField;
        
        private string itemNameField;
        
        private string fileNameField;
        
        private string queueNameField;
        
        private byte[] rawDataField;
        
        /// <remarks/>
        public MediaObjectType ObjectType {
            get {
                return this.objectTypeField;
            }
            set {
                this.objectTypeField = value;
            }
        }
        
        /// <remarks/>
        public uint SequenceNumber {
            get {
                return this.sequenceNumberField;
            }
            set {
                this.sequenceNumberField = value;
            }
        }
        
        /// <remarks/>
        public string Key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        /// <remarks/>
        public string ItemName {
            get {
                return this.itemNameField;
            }
            set {
                this.itemNameField = value;
            }
        }
        
        /// <remarks/>
        public string FileName {
            get {
                return this.fileNameField;
            }
            set {
                this.fileNameField = value;
            }
        }
        
        /// <remarks/>
        public string QueueName {
            get {
                return this.queueNameField;
            }
            set {
                this.queueNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] RawData {
            get {
                return this.rawDataField;
            }
            set {
                this.rawDataField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34230")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vendor.example/eai/lynxwebserice/")]
    public partial class DocumentRequest {
        
        private bool batchModeField;
        
        private string passwordField;
        
        private bool encryptPasswordField;
        
        private ulong attachmentIdField;
        
        private string attachmentSetDescriptionField;
        
        private ulong interfaceBatchIdField;
        
        private bool enableCompressionField;
        
        private byte[] rawDataField;
        
        private ulong documentIdField;
        
        private DocumentAttachment[] attachmentsField;
        
        private bool getOutputAttachmentsField;
        
        private bool getOutputAttachmentRecordsOnlyField;
        
        private MediaObjectType outputAttachmentTypeField;
        
        private string contentsField;
        
        /// <remarks/>
        public bool BatchMode {
            get {
                return this.batchModeField;
            }
            set {
                this.batchModeField = value;
            }
        }
        
        /// <remarks/>
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
        
        /// <remarks/>
        public bool EncryptPassword {
            get {
                return this.encryptPasswordField;
            }
            set {
                this.encryptPasswordField = value;
            }
        }
        
        /// <remarks/>
        public ulong AttachmentId {
            get {
                return this.attachmentIdField;
            }
            set {
                this.attachmentIdField = value;
            }
        }
        
        /// <remarks/>
        public string AttachmentSetDescription {
            get {
                return this.attachmentSetDescriptionField;
            }
            set {
                this.attachmentSetDescriptionField = value;
            }
        }
        
        /// <remarks/>
        public ulong InterfaceBatchId {
            get {
                return this.interfaceBatchIdField;
            }
            set {
                this.interfaceBatchIdField = value;
            }
        }
        
        /// <remarks/>
        public bool EnableCompression {
            get {
                return this.enableCompressionField;
            }
            set {
                this.enableCompressionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] RawData {
            get {
                return this.rawDataField;
            }
            set {
                this.rawDataField = value;
            }
        }
        
        /// <remarks/>
        public ulong DocumentId {
            get {
                return this.documentIdField;
            }
            set {
                this.documentIdField = value;
            }
        }
        
        /// <remarks/>
        public DocumentAttachment[] Attachments {
            get {
                return this.attachmentsField;
            }
            set {
                this.attachmentsField = value;
            }
        }
        
        /// <remarks/>
        public bool GetOutputAttachments {
            get {
                return this.getOutputAttachmentsField;
            }
            set {
                this.getOutputAttachmentsField = value;
            }
        }
        
        /// <remarks/>
        public bool GetOutputAttachmentRecordsOnly {
            get {
                return this.getOutputAttachmentRecordsOnlyField;
            }
            set {
                this.getOutputAttachmentRecordsOnlyField = value;
            }
        }
        
        /// <remarks/>
        public MediaObjectType OutputAttachmentType {
            get {
                return this.outputAttachmentTypeField;
            }
            set {
                this.outputAttachmentTypeField = value;
            }
        }
        
        /// <remarks/>
        public string Contents {
            get {
                return this.contentsField;
            }
            set {
                this.contentsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34230")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vendor.example/eai/lynxwebserice/")]
    public enum MediaObjectType {
        
        /// <remarks/>
        All = 1000,
        
        /// <remarks/>
        Rtf = 0,
        
        /// <remarks/>
        Image = 1,
        
        /// <remarks/>
        Ole = 2,
        
        /// <remarks/>
        File = 5,
        
        /// <remarks/>
        Url = 10,

        /// <remarks/>
        ContentFile = 20,

        /// <remarks/>
        PDF = 21,

        /// <remarks/>
        UserExit1 = 22,

        /// <remarks/>
        XML = 23,

        /// <remarks/>
        FilePointer = 24,

        /// <remarks/>
        SmartDBStorageLocator = 25,

        /// <remarks/>
        CSV_Data = 26,
    }
}


namespace Telrilor.Sandhi.LynX {
	
	
	/// <remarks/>
	[System.Runtime.InteropServices.GuidAttribute("F8840D00-005E-4631-8DCE-12AAC386A1EE")]
	[System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	public interface IWebServiceProxy {		
		[System.Runtime.InteropServices.DispIdAttribute(1)]
		void SetUrl(string url);

		[System.Runtime.InteropServices.DispIdAttribute(2)]
		string ProcessDocument(string document, string password, int attachmentsetID);
		
		[System.Runtime.InteropServices.DispIdAttribute(3)]
		int ProcessDocumentBatch(string document, string password, int attachmentsetID);
		
		[System.Runtime.InteropServices.DispIdAttribute(4)]
		string GetDocumentStatus(int documentId);
		
		[System.Runtime.InteropServices.DispIdAttribute(5)]
		string GetDocument(int documentId);
		
		[System.Runtime.InteropServices.DispIdAttribute(6)]
		bool LoginUser(string userID, string password, string role, string environment, bool debug);
		
		[System.Runtime.InteropServices.DispIdAttribute(7)]
		int CreateAttachmentSet(string description);
		
		[System.Runtime.InteropServices.DispIdAttribute(8)]
		bool AddAttachmentToSetEx(int setId, int attachmentType, string key, string queueName, string itemName, string fileName);
		
		[System.Runtime.InteropServices.DispIdAttribute(9)]
		void SetCredentials(string userName, string password, string domain);

		[System.Runtime.InteropServices.DispIdAttribute(10)]
		bool TestConnectivity();
		
		[System.Runtime.InteropServices.DispIdAttribute(11)]
		void ResetCredentials();
		
		[System.Runtime.InteropServices.DispIdAttribute(12)]
		void SetTimeout(int secs);
		
		[System.Runtime.InteropServices.DispIdAttribute(13)]
		int UploadInterfaceBatch(int batchID, bool developerMode, string source, string uploadFile, bool finalize, bool compressed);
		
		[System.Runtime.InteropServices.DispIdAttribute(14)]
		string ProcessDocument2(bool mode, string document, bool compressed, string password, int attachmentsetID, int interfacebatchID);
		
		[System.Runtime.InteropServices.DispIdAttribute(15)]
		bool AddAttachmentToSetEx2(int setId, int attachmentType, string key, string queueName, string itemName, string fileName, bool compressed);
		
		[System.Runtime.InteropServices.DispIdAttribute(16)]
		string GetInterfaceBatchErrors(int batchID, bool compressed);
		
		[System.Runtime.InteropServices.DispIdAttribute(17)]
		string GetDocument2(int documentId, bool compressed);

		[System.Runtime.InteropServices.DispIdAttribute(18)]
		void SetWebServiceVersion(object version);
	}
}
#pragma warning restore 1591
