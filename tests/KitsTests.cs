/*
 * Exercises the kit repositories against a live database. KitsSetup inserts products and batches
 * with raw SQL, and it creates kit types and kits through the save repository. Each KitsTests fact
 * then reads the results back through the fetch, general and activation repositories. Every fact
 * builds its rows under its own ws value and passes that value to each read. The facts cover
 * editing and deleting kit types, creating and cancelling kits with their effect on stock,
 * rollback when a line fails, and allocation, dispensing and activation with its audit.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using BusinessDTO;
using BusinessDTO_ELROLIA;
using DatabaseOperation.Contract;
using DatabaseOperation_ELROLIA.Contract;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// Set-up of the kits and labels tests: a workspace of their own, its products, batches, kit
    /// types and kits.
    /// </summary>
    internal static class KitsSetup
    {
        /// <summary>
        /// Inserts a product of type 7, the same type that Kit and NewKitType pass, and returns the
        /// generated key as text. The INSERT and SELECT LAST_INSERT_ID() go in one query string, so
        /// the id that is read is the one just generated.
        /// </summary>
        public static string NewProduct(string ws, string name)
        {
            return Db.Query("INSERT INTO StudyProductMst (vWorkSpaceId, nProductTypeID, vProductName) VALUES ('"
                + ws + "', 7, '" + name + "'); SELECT LAST_INSERT_ID()").Rows[0][0].ToString();
        }

        /// <summary>
        /// Adds a batch for productNo with a fixed expiry of 2027-06-30, which
        /// OuterLabelIsReadForAStoredBatch reads back, and returns its key. productNo goes into the
        /// SQL unquoted, so it has to be numeric text such as a key from NewProduct.
        /// </summary>
        public static string NewBatch(string ws, string productNo, string lotNo)
        {
            return Db.Query("INSERT INTO StudyProductBatchMst (nProductNo, vWorkSpaceId, vBatchLotNo, dExpDate) VALUES ("
                + productNo + ", '" + ws + "', '" + lotNo + "', '2027-06-30'); SELECT LAST_INSERT_ID()").Rows[0][0].ToString();
        }

        /// <summary>
        /// Saves one kit type with a dose of 2 and ignores the save's return value. The number
        /// comes only from reading the workspace's kit types back, filtered by description. Rows[0]
        /// is taken, so desc should be unique within ws for the right number to come back.
        /// </summary>
        public static string NewKitType(string ws, string desc, string treatment)
        {
            new PmsRecordSaveRepository().Save_KitType(new List<KiTypeDTO> { new KiTypeDTO {
                vWorkSpaceId = ws, nProductTypeNo = "7", iDoseQty = "2", vKitTypeDesc = desc, vTreatmentType = treatment } });
            DataTable kitTypes = new PmsRecordFetchRepository().Proc_GetKitTypeWithouMapping(
                new KiTypeDTO { vWorkSpaceId = ws, vKitTypeDesc = desc }).Tables[0];
            return kitTypes.Rows[0]["nKitTypeNo"].ToString();
        }

        /// <summary>
        /// As built, the line creates one kit with a dose of 2. Callers set DATAOPMODE to "3" with
        /// an existing nKitCreationNo to cancel a kit, or set cExtraKit and nTransactionNo to add
        /// the kit to an earlier transaction.
        /// </summary>
        public static StudyProductKitCreationDTO Kit(string ws, string kitType, string kitNo, string productNo, string batchNo)
        {
            return new StudyProductKitCreationDTO {
                vWorkSpaceID = ws, nKitCreationNo = "0", vKitNo = kitNo, iKitNo = "1", nKitTypeNo = kitType, iDoseQty = "2",
                nProductNo = productNo, nStudyProductBatchNo = batchNo, iNoOfKit = "1", iModifyBy = "1", nProductTypeID = "7" };
        }

        /// <summary>
        /// Saves every given line in one repository call and returns its result. The facts expect a
        /// positive transaction number for a fresh creation and "0" for an extra kit that joins an
        /// existing transaction.
        /// </summary>
        public static string CreateKits(params StudyProductKitCreationDTO[] kits)
        {
            return new PmsRecordSaveRepository().Save_StudyProductKitCreationDtl(kits.ToList());
        }
    }

    public class KitsTests
    {
        /// <summary>
        /// xUnit builds a new KitsTests for each fact, so each fact gets its own pair of
        /// repositories.
        /// </summary>
        private readonly PmsRecordSaveRepository save = new PmsRecordSaveRepository();
        private readonly PmsRecordFetchRepository fetch = new PmsRecordFetchRepository();

        [Fact]
        public void KitTypesMappingAndMinimumInventoryAreStoredAndRead()
        {
            string ws = Db.NewId("WS-");
            string kitType = KitsSetup.NewKitType(ws, "Kit A", "A");
            KitsSetup.NewKitType(ws, "Kit B", "B");
            // Both kit types share ws, but filtering by vTreatmentType returns only the type saved
            // with "B".
            DataTable treatmentB = fetch.Proc_GetKitTypeWithouMapping(new KiTypeDTO { vWorkSpaceId = ws, vTreatmentType = "B" }).Tables[0];
            Assert.Equal(new[] { "Kit B" }, Db.Column(treatmentB, "vKitTypeDesc"));

            // The mapping is saved without a non-dispensing flag and reads back with
            // cIsNonDispensingVisit "N". Single also checks that exactly one mapping exists for ws
            // after one save.
            save.Save_StudyProductKitTypeMapping(new List<DTOKitTypeMapping> { new DTOKitTypeMapping {
                vWorkSpaceID = ws, vApplicableVisit = "V1", vActivityName = "Visit 1", iModifyBy = "1", DATAOPMODE = "1" } });
            DataRow mapping = fetch.GetVisitMappingProjectWise(ws).Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal("Visit 1", mapping["vActivityName"]);
            Assert.Equal("N", mapping["cIsNonDispensingVisit"]);

            // The minimum of 5 is keyed by kit type and child workspace. The check reads the table
            // directly and expects a new row to have cStatusIndi "N".
            save.Save_StudyProductMinInventoryDtl(new List<StudyProductMinInventoryDTO> { new StudyProductMinInventoryDTO {
                vWorkSpaceID = ws, vCWorkSpaceID = ws + "-S1", nKitTypeNo = kitType, iQty = "5", iModifyBy = "1" } });
            DataRow minimum = Db.Query("SELECT * FROM StudyProductMinInventoryDtl WHERE vWorkSpaceId = '" + ws + "'").Rows[0];
            Assert.Equal(5, Convert.ToInt32(minimum["iQty"]));
            Assert.Equal("N", minimum["cStatusIndi"]);

            KitsSetup.NewProduct(ws, "Tab A");
            // Only products of type 7 exist in ws, so the only product type offered for kit
            // creation is "7".
            Assert.Equal(new[] { "7" }, Db.Column(fetch.Proc_GetProductTypeforKitCreationOther(ws), "nProductTypeID"));
        }

        [Fact]
        public void KitTypeIsEditedDeletedAndABadNumberReturnsNull()
        {
            string ws = Db.NewId("WS-");
            string kitType = KitsSetup.NewKitType(ws, "Kit A", "A");
            // DATAOPMODE "2" edits the kit type found by nKitTypeNo. vTreatmentType is left null
            // here, and the edit stores "0" in place of the "A" it was created with.
            KiTypeDTO kit = new KiTypeDTO { nKitTypeNo = kitType, vWorkSpaceId = ws, iDoseQty = "4", vKitTypeDesc = "Kit A2", DATAOPMODE = "2" };
            save.Save_KitType(new List<KiTypeDTO> { kit });
            DataTable kitTypes = fetch.Proc_GetKitTypeWithouMapping(new KiTypeDTO { vWorkSpaceId = ws }).Tables[0];
            Assert.Equal(new[] { "Kit A2" }, Db.Column(kitTypes, "vKitTypeDesc"));
            Assert.Equal("0", kitTypes.Rows[0]["vTreatmentType"]);

            // The same DTO with DATAOPMODE "3" deletes the kit type, which leaves ws with none.
            kit.DATAOPMODE = "3";
            save.Save_KitType(new List<KiTypeDTO> { kit });
            Assert.Empty(fetch.Proc_GetKitTypeWithouMapping(new KiTypeDTO { vWorkSpaceId = ws }).Tables[0].Rows);

            // A non-numeric dose makes Save_KitType return null instead of throwing, and no kit
            // type row is written.
            Assert.Null(save.Save_KitType(new List<KiTypeDTO> { new KiTypeDTO { vWorkSpaceId = ws, iDoseQty = "two" } }));
            Assert.Empty(fetch.Proc_GetKitTypeWithouMapping(new KiTypeDTO { vWorkSpaceId = ws }).Tables[0].Rows);
        }

        [Fact]
        public void KitsCreatedForTwoProductsInOneCallAreInStockAndAvailable()
        {
            string ws = Db.NewId("WS-");
            string kitType = KitsSetup.NewKitType(ws, "Kit A", "A");
            string p1 = KitsSetup.NewProduct(ws, "Tab A"), p2 = KitsSetup.NewProduct(ws, "Tab B");
            string b1 = KitsSetup.NewBatch(ws, p1, "LOT-A"), b2 = KitsSetup.NewBatch(ws, p2, "LOT-B");

            // Two lines for different products and batches go into one call. They share one
            // transaction number, which must parse as a positive integer.
            string transactionNo = KitsSetup.CreateKits(KitsSetup.Kit(ws, kitType, "K1", p1, b1), KitsSetup.Kit(ws, kitType, "K2", p2, b2));

            Assert.True(Convert.ToInt32(transactionNo) > 0);
            // StockAtHO lists one row per product, in the order the products were created.
            DataTable stock = fetch.Proc_GetKitCreationHOandSiteWiseStock(new GeneralDTO { vWorkSpaceId = ws }).Tables["StockAtHO"];
            Assert.Equal(new[] { p1, p2 }, Db.Column(stock, "nProductNo"));
            // Both kits are offered as available for document type ZMIA and this kit type.
            // GetKitTypeNumber's result is sorted before comparing, so its row order does not
            // matter.
            DataTable available = fetch.Proc_GetAvailableKitNo(new AvailableKitDTO { vWorkSpaceID = ws, vDocTypeCode = "ZMIA", nKitTypeNo = kitType });
            Assert.Equal(new[] { "K1", "K2" }, Db.Column(available, "vKitNo"));
            Assert.Equal(new[] { "K1", "K2" }, Db.Column(fetch.GetKitTypeNumber(ws), "vKitNo").OrderBy(k => k));

            // Adds 11 units of salable stock for p1/b1 at transfer indicator P; the kit quantity
            // reads below work from this stock.
            Db.Query("INSERT INTO StudyProductBatchStockMst (vWorkSpaceId, cTransferIndi, nProductNo, nStudyProductBatchNo, iSalableClStockQty) VALUES ('"
                + ws + "', 'P', " + p1 + ", " + b1 + ", 11)");
            DataRow forKits = fetch.Proc_GetSiteWiseQtyForKit(new StudyProductKitCreationDTO {
                vWorkSpaceID = ws, iDoseQty = "2", nKitTypeNo = kitType, cTransferIndi = "P" }).Tables["StockAtSite"].Rows[0];
            // Kit K1 took its dose of 2 out of the 11 tablets; the kit count is not tablets.
            Assert.Equal(9, Convert.ToInt32(forKits["iQty"]));
            // Four whole kits fit into the 9 remaining units at a dose of 2 each, since 9 / 2 =
            // 4.5.
            Assert.Equal(4, Convert.ToInt32(forKits["iNoOfKit"]));
            var batchStock = new PmsStudyProductReceiptDTO { vWorkSpaceId = ws, nProductNo = p1, nStudyProductBatchNo = b1 };
            // CheckAvailableStock returns text, and it matches the 9 units left after K1 took its
            // dose.
            Assert.Equal("9", fetch.CheckAvailableStock(batchStock));
            // The cancel takes K1's nKitCreationNo from row 0 of the available list, where K1
            // comes first. Cancelling K1 gives its 2 units back, so the batch stock returns to 11.
            StudyProductKitCreationDTO cancel = KitsSetup.Kit(ws, kitType, "K1", p1, b1);
            cancel.nKitCreationNo = available.Rows[0]["nKitCreationNo"].ToString();
            cancel.DATAOPMODE = "3";
            KitsSetup.CreateKits(cancel);
            Assert.Equal("11", fetch.CheckAvailableStock(batchStock));
        }

        [Fact]
        public void ExtraKitsJoinTheirTransactionAndAFailingLineRollsBackTheCall()
        {
            string ws = Db.NewId("WS-");
            string p1 = KitsSetup.NewProduct(ws, "Tab A"), b1 = KitsSetup.NewBatch(ws, p1, "LOT-A");
            // Kit type "1" is passed as a literal rather than taken from NewKitType. This first
            // call opens the transaction whose number the extra kit reuses.
            string transactionNo = KitsSetup.CreateKits(KitsSetup.Kit(ws, "1", "K1", p1, b1));

            StudyProductKitCreationDTO extra = KitsSetup.Kit(ws, "1", "K2", p1, b1);
            extra.cExtraKit = "Y";
            extra.nTransactionNo = transactionNo;
            // An extra kit with cExtraKit "Y" and an existing nTransactionNo returns "0" rather
            // than a new number. Its row carries the first call's transaction number.
            Assert.Equal("0", KitsSetup.CreateKits(extra));
            Assert.Equal(new[] { transactionNo, transactionNo },
                Db.Column(Db.Query("SELECT nTransactionNo FROM StudyProductKitCreationDtl WHERE vWorkSpaceId = '" + ws + "'"), "nTransactionNo"));

            // Kit type "x" makes the whole call throw. Afterwards only the first header and the
            // two earlier kit rows remain, so K3, which came before the bad line in the same call,
            // is rolled back as well.
            StudyProductKitCreationDTO bad = KitsSetup.Kit(ws, "x", "K4", p1, b1);
            Assert.ThrowsAny<Exception>(() => KitsSetup.CreateKits(KitsSetup.Kit(ws, "1", "K3", p1, b1), bad));
            Assert.Equal(1, Db.Query("SELECT * FROM StudyProductTransactionHdr WHERE vWorkSpaceId = '" + ws + "'").Rows.Count);
            Assert.Equal(2, Db.Query("SELECT * FROM StudyProductKitCreationDtl WHERE vWorkSpaceId = '" + ws + "'").Rows.Count);

            // An empty product type id still saves the kit, which brings the count to 3.
            StudyProductKitCreationDTO untyped = KitsSetup.Kit(ws, "1", "K5", p1, b1);
            untyped.nProductTypeID = "";
            KitsSetup.CreateKits(untyped);
            Assert.Equal(3, Db.Query("SELECT * FROM StudyProductKitCreationDtl WHERE vWorkSpaceId = '" + ws + "'").Rows.Count);
        }

        [Fact]
        public void AllocatedKitIsNotAvailableAndDispensedKitLeavesStock()
        {
            string ws = Db.NewId("WS-");
            string p1 = KitsSetup.NewProduct(ws, "Tab A"), b1 = KitsSetup.NewBatch(ws, p1, "LOT-A");
            KitsSetup.CreateKits(KitsSetup.Kit(ws, "1", "K1", p1, b1), KitsSetup.Kit(ws, "1", "K2", p1, b1));

            // Allocating K1 to subject S1 takes it off the available list and leaves K2.
            save.Save_InsertKitAllocation(new StudyProductKitCreationDTO { vWorkSpaceID = ws, vSubjectID = "S1", nProductNo = p1, vKitNo = "K1", vVisit = "V1", iModifyBy = "1" });
            Assert.Equal(new[] { "K2" }, Db.Column(fetch.Proc_GetAvailableKitNo(new AvailableKitDTO { vWorkSpaceID = ws }), "vKitNo"));

            StudyProductKitCreationDTO dispensed = new StudyProductKitCreationDTO {
                vWorkSpaceID = ws, vKitNo = "K2", vSubjectID = "S2", vRandomizationNo = "R2", vVisit = "V1", iModifyBy = "1" };
            // Dispensing K2 empties the available list and drops K2 from GetKitTypeNumber.
            // GetKitTypeNumber still lists the allocated K1.
            save.Save_StudyProductKitDispensingDtl(new List<StudyProductKitCreationDTO> { dispensed });
            Assert.Empty(fetch.Proc_GetAvailableKitNo(new AvailableKitDTO { vWorkSpaceID = ws }).Rows);
            Assert.Equal(new[] { "K1" }, Db.Column(fetch.GetKitTypeNumber(ws), "vKitNo"));
            // The dispensed row reads back with dispense type "K" and cUnblind "N", and the
            // visit-wise dispensing list has one row.
            DataRow row = new PmsGeneralRepository().DispensedKitNoVisitWise(dispensed).Rows.Cast<DataRow>().Single();
            Assert.Equal("K", row["cDispenseType"]);
            Assert.Equal("N", row["cUnblind"]);
            Assert.Single(fetch.GetKitDispensingDtlVisitWise(ws).Rows);

            // Saving the same line again with DATAOPMODE "3" undoes the dispense, and K2 is
            // available again.
            dispensed.DATAOPMODE = "3";
            save.Save_StudyProductKitDispensingDtl(new List<StudyProductKitCreationDTO> { dispensed });
            Assert.Equal(new[] { "K2" }, Db.Column(fetch.Proc_GetAvailableKitNo(new AvailableKitDTO { vWorkSpaceID = ws }), "vKitNo"));
        }

        [Fact]
        public void ActivatedKitIsNoLongerInactiveAndIsAudited()
        {
            string ws = Db.NewId("WS-");
            string p1 = KitsSetup.NewProduct(ws, "Tab A"), b1 = KitsSetup.NewBatch(ws, p1, "LOT-A");
            KitsSetup.CreateKits(KitsSetup.Kit(ws, "1", "K1", p1, b1), KitsSetup.Kit(ws, "1", "K2", p1, b1));
            PmsKitActivationRepository activation = new PmsKitActivationRepository();
            // p1 is converted because GetInActiveKitDtl takes an int. Both new kits start out
            // inactive.
            Assert.Equal(new[] { "K1", "K2" }, Db.Column(activation.GetInActiveKitDtl(Convert.ToInt32(p1), ws), "vKitNo"));

            // Activating K1 with an expiry date takes it off the inactive list and writes one
            // audit row that holds that expiry.
            activation.Update_KitActivation(new PmsKitActivationDTO { vWorkSpaceID = ws, nProductNo = p1, vKitNo = "K1", iModifyBy = "1", dExpiryDate = "2027-12-31" });

            Assert.Equal(new[] { "K2" }, Db.Column(activation.GetInActiveKitDtl(Convert.ToInt32(p1), ws), "vKitNo"));
            // The audit range runs from yesterday to tomorrow in dd-MMM-yyyy, and the invariant
            // culture keeps the month names in English on any machine. Today's activation
            // therefore falls inside the range.
            string yesterday = DateTime.Now.AddDays(-1).ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture);
            string tomorrow = DateTime.Now.AddDays(1).ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture);
            DataRow audit = activation.KitActivation_Audit(new PmsKitActivationDTO { vWorkSpaceID = ws, dStartDate = yesterday, dEndDate = tomorrow }).Rows.Cast<DataRow>().Single();
            Assert.Equal("K1", audit["vKitNo"]);
            Assert.Equal(new DateTime(2027, 12, 31), audit["dExpiryDate"]);
            // An end date before the activation, with no start date, returns no audit rows.
            Assert.Empty(activation.KitActivation_Audit(new PmsKitActivationDTO { vWorkSpaceID = ws, dEndDate = "2020-12-31" }).Rows);
        }
    }
}
