namespace Ixlelin.Entity
{
	using Dot.StreamObject;

	/// <summary>
	/// This class holds one account, its name and its debit or credit sign (table ACCDTBM). String fields default to "".
	/// </summary>
	public class ACCDTBMEntity : EntityObject
	{
		private string _ACC_CODE = "";
		private string _ACC_NAME01 = "";
		private string _SIGN_CODE = "";

		[AttributeMapping(TableName = "ACCDTBM", ColumnName = "ACC_CODE")]
		public string ACC_CODE
		{
			get { return _ACC_CODE; }
			set { _ACC_CODE = value; }
		}

		[AttributeMapping(TableName = "ACCDTBM", ColumnName = "ACC_NAME01")]
		public string ACC_NAME01
		{
			get { return _ACC_NAME01; }
			set { _ACC_NAME01 = value; }
		}

		[AttributeMapping(TableName = "ACCDTBM", ColumnName = "SIGN_CODE")]
		public string SIGN_CODE
		{
			get { return _SIGN_CODE; }
			set { _SIGN_CODE = value; }
		}
	}
}
