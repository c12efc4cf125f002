/*
 * Tests lookup and utility queries of the general, product, batch, study product and fetch
 * repositories. The rows are inserted directly with SQL or through ProductsTests helpers. The
 * facts cover finding studies and sites by project code, master lists that leave out deleted rows
 * and rows from other locations, product and batch selections by workspace, type, product list and
 * stock, audit trails joined to master names, and generic table calls built from column, condition
 * and update strings. Names carry the suffix u or the workspace ws, so reads over whole tables can
 * be narrowed to this fact's rows.
 */
using System;
using System.Data;
using System.Linq;
using BusinessDTO_ELROLIA;
using DatabaseOperation_ELROLIA.Contract;
using Xunit;

namespace Backend.Tests
{
    public class LookupsTests
    {
        [Fact]
        public void StudiesAndSites_AreFoundByTheirCodes()
        {
            // The study has an empty parent and the site points at the study. The site's project
            // number is the study code plus "-01", and both rows have status N.
            string study = Db.NewId("WS-"), site = Db.NewId("WS-"), code = "ST" + study;
            Db.Query("INSERT INTO WorkSpaceMst (vWorkSpaceId, vProjectNo, ParentWorkspaceId, cStatusIndi) VALUES ('" + study + "', '" + code + "', '', 'N'), ('"
                + site + "', '" + code + "-01', '" + study + "', 'N')");
            Db.Query("INSERT INTO workspaceprotocoldetail (vWorkSpaceId, vProjectNo) VALUES ('" + study + "', '" + code + "')");
            PmsProductBatchRepository batches = new PmsProductBatchRepository();

            Assert.Contains(new PmsStudyPrdctRepository().GetProjectNo(), p => p.vWorkSpaceId == study && p.vProjectNo == code);
            // GetProjectNoRepo finds both study and site by the code, and the result is sorted so
            // their order does not matter. The _New variant returns only the study.
            Assert.Equal(new[] { code, code + "-01" }, Db.Column(batches.GetProjectNoRepo(null, code, null), "vStudyCode").OrderBy(c => c));
            Assert.Equal(new[] { study }, Db.Column(batches.GetProjectNoRepo_New(null, code, null), "vWorkSpaceId"));
            // ProjectNumberRepository takes the code in vWorkSpaceID and finds both rows.
            Assert.Equal(2, new PmsGeneralRepository().ProjectNumberRepository(new ProjectNameDTO { vWorkSpaceID = code }).Rows.Count);
            Assert.Equal(new[] { code, code + "-01" }, Db.Column(batches.GetProtocolAndSite(code), "vSiteNo"));
            Assert.Equal(2, batches.GetProtocolAndSiteByView(code).Rows.Count);
            // The site's parent lookup returns the study id.
            Assert.Equal(new[] { study }, Db.Column(new PmsGeneralRepository().GetSiteParentIdRepoMaster(new ProjectDetailDTO { vWorkSpaceId = site }), "ParentWorkspaceId"));
        }

