/*
 * Shows SQL text in a read-only, monospaced rich text box, colours keywords, strings, comments and
 * bracketed names, and marks every case-insensitive match of a search string in yellow. The
 * two-argument constructor sets the text, fills the keyword table with WordLoad and then calls
 * SyntaxHighlight, which must come after WordLoad because it looks each token up in that table.
 * SyntaxHighlight splits the whole text with one regex, walks the pieces while keeping a running
 * character offset, and recolours spans through selections while painting is suspended with Win32
 * messages. The highlighting flag is shared with the TextChanged handler, which reruns the full
 * pass after an edit on a non-blank line and then puts the user's selection back. The context menu
 * handlers move text between the box and the clipboard.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace TaldeLio
{
  public partial class CodeForm : Form
  {
    /// <summary>
    /// Maps a token, whatever its case, to a colour group K1 to K4. Add throws on a duplicate key,
    /// so WordLoad must run only once for each instance.
    /// </summary>
    private SortedList<string, string> sqlKW = new SortedList<string, string>(StringComparer.OrdinalIgnoreCase);  // SQL keywords

    // COLORS:
    //
    // K1  --> Gray
    // K2  --> Blue
    // K3  --> Blue
    // K4  --> Violet
    // Str --> Red
    // Com --> Green

    private const int WM_SETREDRAW = 11;
    /// <summary>
    /// RichEdit messages are numbered from WM_USER; these four read and write the control's event
    /// mask and its scroll position.
    /// </summary>
    private const int WM_USER = 0x400;
    private const int EM_GETEVENTMASK = (WM_USER + 59);
    private const int EM_SETEVENTMASK = (WM_USER + 69);
    private const int EM_GETSCROLLPOS = (WM_USER + 221);
    private const int EM_SETSCROLLPOS = (WM_USER + 222);

    /// <summary>
    /// This overload passes an integer or a handle as lParam, which is what WM_SETREDRAW and the
    /// event mask messages take.
    /// </summary>
    [DllImport("user32", EntryPoint = "SendMessage")]
    private extern static IntPtr SendMessage( IntPtr hWnd, int wMsg, int wParam, IntPtr lParam);

    /// <summary>
    /// This overload passes a Point by reference; its two ints line up with the Win32 POINT that
    /// EM_GETSCROLLPOS fills and EM_SETSCROLLPOS reads.
    /// </summary>
    [DllImport("user32", EntryPoint = "SendMessage")]
    private extern static IntPtr SendMessage( IntPtr hWnd, int wMsg, int wParam, ref Point lParam);

    /// <summary>
    /// Text to mark in yellow after every highlighting pass; an empty string turns marking off.
    /// </summary>
    private string searchText = "";
    /// <summary>
    /// Starts true so that the TextChanged raised when the constructor assigns the text does not
    /// run SyntaxHighlight before WordLoad has filled sqlKW. SyntaxHighlight clears it at its end,
    /// and that is what turns on live rehighlighting; a form built with the parameterless
    /// constructor alone keeps it true, so its TextChanged never rehighlights.
    /// </summary>
    private bool highlighting = true;

    /// <summary>
    /// Builds only the controls; it sets no text, loads no keywords and does no highlighting.
    /// </summary>
    public CodeForm()
    {
      InitializeComponent();
    }

    public CodeForm(string code, string search) : this()
    {
      rtbCode.SelectionStart = 0;
      // Assigning the text raises TextChanged, which returns at once because highlighting is still
      // true at this point.
      rtbCode.Text = code;
      searchText = search;
      WordLoad();
      SyntaxHighlight();
      // The caret is reset last because SyntaxHighlight leaves the last coloured span or search
      // match selected.
      rtbCode.SelectionStart = 0;
      rtbCode.SelectionLength = 0;
    }

    /// <summary>
    /// The groups are mostly: K1 logical operators, predicates and join words, K2 data types, K3
    /// statements and clauses, K4 built-in functions and @@ globals. K2 and K3 both end up blue in
    /// SyntaxHighlight, so moving a word between them changes nothing visible.
    /// </summary>
    private void WordLoad()
    {
      // SQL 2008
      sqlKW.Add("@@CONNECTIONS", "K4");
      // The @@ names reach the lookup whole, because '@' is not one of the split characters in
      // SyntaxHighlight's regex.
      sqlKW.Add("@@CPU_BUSY", "K4");
      sqlKW.Add("@@CURSOR_ROWS", "K4");
      sqlKW.Add("@@DATEFIRST", "K4");
      sqlKW.Add("@@DBTS", "K4");
      sqlKW.Add("@@ERROR", "K4");
      sqlKW.Add("@@FETCH_STATUS", "K4");
      sqlKW.Add("@@IDENTITY", "K4");
      sqlKW.Add("@@IDLE", "K4");
      sqlKW.Add("@@IO_BUSY", "K4");
      sqlKW.Add("@@LANGID", "K4");
      sqlKW.Add("@@LANGUAGE", "K4");
      sqlKW.Add("@@LOCK_TIMEOUT", "K4");
      sqlKW.Add("@@MAX_CONNECTIONS", "K4");
      sqlKW.Add("@@MAX_PRECISION", "K4");
      sqlKW.Add("@@NESTLEVEL", "K4");
      sqlKW.Add("@@OPTIONS", "K4");
      sqlKW.Add("@@PACK_RECEIVED", "K4");
      sqlKW.Add("@@PACK_SENT", "K4");
      sqlKW.Add("@@PACKET_ERRORS", "K4");
      sqlKW.Add("@@PROCID", "K4");
      sqlKW.Add("@@REMSERVER", "K4");
      sqlKW.Add("@@ROWCOUNT", "K4");
      sqlKW.Add("@@SERVERNAME", "K4");
      sqlKW.Add("@@SERVICENAME", "K4");
      sqlKW.Add("@@SPID", "K4");
      sqlKW.Add("@@TEXTSIZE", "K4");
      sqlKW.Add("@@TIMETICKS", "K4");
      sqlKW.Add("@@TOTAL_ERRORS", "K4");
      sqlKW.Add("@@TOTAL_READ", "K4");
      sqlKW.Add("@@TOTAL_WRITE", "K4");
      sqlKW.Add("@@TRANCOUNT", "K4");
      sqlKW.Add("@@VERSION", "K4");
      sqlKW.Add("ABS", "K4");
      sqlKW.Add("ACOS", "K4");
      sqlKW.Add("ADD", "K3");
      sqlKW.Add("AFTER", "K3");
      sqlKW.Add("ALL", "K1");
      sqlKW.Add("ALTER", "K3");
      sqlKW.Add("AND", "K1");
      sqlKW.Add("ANY", "K1");
      sqlKW.Add("APP_NAME", "K4");
      sqlKW.Add("APPLOCK_MODE", "K4");
      sqlKW.Add("APPLOCK_TEST", "K4");
      sqlKW.Add("APPLY", "K1");
      sqlKW.Add("AS", "K3");
      sqlKW.Add("ASC", "K3");
      sqlKW.Add("ASCII", "K4");
      sqlKW.Add("ASIN", "K4");
      sqlKW.Add("ASSEMBLYPROPERTY", "K4");
      sqlKW.Add("ASYMKEY_ID", "K4");
      sqlKW.Add("ASYMKEYPROPERTY", "K4");
      sqlKW.Add("ATAN", "K4");
      sqlKW.Add("ATN2", "K4");
      sqlKW.Add("AUTHORIZATION", "K3");
      sqlKW.Add("AVG", "K4");
      sqlKW.Add("BACKUP", "K3");
      sqlKW.Add("BEGIN", "K3");
      sqlKW.Add("BETWEEN", "K1");
      sqlKW.Add("BIGINT", "K2");
      sqlKW.Add("BINARY", "K2");
      sqlKW.Add("BINARY_CHECKSUM", "K4");
      sqlKW.Add("BIT", "K2");
      sqlKW.Add("BREAK", "K3");
      sqlKW.Add("BROWSE", "K3");
      sqlKW.Add("BULK", "K3");
      sqlKW.Add("BY", "K3");
      sqlKW.Add("CASCADE", "K3");
      sqlKW.Add("CASE", "K3");
      sqlKW.Add("CAST", "K4");
      sqlKW.Add("CATCH", "K3");
      sqlKW.Add("CEILING", "K4");
      // The mixed case here does not affect lookup, since the comparer ignores case; it also means
      // a second entry differing only in case would make Add throw.
      sqlKW.Add("Cert_ID", "K4");
      sqlKW.Add("CERTIFICATE", "K3");
      sqlKW.Add("CertProperty", "K4");
      sqlKW.Add("CHAR", "K2");
      sqlKW.Add("CHARINDEX", "K4");
      sqlKW.Add("CHECK", "K3");
      sqlKW.Add("CHECKPOINT", "K3");
      sqlKW.Add("CHECKSUM", "K4");
      sqlKW.Add("CHECKSUM_AGG", "K4");
      sqlKW.Add("CLOSE", "K3");
      sqlKW.Add("CLUSTERED", "K3");
      sqlKW.Add("COALESCE", "K4");
      sqlKW.Add("COL_LENGTH", "K4");
      sqlKW.Add("COL_NAME", "K4");
      sqlKW.Add("COLLATE", "K3");
      sqlKW.Add("COLLATIONPROPERTY", "K4");
      sqlKW.Add("COLUMN", "K3");
      sqlKW.Add("COLUMNPROPERTY", "K4");
      sqlKW.Add("COLUMNS_UPDATED", "K4");
      sqlKW.Add("COMMIT", "K3");
      sqlKW.Add("COMPUTE", "K3");
      sqlKW.Add("CONNECTIONPROPERTY", "K4");
      sqlKW.Add("CONSTRAINT", "K3");
      sqlKW.Add("CONTAINS", "K3");
      sqlKW.Add("CONTAINSTABLE", "K3");
      sqlKW.Add("CONTEXT_INFO", "K3");
      sqlKW.Add("CONTINUE", "K3");
      sqlKW.Add("CONVERSATION", "K3");
      sqlKW.Add("CONVERT", "K4");
      sqlKW.Add("COS", "K4");
      sqlKW.Add("COT", "K4");
      sqlKW.Add("COUNT", "K4");
      sqlKW.Add("COUNT_BIG", "K4");
      sqlKW.Add("CREATE", "K3");
      sqlKW.Add("CROSS", "K1");
      sqlKW.Add("CURRENT", "K3");
      sqlKW.Add("CURRENT_DATE", "K3");
      sqlKW.Add("CURRENT_REQUEST_ID", "K4");
      sqlKW.Add("CURRENT_TIME", "K3");
      sqlKW.Add("CURRENT_TIMESTAMP", "K4");
      sqlKW.Add("CURRENT_USER", "K4");
      sqlKW.Add("CURSOR", "K3");
      sqlKW.Add("CURSOR_STATUS", "K4");
      sqlKW.Add("DATABASE", "K3");
      sqlKW.Add("DATABASE_PRINCIPAL_ID", "K4");
      sqlKW.Add("DATABASEPROPERTY", "K4");
      sqlKW.Add("DATABASEPROPERTYEX", "K4");
      sqlKW.Add("DATALENGTH", "K4");
      sqlKW.Add("DATE", "K2");
      sqlKW.Add("DATEADD", "K4");
      sqlKW.Add("DATEDIFF", "K4");
      sqlKW.Add("DATENAME", "K4");
      sqlKW.Add("DATEPART", "K4");
      sqlKW.Add("DATETIME", "K2");
      sqlKW.Add("DATETIME2", "K2");
      sqlKW.Add("DATETIMEOFFSET", "K2");
      sqlKW.Add("DAY", "K4");
      sqlKW.Add("DB_ID", "K4");
      sqlKW.Add("DB_NAME", "K4");
      sqlKW.Add("DBCC", "K3");
      sqlKW.Add("DEALLOCATE", "K3");
      sqlKW.Add("DECIMAL", "K2");
      sqlKW.Add("DECLARE", "K3");
      sqlKW.Add("DECRYPTBYCERT", "K4");
      sqlKW.Add("DECRYPTBYKEY", "K4");
      sqlKW.Add("DECRYPTBYKEYAUTOCERT", "K4");
      sqlKW.Add("DECRYPTBYPASSPHRASE", "K4");
      sqlKW.Add("DEFAULT", "K3");
      sqlKW.Add("DEGREES", "K4");
      sqlKW.Add("DELETE", "K3");
      sqlKW.Add("DENSE_RANK", "K4");
      sqlKW.Add("DENY", "K3");
      sqlKW.Add("DESC", "K3");
      sqlKW.Add("DIFFERENCE", "K4");
      sqlKW.Add("DISABLE", "K3");
      sqlKW.Add("DISK", "K3");
      sqlKW.Add("DISTINCT", "K3");
      sqlKW.Add("DISTRIBUTED", "K3");
      // Multi-word types such as DOUBLE PRECISION are listed as separate words, because the text
      // is split on whitespace and each word is looked up alone.
      sqlKW.Add("DOUBLE", "K3");
      sqlKW.Add("DROP", "K3");
      sqlKW.Add("DUMP", "K3");
      sqlKW.Add("ELSE", "K3");
      sqlKW.Add("ENABLE", "K3");
      sqlKW.Add("ENCRYPTBYCERT", "K4");
      sqlKW.Add("ENCRYPTBYKEY", "K4");
      sqlKW.Add("ENCRYPTBYPASSPHRASE", "K4");
      sqlKW.Add("END", "K3");
      sqlKW.Add("ERRLVL", "K3");
      sqlKW.Add("ERROR_LINE", "K4");
      sqlKW.Add("ERROR_MESSAGE", "K4");
      sqlKW.Add("ERROR_NUMBER", "K4");
      sqlKW.Add("ERROR_PROCEDURE", "K4");
      sqlKW.Add("ERROR_SEVERITY", "K4");
      sqlKW.Add("ERROR_STATE", "K4");
      sqlKW.Add("ESCAPE", "K3");
      sqlKW.Add("EVENTDATA", "K4");
      sqlKW.Add("EXCEPT", "K3");
      sqlKW.Add("EXEC", "K3");
      sqlKW.Add("EXECUTE", "K3");
      sqlKW.Add("EXISTS", "K1");
      sqlKW.Add("EXIT", "K3");
      sqlKW.Add("EXP", "K4");
      sqlKW.Add("EXTERNAL", "K3");
      sqlKW.Add("FETCH", "K3");
      sqlKW.Add("FILE", "K3");
      sqlKW.Add("FILE_ID", "K4");
      sqlKW.Add("FILE_IDEX", "K4");
      sqlKW.Add("FILE_NAME", "K4");
      sqlKW.Add("FILEGROUP_ID", "K4");
      sqlKW.Add("FILEGROUP_NAME", "K4");
      sqlKW.Add("FILEGROUPPROPERTY", "K4");
      sqlKW.Add("FILEPROPERTY", "K4");
      sqlKW.Add("FILLFACTOR", "K3");
      sqlKW.Add("FLOAT", "K2");
      sqlKW.Add("FLOOR", "K4");
      sqlKW.Add("FOR", "K3");
      sqlKW.Add("FOREIGN", "K3");
      sqlKW.Add("FORMATMESSAGE", "K4");
      sqlKW.Add("FREETEXT", "K3");
      sqlKW.Add("FREETEXTTABLE", "K3");
      sqlKW.Add("FROM", "K3");
      sqlKW.Add("FULL", "K3");
      sqlKW.Add("FULLTEXTCATALOGPROPERTY", "K4");
      sqlKW.Add("FULLTEXTSERVICEPROPERTY", "K4");
      sqlKW.Add("FUNCTION", "K3");
      sqlKW.Add("GEOGRAPHY", "K2");
      sqlKW.Add("GEOMETRY", "K2");
      sqlKW.Add("GET", "K3");
      sqlKW.Add("GET_TRANSMISSION_STATUS", "K4");
      sqlKW.Add("GETANSINULL", "K4");
      sqlKW.Add("GETDATE", "K4");
      sqlKW.Add("GETUTCDATE", "K4");
      sqlKW.Add("GO", "K3");
      sqlKW.Add("GOTO", "K3");
      sqlKW.Add("GRANT", "K3");
      sqlKW.Add("GROUP", "K3");
      sqlKW.Add("GROUPING", "K4");
      sqlKW.Add("GROUPING_ID", "K4");
      sqlKW.Add("HAS_DBACCESS", "K4");
      sqlKW.Add("HAS_PERMS_BY_NAME", "K4");
      sqlKW.Add("HASHBYTES", "K4");
      sqlKW.Add("HAVING", "K3");
      sqlKW.Add("HIERARCHYID", "K2");
      sqlKW.Add("HOLDLOCK", "K3");
      sqlKW.Add("HOST_ID", "K4");
      sqlKW.Add("HOST_NAME", "K4");
      sqlKW.Add("IDENT_CURRENT", "K4");
      sqlKW.Add("IDENT_INCR", "K4");
      sqlKW.Add("IDENT_SEED", "K4");
      sqlKW.Add("IDENTITY", "K3");
      sqlKW.Add("IDENTITY_INSERT", "K3");
      sqlKW.Add("IDENTITYCOL", "K3");
      sqlKW.Add("IF", "K3");
      sqlKW.Add("IMAGE", "K2");
      sqlKW.Add("IN", "K1");
      sqlKW.Add("INDEX", "K3");
      sqlKW.Add("INDEX_COL", "K4");
      sqlKW.Add("INDEXKEY_PROPERTY", "K4");
      sqlKW.Add("INDEXPROPERTY", "K4");
      sqlKW.Add("INNER", "K1");
      sqlKW.Add("INSERT", "K3");
      sqlKW.Add("INSTEAD", "K3");
      sqlKW.Add("INT", "K2");
      sqlKW.Add("INTERSECT", "K3");
      sqlKW.Add("INTO", "K3");
      sqlKW.Add("IS", "K1");
      sqlKW.Add("IS_MEMBER", "K4");
      sqlKW.Add("IS_OBJECTSIGNED", "K4");
      sqlKW.Add("IS_SRVROLEMEMBER", "K4");
      sqlKW.Add("ISDATE", "K4");
      sqlKW.Add("ISNULL", "K4");
      sqlKW.Add("ISNUMERIC", "K4");
      sqlKW.Add("JOIN", "K1");
      sqlKW.Add("KEY", "K3");
      sqlKW.Add("Key_GUID", "K4");
      sqlKW.Add("Key_ID", "K4");
      sqlKW.Add("KILL", "K3");
      sqlKW.Add("LEFT", "K1");
      sqlKW.Add("LEN", "K4");
      sqlKW.Add("LIKE", "K1");
      sqlKW.Add("LINENO", "K3");
      sqlKW.Add("LOAD", "K3");
      sqlKW.Add("LOG", "K4");
      sqlKW.Add("LOG10", "K4");
      sqlKW.Add("LOGINPROPERTY", "K4");
      sqlKW.Add("LOWER", "K4");
      sqlKW.Add("LTRIM", "K4");
      sqlKW.Add("MASTER", "K3");
      sqlKW.Add("MAX", "K4");
      sqlKW.Add("MERGE", "K3");
      sqlKW.Add("MIN", "K4");
      sqlKW.Add("MIN_ACTIVE_ROWVERSION", "K4");
      sqlKW.Add("MONEY", "K2");
      sqlKW.Add("MONTH", "K4");
      sqlKW.Add("MOVE", "K3");
      sqlKW.Add("NATIONAL", "K3");
      sqlKW.Add("NCHAR", "K2");
      sqlKW.Add("NEWID", "K4");
      sqlKW.Add("NEWSEQUENTIALID", "K4");
      sqlKW.Add("NOCHECK", "K3");
      sqlKW.Add("NOCOUNT", "K3");
      sqlKW.Add("NONCLUSTERED", "K3");
      sqlKW.Add("NOT", "K1");
      sqlKW.Add("NOTIFICATION", "K3");
      sqlKW.Add("NTEXT", "K2");
      sqlKW.Add("NTILE", "K4");
      sqlKW.Add("NULL", "K1");
      sqlKW.Add("NULLIF", "K4");
      sqlKW.Add("NUMERIC", "K2");
      sqlKW.Add("NVARCHAR", "K2");
      sqlKW.Add("OBJECT_DEFINITION", "K4");
      sqlKW.Add("OBJECT_ID", "K4");
      sqlKW.Add("OBJECT_NAME", "K4");
      sqlKW.Add("OBJECT_SCHEMA_NAME", "K4");
      sqlKW.Add("OBJECTPROPERTY", "K4");
      sqlKW.Add("OBJECTPROPERTYEX", "K4");
      sqlKW.Add("OF", "K3");
      sqlKW.Add("OFF", "K3");
      sqlKW.Add("OFFSETS", "K3");
      sqlKW.Add("ON", "K3");
      sqlKW.Add("OPEN", "K3");
      sqlKW.Add("OPENDATASOURCE", "K3");
      sqlKW.Add("OPENQUERY", "K3");
      sqlKW.Add("OPENROWSET", "K3");
      sqlKW.Add("OPENXML", "K3");
      sqlKW.Add("OPTION", "K3");
      sqlKW.Add("OR", "K1");
      sqlKW.Add("ORDER", "K3");
      sqlKW.Add("ORIGINAL_DB_NAME", "K4");
      sqlKW.Add("ORIGINAL_LOGIN", "K4");
      sqlKW.Add("OUTER", "K1");
      sqlKW.Add("OUTPUT", "K3");
      sqlKW.Add("OVER", "K3");
      sqlKW.Add("PARSENAME", "K4");
      sqlKW.Add("PATINDEX", "K4");
      sqlKW.Add("PERCENT", "K3");
      sqlKW.Add("PERMISSIONS", "K4");
      sqlKW.Add("PI", "K4");
      sqlKW.Add("PIVOT", "K1");
      sqlKW.Add("PLAN", "K3");
      sqlKW.Add("POWER", "K4");
      sqlKW.Add("PRECISION", "K3");
      sqlKW.Add("PRIMARY", "K3");
      sqlKW.Add("PRINT", "K3");
      sqlKW.Add("PROC", "K3");
      sqlKW.Add("PROCEDURE", "K3");
      sqlKW.Add("PUBLIC", "K3");
      sqlKW.Add("PUBLISHINGSERVERNAME", "K4");
      sqlKW.Add("PWDCOMPARE", "K4");
      sqlKW.Add("PWDENCRYPT", "K4");
      sqlKW.Add("QUOTENAME", "K4");
      sqlKW.Add("RADIANS", "K4");
      sqlKW.Add("RAISERROR", "K3");
      sqlKW.Add("RAND", "K4");
      sqlKW.Add("RANK", "K4");
      sqlKW.Add("READ", "K3");
      sqlKW.Add("READTEXT", "K3");
      sqlKW.Add("REAL", "K2");
      sqlKW.Add("RECEIVE", "K3");
      sqlKW.Add("RECONFIGURE", "K3");
      sqlKW.Add("REFERENCES", "K3");
      sqlKW.Add("REPLACE", "K4");
      sqlKW.Add("REPLICATE", "K4");
      sqlKW.Add("REPLICATION", "K3");
      sqlKW.Add("RESTORE", "K3");
      sqlKW.Add("RESTRICT", "K3");
      sqlKW.Add("RETURN", "K3");
      sqlKW.Add("RETURNS", "K3");
      sqlKW.Add("REVERSE", "K4");
      sqlKW.Add("REVERT", "K3");
      sqlKW.Add("REVOKE", "K3");
      sqlKW.Add("RIGHT", "K1");
      sqlKW.Add("ROLLBACK", "K3");
      sqlKW.Add("ROUND", "K4");
      sqlKW.Add("ROW_NUMBER", "K4");
      sqlKW.Add("ROWCOUNT", "K3");
      sqlKW.Add("ROWCOUNT_BIG", "K3");
      sqlKW.Add("ROWGUIDCOL", "K3");
      sqlKW.Add("RTRIM", "K4");
      sqlKW.Add("RULE", "K3");
      sqlKW.Add("SAVE", "K3");
      sqlKW.Add("SCHEMA", "K3");
      sqlKW.Add("SCHEMA_ID", "K4");
      sqlKW.Add("SCHEMA_NAME", "K4");
      sqlKW.Add("SCOPE_IDENTITY", "K4");
      sqlKW.Add("SECURITYAUDIT", "K3");
      sqlKW.Add("SELECT", "K3");
      sqlKW.Add("SEND", "K3");
      sqlKW.Add("SERVERPROPERTY", "K4");
      sqlKW.Add("SERVICE", "K3");
      sqlKW.Add("SESSION_USER", "K4");
      sqlKW.Add("SESSIONPROPERTY", "K4");
      sqlKW.Add("SET", "K3");
      sqlKW.Add("SETUSER", "K3");
      sqlKW.Add("SHUTDOWN", "K3");
      sqlKW.Add("SIGN", "K4");
      sqlKW.Add("SIGNATURE", "K3");
      sqlKW.Add("SignByAsymKey", "K4");
      sqlKW.Add("SignByCert", "K4");
      sqlKW.Add("SIN", "K4");
      sqlKW.Add("SMALLDATETIME", "K2");
      sqlKW.Add("SMALLINT", "K2");
      sqlKW.Add("SMALLMONEY", "K2");
      sqlKW.Add("SOME", "K1");
      sqlKW.Add("SOUNDEX", "K4");
      sqlKW.Add("SPACE", "K4");
      sqlKW.Add("SQL_VARIANT", "K2");
      sqlKW.Add("SQL_VARIANT_PROPERTY", "K4");
      sqlKW.Add("SQRT", "K4");
      sqlKW.Add("SQUARE", "K4");
      sqlKW.Add("STATISTICS", "K3");
      sqlKW.Add("STATS_DATE", "K4");
      sqlKW.Add("STDEV", "K4");
      sqlKW.Add("STDEVP", "K4");
      sqlKW.Add("STR", "K4");
      sqlKW.Add("STUFF", "K4");
      sqlKW.Add("SUBSTRING", "K4");
      sqlKW.Add("SUM", "K4");
      sqlKW.Add("SUSER_ID", "K4");
      sqlKW.Add("SUSER_NAME", "K4");
      sqlKW.Add("SUSER_SID", "K4");
      sqlKW.Add("SUSER_SNAME", "K4");
      sqlKW.Add("SWITCHOFFSET", "K4");
      sqlKW.Add("SYMMETRIC", "K3");
      sqlKW.Add("SYNONYM", "K3");
      sqlKW.Add("SYSDATETIME", "K4");
      sqlKW.Add("SYSDATETIMEOFFSET", "K4");
      sqlKW.Add("SYSNAME", "K2");
      sqlKW.Add("SYSTEM_USER", "K4");
      sqlKW.Add("SYSUTCDATETIME", "K4");
      sqlKW.Add("TABLE", "K3");
      sqlKW.Add("TABLESAMPLE", "K3");
      sqlKW.Add("TAN", "K4");
      sqlKW.Add("TERTIARY_WEIGHTS", "K4");
      sqlKW.Add("TEXT", "K2");
      sqlKW.Add("TEXTPTR", "K4");
      sqlKW.Add("TEXTSIZE", "K3");
      sqlKW.Add("TEXTVALID", "K4");
      sqlKW.Add("THEN", "K3");
      sqlKW.Add("TIME", "K2");
      sqlKW.Add("TIMESTAMP", "K2");
      sqlKW.Add("TINYINT", "K2");
      sqlKW.Add("TO", "K3");
      sqlKW.Add("TODATETIMEOFFSET", "K4");
      sqlKW.Add("TOP", "K3");
      sqlKW.Add("TRAN", "K3");
      sqlKW.Add("TRANSACTION", "K3");
      sqlKW.Add("TRIGGER", "K3");
      sqlKW.Add("TRIGGER_NESTLEVEL", "K4");
      sqlKW.Add("TRUNCATE", "K3");
      sqlKW.Add("TRY", "K3");
      sqlKW.Add("TSEQUAL", "K3");
      sqlKW.Add("TYPE_ID", "K4");
      sqlKW.Add("TYPE_NAME", "K4");
      sqlKW.Add("TYPEPROPERTY", "K4");
      sqlKW.Add("UNICODE", "K4");
      sqlKW.Add("UNION", "K3");
      sqlKW.Add("UNIQUE", "K3");
      sqlKW.Add("UNIQUEIDENTIFIER", "K2");
      sqlKW.Add("UNPIVOT", "K1");
      sqlKW.Add("UPDATE", "K3");
      sqlKW.Add("UPDATETEXT", "K3");
      sqlKW.Add("UPPER", "K4");
      sqlKW.Add("USE", "K3");
      sqlKW.Add("USER", "K4");
      sqlKW.Add("USER_ID", "K4");
      sqlKW.Add("USER_NAME", "K4");
      sqlKW.Add("VALUES", "K3");
      sqlKW.Add("VAR", "K4");
      sqlKW.Add("VARBINARY", "K2");
      sqlKW.Add("VARCHAR", "K2");
      sqlKW.Add("VARP", "K4");
      sqlKW.Add("VARYING", "K3");
      sqlKW.Add("VerifySignedByCert", "K4");
      sqlKW.Add("VIEW", "K3");
      sqlKW.Add("WAITFOR", "K3");
      sqlKW.Add("WHEN", "K3");
      sqlKW.Add("WHERE", "K3");
      sqlKW.Add("WHILE", "K3");
      sqlKW.Add("WITH", "K3");
      sqlKW.Add("WRITETEXT", "K3");
      sqlKW.Add("XACT_ABORT", "K3");
      sqlKW.Add("XACT_STATE", "K4");
      sqlKW.Add("XML", "K2");
      sqlKW.Add("xml_schema_namespace", "K4");
      sqlKW.Add("YEAR", "K4");
    }

    /// <summary>
    /// Recolours the whole text from scratch on every call, so its cost grows with the length of
    /// the text rather than with the size of an edit.
    /// </summary>
    private void SyntaxHighlight()
    {
      // Set first so that any TextChanged raised while this method changes selections and colours
      // returns at once instead of reentering it.
      highlighting  = true;
      Point scrollPos = new Point();
      // Painting stops here and restarts only after every colour change, so the many Select calls
      // below do not flicker or show partial states.
      SendMessage(rtbCode.Handle, WM_SETREDRAW, 0, IntPtr.Zero);
      // The event mask read here is written back at the end, after the recolouring.
      IntPtr mask = SendMessage(rtbCode.Handle, EM_GETEVENTMASK, 0, IntPtr.Zero);
      // The scroll position is saved because each Select below can scroll the caret into view.
      SendMessage(rtbCode.Handle, EM_GETSCROLLPOS, 0, ref scrollPos);

      // Normalize
      rtbCode.SelectionStart  = 0;
      // Everything is first reset to black, so text that is no longer a keyword, string or comment
      // after an edit loses its old colour.
      rtbCode.SelectionLength = rtbCode.Text.Length;
      rtbCode.SelectionColor  = Color.Black;

      // Regular expression splitting words into segments; whitespace runs stop before a newline,
      // so a newline after trailing spaces still closes a line comment
      Regex regex = new Regex(@"([\n\[\](),;'])|([^\S\n]+)|(--)|(/\*)|(\*/)|([\+\-\*/%^&\|])");

      // Find the delimeters of the segments
      string[] splitTxt = regex.Split(rtbCode.Text);

      // Keep track
      string openDelim = "";
      // Running offset of the current piece in the text. It stays correct because Regex.Split
      // keeps captured delimiters in its result, so the pieces join back into the exact text;
      // empty pieces between adjacent delimiters add zero.
      int textOfs = 0;
      // delOfs is the offset where the comment or string that is currently open began. It only has
      // meaning while openDelim is not empty.
      int delOfs  = 0;

      // Go through all tokens
      foreach(string s in splitTxt)
      {
        // Delimiter token? (Normal text)
        if (!s.Contains(" ")) 
        { 
          // Comment, string?
          if (openDelim != "")
          {
            // Find end of comment or string:
            if ((s == "*/" && openDelim == "/*") || (s == "\n" && openDelim == "--") || (s == "'" && openDelim == "'") || (s == "]" && openDelim == "["))
            {
              // The span runs from the opener through the closing token, so for -- the ending
              // newline is coloured too. Example: in x = 'ab' the opener is at 4 and the closer at
              // 7, so Select(4, 7 - 4 + 1) covers the four characters 'ab'.
              rtbCode.Select(delOfs, textOfs - delOfs + s.Length);
              // A bracketed name is set to black, so a keyword written as [Order] is not coloured;
              // quotes give red and both comment kinds green. SQL's doubled quote in 'It''s'
              // closes and reopens at the middle pair, giving two adjacent red spans that read as
              // one.
              if (s == "]")      rtbCode.SelectionColor = Color.Black;
                else if (s == "'") rtbCode.SelectionColor = Color.Red;
                  else               rtbCode.SelectionColor = Color.Green;
              // Clearing the opener resumes keyword colouring. A span still open when the text
              // ends is never coloured and stays black.
              openDelim = "";
            }
          }
          else
          {
            // Begin comment or string?
            if ((s == "/*") || (s == "--") || (s == "'") || (s == "["))
            { 
              if (openDelim == "") {openDelim = s; delOfs = textOfs;}
            }

            // Check for SQL keyword:
            int o = sqlKW.IndexOfKey(s.ToUpper());
            // IndexOfKey searches the sorted, case-insensitive keys and gives -1 when absent. A
            // piece such as dbo.Orders stays whole, since '.' is not a split character, and so
            // matches nothing.
            if (o >= 0)
            {
              rtbCode.Select(textOfs, s.Length);
              // Example: the piece select is looked up as SELECT, finds K3 and is turned blue.
              switch (sqlKW.Values[o])
              {
                case "K1": rtbCode.SelectionColor = Color.Gray;   break;
                case "K2": rtbCode.SelectionColor = Color.Blue;   break;
                case "K3": rtbCode.SelectionColor = Color.Blue;   break;
                case "K4": rtbCode.SelectionColor = Color.Violet; break;
              }
            }
          }
        }

        // Move offset
        textOfs += s.Length;
      }

      // Search mark
      if (searchText != "")
      {
        // The search text is escaped, so characters such as * or ( are matched literally rather
        // than as regex syntax.
        Regex rgx = new Regex(Regex.Escape(searchText), RegexOptions.IgnoreCase);
        MatchCollection mm = rgx.Matches(rtbCode.Text);

        // Marks are applied after the syntax colours, so a match inside a string or comment shows
        // black on yellow instead of its span colour.
        foreach (Match m in mm)
        {
          rtbCode.Select(m.Index, m.Length);
          rtbCode.SelectionColor = Color.Black;
          rtbCode.SelectionBackColor = Color.Yellow;
        }
      }

      // Teardown runs in reverse of setup: event mask, painting, then the scroll position, which
      // comes last so the Select calls above do not leave the view moved.
      SendMessage(rtbCode.Handle, EM_SETEVENTMASK, 0, mask);
      SendMessage(rtbCode.Handle, WM_SETREDRAW, 1, IntPtr.Zero);
      SendMessage(rtbCode.Handle, EM_SETSCROLLPOS, 0, ref scrollPos);
      // Invalidate forces one full repaint, since nothing was drawn while redraw was off.
      rtbCode.Invalidate();
      highlighting = false;
    }

    /// <summary>
    /// Cut is disabled in the designer and no handler in this form enables it. Unlike Copy, this
    /// overload does not ask the clipboard to keep the text after the application exits.
    /// </summary>
    private void cutToolStripMenuItem_Click(object sender, EventArgs e)
    {
      // Cut:
      Clipboard.SetDataObject(rtbCode.SelectedText);
      // Replacing the selection with an empty string removes the text that was just put on the
      // clipboard.
      rtbCode.SelectedText = "";
    }

    /// <summary>
    /// Passing true asks the clipboard to keep the text after this application exits. Copy starts
    /// disabled and is enabled by rtbCode_MouseDown.
    /// </summary>
    private void copyToolStripMenuItem_Click(object sender, EventArgs e)
    {
      // Copy:
      Clipboard.SetDataObject(rtbCode.SelectedText, true);
    }

    /// <summary>
    /// The ContainsText check comes first because GetData returns null when no text is on the
    /// clipboard, and ToString on that would throw; the pasted text replaces the current selection.
    /// </summary>
    private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
    { 
      // Paste:
      if (Clipboard.ContainsText(TextDataFormat.Text))
      {
        rtbCode.SelectedText = Clipboard.GetData(DataFormats.Text).ToString(); 
      }
    }

    private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
    {
      // Select all:
      rtbCode.SelectAll();
    }

    /// <summary>
    /// Copy's state is recomputed on every press, so the context menu opened by a right click shows
    /// Copy enabled only when text is already selected.
    /// </summary>
    private void rtbCode_MouseDown(object sender, MouseEventArgs e)
    {
      // Show copy if selected:
      if (rtbCode.SelectedText.Length > 0) copyToolStripMenuItem.Enabled = true;
        else copyToolStripMenuItem.Enabled = false;
    }

    private void rtbCode_TextChanged(object sender, EventArgs e)
    {
      // Called after every change to the window, redo the syntax highlight unless the current line is blank:
      if (highlighting) return;
      // Only the caret's line decides whether to rehighlight; the pass itself still covers the
      // whole text.
      int i1 = rtbCode.GetFirstCharIndexOfCurrentLine();
      int i2 = i1;
      // Example: in ab\ncd with the caret on the first line, i1 = 0, ln = 0 and the next line
      // starts at 3, so i2 = 2 and the line read is ab; on the second line i1 = 3 and i2 = 5,
      // giving cd.
      int ln = rtbCode.GetLineFromCharIndex(i1);
      // On the last line there is no next line to measure against, so the end of the text is used.
      if (ln < rtbCode.Lines.Length - 1)
        i2 = rtbCode.GetFirstCharIndexFromLine(ln + 1) - 1;
      else
        i2 = rtbCode.Text.Length;
      // An empty line gives i1 >= i2. Returning here avoids a negative length in Substring.
      if (i1 >= i2) return;
      // For a line that is not the last, i2 is the index of its newline, which Substring leaves
      // out.
      string s = rtbCode.Text.Substring(i1, i2 - i1);
      // Skip blank or empty lines:
      if (string.IsNullOrEmpty(s.Trim(new char[] { ' ', '\t' }))) return;
      // The user's caret and selection are saved because SyntaxHighlight ends with the last
      // coloured or marked span selected.
      int selectStart  = rtbCode.SelectionStart;
      int selectLength = rtbCode.SelectionLength;
      SyntaxHighlight();
      // Restoring start and then length puts the caret and any selection back where the edit left
      // them.
      rtbCode.SelectionStart  = selectStart;
      rtbCode.SelectionLength = selectLength;
    }
  }
}
