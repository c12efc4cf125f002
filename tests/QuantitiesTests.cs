/*
 * Checks the stock quantity queries of PmsGeneralRepository against stock saved through
 * PmsProductReceiptRepository and PmsUnUsedIMPRepository. Ask builds the query DTO. In it,
 * vProductNo and nStudyProductBatchNo may hold comma-separated lists, and vRefModule, vDocTypeCode
 * and cUnUsedStatus pick which figure comes back. Receive posts one receipt line under a new ZRCP
 * header. Single quantities come back as strings, while allocation and transfer come back as
 * tables.
 */
using System.Data;
using BusinessDTO_ELROLIA;
using DatabaseOperation_ELROLIA.Contract;
using Xunit;

namespace Backend.Tests
{
    /// <summary>The stock quantity jobs of PmsGeneralRepository, over receipts saved through their repository.</summary>
    public class QuantitiesTests
    {
        /// <summary>
        /// xUnit makes a new instance of the class for each test, so each test gets its own
        /// repositories.
        /// </summary>
        private readonly PmsGeneralRepository general = new PmsGeneralRepository();
        private readonly PmsProductReceiptRepository receipts = new PmsProductReceiptRepository();

        private static PmsStudyProductReceiptDTO Ask(string ws, string products, string batches, string module, string docType)
        {
            return new PmsStudyProductReceiptDTO { vWorkSpaceId = ws, vProductNo = products, nStudyProductBatchNo = batches, vRefModule = module, vDocTypeCode = docType };
        }

        private string Receive(string ws, string product, string batch, string qty)
        {
            // Storage location "5" and the batch's expiry date come from Receipt.Line. The
            // returned detail number lets a test refer back to this line.
            return receipts.InsertDataPmsStudyProductDetails(Receipt.Line(ws, Receipt.Header(ws, "ZRCP"), product, batch, "ZRCP", qty, "5"));
        }

        [Fact]
        public void TwoReceiptsOfABatchGiveTheSummedQuantityOfEachBranch()
        {
            string ws = Db.NewId("WS-");
            var (product, batch) = Receipt.ProductAndBatch(ws);
            // The first receipt of 4 carries 1 non-salable and 2 archived; with the second receipt
            // of 6, salable stock is 10 and salable plus non-salable is 11.
            PmsStudyProductReceiptDTO first = Receipt.Line(ws, Receipt.Header(ws, "ZRCP"), product, batch, "ZRCP", "4", "5");
            first.iNonSalableClStockQty = "1";
            first.iArchiveQty = "2";
            receipts.InsertDataPmsStudyProductDetails(first);
            Receive(ws, product, batch, "6");
            var unused = new PmsUnUsedIMPRepository();
            // Unused quantities of 2 with status "R" and 3 with status "S": ZUNI answers their
            // sum, 5, or only the "R" quantity, 2, when that status is asked for.
            unused.InsertPMSUnsedIMPRepository(new PmsUnUsedIMPDTO { vWorkSpaceID = ws, nProductNo = product, nStudyProductBatchNo = batch, iUnUsedQty = "2", cUnUsedStatus = "R" });
            unused.InsertPMSUnsedIMPRepository(new PmsUnUsedIMPDTO { vWorkSpaceID = ws, nProductNo = product, nStudyProductBatchNo = batch, iUnUsedQty = "3", cUnUsedStatus = "S" });

            // The QM module reads the stock whatever the document type.
            Assert.Equal("10", general.GetQtyDetailRepocitory(Ask(ws, product, batch, "QM", "ZARC")));
            // Return, archive and destruction take the non-salable stock too.
            foreach (string doc in new[] { "ZARC", "ZRE2", "ZDES" })
            {
                Assert.Equal("11", general.GetQtyDetailRepocitory(Ask(ws, product, batch, "", doc)));
            }
            Assert.Equal("10", general.GetQtyDetailRepocitory(Ask(ws, product, batch, "", "ZSTN")));
            Assert.Equal("10", general.GetQtyDetailRepocitory(Ask(ws, product, batch, "", "ZRCP")));
            Assert.Equal("5", general.GetQtyDetailRepocitory(Ask(ws, product, batch, "", "ZUNI")));
            PmsStudyProductReceiptDTO returned = Ask(ws, product, batch, "", "ZUNI");
            returned.cUnUsedStatus = "R";
            Assert.Equal("2", general.GetQtyDetailRepocitory(returned));
            // The archive quantity is the 2 carried by the first receipt, and batch "0" matches
            // nothing, so it answers "0".
            Assert.Equal("2", general.ArchiveQuantityRepository(Ask(ws, product, batch, "", "ZARC")));
            Assert.Equal("0", general.ArchiveQuantityRepository(Ask(ws, product, "0", "", "ZARC")));
            DataRow row = Assert.Single(general.QuantityAllocationRepository(Ask(ws, product, batch, "", "ZRCP")).AsEnumerable());
            Assert.Equal(10, System.Convert.ToInt32(row["iSalableClStockQty"]));
            // The document type names the asking screen: a dispatch is allocated the batch's stock.
            row = Assert.Single(general.QuantityAllocationRepository(Ask(ws, product, batch, "", "ZSTN")).AsEnumerable());
            Assert.Equal(10, System.Convert.ToInt32(row["iSalableClStockQty"]));

            // Archiving 2 (a stock-out) counts 2 more archived, not 2 fewer.
            PmsStudyProductReceiptDTO archive = Receipt.Line(ws, Receipt.Header(ws, "ZARC"), product, batch, "ZARC", "2", "5");
            archive.cAddSub = "S";
            archive.iArchiveQty = "2";
            receipts.InsertDataPmsStudyProductDetails(archive);
            // 2 from the first receipt plus the 2 archived now gives 4.
            Assert.Equal("4", general.ArchiveQuantityRepository(Ask(ws, product, batch, "", "ZARC")));
        }

