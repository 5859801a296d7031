/*
 * Holds one APRDTLM row as a plain data object: each private field backs one public property, and
 * each property's AttributeMapping ties it to the APRDTLM column of the same name. The accessors
 * pass values straight through with no checks or conversions, so whatever a caller assigns (a null
 * string, a negative amount, a zero rate) is exactly what is read back. Numbers start at 0 and the
 * two DateTime fields at DateTime.MinValue.
 */
namespace Ixlelin.Entity
{
	using Dot.StreamObject;
	using System;

	/// <summary>
	/// This class holds one accounts-payable detail line, as stored (table APRDTLM). String fields default to "".
	/// </summary>
	public class APRDTLMEntity : EntityObject
	{
		private string _AP_NO = "";
		/// <summary>
		/// AP_DT is a string, unlike the two DateTime audit fields, so its format is whatever gets
		/// assigned; nothing here parses or checks it.
		/// </summary>
		private string _AP_DT = "";
		private int _SERIAL_NO = 0;
		private string _CCY_CODE = "";
		/// <summary>
		/// Starts at 0, so a line never given a rate reads a zero rate; nothing here rejects zero
		/// or negative values.
		/// </summary>
		private decimal _XCHG_RATE = 0;
		private string _ACC_CODE = "";
		private string _SIGN_CODE = "";
		private decimal _AP_CCY_AMT = 0;
		private decimal _AP_DET_AMT = 0;
		private string _AP_RMKS = "";
		/// <summary>
		/// Not initialized, so it holds default(DateTime), which is DateTime.MinValue, until
		/// assigned; _ZCHG_DATE below is the same.
		/// </summary>
		private DateTime _ZADD_DATE;
		private string _ZADD_USER = "";
		private DateTime _ZCHG_DATE;
		private string _ZCHG_USER = "";
		private string _ZSECURITY_CODE1 = "";
		private string _ZSECURITY_CODE2 = "";
		private string _ZSECURITY_CODE3 = "";
		private string _ZSECURITY_CODE4 = "";
		private string _ZSECURITY_CODE5 = "";
		private string _ZSECURITY_CODE6 = "";
		/// <summary>
		/// An int starting at 0, unlike the six string security codes above it.
		/// </summary>
		private int _ZSECURITY_RIGHT = 0;

		/// <summary>
		/// ColumnName is a literal, so renaming the property does not change the column it maps to;
		/// in each mapping here the column name equals the property name.
		/// </summary>
		[AttributeMapping(TableName = "APRDTLM", ColumnName = "AP_NO")]
		public string AP_NO
		{
			get { return _AP_NO; }
			// Stores the value as given: assigning null replaces the "" default and the getter
			// then returns null; every setter in this class passes values through the same way.
			set { _AP_NO = value; }
		}

		[AttributeMapping(TableName = "APRDTLM", ColumnName = "AP_DT")]
		public string AP_DT
		{
			get { return _AP_DT; }
			set { _AP_DT = value; }
		}

		[AttributeMapping(TableName = "APRDTLM", ColumnName = "SERIAL_NO")]
		public int SERIAL_NO
		{
			get { return _SERIAL_NO; }
			// No rule here keeps SERIAL_NO unique or positive; it holds the last value set, 0 by
			// default.
			set { _SERIAL_NO = value; }
		}

		[AttributeMapping(TableName = "APRDTLM", ColumnName = "CCY_CODE")]
		public string CCY_CODE
		{
			get { return _CCY_CODE; }
			set { _CCY_CODE = value; }
		}

		[AttributeMapping(TableName = "APRDTLM", ColumnName = "XCHG_RATE")]
		public decimal XCHG_RATE
		{
			get { return _XCHG_RATE; }
			set { _XCHG_RATE = value; }
		}

		[AttributeMapping(TableName = "APRDTLM", ColumnName = "ACC_CODE")]
		public string ACC_CODE
		{
			get { return _ACC_CODE; }
			set { _ACC_CODE = value; }
		}

