/*
 * Maps one row of a comma-delimited contact export for the FileHelpers engine. The engine skips
 * the first line as a header and drops empty lines. Each value is read as a double-quoted field,
 * so a quoted value may contain commas, and it is trimmed at both ends. Fields take the columns in
 * declaration order, so adding, removing or moving a field shifts every later column.
 */
using FileHelpers;

namespace Zalvelor.Enablers
{
	[IgnoreEmptyLines]
	[DelimitedRecord(",")]
    [IgnoreFirst]    
    public class MemoTooContact
    {
        /// <summary>
        /// Title takes the first column, and each field below takes the next column in turn.
        /// </summary>
        [FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string Title;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string LastName;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string FirstName;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string Suffix;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string Company;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string Department;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string JobTitle;
		/// <summary>
		/// The three email columns are not adjacent: Email3Address sits much further down, after
		/// Middlename, because each field follows the column position in the file.
		/// </summary>
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string EmailAddress;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string Email2Address;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string HomeStreet;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string HomePostalCode;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string HomeCity;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string HomeState;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string HomeCountry;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string BusinessStreet;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string BusinessPostalCode;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string BusinessCity;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string BusinessState;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string BusinessCountry;
		/// <summary>
		/// Phone columns are kept as raw text; no number normalization happens while parsing.
		/// </summary>
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string HomePhone;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string MobilePhone;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string HomeFax;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string BusinessPhone;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string BusinessMobile;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string BusinessFax;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string PersonalWebPage;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string WebPage;
		/// <summary>
		/// Birthday stays a string with no date parsing, so whatever format the file uses is passed
		/// on unchanged.
		/// </summary>
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string Birthday;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string Notes;
		/// <summary>
		/// Groups is one raw string; any list it holds is not split here.
		/// </summary>
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string Groups;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string Nickname;
		/// <summary>
		/// Nickname, Middlename and the fields after them follow the business and home blocks;
		/// their order must match the file exactly.
		/// </summary>
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string Middlename;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string Email3Address;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string OtherPhone;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string OtherMobile;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string OtherFax;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string OtherStreet;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string OtherPostalCode;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string OtherCity;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string OtherState;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string OtherCountry;
		/// <summary>
		/// SkypeId and the other IM columns are plain text, not validated against any format.
		/// </summary>
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string SkypeId;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string Msnid;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string AIMID;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string Pager;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string CarPhone;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string ManagersName;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string AssistantsName;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string AssistantsPhone;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string Parent;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string Spouse;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string Children;
		/// <summary>
		/// User1 to User4 are the last four columns. None of the fields is marked optional, so a
		/// row with fewer columns than declared makes the engine report an error.
		/// </summary>
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string User1;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string User2;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string User3;
		[FieldQuoted]
        [FieldTrim(TrimMode.Both)]
        public string User4;

        /// <summary>
        /// Prints the name, company, phone and SkypeId columns only. Emails, addresses, notes and
        /// groups are left out, so this output cannot be used to check those columns.
        /// </summary>
        public override string ToString()
        {
            return string.Format(
                "Title: {0}, LastName: {1}, FirstName: {2}, Suffix: {3}, Company: {4}, HomePhone: {5}, MobilePhone: {6}, HomeFax: {7}, BusinessPhone: {8}, BusinessMobile: {9}, BusinessFax: {10}, OtherPhone: {11}, OtherMobile: {12}, OtherFax: {13}, SkypeId: {14}, CarPhone: {15}, AssistantsPhone: {16}",
                Title, LastName, FirstName, Suffix, Company, HomePhone, MobilePhone, HomeFax, BusinessPhone,
                BusinessMobile, BusinessFax, OtherPhone, OtherMobile, OtherFax, SkypeId, CarPhone, AssistantsPhone);
        }
    }    
}
