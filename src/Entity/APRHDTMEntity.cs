namespace Ixlelin.Entity
{
	using Dot.StreamObject;

	/// <summary>
	/// This class holds one accounts-payable voucher header (table APRHDTM), whose ODTP_STATUS is its status. String fields default to "".
	/// </summary>
	public class APRHDTMEntity : EntityObject
	{
		private string _AP_NO = "";
		private string _ODTP_STATUS = "";

		[AttributeMapping(TableName = "APRHDTM", ColumnName = "AP_NO")]
		public string AP_NO
		{
			get { return _AP_NO; }
			set { _AP_NO = value; }
		}

		[AttributeMapping(TableName = "APRHDTM", ColumnName = "ODTP_STATUS")]
		public string ODTP_STATUS
		{
			get { return _ODTP_STATUS; }
			set { _ODTP_STATUS = value; }
		}
	}
}
