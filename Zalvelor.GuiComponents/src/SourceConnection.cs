using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using Zalvelor.Globals;
using Zalvelor.Controller;

namespace Zalvelor.GuiComponents
{
    /// <summary>
    /// Represents a source connection.
    /// </summary>
    [Serializable]
    [XmlRoot(Namespace = "", IsNullable = false, ElementName = "SyncmlServerConnection")]
    public class SourceConnection
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SourceConnection"/> class.
        /// </summary>
        public SourceConnection()
        {
        }

        /// <summary>
        /// Hook for encrypting and decrypting. 
        /// This object should not be serialized since its only purpose is to 
        /// encrypt and decrypt.
        /// Predefined at construction time with default encryptor.
        /// </summary>
        [NonSerialized]
        private readonly DpapiHelper encryptor = new DpapiHelper();

        /// <summary>
        /// When true means that import of contacts has been scheduled.
        /// </summary>
        [XmlElement(ElementName = "ImportScheduled")]
        public bool ImportScheduled;

        /// <summary>
        /// Source type.
        /// </summary>
        [XmlElement(ElementName = "SourceType")]
        public string SourceTypeString = SourceType.Zyb.ToString();

        /// <summary>
        /// Target contact source.
        /// </summary>
        [XmlElement(ElementName = "TargetContactsDb")]
        public string TargetContactsDb { get; set; }

        /// <summary>
        /// Synchronization specific converter.
        /// </summary>
        [XmlElement(ElementName = "AppendConverter")]
        public AppendConverterSetting AppendConverterSetting;

        /// <summary>
        /// Gets or sets the encrypted password.
        /// </summary>
        /// <value>The encrypted password.</value>
		[XmlElement(ElementName = "EncryptedPassword")]
        public string EncryptedPassword;

        /// <summary>
        /// Gets or sets the base64 encoded and encrypted username.
        /// </summary>
        /// <value>The encrypted userName.</value>
		[XmlElement(ElementName = "EncryptedUsername")]
        public string EncryptedUserName;

		/// <summary>
		/// Gets or sets the base64 encoded and encrypted access token.
		/// </summary>
		/// <value>The encrypted access token.</value>
		[XmlElement(ElementName = "EncryptedAccessToken")]
		public string EncryptedAccessToken;

		/// <summary>
		/// Gets or sets the base64 encoded and encrypted refresh token.
		/// </summary>
		/// <value>The encrypted refresh token.</value>
		[XmlElement(ElementName = "EncryptedRefreshToken")]
		public string EncryptedRefreshToken;

		/// <summary>
		/// Not covered by the encryption wrapper, so the expiry is written to the settings file as
		/// plain XML.
		/// </summary>
		[XmlElement(ElementName = "AccessTokenExpiresIn")]
		public DateTime AccessTokenExpiresIn;

		/// <summary>
		/// Stored in plain text, next to the encrypted access and refresh tokens.
		/// </summary>
		[XmlElement(ElementName = "TokenType")]
		public string TokenType;

        /// <summary>
        /// Skip fax numbers.
        /// </summary>
        [XmlElement(ElementName = "SkipFaxNumbers")]
        public bool SkipFaxNumbers;

        /// <summary>
        /// Connection name.
        /// </summary>
        [XmlElement(ElementName = "Name")]
        public string Name;

        /// <summary>
        /// Local database name.
        /// </summary>
        [XmlElement(ElementName = "OutlookFolder")]
        public string OutlookFolder;

        /// <summary>
        /// Stores the server's url.
        /// </summary>
        /// <value><see cref="string"/> being the url of connected source.</value>
        [XmlElement(ElementName = "Url")]
        public string Url { get; set; }

        /// <summary>
        /// Stores the unique id of the SourceConnection.
        /// </summary>
        [XmlElement(ElementName = "SynchronizaitonId")]
        public string SynchronizaitonId { get; set; }

        /// <summary>
        /// Source group.
        /// </summary>
        [XmlElement(ElementName = "SourceGroup")]
        public string SourceGroup;

