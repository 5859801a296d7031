/*
 * Drives the screen end to end through Page, one xUnit fact per job. Most facts start from Start,
 * then click toolbar buttons, pick grid rows or post raw events. They assert on scraped fields,
 * the grid, the buttons and the markup, and, for writes, on rows read back through Rows. The
 * expected values assume voucher AP0001 starts with the three lines listed in the first fact.
 */
using System.Linq;
using Xunit;

namespace UID02203B.Tests
{
    /// <summary>One test a job of the screen, through UID02203BUI as the host drives it.</summary>
    public class ScreenTests : DbTest
    {
        /// <summary>
        /// ADMIN is the block the rights test swaps for VIEWER; XAP_NO picks the voucher;
        /// RETRIEVE:FIRST in VIEW opens on the first line.
        /// </summary>
        private const string Start = "ZZLiveBlock=ADMIN&UID02203A.XAP_NO=AP0001&ZZEventArgs=RETRIEVE:FIRST&ZZEventStatus=VIEW";

        /// <summary>
        /// Counts the voucher's lines, to show that a refused save wrote nothing.
        /// </summary>
        private int LineCount()
        {
            return Rows("SELECT * FROM APRDTLM WHERE AP_NO = 'AP0001'").Count;
        }

        [Fact]
        public void ThePageShowsTheFormToolbarLookupAndTheVoucherLines()
        {
            Page page = Page.Get(Start);
            Assert.Contains("<td>Exchange Rate</td>", page.Html);
            Assert.Equal("AP0001 AP0001-001 HKD Office Expenses 490", string.Join(" ", new[] { "Txt_APRDTLM_AP_NO", "Txt_APRDTLM_AP_DT", "Txt_APRDTLM_CCY_CODE", "Txt_VARIABLE_ACC_NAME01", "Txt_VARIABLE_AP_DR_AMT" }.Select(name => page[name])));
            Assert.False(page.Editable("Txt_APRDTLM_CCY_CODE"));
            Assert.Equal(new[] { "First", "Prev", "Next", "Last", "New", "Edit", "Delete", "Lookup" }, page.Buttons());
            Assert.Equal("ZZLOOKUP_ANY_COLUMN", page["Txt_Quick_Field"]);
            Assert.Equal(new[] { ">AP0001-001 1 HKD 6001 D 100 100 Stationery", "AP0001-002 2 USD 6001 D 50 390 Printer ink", "AP0001-003 3 HKD 2001 C 490 490 Payable to supplier" }, page.Grid());
        }

        [Fact]
        public void TheToolbarBrowsesTheLinesAndShowsTheEnds()
        {
            Page page = Page.Get(Start).Click("Next");
            Assert.Equal("AP0001-002", page["Txt_APRDTLM_AP_DT"]);
            Assert.StartsWith(">AP0001-002", page.Grid()[1]);
            // Next on the last line stays on AP0001-003 and marks the key as at end of data.
            page = page.Click("Last").Click("Next");
            Assert.Equal("AP0001-003", page["Txt_APRDTLM_AP_DT"]);
            Assert.Contains("AP_DT DataEOF DataEOF", page.Html);
            page = page.Click("First").Click("Prev");
            Assert.Equal("AP0001-001", page["Txt_APRDTLM_AP_DT"]);
            Assert.Contains("AP_DT DataBOF DataBOF", page.Html);
        }

        [Fact]
        public void LookupShowsTheFirstMatchAndTheGridOnlyTheMatches()
        {
            Page page = Page.Get(Start).Click("Lookup", "Txt_Quick_Lookup", "ink");
            Assert.Equal("AP0001-002", page["Txt_APRDTLM_AP_DT"]);
            Assert.Equal(new[] { ">AP0001-002 2 USD 6001 D 50 390 Printer ink" }, page.Grid());

            page = page.Click("Lookup", "Txt_Quick_Field", "APRDTLM.ACC_CODE", "Txt_Quick_Lookup", "6001");
            Assert.Equal("AP0001-001", page["Txt_APRDTLM_AP_DT"]);
            Assert.Equal(2, page.Grid().Count);
        }

        [Fact]
        public void AClickOnAGridRowShowsThatLine()
        {
            // Pick is zero-based, so 2 is the third line, whose account 2001 is named Accounts
            // Payable.
            Page page = Page.Get(Start).Pick(2);
            Assert.Equal("AP0001-003", page["Txt_APRDTLM_AP_DT"]);
            Assert.Equal("Accounts Payable", page["Txt_VARIABLE_ACC_NAME01"]);
            Assert.StartsWith(">", page.Grid()[2]);
        }

