/*
 * Business logic for APRDTLM rows, each keyed by AP_DT and grouped under an AP_NO: it validates,
 * defaults, searches, navigates, adds, updates and deletes them. Initialize copies the session
 * context (live block, transaction, logon id) into shared helper objects that the other methods
 * use, so it has to run first. AddNew and Update call Verify, and after each successful read or
 * write the methods repeat the same currency and account lookups and rebuild debit, credit and
 * difference totals over all detail rows of the AP_NO. Most errors are appended to the entity's
 * Exceptions list and returned, but a zero amount or a rejected header status is thrown. The
 * lookup fields and the shared _DataPermission, whose TABLE_NAME each lookup resets, are working
 * state that each step overwrites.
 */
using System;
using System.Collections.Generic;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Dot.StreamObject;
using Ixlelin.Entity;

namespace Ixlelin.UserPanel
{
    /// <summary>
    /// Extends BLogic, from which Trans, ZZLiveBlock and ZZLOGON_ID are read. Every public method
    /// that takes a single UID02203BE returns that same instance, with results and error entries
    /// written onto it.
    /// </summary>
    public class UID02203BM:
        BLogic
    {
        /// <summary>
        /// Source name passed to every ZZTrace.Debug call in this class.
        /// </summary>
        private const string ZFILE_NAME = "UID02203BM";

        private const string IXLELIN_EDITION = "MIN";

        // Entity Container
        private CriteriaRetrieve objRetrieveEntity;
        /// <summary>
        /// Result list of the latest lookup. Each currency or account query overwrites it, and it
        /// is read only right after it is filled.
        /// </summary>
        private List<EntityObject> objEntityContainer;
        // Condition
        private Condition objCondition;

        // Globe Access Right
        private ZZDefault objDefault = new ZZDefault();
        /// <summary>
        /// Shared by every lookup and write. TABLE_NAME is reassigned before most uses. Where a
        /// method does not set it (Retrieves, Delete), the condition is built with whichever table
        /// name the previous step left.
        /// </summary>
        private ZZDataPermission _DataPermission = new ZZDataPermission();

        /// <summary>
        /// Checks the ACCESS, ADDNEW, UPDATE and DELETE rights for code UID02203B before each entry
        /// method does any work.
        /// </summary>
        private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
        /// <summary>
        /// Supplies the ZZOrderByAsc flag that sets the AP_DT sort direction in Retrieves.
        /// </summary>
        private ZZSetting _Setting = new ZZSetting();

        /// <summary>
        /// Formats audit timestamps into the string fields UZADD_DATE and UZCHG_DATE.
        /// </summary>
        private XConvert _Convert = new XConvert();




        /// <summary>
        /// Sets only the code that objDefault uses. Session values are not available until
        /// Initialize runs.
        /// </summary>
        public UID02203BM()
        {

            objDefault.UID_CODE = "UID02203B";

        }


        /// <summary>
        /// Must run before the other methods, because it hands this object's current transaction,
        /// live block and logon id to the helper objects. The helpers keep the values assigned
        /// here; later reassignments on this object do not reach them.
        /// </summary>
        public void Initialize()
        {

            objDefault.ZZLiveBlock = this.ZZLiveBlock;
            objDefault.Trans = this.Trans;
            objDefault.ZZLOGON_ID = this.ZZLOGON_ID;

            _Convert.ZZLiveBlock = this.ZZLiveBlock;
            _Convert.Trans = this.Trans;

            _DataPermission.ZZLiveBlock = this.ZZLiveBlock;
            _DataPermission.Trans = this.Trans;

            // Computes the data access rights for APRDTLM once here. AddNew repeats the call
            // because later lookups change TABLE_NAME.
            _DataPermission.TABLE_NAME = "APRDTLM";

            _DataPermission.ZZLOGON_ID = this.ZZLOGON_ID;
            _DataPermission.DataAccessRight();

            _DocsPermission.ZZLiveBlock = this.ZZLiveBlock;
            _DocsPermission.Trans = this.Trans;

            _Setting.ZZLOGON_ID = this.ZZLOGON_ID;
            _Setting.Trans = this.Trans;

        }

		
		/// <summary>
		/// Checks one entity and returns it with any errors appended to Exceptions; callers test
		/// Exceptions.Count afterwards. The code lookups also replace CCY_CODE and ACC_CODE with
		/// the stored values. Two failures are thrown instead of collected: a zero AP_CCY_AMT, and
		/// a header status that rejects ATVT_CODE, which AddNew, Update and Delete set beforehand.
		/// </summary>
		public UID02203BE Verify(UID02203BE _Entity)
		{
		
		    // Upper-cases first, so lowercase d or c pass the sign check below.
		    _Entity.SIGN_CODE = _Entity.SIGN_CODE.ToUpper();
		
		    // A zero amount aborts at once, before any other field is checked, so no other errors
		    // are collected for that entity.
		    if (_Entity.AP_CCY_AMT == 0)
		    {
		        throw new LogisticException("AP_CCY_AMT", "DataMiss", "Validate");
		    }
		    
            _Entity.AP_DT = _Entity.AP_DT.Trim();
            
            // Missing fields are collected rather than thrown, so one call reports every empty
            // field together.
            if (Util.IsNullOrEmpty(_Entity.AP_NO))
            {

                _Entity.Exceptions.Add(new LogisticException("AP_NO", "DataMiss", ""));

            }

            if (Util.IsNullOrEmpty(_Entity.CCY_CODE))
            {

                _Entity.Exceptions.Add(new LogisticException("CCY_CODE", "DataMiss", ""));

            }

            if (Util.IsNullOrEmpty(_Entity.XCHG_RATE))
            {

                _Entity.Exceptions.Add(new LogisticException("XCHG_RATE", "DataMiss", ""));

            }

            if (Util.IsNullOrEmpty(_Entity.ACC_CODE))
            {

                _Entity.Exceptions.Add(new LogisticException("ACC_CODE", "DataMiss", ""));

            }

            string strSIGN_CODES = "{D,C}";
            // An empty SIGN_CODE is not caught here, because IndexOf with an empty string returns
            // 0. The DataMiss check below reports it instead.
            if (strSIGN_CODES.IndexOf(_Entity.SIGN_CODE) < 0)
            {
                _Entity.Exceptions.Add(new LogisticException("SIGN_CODE", "InvalidData", _Entity.SIGN_CODE));
            }

            if (Util.IsNullOrEmpty(_Entity.SIGN_CODE))
            {

                _Entity.Exceptions.Add(new LogisticException("SIGN_CODE", "DataMiss", ""));

            }

            if (Util.IsNullOrEmpty(_Entity.AP_CCY_AMT))
            {

                _Entity.Exceptions.Add(new LogisticException("AP_CCY_AMT", "DataMiss", ""));

            }

            // Verify CCY_CODE

            if (!Util.IsNullOrEmpty(_Entity.CCY_CODE))
            {

                // Reads at most one currency row, with the CCYRTBM access condition added to the
                // filter. A row that condition excludes is reported as not found.
                objRetrieveEntity = new CriteriaRetrieve(typeof(CCYRTBMEntity));
                objRetrieveEntity.Top = 1;

                objCondition = objRetrieveEntity.NewCondition();
                objCondition.Equals("CCY_CODE", _Entity.CCY_CODE);

                _DataPermission.TABLE_NAME = "CCYRTBM";
                _DataPermission.AccessCondition(objCondition);

                objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);

                // No row gives DataNotFd with the code as sent.
                if (objEntityContainer.Count == 0)
                {

                    _Entity.Exceptions.Add(new LogisticException("CCY_CODE", "DataNotFd", _Entity.CCY_CODE));

                }
                else
                {

                    CCYRTBMEntity ozzCCYRTBM = (CCYRTBMEntity)objEntityContainer[0];

                    // A row that exists but is not Verified is treated like a missing one. When
                    // the row is accepted, CCY_CODE takes the stored value of the code.
                    if (ozzCCYRTBM.Verified)
                    {

                        _Entity.CCY_CODE = ozzCCYRTBM.CCY_CODE;

                    }
                    else
                    {
                        _Entity.Exceptions.Add(new LogisticException("CCY_CODE", "DataNotFd", _Entity.CCY_CODE));
                    }

                }

            }
                        
            // Verify ACC_CODE

            if (!Util.IsNullOrEmpty(_Entity.ACC_CODE))
            {

                // Same pattern as the currency lookup, against ACCDTBM with its own access
                // condition.
                objRetrieveEntity = new CriteriaRetrieve(typeof(ACCDTBMEntity));
                objRetrieveEntity.Top = 1;

                objCondition = objRetrieveEntity.NewCondition();
                objCondition.Equals("ACC_CODE", _Entity.ACC_CODE);

                _DataPermission.TABLE_NAME = "ACCDTBM";
                _DataPermission.AccessCondition(objCondition);

                objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);

                if (objEntityContainer.Count == 0)
                {

                    _Entity.Exceptions.Add(new LogisticException("ACC_CODE", "DataNotFd", _Entity.ACC_CODE));

                }
                else
                {

                    ACCDTBMEntity ozzACCDTBM = (ACCDTBMEntity)objEntityContainer[0];

                    // An unverified account row gives DataNotFd. A verified one normalises
                    // ACC_CODE to the stored value.
                    if (ozzACCDTBM.Verified)
                    {

                        _Entity.ACC_CODE = ozzACCDTBM.ACC_CODE;

                    }
                    else
                    {
                        _Entity.Exceptions.Add(new LogisticException("ACC_CODE", "DataNotFd", _Entity.ACC_CODE));
                    }

                }

            }

