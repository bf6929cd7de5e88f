/*
 * Gives message bodies three text forms, each built on the XML that a subclass writes and reads
 * through ReadXml and WriteXml: a plain UTF-16 XML string, a Base64 gzip package with a length
 * prefix, and an AES-encrypted string produced by EncryptionHelper. Each encoding method starts
 * from WriteXmlToString, and each decoding method ends in ReadXmlFromString. The decoding methods
 * report the parse and format failures they catch as a false return rather than an exception,
 * though ReadXmlFromZip throws on null.
 */
namespace ERP.ProductLicensingServer.Messages {
    using System;
    using System.IO;
    using System.IO.Compression;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// Базовый класс для тел сообщений, передаваемых в виде закодированной строки.
    /// </summary>
    public abstract class MessageBodyBase : IXmlSerializable {

        public abstract void ReadXml(XmlReader reader);
        public abstract void WriteXml(XmlWriter writer);

        /// <summary>
        /// Производит кодирование сообщения в строку с помощью шифрования AES.
        /// </summary>
        /// <param name="encryptionKey">Ключ шифрования сообщения.</param>
        /// <returns>Строка, содержащая зашифрованное XML-представление сообщения.</returns>
        /// <exception cref="ArgumentNullException">
        /// Если <paramref name="encryptionKey"/> равен <b>null</b>.
        /// </exception>
        public string EncodeToString(string encryptionKey) {
            if (encryptionKey == null) {
                throw new ArgumentNullException("encryptionKey");
            }

            return EncryptionHelper.EncryptStringAes(WriteXmlToString(), encryptionKey);
        }

        public string WriteXmlToString() {
            string xmlText;
            using (var stream = new MemoryStream()) {
                // UTF-16 output pairs with ReadXmlFromString, which turns its string back into
                // UTF-16 bytes for the reader.
                var writer = new XmlTextWriter(stream, System.Text.Encoding.Unicode);

                WriteXml(writer);
                writer.Flush();

                var streamReader = new StreamReader(stream);
                // Writing left the position at the end of the stream; without rewinding, ReadToEnd
                // would return an empty string.
                stream.Position = 0;
                xmlText = streamReader.ReadToEnd();
            }
            return xmlText;
        }

        public bool ReadXmlFromString(string xmlString) {
            if (xmlString == null) {
                return false;
            }

            try {
                using (var stream = new MemoryStream(System.Text.Encoding.Unicode.GetBytes(xmlString))) {
                    var reader = new XmlTextReader(stream);
                    // A document with a DTD raises XmlException, and no external entities are
                    // resolved. That exception, like FormatException or the ArgumentException
                    // XmlHelper throws for a missing required attribute, becomes false.
                    reader.DtdProcessing = DtdProcessing.Prohibit;
                    reader.XmlResolver = null;
                    ReadXml(reader);
                }
            }
            catch (ArgumentException) {
                return false;
            }
            catch (FormatException) {
                return false;
            }
            catch (XmlException) {
                return false;
            }
            return true;
        }

        public static string CompressString(string text) {
            if (text == null) {
                throw new ArgumentNullException("text");
            }

            var buffer = System.Text.Encoding.UTF8.GetBytes(text);
            var ms = new MemoryStream();
            // leaveOpen true keeps ms usable after the GZipStream is disposed. Disposing it first
            // writes the final gzip block, so ms holds the complete data before it is read back.
            using (var zip = new GZipStream(ms, CompressionMode.Compress, true)) {
                zip.Write(buffer, 0, buffer.Length);
            }

            ms.Position = 0;

            var compressed = new byte[ms.Length];
            ms.Read(compressed, 0, compressed.Length);

            // The layout is the 4-byte original UTF-8 length in the machine's byte order, followed
            // by the gzip bytes, all Base64 encoded; for "abc" the prefix holds 3.
            var gzBuffer = new byte[compressed.Length + 4];
            System.Buffer.BlockCopy(compressed, 0, gzBuffer, 4, compressed.Length);
            System.Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, gzBuffer, 0, 4);
            return Convert.ToBase64String(gzBuffer);
        }

