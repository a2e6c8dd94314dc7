// Bloom filter that Loader checks a typed row against, to tell a dictionary word.
using System;
using System.Collections;
using System.Text;
using UnityEngine;

public class Filter<T>
{
    /// <summary>
    /// False-positive rate the bits are sized for.
    /// </summary>
    private const double errorRate = 0.01;

    private BitArray bits;

    private int hashCount;

    /// <summary>
    /// m = ceil(-n ln p / (ln 2)^2) bits and k = round(m / n * ln 2) hashes, so 304000 words give
    /// 2913858 bits (364233 bytes) and 7 hashes.
    /// </summary>
    public Filter(int capacity)
    {
        double n = Math.Max(1, capacity);
        double ln2 = Math.Log(2);
        int m = (int)Math.Ceiling(-n * Math.Log(errorRate) / (ln2 * ln2));
        bits = new BitArray(m);
        hashCount = Math.Max(1, (int)Math.Round(m / n * ln2));
    }

    public void Add(T item)
    {
        uint h1, h2;
        Hash(item, out h1, out h2);
        for (int i = 0; i < hashCount; i++)
        {
            bits[Index(h1, h2, i)] = true;
        }
    }

    public bool Contains(T item)
    {
        uint h1, h2;
        Hash(item, out h1, out h2);
        for (int i = 0; i < hashCount; i++)
        {
            if (!bits[Index(h1, h2, i)])
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Replaces the bits with those stored in TextAsset bloom/[words_lang], packed as
    /// BitArray.CopyTo(byte[]) writes them (bit 0 is the low bit of byte 0). A missing or
    /// wrongly sized asset is logged and leaves the bits as they were.
    /// </summary>
    public void LoadFromBitArray()
    {
        TextAsset data = Resources.Load("bloom/" + Loader.words_lang) as TextAsset;
        int length = bits.Length;
        if (data == null || data.bytes == null || data.bytes.Length != (length + 7) / 8)
        {
            Debug.Log("Filter: no bloom bits of " + length + " for " + Loader.words_lang);
            return;
        }
        bits = new BitArray(data.bytes);
        bits.Length = length;
    }

    /// <summary>
    /// Double hashing: bit i is (h1 + i * h2) mod m.
    /// </summary>
    private int Index(uint h1, uint h2, int i)
    {
        return (int)((h1 + (ulong)i * h2) % (ulong)bits.Length);
    }

    /// <summary>
    /// Two hashes of the UTF-8 bytes of item.ToString() that are the same on every run and
    /// machine: FNV-1a 32-bit, and FNV-1 32-bit from another start value, made odd so the step
    /// is never 0.
    /// </summary>
    private static void Hash(T item, out uint h1, out uint h2)
    {
        byte[] data = Encoding.UTF8.GetBytes(item == null ? string.Empty : item.ToString());
        h1 = 2166136261;
        h2 = 3735928559;
        foreach (byte b in data)
        {
            h1 = (h1 ^ b) * 16777619;
            h2 = (h2 * 16777619) ^ b;
        }
        h2 |= 1;
    }
}
