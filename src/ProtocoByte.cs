/*
 * Binary message built by appending fields to one byte array. A string is stored as a 4-byte
 * length followed by its UTF-8 bytes, and ints and floats as 4 raw bytes in the machine's byte
 * order. Readers take a start offset, and the ref overloads report where the field ended so the
 * next read can follow on. The first field is a string that serves as the message name. Reads that
 * fall outside the array return an empty string or zero instead of throwing.
 */
using System;
using System.Linq;
using System.Text;

public class ProtocoByte : Protoco
{
    public byte[] byte_;
    public override Protoco Decode(byte[] b, int start, int lenth)
    {
        // The frame body is copied into a new instance, so later reuse of the receive buffer does
        // not change it.
        ProtocoByte protocoByte = new ProtocoByte();
        protocoByte.byte_ = new byte[lenth];
        Array.Copy(b, start, protocoByte.byte_, 0, lenth);
        return protocoByte;
    }

    public override byte[] Encode()
    {
        // Returns the field array itself.
        return byte_;
    }
    public override string GetName()
    {
        return GetString(0);
    }

    public override string GetDec()
    {
        string dec = string.Empty;
        if (byte_ == null)
        {
            return dec;
        }
        // Lists each byte in decimal: bytes 4,0,0,0 give "4 0 0 0 " with a trailing space.
        for (int i = 0; i < byte_.Length; i++)
        {
            int b = byte_[i];
            dec += b.ToString() + " ";
        }
        return dec;
    }

    #region  加入与获得数据（string,bool,float,int）
    public void AddString(string name)//添加
    {
        // The length counts UTF-8 bytes, not characters: Heat gets a prefix of 4, for 8 bytes in
        // all.
        int len = Encoding.UTF8.GetByteCount(name);
        byte[] lenBytes = BitConverter.GetBytes(len);
        byte[] nameBytes = Encoding.UTF8.GetBytes(name);
        if (byte_ == null)
        {
            byte_ = lenBytes.Concat(nameBytes).ToArray();
        }
        else
        {
            // Each append builds a new array that holds the earlier bytes plus the new field.
            byte_ = byte_.Concat(lenBytes).Concat(nameBytes).ToArray();
        }

    }
    public string GetString(int strat, ref int end)//获取
    {
        if (byte_ == null)
        {
            return string.Empty;
        }
        // The array needs room for the prefix: start 6 on a 9-byte array returns an empty string.
        if (byte_.Length < strat + 4)
        {
            return string.Empty;
        }
        int len = BitConverter.ToInt32(byte_, strat);
        // A length that is negative or would run past the end returns an empty string and leaves
        // end unchanged.
        if (len < 0 || len > byte_.Length - strat - 4)
        {
            return string.Empty;
        }
        string s = Encoding.UTF8.GetString(byte_, strat + 4, len);
        // end points at the next field: start 0 on Heat gives 8.
        end = strat + 4 + len;
        return s;

    }
    public string GetString(int strat)
    {
        int nilend = 0;
        return GetString(strat, ref nilend);
    }

    public void AddInt(int num)//添加
    {
        byte[] numBytes = BitConverter.GetBytes(num);
        if (byte_ == null)
        {
            byte_ = numBytes;
        }
        else
        {
            byte_ = byte_.Concat(numBytes).ToArray();
        }
    }
    public int GetInt(int start, ref int end)   //获取
    {
        if (byte_ == null)
        {
            return 0;
        }
        // An array that is too short returns 0, the same value as a stored 0.
        if (byte_.Length < start + 4)
        {
            return 0;
        }
        end = start + 4;
        return BitConverter.ToInt32(byte_, start);
    }
    public int GetInt(int start)
    {
        int nilend = 0;
        return GetInt(start, ref nilend);
    }


    public void AddFloat(float num)//添加
    {
        byte[] numBytes = BitConverter.GetBytes(num);
        if (byte_ == null)
        {
            byte_ = numBytes;
        }
        else
        {
            byte_ = byte_.Concat(numBytes).ToArray();
        }
    }
    public float GetFloat(int start, ref int end)//获取
    {
        if (byte_ == null)
        {
            return 0f;
        }
        // An array that is too short returns 0f and leaves end unchanged.
        if (byte_.Length < start + 4)
        {
            return 0f;
        }
        end = start + 4;
        return BitConverter.ToSingle(byte_, start);
    }

    #endregion
}