            //---------------
            //Verify Order & Detail Status Error

            CriteriaRetrieve ozzRetrieveHeader = new CriteriaRetrieve(typeof(APRHDTMEntity));
            // The header is looked up by AP_NO. When no header exists, the status check is skipped
            // and Verify succeeds on the field checks alone.
            objCondition = ozzRetrieveHeader.NewCondition();
            objCondition.Equals("AP_NO", _Entity.AP_NO);

            EntityObject objHeaderEntity = Trans.RetrieveEntity(ozzRetrieveHeader);

            if (objHeaderEntity != null)
            {

                APRHDTMEntity objAPRHDTM = (APRHDTMEntity)objHeaderEntity;

                ZZStatusCheck ozzStatusCheck = new ZZStatusCheck();
                ozzStatusCheck.Trans = Trans;
                // Validate receives the header status and the action code. A false result throws
                // with the checker's Caption as the message key, so the caller gets an exception
                // rather than an Exceptions entry.
                if (!ozzStatusCheck.Validate("ODTP_CODE_DT", objAPRHDTM.ODTP_STATUS, _Entity.ATVT_CODE)) {
                    throw new LogisticException("ODTP_STATUS", ozzStatusCheck.Caption, objAPRHDTM.ODTP_STATUS);
                }

            }


