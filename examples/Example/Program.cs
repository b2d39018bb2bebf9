/*
 * Drives a few jobs of the library as a COM caller would, through IWebServiceProxy:
 *   mono Example.exe URL [USER PASSWORD]
 */
using System;
using System.IO;
using Telrilor.Sandhi.LynX;

/// <summary>
/// Each step below uses only the proxy's interface calls. The attachment set made by
/// CreateAttachmentSet is filled by AddAttachmentToSetEx and then named in ProcessDocument, so the
/// reply covers the note file. The document id from ProcessDocumentBatch is what GetDocumentStatus
/// and GetDocument2 look the document up by.
/// </summary>
public static class Example
{
    public static void Main(string[] args)
    {
        // With fewer than three arguments both values stay empty, no credentials are set below,
        // and LoginUser is called with empty strings.
        string user = args.Length > 2 ? args[1] : "";
        string password = args.Length > 2 ? args[2] : "";

        // A COM caller gets this object from the ProgId Telrilor.LynXWebServiceProxy.
        IWebServiceProxy proxy = new WebProxy();
        proxy.SetUrl(args[0]);
        proxy.SetTimeout(30);
        if (args.Length > 2)
            proxy.SetCredentials(user, password, "");

        Console.WriteLine("TestConnectivity: " + proxy.TestConnectivity());
        Console.WriteLine("LoginUser: " + proxy.LoginUser(user, password, "clerk", "test", false));

        int setId = proxy.CreateAttachmentSet("Example attachments");
        string note = Path.Combine(Path.GetTempPath(), "example-note.txt");
        File.WriteAllText(note, "A note for the order.");
        // The attachment type travels as an int, as a COM caller would pass it, so the enum member
        // is cast.
        bool added = proxy.AddAttachmentToSetEx(setId, (int)MediaObjectType.ContentFile, "note", "inbox", "order", note);
        Console.WriteLine("CreateAttachmentSet: " + setId + ", AddAttachmentToSetEx: " + added);

        string reply = proxy.ProcessDocument("<order><line>1</line><line>2</line></order>", password, setId);
        Console.WriteLine("ProcessDocument: " + reply);

        // Passing 0 instead of setId sends this document with no attachment set.
        int documentId = proxy.ProcessDocumentBatch("<invoice><total>10</total></invoice>", password, 0);
        Console.WriteLine("ProcessDocumentBatch: " + documentId + ", status " + proxy.GetDocumentStatus(documentId));
        Console.WriteLine("GetDocument2 (compressed): " + proxy.GetDocument2(documentId, true));
    }
}
