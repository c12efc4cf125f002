/*
 * Exercises PmsProductDispenseRepository against the one shared test database: each test makes its
 * own workspace ids with Db.NewId, inserts its rows with raw SQL through Db.Query, calls the
 * repository and checks what comes back. AddProduct builds the product and batch rows that the
 * dispense and combinational tests rely on. The dispense test chains its steps in order: receipts
 * create stock, lookups find it, a dispense makes a barcode, a QA approval marks it, and the
 * detail and print reads see the result, so an early failure stops the later checks.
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
    public class DispenseTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own repository.
        /// </summary>
        private readonly PmsProductDispenseRepository repo = new PmsProductDispenseRepository();

        // A product of type 1 in the workspace, and one batch of it for each lot; returns the
        // product number and the batch numbers.
        private static (string product, string[] batches) AddProduct(string ws, params string[] lots)
        {
            Db.Query("INSERT INTO StudyProductMst (vWorkSpaceId, nProductTypeID, vProductName) VALUES ('" + ws + "', 1, 'Tablet " + ws + "')");
            // Reading by workspace finds exactly one product because the workspace id is new to
            // this test; Rows[0] throws if the insert left no row.
            string product = Db.Query("SELECT nProductNo FROM StudyProductMst WHERE vWorkSpaceId = '" + ws + "'").Rows[0][0].ToString();
            foreach (string lot in lots)
            {
                Db.Query("INSERT INTO StudyProductBatchMst (nProductNo, vWorkSpaceId, vBatchLotNo) VALUES (" + product + ", '" + ws + "', '" + lot + "')");
            }
            // Ordered by lot text, so batches[i] follows the sorted lots rather than argument
            // order: for LOT1 and LOT2, batches[0] is LOT1's batch.
            string[] batches = Db.Query("SELECT nStudyProductBatchNo FROM StudyProductBatchMst WHERE vWorkSpaceId = '" + ws + "' ORDER BY vBatchLotNo")
                .Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToArray();
            return (product, batches);
        }

        [Fact]
        public void Periods_and_activities_of_a_study_are_listed()
        {
            string ws = Db.NewId("WS-");
            // The B workspace stores no period count and serves the empty case below.
            Db.Query("INSERT INTO WorkSpaceMst (vWorkSpaceId, iNoOfPeriods) VALUES ('" + ws + "', 2), ('" + ws + "B', NULL)");
            // Nodes 1 and 2 are in period 1 and node 3 in period 2, so per-period reads can be
            // told apart.
            Db.Query("INSERT INTO WorkSpaceNodeDetail (vWorkSpaceId, iNodeId, iPeriod, vNodeDisplayName, iDayNo, iDoseNo) VALUES "
                + "('" + ws + "', 1, 1, 'Dose P1 D1', 1, 1), ('" + ws + "', 2, 1, 'Dose P1 D2', 2, 1), ('" + ws + "', 3, 2, 'Dose P2 D1', 1, 1)");

            DataTable periods = repo.GetNoOfPeriodsByProjectNo(ws);
            // A stored count of 2 gives one row for each period, 1 and 2; the int cast needs the
            // column to come back as int.
            Assert.Equal(new[] { 1, 2 }, periods.Rows.Cast<DataRow>().Select(r => (int)r["TotalNoOfPeriods"]));
            Assert.All(periods.Rows.Cast<DataRow>(), r => Assert.Equal(ws, r["WorkSpaceId"]));
            // No period count stored: the two-column table without rows.
            DataTable none = repo.GetNoOfPeriodsByProjectNo(ws + "B");
            Assert.Equal(0, none.Rows.Count);
            Assert.Equal(2, none.Columns.Count);

            List<vActivity> activities = repo.GetActivityListRepocitory(ws, 1);
            // Period 1 gives nodes 1 and 2 in order, and node 3 of period 2 is left out.
            Assert.Equal(new[] { 1, 2 }, activities.Select(a => a.vActivityId));
            Assert.Equal("Dose P1 D2", activities[1].vActivityName);

            DataTable dosing = repo.GetDosingDetail(ws, 1, 2);
            Assert.Single(dosing.Rows);
            Assert.Equal("Dose P1 D2", dosing.Rows[0]["vNodeDisplayName"]);
            Assert.Equal(2, Convert.ToInt32(dosing.Rows[0]["iDayNo"]));
        }

        [Fact]
        public void Blinded_study_authorization_is_read_by_user_type()
        {
            string ws = Db.NewId("WS-");
            // Without a column list, the values follow the table's column order: workspace, user
            // type, flag.
            Db.Query("INSERT INTO DispenseAuthorizationForBlindedStudy VALUES ('" + ws + "', 'PH', 'Y'), ('" + ws + "', 'CRA', 'N')");

            DataTable auth = repo.DispenseAuthorizationforBlindedStudy(new DispenseAuthorizationforBlindedStudy { vWorkSpaceID = ws, vUserTypeCode = "PH" });

            Assert.Single(auth.Rows);
            Assert.Equal("Y", auth.Rows[0]["cIsAuthorized"]);
        }

        [Fact]
        public void Product_of_the_parent_workspace_is_dispensed_approved_and_seen_in_the_detail()
        {
            string parent = Db.NewId("PW-"), site = Db.NewId("SW-");
            // The parent's ParentWorkspaceId is empty and the site points at the parent, so the
            // site's lookups move to the parent.
            Db.Query("INSERT INTO WorkSpaceMst (vWorkSpaceId, ParentWorkspaceId) VALUES ('" + parent + "', ''), ('" + site + "', '" + parent + "')");
            var (product, batches) = AddProduct(parent, "LOT1", "LOT2");
            // Received as the receipt job saves lines: LOT2 on two lines at P, and a cancelled one.
            var receipts = new PmsProductReceiptRepository();
            string txn = Receipt.Header(parent, "ZRCP");
            // Five lines: LOT1 10 at P, LOT2 2 at P, 3 at P, 3 at S and 50 at P; the last one is
            // cancelled below.
            var lines = new[] { (batches[0], "10", "P"), (batches[1], "2", "P"), (batches[1], "3", "P"), (batches[1], "3", "S"), (batches[1], "50", "P") }
                .Select(l => { var dto = Receipt.Line(parent, txn, product, l.Item1, "ZRCP", l.Item2, "5"); dto.cLocationIndicator = l.Item3; return dto; }).ToArray();
            // ToArray runs all five inserts in order before the fifth result is taken as the
            // detail number to cancel.
            string cancelled = lines.Select(receipts.InsertDataPmsStudyProductDetails).ToArray()[4];
            lines[4].DataOPMode = "3";
            lines[4].nTransactionDtlNo = cancelled;
            // Saved again with mode 3 and its own detail number, the 50-unit line drops out of the
            // stock.
            receipts.InsertDataPmsStudyProductDetails(lines[4]);

            // Batch "0" means any batch; only stock at location P counts; the DTO moves to the parent.
            var query = new PmsProductDispenseDTO { vWorkSpaceId = site, nProductTypeID = "1", nProductNo = product, nBatchNo = "0" };
            // Batch "0" gives one row for each batch with stock at P: LOT1 and LOT2.
            Assert.Equal(2, repo.GetProductDetailByProject(query).Rows.Count);
            Assert.Equal(parent, query.vWorkSpaceId);
            // The lookup rewrote the workspace to the parent, so it is set back before the DTO is
            // reused.
            query.vWorkSpaceId = site;
            query.nBatchNo = batches[1];
            DataTable one = repo.GetProductDetailByProject(query);
            DataRow lot2 = Assert.Single(one.AsEnumerable());
            // 5 is LOT2's 2 + 3 at P; the 3 at S and the cancelled 50 are not counted.
            Assert.Equal(new object[] { "LOT2", 5 }, new[] { lot2["vBatchLotNo"], Convert.ToInt32(lot2["iSalableClStockQty"]) });
            Assert.Equal("LOT2", repo.GetInfoFromOuterBarcode(query).Rows[0]["vBatchLotNo"]);

            string barcode = Db.NewId("BC-");
            var dose = new PmsProductDispenseDTO { vWorkSpaceId = site, iPeriod = "1", iDayNo = "1", iDoseNo = "2", nProductTypeID = "1", nProductNo = product, nBatchNo = batches[1], vBarcode = barcode };
            // The dose is period 1, day 1, dose 2 of LOT2, which the detail and print reads below
            // look for.
            Assert.Equal(barcode, repo.PmsProductDuringDispense(dose).Rows[0]["vBarcode"]);

            var approval = new ProductReceiptSelectioNData { barcode = barcode, vQARemarks = "Checked", cIsQAReview = "Y", vDocTypeCode = "DSP", DataopMode = "1", iUserId = "7" };
            Assert.Equal("success", repo.Insert_ProductDispenseQAApprove(approval));
            approval.barcode = Db.NewId("NONE-");
            // A barcode that was never dispensed gives "error", not an exception.
            Assert.Equal("error", repo.Insert_ProductDispenseQAApprove(approval));

            DataTable detail = repo.GetDispenseDetail(site, 1, 1, 2);
            Assert.Single(detail.Rows);
            // The product name carries the parent's id because the product was added to the parent
            // workspace.
            Assert.Equal(new object[] { barcode, "Y", "Checked", "Tablet " + parent }, new[] { detail.Rows[0]["vBarcode"], detail.Rows[0]["cIsQAReview"], detail.Rows[0]["vQARemarks"], detail.Rows[0]["vProductName"] });

            // Blank numbers go as 0; text that is not a whole number throws before the call.
            var print = new PmsProductDispenseDTO { vWorkSpaceId = site, iPeriod = "1", iDayNo = "1", iDoseNo = "2" };
            Assert.Equal(barcode, repo.GetDispenseDetailForBarcodePrint(print).Rows[0]["vBarcode"]);
            print.nBatchNo = batches[0];
            // The only dispense was from LOT2, so filtering on LOT1's batch finds nothing.
            Assert.Empty(repo.GetDispenseDetailForBarcodePrint(print).Rows);
            // "2.0" has the value 2 but is not whole-number text.
            print.iDoseNo = "2.0";
            Assert.Throws<FormatException>(() => repo.GetDispenseDetailForBarcodePrint(print));
        }

        [Fact]
        public void Combinational_entries_are_saved_read_back_and_audited()
        {
            string ws = Db.NewId("WS-");
            var (product, batches) = AddProduct(ws, "LOT1");
            // Each entry shares the workspace, product and batch; only the kit number and quantity
            // vary.
            var kit = new Func<string, string, combinational>((kitNo, qty) => new combinational
            { vWorkSpaceId = ws, nProductTypeId = "1", nProductNo = product, nBatchNo = batches[0], nKitNo = kitNo, iCombinationalQty = qty, iUserId = "4" });

            Assert.Equal("success", repo.InsertCombinationalInfo(new List<combinational> { kit("101", "3"), kit("102", "4") }));
            // An empty list gives "" rather than "success".
            Assert.Equal("", repo.InsertCombinationalInfo(new List<combinational>()));
            // Saving the same kit again changes its quantity.
            Assert.Equal("success", repo.InsertCombinationalInfo(new List<combinational> { kit("101", "6") }));

            DataTable entries = repo.CombinationalInfo(new combinational { vWorkSpaceId = ws });
            // Kit 101 shows 6 from the second save, and each kit keeps one row.
            Assert.Equal(new[] { "101:6", "102:4" }, entries.Rows.Cast<DataRow>().Select(r => r["nKitNo"] + ":" + r["iCombinationalQty"]));
            var info = new PmsProductDispenseDTO { vWorkSpaceId = ws, nProductTypeID = "1", nProductNo = product, nBatchNo = batches[0] };
            Assert.Equal("LOT1", repo.PmsGetInfoForCombinational(info).Rows[0]["vBatchLotNo"]);

            DataTable audit = repo.AuditTrail(new combinational { nCombinationalMst = entries.Rows[0]["nCombinationalMst"].ToString() });
            // Kit 101's audit holds an insert (1) with 3, then an edit (2) with 6, matching the
            // insert and edit modes of DataObjOpenSaveModeEnum.
            Assert.Equal(new[] { "1:3", "2:6" }, audit.Rows.Cast<DataRow>().Select(r => r["DataopMode"] + ":" + r["iCombinationalQty"]));
        }
    }
}
