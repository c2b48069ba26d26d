/*
 * Wraps another coordinate formatter and encrypts its text: FormatCoordinate asks the inner
 * formatter for a string, AES-encrypts it with a shared static key and a fresh random IV, and
 * returns a fixed prefix followed by URL-safe base64 of the IV and ciphertext.
 */
namespace AdReporting
{
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;
    using Windows.Devices.Geolocation;

    /// <summary>Encrypts the location of the device for partitioning the data</summary>
    internal class LocationEncryptor : IGeocoordinateFormatter
    {
        #region Static Fields

        /// <summary>
        /// Set once by the static constructor and used as the AES key by every instance.
        /// </summary>
        private static readonly byte[] Key;

        #endregion Static Fields

        #region Fields

        private readonly IGeocoordinateFormatter formatter;

        #endregion Fields

        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="LocationEncryptor"/> class.</summary>
        /// <param name="formatter">The formatter of the device location.</param>
        public LocationEncryptor(IGeocoordinateFormatter formatter)
        {
            // FormatCoordinate calls this formatter with no null check, so it must be set for
            // encryption to run.
            this.formatter = formatter;
        }

        protected internal LocationEncryptor(nuint dummy)
        {
        }

        /// <summary>Initializes static members of the <see cref="LocationEncryptor"/> class.</summary>
        static LocationEncryptor()
        {
            Key = Encoding.UTF8.GetBytes("ENCRYPTION_KEY_PLACEHOLDER_32BYT");
        }

        #endregion Constructors

        #region Methods

        /// <summary>Formats and encrypts the specified location.</summary>
        /// <param name="location">The location.</param>
        /// <returns>The encrypted location of the device.</returns>
        public string FormatCoordinate(Geocoordinate location)
        {
            string formattedLocation = this.formatter.FormatCoordinate(location);
            string encryptedLocation = this.Encrypt(formattedLocation);
            return string.Format("CB4{0}", encryptedLocation);
        }

        private string Encrypt(string plainText)
        {
            using (AesManaged aesManaged = new AesManaged())
            {
                // A new IV on each call makes equal locations encrypt to different strings; it is
                // sent in the output so the reader can decrypt.
                aesManaged.GenerateIV();
                byte[] iv = aesManaged.IV;

                aesManaged.Key = Key;

                MemoryStream memoryStream = new MemoryStream();
                using (ICryptoTransform encryptor = aesManaged.CreateEncryptor())
                {
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                    {
                        using (StreamWriter streamWriter = new StreamWriter(cryptoStream))
                        {
                            streamWriter.Write(plainText);
                        }
                    }
                }

                // Read only after the using blocks end, because disposing the writer and crypto
                // stream flushes the final padded block.
                byte[] bytes = memoryStream.ToArray();
                // The layout is the IV (16 bytes, the AES block size) followed by the ciphertext.
                var output = new byte[aesManaged.IV.Length + bytes.Length];
                iv.CopyTo(output, 0);
                bytes.CopyTo(output, iv.Length);

                string encoded = Convert.ToBase64String(output);
                // Base64url form: for example "ab+/c==" becomes "ab-_c" after the replacements and
                // trimming the padding.
                var urlSafe = encoded.Replace('+', '-').Replace('/', '_');
                var res = urlSafe.TrimEnd('=');

                return res;
            }
        }

        #endregion Methods
    }
}