        public static string DecompressString(string compressedText) {
            if (compressedText == null) {
                throw new ArgumentNullException("compressedText");
            }

            byte[] gzBuffer = Convert.FromBase64String(compressedText);
            using (var ms = new MemoryStream()) {
                // A buffer shorter than 4 bytes makes ToInt32 throw an ArgumentException. A
                // negative length is rejected because it bounds the read loop below.
                int msgLength = BitConverter.ToInt32(gzBuffer, 0);
                if (msgLength < 0) {
                    throw new ArgumentOutOfRangeException("compressedText");
                }
                ms.Write(gzBuffer, 4, gzBuffer.Length - 4);

                ms.Position = 0;
                using (var output = new MemoryStream())
                using (var zip = new GZipStream(ms, CompressionMode.Decompress)) {
                    var chunk = new byte[4096];
                    int read;
                    // Reads at most msgLength bytes in chunks of up to 4096 and stops early if the
                    // gzip data ends. A prefix of 5000 gives one 4096-byte read, then a read
                    // capped at 904.
                    while (output.Length < msgLength
                        && (read = zip.Read(chunk, 0, (int)Math.Min(chunk.Length, msgLength - output.Length))) > 0) {
                        output.Write(chunk, 0, read);
                    }

                    // GetBuffer can be longer than the data written, so only output.Length bytes
                    // are decoded.
                    return System.Text.Encoding.UTF8.GetString(output.GetBuffer(), 0, (int)output.Length);
                }
            }
        }

        public string WriteXmlToZip() {
            return CompressString(WriteXmlToString());
        }
        public bool ReadXmlFromZip(string zippedString) {
            if (zippedString == null) {
                throw new ArgumentNullException("zippedString");
            }

            // Each caught type marks a bad package, such as invalid Base64, short or corrupt gzip
            // data, or a negative length. Any of them is reported as false before XML parsing
            // starts.
            string xmlStr = null;
            try {
                xmlStr = DecompressString(zippedString);
            }
            catch (OutOfMemoryException) {
                return false;
            }
            catch (ArgumentOutOfRangeException) {
                return false;
            }
            catch (FormatException) {
                return false;
            }
            catch (ArgumentException) {
                return false;
            }
            catch (InvalidDataException) {
                return false;
            }
            return ReadXmlFromString(xmlStr);
        }

        /// <summary>
        /// Читает данные из строки, которая была создана ранее в методе
        /// <see cref="EncodeToString"/>, заполняя объект из XML-описания
        /// с помощью полученного ключа шифрования.
        /// </summary>
        /// <param name="encodedString">
        /// Строка, закодированная и зашифрованная методом <see cref="EncodeToString"/>
        /// ключом шифрования <b>encryptionKey</b>.
        /// </param>
        /// <param name="encryptionKey">Ключ шифрования сообщения.</param>
        ///<remarks>
        /// Успешное выполнение этого метода не означает, что сообщение корретно в смысле полей,
        /// оно лишь означает, что сообщение корректно в смысле своего формата.
        ///</remarks>
        public bool DecodeFromString(string encodedString, string encryptionKey) {
            if (string.IsNullOrEmpty(encodedString)) {
                return false;
            }

            if (string.IsNullOrEmpty(encryptionKey)) {
                return false;
            }

            try {
                // Any SystemException from decryption or parsing, including ones ReadXmlFromString
                // does not catch, becomes false.
                string xmlString = EncryptionHelper.DecryptStringAes(encodedString, encryptionKey);
                return ReadXmlFromString(xmlString);
            }
            catch (SystemException) {
                return false;
            }
        }

        public XmlSchema GetSchema() {
            return null;
        }
    }
}
