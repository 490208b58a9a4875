/*
 * Parses one vCard content line into an upper-case name, a list of parameters and a value, and
 * decodes the value when an ENCODING parameter is present. Text before the first colon is split on
 * semicolons into the name and parameters, with comma lists expanded into one parameter per value;
 * ENCODING and CHARSET are then picked from that list. BASE64 or QUOTED-PRINTABLE values become
 * bytes and then text in the named charset. For quoted-printable, more lines are read from the
 * same reader while a line ends in '=', and QuotedPrintableDecoder turns the text into bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Reflection;
using Zalvelor.Globals;
using log4net;
using System.Collections;

namespace Zalvelor.SyncmlTransport.VCard
{
    /// <summary>
    /// Implements parsing of VCard properties.
    /// </summary>
    public class VCardProperty
    {
        private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        #region Constants
        /// <summary>
        /// Only the first colon separates name from value, so colons inside the value, as in a URL,
        /// stay in the value.
        /// </summary>
        private const char NameValueDelimeter = ':';
        private const char ParameterDelimeter = ';';
        private const char ParameterSameTypeDelimeter = ',';
        private const string EncodingParameterName = "ENCODING";
        private const string CharsetParameterName = "CHARSET";
        #endregion

        #region Fields

        private readonly string name;
        private readonly string value;
        private readonly IList<VCardPropertyParameter> parameters = new List<VCardPropertyParameter>();
        private string encoding;
        private string charset;

        #endregion

        /// <summary>
        /// Initializes new instance of VCardProperty class using the specified TextReader for parsing.
        /// </summary>
        /// <param name="reader">TextReader that has a data just on the beginning of a new line.</param>
        public VCardProperty(TextReader reader)
        {
            // The reader must be at the start of a line. Each early return below leaves Value null
            // and the parameter list empty.
            string firstLine = reader.ReadLine();
            int delimeterIndex = firstLine.IndexOf(NameValueDelimeter);

            if (delimeterIndex == -1)
            {
                log.DebugFormat("Error parsing vcard line, no name-value delimeter. Parsed vcard line: {0}", firstLine);
                return;
            }

            // Example: "TEL;TYPE=home,work:123" gives the section "TEL;TYPE=home,work", name TEL,
            // and two TYPE parameters, HOME and WORK.
            string propertySection = firstLine.Substring(0, delimeterIndex);

            if (propertySection.Length == 0)
            {
                log.DebugFormat("Error parsing vcard line, empty property section. Parsed vcard line: {0}", firstLine);
                return;
            }

            string[] parts = propertySection.Split(ParameterDelimeter);
            name = parts[0].Trim().ToUpperInvariant();

            if (name.Length == 0)
            {
                log.DebugFormat("Error parsing vcard line, empty property name. Parsed vcard line: {0}", firstLine);
                return;
            }

            // Parameters must be parsed before the encoding and charset are looked up among them.
            ParseParameters(parts);
            ParseEncodingAndCharset();

            // A colon at the very end gives an empty value, and no decoding is attempted even if
            // an encoding was named.
            if (delimeterIndex == firstLine.Length - 1)
            {
                value = string.Empty;
                return;
            }

            string parsedValue = firstLine.Substring(delimeterIndex + 1).Trim();
            if (!string.IsNullOrEmpty(encoding))
            {
                byte[] decodedBytes = ApplyDecoding(parsedValue, reader, encoding);
                // Decoded bytes become text in the given charset, or in UTF-8 when none is given
                // (it reads plain ASCII the same).
                if (decodedBytes != null)
                {
                    parsedValue = ApplyCharset(decodedBytes, string.IsNullOrEmpty(charset) ? "UTF-8" : charset);
                }
            }
            // For an unsupported encoding, ApplyDecoding returns null and the trimmed raw text is
            // kept as the value.
            value = parsedValue;
        }

        /// <summary>
        /// The name of vcard property
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Parameters of vcard property.
        /// </summary>
        public IList<VCardPropertyParameter> Parameters
        {
            get { return parameters; }
        }

        /// <summary>
        /// The value of vcard property
        /// </summary>
        public string Value
        {
            get { return value; }
        }

        /// <summary>
        /// Encoding used for formating value.
        /// </summary>
        public string Encoding
        {
            get { return encoding; }
        }

        /// <summary>
        /// Charset the value is presented in.
        /// </summary>
        public string Charset
        {
            get { return charset; }
        }

        /// <summary>
        /// Encoding.GetEncoding throws ArgumentException for an unknown charset name, which ends
        /// the constructor.
        /// </summary>
        private static string ApplyCharset(byte[] decodedBytes, string aCharset)
        {
            return System.Text.Encoding.GetEncoding(aCharset).GetString(decodedBytes);
        }

        /// <summary>
        /// Initializes new instance of VCardProperty class using the specified string and TextReader for parsing.
        /// </summary>
        /// <param name="line">The first line of the line used for parsing.</param>
        public VCardProperty(string line)
            : this(new StringReader(line))
        {
        }

        /// <summary>
        /// Encoding names arrive upper-cased, so only exact upper-case names match. Invalid Base64
        /// makes Convert.FromBase64String throw FormatException.
        /// </summary>
        private static byte[] ApplyDecoding(string firstLine, TextReader reader, string aEncoding)
        {
            switch (aEncoding)
            {
                case "BASE64":
                    return Convert.FromBase64String(firstLine);
                case "QUOTED-PRINTABLE":
                    {
                        StringBuilder codedText = new StringBuilder(firstLine);
                        // A trailing '=' is a soft break: following lines are appended until one
                        // does not end in '=', and running out of input throws an application
                        // exception.
                        if (firstLine.EndsWith("=", StringComparison.OrdinalIgnoreCase))
                        {
                            string nextLine;
                            do
                            {
                                nextLine = reader.ReadLine();
                                if (nextLine == null)
                                {
                                    log.WarnFormat("Invalid QUOTED-PRINTABLE formating: {0}", codedText);
                                    throw new ZalvelorApplicationException("Invalid VCard formating");
                                }
                                // The line break is added back so the decoder can find and remove
                                // "=\r\n" soft breaks.
                                codedText.Append("\r\n").Append(nextLine);
                            }
                            while (nextLine.EndsWith("=", StringComparison.OrdinalIgnoreCase));
                        }
                        return QuotedPrintableDecoder.Decode(codedText.ToString());
                    }
            }
            log.ErrorFormat("Unsupported encoding: [{0}]", aEncoding);
            return null;
        }

        /// <summary>
        /// Names are compared without regard to case, and if one appears more than once, the last
        /// value wins.
        /// </summary>
        private void ParseEncodingAndCharset()
        {
            foreach (VCardPropertyParameter parameter in parameters)
            {
                if (string.Compare(parameter.Name, EncodingParameterName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    encoding = parameter.ParameterValue.ToUpperInvariant();
                }
                else if (string.Compare(parameter.Name, CharsetParameterName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    charset = parameter.ParameterValue.ToUpperInvariant();
                }
            }
        }

        private void ParseParameters(string[] parts)
        {
            // Starts at 1 to skip the property name. Each part is upper-cased whole, so values
            // lose their case too, and empty parts from doubled semicolons are ignored.
            for (int i = 1; i < parts.Length; i++)
            {
                string parameter = parts[i].ToUpperInvariant();
                if (parameter.Length == 0)
                {
                    continue;
                }

                int delimeterIndex = parameter.IndexOf('=');
                if (delimeterIndex != -1)
                {
                    string parameterName = parameter.Substring(0, delimeterIndex).Trim();
                    string parameterValue = parameter.Substring(delimeterIndex + 1).Trim();
                    // A comma list becomes one parameter per value with the same name; values are
                    // not trimmed after the split, so "HOME, WORK" keeps " WORK".
                    string[] values = parameterValue.Split(ParameterSameTypeDelimeter);
                    foreach (string item in values)
                    {
                        VCardPropertyParameter param = new VCardPropertyParameter();
                        param.ParameterValue = item;
                        param.Name = parameterName;
                        parameters.Add(param);
                    }
                }
                else
                {
                    // A part without '=' becomes a nameless parameter, as in TEL;HOME, and
                    // VCardPhone treats such parameters like TYPE.
                    VCardPropertyParameter param = new VCardPropertyParameter();
                    param.ParameterValue = parameter.Trim();
                    parameters.Add(param);
                }
            }
        }
    }

    public static class QuotedPrintableDecoder
    {
        public const string Delimiter = "=";

        #region Constants
        private const string SoftNewLine = "=\r\n";
        private const string NewLine = "\r\n";
        private const string LineBreak = "\r";
        #endregion

        /// <summary>
        /// Decodes quoted-printable text into bytes by splitting at each '=' and reading the two
        /// hex digits after it.
        /// </summary>
        public static byte[] Decode(string encodedText)
        {
            // Soft breaks are removed first so an escape split over lines joins up; CRLF hard
            // breaks that remain become a single CR.
            string unfoldedLines = encodedText.Replace(SoftNewLine, string.Empty);
            unfoldedLines = unfoldedLines.Replace(NewLine, LineBreak);
            // Example: A=3D, a soft break, then B unfolds to A=3DB, splits into A and 3DB, and
            // yields bytes 0x41, 0x3D, 0x42.
            string[] encodedChunks = unfoldedLines.Split(Delimiter.ToCharArray());

            MemoryStream stream = new MemoryStream();
            try
            {
                // ASCII gives one byte per character, so the character count is also the byte
                // count.
                stream.Write(Encoding.ASCII.GetBytes(encodedChunks[0]), 0, encodedChunks[0].Length);
                if (encodedChunks.Length > 1)
                {
                    for (int i = 1; i < encodedChunks.Length; i++)
                        if (encodedChunks[i].Length > 0)
                        {
                            // The first two characters of each later chunk are hex for one byte
                            // and the rest is literal text. Empty chunks, as from "==", are
                            // skipped.
                            stream.WriteByte(Convert.ToByte(encodedChunks[i].Substring(0, 2), 16));
                            if (encodedChunks[i].Length > 2)
                                stream.Write(Encoding.ASCII.GetBytes(encodedChunks[i].Substring(2)), 0, encodedChunks[i].Length - 2);
                        }
                }
                return stream.ToArray();
            }
            finally
            {
                // The stream is closed whether ToArray returned or a bad hex digit made
                // Convert.ToByte throw.
                stream.Close();
            }
        }
    }
}
