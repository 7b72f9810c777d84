/// <summary>
/// Base message type whose overridable methods decode, encode, give the name and give a
/// description; this version returns an empty message, no bytes and empty strings.
/// </summary>
public class Protoco
{
    //解码
    public virtual Protoco Decode(byte[] b, int start, int lenth)
    {
        return new Protoco();
    }
    //编码
    public virtual byte[] Encode()
    {
        return new byte[0];
    }
    //解析协议名
    public virtual string GetName()
    {
        return string.Empty;
    }
    //获得协议的描述：
    public virtual string GetDec()
    {
        return string.Empty;
    }
}