        [Fact]
        public void MasterLookups_LeaveOutDeletedAndOtherLocationRows()
        {
            string u = Db.NewId("");
            // Of the three reasons, only r1 has both the requested location L1 and status N. r2 is
            // at L2 and r3 has status D.
            Db.Query("INSERT INTO ReasonMst (vReasonDesc, vOperationCode, vLocationCode, cStatusIndi) VALUES ('r1" + u + "', 'OP" + u + "', 'L1', 'N'), ('r2" + u + "', 'OP" + u + "', 'L2', 'N'), ('r3" + u + "', 'OP" + u + "', 'L1', 'D')");
            // The two storage areas share a location but differ in type, so asking for type 8
            // gives only a2.
            Db.Query("INSERT INTO StorageAreaMst (vStorageAreaName, nStorageTypeId, vLocationCode, cStatusIndi) VALUES ('a1" + u + "', 7, 'L" + u + "', 'N'), ('a2" + u + "', 8, 'L" + u + "', 'N')");
            Db.Query("INSERT INTO Online_TransporterMst (vTransporterName, cStatusIndi) VALUES ('t1" + u + "', 'N'), ('t2" + u + "', 'D')");
            Db.Query("INSERT INTO FormulationMst (vFormulationName, cStatusIndi) VALUES ('f1" + u + "', 'N'), ('f2" + u + "', 'D')");
            Db.Query("INSERT INTO SponserMst (vSponserName, cStatusIndi) VALUES ('s1" + u + "', 'N'), ('s2" + u + "', 'C')");
            Db.Query("INSERT INTO USERMST (vFirstName, vLastName, vUserTypeCode, cStatusIndi) VALUES ('Ann', 'PM" + u + "', 'QA', 'N')");
            PmsGeneralRepository repo = new PmsGeneralRepository();

            Assert.Equal(new[] { "r1" + u }, Db.Column(repo.ReasonDescMaster(new PmsReasonMstDTO { vOperationCode = "OP" + u, vLocationCode = "L1" }), "vReasonDesc"));
            Assert.Equal(new[] { "a2" + u }, Db.Column(repo.GetStorageAreaDataMaster(new PmsStorageAreaDTO { nStorageTypeId = "8", vLocationCode = "L" + u }), "vStorageAreaName"));
            // These lists cover whole tables, so the results are narrowed to this fact's suffix.
            // Rows with status D, or C for sponsors, are left out.
            Assert.Equal(new[] { "t1" + u }, Db.Column(repo.GetTransportModeRepo(), "vTransporterName").Where(n => n.EndsWith(u)));
            Assert.Equal(new[] { "f1" + u }, Db.Column(repo.GetProductFormRepository(), "vFormulationName").Where(n => n.EndsWith(u)));
            Assert.Equal(new[] { "s1" + u }, Db.Column(new PmsStudyPrdctRepository().GetSponsorNameRepository(), "vSponserName").Where(n => n.EndsWith(u)));
            // The project manager view formats a user as first name, last name and user type code
            // in parentheses.
            Assert.Contains("Ann PM" + u + " (QA)", Db.Column(new PmsRecordFetchRepository().View_ProjectManager(), "ProjectManagerWithProfile"));
        }

