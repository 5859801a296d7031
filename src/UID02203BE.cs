/*
 * Holds one line record for the UID02203B page. Each public property wraps a private field that
 * starts as an empty string, zero or a fixed default, so a fresh instance reads no nulls.
 * Properties with AttributeMapping name a column of APRDTLM or of VARIABLE. The rest carry page
 * state, security codes and add/change stamps. After model calls, UID02203BUI checks Exceptions,
 * and on retrieve also DATA_STATUS_CODE, to decide whether to commit and show the returned entity.
 */
namespace Ixlelin.UserPanel
{
	using Dot.StreamObject;
	using Ixlelin.Framework.Util;
	using System.Collections.Generic;

	public class UID02203BE : EntityObject
	{
		private string _AP_NO = "";
		private string _AP_DT = "";
		private int _SERIAL_NO = 0;
		private string _CCY_CODE = "";
		private decimal _XCHG_RATE = 0;
		private string _ACC_CODE = "";
		private string _ACC_NAME01 = "";
		private string _SIGN_CODE = "";
		private decimal _AP_CCY_AMT = 0;
		private decimal _AP_DET_AMT = 0;
		private string _AP_RMKS = "";
		private decimal _AP_DR_AMT = 0;
		private decimal _AP_CR_AMT = 0;
		private decimal _DIFF_DET_AMT = 0;

		/// <summary>
		/// A public field rather than a property. An empty list counts as success: OnDefault,
		/// OnUpdate, OnAddNew and OnDelete commit only then, and every handler copies this list to
		/// the view.
		/// </summary>
		public List<LogisticException> Exceptions = new List<LogisticException>();

		private string _DATA_ATVT_CODE = "";
		/// <summary>
		/// Starts as "Unproven". OnRetrieve adopts a retrieved entity only when this reads
		/// "Verified", so a new instance fails that check until something sets it.
		/// </summary>
		private string _DATA_STATUS_CODE = "Unproven";
		private string _ATVT_CODE = "";
		private string _P_DATA = "";

		private Wxf _Wxf = new Wxf();
		private string _USECURITY_CODE1 = "";
		private string _USECURITY_CODE2 = "";
		private string _USECURITY_CODE3 = "";
		private string _USECURITY_CODE4 = "";
		private string _USECURITY_CODE5 = "";
		private string _USECURITY_CODE6 = "";
		/// <summary>
		/// Starts at 50, while every other numeric field starts at zero.
		/// </summary>
		private int _USECURITY_RIGHT = 50;
		private string _UZADD_DATE = "";
		private string _UZADD_USER = "";
		private string _UZCHG_DATE = "";
		private string _UZCHG_USER = "";


		/// <summary>
		/// OnRetrieve overwrites this from the UID02203A panel's XAP_NO before each retrieve,
		/// whatever the event code.
		/// </summary>
		[AttributeMapping(TableName = "APRDTLM", ColumnName = "AP_NO")]
		public string AP_NO
		{
			get { return _AP_NO; }
			set { _AP_NO = value; }
		}

		/// <summary>
		/// Acts as the key of the record. PK_DATA encodes it, a lookup with no column option
		/// searches this column, and the PICKUP branch of OnRetrieve reads it back.
		/// </summary>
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

		/// <summary>
		/// ACC_NAME01, AP_DR_AMT, AP_CR_AMT and DIFF_DET_AMT carry TableName VARIABLE, unlike the
		/// other mapped properties, which all name APRDTLM.
		/// </summary>
		[AttributeMapping(TableName = "VARIABLE", ColumnName = "ACC_NAME01")]
		public string ACC_NAME01
		{
			get { return _ACC_NAME01; }
			set { _ACC_NAME01 = value; }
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

		[AttributeMapping(TableName = "VARIABLE", ColumnName = "AP_DR_AMT")]
		public decimal AP_DR_AMT
		{
			get { return _AP_DR_AMT; }
			set { _AP_DR_AMT = value; }
		}

		[AttributeMapping(TableName = "VARIABLE", ColumnName = "AP_CR_AMT")]
		public decimal AP_CR_AMT
		{
			get { return _AP_CR_AMT; }
			set { _AP_CR_AMT = value; }
		}

		[AttributeMapping(TableName = "VARIABLE", ColumnName = "DIFF_DET_AMT")]
		public decimal DIFF_DET_AMT
		{
			get { return _DIFF_DET_AMT; }
			set { _DIFF_DET_AMT = value; }
		}

		/// <summary>
		/// No AttributeMapping from here on; these properties hold page state, security codes and
		/// stamps rather than mapped columns.
		/// </summary>
		public string DATA_STATUS_CODE
		{
			get { return _DATA_STATUS_CODE; }
			set { _DATA_STATUS_CODE = value; }
		}

		public string DATA_ATVT_CODE
		{
			get { return _DATA_ATVT_CODE; }
			set { _DATA_ATVT_CODE = value; }
		}

		public string ATVT_CODE
		{
			get { return _ATVT_CODE; }
			set { _ATVT_CODE = value; }
		}

		public string P_DATA
		{
			get { return _P_DATA; }
			set { _P_DATA = value; }
		}
		
		public Wxf Wxf { get { return _Wxf; } set { _Wxf = value; } }
		
		/// <summary>
		/// Read-only and rebuilt on every get: it prefixes "AP_DT=" to the date and Base64-encodes
		/// the result, so an AP_DT of "X" encodes the text "AP_DT=X". An empty AP_DT still yields
		/// an encoded "AP_DT=". This key=value shape matches the '=' separator and Base64 decoding
		/// used in OnRetrieve's PICKUP branch before it reads "AP_DT".
		/// </summary>
		public string PK_DATA
		{
			get 
			{ 
				return ZZGeneral.Base64Encoder("AP_DT=" + this.AP_DT); 
			}
		}

		public string USECURITY_CODE1
		{
			get { return _USECURITY_CODE1; }
			set { _USECURITY_CODE1 = value; }
		}

		public string USECURITY_CODE2
		{
			get { return _USECURITY_CODE2; }
			set { _USECURITY_CODE2 = value; }
		}

		public string USECURITY_CODE3
		{
			get { return _USECURITY_CODE3; }
			set { _USECURITY_CODE3 = value; }
		}

		public string USECURITY_CODE4
		{
			get { return _USECURITY_CODE4; }
			set { _USECURITY_CODE4 = value; }
		}

		public string USECURITY_CODE5
		{
			get { return _USECURITY_CODE5; }
			set { _USECURITY_CODE5 = value; }
		}

		public string USECURITY_CODE6
		{
			get { return _USECURITY_CODE6; }
			set { _USECURITY_CODE6 = value; }
		}

		public int USECURITY_RIGHT
		{
			get { return _USECURITY_RIGHT; }
			set { _USECURITY_RIGHT = value; }
		}

		public string UZADD_DATE
		{
			get { return _UZADD_DATE; }
			set { _UZADD_DATE = value; }
		}

		public string UZADD_USER
		{
			get { return _UZADD_USER; }
			set { _UZADD_USER = value; }
		}

		public string UZCHG_DATE
		{
			get { return _UZCHG_DATE; }
			set { _UZCHG_DATE = value; }
		}

		public string UZCHG_USER
		{
			get { return _UZCHG_USER; }
			set { _UZCHG_USER = value; }
		}

	}
}