        [Fact]
        public void ActiveTabBringsBackTheLookupColumnAndStage()
        {
            // ZZEventStage goes in as a typed change; "supp" in the remarks matches only "Payable
            // to supplier".
            Page page = Page.Get(Start).Click("Lookup", "Txt_Quick_Field", "APRDTLM.AP_RMKS", "Txt_Quick_Lookup", "supp", "ZZEventStage", "S2");
            // The lookup fields are posted empty, so the values asserted next must come from the
            // screen and not from this request.
            page = page.Post("RETRIEVE:ACTIVETAB", "VIEW", "", false, "Txt_Quick_Lookup", "", "Txt_Quick_Field", "");
            Assert.Equal("supp", page["Txt_Quick_Lookup"]);
            Assert.Equal("APRDTLM.AP_RMKS", page["Txt_Quick_Field"]);
            Assert.Equal("S2", page["ZZVIEW_STAGEU_CODE"]);
            Assert.Equal("AP0001-003", page["Txt_APRDTLM_AP_DT"]);
            Assert.Single(page.Grid());

            // Here the field is posted empty; after ACTIVETAB it reads ZZLOOKUP_ANY_COLUMN and the
            // grid keeps all three lines.
            page = Page.Get(Start).Post("RETRIEVE:LOOKUP", "VIEW", "", false, "Txt_Quick_Field", "", "Txt_Quick_Lookup", "ink");
            page = page.Post("RETRIEVE:ACTIVETAB", "VIEW", "", false, "Txt_Quick_Lookup", "", "Txt_Quick_Field", "");
            Assert.Equal("ink", page["Txt_Quick_Lookup"]);
            Assert.Equal("ZZLOOKUP_ANY_COLUMN", page["Txt_Quick_Field"]);
            Assert.Equal(3, page.Grid().Count);
        }

        [Fact]
        public void NewShowsTheDefaultsAndSaveAddsTheLineOrShowsWhyNot()
        {
            Page page = Page.Get(Start).Click("New");
            Assert.Equal("AP0001  HKD 1 490", string.Join(" ", new[] { "Txt_APRDTLM_AP_NO", "Txt_APRDTLM_AP_DT", "Txt_APRDTLM_CCY_CODE", "Txt_APRDTLM_XCHG_RATE", "Txt_VARIABLE_AP_CR_AMT" }.Select(name => page[name])));
            Assert.True(page.Editable("Txt_APRDTLM_CCY_CODE"));
            Assert.Equal(new[] { "Save", "Cancel", "Lookup" }, page.Buttons());

            // A zero amount is refused as missing, the page stays in ADDNEW and no row is added.
            Page refused = page.Click("Save", "Txt_APRDTLM_ACC_CODE", "6001", "Txt_APRDTLM_SIGN_CODE", "D", "Txt_APRDTLM_AP_CCY_AMT", "0");
            Assert.Contains("AP_CCY_AMT DataMiss Validate", refused.Html);
            Assert.Equal("ADDNEW", refused["ZZVIEW_STATUS_CODE"]);
            Assert.Equal(3, LineCount());

            // Saves from the fresh New page, not from the refused one. 25 HKD at rate 1 is 25
            // local, so the debit total becomes 490 + 25 = 515, and the line is numbered 004 with
            // an empty remark.
            page = page.Click("Save", "Txt_APRDTLM_ACC_CODE", "6001", "Txt_APRDTLM_SIGN_CODE", "D", "Txt_APRDTLM_AP_CCY_AMT", "25");
            Assert.Equal("AP0001-004", page["Txt_APRDTLM_AP_DT"]);
            Assert.Equal("515", page["Txt_VARIABLE_AP_DR_AMT"]);
            Assert.Equal(">AP0001-004 4 HKD 6001 D 25 25 ", page.Grid().Last());
            Assert.Equal(4, LineCount());
        }

        [Fact]
        public void EditAndSaveChangeTheLineItsLocalAmountAndTheTotals()
        {
            Page page = Page.Get(Start).Click("Next").Click("Edit");
            Assert.True(page.Editable("Txt_APRDTLM_AP_CCY_AMT"));
            Assert.False(page.Editable("Txt_APRDTLM_AP_NO"));
            // This is decimal.MaxValue; the page must report OverflowException and stay in UPDATE.
            Page refused = page.Click("Save", "Txt_APRDTLM_AP_CCY_AMT", "79228162514264337593543950335");
            Assert.Contains("UID02203B OverflowException", refused.Html);
            Assert.Equal("UPDATE", refused["ZZVIEW_STATUS_CODE"]);
            page = page.Click("Save", "Txt_APRDTLM_AP_CCY_AMT", "60");
            // Parsed as decimals, so a value written with a scale such as 468.00 still compares
            // equal.
            Assert.Equal(468m, decimal.Parse(page["Txt_APRDTLM_AP_DET_AMT"]));
            Assert.Equal(568m, decimal.Parse(page["Txt_VARIABLE_AP_DR_AMT"]));
            Assert.Equal("VIEW", page["ZZVIEW_STATUS_CODE"]);
            Assert.Equal(468m, decimal.Parse(Rows("SELECT AP_DET_AMT FROM APRDTLM WHERE AP_DT = 'AP0001-002'").Single()["AP_DET_AMT"]));
        }

