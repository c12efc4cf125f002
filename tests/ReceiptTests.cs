/*
 * Shared set-up and tests for the product receipt flow. Receipt writes products, batches and
 * storage types straight into the tables, saves receipt headers through
 * PmsProductReceiptRepository, and builds detail lines for the tests to save. A header's returned
 * transaction number becomes each line's nTransactionNo. ReceiptTests saves lines and reads them
 * back through the list, selection, archive, audit, review, document, lookup and workflow-rights
 * methods, asserting on stored columns and the "success"/"error" answers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BusinessDTO_ELROLIA;
using DatabaseOperation_ELROLIA.Contract;
using Xunit;

namespace Backend.Tests
{
    /// <summary>Set-up shared by the receipt and transfer tests.</summary>
    internal static class Receipt
    {
        public static string Scalar(string sql)
        {
            // Takes the first column of the first row as a string. Paired with SELECT
            // LAST_INSERT_ID() after an insert, this yields the new row's id, and the query must
            // return at least one row.
            return Convert.ToString(Db.Query(sql).Rows[0][0]);
        }

        public static (string, string) ProductAndBatch(string ws)
        {
            string product = Scalar("INSERT INTO StudyProductMst (vWorkSpaceId, vProductName, cStatusIndi) VALUES ('" + ws + "', 'Tablet " + ws + "', 'N'); SELECT LAST_INSERT_ID();");
            // The batch needs the product's new id. Its expiry of 2027-06-30 is the date the
            // expiry lookup test expects back.
            string batch = Scalar("INSERT INTO StudyProductBatchMst (vWorkSpaceId, nProductNo, vBatchLotNo, dExpDate, cStatusIndi) VALUES ('" + ws + "', " + product + ", 'LOT-" + ws + "', '2027-06-30', 'N'); SELECT LAST_INSERT_ID();");
            return (product, batch);
        }

        public static string StorageType(string name, string locationCode)
        {
            return Scalar("INSERT INTO StorageTypeMst (vStorageType, vLocationCode, cStatusIndi) VALUES ('" + name + "', '" + locationCode + "', 'N'); SELECT LAST_INSERT_ID();");
        }

        public static string Header(string ws, string docType, Action<PmsStudyProductReceiptDTO> set = null)
        {
            // User "7" matches the iUserID filter in the list tests, and the remark "hdr" comes
            // back as vHdrRemark on a selected line.
            PmsStudyProductReceiptDTO header = new PmsStudyProductReceiptDTO { vWorkSpaceId = ws, vDocTypeCode = docType, vRemark = "hdr", iModifyBy = "7" };
            // The callback runs before the save, so callers can set the document number, dates or
            // reference document on the header.
            set?.Invoke(header);
            return new PmsProductReceiptRepository().InsertDataPmsStudyProductHeader(header);
        }

        public static PmsStudyProductReceiptDTO Line(string ws, string txn, string product, string batch, string docType, string qty, string location)
        {
            // Quantity and storage location are strings; the expiry date matches the batch's, and
            // user "7" matches the header's.
            return new PmsStudyProductReceiptDTO
            {
                vWorkSpaceId = ws, nTransactionNo = txn, nProductNo = product, nStudyProductBatchNo = batch,
                vDocTypeCode = docType, iReceivedQty = qty, nStorageLocationNo = location, vGRNNO = "GRN-" + ws,
                dExpiryDate = "2027-06-30", vUnit = "Tablet", iModifyBy = "7"
            };
        }
    }

    public class ReceiptTests
    {
        private readonly PmsProductReceiptRepository repo = new PmsProductReceiptRepository();

        [Fact]
        public void ReceiptLineIsFoundByItsListsSelectionAndAudit()
        {
            string ws = Db.NewId("WS-");
            var (product, batch) = Receipt.ProductAndBatch(ws);
            // The document number, sender and receipt date set here are the values the audit row
            // is checked for.
            string txn = Receipt.Header(ws, "ZRCP", h => { h.vDocumentNo = "GRN/7"; h.vReceivedFrom = "Depot"; h.dReceiptDate = "2026-03-05"; });

            string dtl = repo.InsertDataPmsStudyProductDetails(Receipt.Line(ws, txn, product, batch, "ZRCP", "12", "5"));

            // Listed by workspace, ZRCP and user 7, exactly the one saved line is expected.
            DataTable list = repo.ProductReceiptDataRepository(new ProjectDetailDTO { vWorkSpaceId = ws, vDocTypeCode = "ZRCP", iUserID = "7" });
            Assert.Equal(dtl, list.Rows.Cast<DataRow>().Single()["nTransactionDtlNo"].ToString());
            Assert.Equal("LOT-" + ws, list.Rows[0]["vBatchLotNo"]);
            DataRow line = repo.StudyProductSelectionDataRepository(new ProductReceiptSelectioNData { nTransactionNo = txn, nTransactionDtlNo = dtl }).Rows[0];
            Assert.Equal(12, Convert.ToInt32(line["iReceivedQty"]));
            Assert.Equal("hdr", line["vHdrRemark"]);
            // The ZARC archive list shows the 12 received as salable closing stock.
            DataRow archive = repo.ProductArchiveDataRepository(new ProjectDetailDTO { vWorkSpaceId = ws, vDocTypeCode = "ZARC", iUserID = "7" }).Rows[0];
            Assert.Equal(12, Convert.ToInt32(archive["iSalableClStockQty"]));
            DataRow audit = repo.GetProductReceiptAuditRepository(txn).Rows.Cast<DataRow>().Single();
            // The receipt date text "2026-03-05" comes back from the audit as a DateTime.
            Assert.Equal(new object[] { ws, "GRN/7", "Depot", new DateTime(2026, 3, 5) }, new[] { "vWorkSpaceId", "vDocumentNo", "vReceivedFrom", "dReceiptDate" }.Select(c => audit[c]));
            // A stage filter leaves out the lines of other stages.
            Assert.Empty(repo.ProductReceiptDataRepository(new ProjectDetailDTO { vWorkSpaceId = ws, vDocTypeCode = "ZRCP", iStageCode = "2" }).Rows);
        }

        [Fact]
        public void ReviewsAnswerSuccessForAStoredLineAndErrorWhenRefused()
        {
            string ws = Db.NewId("WS-");
            var (product, batch) = Receipt.ProductAndBatch(ws);
            string txn = Receipt.Header(ws, "ZRCP");
            string dtl = repo.InsertDataPmsStudyProductDetails(Receipt.Line(ws, txn, product, batch, "ZRCP", "4", "5"));
            // The same review DTO goes to the QA save, the reviewer save and the return QA save,
            // with stage "2" and user "7" to begin with.
            var qa = new ProductReceiptSelectioNData { nTransactionNo = txn, nTransactionDtlNo = dtl, cIsQAReview = "Y", vQARemarks = "fine", DataopMode = "2", iUserId = "7", iStageCode = "2" };

            Assert.Equal("success", repo.InsertPmsProductReceiptDtlQA(qa));
            Assert.Equal("success", repo.InsertReviewerApprovedRejected(qa));
            DataRow line = repo.StudyProductSelectionDataRepository(new ProductReceiptSelectioNData { nTransactionNo = txn, nTransactionDtlNo = dtl }).Rows[0];
            Assert.Equal("fine", line["vQARemarks"]);
            Assert.Equal("2", line["iStageCode"]);
            // Stage 4 and user 9 sent through the return repository overwrite the stage and QA
            // reviewer of the same receipt line.
            qa.iStageCode = "4";
            qa.iUserId = "9";
            Assert.Equal("success", new PmsProductReturnRepository().InsertPmsProductReturnDtlQA(qa));
            line = repo.StudyProductSelectionDataRepository(new ProductReceiptSelectioNData { nTransactionNo = txn, nTransactionDtlNo = dtl }).Rows[0];
            Assert.Equal(new[] { "4", "9" }, new[] { line["iStageCode"].ToString(), line["iQAReviewBy"].ToString() });

            // A line of another transaction, or none at all, is refused.
            var wrong = new ProductReceiptSelectioNData { nTransactionNo = txn + "0", nTransactionDtlNo = dtl, cIsQAReview = "R", DataopMode = "2" };
            Assert.Equal("error", repo.InsertPmsProductReceiptDtlQARejected(wrong));
            Assert.Equal("error", repo.InsertReviewerApprovedRejected(wrong));
        }

        [Fact]
        public void TransactionLineStoresTheHoldFlagAsGivenAndTakesItsSampleOutOfProductStock()
        {
            string ws = Db.NewId("WS-");
            var (product, batch) = Receipt.ProductAndBatch(ws);
            string txn = Receipt.Header(ws, "ZQM");
            PmsStudyProductReceiptDTO dto = Receipt.Line(ws, txn, product, batch, "ZQM", "3", "5");
            dto.cBatchLotType = "B";
            // Hold "H" and lot type "B" are expected to be stored exactly as given, and cAddSub
            // "S" makes the 3 a stock-out.
            dto.cBatchHold = "H";
            dto.cAddSub = "S";
            dto.cLocationIndicator = "D";

            repo.InsertDataProductTransactionDtl(dto);
            // The line is taken out of the first Prime store, when there is one; receive into it.
            repo.InsertDataPmsStudyProductDetails(Receipt.Line(ws, Receipt.Header(ws, "ZRCP"), product, batch, "ZRCP", "10", dto.nStorageLocationNo));

            DataRow line = repo.StudyProductSelectionDataRepository(new ProductReceiptSelectioNData { nTransactionNo = txn }).Rows[0];
            Assert.Equal("H", line["cBatchHold"]);
            Assert.Equal("B", line["cBatchLotType"]);
            var stock = new PmsStudyProductReceiptDTO { vWorkSpaceId = ws, nProductNo = product, nStudyProductBatchNo = batch, nStorageLocationNo = dto.nStorageLocationNo };
            // 10 received into the same location, less the 3 taken out, leaves 7 available.
            Assert.Equal("7", new PmsRecordFetchRepository().CheckAvailableStock(stock));
        }

        [Fact]
        public void KitReceiptTakesTheKitProcedureAndGetsItsKitAfterGRN()
        {
            string ws = Db.NewId("WS-");
            var (product, batch) = Receipt.ProductAndBatch(ws);
            string txn = Receipt.Header(ws, "ZRCP");
            PmsStudyProductReceiptDTO dto = Receipt.Line(ws, txn, product, batch, "ZRCP", "2", "5");
            // Kit status "D" with the damage flag "Y" is stored on the line.
            dto.cKitReceivedStatus = "D";
            dto.cDamageKit = "Y";

            string dtl = repo.InsertDataPmsStudyProductDetails(dto);
            // The kit number is attached to the whole transaction after GRN and then shows on the
            // line.
            new PmsRecordSaveRepository().Insert_ProductKitDataAfterGRN(new PmsStudyProductReceiptDTO { vWorkSpaceId = ws, nTransactionNo = txn, vKitNo = "KIT-1" });

            DataRow line = repo.StudyProductSelectionDataRepository(new ProductReceiptSelectioNData { nTransactionNo = txn, nTransactionDtlNo = dtl }).Rows[0];
            Assert.Equal("D", line["cKitReceivedStatus"]);
            Assert.Equal("Y", line["cDamageKit"]);
            Assert.Equal("KIT-1", line["vKitNo"]);
            dto.cKitReceivedStatus = "X";
            // With kit status "X" the save returns an empty string instead of a detail number.
            Assert.Equal("", repo.InsertDataPmsStudyProductDetails(dto));
        }

        [Fact]
        public void DocumentIsStoredThenMarkedDeleted()
        {
            // Random.Next excludes its upper bound, so the detail number is a nine- or ten-digit
            // value that int.Parse accepts.
            string doc = Db.NewId("DOC-"), dtl = new Random().Next(100000000, int.MaxValue).ToString();
            repo.InsertProductReciptDocuments(new List<DTOUploadFileData> { new DTOUploadFileData { vDocId = doc, nTransactionDtlNo = int.Parse(dtl), vDocName = "coa.pdf", cSaveContinueFlag = "S", DataOpMode = "1" } });
            Assert.Equal("coa.pdf", repo.PmsDocumentsRepository(new Request { Data = dtl }).Rows.Cast<DataRow>().Single()["vDocName"]);

            // The delete goes by document id with mode "3". The row stays in the table, holding
            // the remark, but is no longer listed.
            repo.DeleteProductReciptDocuments(new DTOUploadFileData { vDocId = doc, DataOpMode = "3", vRemark = "wrong file" });
            Assert.Empty(repo.PmsDocumentsRepository(new Request { Data = dtl }).Rows);
            Assert.Equal("wrong file", Receipt.Scalar("SELECT vRemark FROM ProductReceiptDocuments WHERE vDocId = '" + doc + "'"));
        }

        [Fact]
        public void LookupsReturnTheStoredRowsTheirFiltersSelect()
        {
            string ws = Db.NewId("WS-");
            var (product, batch) = Receipt.ProductAndBatch(ws);
            string quarantine = Receipt.StorageType("Quarantine", ws);
            // The transporter name carries the workspace value, so it can be picked out of the
            // full transporter list.
            Db.Query("INSERT INTO Online_TransporterMst (vTransporterName, cStatusIndi) VALUES ('T-" + ws + "', 'N')");

            // Only one product exists in this workspace, so the name lookup returns just it.
            Assert.Equal(product, repo.GetProductNameRepo(ws).Rows.Cast<DataRow>().Single()["nProductNo"].ToString());
            Assert.Contains(repo.GetTransportModeRepo().Rows.Cast<DataRow>(), r => (string)r["vTransporterName"] == "T-" + ws);
            Assert.Contains(repo.GetStorageNameRepo().Rows.Cast<DataRow>(), r => r["nStorageTypeId"].ToString() == quarantine);
            DataTable expiry = repo.GetExpiryDateRepository(new ProductBatchExpiryDate { vWorkSpaceId = ws, nProductNo = product, nStudyProductBatchNo = batch });
            Assert.Equal(new DateTime(2027, 6, 30), expiry.Rows.Cast<DataRow>().Single()["dExpDate"]);
        }

        [Fact]
        public void WorkflowRightsOfADocTypeAndUserType()
        {
            string doc = Db.NewId("D");
            // One rights row for QA users at stage 2 of this document type.
            Db.Query("INSERT INTO WorkflowWiseRights (vDocTypeCode, vUserTypeCode, iStageCode, vStageName, cStatusIndi) VALUES ('" + doc + "', 'QA', '2', 'QA review', 'N')");

            DataTable rights = repo.GetPmsProductReceiptWorkflowRights(new PmsStudyProductReceiptDTO { vDocTypeCode = doc, vUserTypeCode = "QA" });
            Assert.Equal("QA review", rights.Rows.Cast<DataRow>().Single()["vStageName"]);
            // No rights: an empty table without columns.
            Assert.Empty(repo.GetPmsProductReceiptWorkflowRights(new PmsStudyProductReceiptDTO { vDocTypeCode = doc, vUserTypeCode = "X" }).Columns);
        }
    }
}