        /// <summary>
        /// Remove prefix and suffix after '#' extension for phone number.
        /// </summary>
        [XmlElement(ElementName = "RemovePhoneNumberExtension")]
        public bool RemovePhoneNumberExtension;

        /// <summary>
        /// Synchronization specific converter.
        /// </summary>
        [XmlElement(ElementName = "ReplaceConverter")]
        public ReplaceConverterSetting ReplaceConverterSetting;


		/// <summary>
        /// Gets or sets the base64 encoded and encrypted username and encrypts it before storing.
        /// </summary>
        /// <value>The username.</value>
        [XmlIgnore]
        public string UserName
        {
            // Decrypts on every read, so each access goes through the data protection call for the
            // current Windows user; a settings file copied to another account fails here.
            get { return encryptor.Decrypt(EncryptedUserName); }
            // An empty or null value is stored as null, so reading it back returns null, not an
            // empty string.
            set { EncryptedUserName = encryptor.Encrypt(value); }
        }

		/// <summary>
		/// Gets or sets the base64 encoded and encrypted password and encrypts it before storing.
		/// </summary>
		/// <value>The password.</value>
		[XmlIgnore]
		public string Password
		{
			// Same rule as UserName: an empty password round-trips to null, and decryption only
			// works for the user who encrypted it.
			get { return encryptor.Decrypt(EncryptedPassword); }
			set { EncryptedPassword = encryptor.Encrypt(value); }
		}

		/// <summary>
		/// Gets or sets the base64 encoded and encrypted access token and encrypts it before storing.
		/// </summary>
		/// <value>The access token.</value>
		[XmlIgnore]
		public string AccessToken
		{
			// Decrypted on every read; Equals and GetHashCode both read this, so comparing
			// connections costs several decryptions.
			get { return encryptor.Decrypt(EncryptedAccessToken); }
			set { EncryptedAccessToken = encryptor.Encrypt(value); }
		}

		/// <summary>
		/// Gets or sets the base64 encoded and encrypted refresh token and encrypts it before storing.
		/// </summary>
		/// <value>The refresh token.</value>
		[XmlIgnore]
		public string RefreshToken
		{
			// Same rule as AccessToken: an empty token is stored and returned as null.
			get { return encryptor.Decrypt(EncryptedRefreshToken); }
			set { EncryptedRefreshToken = encryptor.Encrypt(value); }
		}
	    