		[AttributeMapping(TableName = "APRDTLM", ColumnName = "SIGN_CODE")]
		public string SIGN_CODE
		{
			get { return _SIGN_CODE; }
			set { _SIGN_CODE = value; }
		}

		[AttributeMapping(TableName = "APRDTLM", ColumnName = "AP_CCY_AMT")]
		public decimal AP_CCY_AMT
		{
			get { return _AP_CCY_AMT; }
			// Neither amount is derived here from the other or from XCHG_RATE; each holds only
			// what was last assigned.
			set { _AP_CCY_AMT = value; }
		}

		[AttributeMapping(TableName = "APRDTLM", ColumnName = "AP_DET_AMT")]
		public decimal AP_DET_AMT
		{
			get { return _AP_DET_AMT; }
			set { _AP_DET_AMT = value; }
		}

		[AttributeMapping(TableName = "APRDTLM", ColumnName = "AP_RMKS")]
		public string AP_RMKS
		{
			get { return _AP_RMKS; }
			set { _AP_RMKS = value; }
		}

		[AttributeMapping(TableName = "APRDTLM", ColumnName = "ZADD_DATE")]
		public DateTime ZADD_DATE
		{
			// DateTime is a value type, so an unset ZADD_DATE reads as DateTime.MinValue rather
			// than null; code that must tell "never set" apart has to compare with that value.
			get { return _ZADD_DATE; }
			set { _ZADD_DATE = value; }
		}

		[AttributeMapping(TableName = "APRDTLM", ColumnName = "ZADD_USER")]
		public string ZADD_USER
		{
			get { return _ZADD_USER; }
			set { _ZADD_USER = value; }
		}

		[AttributeMapping(TableName = "APRDTLM", ColumnName = "ZCHG_DATE")]
		public DateTime ZCHG_DATE
		{
			get { return _ZCHG_DATE; }
			set { _ZCHG_DATE = value; }
		}

		[AttributeMapping(TableName = "APRDTLM", ColumnName = "ZCHG_USER")]
		public string ZCHG_USER
		{
			get { return _ZCHG_USER; }
			set { _ZCHG_USER = value; }
		}

		[AttributeMapping(TableName = "APRDTLM", ColumnName = "ZSECURITY_CODE1")]
		public string ZSECURITY_CODE1
		{
			get { return _ZSECURITY_CODE1; }
			set { _ZSECURITY_CODE1 = value; }
		}

		[AttributeMapping(TableName = "APRDTLM", ColumnName = "ZSECURITY_CODE2")]
		public string ZSECURITY_CODE2
		{
			get { return _ZSECURITY_CODE2; }
			set { _ZSECURITY_CODE2 = value; }
		}

		[AttributeMapping(TableName = "APRDTLM", ColumnName = "ZSECURITY_CODE3")]
		public string ZSECURITY_CODE3
		{
			get { return _ZSECURITY_CODE3; }
			set { _ZSECURITY_CODE3 = value; }
		}

		[AttributeMapping(TableName = "APRDTLM", ColumnName = "ZSECURITY_CODE4")]
		public string ZSECURITY_CODE4
		{
			get { return _ZSECURITY_CODE4; }
			set { _ZSECURITY_CODE4 = value; }
		}

		[AttributeMapping(TableName = "APRDTLM", ColumnName = "ZSECURITY_CODE5")]
		public string ZSECURITY_CODE5
		{
			get { return _ZSECURITY_CODE5; }
			set { _ZSECURITY_CODE5 = value; }
		}

		[AttributeMapping(TableName = "APRDTLM", ColumnName = "ZSECURITY_CODE6")]
		public string ZSECURITY_CODE6
		{
			get { return _ZSECURITY_CODE6; }
			set { _ZSECURITY_CODE6 = value; }
		}

		[AttributeMapping(TableName = "APRDTLM", ColumnName = "ZSECURITY_RIGHT")]
		public int ZSECURITY_RIGHT
		{
			get { return _ZSECURITY_RIGHT; }
			set { _ZSECURITY_RIGHT = value; }
		}
	}
}
