// Stand-in for the LZMA tools asset: hands on to SharpCompress's LZMA streams, in the LZMA-alone
// layout (5 property bytes, the uncompressed length as 8 little-endian bytes, then the data).
using System;
using System.IO;
using SharpCompress.Compressors.LZMA;

public static class LZMAtools
{
	public static byte[] CompressByteArrayToLZMAByteArray(byte[] input)
	{
		MemoryStream data = new MemoryStream();
		byte[] props;
		using (LzmaStream lzma = new LzmaStream(new LzmaEncoderProperties(false), false, data))
		{
			lzma.Write(input, 0, input.Length);
			props = lzma.Properties;
		}
		MemoryStream output = new MemoryStream();
		output.Write(props, 0, 5);
		output.Write(LittleEndian((long)input.Length), 0, 8);
		byte[] packed = data.ToArray();
		output.Write(packed, 0, packed.Length);
		return output.ToArray();
	}

	public static byte[] DecompressLZMAByteArrayToByteArray(byte[] input)
	{
		byte[] props = new byte[5];
		Array.Copy(input, props, 5);
		long length = 0;
		for (int i = 7; i >= 0; i--)
		{
			length = (length << 8) | input[5 + i];
		}
		// A length of all ones (-1) means "unknown, up to the end marker".
		if (length == 0)
		{
			return new byte[0];
		}
		MemoryStream output = new MemoryStream();
		using (LzmaStream lzma = new LzmaStream(props, new MemoryStream(input, 13, input.Length - 13), input.Length - 13, length))
		{
			lzma.CopyTo(output);
		}
		return output.ToArray();
	}

	static byte[] LittleEndian(long value)
	{
		byte[] b = new byte[8];
		for (int i = 0; i < 8; i++)
		{
			b[i] = (byte)(value >> (8 * i));
		}
		return b;
	}
}
