/*
 * Builds a byte list from ints, floats and single bytes and reads them back through a cursor that
 * only moves forward. The bytes carry no type tags, so values must be read in the same order and
 * types they were written: AddInt(5) then AddByte(1) gives the five bytes 05 00 00 00 01, read
 * back by ReadInt then ReadByte.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Little-endian writer and reader of the save file's values. Reading past the end throws.
/// </summary>
public class BytesBuffer
{
    private List<byte> list_bytes = new List<byte>();
    private int read_pos = 0;

    public BytesBuffer()
    {
    }

    public BytesBuffer(byte[] _bytes)
    {
        list_bytes.AddRange(_bytes);
    }

    public void AddInt(int _value)
    {
        AddBytes(BitConverter.GetBytes(_value));
    }

    public void AddFloat(float _value)
    {
        AddBytes(BitConverter.GetBytes(_value));
    }

    public void AddByte(byte _value)
    {
        list_bytes.Add(_value);
    }

    public int ReadInt()
    {
        return BitConverter.ToInt32(ReadBytes(4), 0);
    }

    public float ReadFloat()
    {
        return BitConverter.ToSingle(ReadBytes(4), 0);
    }

    public byte ReadByte()
    {
        return ReadBytes(1)[0];
    }

    public byte[] GetWritedBytes()
    {
        return list_bytes.ToArray();
    }

    private void AddBytes(byte[] _bytes)
    {
        // BitConverter follows the host's byte order, so reversing on big-endian hosts keeps the
        // stored layout little-endian on every machine.
        if (!BitConverter.IsLittleEndian)
        {
            Array.Reverse(_bytes);
        }
        list_bytes.AddRange(_bytes);
    }

    private byte[] ReadBytes(int _count)
    {
        if (read_pos + _count > list_bytes.Count)
        {
            throw new EndOfStreamException("read past the end of the buffer");
        }
        byte[] bytes = list_bytes.GetRange(read_pos, _count).ToArray();
        read_pos += _count;
        if (!BitConverter.IsLittleEndian)
        {
            Array.Reverse(bytes);
        }
        return bytes;
    }
}
