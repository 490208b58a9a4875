namespace Zalvelor.GuiComponents
{
    using System;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Wrapper class around the Microsoft DataProtectionAPI class.
    /// </summary>
    public class DpapiHelper
    {
        /// <summary>
        /// Holds the encoding choice.
        /// </summary>
        private readonly Encoding encoding = Encoding.UTF8;

        /// <summary>
        /// Encrypts given <see cref="string"/>.
        /// </summary>
        /// <param name="input">The string value to encrypt. This will be encoded using default <see cref="Encoding"/>.</param>
        /// <returns>The encrypted and encoded <see cref="string"/> or <c>null</c> if no input provided.</returns>
        /// <remarks>The string value encryted using default <see cref="Encoding"/> in Base64 format.</remarks>
        public string Encrypt(string input)
        {
            // Empty and null both map to null, so an empty string can never be stored and read
            // back as an empty string.
            if (string.IsNullOrEmpty(input))
            {
            return null;
            }

            byte[] rawText = encoding.GetBytes(input);
            // Tied to the current Windows user; another account, or this account on another
            // machine, cannot decrypt the result.
            var encoded = ProtectedData.Protect(rawText, null, DataProtectionScope.CurrentUser);

            return Convert.ToBase64String(encoded);
        }

        /// <summary>
        /// Decrypts given <see cref="string"/>.
        /// </summary>
        /// <param name="input">The string value to decrypt. This should be encoded using default <see cref="Encoding"/>.</param>
        /// <returns>The decrypted <see cref="string"/> or <c>null</c> if no input provided.</returns>
        /// <remarks>The string value is in Base64 format.</remarks>
        public string Decrypt(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
            return null;
            }

            // Throws FormatException on text that is not Base64, and a CryptographicException if
            // the data was protected by another user.
            byte[] valueToDecrypt = Convert.FromBase64String(input);
            var decoded = ProtectedData.Unprotect(valueToDecrypt, null, DataProtectionScope.CurrentUser);

            return encoding.GetString(decoded);
        }
    }
}
