/*
 * Gives each supported database kind a fixed string name through static read-only fields that
 * every caller shares.
 */
namespace Wit.Database
{
	public class DBType
	{
		public static readonly string MSAccess   = "MSAccess";
		public static readonly string Oracle     = "Oracle";
		public static readonly string SqlServer  = "SqlServer";
		public static readonly string OLEDB      = "OLEDB";
		public static readonly string ODBC       = "ODBC";
	}
}