        [Fact]
        public void CommaListsChooseTheBatchesAndTheTransferCountsOnlyProductStock()
        {
            string ws = Db.NewId("WS-");
            var (p1, b1) = Receipt.ProductAndBatch(ws);
            var (p2, b2) = Receipt.ProductAndBatch(ws);
            var (p3, b3) = Receipt.ProductAndBatch(ws);
            Receive(ws, p1, b1, "3");
            // This line of 20 is cancelled below, so it should not count.
            string cancelled = Receive(ws, p1, b1, "20");
            Receive(ws, p2, b2, "5");
            Receive(ws, p3, b3, "7");
            PmsStudyProductReceiptDTO kits = Receipt.Line(ws, Receipt.Header(ws, "ZRCP"), p1, b1, "ZRCP", "4", "5");
            // Transfer indicator "K" marks these 4 as kit stock, not product stock.
            kits.cTransferIndi = "K";
            receipts.InsertDataPmsStudyProductDetails(kits);
            // The cancel refers to the line of 20 by its detail number and uses DataOPMode "3",
            // under transaction "0".
            PmsStudyProductReceiptDTO cancel = Receipt.Line(ws, "0", p1, b1, "ZRCP", "20", "5");
            cancel.nTransactionDtlNo = cancelled;
            cancel.DataOPMode = "3";
            receipts.InsertDataPmsStudyProductDetails(cancel);

            // The lists pair p1 with b1 and p2 with b2, and p3 is left out. p1/b1 holds 3 plus 4
            // kits and p2/b2 holds 5, so the plain total is 12. The transfer total leaves out the
            // kits: 3 + 5 = 8.
            string products = p1 + "," + p2, batches = b1 + "," + b2;
            Assert.Equal("12", general.GetQtyDetailRepocitory(Ask(ws, products, batches, "", "ZSTN")));
            Assert.Equal("8", general.GetQtyDetailRepocitoryForProductTransfer(Ask(ws, products, batches, "", "ZSTN")));
            // A product asked with another product's batch finds no stock.
            Assert.Equal("0", general.GetQtyDetailRepocitory(Ask(ws, p1, b2, "", "ZSTN")));
        }

        [Fact]
        public void StockSentToAWorkspaceIsFoundByItsDocumentAndProductType()
        {
            string ws = Db.NewId("WS-"), to = Db.NewId("WS-");
            var (product, batch) = Receipt.ProductAndBatch(ws);
            // Product type 3 is what the transfer query below filters on.
            Db.Query("UPDATE StudyProductMst SET nProductTypeID = 3 WHERE nProductNo = " + product);
            string txn = Receipt.Header(ws, "ZSTN", h => h.vDocumentNo = "DN-" + ws);
            PmsStudyProductReceiptDTO line = Receipt.Line(ws, txn, product, batch, "ZSTN", "5", "5");
            // The line leaves the source workspace (cAddSub "S") for the destination workspace.
            line.vToWorkSpaceId = to;
            line.cAddSub = "S";
            string dtl = receipts.InsertDataPmsStudyProductDetails(line);

            // Reference documents are listed by destination workspace and document type, so ZRE2
            // finds none.
            DataRow document = Assert.Single(general.GetRefDocumentNo(new ProjectDetailDTO { vWorkSpaceId = to, vDocTypeCode = "ZSTN" }).AsEnumerable());
            Assert.Equal("DN-" + ws, document["vDocumentNo"]);
            Assert.Empty(general.GetRefDocumentNo(new ProjectDetailDTO { vWorkSpaceId = to, vDocTypeCode = "ZRE2" }).Rows);
            DataRow sent = Assert.Single(general.GetDispatchDetails(new PmsStudyProductReceiptDTO { vToWorkSpaceId = to, vDocumentNo = "DN-" + ws }).AsEnumerable());
            Assert.Equal(dtl, sent["nTransactionDtlNo"].ToString());
            // The line has no kit indicator, so filtering the dispatch by "K" lists nothing.
            Assert.Empty(general.GetDispatchDetails(new PmsStudyProductReceiptDTO { vToWorkSpaceId = to, vDocumentNo = "DN-" + ws, cTransferIndi = "K" }).Rows);

            DataRow transfer = Assert.Single(general.Proc_GetTransferQtyForReceipt(new PmsStudyProductReceiptDTO { vWorkSpaceId = to, nProductTypeID = "3" }).AsEnumerable());
            Assert.Equal(5, System.Convert.ToInt32(transfer["iTransferQty"]));
            // No rows: null.
            Assert.Null(general.Proc_GetTransferQtyForReceipt(new PmsStudyProductReceiptDTO { vWorkSpaceId = to, nProductTypeID = "4" }));
            // Once the site has received it, the dispatch is no longer listed.
            Receipt.Header(to, "ZRCP", h => h.nRefDocNo = txn);
            Assert.Null(general.Proc_GetTransferQtyForReceipt(new PmsStudyProductReceiptDTO { vWorkSpaceId = to, nProductTypeID = "3" }));
        }
    }
}