        [Fact]
        public void ProductLookups_SelectByWorkspaceTypeListAndStock()
        {
            string ws = Db.NewId("WS-");
            // Products A and B are type 1 and C is type 2. Only A and B get batches.
            string a = ProductsTests.AddProduct(ws, "1", "A"), b = ProductsTests.AddProduct(ws, "1", "B");
            ProductsTests.AddProduct(ws, "2", "C");
            PmsProductBatchRepository batches = new PmsProductBatchRepository();
            batches.InsertDataPmsProductBatch(ProductsTests.Batch(ws, a, "LA"));
            batches.InsertDataPmsProductBatch(ProductsTests.Batch(ws, b, "LB"));
            string batchA = batches.GetProductBatchRepo(ws).Rows[0]["nStudyProductBatchNo"].ToString();
            // Both stock rows are for A's batch at indicator K: 10 live units and 50 units with
            // status D.
            Db.Query("INSERT INTO StudyProductBatchStockMst (vWorkSpaceId, nProductNo, nStudyProductBatchNo, cTransferIndi, iSalableClStockQty, cStatusIndi) VALUES ('"
                + ws + "', " + a + ", " + batchA + ", 'K', 10, 'N'), ('" + ws + "', " + a + ", " + batchA + ", 'K', 50, 'D')"); // 'D': a cancelled line's row
            Db.Query("INSERT INTO StudyProductTransactionHdr (vWorkSpaceId, cTransferIndi) VALUES ('" + ws + "', 'P'), ('" + ws + "', 'K')");
            PmsGeneralRepository repo = new PmsGeneralRepository();

            Assert.Equal(new[] { "A", "B", "C" }, Db.Column(repo.ProductNameRepository(new ProductBatchDTO { vWorkSpaceID = ws }), "vProductName"));
            Assert.Equal(new[] { "C" }, Db.Column(repo.ProductNameRepository(new ProductBatchDTO { vWorkSpaceID = ws, nProductTypeID = "2" }), "vProductName"));
            // Filtering by indicator K gives only A, the product that has stock rows at K.
            Assert.Equal(new[] { "A" }, Db.Column(repo.ProductNameRepository(new ProductBatchDTO { vWorkSpaceID = ws, cTransferIndi = "K" }), "vProductName"));
            Assert.Equal(new[] { "LB" }, Db.Column(repo.GetBatchLotNoRepo(ws, b), "vBatchLotNo"));
            // GetBatchLotNoRepo takes a comma-separated product list. One product gives its one
            // lot, and both products give both lots.
            Assert.Equal(new[] { "LA", "LB" }, Db.Column(repo.GetBatchLotNoRepo(ws, a + "," + b), "vBatchLotNo"));
            Assert.Equal(new[] { "1", "2" }, Db.Column(repo.GetProductTypeRepo(ws), "nProductTypeID"));
            Assert.Equal(new[] { "1" }, Db.Column(repo.GetProductTypeRepo_New(ws), "nProductTypeID")); // types with a batch
            PmsStudyPrdctRepository products = new PmsStudyPrdctRepository();
            Assert.Single(products.ProductTransferDetailRepository(new ProductTransferDetail { vWorkSpaceId = ws, charIndi = "K" }).Rows);
            Assert.Equal(new[] { "C" }, Db.Column(products.StudyProductDataForTransferRepository(new ProductTransferDetail { vWorkSpaceId = ws, nProductTypeID = "2" }), "vProductName"));
            Assert.Equal(2, batches.StudyProductBatchDataForTransferRepository(new ProductTransferDetail { vWorkSpaceId = ws, nProductTypeID = "1" }).Rows.Count);
            Assert.Empty(batches.StudyProductBatchDataForTransferRepository(new ProductTransferDetail { vWorkSpaceId = ws, nProductTypeID = "2" }).Rows);
            Assert.Equal(3, batches.GetProductNameProductbatchRepo(ws).Rows.Count);

            // There are 10 live units, so 4 + 6 = 10 fits and gives Y, while 4 + 7 = 11 gives N.
            // If the 50 units with status D counted, 11 would also fit.
            ProductVerificationQty qty = new ProductVerificationQty { vWorkSpaceId = ws, nProductNo = a, nStudyProductBatchNo = batchA, iRetentionQty = "4", iVerificationQty = "6" };
            Assert.Equal("Y", repo.GetQtyDetailVerificationReposiroty(qty).Rows[0]["cQtyAvailable"]);
            qty.iVerificationQty = "7";
            Assert.Equal("N", repo.GetQtyDetailVerificationReposiroty(qty).Rows[0]["cQtyAvailable"]);
            // cSameUser compares the two user ids: equal ids give Y and different ids give N.
            Assert.Equal("Y", repo.CheckSameUserTransaction(new SameUserTransaction { iUserId = "3", iUserIdTransaction = "3" }).Rows[0]["cSameUser"]);
            Assert.Equal("N", repo.CheckSameUserTransaction(new SameUserTransaction { iUserId = "3", iUserIdTransaction = "4" }).Rows[0]["cSameUser"]);
        }

