/*
 * Text message stored as UTF-16 through Encoding.Unicode, with fields separated by commas. The
 * name is the text before the first comma, so A,1,2 gives A, and an empty string gives an empty
 * name.
 */
using System;
using System.Text;


public class ProtocoStr : Protoco
{
    public string str;
    public override Protoco Decode(byte[] b, int start, int lenth)
    {
        return new ProtocoStr { str = Encoding.Unicode.GetString(b, start, lenth) };
    }

    public override byte[] Encode()
    {
        byte[] byte_ = Encoding.Unicode.GetBytes(str);
        return byte_;
    }
    public override string GetName()
    {
        if (str.Length == 0)
        {
            return string.Empty;
        }
        return str.Split(',')[0];
    }

    public override string GetDec()
    {
        return str;
    }
}
