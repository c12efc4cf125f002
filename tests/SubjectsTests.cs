/*
 * Exercises the subject side of the data layer against a live database: randomization rows and
 * their product-type mapping, the dosing plan and the queries built on it, subject enrolment with
 * its audit history, and the visit sequence with cancellation. Rows are written through
 * PmsRecordSaveRepository and read back through PmsRecordFetchRepository, and every query filters
 * on the test's own workspace id. Order inside a test matters: the mapping, dosing and unblinding
 * steps read the randomization rows saved first. Kits come from the KitsSetup helpers.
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
    /// <summary>
    /// Randomization, dosing, subjects and their visits (PmsRecordSaveRepository,
    /// PmsRecordFetchRepository).
    /// </summary>
    public class SubjectsTests
    {
        private readonly PmsRecordSaveRepository save = new PmsRecordSaveRepository();
        private readonly PmsRecordFetchRepository fetch = new PmsRecordFetchRepository();
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a fresh workspace id and
        /// sees only its own rows.
        /// </summary>
        private readonly string ws = Db.NewId("WS-");

        /// <summary>
        /// Builds a one-table DataSet in the shape Save_RandomizationDetail takes, one row per
        /// formulation type with product type 0 and DataopMode 1. For types "T" and "R" it gives
        /// the rows R-T/S-T/T and R-R/S-R/R, and later steps refer to those derived values.
        /// </summary>
        private static DataSet RandomizationTable(string ws, params string[] formulationTypes)
        {
            DataTable t = new DataTable();
            t.Columns.Add("vWorkSpaceId");
            t.Columns.Add("vRandomizationNo");
            t.Columns.Add("vSubjectID");
            t.Columns.Add("vFormulationType");
            t.Columns.Add("nProductTypeID", typeof(int));
            t.Columns.Add("DataopMode", typeof(int));
            // Rows follow the argument order, and the assertions expect reads to come back in that
            // same order.
            foreach (string f in formulationTypes)
            {
                t.Rows.Add(ws, "R-" + f, "S-" + f, f, 0, 1);
            }
            DataSet ds = new DataSet();
            ds.Tables.Add(t);
            return ds;
        }

        [Fact]
        public void RandomizationRowsSavedThenMappedToAProductType()
        {
            // Only rows of type "T" get product type 7, so "R" keeps the 0 it was saved with,
            // giving "7","0" in the last assertion.
            Assert.True(save.Save_RandomizationDetail(RandomizationTable(ws, "T", "R")));
            // A blank mode is sent as 2, the update.
            save.Update_RandomizationDetailProductType(new List<UpdateRandomizationDetails>
            {
                new UpdateRandomizationDetails { vWorkSpaceID = ws, vFormulationType = "T", nProductTypeID = "7" }
            });

            DataTable rows = fetch.RandomizationDetailData(new GeneralDTO { vWorkSpaceId = ws });
            Assert.Equal(new[] { "T", "R" }, Db.Column(rows, "vFormulationType"));
            // Randomization number and subject are joined per row to check that both columns were
            // stored against the right formulation type.
            Assert.Equal(new[] { "R-T:S-T", "R-R:S-R" }, rows.AsEnumerable().Select(r => r["vRandomizationNo"] + ":" + r["vSubjectID"]));
            Assert.Equal(new[] { "7", "0" }, Db.Column(rows, "nProductTypeID"));
        }

        [Fact]
        public void SaveRandomizationDetailRefusesNoDataSet()
        {
            // A null DataSet is answered with false, not an exception.
            Assert.False(save.Save_RandomizationDetail(null));
        }

        /// <summary>
        /// Builds one dosing-plan row for this workspace, period 1 and day 1, with a dispense
        /// quantity of 2; only the code, subject, dose number, product type and barcode vary.
        /// </summary>
        private IMPDispensePlanDTO Dose(string code, string subject, string dose, string productType, string barCode)
        {
            return new IMPDispensePlanDTO
            {
                vWorkSpaceID = ws, iPeriod = "1", vRandomizationCode = code, iMySubjectNo = subject, iDoseNo = dose,
                iDayNo = "1", nProductTypeID = productType, vDosingBarCode = barCode, iDispenseQtyPerSubject = "2"
            };
        }

        [Fact]
        public void DosingPlanGivesTheLabelMatrixTheDoubleBlindCountAndTheUnblinding()
        {
            save.Save_RandomizationDetail(RandomizationTable(ws, "T", "R"));
            save.Update_RandomizationDetailProductType(new List<UpdateRandomizationDetails>
            {
                new UpdateRandomizationDetails { vWorkSpaceID = ws, vFormulationType = "T", nProductTypeID = "7" },
                new UpdateRandomizationDetails { vWorkSpaceID = ws, vFormulationType = "R", nProductTypeID = "8" }
            });
            // R01 gets three rows (dose 1 of products 7 and 8, dose 2 of product 7), and R02 and
            // R03 get one each; the barcodes B1 to B5 name each row in the assertions.
            save.Save_DosingDetail(new List<IMPDispensePlanDTO>
            {
                Dose("R01", "1", "1", "7", "B1"), Dose("R01", "1", "1", "8", "B2"), Dose("R01", "1", "2", "7", "B3"),
                Dose("R02", "2", "1", "8", "B4"), Dose("R03", "3", "1", "7", "B5")
            });

            // The matrix spans codes R01 to R02 in period 1, so B5 of R03 never appears.
            IMPDispensePlanDTO matrix = new IMPDispensePlanDTO
            {
                vWorkSpaceID = ws, iPeriod = "1", vRandomizationFromCode = "R01", vRandomizationToCode = "R02", iDose = "1", cDoseFlag = "Y"
            };
            // With cDoseFlag "Y" only dose 1 is kept, so B3 (dose 2 of R01) drops out; with "N"
            // the dose filter is off and all four rows of R01 and R02 return.
            Assert.Equal(new[] { "B1", "B2", "B4" }, Db.Column(fetch.Proc_GetGenrateIPLabelMatrix(matrix).Tables[0], "vDosingBarCode"));
            matrix.cDoseFlag = "N";
            Assert.Equal(new[] { "B1", "B2", "B3", "B4" }, Db.Column(fetch.Proc_GetGenrateIPLabelMatrix(matrix).Tables[0], "vDosingBarCode"));

            // R01 has three plan rows over two product types and two dose numbers, and the count
            // comes back as 2.
            DataTable count = fetch.Proc_GetDoubleBlindedCOUNT(new IMPDispensePlanDTO { vWorkSpaceID = ws, vRandomizationCode = "R01" });
            Assert.Equal("2", Convert.ToString(count.Rows[0][0]));

            // Barcode B4 unblinds to R02 and formulation type R, the type mapped to product 8,
            // which B4 carries.
            DataTable unblind = fetch.Proc_GetCodeUnblindData(new StudyProductKitCreationDTO { vWorkSpaceID = ws, vKitNo = "B4" });
            Assert.Equal("R02", unblind.Rows[0]["vRandomizationcode"]);
            Assert.Equal("R", unblind.Rows[0]["vFormulationType"]);

            // A kit (product type 7) dispensed to the subject of randomization number R-R: type K.
            string product = KitsSetup.NewProduct(ws, "Tab T");
            KitsSetup.CreateKits(KitsSetup.Kit(ws, "1", "KT1", product, KitsSetup.NewBatch(ws, product, "LOT-T")));
            // Kit KT1 goes to subject S-R under randomization number R-R, the row the helper built
            // for type R.
            save.Save_StudyProductKitDispensingDtl(new List<StudyProductKitCreationDTO> { new StudyProductKitCreationDTO { vWorkSpaceID = ws, vKitNo = "KT1", vSubjectID = "S-R", vRandomizationNo = "R-R", iModifyBy = "1" } });
            // Single asserts that the kit lookup returns exactly one row for KT1.
            DataRow kit = fetch.Proc_GetCodeUnblindData(new StudyProductKitCreationDTO { vWorkSpaceID = ws, vKitNo = "KT1", cDispenseType = "K" }).Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "R-R", "S-R", "R" }, new[] { kit["vRandomizationcode"], kit["vSubjectID"], kit["vFormulationType"] });
        }

        [Fact]
        public void SubjectEnrolledVisitNamedCancelledAndSeenInTheAuditTrails()
        {
            // Deriving the subject id from the workspace id keeps it unique per test.
            string subject = "S-" + ws;
            PMSRandomizationDTO enrol = new PMSRandomizationDTO
            {
                vWorkSpaceId = ws, vSubjectID = subject, vFirstName = "Asha", vSurName = "Rao", vInitials = "AR",
                vSiteNo = "IN-MUM-12", dBirthDate = "01-Jan-1990", iModifyBy = "5", cStatusIndi = "N", DATAMODE = "1"
            };
            // The site number is the last part of the given one.
            Assert.Equal("12", save.Save_SubjectMaster(enrol).Rows[0]["vSiteNo"]);
            // Resending with DATAMODE "2" updates the same subject, and the screening trail then
            // holds one row per save, in save order.
            enrol.vInitials = "AKR";
            enrol.DATAMODE = "2";
            save.Save_SubjectMaster(enrol);
            DataTable history = fetch.GetScreeningAuditTrail(new AuditTrailScreeningDTO { vSubjectID = subject });
            Assert.Equal(new[] { "AR", "AKR" }, Db.Column(history, "vInitials"));

            PMSRandomizationDTO visit = new PMSRandomizationDTO { vWorkSpaceId = ws, vSubjectID = subject, vRandomizationNo = "R01", cIsAllowNextVisit = "Y" };
            // The "Y" call returns Visit 1 and records it, as the previous-visit list shows; the
            // "N" call only names the next visit, Visit 2, and stores nothing.
            Assert.Equal("Visit 1", fetch.Proc_GetNextVisitName(visit).Rows[0]["vVisit"]);
            visit.cIsAllowNextVisit = "N";
            Assert.Equal("Visit 2", fetch.Proc_GetNextVisitName(visit).Rows[0]["vVisit"]);
            Assert.Equal(new[] { "Visit 1" }, Db.Column(fetch.Proc_GetPreviousVisitData(visit), "vVisit"));

            PMSRandomizationDTO cancel = new PMSRandomizationDTO { vWorkSpaceId = ws, vSubjectID = subject, vVisit = "Visit 1", vRemark = "missed", iModifyBy = "5" };
            // Cancelling returns a non-empty request number and marks the visit "C"; the name
            // Visit 1 becomes free again, so it is offered as the next visit.
            string requestNo = fetch.Proc_CancelPatientVisit(cancel);
            Assert.NotEqual("", requestNo);
            Assert.Equal(new[] { "C" }, Db.Column(fetch.Proc_GetPreviousVisitData(visit), "cStatusIndi"));
            Assert.Equal("Visit 1", fetch.Proc_GetNextVisitName(visit).Rows[0]["vVisit"]);

            PMSRandomizationDTO audit = new PMSRandomizationDTO { vWorkSpaceId = ws, vSubjectID = subject, vVisit = "Visit 1" };
            // Without DATAMODE the trail holds the visit's open (1) and cancel (3) rows; with
            // DATAMODE "3" it holds only the cancel row, which carries the request number.
            Assert.Equal(new[] { "1", "3" }, Db.Column(fetch.Proc_AuditTrailOfSubject(audit), "DataopMode"));
            audit.DATAMODE = "3";
            Assert.Equal(new[] { requestNo }, Db.Column(fetch.Proc_AuditTrailOfSubject(audit), "nRequestNo"));

            // Visits 1 and 2 open, Visit 1 cancelled: the next one follows Visit 2.
            visit.cIsAllowNextVisit = "Y";
            // Trace: the first call reopens Visit 1 and the second opens Visit 2; after Visit 1 is
            // cancelled, Visit 2 is the highest open visit, so the next name is Visit 3 and not
            // the free Visit 1.
            fetch.Proc_GetNextVisitName(visit);
            fetch.Proc_GetNextVisitName(visit);
            fetch.Proc_CancelPatientVisit(cancel);
            Assert.Equal("Visit 3", fetch.Proc_GetNextVisitName(visit).Rows[0]["vVisit"]);
        }

        [Fact]
        public void VisitsRefusedForASubjectNotEnrolledOrAVisitNotOpen()
        {
            PMSRandomizationDTO stranger = new PMSRandomizationDTO { vWorkSpaceId = ws, vSubjectID = "nobody", cIsAllowNextVisit = "Y" };
            // A subject who was never enrolled gets empty tables from both visit queries, not an
            // error.
            Assert.Equal(0, fetch.Proc_GetNextVisitName(stranger).Rows.Count);
            Assert.Equal(0, fetch.Proc_GetPreviousVisitData(stranger).Rows.Count);
            stranger.vVisit = "Visit 1";
            // Cancelling a visit for that subject throws IndexOutOfRangeException, and the test
            // expects exactly that type.
            Assert.Throws<IndexOutOfRangeException>(() => fetch.Proc_CancelPatientVisit(stranger));
        }
    }
}
