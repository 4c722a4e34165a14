// Stand-in for Mono's RijndaelManaged as Unity ships it: .NET here only has 128-bit blocks, the game's
// Encryption uses 256-bit ones, so this one runs Rijndael through BouncyCastle (see README).
using System;
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

public class RijndaelManaged
{
    public CipherMode Mode = CipherMode.CBC;
    public PaddingMode Padding = PaddingMode.PKCS7;
    public int BlockSize = 128;

    public ICryptoTransform CreateEncryptor(byte[] key, byte[] iv)
    {
        return new CryptoTransform(CreateCipher(true, key, iv));
    }

    public ICryptoTransform CreateDecryptor(byte[] key, byte[] iv)
    {
        return new CryptoTransform(CreateCipher(false, key, iv));
    }

    /// <summary>
    /// Clear does nothing in this stub, unlike the library class, which releases its resources.
    /// </summary>
    public void Clear()
    {
    }

    BufferedBlockCipher CreateCipher(bool encrypt, byte[] key, byte[] iv)
    {
        // Other modes or paddings throw here, while the library class also supports modes such as
        // ECB.
        if (Mode != CipherMode.CBC || Padding != PaddingMode.PKCS7)
        {
            throw new NotSupportedException("only CBC with PKCS7 padding");
        }

        PaddedBufferedBlockCipher cipher = new PaddedBufferedBlockCipher(new CbcBlockCipher(new RijndaelEngine(BlockSize)), new Pkcs7Padding());
        cipher.Init(encrypt, new ParametersWithIV(new KeyParameter(key), iv));
        return cipher;
    }

    class CryptoTransform : ICryptoTransform
    {
        readonly BufferedBlockCipher cipher;

        public CryptoTransform(BufferedBlockCipher cipher)
        {
            this.cipher = cipher;
        }

        public int InputBlockSize { get { return cipher.GetBlockSize(); } }
        public int OutputBlockSize { get { return cipher.GetBlockSize(); } }
        public bool CanTransformMultipleBlocks { get { return true; } }
        public bool CanReuseTransform { get { return false; } }

        public int TransformBlock(byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset)
        {
            return cipher.ProcessBytes(input, inputOffset, inputCount, output, outputOffset);
        }

        public byte[] TransformFinalBlock(byte[] input, int inputOffset, int inputCount)
        {
            return cipher.DoFinal(input, inputOffset, inputCount);
        }

        public void Dispose()
        {
        }
    }
}
