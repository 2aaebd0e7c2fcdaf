namespace selneRo.Project.UIScript
{
    /// <summary>
    /// UI string ids of the add-friend screen's messages: a friend request sent (by id or from a
    /// scanned code) is the common "request sent" string; the others are the wrong-id and QR code
    /// messages.
    /// </summary>
    public static class ERROR_CODE
    {
        public const int SENDSUCCESS = 298;
        public const int SWEEPSENDFRIENDSUCCESS = 298;
        public const int INPUTFROMATEWORROR1 = 6101;
        public const int INPUTFROMATEWORROR2 = 6102;
        public const int OPENQRCODERERROR = 6103;
        public const int QRCODEISWORROR = 6104;
    }
}
