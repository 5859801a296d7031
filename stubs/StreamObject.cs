// Stand-in for the in-house data layer (Dot.StreamObject), which is not here: entities, criteria and raw
// queries over one SQLite file through Mono.Data.Sqlite. Only the members UID02203B calls, and what they need.
namespace Dot.StreamObject
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Globalization;
	using System.Linq;
	using System.Reflection;
	using System.Text.RegularExpressions;
	using Mono.Data.Sqlite;

	/// <summary>
	/// Maps an entity property to its column; table "VARIABLE" marks a property that is no column.
	/// Also the column descriptor of a query (Name is the key of the column in a Wxf row).
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class AttributeMapping : Attribute
	{
		public string Name { get; set; }
		public string TableName { get; set; }
		public string ColumnName { get; set; }
	}

	public class EntityObject
	{
		/// <summary>The object was read from the database.</summary>
		public bool Verified { get; set; }
	}

	public class LogisticException : Exception
	{
		public LogisticException(string name, string logistic, string refx) : base(name + " " + logistic + " " + refx)
		{
			Name = name;
			Logistic = logistic;
			Refx = refx;
		}

		public string Name { get; private set; }
		public string Logistic { get; private set; }
		public string Refx { get; private set; }
	}

	public static class ZZTrace
	{
		public static bool IXLELIN_DEBUG_LOG = false;

		public static void Debug(string file, string text)
		{
			if (IXLELIN_DEBUG_LOG) Console.Error.WriteLine(file + " " + text);
		}

		public static void Error(string file, object error)
		{
			Console.Error.WriteLine(file + " " + error);
		}
	}

	/// <summary>One connection to the database; Writeable = true opens a transaction.</summary>
	public class StreamContext
	{
		private SqliteConnection _Connection;
		private SqliteTransaction _Transaction;

		/// <summary>Named values that a QueryRows binds where its CommandText names them (see ZZQLite).</summary>
		public Dictionary<string, object> Parameters = new Dictionary<string, object>();

		public StreamContext(string dbName)
		{
			_Connection = new SqliteConnection("Data Source=" + dbName + ";Version=3;Journal Mode=WAL;");
			_Connection.Open();
			Execute("PRAGMA busy_timeout=5000;");
		}

		public bool Writeable
		{
			set { if (value && _Transaction == null) _Transaction = _Connection.BeginTransaction(); }
		}

		public void Commit()
		{
			if (_Transaction != null) _Transaction.Commit();
			_Transaction = null;
		}

		public void RollBack()
		{
			if (_Transaction != null) _Transaction.Rollback();
			_Transaction = null;
		}

		public void Close()
		{
			RollBack();
			_Connection.Close();
		}

		/// <summary>A command whose values are the parameters @p0, @p1, ...</summary>
		public SqliteCommand Command(string sql, params object[] values)
		{
			SqliteCommand command = _Connection.CreateCommand();
			command.Transaction = _Transaction;
			command.CommandText = sql;
			for (int i = 0; i < values.Length; i++)
			{
				command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
			}
			return command;
		}

		public int Execute(string sql, params object[] values)
		{
			using (SqliteCommand command = Command(sql, values)) return command.ExecuteNonQuery();
		}

		public static string Quote(string name)
		{
			return string.Join(".", name.Split('.').Select(part => "\"" + part.Replace("\"", "\"\"") + "\""));
		}

		public List<string> PrimaryKey(string table)
		{
			List<string> keys = new List<string>();
			using (IDataReader reader = Command("SELECT name FROM pragma_table_info(@p0) WHERE pk > 0 ORDER BY pk", table).ExecuteReader())
			{
				while (reader.Read()) keys.Add(reader.GetString(0));
			}
			return keys;
		}

		public List<EntityObject> RetrieveEntitys(CriteriaRetrieve criteria)
		{
			List<object> values = new List<object>();
			string sql = "SELECT * FROM " + Quote(TableOf(criteria.EntityType)) + criteria.Make(values);
			List<EntityObject> entities = new List<EntityObject>();
			using (IDataReader reader = Command(sql, values.ToArray()).ExecuteReader())
			{
				while (reader.Read())
				{
					EntityObject entity = (EntityObject)Activator.CreateInstance(criteria.EntityType);
					Fill(entity, reader);
					entities.Add(entity);
				}
			}
			return entities;
		}

		public List<T> RetrieveEntitys<T>(CriteriaRetrieve criteria) where T : EntityObject
		{
			return RetrieveEntitys(criteria).Cast<T>().ToList();
		}

		/// <summary>The first match, or null.</summary>
		public EntityObject RetrieveEntity(CriteriaRetrieve criteria)
		{
			return RetrieveEntitys(criteria).FirstOrDefault();
		}

		/// <summary>Reads the row with this object's primary key into it.</summary>
		public void RetrieveEntity(EntityObject entity)
		{
			List<object> values = new List<object>();
			string sql = "SELECT * FROM " + Quote(TableOf(entity.GetType())) + KeyWhere(entity, values);
			using (IDataReader reader = Command(sql, values.ToArray()).ExecuteReader())
			{
				if (reader.Read()) Fill(entity, reader);
			}
		}

		/// <summary>Writes the row: an insert, or the update of the row with the same primary key.</summary>
		public void SaveChanges(EntityObject entity)
		{
			var columns = ColumnsOf(entity.GetType());
			Execute("INSERT OR REPLACE INTO " + Quote(TableOf(entity.GetType()))
				+ " (" + string.Join(", ", columns.Select(column => Quote(column.Value.ColumnName))) + ")"
				+ " VALUES (" + string.Join(", ", columns.Select((column, i) => "@p" + i)) + ")",
				columns.Select(column => ValueOf(entity, column.Key)).ToArray());
		}

		public void DeleteEntity(EntityObject entity)
		{
			List<object> values = new List<object>();
			Execute("DELETE FROM " + Quote(TableOf(entity.GetType())) + KeyWhere(entity, values), values.ToArray());
		}

		private string KeyWhere(EntityObject entity, List<object> values)
		{
			var columns = ColumnsOf(entity.GetType());
			return " WHERE " + string.Join(" AND ", PrimaryKey(TableOf(entity.GetType())).Select(key =>
			{
				values.Add(ValueOf(entity, columns.First(column => column.Value.ColumnName == key).Key));
				return Quote(key) + " = @p" + (values.Count - 1);
			}));
		}

		/// <summary>A date never set is stored as NULL.</summary>
		private static object ValueOf(EntityObject entity, PropertyInfo property)
		{
			object value = property.GetValue(entity, null);
			return value is DateTime && (DateTime)value == DateTime.MinValue ? null : value;
		}

		private static void Fill(EntityObject entity, IDataRecord record)
		{
			foreach (var column in ColumnsOf(entity.GetType()))
			{
				object value = record[column.Value.ColumnName];
				if (value != DBNull.Value)
				{
					column.Key.SetValue(entity, Convert.ChangeType(value, column.Key.PropertyType, CultureInfo.InvariantCulture), null);
				}
			}
			entity.Verified = true;
		}

		private static List<KeyValuePair<PropertyInfo, AttributeMapping>> ColumnsOf(Type type)
		{
			return (from property in type.GetProperties()
			        let mapping = (AttributeMapping)Attribute.GetCustomAttribute(property, typeof(AttributeMapping))
			        where mapping != null && mapping.TableName != "VARIABLE"
			        select new KeyValuePair<PropertyInfo, AttributeMapping>(property, mapping)).ToList();
		}

		private static string TableOf(Type type)
		{
			return ColumnsOf(type)[0].Value.TableName;
		}
	}

	public class CriteriaRetrieve
	{
		private Condition _Condition = new Condition();
		private List<string> _OrderBy = new List<string>();

		public CriteriaRetrieve(Type entityType)
		{
			EntityType = entityType;
		}

		public Type EntityType { get; private set; }

		/// <summary>The number of rows at most; 0 is all.</summary>
		public int Top { get; set; }

		/// <summary>The root condition.</summary>
		public Condition NewCondition()
		{
			return _Condition;
		}

		public void OrderBy(string column, bool ascending)
		{
			_OrderBy.Add(StreamContext.Quote(column) + (ascending ? " ASC" : " DESC"));
		}

		internal string Make(List<object> values)
		{
			string where = _Condition.Make(values, "@p");
			return (where == "" ? "" : " WHERE " + where)
				+ (_OrderBy.Count == 0 ? "" : " ORDER BY " + string.Join(", ", _OrderBy))
				+ (Top > 0 ? " LIMIT " + Top : "");
		}
	}

	/// <summary>
	/// Terms joined with AND; the sub-conditions of one condition are joined with OR, and that group with
	/// AND to the condition's own terms.
	/// </summary>
	public class Condition
	{
		private List<Tuple<string, object, string>> _Terms = new List<Tuple<string, object, string>>();
		private List<Condition> _Conditions = new List<Condition>();

		public void Equals(string column, object value)
		{
			_Terms.Add(Tuple.Create(StreamContext.Quote(column) + " = ", value, ""));
		}

		public void GreaterThan(string column, object value)
		{
			_Terms.Add(Tuple.Create(StreamContext.Quote(column) + " > ", value, ""));
		}

		public void LessThan(string column, object value)
		{
			_Terms.Add(Tuple.Create(StreamContext.Quote(column) + " < ", value, ""));
		}

		/// <summary>column LIKE %text%; an empty column adds nothing.</summary>
		public void Expression(string column, string text)
		{
			if (column == "") return;
			_Terms.Add(Tuple.Create(StreamContext.Quote(column) + " LIKE '%' || ", (object)text, " || '%'"));
		}

		public Condition NewCondition()
		{
			Condition condition = new Condition();
			_Conditions.Add(condition);
			return condition;
		}

		internal string Make(List<object> values, string prefix)
		{
			List<string> parts = _Terms.Select(term =>
			{
				values.Add(term.Item2);
				return term.Item1 + prefix + (values.Count - 1) + term.Item3;
			}).ToList();
			List<string> group = _Conditions.Select(condition => condition.Make(values, prefix)).Where(part => part != "").ToList();
			if (group.Count > 0) parts.Add("((" + string.Join(") OR (", group) + "))");
			return string.Join(" AND ", parts);
		}
	}

	/// <summary>Rows of a raw query, read one at a time.</summary>
	public class QueryRows
	{
		private StreamContext _Trans;
		private IDataReader _Reader;
		private int _Read;

		public QueryRows(StreamContext trans)
		{
			_Trans = trans;
		}

		public string CommandText { get; set; }

		/// <summary>The number of rows read at most; 0 is all.</summary>
		public int Top { get; set; }

		public bool EOF { get; private set; }

		public void Open()
		{
			SqliteCommand command = _Trans.Command(CommandText);
			foreach (var parameter in _Trans.Parameters)
			{
				if (Regex.IsMatch(CommandText, parameter.Key + @"\b")) command.Parameters.AddWithValue(parameter.Key, parameter.Value);
			}
			_Reader = command.ExecuteReader();
			_Read = 0;
			MoveNext();
		}

		public void MoveNext()
		{
			EOF = (Top > 0 && _Read >= Top) || !_Reader.Read();
			_Read++;
		}

		public void Close()
		{
			_Reader.Close();
		}

		public string getValue(string column)
		{
			return Convert.ToString(this[_Reader.GetOrdinal(column)], CultureInfo.InvariantCulture);
		}

		public decimal getDecimal(string column)
		{
			object value = _Reader[column];
			return value == DBNull.Value ? 0 : Convert.ToDecimal(value, CultureInfo.InvariantCulture);
		}

		/// <summary>The i-th column's value; "" for null.</summary>
		public object this[int i]
		{
			get { return _Reader.IsDBNull(i) ? "" : _Reader.GetValue(i); }
		}
	}

	/// <summary>Grid data: the declared columns, and rows of named cells with their PK_DATA.</summary>
	public class Wxf
	{
		private Dictionary<string, object> _Row;

		public List<string> Columns = new List<string>();
		public List<Dictionary<string, object>> Rows = new List<Dictionary<string, object>>();
		public string PK_DATA = "";

		public void XDeclareStart()
		{
			Columns.Clear();
			Rows.Clear();
		}

		public void XDeclare(AttributeMapping column)
		{
			Columns.Add(column.Name);
		}

		public void XDeclareFinal()
		{
		}

		public void AddNew()
		{
			_Row = new Dictionary<string, object>();
			PK_DATA = "";
		}

		public object this[string name]
		{
			set { _Row[name] = value; }
		}

		public void Update()
		{
			_Row["PK_DATA"] = PK_DATA;
			Rows.Add(_Row);
		}
	}
}
