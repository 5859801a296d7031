// Stand-in for the in-house framework's business part and utilities (Ixlelin.Framework, .Util, .Business),
// which are not here. Each reads the framework's own tables (Framework.sql); only what UID02203B calls.
namespace Ixlelin.Framework
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Globalization;
	using System.Linq;
	using System.Web;
	using Dot.StreamObject;

	public class BLogic
	{
		public StreamContext Trans;
		public string ZZLiveBlock = "";
		public string ZZLOGON_ID = "";
	}

	public class XEventArgs
	{
		public string UDEF_CODE = "";
		public string Events = "";
		public string STATUS_CODE = "";
		public string Sender = "";
		public int Top = 0;
		public VContexts Data = new VContexts();
	}

	/// <summary>One row of named values; a name not set reads "".</summary>
	public class VContexts
	{
		private Dictionary<string, string> _Values = new Dictionary<string, string>();

		public string this[string name]
		{
			get { string value; return _Values.TryGetValue(name, out value) ? value : ""; }
			set { _Values[name] = value ?? ""; }
		}

		public int Count
		{
			get { return _Values.Count; }
		}

		public IEnumerable<string> Names
		{
			get { return _Values.Keys; }
		}

		public string getValue(string name)
		{
			return this[name];
		}

		public int getInteger(string name)
		{
			int value;
			int.TryParse(this[name], out value);
			return value;
		}

		public bool getBoolean(string name)
		{
			return this[name] == "YES";
		}

		public override string ToString()
		{
			return string.Join("&", _Values.Select(value => HttpUtility.UrlEncode(value.Key) + "=" + HttpUtility.UrlEncode(value.Value)));
		}

		public static VContexts Parse(string text)
		{
			VContexts contexts = new VContexts();
			var values = HttpUtility.ParseQueryString(text);
			foreach (string name in values) if (name != null) contexts[name] = values[name];
			return contexts;
		}

		/// <summary>The rows of a query whose values are @p0, @p1, ...</summary>
		public static List<VContexts> Query(StreamContext trans, string sql, params object[] values)
		{
			List<VContexts> rows = new List<VContexts>();
			using (IDataReader reader = trans.Command(sql, values).ExecuteReader())
			{
				while (reader.Read())
				{
					VContexts row = new VContexts();
					for (int i = 0; i < reader.FieldCount; i++)
					{
						row[reader.GetName(i)] = Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture);
					}
					rows.Add(row);
				}
			}
			return rows;
		}

		public static List<VContexts> Query(string dbName, string sql, params object[] values)
		{
			StreamContext trans = new StreamContext(dbName);
			try { return Query(trans, sql, values); }
			finally { trans.Close(); }
		}

		/// <summary>The first row, or an empty one.</summary>
		public static VContexts Row(StreamContext trans, string sql, params object[] values)
		{
			return Query(trans, sql, values).FirstOrDefault() ?? new VContexts();
		}
	}
}

