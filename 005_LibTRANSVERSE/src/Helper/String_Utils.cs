/*
 * Provides static string helpers: accent stripping, a gzip and Base64 round trip with a length
 * prefix, a Base64 shape check, and Base64 binary object serialization. CompressString and
 * DecompressString form a pair, and CryptString and DecrypterStringFromDatabase only forward to
 * them. Decompression and deserialization call IsBase64String first, so input that does not look
 * like Base64 is handed back unchanged or yields null. Failures in compression, decompression and
 * serialization go to Monitoring.Exception and are answered with a fallback value instead of an
 * exception.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Security;
using System.Globalization;

namespace LibTRANSVERSE.Helper
{
    public static class String_Utils
    {
        // --------------------------------------------------------------------------
        // REFONTE 2015
        // --------------------------------------------------------------------------
        // Retire les chaines de caractères infra-typo (è, é, ...)
        private const String nomClasse = "String_Utils";
        public static string RemoveDiacritics(string text)
        {
            // FormD splits an accented letter into its base letter and a combining mark, the marks
            // are dropped, and FormC recomposes what is left: é becomes e.
            return string.Concat(text
                .Normalize(NormalizationForm.FormD)
                .Where(ch => CharUnicodeInfo.GetUnicodeCategory(ch) != UnicodeCategory.NonSpacingMark)).Normalize(NormalizationForm.FormC);
        }
        public static string[] RemoveDiacritics(string[] texts)
        {
            // Rewrites the array in place and returns that same array, not a copy.
            for (int i = 0; i < texts.Length; i++)
            {
                texts[i] = RemoveDiacritics(texts[i]);
            }
            return texts;
        }

        //compression
        public static string CompressString(string text)
        {
            try
            {
                // Null and empty input both give an empty string, never null.
                if (text == null || text.Length == 0)
                {
                    return string.Empty;
                }

                using (var ms = new MemoryStream())
                {
                    byte[] buffer = Encoding.UTF8.GetBytes(text);


                    // leaveOpen true keeps ms usable after the gzip stream is disposed; disposing
                    // it at the end of this block flushes the last compressed bytes, which is why
                    // ms is only read afterwards.
                    using (var zip = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Compress, true))
                    {
                        zip.Write(buffer, 0, buffer.Length);
                    }

                    ms.Position = 0;

                    byte[] compressed = new byte[ms.Length];
                    ms.Read(compressed, 0, compressed.Length);

                    // Output layout: a 4-byte prefix with the UTF-8 byte count of the input, in
                    // BitConverter's machine byte order, then the gzip data, all Base64-encoded.
                    // DecompressString reads that prefix back.
                    byte[] gzBuffer = new byte[compressed.Length + 4];
                    System.Buffer.BlockCopy(compressed, 0, gzBuffer, 4, compressed.Length);
                    System.Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, gzBuffer, 0, 4);
                    return Convert.ToBase64String(gzBuffer);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "String_Utils > " + MethodInfoHelper.GetCurrentMethod("CompressString"));
                // On failure the uncompressed text is returned, which DecompressString hands back
                // as is unless it looks like Base64.
                return text;
            }
        }

        /// <summary>
        /// Gives exactly the same Base64 gzip output as CompressString.
        /// </summary>
        public static String CryptString(String name)
        {
            return CompressString(name);
        }



        public static String DecrypterStringFromDatabase(String name)
        {
            return DecompressString(name);
        }



        public static string DecompressString(string compressedText)
        {
            try
            {
                // Null, empty or non-Base64 input is returned untouched, so plain strings pass
                // through.
                if (compressedText != null && compressedText.Length > 0 && IsBase64String(compressedText))
                {
                    byte[] gzBuffer = Convert.FromBase64String(compressedText);

                    using (MemoryStream ms = new MemoryStream())
                    {
                        // The prefix gives the exact decompressed size to allocate; the gzip data
                        // starts after it, at offset 4.
                        int msgLength = BitConverter.ToInt32(gzBuffer, 0);
                        ms.Write(gzBuffer, 4, gzBuffer.Length - 4);

                        byte[] buffer = new byte[msgLength];

                        ms.Position = 0;
                        using (System.IO.Compression.GZipStream zip = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Decompress))
                        {
                            int offset = 0;
                            int read;
                            // Read may return fewer bytes than asked, so this loops until the
                            // buffer is full or the stream ends.
                            while (offset < buffer.Length && (read = zip.Read(buffer, offset, buffer.Length - offset)) > 0)
                            {
                                offset += read;
                            }
                        }

                        return Encoding.UTF8.GetString(buffer);
                    }
                }
                else
                {
                    return compressedText;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "String_Utils > " + MethodInfoHelper.GetCurrentMethod("DecompressString"));
                // Text that only resembles Base64 and fails to decode also ends here and comes
                // back unchanged.
                return compressedText;
            }
        }

        public static bool IsBase64String(string s)
        {
            // Surrounding whitespace is ignored; the length must be a multiple of 4, with only
            // Base64 letters followed by at most three equals signs. abcd passes, abc does not.
            s = s.Trim();
            return (s.Length % 4 == 0) && Regex.IsMatch(s, @"^[a-zA-Z0-9\+/]*={0,3}$", RegexOptions.None);
        }

        public static String SerializeObject(this Object o)
        {
            try
            {
                // Only types marked serializable are written; others give null, while any thrown
                // exception, including the one from a null o, gives String.Empty.
                if (!o.GetType().IsSerializable)
                {
                    return null;
                }

                using (var ms = new MemoryStream())
                {
                    var bf = new BinaryFormatter();
                    bf.Serialize(ms, o);
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "String_Utils > " + MethodInfoHelper.GetCurrentMethod("SerializeObject"));
            }

            return String.Empty;
        }

        public static Object DeserializeObject(string str)
        {
            // Empty or non-Base64 text gives null; decoding errors are not caught here.
            if (str.Length > 0 && IsBase64String(str))
            {
                using (var ms = new MemoryStream(Convert.FromBase64String(str)))
                {
                    var bf = new BinaryFormatter();
                    return bf.Deserialize(ms);
                }
            }
            else
            {
                return null;
            }
        }
    }
}