        [Fact]
        public void DeleteRemovesTheLineAndShowsTheNext()
        {
            Page page = Page.Get(Start).Click("Next").Click("Delete");
            Assert.Empty(Rows("SELECT * FROM APRDTLM WHERE AP_DT = 'AP0001-002'"));
            Assert.Equal("AP0001-003", page["Txt_APRDTLM_AP_DT"]);
            Assert.Equal(new[] { "AP0001-001 1 HKD 6001 D 100 100 Stationery", ">AP0001-003 3 HKD 2001 C 490 490 Payable to supplier" }, page.Grid());
        }

        [Fact]
        public void CancelLeavesAddNew()
        {
            Page page = Page.Get(Start).Click("New").Click("Cancel");
            Assert.Equal("VIEW", page["ZZVIEW_STATUS_CODE"]);
            Assert.Equal("AP0001-001", page["Txt_APRDTLM_AP_DT"]);
            Assert.Contains("Edit", page.Buttons());
        }

        [Fact]
        public void AUserDefinedEventReachesOnUserDefAndTheViewStatusFollows()
        {
            // PRINT:VOUCHER is posted with status UPDATE; the page keeps that status, so the
            // remarks become editable on the same line.
            Page page = Page.Get(Start).Post("PRINT:VOUCHER", "UPDATE", "", false);
            Assert.Equal("UPDATE", page["ZZVIEW_STATUS_CODE"]);
            Assert.Equal("AP0001-001", page["Txt_APRDTLM_AP_DT"]);
            Assert.True(page.Editable("Txt_APRDTLM_AP_RMKS"));
        }

        [Fact]
        public void AViewerIsRefusedSaveAndDeleteAndNothingChanges()
        {
            Page page = Page.Get(Start.Replace("ADMIN", "VIEWER"));
            // Each refused action branches off the same viewer page.
            Assert.Contains("UID02203B NotDeleteRight", page.Click("Delete").Html);
            Assert.Contains("UID02203B NotUpdateRight", page.Click("Edit").Click("Save", "Txt_APRDTLM_AP_CCY_AMT", "60").Html);
            Assert.Contains("UID02203B NotAddnewRight", page.Click("New").Click("Save", "Txt_APRDTLM_ACC_CODE", "6001", "Txt_APRDTLM_SIGN_CODE", "D", "Txt_APRDTLM_AP_CCY_AMT", "5").Html);
            Assert.Equal(3, LineCount());
            Assert.Equal("100", Rows("SELECT AP_DET_AMT FROM APRDTLM WHERE AP_DT = 'AP0001-001'").Single()["AP_DET_AMT"]);
        }

        [Fact]
        public void UserDefinedFieldsShowAsFieldsOfTheirKind()
        {
            // Defines four user fields of kinds L, N, D and C; the assertions expect a check box,
            // a number, a date and a text input. The REF row refers to lbl_AP_RMKS, and its
            // caption is expected to show as Remarks rather than Ref.
            Execute("INSERT INTO ZZCDF VALUES ('UID02203B', 'PAID', 'L', 'Paid', '', 1, 0, 'ADDNEW,UPDATE', 'YES', 1),"
                + " ('UID02203B', 'WEIGHT', 'N', 'Weight', '', 10, 2, 'ADDNEW,UPDATE', 'YES', 2),"
                + " ('UID02203B', 'DUE', 'D', 'Due', '', 10, 0, 'ADDNEW,UPDATE', 'YES', 3),"
                + " ('UID02203B', 'REF', 'C', 'Ref', 'lbl_AP_RMKS', 10, 0, 'ADDNEW,UPDATE', 'NO', 4)");
            string html = Page.Get(Start).Html;
            Assert.Contains("<td>Paid</td><td colspan=\"1\"><input type=\"checkbox\" name=\"Txt_CDF_PAID\"", html);
            Assert.Contains("<td>Weight</td><td colspan=\"1\"><input type=\"number\" name=\"Txt_CDF_WEIGHT\"", html);
            Assert.Contains("<td>Due</td><td colspan=\"1\"><input type=\"date\" name=\"Txt_CDF_DUE\"", html);
            Assert.Contains("<td>Remarks</td><td colspan=\"1\"><input type=\"text\" name=\"Txt_CDF_REF\"", html);
        }
    }
}