            return _Entity;

        }


        /// <summary>
        /// Verifies each entity in order. The returned list holds the same instances. A thrown
        /// exception stops the loop, and no list is returned.
        /// </summary>
        public List<UID02203BE> Verify(List<UID02203BE> _Entitys)
		{
		
            List<UID02203BE> entities = new List<UID02203BE>();

            foreach (UID02203BE _Entity in _Entitys)
            {

                // Verify returns the instance it was given, so this adds the input entity itself.
                entities.Add(Verify(_Entity));

            }

            return entities;
		
		}


        /// <summary>
        /// Fills fields through objDefault one by one, then derives dependent values. A verified
        /// currency row supplies XCHG_RATE, and a verified account row supplies ACC_NAME01 and
        /// SIGN_CODE, overwriting what getDefault produced. The detail totals are then recomputed
        /// from the database.
        /// </summary>
        public UID02203BE Default(UID02203BE _Entity)
        {

            _Entity.AP_DT = objDefault.getDefault("AP_DT", _Entity.AP_DT);
            _Entity.SERIAL_NO = objDefault.getDefault("SERIAL_NO", _Entity.SERIAL_NO);
            _Entity.CCY_CODE = objDefault.getDefault("CCY_CODE", _Entity.CCY_CODE);
            _Entity.XCHG_RATE = objDefault.getDefault("XCHG_RATE", _Entity.XCHG_RATE);
            _Entity.ACC_CODE = objDefault.getDefault("ACC_CODE", _Entity.ACC_CODE);
            _Entity.ACC_NAME01 = objDefault.getDefault("ACC_NAME01", _Entity.ACC_NAME01);
            _Entity.SIGN_CODE = objDefault.getDefault("SIGN_CODE", _Entity.SIGN_CODE);
            _Entity.AP_CCY_AMT = objDefault.getDefault("AP_CCY_AMT", _Entity.AP_CCY_AMT);
            _Entity.AP_DET_AMT = objDefault.getDefault("AP_DET_AMT", _Entity.AP_DET_AMT);
            _Entity.AP_RMKS = objDefault.getDefault("AP_RMKS", _Entity.AP_RMKS);
            _Entity.AP_DR_AMT = objDefault.getDefault("AP_DR_AMT", _Entity.AP_DR_AMT);
            _Entity.AP_CR_AMT = objDefault.getDefault("AP_CR_AMT", _Entity.AP_CR_AMT);
            _Entity.DIFF_DET_AMT = objDefault.getDefault("DIFF_DET_AMT", _Entity.DIFF_DET_AMT);

            ZZTrace.Debug(ZFILE_NAME, "_Entity.CCY_CODE=" + _Entity.CCY_CODE);

            // The exchange rate is replaced only when a Verified currency row is found. Otherwise
            // the defaulted value stays and, unlike in Verify, no error is raised.
            if (!Util.IsNullOrEmpty(_Entity.CCY_CODE))
            {

                objRetrieveEntity = new CriteriaRetrieve(typeof(CCYRTBMEntity));
                objRetrieveEntity.Top = 1;

                objCondition = objRetrieveEntity.NewCondition();
                objCondition.Equals("CCY_CODE", _Entity.CCY_CODE);

                _DataPermission.TABLE_NAME = "CCYRTBM";
                _DataPermission.AccessCondition(objCondition);

                objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);

                ZZTrace.Debug(ZFILE_NAME, "CCYRTBM" + objEntityContainer.Count.ToString());

                if (objEntityContainer.Count > 0)
                {

                    CCYRTBMEntity ozzCCYRTBM = (CCYRTBMEntity)objEntityContainer[0];

                    if (ozzCCYRTBM.Verified)
                    {

                        _Entity.CCY_CODE = ozzCCYRTBM.CCY_CODE;
                        _Entity.XCHG_RATE = ozzCCYRTBM.XCHG_RATE;

                    }

                }

            }

            ZZTrace.Debug(ZFILE_NAME, "_Entity.ACC_CODE=" + _Entity.ACC_CODE);

            // The account lookup also resets SIGN_CODE to the account's own sign code.
            if (!Util.IsNullOrEmpty(_Entity.ACC_CODE))
            {

                objRetrieveEntity = new CriteriaRetrieve(typeof(ACCDTBMEntity));
                objRetrieveEntity.Top = 1;

                objCondition = objRetrieveEntity.NewCondition();
                objCondition.Equals("ACC_CODE", _Entity.ACC_CODE);

                _DataPermission.TABLE_NAME = "ACCDTBM";
                _DataPermission.AccessCondition(objCondition);

                objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);

                ZZTrace.Debug(ZFILE_NAME, "ACCDTBM" + objEntityContainer.Count.ToString());

                if (objEntityContainer.Count > 0)
                {

                    ACCDTBMEntity ozzACCDTBM = (ACCDTBMEntity)objEntityContainer[0];

                    if (ozzACCDTBM.Verified)
                    {

                        _Entity.ACC_CODE = ozzACCDTBM.ACC_CODE;
                        _Entity.ACC_NAME01 = ozzACCDTBM.ACC_NAME01;
                        _Entity.SIGN_CODE = ozzACCDTBM.SIGN_CODE;

                    }

                }

            }

            // Sums the absolute amounts of every detail row of this AP_NO: rows with SIGN_CODE D
            // go to debit, all others to credit. Example: rows D 100, C -30 and C 20 give
            // AP_DR_AMT 100, AP_CR_AMT 50 and DIFF_DET_AMT 50. The same block is repeated in
            // Retrieves, AddNew, Update and Delete.
            decimal DetailDrTotalAmount = 0;
            decimal DetailCrTotalAmount = 0;

            QueryRows objQueryRow = new QueryRows(Trans);
            // EscapeSqlLiteral doubles single quotes, so the AP_NO value stays inside the quoted
            // literal.
            objQueryRow.CommandText = "SELECT * FROM APRDTLM WHERE AP_NO='" + EscapeSqlLiteral(_Entity.AP_NO) + "'";
            objQueryRow.Open();

            while (!objQueryRow.EOF)
            {

                // Anything not equal to D is counted as credit.
                if (objQueryRow.getValue("SIGN_CODE") == "D")
                {
                    DetailDrTotalAmount += Math.Abs(objQueryRow.getDecimal("AP_DET_AMT"));
                }
                else
                {
                    DetailCrTotalAmount += Math.Abs(objQueryRow.getDecimal("AP_DET_AMT"));
                }

                objQueryRow.MoveNext();

            }

            objQueryRow.Close();

            _Entity.AP_DR_AMT = DetailDrTotalAmount;
            _Entity.AP_CR_AMT = DetailCrTotalAmount;
            _Entity.DIFF_DET_AMT = _Entity.AP_DR_AMT - _Entity.AP_CR_AMT;

            return _Entity;

        }


        public List<UID02203BE> Default(List<UID02203BE> _Entitys)
        {

            List<UID02203BE> entities = new List<UID02203BE>();

            foreach (UID02203BE _Entity in _Entitys)
            {

                // Same as the list Verify: the returned list holds the input instances after
                // defaulting.
                entities.Add(Default(_Entity));

            }

            return entities;

        }
		
		
		// search
        public UID02203BE Search(XEventArgs objEventArgs, UID02203BE _Entity)
		{
		
            // check access right

            if (!_DocsPermission.AccessRight("UID02203B", ZZLOGON_ID, "ACCESS"))
            {

                // Without the ACCESS right, the entity returns with one error and no Wxf.
                _Entity.Exceptions.Add(new LogisticException("UID02203B", "NotAccessRight", ""));
                return _Entity;

            }

            // Process

            ZZSQLStatement objSQLStatement = new ZZSQLStatement();
            // Builds the query from the stored statement QID02203B and adds up to three caller
            // filters. It returns the matching rows as a Wxf table on the entity, with a PK_DATA
            // key string for each row.
            objSQLStatement.Trans = Trans;
            objSQLStatement.UID_CODE = "UID02203B";

            objSQLStatement.ZZLiveBlock = this.ZZLiveBlock;

            // Restrict is one more than the requested Top, and the same value caps the rows read
            // below. For Top 50, up to 51 rows are returned.
            objSQLStatement.Restrict = objEventArgs.Top + 1;
            objSQLStatement.Process("QID02203B");

            ZZQLite ozzQLite = objSQLStatement.oZZQLite;

            // Each pair gives a filter type in T1..T3 and its value in V1..V3. All three pairs are
            // passed, whether or not the caller filled them.
            ozzQLite.AddXWhereClause("", objEventArgs.Data["T1"], objEventArgs.Data["V1"]);
            ozzQLite.AddXWhereClause("", objEventArgs.Data["T2"], objEventArgs.Data["V2"]);
            ozzQLite.AddXWhereClause("", objEventArgs.Data["T3"], objEventArgs.Data["V3"]);

            // SQLStatement is read only after Make, once all clauses have been added.
            ozzQLite.Make();

            QueryRows objQueryRow = new QueryRows(Trans);
            objQueryRow.CommandText = ozzQLite.SQLStatement;
            objQueryRow.Top = objSQLStatement.Restrict;
            objQueryRow.Open();

            Wxf outWxf = new Wxf();
            // Declares the output columns from the attribute mappings before any row is added.
            // XDeclareFinal closes that phase.
            outWxf.XDeclareStart();

            foreach (AttributeMapping objAttributeMapping in ozzQLite.AttributeMappings) {

                outWxf.XDeclare(objAttributeMapping);

            }

            outWxf.XDeclareFinal();

            // The value at position i is stored under the i-th mapping's name, so the query's
            // column order has to match the mapping order.
            int i = 0;
            ZZCOLUMN ozzColumn = new ZZCOLUMN();
            ozzColumn.Trans = Trans;
            string PK_DATA = "";
            while (!objQueryRow.EOF)
            {

                // Reset for each row, so key strings never carry over between rows.
                PK_DATA = "";
                outWxf.AddNew();

                i = 0;
                foreach (AttributeMapping objAttributeMapping in ozzQLite.AttributeMappings) {

                    object objValue = objQueryRow[i];

                    outWxf[objAttributeMapping.Name] = objValue;

                    // getDefault loads the column settings into the reused ozzColumn.
                    // PK_COLUMN_BIT is read from what that call just left.
                    ozzColumn.getDefault(objAttributeMapping.TableName, objAttributeMapping.ColumnName);

                    if (ozzColumn.PK_COLUMN_BIT)
                    {

                        if (PK_DATA != "")
                        {
                            PK_DATA = PK_DATA + "|";
                        }

                        // Each key column is Base64 encoded as NAME=value, and the pieces are
                        // joined with |. Key columns AP_NO and AP_DT give
                        // Base64("AP_NO=...")|Base64("AP_DT=..."), in mapping order.
                        PK_DATA = PK_DATA + ZZGeneral.Base64Encoder(objAttributeMapping.ColumnName + "=" + objValue);

                    }

                    i = i + 1;

                }

                outWxf.PK_DATA = PK_DATA;
                // Update commits the row started by AddNew, with PK_DATA attached.
                outWxf.Update();

                objQueryRow.MoveNext();

            }

            objQueryRow.Close();

            _Entity.Wxf = outWxf;

            return _Entity;

        }


        /// <summary>
        /// Loads one APRDTLM row for the navigation mode in UDEF_CODE, fills the entity from the
        /// first row returned, refreshes the currency and account values and the totals, and marks
        /// it Verified. An empty result gives DataEOF for NEXT, DataBOF for PREV and DataBlank for
        /// FIRST and LAST, and no error for LOOKUP and ACTIVETAB. Of the empty cases, only CANCEL
        /// marks the entity Verified.
        /// </summary>
        public UID02203BE Retrieves(XEventArgs objEventArgs, UID02203BE _Entity)
        {

            // check access right

            if (!_DocsPermission.AccessRight("UID02203B", ZZLOGON_ID, "ACCESS"))
            {

                _Entity.Exceptions.Add(new LogisticException("UID02203B", "NotAccessRight", ""));
                return _Entity;

            }

            List<UID02203BE> entities = new List<UID02203BE>();

            CriteriaRetrieve ozzRetrieveEntity = new CriteriaRetrieve(typeof(APRDTLMEntity));

            // Top comes from the caller, but only the first row of the result is used.
            ozzRetrieveEntity.Top = objEventArgs.Top;

            objCondition = ozzRetrieveEntity.NewCondition();

            // The flag from ZZOrderByAsc is used as given by FIRST, NEXT, CANCEL, LOOKUP and
            // ACTIVETAB, and inverted by LAST and PREV. LAST and PREV therefore read from the
            // other end of the AP_DT order.
            bool OrderBy = _Setting.getBoolean("ZZOrderByAsc", "YES");

            switch (objEventArgs.UDEF_CODE)
            {
                case "FIRST":

                    ozzRetrieveEntity.OrderBy("AP_DT", OrderBy);

                    break;

                case "LAST":

                    ozzRetrieveEntity.OrderBy("AP_DT", !OrderBy);

                    break;

                case "NEXT":

                    // NEXT moves past P_DATA when it is set, otherwise past the current AP_DT.
                    // With the flag true and a current AP_DT of 0005, the filter is AP_DT greater
                    // than 0005 in the same order, so the first row is the next one.
                    if (_Entity.P_DATA == "")
                    {

                        if (OrderBy)
                        {
                            objCondition.GreaterThan("AP_DT", _Entity.AP_DT);
                        }
                        else
                        {
                            objCondition.LessThan("AP_DT", _Entity.AP_DT);
                        }

                    }
                    else
                    {

                        if (OrderBy)
                        {
                            objCondition.GreaterThan("AP_DT", _Entity.P_DATA);
                        }
                        else
                        {
                            objCondition.LessThan("AP_DT", _Entity.P_DATA);
                        }

                    }

                    ozzRetrieveEntity.OrderBy("AP_DT", OrderBy);

                    break;
                //press prev
                case "PREV":

                    // PREV filters the other side of the current AP_DT and sorts the opposite way,
                    // so the nearest earlier row comes first. PREV ignores P_DATA.
                    if (OrderBy)
                    {
                        objCondition.LessThan("AP_DT", _Entity.AP_DT);
                    }
                    else
                    {
                        objCondition.GreaterThan("AP_DT", _Entity.AP_DT);
                    }

                    ozzRetrieveEntity.OrderBy("AP_DT", !OrderBy);

                    break;

                case "CANCEL":

                    ozzRetrieveEntity.OrderBy("AP_DT", OrderBy);

                    break;

                case "LOOKUP":

                    ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_COLUMN_NAME...[" + objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
                    ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_DATA...[" + objEventArgs.Data["LOOKUP_DATA"]);

                    string strLOOKUP_COLUMN_NAME = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
                    string strLOOKUP_DATA = objEventArgs.Data["LOOKUP_DATA"];

                    // A trailing semicolon is appended before the split, so "AP_NO;ACC_CODE"
                    // splits into AP_NO, ACC_CODE and an empty last entry. The loop visits each of
                    // them with the same LOOKUP_DATA.
                    strLOOKUP_COLUMN_NAME = strLOOKUP_COLUMN_NAME + ";";

                    string[] strLOOKUP_COLUMNS = strLOOKUP_COLUMN_NAME.Split(';');

                    for (int i = 0; i < strLOOKUP_COLUMNS.Length; i++)
                    {

                        string strLOOKUP_COLUMN = strLOOKUP_COLUMNS[i];

                        // With more than one Data entry, each expression goes on a nested
                        // condition created from objCondition. Otherwise it is added to
                        // objCondition directly.
                        if (objEventArgs.Data.Count > 1)
                        {
                            Condition objCondition2 = objCondition.NewCondition() as Condition;
                            objCondition2.Expression(strLOOKUP_COLUMN, strLOOKUP_DATA);
                        }
                        else
                        {
                            objCondition.Expression(strLOOKUP_COLUMN, strLOOKUP_DATA);
                        }

                    }
                    ozzRetrieveEntity.OrderBy("AP_DT", OrderBy);

                    break;

                case "ACTIVETAB":

                    // An empty AP_DT adds no filter, so the first row in sort order is returned.
                    if (_Entity.AP_DT != "")
                    {
                        objCondition.Equals("AP_DT", _Entity.AP_DT);
                    }

                    ozzRetrieveEntity.OrderBy("AP_DT", OrderBy);

                    break;

                default:

                    if (_Entity.AP_DT != "")
                    {
                        objCondition.Equals("AP_DT", _Entity.AP_DT);
                    }

                    ozzRetrieveEntity.OrderBy("AP_DT", OrderBy);

                    break;

            }

            // TABLE_NAME is not set in this method, so the access condition uses whatever table
            // name the shared permission object holds from its last use (APRDTLM right after
            // Initialize).
            _DataPermission.AccessCondition(objCondition);

            // An AP_NO on the entity narrows every navigation mode to that AP_NO's rows.
            if (!Util.IsNullOrEmpty(_Entity.AP_NO))
            {

                objCondition.Equals("AP_NO", _Entity.AP_NO);

            }

            List<APRDTLMEntity> LIST_APRDTLMEntity =
                Trans.RetrieveEntitys<APRDTLMEntity>(ozzRetrieveEntity);

            ZZTrace.Debug(ZFILE_NAME, "...123456...[" + LIST_APRDTLMEntity.Count);

            if (LIST_APRDTLMEntity.Count == 0 && objEventArgs.UDEF_CODE == "NEXT")
            {

                _Entity.Exceptions.Add(new LogisticException("AP_DT", "DataEOF", "DataEOF"));

                return _Entity;

            }
            else if (LIST_APRDTLMEntity.Count == 0 && objEventArgs.UDEF_CODE == "PREV")
            {

                _Entity.Exceptions.Add(new LogisticException("AP_DT", "DataBOF", "DataBOF"));

                return _Entity;

            }
            else if (LIST_APRDTLMEntity.Count == 0 && (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST"))
            {

                _Entity.Exceptions.Add(new LogisticException("AP_DT", "DataBlank", "DataBlank"));

                return _Entity;

            }
            else if (LIST_APRDTLMEntity.Count == 0 && objEventArgs.UDEF_CODE == "LOOKUP")
            {

            }
            else if (LIST_APRDTLMEntity.Count == 0 && objEventArgs.UDEF_CODE == "ACTIVETAB")
            {
            }
            else if (LIST_APRDTLMEntity.Count == 0)
            {

                // For CANCEL, an empty result still marks the entity Verified. Other codes leave
                // it unchanged.
                if (objEventArgs.UDEF_CODE == "CANCEL")
                {

                    _Entity.DATA_STATUS_CODE = "Verified";

                }

            }
            else
            {

                // Only the first row is used. Its values, audit fields and security codes replace
                // those on the entity.
                APRDTLMEntity objAPRDTLM = LIST_APRDTLMEntity[0];

                ZZTrace.IXLELIN_DEBUG_LOG = true;

                _Entity.AP_NO = objAPRDTLM.AP_NO;
                _Entity.AP_DT = objAPRDTLM.AP_DT;
                _Entity.SERIAL_NO = objAPRDTLM.SERIAL_NO;
                _Entity.CCY_CODE = objAPRDTLM.CCY_CODE;
                _Entity.XCHG_RATE = objAPRDTLM.XCHG_RATE;
                _Entity.ACC_CODE = objAPRDTLM.ACC_CODE;
                _Entity.SIGN_CODE = objAPRDTLM.SIGN_CODE;
                _Entity.AP_CCY_AMT = objAPRDTLM.AP_CCY_AMT;
                _Entity.AP_DET_AMT = objAPRDTLM.AP_DET_AMT;
                _Entity.AP_RMKS = objAPRDTLM.AP_RMKS;
                _Entity.UZADD_DATE = _Convert.ToDateTimeString(objAPRDTLM.ZADD_DATE);
                _Entity.UZADD_USER = objAPRDTLM.ZADD_USER;
                _Entity.UZCHG_DATE = _Convert.ToDateTimeString(objAPRDTLM.ZCHG_DATE);
                _Entity.UZCHG_USER = objAPRDTLM.ZCHG_USER;
                _Entity.USECURITY_CODE1 = objAPRDTLM.ZSECURITY_CODE1;
                _Entity.USECURITY_CODE2 = objAPRDTLM.ZSECURITY_CODE2;
                _Entity.USECURITY_CODE3 = objAPRDTLM.ZSECURITY_CODE3;
                _Entity.USECURITY_CODE4 = objAPRDTLM.ZSECURITY_CODE4;
                _Entity.USECURITY_CODE5 = objAPRDTLM.ZSECURITY_CODE5;
                _Entity.USECURITY_CODE6 = objAPRDTLM.ZSECURITY_CODE6;

                ZZTrace.Debug(ZFILE_NAME, "_Entity.CCY_CODE=" + _Entity.CCY_CODE);

                // When a Verified currency row is found, its rate replaces the rate loaded from
                // the detail row. The XCHG_RATE returned can therefore differ from the one stored
                // on the row.
                if (!Util.IsNullOrEmpty(_Entity.CCY_CODE))
                {

                    objRetrieveEntity = new CriteriaRetrieve(typeof(CCYRTBMEntity));
                    objRetrieveEntity.Top = 1;

                    objCondition = objRetrieveEntity.NewCondition();
                    objCondition.Equals("CCY_CODE", _Entity.CCY_CODE);

                    _DataPermission.TABLE_NAME = "CCYRTBM";
                    _DataPermission.AccessCondition(objCondition);

                    objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);

                    ZZTrace.Debug(ZFILE_NAME, "CCYRTBM" + objEntityContainer.Count.ToString());

                    if (objEntityContainer.Count > 0)
                    {

                        CCYRTBMEntity ozzCCYRTBM = (CCYRTBMEntity)objEntityContainer[0];

                        if (ozzCCYRTBM.Verified)
                        {

                            _Entity.CCY_CODE = ozzCCYRTBM.CCY_CODE;
                            _Entity.XCHG_RATE = ozzCCYRTBM.XCHG_RATE;

                        }

                    }

                }

                ZZTrace.Debug(ZFILE_NAME, "_Entity.ACC_CODE=" + _Entity.ACC_CODE);

                if (!Util.IsNullOrEmpty(_Entity.ACC_CODE))
                {

                    objRetrieveEntity = new CriteriaRetrieve(typeof(ACCDTBMEntity));
                    objRetrieveEntity.Top = 1;

                    objCondition = objRetrieveEntity.NewCondition();
                    objCondition.Equals("ACC_CODE", _Entity.ACC_CODE);

                    _DataPermission.TABLE_NAME = "ACCDTBM";
                    _DataPermission.AccessCondition(objCondition);

                    objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);

                    ZZTrace.Debug(ZFILE_NAME, "ACCDTBM" + objEntityContainer.Count.ToString());

                    if (objEntityContainer.Count > 0)
                    {

                        ACCDTBMEntity ozzACCDTBM = (ACCDTBMEntity)objEntityContainer[0];

                        if (ozzACCDTBM.Verified)
                        {

                            _Entity.ACC_CODE = ozzACCDTBM.ACC_CODE;
                            _Entity.ACC_NAME01 = ozzACCDTBM.ACC_NAME01;
                            _Entity.SIGN_CODE = ozzACCDTBM.SIGN_CODE;

                        }

                    }

                }

                // The totals cover every detail row of the AP_NO, not only the one just loaded.
                decimal DetailDrTotalAmount = 0;
                decimal DetailCrTotalAmount = 0;

                QueryRows objQueryRow = new QueryRows(Trans);
                objQueryRow.CommandText = "SELECT * FROM APRDTLM WHERE AP_NO='" + EscapeSqlLiteral(_Entity.AP_NO) + "'";
                objQueryRow.Open();

                while (!objQueryRow.EOF)
                {

                    if (objQueryRow.getValue("SIGN_CODE") == "D")
                    {
                        DetailDrTotalAmount += Math.Abs(objQueryRow.getDecimal("AP_DET_AMT"));
                    }
                    else
                    {
                        DetailCrTotalAmount += Math.Abs(objQueryRow.getDecimal("AP_DET_AMT"));
                    }

                    objQueryRow.MoveNext();

                }

                objQueryRow.Close();

                _Entity.AP_DR_AMT = DetailDrTotalAmount;
                _Entity.AP_CR_AMT = DetailCrTotalAmount;
                _Entity.DIFF_DET_AMT = _Entity.AP_DR_AMT - _Entity.AP_CR_AMT;

                _Entity.DATA_STATUS_CODE = "Verified";

            }

            return _Entity;

        }


        // addnew
        public UID02203BE AddNew(UID02203BE _Entity)
        {

            // Check Add new right

            if (!_DocsPermission.AccessRight("UID02203B", ZZLOGON_ID, "ADDNEW"))
            {

                // Without the ADDNEW right, the entity returns with one error and nothing is
                // written.
                _Entity.Exceptions.Add(new LogisticException("UID02203B", "NotAddnewRight", ""));
                return _Entity;

            }

            // The action code must be set before Verify, which passes it to the header status
            // check.
            _Entity.ATVT_CODE = "ADDNEW";

            // Verify may throw. If it only collects errors, the add stops here and returns them.
            _Entity = Verify(_Entity);
            if (_Entity.Exceptions.Count > 0)
            {

                return _Entity;

            }

            APRDTLMEntity objAPRDTLM = new APRDTLMEntity();

            // Default Serial No.

            ZZHDKeyLib ozzHDKeyLib = new ZZHDKeyLib();

            ozzHDKeyLib.Trans = Trans;

            // The key generator is linked to this AP_NO and given prefix UID02203B. getSerial then
            // fills LAST_NO and DT_NO for table APRDTLM.
            ozzHDKeyLib.LNK_COLUMN("AP_NO", _Entity.AP_NO);
            ozzHDKeyLib.LNK_COLUMN_VALUE = _Entity.AP_NO;
            ozzHDKeyLib.PREFIX_CODE = "UID02203B";
            ozzHDKeyLib.getSerial("APRDTLM");

            int LAST_NO = ozzHDKeyLib.LAST_NO;
            // AP_DT is replaced by the generated DT_NO, so any AP_DT the caller sent is discarded.
            _Entity.AP_DT = ozzHDKeyLib.DT_NO;


            objAPRDTLM.AP_DT = _Entity.AP_DT;

            // Reads by the new AP_DT. A Verified result means the generated key already exists,
            // and the add stops with DataExist.
            Trans.RetrieveEntity(objAPRDTLM);

            if (objAPRDTLM.Verified)
            {

                _Entity.Exceptions.Add(new LogisticException("AP_DT", "DataExist", _Entity.AP_DT));

                return _Entity;

            }

            objAPRDTLM.ZADD_DATE = DateTime.Now;
            objAPRDTLM.ZADD_USER = ZZLOGON_ID;

            // TABLE_NAME is reset to APRDTLM because Verify's lookups may have changed it. The
            // security codes below come from this fresh ACCESS_AUTH.
            _DataPermission.TABLE_NAME = "APRDTLM";
            _DataPermission.DataAccessRight();

            objAPRDTLM.ZSECURITY_CODE1 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
            objAPRDTLM.ZSECURITY_CODE2 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
            objAPRDTLM.ZSECURITY_CODE3 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
            objAPRDTLM.ZSECURITY_CODE4 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
            objAPRDTLM.ZSECURITY_CODE5 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
            objAPRDTLM.ZSECURITY_CODE6 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");

            objAPRDTLM.ZSECURITY_RIGHT = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");

            _Entity.UZADD_DATE = _Convert.ToDateTimeString(objAPRDTLM.ZADD_DATE);
            _Entity.UZADD_USER = objAPRDTLM.ZADD_USER;
            _Entity.UZCHG_DATE = _Convert.ToDateTimeString(objAPRDTLM.ZCHG_DATE);
            _Entity.UZCHG_USER = objAPRDTLM.ZCHG_USER;
            _Entity.USECURITY_CODE1 = objAPRDTLM.ZSECURITY_CODE1;
            _Entity.USECURITY_CODE2 = objAPRDTLM.ZSECURITY_CODE2;
            _Entity.USECURITY_CODE3 = objAPRDTLM.ZSECURITY_CODE3;
            _Entity.USECURITY_CODE4 = objAPRDTLM.ZSECURITY_CODE4;
            _Entity.USECURITY_CODE5 = objAPRDTLM.ZSECURITY_CODE5;
            _Entity.USECURITY_CODE6 = objAPRDTLM.ZSECURITY_CODE6;

            // The local amount is the exchange rate times the currency amount, using the entity's
            // rate before the currency lookup below. For rate 7.8 and amount 100 it is 780.
            _Entity.AP_DET_AMT = _Entity.XCHG_RATE * _Entity.AP_CCY_AMT;
            
            objAPRDTLM.AP_NO = _Entity.AP_NO;
            objAPRDTLM.AP_DT = _Entity.AP_DT;
            objAPRDTLM.SERIAL_NO = _Entity.SERIAL_NO;
            objAPRDTLM.CCY_CODE = _Entity.CCY_CODE;
            objAPRDTLM.XCHG_RATE = _Entity.XCHG_RATE;
            objAPRDTLM.ACC_CODE = _Entity.ACC_CODE;
            objAPRDTLM.SIGN_CODE = _Entity.SIGN_CODE;
            objAPRDTLM.AP_CCY_AMT = _Entity.AP_CCY_AMT;
            objAPRDTLM.AP_DET_AMT = _Entity.AP_DET_AMT;
            objAPRDTLM.AP_RMKS = _Entity.AP_RMKS;

            // The generated LAST_NO overrides the SERIAL_NO copied above, on both the row and the
            // entity.
            objAPRDTLM.SERIAL_NO = LAST_NO;
            _Entity.SERIAL_NO = LAST_NO;

            // The row is saved before the lookups and totals, so the totals query below is issued
            // through the same Trans after this row is written.
            Trans.SaveChanges(objAPRDTLM);

            ZZTrace.Debug(ZFILE_NAME, "_Entity.CCY_CODE=" + _Entity.CCY_CODE);

            if (!Util.IsNullOrEmpty(_Entity.CCY_CODE))
            {

                objRetrieveEntity = new CriteriaRetrieve(typeof(CCYRTBMEntity));
                objRetrieveEntity.Top = 1;

                objCondition = objRetrieveEntity.NewCondition();
                objCondition.Equals("CCY_CODE", _Entity.CCY_CODE);

                _DataPermission.TABLE_NAME = "CCYRTBM";
                _DataPermission.AccessCondition(objCondition);

                objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);

                ZZTrace.Debug(ZFILE_NAME, "CCYRTBM" + objEntityContainer.Count.ToString());

                if (objEntityContainer.Count > 0)
                {

                    CCYRTBMEntity ozzCCYRTBM = (CCYRTBMEntity)objEntityContainer[0];

                    if (ozzCCYRTBM.Verified)
                    {

                        _Entity.CCY_CODE = ozzCCYRTBM.CCY_CODE;
                        _Entity.XCHG_RATE = ozzCCYRTBM.XCHG_RATE;

                    }

                }

            }

            ZZTrace.Debug(ZFILE_NAME, "_Entity.ACC_CODE=" + _Entity.ACC_CODE);

            if (!Util.IsNullOrEmpty(_Entity.ACC_CODE))
            {

                objRetrieveEntity = new CriteriaRetrieve(typeof(ACCDTBMEntity));
                objRetrieveEntity.Top = 1;

                objCondition = objRetrieveEntity.NewCondition();
                objCondition.Equals("ACC_CODE", _Entity.ACC_CODE);

                _DataPermission.TABLE_NAME = "ACCDTBM";
                _DataPermission.AccessCondition(objCondition);

                objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);

                ZZTrace.Debug(ZFILE_NAME, "ACCDTBM" + objEntityContainer.Count.ToString());

                if (objEntityContainer.Count > 0)
                {

                    ACCDTBMEntity ozzACCDTBM = (ACCDTBMEntity)objEntityContainer[0];

                    if (ozzACCDTBM.Verified)
                    {

                        _Entity.ACC_CODE = ozzACCDTBM.ACC_CODE;
                        _Entity.ACC_NAME01 = ozzACCDTBM.ACC_NAME01;
                        _Entity.SIGN_CODE = ozzACCDTBM.SIGN_CODE;

                    }

                }

            }

            decimal DetailDrTotalAmount = 0;
            decimal DetailCrTotalAmount = 0;

            QueryRows objQueryRow = new QueryRows(Trans);
            objQueryRow.CommandText = "SELECT * FROM APRDTLM WHERE AP_NO='" + EscapeSqlLiteral(_Entity.AP_NO) + "'";
            objQueryRow.Open();

            while (!objQueryRow.EOF)
            {

                if (objQueryRow.getValue("SIGN_CODE") == "D")
                {
                    DetailDrTotalAmount += Math.Abs(objQueryRow.getDecimal("AP_DET_AMT"));
                }
                else
                {
                    DetailCrTotalAmount += Math.Abs(objQueryRow.getDecimal("AP_DET_AMT"));
                }

                objQueryRow.MoveNext();

            }

            objQueryRow.Close();

            _Entity.AP_DR_AMT = DetailDrTotalAmount;
            _Entity.AP_CR_AMT = DetailCrTotalAmount;
            _Entity.DIFF_DET_AMT = _Entity.AP_DR_AMT - _Entity.AP_CR_AMT;

            // Marked Verified only after a successful save. Every earlier return leaves
            // DATA_STATUS_CODE unchanged.
            _Entity.DATA_STATUS_CODE = "Verified";

            return _Entity;

        }
		
		
		/// <summary>
		/// Rewrites the APRDTLM row keyed by AP_DT with the entity's values and recomputes
		/// AP_DET_AMT. It then refreshes the lookups, totals and audit fields on the entity. A
		/// missing or unverified row adds DataNotFd. SERIAL_NO and AP_DT are taken from the entity
		/// as sent.
		/// </summary>
		public UID02203BE Update(UID02203BE _Entity)
        {

            // Check Update right

            if (!_DocsPermission.AccessRight("UID02203B", ZZLOGON_ID, "UPDATE"))
            {

                _Entity.Exceptions.Add(new LogisticException("UID02203B", "NotUpdateRight", ""));
                return _Entity;

            }

            _Entity.ATVT_CODE = "UPDATE";

            // A missing AP_DT is recorded, but Verify still runs, so its errors are reported
            // together with this one before the method returns.
            if (_Entity.AP_DT == "")
            {
                _Entity.Exceptions.Add(new LogisticException("AP_DT", "DataMiss", ""));
            }

            _Entity = Verify(_Entity);
            if (_Entity.Exceptions.Count > 0)
            {

                return _Entity;

            }

            objRetrieveEntity = new CriteriaRetrieve(typeof(APRDTLMEntity));

            objCondition = objRetrieveEntity.NewCondition();
            objCondition.Equals("AP_DT", _Entity.AP_DT);

            _DataPermission.TABLE_NAME = "APRDTLM";
            // UpdateCondition adds its own filter, so a row it excludes is reported as DataNotFd.
            _DataPermission.UpdateCondition(objCondition);

            EntityObject objEntity = Trans.RetrieveEntity(objRetrieveEntity);

            if (objEntity != null)
            {

                APRDTLMEntity objAPRDTLM = (APRDTLMEntity)objEntity;

                // Only a Verified row is overwritten. Otherwise nothing is saved and the entity
                // carries DataNotFd.
                if (objAPRDTLM.Verified)
                {

                    objAPRDTLM.ZCHG_DATE = DateTime.Now;
                    objAPRDTLM.ZCHG_USER = ZZLOGON_ID;

                    // Recomputed from the entity's current rate and amount, as in AddNew. Example:
                    // rate 1.5 and amount 200 store 300.
                    _Entity.AP_DET_AMT = _Entity.XCHG_RATE * _Entity.AP_CCY_AMT;

                    objAPRDTLM.AP_NO = _Entity.AP_NO;
                    objAPRDTLM.AP_DT = _Entity.AP_DT;
                    objAPRDTLM.SERIAL_NO = _Entity.SERIAL_NO;
                    objAPRDTLM.CCY_CODE = _Entity.CCY_CODE;
                    objAPRDTLM.XCHG_RATE = _Entity.XCHG_RATE;
                    objAPRDTLM.ACC_CODE = _Entity.ACC_CODE;
                    objAPRDTLM.SIGN_CODE = _Entity.SIGN_CODE;
                    objAPRDTLM.AP_CCY_AMT = _Entity.AP_CCY_AMT;
                    objAPRDTLM.AP_DET_AMT = _Entity.AP_DET_AMT;
                    objAPRDTLM.AP_RMKS = _Entity.AP_RMKS;

                    Trans.SaveChanges(objAPRDTLM);


                    ZZTrace.Debug(ZFILE_NAME, "_Entity.CCY_CODE=" + _Entity.CCY_CODE);

                    if (!Util.IsNullOrEmpty(_Entity.CCY_CODE))
                    {

                        objRetrieveEntity = new CriteriaRetrieve(typeof(CCYRTBMEntity));
                        objRetrieveEntity.Top = 1;

                        objCondition = objRetrieveEntity.NewCondition();
                        objCondition.Equals("CCY_CODE", _Entity.CCY_CODE);

                        _DataPermission.TABLE_NAME = "CCYRTBM";
                        _DataPermission.AccessCondition(objCondition);

                        objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);

                        ZZTrace.Debug(ZFILE_NAME, "CCYRTBM" + objEntityContainer.Count.ToString());

                        if (objEntityContainer.Count > 0)
                        {

                            CCYRTBMEntity ozzCCYRTBM = (CCYRTBMEntity)objEntityContainer[0];

                            if (ozzCCYRTBM.Verified)
                            {

                                _Entity.CCY_CODE = ozzCCYRTBM.CCY_CODE;
                                _Entity.XCHG_RATE = ozzCCYRTBM.XCHG_RATE;

                            }

                        }

                    }

                    ZZTrace.Debug(ZFILE_NAME, "_Entity.ACC_CODE=" + _Entity.ACC_CODE);

                    if (!Util.IsNullOrEmpty(_Entity.ACC_CODE))
                    {

                        objRetrieveEntity = new CriteriaRetrieve(typeof(ACCDTBMEntity));
                        objRetrieveEntity.Top = 1;

                        objCondition = objRetrieveEntity.NewCondition();
                        objCondition.Equals("ACC_CODE", _Entity.ACC_CODE);

                        _DataPermission.TABLE_NAME = "ACCDTBM";
                        _DataPermission.AccessCondition(objCondition);

                        objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);

                        ZZTrace.Debug(ZFILE_NAME, "ACCDTBM" + objEntityContainer.Count.ToString());

                        if (objEntityContainer.Count > 0)
                        {

                            ACCDTBMEntity ozzACCDTBM = (ACCDTBMEntity)objEntityContainer[0];

                            if (ozzACCDTBM.Verified)
                            {

                                _Entity.ACC_CODE = ozzACCDTBM.ACC_CODE;
                                _Entity.ACC_NAME01 = ozzACCDTBM.ACC_NAME01;
                                _Entity.SIGN_CODE = ozzACCDTBM.SIGN_CODE;

                            }

                        }

                    }

                    decimal DetailDrTotalAmount = 0;
                    decimal DetailCrTotalAmount = 0;

                    QueryRows objQueryRow = new QueryRows(Trans);
                    objQueryRow.CommandText = "SELECT * FROM APRDTLM WHERE AP_NO='" + EscapeSqlLiteral(_Entity.AP_NO) + "'";
                    objQueryRow.Open();

                    while (!objQueryRow.EOF)
                    {

                        if (objQueryRow.getValue("SIGN_CODE") == "D")
                        {
                            DetailDrTotalAmount += Math.Abs(objQueryRow.getDecimal("AP_DET_AMT"));
                        }
                        else
                        {
                            DetailCrTotalAmount += Math.Abs(objQueryRow.getDecimal("AP_DET_AMT"));
                        }

                        objQueryRow.MoveNext();

                    }

                    objQueryRow.Close();

                    _Entity.AP_DR_AMT = DetailDrTotalAmount;
                    _Entity.AP_CR_AMT = DetailCrTotalAmount;
                    _Entity.DIFF_DET_AMT = _Entity.AP_DR_AMT - _Entity.AP_CR_AMT;

                    // The audit fields are copied back after the save, so UZCHG_DATE and
                    // UZCHG_USER show this change.
                    _Entity.UZADD_DATE = _Convert.ToDateTimeString(objAPRDTLM.ZADD_DATE);
                    _Entity.UZADD_USER = objAPRDTLM.ZADD_USER;
                    _Entity.UZCHG_DATE = _Convert.ToDateTimeString(objAPRDTLM.ZCHG_DATE);
                    _Entity.UZCHG_USER = objAPRDTLM.ZCHG_USER;
                    _Entity.USECURITY_CODE1 = objAPRDTLM.ZSECURITY_CODE1;
                    _Entity.USECURITY_CODE2 = objAPRDTLM.ZSECURITY_CODE2;
                    _Entity.USECURITY_CODE3 = objAPRDTLM.ZSECURITY_CODE3;
                    _Entity.USECURITY_CODE4 = objAPRDTLM.ZSECURITY_CODE4;
                    _Entity.USECURITY_CODE5 = objAPRDTLM.ZSECURITY_CODE5;
                    _Entity.USECURITY_CODE6 = objAPRDTLM.ZSECURITY_CODE6;
                    _Entity.DATA_STATUS_CODE = "Verified";

                }
                else
                {

                    _Entity.Exceptions.Add(new LogisticException("AP_DT", "DataNotFd", ""));

                }

            }
            else
            {

                _Entity.Exceptions.Add(new LogisticException("AP_DT", "DataNotFd", ""));

            }

            return _Entity;

        }
		
		
		/// <summary>
		/// Removes the APRDTLM row keyed by AP_DT once the DELETE right and the header status check
		/// pass, then recomputes the AP_NO totals. An empty AP_DT returns DataMiss before any read.
		/// A missing or unverified row returns DataNotFd.
		/// </summary>
		public UID02203BE Delete(UID02203BE _Entity)
        {

            // Check Delete right

            if (!_DocsPermission.AccessRight("UID02203B", ZZLOGON_ID, "DELETE"))
            {

                _Entity.Exceptions.Add(new LogisticException("UID02203B", "NotDeleteRight", ""));
                return _Entity;

            }

            // Set before the header status check, which validates the delete against the header's
            // status.
            _Entity.ATVT_CODE = "DELETE";

            //---------------
            
            if (_Entity.AP_DT == "")
            {

                _Entity.Exceptions.Add(new LogisticException("AP_DT", "DataMiss", ""));
                return _Entity;

            }
            else
            {

                CriteriaRetrieve ozzRetrieveHeader = new CriteriaRetrieve(typeof(APRHDTMEntity));
                objCondition = ozzRetrieveHeader.NewCondition();
                objCondition.Equals("AP_NO", _Entity.AP_NO);

                EntityObject objHeaderEntity = Trans.RetrieveEntity(ozzRetrieveHeader);

                if (objHeaderEntity != null)
                {

                    APRHDTMEntity objAPRHDTM = (APRHDTMEntity)objHeaderEntity;

                    ZZStatusCheck ozzStatusCheck = new ZZStatusCheck();
                    ozzStatusCheck.Trans = Trans;
                    if (!ozzStatusCheck.Validate("ODTP_CODE_DT", objAPRHDTM.ODTP_STATUS, _Entity.ATVT_CODE))
                    {
                        // A rejected status throws, so nothing is deleted.
                        throw new LogisticException("ODTP_STATUS", ozzStatusCheck.Caption, objAPRHDTM.ODTP_STATUS);
                    }

                }

            }

            //---------------
            objRetrieveEntity = new CriteriaRetrieve(typeof(APRDTLMEntity));

            objCondition = objRetrieveEntity.NewCondition();
            objCondition.Equals("AP_DT", _Entity.AP_DT);

            // TABLE_NAME is not set here, so DeleteCondition uses the table name the shared
            // permission object holds from its last use.
            _DataPermission.DeleteCondition(objCondition);

            EntityObject objEntity = Trans.RetrieveEntity(objRetrieveEntity);

            if (objEntity != null)
            {

                if (objEntity.Verified)
                {

                    // The totals are read after DeleteEntity, so the amount of the deleted row is
                    // left out once the query sees the delete.
                    Trans.DeleteEntity(objEntity);

                    decimal DetailDrTotalAmount = 0;
                    decimal DetailCrTotalAmount = 0;

                    QueryRows objQueryRow = new QueryRows(Trans);
                    objQueryRow.CommandText = "SELECT * FROM APRDTLM WHERE AP_NO='" + EscapeSqlLiteral(_Entity.AP_NO) + "'";
                    objQueryRow.Open();

                    while (!objQueryRow.EOF)
                    {

                        if (objQueryRow.getValue("SIGN_CODE") == "D")
                        {
                            DetailDrTotalAmount += Math.Abs(objQueryRow.getDecimal("AP_DET_AMT"));
                        }
                        else
                        {
                            DetailCrTotalAmount += Math.Abs(objQueryRow.getDecimal("AP_DET_AMT"));
                        }

                        objQueryRow.MoveNext();

                    }

                    objQueryRow.Close();

                    _Entity.AP_DR_AMT = DetailDrTotalAmount;
                    _Entity.AP_CR_AMT = DetailCrTotalAmount;
                    _Entity.DIFF_DET_AMT = _Entity.AP_DR_AMT - _Entity.AP_CR_AMT;

                }
                else
                {

                    _Entity.Exceptions.Add(new LogisticException("AP_DT", "DataNotFd", ""));
                    return _Entity;

                }

            }
            else
            {

                // No row matched AP_DT together with the delete condition, so nothing was deleted
                // and the totals stay as sent.
                _Entity.Exceptions.Add(new LogisticException("AP_DT", "DataNotFd", ""));

            }

            return _Entity;

        }
		
        
		// User Define Row Level Method
        public UID02203BE UserDefine(XEventArgs cMethod, UID02203BE _Entity)
        {

            // User define code

            return _Entity;

        }


        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal; null becomes
        /// an empty string. Example: A'1 becomes A''1, giving AP_NO='A''1'.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {

            if (value == null)
            {
                return "";
            }

            return value.Replace("'", "''");

        }
		
    }

}