namespace Ixlelin.Framework.Util
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Text;
	using System.Web;
	using Ixlelin.Framework;

	public static class Util
	{
		public static bool IsNullOrEmpty(string value)
		{
			return string.IsNullOrEmpty(value);
		}

		public static bool IsNullOrEmpty(decimal value)
		{
			return value == 0;
		}
	}

	public class XConvert : BLogic
	{
		public string ToString(object value)
		{
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		public int ToInt(string value)
		{
			int result;
			int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
			return result;
		}

		public decimal ToDecimal(string value)
		{
			decimal result;
			decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out result);
			return result;
		}

		/// <summary>"" for a date never set.</summary>
		public string ToDateTimeString(DateTime value)
		{
			return value == DateTime.MinValue ? "" : value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}
	}

	public static class ZZGeneral
	{
		public static string Base64Encoder(string text)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
		}

		/// <summary>The current request's value, or "".</summary>
		public static string XRequest(string name)
		{
			return HttpContext.Current == null ? "" : HttpContext.Current.Request[name] ?? "";
		}

		/// <summary>The DbName setting (an environment variable), else UID02203B.db.</summary>
		public static string DbName()
		{
			return Environment.GetEnvironmentVariable("DbName") ?? "UID02203B.db";
		}
	}

	/// <summary>Reads "key=value" parts, as PK_DATA and Search write them.</summary>
	public class Spliter
	{
		private string _Text;
		private Dictionary<string, string> _Values = new Dictionary<string, string>();

		public char Separator = '|';
		public char Separatorb = '=';
		public bool DecodeBase64 = false;

		public Spliter(string text)
		{
			_Text = text ?? "";
		}

		public void Split()
		{
			foreach (string part in _Text.Split(new char[] { Separator }, StringSplitOptions.RemoveEmptyEntries))
			{
				string pair = DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(part)) : part;
				int at = pair.IndexOf(Separatorb);
				if (at > 0) _Values[pair.Substring(0, at)] = pair.Substring(at + 1);
			}
		}

		public string this[string key]
		{
			get { string value; return _Values.TryGetValue(key, out value) ? value : ""; }
		}
	}
}

