/*
 * The constructors of ClientLicense: a new licence that has never been checked, and one read back
 * from the text that EncryptedLicense writes.
 */
using System;
using Sollanor.CallaDex;

namespace Sollanor.Licensing
{
    public partial class ClientLicense
    {
        /// <summary>
        /// The date that TimeToCheckLicense takes for "never".
        /// </summary>
        private static readonly DateTime Never = new DateTime(1968, 04, 12);

        public ClientLicense()
        {
            LastContactAt = Never;
            LastCheckedAt = Never;
        }

        /// <summary>
        /// Reads the fields in EncryptedLicense's order; a null or empty text gives a new licence.
        /// </summary>
        public ClientLicense(string encryptedLicense) : this()
        {
            if (encryptedLicense == null || encryptedLicense == "")
                return;
            string[] fields = Algorithms.Decrypt(encryptedLicense).Split(';');
            MacAddress = fields[0];
            ExpiresAt = DateTime.ParseExact(fields[1], "yyyy-MM-dd HH:mm:ss", null);
            LicenseKey = fields[2];
            LastContactAt = DateTime.ParseExact(fields[3], "yyyy-MM-dd HH:mm:ss", null);
            Valid = bool.Parse(fields[4]);
            LastCheckedAt = DateTime.ParseExact(fields[5], "yyyy-MM-dd HH:mm:ss", null);
        }
    }
}
