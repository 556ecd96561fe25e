/// <summary>
/// Encryption modes: PayloadEncryption is 0, and DatagramEncryption is explicitly 10.
/// </summary>
public enum EncryptionMode
{
    PayloadEncryption,
    DatagramEncryption = 10,
}