namespace Ixlelin.Framework.Business
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using Dot.StreamObject;
	using Ixlelin.Framework;

	public class ZZSetting : BLogic
	{
		/// <summary>ZZSETTING's value, else the default; "YES" is true.</summary>
		public bool getBoolean(string code, string defaultValue)
		{
			List<VContexts> rows = VContexts.Query(Trans, "SELECT SETTING_VALUE FROM ZZSETTING WHERE SETTING_CODE = @p0", code);
			return (rows.Count > 0 ? rows[0]["SETTING_VALUE"] : defaultValue) == "YES";
		}
	}

	public class ZZDefault : BLogic
	{
		public string UID_CODE = "";

		/// <summary>The current value when set, else ZZDEFAULT's value for the column, else the current.</summary>
		public T getDefault<T>(string column, T current)
		{
			if (!EqualityComparer<T>.Default.Equals(current, default(T)) && !"".Equals(current)) return current;
			List<VContexts> rows = VContexts.Query(Trans, "SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = @p0 AND COLUMN_NAME = @p1", UID_CODE, column);
			return rows.Count == 0 ? current : (T)Convert.ChangeType(rows[0]["DEFAULT_VALUE"], typeof(T), CultureInfo.InvariantCulture);
		}
	}

	public class ZZDocsPermission : BLogic
	{
		public bool AccessRight(string uid, string logonId, string right)
		{
			return VContexts.Query(Trans, "SELECT 1 FROM ZZRIGHT WHERE UID_CODE = @p0 AND LOGON_ID = @p1 AND RIGHT_CODE = @p2", uid, logonId, right).Count > 0;
		}
	}

	/// <summary>The user's security codes and right; the row-security conditions are a plain stand-in that restricts nothing.</summary>
	public class ZZDataPermission : BLogic
	{
		public string TABLE_NAME = "";
		public VContexts ACCESS_AUTH = new VContexts();

		public void DataAccessRight()
		{
			ACCESS_AUTH = VContexts.Row(Trans, "SELECT * FROM ZZUSER WHERE LOGON_ID = @p0", ZZLOGON_ID);
		}

		public void AccessCondition(Condition condition)
		{
		}

		public void UpdateCondition(Condition condition)
		{
		}

		public void DeleteCondition(Condition condition)
		{
		}
	}

	public class ZZStatusCheck : BLogic
	{
		public string Caption = "";

		/// <summary>False, with Caption, when ZZSTATUS refuses the activity in this status.</summary>
		public bool Validate(string checkCode, string status, string activity)
		{
			List<VContexts> rows = VContexts.Query(Trans, "SELECT CAPTION FROM ZZSTATUS WHERE CHECK_CODE = @p0 AND STATUS_CODE = @p1 AND ATVT_CODE = @p2", checkCode, status, activity);
			if (rows.Count == 0) return true;
			Caption = rows[0]["CAPTION"];
			return false;
		}
	}

	public class ZZCOLUMN : BLogic
	{
		public bool PK_COLUMN_BIT = false;

		public void getDefault(string table, string column)
		{
			PK_COLUMN_BIT = Trans.PrimaryKey(table).Contains(column);
		}
	}

	/// <summary>The next serial of the rows linked to one header.</summary>
	public class ZZHDKeyLib : BLogic
	{
		private string _Column = "";

		public string LNK_COLUMN_VALUE = "";
		public string PREFIX_CODE = "";
		public int LAST_NO = 0;
		public string DT_NO = "";

		public void LNK_COLUMN(string column, string value)
		{
			_Column = column;
			LNK_COLUMN_VALUE = value;
		}

		public void getSerial(string table)
		{
			LAST_NO = 1 + VContexts.Row(Trans, "SELECT MAX(SERIAL_NO) AS LAST_NO FROM " + StreamContext.Quote(table)
				+ " WHERE " + StreamContext.Quote(_Column) + " = @p0", LNK_COLUMN_VALUE).getInteger("LAST_NO");
			DT_NO = LNK_COLUMN_VALUE + "-" + LAST_NO.ToString("000");
		}
	}

	/// <summary>The query whose columns ZZUSQL lists.</summary>
	public class ZZSQLStatement : BLogic
	{
		public string UID_CODE = "";
		public int Restrict = 0;
		public ZZQLite oZZQLite;

		public void Process(string usqlCode)
		{
			oZZQLite = new ZZQLite(Trans);
			oZZQLite.Restrict = Restrict;
			foreach (VContexts row in VContexts.Query(Trans, "SELECT TABLE_NAME, COLUMN_NAME FROM ZZUSQL WHERE USQL_CODE = @p0 ORDER BY ORDINAL", usqlCode))
			{
				oZZQLite.AttributeMappings.Add(new AttributeMapping { Name = row["COLUMN_NAME"], TableName = row["TABLE_NAME"], ColumnName = row["COLUMN_NAME"] });
			}
		}
	}

	/// <summary>
	/// Builds SQLStatement from its columns and where clauses. The values go to the context's Parameters
	/// as @q0, @q1, ..., which the QueryRows of that context binds.
	/// </summary>
	public class ZZQLite
	{
		private StreamContext _Trans;
		private Condition _Condition = new Condition();

		public List<AttributeMapping> AttributeMappings = new List<AttributeMapping>();
		public int Restrict = 0;
		public string SQLStatement = "";

		public ZZQLite(StreamContext trans)
		{
			_Trans = trans;
		}

		public void AddSimpleWhereClause(string table, string column, string value)
		{
			_Condition.Equals(table + "." + column, value);
		}

		/// <summary>Mode ZZLOOKUP_ANY_COLUMN: each of the ';'-separated columns LIKE %text%, OR-ed; else the one column.</summary>
		public void AddXWhereClause(string mode, string columns, string text)
		{
			if (mode != "ZZLOOKUP_ANY_COLUMN")
			{
				_Condition.Expression(columns, text);
				return;
			}
			foreach (string column in columns.Split(';')) _Condition.NewCondition().Expression(column, text);
		}

		public void Make()
		{
			List<object> values = new List<object>();
			string where = _Condition.Make(values, "@q");
			SQLStatement = "SELECT " + string.Join(", ", AttributeMappings.ConvertAll(column => StreamContext.Quote(column.TableName + "." + column.ColumnName)))
				+ " FROM " + StreamContext.Quote(AttributeMappings[0].TableName)
				+ (where == "" ? "" : " WHERE " + where)
				+ (Restrict > 0 ? " LIMIT " + Restrict : "");
			for (int i = 0; i < values.Count; i++) _Trans.Parameters["@q" + i] = values[i];
		}
	}
}
