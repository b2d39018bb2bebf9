namespace Telrilor.Sandhi.LynX
{
    /// <summary>
    /// The attachment types a caller passes as an int. Rtf, File and Url keep the values of the
    /// wire enum WebReference.MediaObjectType, and the other members have the same values there,
    /// so a cast between the two keeps the meaning.
    /// </summary>
    public enum MediaObjectType : ushort
    {
        Rtf = 0,
        File = 5,
        Url = 10,
        ContentFile = 20,
        PDF = 21,
        UserExit1 = 22,
        XML = 23,
        FilePointer = 24,
        SmartDBStorageLocator = 25,
        CSV_Data = 26
    }
}
