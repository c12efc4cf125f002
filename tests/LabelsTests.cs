/*
 * Checks label creation and its effect on stock through the save and fetch repositories, using
 * KitsSetup to build products, batches and kits. Label fills one label line, SaveLabels saves a
 * set of lines in one call, and Available and LabelStock read a workspace's available label
 * numbers and its label stock. The facts cover saving labels, taking them off, rolling back a
 * failing call, label print and label stock for a dispensed randomization number, and the outer
 * label of a batch.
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
    public class LabelsTests
    {
        private readonly PmsRecordFetchRepository fetch = new PmsRecordFetchRepository();

        /// <summary>
        /// iTotalQty is derived from the label count at 3 tablets per label, so labels "10" gives 3
        /// * 10 = 30. int.Parse throws here if labels is not a whole number.
        /// </summary>
        private static DTOStudyProductLabel Label(string ws, string productNo, string batchNo, string labelNo, string labels)
        {
            return new DTOStudyProductLabel {
                vWorkSpaceID = ws, nProductTypeID = "7", nProductNo = productNo, nStudyProductBatchNo = batchNo,
                vStudyProductLabelNo = labelNo, iNoofLabel = labels, iNoofTablet = "3", iTotalQty = (3 * int.Parse(labels)).ToString(), iModifyBy = "1" };
        }

        /// <summary>
        /// Returns the save call's result, which the first fact expects to be a positive
        /// transaction number.
        /// </summary>
        private static string SaveLabels(params DTOStudyProductLabel[] labels)
        {
            return new PmsRecordSaveRepository().Save_StudyProductLabelCreationDtl(labels.ToList());
        }

        private DataTable Available(string ws)
        {
            return fetch.Proc_GetAvailableProductLabelNo(new PmsStudyProductReceiptDTO { vWorkSpaceId = ws, nProductTypeID = "7", vDocTypeCode = "ZMIA" });
        }

        /// <summary>
        /// Reads iLabelStock from the first row. In the facts below it is the number of labels
        /// added minus those taken off: 10 + 5 = 15, then 15 - 10 = 5.
        /// </summary>
        private int LabelStock(string ws)
        {
            return Convert.ToInt32(fetch.Proc_StudyProductLabelStockHoAndSite(new DTOStudyProductLabel { vWorkSpaceID = ws }).Rows[0]["iLabelStock"]);
        }

        [Fact]
        public void TwoLabelsSavedInOneCallAreReadBack()
        {
            string ws = Db.NewId("WS-");
            string p1 = KitsSetup.NewProduct(ws, "Tab A"), b1 = KitsSetup.NewBatch(ws, p1, "LOT-A");

            // Both lines go into one transaction. The label stock becomes 10 + 5 = 15, counted in
            // labels rather than tablets.
            string transactionNo = SaveLabels(Label(ws, p1, b1, "L1", "10"), Label(ws, p1, b1, "L2", "5"));

            Assert.True(Convert.ToInt32(transactionNo) > 0);
            Assert.Equal(15, LabelStock(ws));
            Assert.Equal(new[] { "L1", "L2" }, Db.Column(Available(ws), "vStudyProductLabelNo"));
            // Saved lines get cAddSub "A" and cStatusIndi "N". The next fact uses "S" to take
            // labels off.
            DataTable stored = Db.Query("SELECT cAddSub, cStatusIndi FROM StudyProductLabelCreationDtl WHERE vWorkSpaceId = '" + ws + "'");
            Assert.Equal(new[] { "A", "A" }, Db.Column(stored, "cAddSub"));
            Assert.Equal(new[] { "N", "N" }, Db.Column(stored, "cStatusIndi"));

            Db.Query("INSERT INTO StudyProductBatchStockMst (vWorkSpaceId, cTransferIndi, nProductNo, nStudyProductBatchNo, iSalableClStockQty) VALUES ('"
                + ws + "', 'P', " + p1 + ", " + b1 + ", 100)");
            // The 15 labels took the 45 tablets they label out of the product stock.
            Func<string, int> stock = indi => Convert.ToInt32(fetch.Proc_GetQuantityForGenerateIPLabel(new IMPDispensePlanDTO { vWorkSpaceID = ws, nProductTypeID = "7", cTransferIndi = indi }).Tables[0].Rows[0]["iQty"]);
            // At indicator L the quantity is the 15 labels themselves.
            Assert.Equal(new[] { 55, 15 }, new[] { stock("P"), stock("L") });
        }

        [Fact]
        public void LabelsTakenOffLeaveTheStockAndAFailingLabelRollsBackTheCall()
        {
            string ws = Db.NewId("WS-");
            string p1 = KitsSetup.NewProduct(ws, "Tab A"), b1 = KitsSetup.NewBatch(ws, p1, "LOT-A");
            SaveLabels(Label(ws, p1, b1, "L1", "10"), Label(ws, p1, b1, "L2", "5"));

            // A line with cAddSub "S", the same label number and the same count takes L1's 10
            // labels off. The stock drops to 5 and only L2 stays available.
            DTOStudyProductLabel off = Label(ws, p1, b1, "L1", "10");
            off.cAddSub = "S";
            SaveLabels(off);
            Assert.Equal(5, LabelStock(ws));
            Assert.Equal(new[] { "L2" }, Db.Column(Available(ws), "vStudyProductLabelNo"));

            // A non-numeric iTotalQty on the second line makes the call throw. The label stock
            // stays at 5, so the L3 line saved in the same call was not kept.
            DTOStudyProductLabel bad = Label(ws, p1, b1, "L4", "1");
            bad.iTotalQty = "x";
            Assert.ThrowsAny<Exception>(() => SaveLabels(Label(ws, p1, b1, "L3", "1"), bad));
            Assert.Equal(5, LabelStock(ws));
            Assert.Equal(3, Db.Query("SELECT * FROM StudyProductTransactionHdr WHERE vWorkSpaceId = '" + ws + "'").Rows.Count);
        }

        [Fact]
        public void LabelPrintAndLabelStockFollowTheKitsDispensedToARandomizationNumber()
        {
            string ws = Db.NewId("WS-");
            string p1 = KitsSetup.NewProduct(ws, "Tab A"), b1 = KitsSetup.NewBatch(ws, p1, "LOT-A");
            string p2 = KitsSetup.NewProduct(ws, "Tab B"), b2 = KitsSetup.NewBatch(ws, p2, "LOT-B");
            // Each of the two products gets one kit and one labelled batch, and only K1 is
            // dispensed, to R1.
            KitsSetup.CreateKits(KitsSetup.Kit(ws, "1", "K1", p1, b1), KitsSetup.Kit(ws, "1", "K2", p2, b2));
            SaveLabels(Label(ws, p1, b1, "L1", "10"), Label(ws, p2, b2, "L2", "4"));
            new PmsRecordSaveRepository().Save_StudyProductKitDispensingDtl(new List<StudyProductKitCreationDTO> {
                new StudyProductKitCreationDTO { vWorkSpaceID = ws, vKitNo = "K1", vSubjectID = "S1", vRandomizationNo = "R1", vVisit = "V1", iModifyBy = "1" } });

            // The label print for R1 gives one row for the dispensed kit with its batch's lot
            // number. The label stock for R1 and V1 is p1's 10 labels, not p2's 4.
            DataRow print = fetch.Proc_GetDataForLabelPrint(new DTOLabelPrint { vWorkSpaceID = ws, vRandomizationNo = "R1" }).Rows.Cast<DataRow>().Single();
            Assert.Equal("K1", print["vKitNo"]);
            Assert.Equal("LOT-A", print["vBatchLotNo"]);
            DataRow stock = fetch.Proc_GetProductLabelStock(new StudyProductKitCreationDTO { vWorkSpaceID = ws, vRandomizationNo = "R1", vVisit = "V1" }).Rows.Cast<DataRow>().Single();
            Assert.Equal(p1, stock["nProductNo"].ToString());
            Assert.Equal(10, Convert.ToInt32(stock["iLabelStock"]));
        }

        [Fact]
        public void OuterLabelIsReadForAStoredBatch()
        {
            string ws = Db.NewId("WS-");
            string p1 = KitsSetup.NewProduct(ws, "Tab A"), b1 = KitsSetup.NewBatch(ws, p1, "LOT-A");
            ImpOuterLabelRepository outer = new ImpOuterLabelRepository();

            // Reads back the product name, the lot number and the expiry that NewBatch wrote. A
            // product type the batch's product does not have, 99 here, gives no rows.
            DataRow label = outer.ImpOuterLabelDetail(new IMPOuterLabel { nStudyProductBatchNo = b1, vWorkSpaceId = ws }).Rows.Cast<DataRow>().Single();

            Assert.Equal("LOT-A", label["vBatchLotNo"]);
            Assert.Equal("Tab A", label["vProductName"]);
            Assert.Equal(new DateTime(2027, 6, 30), label["dExpDate"]);
            Assert.Empty(outer.ImpOuterLabelDetail(new IMPOuterLabel { nStudyProductBatchNo = b1, vWorkSpaceId = ws, nProductTypeID = "99" }).Rows);
        }
    }
}
