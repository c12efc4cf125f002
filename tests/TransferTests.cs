/*
 * Tests the stock bookkeeping of receipts, inter-storage transfers, dispatches, quality movements
 * and unused-IMP returns against a live database. Each test makes its own workspace id and uses
 * the Receipt helpers to set up the product, batch, storage types and transaction headers. Detail
 * lines are then written through InsertDataPmsStudyProductDetails, with a document type code that
 * picks the kind of movement. CheckAvailableStock serves as the running balance that each step is
 * checked against.
 */
using System.Data;
using System.Linq;
using BusinessDTO_ELROLIA;
using DatabaseOperation_ELROLIA.Contract;
using Xunit;

namespace Backend.Tests
{
    public class TransferTests
    {
        private readonly PmsProductReceiptRepository receipts = new PmsProductReceiptRepository();
        private readonly PmsProductInterStorageTransferRepository transfers = new PmsProductInterStorageTransferRepository();

        /// <summary>
        /// Returns the stock of one product batch at one storage location as a string; an empty
        /// location gives the total over all locations, as in 4 + 3 = 7 in the transfer test.
        /// </summary>
        private string Available(string ws, string product, string batch, string location)
        {
            return transfers.CheckAvailableStock(new PmsStudyProductReceiptDTO { vWorkSpaceId = ws, nProductNo = product, nStudyProductBatchNo = batch, nStorageLocationNo = location });
        }

        [Fact]
        public void StockReceivedEditedMovedAndCancelledIsSeenByCheckAvailableStock()
        {
            string ws = Db.NewId("WS-");
            var (product, batch) = Receipt.ProductAndBatch(ws);
            string quarantine = Receipt.StorageType("Quarantine", ws);
            string prime = Receipt.StorageType("Prime", ws);

            string txn = Receipt.Header(ws, "ZRCP");
            PmsStudyProductReceiptDTO line = Receipt.Line(ws, txn, product, batch, "ZRCP", "10", quarantine);
            // With no mode set the line is inserted, and the call returns the new detail number
            // that later edits and cancels refer to.
            string dtl = receipts.InsertDataPmsStudyProductDetails(line);
            Assert.Equal("10", Available(ws, product, batch, quarantine));
            // Resending the line with DataOPMode "2" and its detail number edits it in place: the
            // same number comes back, and the balance becomes 7, not 10 + 7.
            line.DataOPMode = "2";
            line.nTransactionDtlNo = dtl;
            line.iReceivedQty = "7";
            Assert.Equal(dtl, receipts.InsertDataPmsStudyProductDetails(line));
            Assert.Equal("7", Available(ws, product, batch, quarantine));

            // A ZIST line of 3 from quarantine to prime leaves quarantine at 7 − 3 = 4 and prime
            // at 3, while the all-locations total stays 7.
            string move = Receipt.Header(ws, "ZIST");
            PmsStudyProductReceiptDTO transfer = Receipt.Line(ws, move, product, batch, "ZIST", "3", quarantine);
            transfer.nToStorageLocationNo = prime;
            string moveDtl = receipts.InsertDataPmsStudyProductDetails(transfer);
            Assert.Equal("4", Available(ws, product, batch, quarantine));
            Assert.Equal("3", Available(ws, product, batch, prime));
            Assert.Equal("7", Available(ws, product, batch, ""));

            // The transfer list holds just this line, and the print query gives the destination as
            // its storage type name.
            DataRow listed = transfers.GetProductInterStorageTransferDataRepository(new ProjectDetailDTO { vWorkSpaceId = ws, vDocTypeCode = "ZIST" }).Rows.Cast<DataRow>().Single();
            Assert.Equal(moveDtl, listed["nTransactionDtlNo"].ToString());
            Assert.Equal("Prime", transfers.PrintProductInterStorageTransferDataRepository(new PrintDTO { vWorkSpaceId = ws, vDocTypeCode = "ZIST" }).Rows[0]["vToStorageType"]);

            // Mode 3 with the detail number cancels the transfer: the 3 return to quarantine,
            // giving 7, and the line leaves the list.
            transfer.DataOPMode = "3";
            transfer.nTransactionDtlNo = moveDtl;
            receipts.InsertDataPmsStudyProductDetails(transfer);
            Assert.Equal("7", Available(ws, product, batch, quarantine));
            Assert.Empty(transfers.GetProductInterStorageTransferDataRepository(new ProjectDetailDTO { vWorkSpaceId = ws, vDocTypeCode = "ZIST" }).Rows);
        }

