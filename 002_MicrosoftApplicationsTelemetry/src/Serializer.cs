/*
 * Writes Bond objects in compact binary form to a stream, optionally prefixed by an HMAC-SHA256 of
 * the payload keyed with the key's ASCII bytes.
 */
namespace Microsoft.Applications.Telemetry
{
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    using Microsoft.Bond;

    internal static class Serializer
    {
        public static void Serialize(IBondSerializable objToSerialize, Stream outStream)
        {
            objToSerialize.Write(new CompactBinaryProtocolWriter(outStream));
        }

        public static void SerializeWithHmac(IBondSerializable objToSerialize, string authenicationKey, Stream outStream)
        {
            byte[] asciiEncodedKey = Encoding.ASCII.GetBytes(authenicationKey);
            using (HMACSHA256 hmacSha256 = new HMACSHA256(asciiEncodedKey))
            {
                int hashSize = hmacSha256.HashSize / 8;
                // HMAC-SHA256 yields 256 bits, so the first 32 bytes are reserved for the hash and
                // the payload starts at offset 32.
                outStream.Position = hashSize;

                Serialize(objToSerialize, outStream);


                outStream.Position = hashSize; //skip hash
                // Hashes from offset 32 to the end of the stream, which covers only the payload.
                byte[] hash = hmacSha256.ComputeHash(outStream);

                outStream.Position = 0;//put hash in the start of the stream
                outStream.Write(hash, 0, hash.Length);
                // The stream is left at position 0, with the 32-byte hash followed by the payload.
                outStream.Position = 0;
            }
        }
    }
}