        [Fact]
        public void AuditTrails_ListTheStoredChangesWithTheirMasterNames()
        {
            string ws = Db.NewId("WS-"), u = Db.NewId("");
            Db.Query("INSERT INTO WorkSpaceMst (vWorkSpaceId, vProjectNo) VALUES ('" + ws + "', 'P" + u + "')");
            string id = ProductsTests.AddProduct(ws, "1", "A");
            PmsStudyProductDTO edit = ProductsTests.Product(ws, "1", "A2");
            edit.ProductNo = id;
            new PmsStudyPrdctRepository().PostEditStudyProduct(edit);
            PmsGeneralRepository repo = new PmsGeneralRepository();

            // Reads the audit rows for this product id and joins vWorkSpaceId to WorkSpaceMst to
            // add vProjectNo. The create and the edit give two rows, A and then A2.
            DataTable dt = repo.GetAuditTrail(new AuditTrailDTO { vTableName = "StudyProductMstAudit", vIdName = "nProductNo", vIdValue = id, vFieldName = "vWorkSpaceId", vMasterTableName = "WorkSpaceMst", vMasterFieldName = "vProjectNo" });
            Assert.Equal(new[] { "A", "A2" }, Db.Column(dt, "vProductName"));
            Assert.Equal("P" + u, dt.Rows[1]["vProjectNo"]);

            Db.Query("INSERT INTO LocationMst (vLocationCode, vLocationName) VALUES ('X" + u + "', 'Xtown'), ('Y" + u + "', 'Ytown')");
            // The user's vLocationCode holds two location codes joined by a comma.
            Db.Query("INSERT INTO USERMST (vFirstName, vLocationCode) VALUES ('U" + u + "', 'X" + u + ",Y" + u + "')");
            // With cCommaSeprate "Y" the list is split and each code is mapped to its location
            // name, giving Xtown,Ytown. With "N" the whole string is matched as a single code,
            // nothing is found, and the name is DBNull.
            AuditTrailDTO user = new AuditTrailDTO { vTableName = "USERMST", vFieldName = "vLocationCode", vAuditFieldName = "vFirstName", vAuditFieldValue = "U" + u, vJoinvMasterFieldName = "vLocationCode", cCommaSeprate = "Y", vMasterFieldName = "vLocationName", vMasterTableName = "LocationMst" };
            Assert.Equal("Xtown,Ytown", repo.GetAuditTrail_UserMaster(user).Rows[0]["vLocationName"]);
            user.cCommaSeprate = "N";
            Assert.Equal(DBNull.Value, repo.GetAuditTrail_UserMaster(user).Rows[0]["vLocationName"]);
        }

        [Fact]
        public void GenericTableCalls_UpdateColumnsThenReadThemBack()
        {
            string ws = Db.NewId("WS-");
            string id = ProductsTests.AddProduct(ws, "1", "Before");
            // The table, update, condition, order and column parts are strings that go into the
            // SQL the repositories build. The same object drives both the update and the reads
            // below.
            ExecuteDataTable call = new ExecuteDataTable
            {
                Table_Name_1 = "StudyProductMst", vUpdateColumnNameWithValue = "vProductName = 'After', vRemark = 'set'",
                WhereCondition_1 = "nProductNo = " + id, OrderBy_1 = "order by nProductNo", columnName_1 = "nProductNo, vProductName, vRemark"
            };
            // The update answers with one value in Column1, asserted as 1 for the single product
            // row it changed.
            Assert.Equal("1", new PmsRecordSaveRepository().Update_ParticularColumnsInTable(call).Tables[0].Rows[0]["Column1"].ToString());

            PmsGeneralRepository repo = new PmsGeneralRepository();
            DataTable dt = repo.ExecuteDataTable(call);
            // The read returns only the three listed columns.
            Assert.Equal(("After", "set", 3), (dt.Rows[0]["vProductName"], dt.Rows[0]["vRemark"], dt.Columns.Count));
            call.WhereCondition_1 = "vWorkSpaceId = '" + ws + "'";
            // With an empty column list and a ws condition the one product is still returned.
            // Get_BlankTableStructure then gives the table's columns with no rows.
            call.columnName_1 = "";
            Assert.Single(repo.ExecuteDataSet(call).Tables[0].Rows);

            DataTable blank = new PmsRecordFetchRepository().Get_BlankTableStructure(call).Tables[0];
            Assert.Empty(blank.Rows);
            Assert.Contains("vProductName", blank.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        }
    }
}