        [Fact]
        public void DispatchIsReadBackForItsDestination()
        {
            string ws = Db.NewId("WS-");
            string to = Db.NewId("WS-");
            // INSERT IGNORE leaves an existing ZSTN row as it is, so this seeding does not fail
            // when the type is already there.
            Db.Query("INSERT INTO WorkSpaceMst (vWorkSpaceId) VALUES ('" + ws + "'), ('" + to + "')");
            Db.Query("INSERT IGNORE INTO DocTypeMst (vDocTypeCode, vDocTypeName, cStatusIndi) VALUES ('ZSTN', 'Stock transfer note', 'N')");
            var (product, batch) = Receipt.ProductAndBatch(ws);
            var dispatch = new PmsProductDispatchRepository();
            Assert.Contains(dispatch.GetDocTypeRepository().Rows.Cast<DataRow>(), r => (string)r["vDocTypeCode"] == "ZSTN");
            // The header's send-to is set to "Site A" through the callback, and the line targets
            // workspace `to` with cAddSub "S"; the listing below filters on both.
            PmsStudyProductReceiptDTO line = Receipt.Line(ws, Receipt.Header(ws, "ZSTN", h => h.vSendTo = "Site A"), product, batch, "ZSTN", "5", "1");
            line.vToWorkSpaceId = to;
            line.cAddSub = "S";
            string dtl = receipts.InsertDataPmsStudyProductDetails(line);

            // The real destination and Site A together find the line, while a different
            // destination workspace or a different send-to each give nothing, so both fields
            // filter.
            DataRow listed = dispatch.GetProductDispatchData(new ProjectDispatchDTO { vWorkSpaceId = ws, vDocTypeCode = "ZSTN", vToWorkSpaceId = to, cTransferIndi = "", vSendTo = "Site A" }).Rows.Cast<DataRow>().Single();
            Assert.Equal(dtl, listed["nTransactionDtlNo"].ToString());
            Assert.Empty(dispatch.GetProductDispatchData(new ProjectDispatchDTO { vWorkSpaceId = ws, vDocTypeCode = "ZSTN", vToWorkSpaceId = "WS-other" }).Rows);
            Assert.Empty(dispatch.GetProductDispatchData(new ProjectDispatchDTO { vWorkSpaceId = ws, vDocTypeCode = "ZSTN", vSendTo = "Site B" }).Rows);
            DataTable destinations = dispatch.GetToProjectNoRepository(new ProjectDispatchDTO { vWorkSpaceId = ws, vToWorkSpaceId = to }).Tables[0];
            Assert.Equal(to, destinations.Rows.Cast<DataRow>().Single()["vWorkSpaceId"]);
        }

        [Fact]
        public void QualityCheckWaitsForQAThenListsTheMovement()
        {
            string ws = Db.NewId("WS-");
            var (product, batch) = Receipt.ProductAndBatch(ws);
            string quarantine = Receipt.StorageType("Quarantine", ws);
            string prime = Receipt.StorageType("Prime", ws);
            Receipt.StorageType("Retention", ws);
            var qc = new PmsQualityCheckRepository();
            var ask = new PmsStudyProductReceiptDTO { vWorkSpaceId = ws, nProductNo = product, nStudyProductBatchNo = batch, vDocTypeCode = "ZQM" };
            // The QA check answers "error" both before any receipt and after an unreviewed one;
            // marking the detail with cIsQAReview "Y" in mode 2 turns it to "success".
            Assert.Equal("error", qc.CheckIsQAReviewDone(ask));

            string txn = Receipt.Header(ws, "ZRCP");
            string dtl = receipts.InsertDataPmsStudyProductDetails(Receipt.Line(ws, txn, product, batch, "ZRCP", "6", quarantine));
            Assert.Equal("error", qc.CheckIsQAReviewDone(ask));
            receipts.InsertPmsProductReceiptDtlQA(new ProductReceiptSelectioNData { nTransactionNo = txn, nTransactionDtlNo = dtl, cIsQAReview = "Y", DataopMode = "2" });
            Assert.Equal("success", qc.CheckIsQAReviewDone(ask));
            Assert.Equal("Tablet", qc.GetUnitDetailRepository(ask));

            // Destinations from quarantine: the location's other types, never a quarantine one.
            var destinations = transfers.ToStorageLocationMaster(quarantine, ws).Rows.Cast<DataRow>().Select(r => (string)r["vStorageType"]).ToList();
            // Prime and Retention come back in that order.
            Assert.Equal(new[] { "Prime", "Retention" }, destinations);
            PmsStudyProductReceiptDTO movement = Receipt.Line(ws, Receipt.Header(ws, "ZQM"), product, batch, "ZQM", "6", quarantine);
            movement.nToStorageLocationNo = prime;
            // A ZQM movement of all 6 units to prime is listed once under ZQM and leaves 6 at
            // prime.
            string moved = receipts.InsertDataPmsStudyProductDetails(movement);
            DataRow listed = qc.GetQualityMovementDataRepository(new ProjectDetailDTO { vWorkSpaceId = ws, vDocTypeCode = "ZQM" }).Rows.Cast<DataRow>().Single();
            Assert.Equal(moved, listed["nTransactionDtlNo"].ToString());
            Assert.Equal("6", Available(ws, product, batch, prime));
            // The movement, not a receipt, leaves the QA-approved batch approved.
            Assert.Equal("success", qc.CheckIsQAReviewDone(ask));
        }

        [Fact]
        public void UnusedIMPEntryIsReadBackWithItsDefaults()
        {
            string ws = Db.NewId("WS-");
            var (product, batch) = Receipt.ProductAndBatch(ws);
            var unused = new PmsUnUsedIMPRepository();

            // One unused-IMP entry of quantity 2 for subject S-01, modified by user 7; the
            // dashboard for user 7 returns it.
            unused.InsertPMSUnsedIMPRepository(new PmsUnUsedIMPDTO { vWorkSpaceID = ws, nProductNo = product, nStudyProductBatchNo = batch, iUnUsedQty = "2", vSubjectNo = "S-01", iModifyBy = "7" });

            DataRow row = unused.UnUsedIMPDetailsRepository(new PmsUnusedIMPDashboard { vWorkSpaceID = ws, iUserID = "7" }).Rows.Cast<DataRow>().Single();
            // The quantity comes back as an int, not a string, the lot number is "LOT-" plus the
            // workspace id, and the storage area reads "0" when none was given.
            Assert.Equal(2, row["iUnUsedQty"]);
            Assert.Equal("S-01", row["vSubjectNo"]);
            Assert.Equal("LOT-" + ws, row["vBatchLotNo"]);
            Assert.Equal("0", row["vStorageArea"]);
        }
    }
}
