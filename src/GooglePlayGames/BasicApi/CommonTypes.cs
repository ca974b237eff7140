namespace GooglePlayGames.BasicApi
{
    using System;
    using GooglePlayGames.BasicApi.Multiplayer;

    /// <summary>
    /// A callback that attempts to encrypt or decrypt a buffer. Parameter
    /// is set to true if encryption is requested, and false if decryption
    /// is requested. Returns the encrypted/decrypted data, or null on failure.
    /// </summary>
    public delegate byte[] BufferEncrypter(bool encrypt, byte[] data);

    /// <summary>
    /// Delegate for receiving invitation
    /// </summary>
    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
}
