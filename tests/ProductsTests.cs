/*
 * Tests study products and their batches through PmsStudyPrdctRepository and
 * PmsProductBatchRepository. Product, AddProduct and Batch build the DTOs and the saved product
 * that both tests start from. AddProduct asserts the save message, then finds the new product's
 * number by name in the workspace list. Dates go in as year-month-day text and are expected back
 * in day-month-year form without leading zeros.
 */
using System;
using System.Data;
using System.Linq;
using BusinessDTO_ELROLIA;
using DatabaseOperation_ELROLIA.Contract;
using Xunit;

namespace Backend.Tests
{
    public class ProductsTests
    {
        internal static PmsStudyProductDTO Product(string ws, string type, string name)
        {
            // With the dates "2024-03-05" and "2024-04-16", a read by id is expected to give
            // "5-3-2024" and "16-4-2024".
            return new PmsStudyProductDTO
            {
                WorkspaceId = ws, PrdctKitIndication = "P", PrdctType = type, PrdctName = name, PrdctForm = "Tablet",
                IECApprovalDate = "2024-03-05", TlDate = "2024-04-16", ModifyBy = "1"
            };
        }

        /// <summary>Saves a product through the repository and gives back its number.</summary>
        internal static string AddProduct(string ws, string type, string name)
        {
            PmsStudyPrdctRepository repo = new PmsStudyPrdctRepository();
            Assert.Equal("Study Product saved Successfully.", repo.InsertStudyProductData(Product(ws, type, name)));
            // Last picks the most recently listed row when a name repeats within the workspace.
            return repo.GetStudyProduct(ws).AsEnumerable().Last(r => r["vProductName"].ToString() == name)["nProductNo"].ToString();
        }

        internal static PmsProductBatchDTO Batch(string ws, string productNo, string lot)
        {
            // MfgDate and RetentionQty are blank; the batch test expects them stored as 1 Jan 1900
            // and 0. cIsExpDate "D" marks ExpiryDate as a full date.
            return new PmsProductBatchDTO
            {
                ProductNo = productNo, Projectno = ws, Batchtype = "B", Batchno = lot, MfgDate = "",
                ExpiryDate = "2026-12-31", cIsExpDate = "D", ModifyBy = "1", RetentionQty = "", cSaveContinueFlag = "S"
            };
        }

        [Fact]
        public void StudyProduct_SavedEditedAndReadBackByListIdAndAuditTrail()
        {
            string ws = Db.NewId("WS-");
            // The workspace row carries study number 42, and a read by id reports that number as
            // ProjectNo.
            Db.Query("INSERT INTO WorkSpaceMst (vWorkSpaceId, vProjectNo, nStudyNo) VALUES ('" + ws + "', '" + ws + "', 42)");
            PmsStudyPrdctRepository repo = new PmsStudyPrdctRepository();
            string id = AddProduct(ws, "1", "Paracetamol");

            DataRow listed = repo.GetStudyProduct(ws).Rows[0];
            Assert.Equal("N", listed["cStatusIndi"]); // a blank status is stored as new
            PmsStudyProductDTO byId = repo.GetStudyProductById(int.Parse(id)).Single();
            Assert.Equal(("42", "Paracetamol", "5-3-2024", "16-4-2024"), (byId.ProjectNo, byId.PrdctName, byId.IECApprovalDate, byId.TlDate));

            PmsStudyProductDTO edit = Product(ws, "1", "Paracetamol 500");
            (edit.ProductNo, edit.Remark, edit.IECApprovalDate, edit.TlDate) = (id, "renamed", byId.IECApprovalDate, byId.TlDate);
            Assert.Equal("Study Product updated Successfully.", repo.PostEditStudyProduct(edit));
            byId = repo.GetStudyProductById(int.Parse(id)).Single();
            Assert.Equal(("Paracetamol 500", "renamed", "E", "5-3-2024", "16-4-2024"), (byId.PrdctName, byId.Remark, byId.StatusIndi, byId.IECApprovalDate, byId.TlDate));

            var audit = repo.GetStudyProductAuditTrail(int.Parse(id));
            // The audit trail holds the name as inserted and as edited, and each entry carries the
            // project number from the workspace.
            Assert.Equal(new[] { "Paracetamol", "Paracetamol 500" }, audit.Select(a => a.PrdctName));
            Assert.Equal("42", audit[0].ProjectNo);
            // GetStudyProductAuditTrailColor gives one row per save, so two here.
            Assert.Equal(2, repo.GetStudyProductAuditTrailColor(new PmsStudyProductDTO { ProductNo = id, vPageName = "StudyProduct" }).Rows.Count);
            // At this point the workspace has one product, so one approval-date row is listed.
            Assert.Single(repo.GetApprovalDateRepository(new PmsStudyProductDTO { WorkspaceId = ws }).Rows);

            PmsStudyProductDTO undated = Product(ws, "1", "Placebo");
            (undated.IECApprovalDate, undated.TlDate) = ("", "");
            repo.InsertStudyProductData(undated);
            string undatedNo = repo.GetStudyProduct(ws).AsEnumerable().Single(r => r["vProductName"].ToString() == "Placebo")["nProductNo"].ToString();
            byId = repo.GetStudyProductById(int.Parse(undatedNo)).Single();
            Assert.Equal(("Placebo", "", ""), (byId.PrdctName, byId.IECApprovalDate, byId.TlDate));
        }

