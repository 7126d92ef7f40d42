/*
 * Reads a stream that starts with a small header and returns its payload bytes, DES-decrypting and
 * then Deflate-decompressing them as the header's flag byte requires. PublishSymbol does the
 * decoding and reuses two static MemoryStreams as working buffers for each call, so CloneDialog
 * wraps it in a lock on syncRoot. FormatFile calls CloneDialog and, if that throws
 * HostProtectionException, runs PublishSymbol again without the lock. The stream must be
 * positioned at the header, and its Length marks where the encrypted data ends. Results come from
 * ToArray or a new array, so callers never receive the shared buffers themselves.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security.Cryptography;

namespace Mivoza.Pdf.Pcl {
  class SolutionHelper {
    #region Construct and synchronization objects.

    readonly static MemoryStream decryptBuffer = null;
    readonly static MemoryStream inflateBuffer = null;
    readonly static object syncRoot = null; 
    readonly static int decryptBufferCapacity = int.MaxValue;
    readonly static int inflateBufferCapacity = int.MinValue;
    readonly static byte reservedFlag;

    /// <summary>
    /// Runs once per application domain; the readonly static fields can only be assigned here or in
    /// their initializers.
    /// </summary>
    static SolutionHelper() {
      decryptBuffer = new MemoryStream(0);
      inflateBuffer = new MemoryStream(0);
      syncRoot = new object();
    }

    #endregion
    /// <summary>
    /// Returns the simple name of the given Assembly.
    /// </summary>
    /// <param name="assembly">Assemby instance.</param>
    /// <returns>Simple name.</returns>
    static string GetAssemblyName(Assembly assembly) {
      // A full name such as "Lib, Culture=neutral" is cut at the first comma, which yields "Lib".
      string toReturn = assembly.FullName;
      int iSeparator = toReturn.IndexOf(',');
      if (iSeparator >= 0) {
        toReturn = toReturn.Substring(0, iSeparator);
      }
      return toReturn;
    }

    /// <summary>
    /// Reads the 16 hex digits after the token key into 8 bytes; it returns null when there is no
    /// token, when the token is "null", or when parsing throws.
    /// </summary>
    static byte[] GetPublicKeyToken(Assembly assembly) {
      try {
        string asmFullName = assembly.FullName;
        int i = asmFullName.IndexOf("PublicKeyToken=");
        if (i < 0) {
          i = asmFullName.IndexOf("publickeytoken=");
        }
        if (i < 0) {
          return null;
        }
        // 15 is the length of "PublicKeyToken=".
        i += 15;
        if ((asmFullName[i] == 'n') || (asmFullName[i] == 'N')) {
          return null;
        }
        string token = asmFullName.Substring(i, 16);
        long value = long.Parse(token, System.Globalization.NumberStyles.HexNumber);
        byte[] tokenBytes = BitConverter.GetBytes(value);
        // On little-endian machines, BitConverter gives the low byte first, so reversing puts the
        // bytes in the order their hex digits appear in the name.
        Array.Reverse(tokenBytes);
        return tokenBytes;
      } catch {
      }
      return null;
    }

    internal static byte[] CloneDialog(Stream stream) {
      byte[] toReturn;
      lock (syncRoot) {
        toReturn = PublishSymbol(97, stream);
      }
      return toReturn;
    }
    
    internal static byte[] FormatFile(long code, Stream stream) {
      try {
        return CloneDialog(stream);
      } catch (System.Security.HostProtectionException) {
        return PublishSymbol(97, stream);
      }
    }

    internal static byte[] PublishSymbol(long code, Stream stream) {
      Stream sm = stream;
      MemoryStream ms = null;
      // The first three header bytes are skipped, and the fourth is read as flags stored inverted.
      // For example, a stored byte of 0xF5 becomes 0xFF0A, which sets bit 2 (encrypted) and bit 8
      // (compressed).
      for (int i = 1; i < 4; i++) {
        stream.ReadByte();
      }
      ushort flags = (ushort)stream.ReadByte();
      flags = (ushort)~flags;
      if ((flags & 2) != 0) {
        //decrypt

        DESCryptoServiceProvider desPro = new DESCryptoServiceProvider();
        // When the data is encrypted, an 8-byte IV and then an 8-byte key follow the flag byte.
        byte[] IV = new byte[8];
        stream.Read(IV, 0, 8);
        desPro.IV = IV;
        byte[] keyBytes = new byte[8];
        stream.Read(keyBytes, 0, 8);
        bool isZeros = true;
        foreach (byte tokenByte in keyBytes) {
          if (tokenByte != 0) {
            isZeros = false;
            break;
          }
        }
        // An all-zero key field tells the method to use the executing assembly's public key token
        // as the DES key.
        if (isZeros) {
          keyBytes = GetPublicKeyToken(Assembly.GetExecutingAssembly());
        }

        desPro.Key = keyBytes;

        if (decryptBuffer == null) {
          if (decryptBufferCapacity == int.MaxValue) {
            decryptBuffer.Capacity = (int)stream.Length;
          } else {
            decryptBuffer.Capacity = decryptBufferCapacity;
          }
        }
        decryptBuffer.SetLength(0);
        decryptBuffer.Position = 0;
        ICryptoTransform cyptoTransform = desPro.CreateDecryptor();
        int cryptBlockSize = cyptoTransform.InputBlockSize;
        int outputBlockSize = cyptoTransform.OutputBlockSize;
        byte[] outputbuffer = new byte[cyptoTransform.OutputBlockSize];
        byte[] inputbuffer = new byte[cyptoTransform.InputBlockSize];
        // incCount tracks the absolute stream position. With 24 bytes left, the loop decrypts two
        // 8-byte blocks, and TransformFinalBlock handles the last 8 and removes the padding.
        int incCount = (int)stream.Position;

        while (incCount + cryptBlockSize < stream.Length) {
          stream.Read(inputbuffer, 0, cryptBlockSize);
          int outCount = cyptoTransform.TransformBlock(inputbuffer, 0, cryptBlockSize, outputbuffer, 0);
          decryptBuffer.Write(outputbuffer, 0, outCount);
          incCount += cryptBlockSize;

        }
        stream.Read(inputbuffer, 0, (int)(stream.Length - incCount));
        byte[] finalBlock = cyptoTransform.TransformFinalBlock(inputbuffer, 0, (int)(stream.Length - incCount));
        decryptBuffer.Write(finalBlock, 0, finalBlock.Length);
        // The decrypted bytes become the input to the inflate step, and they are the result if no
        // compression flag is set.
        sm = decryptBuffer;
        sm.Position = 0;
        ms = decryptBuffer;

      }
      {
        byte[] destBuffer;
        if ((flags & 8) != 0) {
          if (inflateBuffer == null) {
            if (inflateBufferCapacity == int.MinValue) {
              inflateBuffer.Capacity = (int)sm.Length * 2;
            } else {
              inflateBuffer.Capacity = (int)inflateBufferCapacity;
            }
          }
          inflateBuffer.SetLength(0);
          inflateBuffer.Position = 0;

          // The data is raw deflate, read in 1000-byte chunks until Read returns 0.
          DeflateStream destreamdest = new DeflateStream(sm, CompressionMode.Decompress);
          int chunkSize = 1000;
          destBuffer = new byte[chunkSize];
          int byteCount;
          do {
            byteCount = destreamdest.Read(destBuffer, 0, chunkSize);
            if (byteCount > 0) {
              inflateBuffer.Write(destBuffer, 0, byteCount);
            }
          } while (byteCount > 0);
          ms = inflateBuffer;
        }
        // ms is null only when neither flag is set; the remaining bytes of the original stream are
        // then returned unchanged.
        if (ms != null) {
          return ms.ToArray();
        } else {
          byte[] toReturn = new byte[(int)(stream.Length - stream.Position)];
          stream.Read(toReturn, 0, toReturn.Length);
          return toReturn;
        }
      }
    }    
  }
}
