/*
 * Exercises the report repositories against receipts, dispatches, moves and unused entries that
 * each test saves under its own workspace id. Tests then read the reports and keep only the rows
 * of that workspace. The receipt-based tests share OldAndNewReceipt, which saves one receipt ten
 * days back and one today. The reporting window runs from yesterday to tomorrow, so only today's
 * receipt falls inside it. Other tests can write to the same tables at the same time, so
 * assertions avoid depending on row counts from other workspaces.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using BusinessDTO_ELROLIA;
using DatabaseOperation_ELROLIA.Contract;
using Xunit;

namespace Backend.Tests
{
    /// <summary>The reports of PmsGeneralReportRepository, PmsStockReportRepository and PmsTransactionReportRepository.</summary>
    public class ReportsTests
    {
        /// <summary>
        /// Field initializers run again for each test, because xUnit builds a new class instance
        /// per test method.
        /// </summary>
        private readonly PmsGeneralReportRepository reports = new PmsGeneralReportRepository();
        private readonly PmsProductReceiptRepository receipts = new PmsProductReceiptRepository();
        /// <summary>
        /// From and To are yesterday and tomorrow in two different text formats, so the range
        /// assertions pass only if the report queries read both formats.
        /// </summary>
        private static readonly string From = DateTime.Today.AddDays(-1).ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture);
        private static readonly string To = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd");

        /// <summary>
        /// Keeps only the rows of workspace ws, so rows saved meanwhile by other tests never reach
        /// the assertions. The string cast throws if a row holds a non-text vWorkSpaceId.
        /// </summary>
        private static string[] Column(DataTable t, string name, string ws)
        {
            return t.AsEnumerable().Where(r => (string)r["vWorkSpaceId"] == ws).Select(r => r[name].ToString()).ToArray();
        }

        // A receipt of 3 received ten days ago and one of 4 received now, each keeping 1 retention sample.
        private (string, string, string, string, string) OldAndNewReceipt(string docType)
        {
            // The workspace id becomes the key that Column later filters every report on.
            string ws = Db.NewId("WS-");
            var (product, batch) = Receipt.ProductAndBatch(ws);
            // Only the old header gets a receipt date set through the lambda, ten days before
            // today, which puts it outside the From to To window. The now header keeps the default
            // date.
            string old = Receipt.Header(ws, docType, h => h.dReceiptDate = DateTime.Today.AddDays(-10).ToString("yyyy-MM-dd")), now = Receipt.Header(ws, docType);
            // Pairs each header with its quantity: the old receipt with 3 and the current one with
            // 4.
            foreach (var (txn, qty) in new[] { (old, "3"), (now, "4") })
            {
                PmsStudyProductReceiptDTO line = Receipt.Line(ws, txn, product, batch, docType, qty, "5");
                line.iRetentionQty = "1";
                // Storage area A1 is the value that the retention report later filters against.
                // Asking for A2 then returns no rows.
                line.vStorageArea = "A1";
                receipts.InsertDataPmsStudyProductDetails(line);
            }
            return (ws, product, batch, old, now);
        }

        [Fact]
        public void ReceiptAndRetentionReportsListTheReceiptsSavedInsideTheRange()
        {
            var (ws, product, batch, old, now) = OldAndNewReceipt("ZRCP");
            // A dispatch of 2 (cAddSub "S") in the same batch shows that the receipt report skips
            // stock going out, not just stock outside the dates.
            PmsStudyProductReceiptDTO dispatch = Receipt.Line(ws, Receipt.Header(ws, "ZSTN"), product, batch, "ZSTN", "2", "5");
            dispatch.cAddSub = "S";
            receipts.InsertDataPmsStudyProductDetails(dispatch);
            var ask = new GeneralReportDTO { vWorkSpaceId = ws, nProductNo = product, nBatchNo = batch, dFromDate = From, dTodate = To };

            // Within yesterday to tomorrow, the receipt ten days back drops out and the dispatch
            // is not a receipt, so only today's transaction remains.
            Assert.Equal(new[] { now }, Column(reports.GetStockReceiptReportDetail(ask), "nTransactionNo", ws));
            // Blank dates leave the range open; another batch lists nothing.
            Assert.Equal(new[] { old, now }, Column(reports.GetStockReceiptReportDetail(new GeneralReportDTO { vWorkSpaceId = ws }), "nTransactionNo", ws));
            // Appending "0" gives a batch number that has no lines in this workspace.
            Assert.Empty(reports.GetStockReceiptReportDetail(new GeneralReportDTO { vWorkSpaceId = ws, nBatchNo = batch + "0" }).Rows);

            // The retention date is set directly on the batch row, because the report reads it
            // from the batch master and not from the receipt line.
            Db.Query("UPDATE StudyProductBatchMst SET dRetentionDate = '30-Jun-2028' WHERE nStudyProductBatchNo = " + batch);
            ask.dRetentionFromDate = "2028-06-01";
            // The retention window ends exactly on the batch's retention date, so an inclusive
            // upper bound is needed for the row to appear.
            ask.dRetentionToDate = "2028-06-30";
            // The receipt dates still apply, so the old receipt stays excluded even though it
            // shares the batch's retention date.
            Assert.Equal(new[] { now }, Column(reports.RetentionReportRepository(ask), "nTransactionNo", ws));
            ask.nStorageArea = "A2";
            Assert.Empty(reports.RetentionReportRepository(ask).Rows);
            // The storage area is cleared so that the next empty result comes from the date bound
            // alone.
            ask.nStorageArea = "";
            // Moving the upper bound back by one day puts the retention date just outside the
            // range, so the report is empty.
            ask.dRetentionToDate = "2028-06-29";
            Assert.Empty(reports.RetentionReportRepository(ask).Rows);
        }

        [Fact]
        public void MovementAndTransactionReportsListTheLinesSavedInsideTheRange()
        {
            string doc = Db.NewId("D");
            // Two document types are inserted: an active one ('N') and a deleted one ('D'). The
            // deleted one checks that the document type master filters on status.
            Db.Query("INSERT INTO DocTypeMst (vDocTypeCode, vDocTypeName, cStatusIndi) VALUES ('" + doc + "', 'Receipt " + doc + "', 'N'), ('" + doc + "X', 'Gone', 'D')");
            var (ws, _, _, old, now) = OldAndNewReceipt(doc);

            // The repository is called with no filter, so the check relies on the unique codes
            // rather than on the row count.
            var codes = new PmsTransactionReportRepository().GetTransactionDataMasterRepository().AsEnumerable().Select(r => (string)r["vDocTypeCode"]).ToList();
            Assert.Contains(doc, codes);
            Assert.DoesNotContain(doc + "X", codes);
            // No workspace filter is passed here, only dates, so Column is what narrows the result
            // to this test.
            DataTable lines = new PmsTransactionReportRepository().ProductTransactionDataRepository(new PmsTransaction { dFromDate = From, dTodate = To });
            Assert.Equal(new[] { now }, Column(lines, "nTransactionNo", ws));
            // The document type name is joined in from DocTypeMst by code, which is why the test
            // inserted its own type first.
            Assert.Equal(new[] { "Receipt " + doc }, Column(lines, "vDocTypeName", ws));

            Assert.Equal(new[] { now }, Column(reports.ProductReceiptReportRepository(new GeneralReportDTO { dFromDate = From, dTodate = To, TranIndi = "P" }), "nTransactionNo", ws));
            // The same receipts with TranIndi "K" give nothing for this workspace, so the
            // indicator selects which kind of transaction is listed.
            Assert.Empty(Column(reports.ProductReceiptReportRepository(new GeneralReportDTO { dFromDate = From, dTodate = To, TranIndi = "K" }), "nTransactionNo", ws));
        }

        [Fact]
        public void StockAndAccountabilityReportsFollowTheStockMoves()
        {
            string ws = Db.NewId("WS-");
            var (product, batch) = Receipt.ProductAndBatch(ws);
            // A receipt of 10 into location 5 starts the stock.
            receipts.InsertDataPmsStudyProductDetails(Receipt.Line(ws, Receipt.Header(ws, "ZRCP"), product, batch, "ZRCP", "10", "5"));
            PmsStudyProductReceiptDTO move = Receipt.Line(ws, Receipt.Header(ws, "ZIST"), product, batch, "ZIST", "3", "5");
            // Moving 3 to location 6 splits the stock across two locations without changing the
            // total.
            move.nToStorageLocationNo = "6";
            receipts.InsertDataPmsStudyProductDetails(move);
            PmsStudyProductReceiptDTO dispatch = Receipt.Line(ws, Receipt.Header(ws, "ZSTN"), product, batch, "ZSTN", "4", "5");
            dispatch.cAddSub = "S";
            receipts.InsertDataPmsStudyProductDetails(dispatch);
            // Two unused units are recorded against the same batch through the unused-IMP
            // repository.
            new PmsUnUsedIMPRepository().InsertPMSUnsedIMPRepository(new PmsUnUsedIMPDTO { vWorkSpaceID = ws, nProductNo = product, nStudyProductBatchNo = batch, iUnUsedQty = "2" });

            DataTable stock = reports.GetStockReportDetail(new GeneralReportDTO { vWorkSpaceId = ws, nProductNo = product });
            // Trace: location 5 holds 10 - 3 moved - 4 dispatched = 3, and location 6 holds the 3
            // moved. The 2 unused units do not reduce salable stock.
            Assert.Equal(new[] { "5:3", "6:3" }, stock.AsEnumerable().Select(r => r["nStorageLocationNo"] + ":" + r["iSalableClStockQty"]));
            DataTable sameStock = new PmsStockReportRepository().GetStockReportDetail(new PmsStockReportDTO { vWorkSpaceId = ws, nBatchNo = batch, dFromDate = From, dTodate = To });
            Assert.Equal(2, sameStock.Rows.Count);
            // An end date of yesterday lies before everything saved today, so the stock report is
            // empty.
            Assert.Empty(new PmsStockReportRepository().GetStockReportDetail(new PmsStockReportDTO { vWorkSpaceId = ws, dTodate = From }).Rows);
            Assert.Empty(reports.GetStockReportDetail(new GeneralReportDTO { vWorkSpaceId = ws, nProductNo = product + "0" }).Rows);

            DataRow account = Assert.Single(reports.GetAccountabilityReportRepository(new GeneralReportDTO { vWorkSpaceId = ws }).AsEnumerable());
            // Received 10 and issued 4 give a balance of 6. The move counts as neither, and the 2
            // unused units are reported alongside without being subtracted.
            Assert.Equal(new[] { 10, 4, 6, 2 }, new[] { "iReceivedQty", "iIssuedQty", "iBalanceQty", "iUnUsedQty" }.Select(c => Convert.ToInt32(account[c])));
        }

        [Fact]
        public void WeeklyPendingKitsAreTheOpenVisitsWithoutADispensedKit()
        {
            string ws = Db.NewId("WS-"), subject = "S-" + ws;
            // DATAMODE "1" saves a new subject in workspace ws.
            new PmsRecordSaveRepository().Save_SubjectMaster(new PMSRandomizationDTO { vWorkSpaceId = ws, vSubjectID = subject, vSiteNo = "IN-1", iModifyBy = "5", cStatusIndi = "N", DATAMODE = "1" });
            // With cIsAllowNextVisit "Y", this call opens the subject's next visit, which the
            // report then shows as Visit 1.
            new PmsRecordFetchRepository().Proc_GetNextVisitName(new PMSRandomizationDTO { vWorkSpaceId = ws, vSubjectID = subject, vRandomizationNo = "R01", cIsAllowNextVisit = "Y" });

            // One open visit with no kit gives one row with a pending count of 1.
            DataRow pending = Assert.Single(reports.Proc_WeeklyPendingVisitWiseKit(new KiTypeDTO { vWorkSpaceId = ws }).AsEnumerable());
            Assert.Equal("Visit 1", pending["vVisit"]);
            Assert.Equal(1, Convert.ToInt32(pending["iPendingKit"]));

            new PmsRecordSaveRepository().Save_StudyProductKitDispensingDtl(new List<StudyProductKitCreationDTO> { new StudyProductKitCreationDTO
                { vWorkSpaceID = ws, vKitNo = "K1", vSubjectID = subject, vRandomizationNo = "R01", vVisit = "Visit 1", iModifyBy = "1" } });
            // Dispensing kit K1 for the same subject and visit clears the pending row.
            Assert.Empty(reports.Proc_WeeklyPendingVisitWiseKit(new KiTypeDTO { vWorkSpaceId = ws }).Rows);
        }

        [Fact]
        public void StorageAreasAreThoseOfTheFirstQuarantineOrPrimeType()
        {
            string loc = Db.NewId("LC-");
            new PmsStorageTypeRepository().InsertStorageTypeRepo(new PmsStorageTypeDTO { vLocationCode = loc, vStorageType = "Prime", iModifyBy = "1", cStatusIndi = "N", DATAOPMODE = "1" });
            // The new type's id is read back through the location code, since the insert does not
            // return it.
            string type = new PmsStorageTypeRepository().GetStroageTypeRepo(loc).Rows[0]["nStorageTypeID"].ToString();
            new PmsStorageAreaRepository().InsertEditStorageAreaRepo(new PmsStorageAreaDTO { nStorageLocationNo = "1", nStorageTypeId = type, vStorageAreaName = "Shelf", vLocationCode = loc, DATAOPMODE = "1" });

            // Other tests add storage types meanwhile: the first type is read just before and just after.
            Func<string> first = () => Receipt.Scalar("SELECT nStorageTypeId FROM StorageTypeMst WHERE vStorageType IN ('Quarantine','Prime') AND cStatusIndi <> 'D' ORDER BY nStorageTypeId LIMIT 1");
            string before = first();
            DataTable areas = reports.GetStorageAreaDataMasterRepository();
            // The first matching type may change between the two reads, so either value is
            // accepted for each area row.
            var expected = new[] { before, first() };
            Assert.All(areas.AsEnumerable(), r => Assert.Contains(r["nStorageTypeId"].ToString(), expected));
        }
    }
}