        /// <summary>
        /// Sets the source type.
        /// </summary>
        /// <value>The type.</value>
        [SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
        [XmlIgnore]
        public SourceType SourceType
        {
            // Write-only by design; read the type back through TryToParseSourceType, which checks
            // the stored string.
            set { SourceTypeString = value.ToString(); }
        }

        /// <summary>
        /// Gets the source type as enum.
        /// If the source type is not found to be one of the defined
        /// then the <see cref="ZalvelorApplicationException"/> is thrown. 
        /// </summary>
        /// <returns>The <see cref="SourceType"/>.</returns>
        public SourceType TryToParseSourceType()
        {
            try
            {
                // Case-insensitive, so "zyb" and "Zyb" both parse; an unknown name or a null
                // string ends in the wrapped exception below.
                return (SourceType)Enum.Parse(typeof(SourceType), SourceTypeString, true);
            }
            catch (ArgumentException argumentException)
            {
                string message = "Uknown connection type: " + SourceTypeString;
                throw new ZalvelorApplicationException(message, argumentException);
            }
        }

        /// <summary>
        /// Provides a string value for the object.
        /// </summary>
        /// <returns>The <see cref="string"/>.</returns>
        public override string ToString()
        {
            // UserName is decrypted here for the log line; the password is never placed in the
            // arguments and shows only as "*".
            object[] args = {
                                Name,
                                Url,
                                UserName,
                                TargetContactsDb,
                                ReplaceConverterSetting,
                                AppendConverterSetting,
                                SourceTypeString,
                                OutlookFolder
                            };

            return string.Format(Constants.LogFormatProvider,
                                 "SourceConnection: Name = [{0}], Url = [{1}], Username = [{2}], Password = [*],"
                                 + " TargetContactDb=[{3}], [{4}], [{5}], SyncType = [{6}], OutlookFolder = [{7}]",
                                 args);
        }

		/// <summary>
		/// Converts object to <see cref="SyncmlSyncSettings"/>.
		/// </summary>
		/// <returns>The <see cref="SyncmlSyncSettings"/>.</returns>
		public SyncmlSyncSettings ToSyncmlTransportSetting()
        {
            // Throws if Url is null or not an absolute URI; the Uri is built only when this is
            // called, not when the connection is loaded.
            return new SyncmlSyncSettings(UserName,Password,TargetContactsDb,new Uri(Url));
        }


        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
        /// <returns>
        /// true if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }

            var sourceConnection = obj as SourceConnection;
            if (sourceConnection == null)
            {
                return false;
            }

            // compare fields
            if (!Equals(Name, sourceConnection.Name))
            {
                return false;
            }
            if (!Equals(Url, sourceConnection.Url))
            {
                return false;
            }
            // Compares decrypted values, because encrypting the same text twice gives different
            // ciphertext, so the stored encrypted fields can differ for equal credentials.
            if (!Equals(UserName, sourceConnection.UserName))
            {
                return false;
            }
            if (!Equals(Password, sourceConnection.Password))
            {
                return false;
            }
            if (!Equals(TargetContactsDb, sourceConnection.TargetContactsDb))
            {
                return false;
            }
            if (!Equals(ReplaceConverterSetting, sourceConnection.ReplaceConverterSetting))
            {
                return false;
            }
            if (!Equals(AppendConverterSetting, sourceConnection.AppendConverterSetting))
            {
                return false;
            }
            if (!Equals(SourceTypeString, sourceConnection.SourceTypeString))
            {
                return false;
            }
            if (!Equals(OutlookFolder, sourceConnection.OutlookFolder))
            {
                return false;
            }
			if (!Equals(AccessToken, sourceConnection.AccessToken))
			{
				return false;
			}
		    if (!Equals(RefreshToken, sourceConnection.RefreshToken))
		    {
		        return false;
		    }
			// Compared as DateTime values, so only the ticks count and the Kind is ignored.
			if (!Equals(AccessTokenExpiresIn, sourceConnection.AccessTokenExpiresIn))
		    {
		        return false;
		    }
			if (!Equals(TokenType, sourceConnection.TokenType))
			{
				return false;
			}
			return true;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // combine objects hash code
                int result = Name != null ? Name.GetHashCode() : 0;
                result = 29 * result + (Url != null ? Url.GetHashCode() : 0);
                result = 29 * result + (UserName != null ? UserName.GetHashCode() : 0);
                result = 29 * result + (Password != null ? Password.GetHashCode() : 0);
                result = 29 * result + (TargetContactsDb != null ? TargetContactsDb.GetHashCode() : 0);
                result = 29 * result + (ReplaceConverterSetting != null ? ReplaceConverterSetting.GetHashCode() : 0);
                result = 29 * result + (AppendConverterSetting != null ? AppendConverterSetting.GetHashCode() : 0);
                result = 29 * result + (OutlookFolder != null ? OutlookFolder.GetHashCode() : 0);
                // SourceTypeString has no null guard; it starts with a default value, but setting
                // it to null makes this line throw.
                result = 29 * result + SourceTypeString.GetHashCode();
				result = 29 * result + (AccessToken != null ? AccessToken.GetHashCode() : 0);
				result = 29 * result + (RefreshToken != null ? RefreshToken.GetHashCode() : 0);
			    // ImportScheduled, SkipFaxNumbers, SourceGroup, RemovePhoneNumberExtension and
			    // SynchronizaitonId are left out here, as they are in Equals, so connections that
			    // differ only in those are equal.
			    result = 29 * result + AccessTokenExpiresIn.GetHashCode();
				result = 29 * result + (TokenType != null ? TokenType.GetHashCode() : 0);
                return result;
            }
        }
    }
}