        [Fact]
        public void ProductBatch_SavedEditedAndAudited_AndTheProductCheckTurnsToError()
        {
            string ws = Db.NewId("WS-");
            // The workspace has no WorkSpaceMst row here; the product is still saved and listed.
            string productNo = AddProduct(ws, "1", "Capsule C");
            PmsStudyPrdctRepository products = new PmsStudyPrdctRepository();
            PmsProductBatchRepository repo = new PmsProductBatchRepository();
            // Verification answers "success" while the product has no batch and "Error" once a
            // batch refers to it.
            Assert.Equal("success", products.GetStudyProductVerification(int.Parse(productNo)));

            Assert.Equal("Product Information saved Successfully.", repo.InsertDataPmsProductBatch(Batch(ws, productNo, "LOT-1")));
            Assert.Equal("Error", products.GetStudyProductVerification(int.Parse(productNo)));
            DataRow row = repo.GetProductBatchRepo(ws).Rows.Cast<DataRow>().Single();
            Assert.Equal(("LOT-1", "Capsule C", "N", 0), (row["vBatchLotNo"], row["vProductName"], row["cStatusIndi"], row["iRetentionQty"]));
            Assert.Equal(new DateTime(1900, 1, 1), row["dMfgDate"]); // a blank manufacturing date
            Assert.Equal(new DateTime(2026, 12, 31), row["dExpDate"]);
            string batchNo = row["nStudyProductBatchNo"].ToString();

            // A month-only expiry date ("M") is stored as the last day of that month.
            PmsProductBatchDTO edit = Batch(ws, productNo, "LOT-1A");
            // Setting ProductBatchNo makes the same save call an update, which answers with the
            // "updated" message.
            edit.ProductBatchNo = batchNo;
            edit.cIsExpDate = "M";
            edit.ExpiryDate = "Feb-2028";
            Assert.Equal("Product Information updated Successfully.", repo.InsertDataPmsProductBatch(edit));
            row = repo.GetProductBatchIDRepo(batchNo).Rows[0];
            // "Feb-2028" becomes 29 Feb 2028, because 2028 is a leap year.
            Assert.Equal(("LOT-1A", "E", new DateTime(2028, 2, 29)), (row["vBatchLotNo"], row["cStatusIndi"], row["dExpDate"]));

            DataTable audit = repo.GetAuditTrailRepo(batchNo);
            Assert.Equal(new[] { "LOT-1", "LOT-1A" }, audit.AsEnumerable().Select(r => r["vBatchLotNo"].ToString()));

            // A month-only expiry entered as a full date, or left empty (the default date).
            foreach (var (entered, stored) in new[] { ("2028-04-10", new DateTime(2028, 4, 30)), ("", new DateTime(1900, 1, 1)) })
            {
                // The edit keeps cIsExpDate "M". A full date such as 2028-04-10 still stores the
                // month end, 30 Apr, while an empty entry stores 1 Jan 1900.
                edit.ExpiryDate = entered;
                repo.InsertDataPmsProductBatch(edit);
                Assert.Equal(stored, repo.GetProductBatchIDRepo(batchNo).Rows[0]["dExpDate"]);
            }
        }
    }
}
