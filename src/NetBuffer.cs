/// <summary>
/// Wraps a 4096-byte array that callers use directly through the public field.
/// </summary>
public class NetBuffer
{
    public byte[] mBuff = new byte[4096];
}
