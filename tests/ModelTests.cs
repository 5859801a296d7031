/*
 * Checks the voucher-line model UID02203BM against a seeded database, using DbTest's Model, Rows
 * and Execute helpers. As the assertions read the seed, APRDTLM holds four lines: AP0001-001 to
 * -003 on voucher AP0001, which balance at 490 debit and 490 credit, and AP0002-001 on AP0002,
 * which is closed. Each test drives one part of the model (browsing and lookup through Retrieves,
 * Default, AddNew, Update, Delete, Search and user rights) and then reads the table back to see
 * what was saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Util;
using Ixlelin.UserPanel;
using Xunit;

namespace UID02203B.Tests
{
    public class ModelTests : DbTest
    {
        /// <summary>
        /// Only LOOKUP carries a text and a column, which is either one table.column or a list that
        /// starts with a semicolon. Retrieves moves the entity passed in, so tests that drop the
        /// returned value still read the new position from that entity.
        /// </summary>
        private static UID02203BE Retrieve(UID02203BM model, string code, UID02203BE entity, string column = "", string text = "")
        {
            XEventArgs args = new XEventArgs();
            args.UDEF_CODE = code;
            if (code == "LOOKUP")
            {
                args.Data["LOOKUP_DATA"] = text;
                args.Data["LOOKUP_COLUMN_NAME"] = column;
            }
            return model.Retrieves(args, entity);
        }

        /// <summary>
        /// The rate is fixed at 7.8, so the saved local amount is the foreign amount times 7.8: 10
        /// gives 78.
        /// </summary>
        private static UID02203BE Line(string apNo, string ccy, string acc, string sign, decimal amount)
        {
            return new UID02203BE { AP_NO = apNo, CCY_CODE = ccy, XCHG_RATE = 7.8m, ACC_CODE = acc, SIGN_CODE = sign, AP_CCY_AMT = amount };
        }

        /// <summary>
        /// Joins every fault as "Name Logistic" with semicolons, in the order the model recorded
        /// them.
        /// </summary>
        private static string Faults(UID02203BE entity)
        {
            return string.Join(";", entity.Exceptions.Select(e => e.Name + " " + e.Logistic));
        }

        private int LineCount()
        {
            return Rows("SELECT * FROM APRDTLM").Count;
        }

        [Fact]
        public void RetrievesBrowsesTheVoucherLinesInOrderAndStopsPastTheLast()
        {
            UID02203BM model = Model();
            UID02203BE entity = Retrieve(model, "FIRST", new UID02203BE { AP_NO = "AP0001" });
            Assert.Equal("AP0001-001", entity.AP_DT);
            Assert.Equal("Verified", entity.DATA_STATUS_CODE);

            Assert.Equal("AP0001-002", Retrieve(model, "NEXT", entity).AP_DT);
            Assert.Equal("AP0001-003", Retrieve(model, "NEXT", entity).AP_DT);
            Assert.Empty(entity.Exceptions);

            // A NEXT from the last line leaves the entity on AP0001-003 and records one DataEOF
            // fault instead of moving.
            Retrieve(model, "NEXT", entity);
            Assert.Equal("AP0001-003", entity.AP_DT);
            Assert.Equal("DataEOF", entity.Exceptions.Single().Logistic);
        }

        [Fact]
        public void RetrievesEndsLastPrevBlankAndTheAccountAndTotalsComeWithTheLine()
        {
            UID02203BM model = Model();
            UID02203BE entity = Retrieve(model, "LAST", new UID02203BE { AP_NO = "AP0001" });
            Assert.Equal("AP0001-003", entity.AP_DT);
            Assert.Equal("Accounts Payable", entity.ACC_NAME01);
            // DIFF_DET_AMT is debit minus credit: 490 − 490 = 0.
            Assert.Equal(490m, entity.AP_DR_AMT);
            Assert.Equal(490m, entity.AP_CR_AMT);
            Assert.Equal(0m, entity.DIFF_DET_AMT);

            Assert.Equal("AP0001-002", Retrieve(model, "PREV", entity).AP_DT);
            Assert.Equal("USD", entity.CCY_CODE);
            Assert.Equal(7.8m, entity.XCHG_RATE);
            // From -002, the first PREV reaches -001 and the second has nothing before it, so the
            // entity stays on -001 with a DataBOF fault.
            Retrieve(model, "PREV", entity);
            Retrieve(model, "PREV", entity);
            Assert.Equal("AP0001-001", entity.AP_DT);
            Assert.Equal("AP_DT DataBOF", Faults(entity));

            Execute("INSERT INTO APRHDTM VALUES ('AP0003', 'O')");
            Assert.Equal("AP_DT DataBlank", Faults(Retrieve(model, "FIRST", new UID02203BE { AP_NO = "AP0003" })));
            Assert.Equal("AP_DT DataBlank", Faults(Retrieve(model, "LAST", new UID02203BE { AP_NO = "AP0003" })));
        }

        [Fact]
        public void RetrievesByCodeStaysWithinTheVoucherAndZZOrderByAscTurnsTheOrder()
        {
            UID02203BM model = Model();
            // A line of another voucher comes back Unproven, so a code lookup stays inside the
            // voucher named.
            UID02203BE other = Retrieve(model, "EDIT", new UID02203BE { AP_NO = "AP0001", AP_DT = "AP0002-001" });
            Assert.Equal("Unproven", other.DATA_STATUS_CODE);
            Assert.Equal("AP0002-001", Retrieve(model, "ACTIVETAB", new UID02203BE { AP_NO = "AP0002", AP_DT = "AP0002-001" }).AP_DT);
            Assert.Equal("AP0001-002", Retrieve(model, "PICKUP", new UID02203BE { AP_NO = "AP0001", AP_DT = "AP0001-002" }).AP_DT);
            Assert.Equal("Verified", Retrieve(model, "CANCEL", new UID02203BE { AP_NO = "AP0003" }).DATA_STATUS_CODE);

            // With ZZOrderByAsc set to NO, a model built afterwards browses backwards: FIRST gives
            // -003, NEXT goes down, PREV goes up, LAST gives -001.
            Execute("INSERT INTO ZZSETTING VALUES ('ZZOrderByAsc', 'NO')");
            model = Model();
            UID02203BE entity = Retrieve(model, "FIRST", new UID02203BE { AP_NO = "AP0001" });
            Assert.Equal("AP0001-003", entity.AP_DT);
            Assert.Equal("AP0001-002", Retrieve(model, "NEXT", entity).AP_DT);
            Assert.Equal("AP0001-003", Retrieve(model, "PREV", entity).AP_DT);
            Assert.Equal("AP0001-001", Retrieve(model, "LAST", entity).AP_DT);
        }

        [Fact]
        public void RetrievesLookupMatchesPartOfOneColumnOrOfAnyColumn()
        {
            UID02203BM model = Model();
            // "ink" is part of AP0001-002's remark "Printer ink", so the lookup matches inside a
            // value.
            UID02203BE entity = Retrieve(model, "LOOKUP", new UID02203BE { AP_NO = "AP0001" }, "APRDTLM.AP_RMKS", "ink");
            Assert.Equal("AP0001-002", entity.AP_DT);

            entity = Retrieve(model, "LOOKUP", new UID02203BE { AP_NO = "AP0001" }, ";APRDTLM.CCY_CODE;APRDTLM.AP_RMKS", "supp");
            Assert.Equal("AP0001-003", entity.AP_DT);

            // A text that no column holds leaves the entity Unproven without a fault, unlike
            // browsing past either end.
            entity = Retrieve(model, "LOOKUP", new UID02203BE { AP_NO = "AP0001" }, ";APRDTLM.CCY_CODE;APRDTLM.AP_RMKS", "Postage");
            Assert.Equal("Unproven", entity.DATA_STATUS_CODE);
            Assert.Empty(entity.Exceptions);
        }

        [Fact]
        public void DefaultFillsFromZZDEFAULTTheCurrencyAndTheAccountWithTheVoucherTotals()
        {
            // With no currency given, the default is HKD at rate 1. The name and sign C come out
            // for account 2001, the voucher totals are filled in, and a remark already set is
            // kept.
            UID02203BE entity = Model().Default(new UID02203BE { AP_NO = "AP0001", ACC_CODE = "2001", AP_RMKS = "kept" });
            Assert.Equal("HKD", entity.CCY_CODE);
            Assert.Equal(1m, entity.XCHG_RATE);
            Assert.Equal("Accounts Payable", entity.ACC_NAME01);
            Assert.Equal("C", entity.SIGN_CODE);
            Assert.Equal("kept", entity.AP_RMKS);
            Assert.Equal(490m, entity.AP_DR_AMT);
            Assert.Equal(490m, entity.AP_CR_AMT);

            // AP0002's debit exceeds its credit by 20.
            List<UID02203BE> entities = Model().Default(new List<UID02203BE> { new UID02203BE { AP_NO = "AP0002", CCY_CODE = "USD" } });
            Assert.Equal(7.8m, entities.Single().XCHG_RATE);
            Assert.Equal(20m, entities.Single().DIFF_DET_AMT);
        }

        [Fact]
        public void AddNewSavesTheNextSerialWithItsLocalAmountAuditAndSecurity()
        {
            // A lower-case sign "d" is accepted and saved as "D". The new line takes the serial
            // after -003, and its key joins the voucher number and the serial, as in AP0001-004.
            UID02203BE entity = Model().AddNew(Line("AP0001", "USD", "6001", "d", 10));
            Assert.Empty(entity.Exceptions);
            Assert.Equal("AP0001-004", entity.AP_DT);
            Assert.Equal(4, entity.SERIAL_NO);
            Assert.Equal(78m, entity.AP_DET_AMT);
            // The totals include the new line: 490 + 78 = 568 debit, so the difference becomes 568
            // − 490 = 78.
            Assert.Equal(568m, entity.AP_DR_AMT);
            Assert.Equal(78m, entity.DIFF_DET_AMT);
            Assert.Equal("FIN", entity.USECURITY_CODE2);

            VContexts row = Rows("SELECT * FROM APRDTLM WHERE AP_DT = 'AP0001-004'").Single();
            Assert.Equal("D", row["SIGN_CODE"]);
            Assert.Equal(78m, decimal.Parse(row["AP_DET_AMT"]));
            // The default model acts as ADMIN, and the add audit also stores a date, the security
            // code HQ and the right 90.
            Assert.Equal("ADMIN", row["ZADD_USER"]);
            Assert.NotEqual("", row["ZADD_DATE"]);
            Assert.Equal("HQ", row["ZSECURITY_CODE1"]);
            Assert.Equal("90", row["ZSECURITY_RIGHT"]);
        }

        [Fact]
        public void AddNewRefusesWhatVerifyFindsAndSavesNothing()
        {
            // A zero amount is thrown as a LogisticException, while the faults below come back in
            // the entity's Exceptions.
            Assert.Equal("AP_CCY_AMT DataMiss", Faults(Assert.Throws<LogisticException>(() => Model().AddNew(Line("AP0001", "USD", "6001", "D", 0)))));
            Assert.Equal("CCY_CODE DataMiss", Faults(Model().AddNew(Line("AP0001", "", "6001", "D", 5))));
            // Both unknown codes are reported by one call, the currency's first.
            Assert.Equal("CCY_CODE DataNotFd;ACC_CODE DataNotFd", Faults(Model().AddNew(Line("AP0001", "EUR", "9999", "D", 5))));
            Assert.Equal("SIGN_CODE InvalidData", Faults(Model().AddNew(Line("AP0001", "USD", "6001", "X", 5))));
            Assert.Equal("SIGN_CODE DataMiss", Faults(Model().AddNew(Line("AP0001", "USD", "6001", "", 5))));
            // Adding to AP0002 throws ODTP_STATUS with the voucher's status C as Refx; after all
            // these refusals the table still holds four lines.
            LogisticException closed = Assert.Throws<LogisticException>(() => Model().AddNew(Line("AP0002", "USD", "6001", "D", 5)));
            Assert.Equal("ODTP_STATUS VoucherClosed C", closed.Name + " " + closed.Logistic + " " + closed.Refx);
            Assert.Equal(4, LineCount());
        }

        private static string Faults(LogisticException exception)
        {
            return exception.Name + " " + exception.Logistic;
        }

        [Fact]
        public void UpdateSavesTheChangesWithTheirAuditOrNamesTheMissingLine()
        {
            UID02203BM model = Model();
            UID02203BE entity = Retrieve(model, "FIRST", new UID02203BE { AP_NO = "AP0001" });
            entity.CCY_CODE = "USD";
            // Changing the currency to USD keeps the retrieved rate, so 20 gives a local amount of
            // 20, and the debit total becomes 490 − 100 + 20 = 410.
            entity.AP_CCY_AMT = 20;
            entity.AP_RMKS = "Paper";
            entity = model.Update(entity);
            Assert.Empty(entity.Exceptions);
            Assert.Equal(20m, entity.AP_DET_AMT);
            Assert.Equal(410m, entity.AP_DR_AMT);

            VContexts row = Rows("SELECT * FROM APRDTLM WHERE AP_DT = 'AP0001-001'").Single();
            Assert.Equal("USD Paper 20 ADMIN ADMIN", row["CCY_CODE"] + " " + row["AP_RMKS"] + " " + decimal.Parse(row["AP_DET_AMT"]) + " " + row["ZCHG_USER"] + " " + row["ZADD_USER"]);
            Assert.NotEqual("", row["ZCHG_DATE"]);

            // A line without AP_DT gives DataMiss, an unknown serial gives DataNotFd, and a line
            // of the closed AP0002 throws.
            Assert.Equal("AP_DT DataMiss", Faults(Model().Update(Line("AP0001", "USD", "6001", "D", 5))));
            UID02203BE unknown = Line("AP0001", "USD", "6001", "D", 5);
            unknown.AP_DT = "AP0001-009";
            Assert.Equal("AP_DT DataNotFd", Faults(Model().Update(unknown)));
            Assert.Throws<LogisticException>(() => Model().Update(Retrieve(Model(), "FIRST", new UID02203BE { AP_NO = "AP0002" })));
        }

        [Fact]
        public void DeleteRemovesTheLineAndTheTotalsFollowOrNamesTheMissingLine()
        {
            // Removing AP0001-002 takes its 390 off the debit: 490 − 390 = 100, so the difference
            // is 100 − 490 = −390.
            UID02203BE entity = Model().Delete(new UID02203BE { AP_NO = "AP0001", AP_DT = "AP0001-002" });
            Assert.Empty(entity.Exceptions);
            Assert.Equal(100m, entity.AP_DR_AMT);
            Assert.Equal(-390m, entity.DIFF_DET_AMT);
            Assert.Empty(Rows("SELECT * FROM APRDTLM WHERE AP_DT = 'AP0001-002'"));

            Assert.Equal("AP_DT DataMiss", Faults(Model().Delete(new UID02203BE { AP_NO = "AP0001" })));
            Assert.Equal("AP_DT DataNotFd", Faults(Model().Delete(new UID02203BE { AP_NO = "AP0001", AP_DT = "AP0001-002" })));
            // The closed voucher's line throws, and the count of three shows that nothing but -002
            // was removed.
            Assert.Throws<LogisticException>(() => Model().Delete(new UID02203BE { AP_NO = "AP0002", AP_DT = "AP0002-001" }));
            Assert.Equal(3, LineCount());
        }

        [Fact]
        public void SearchGivesTheMatchingRowsOfQID02203BWithTheirKeys()
        {
            XEventArgs args = new XEventArgs();
            // Filters come in numbered pairs, T1 with V1 and T2 with V2, each a column and its
            // text; AP_NO AP0001 with "in" in AP_RMKS leaves only AP0001-002.
            args.Top = 10;
            args.Data["T1"] = "AP_NO";
            args.Data["V1"] = "AP0001";
            args.Data["T2"] = "AP_RMKS";
            args.Data["V2"] = "in";
            Wxf rows = Model().Search(args, new UID02203BE()).Wxf;

            Assert.Equal("AP_DT", rows.Columns.First());
            Dictionary<string, object> row = rows.Rows.Single();
            Assert.Equal("Printer ink", row["AP_RMKS"]);
            // PK_DATA holds the row's key in Base64, which Spliter decodes into named parts.
            Spliter key = new Spliter((string)row["PK_DATA"]);
            key.DecodeBase64 = true;
            key.Split();
            Assert.Equal("AP0001-002", key["AP_DT"]);

            // Adds AP0003-001 to -008, so an unfiltered search returns 4 + 8 = 12 rows, fewer than
            // the Top of 20.
            for (int i = 1; i <= 8; i++) Execute("INSERT INTO APRDTLM (AP_DT, AP_NO) VALUES (@p0, 'AP0003')", "AP0003-00" + i);
            args = new XEventArgs();
            args.Top = 20;
            Assert.Equal(12, Model().Search(args, new UID02203BE()).Wxf.Rows.Count);
        }

        [Fact]
        public void AUserWithoutTheRightIsRefusedAndNothingChanges()
        {
            // VIEWER may read, but each change comes back as a fault, not a throw, and the count
            // and AP0001-001's amount of 100 show that nothing was written.
            UID02203BM viewer = Model("VIEWER");
            UID02203BE entity = Retrieve(viewer, "FIRST", new UID02203BE { AP_NO = "AP0001" });
            Assert.Equal("Verified", entity.DATA_STATUS_CODE);
            Assert.Equal("UID02203B NotAddnewRight", Faults(viewer.AddNew(Line("AP0001", "USD", "6001", "D", 5))));
            Assert.Equal("UID02203B NotUpdateRight", Faults(viewer.Update(Retrieve(viewer, "FIRST", new UID02203BE { AP_NO = "AP0001" }))));
            Assert.Equal("UID02203B NotDeleteRight", Faults(viewer.Delete(Retrieve(viewer, "FIRST", new UID02203BE { AP_NO = "AP0001" }))));
            Assert.Equal(4, LineCount());
            Assert.Equal("100", Rows("SELECT AP_DET_AMT FROM APRDTLM WHERE AP_DT = 'AP0001-001'").Single()["AP_DET_AMT"]);

            // NOBODY gets NotAccessRight even for reading and searching.
            UID02203BM stranger = Model("NOBODY");
            Assert.Equal("UID02203B NotAccessRight", Faults(Retrieve(stranger, "FIRST", new UID02203BE { AP_NO = "AP0001" })));
            Assert.Equal("UID02203B NotAccessRight", Faults(stranger.Search(new XEventArgs(), new UID02203BE())));
        }
    }
}
