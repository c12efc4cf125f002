/*
 * Exercises the storage masters: storage types and areas, storage locations, users' rights on a
 * location, the location master list, and transporters. Most saves pass no id to insert and pass
 * the returned id to edit. A status of "D" inactivates or deletes. Each step is checked through
 * its audit trail, whose DataopMode column records insert "1", edit "2" and delete "3" in order.
 * Every test works under its own location code, so reads can be narrowed to the rows it saved.
 */
using System;
using System.Data;
using System.Linq;
using BusinessDTO_ELROLIA;
using DatabaseOperation_ELROLIA.Contract;
using Xunit;

namespace Backend.Tests
{
    public class StorageTests
    {
        /// <summary>
        /// Inserts a storage location under code loc and returns its generated number, read back
        /// through the location-code filter.
        /// </summary>
        private static string NewStorageLocation(string loc, string name)
        {
            PmsStorageLCNRepository repo = new PmsStorageLCNRepository();
            // No LocationNo is set, so the repository takes this as an insert rather than an
            // update.
            repo.InsertDataPmsStorageLocation(new PmsStorageLocationDTO
                { LocationName = name, LocationType = "P", LocationMaxTemp = "8", ModifyBy = "1", vLocationCode = loc });
            // The list of its location code holds it alone.
            return repo.GetAllStorageLocation(new PmsStorageLocationDTO { vLocationCode = loc }).AsEnumerable()
                .Single()["nStorageLocationNo"].ToString();
        }

        [Fact]
        public void StorageTypesAndAreasAreSavedEditedListedAndAudited()
        {
            string loc = Db.NewId("LC-"), name = Db.NewId("Store-");
            PmsStorageTypeRepository types = new PmsStorageTypeRepository();
            types.InsertStorageTypeRepo(new PmsStorageTypeDTO { vLocationCode = loc, vStorageType = "Quarantine", iModifyBy = "1", cStatusIndi = "N", DATAOPMODE = "1" });
            // The insert does not return the id, so the first type listed for loc supplies it.
            string typeId = types.GetStroageTypeRepo(loc).Rows[0]["nStorageTypeID"].ToString();
            // Mode "2" with the same id renames the type, which adds a second audit row.
            types.InsertStorageTypeRepo(new PmsStorageTypeDTO { nStorageTypeID = typeId, vLocationCode = loc, vStorageType = "Cold room", iModifyBy = "1", cStatusIndi = "E", DATAOPMODE = "2" });
            Assert.Equal(2, types.GetStorageTypeAuditRepo(typeId).Rows.Count);

            PmsStorageAreaRepository areas = new PmsStorageAreaRepository();
            // The storage type list for the location already shows the renamed type.
            Assert.Equal("Cold room", Assert.Single(areas.GetStorageArea(loc).AsEnumerable())["vStorageType"]);
            string locationNo = NewStorageLocation(loc, name);
            Assert.Contains(areas.GetStorageLocationName().AsEnumerable(), r => r["nStorageLocationNo"].ToString() == locationNo);
            // The new location's number maps to exactly one location type row.
            Assert.Single(areas.GetLocationTypeRepository(locationNo).Rows);

            // Blank modifier and status go as empty text.
            areas.InsertEditStorageAreaRepo(new PmsStorageAreaDTO
                { nStorageLocationNo = locationNo, nStorageTypeId = typeId, vStorageAreaName = "Freezer 1", vRackName = "R1", vLocationCode = loc, DATAOPMODE = "1" });
            // The area row carries the location name joined in from the storage location.
            DataRow area = Assert.Single(areas.GetStorageAreaDataRepo(new PmsStorageAreaDTO { vLocationCode = loc }).AsEnumerable());
            Assert.Equal(name, area["vStorageLocationName"]);
            string areaNo = area["nStorageAreaNo"].ToString();
            // Passing nStorageAreaNo with mode "2" edits the same area instead of adding one.
            areas.InsertEditStorageAreaRepo(new PmsStorageAreaDTO
                { nStorageAreaNo = areaNo, nStorageLocationNo = locationNo, nStorageTypeId = typeId, vStorageAreaName = "Freezer 2", vLocationCode = loc, iModifyBy = "1", DATAOPMODE = "2" });
            Assert.Equal("Freezer 2", areas.GetStorageDataRepo(areaNo).Rows[0]["vStorageAreaName"]);
            // The audit trail holds the insert and the edit in that order.
            Assert.Equal(new[] { "1", "2" }, areas.GetStorageAuditRepo(areaNo).AsEnumerable().Select(r => r["DataopMode"].ToString()));

            // A deleted storage type leaves the area screen's type list.
            types.InsertStorageTypeRepo(new PmsStorageTypeDTO { nStorageTypeID = typeId, vLocationCode = loc, iModifyBy = "1", DATAOPMODE = "3" });
            Assert.Empty(areas.GetStorageArea(loc).Rows);
        }

        [Fact]
        public void StorageLocationIsInsertedEditedAndInactivated()
        {
            string loc = Db.NewId("LC-"), name = Db.NewId("Store-");
            string no = NewStorageLocation(loc, name);
            PmsStorageLCNRepository repo = new PmsStorageLCNRepository();
            // Setting LocationNo turns the same call into an update, reported by its message text.
            Assert.Equal("Storage Location updated Successfully.", repo.InsertDataPmsStorageLocation(new PmsStorageLocationDTO
                { LocationNo = no, LocationName = name, LocationType = "P", LocationMaxTemp = "25", ModifyBy = "1", vLocationCode = loc, Remarks = "wider range" }));
            Assert.Equal("25", repo.GetSelectStorageLocation(no).Rows[0]["vStorageLocMaxTemp"]);

            // Status "D" on the same call inactivates the location.
            Assert.Equal("Storage Location inactivated Successfully.", repo.InsertDataPmsStorageLocation(new PmsStorageLocationDTO
                { LocationNo = no, LocationName = name, LocationType = "P", ModifyBy = "1", vLocationCode = loc, cStatusIndi = "D", Remarks = "closed" }));
            // An empty filter lists all active locations, which no longer include this one.
            Assert.DoesNotContain(repo.GetAllStorageLocation(new PmsStorageLocationDTO()).AsEnumerable(), r => r["nStorageLocationNo"].ToString() == no);
            Assert.Contains(repo.GetInActiveLocationRepository().AsEnumerable(), r => r["nStorageLocationNo"].ToString() == no);
            // The audit trail shows insert, update and inactivation as modes 1, 2 and 3.
            Assert.Equal(new[] { "1", "2", "3" }, repo.GetSelectAuditDataMaster(no).AsEnumerable().Select(r => r["DataopMode"].ToString()));
        }

        [Fact]
        public void UserRightsGivenAndEditedShowInBothRightsLists()
        {
            string user = Db.NewId("user-");
            // The user row is written directly, and its generated id is then found by the unique
            // name.
            Db.Query("INSERT INTO USERMST (vUserName) VALUES ('" + user + "')");
            int userNo = Convert.ToInt32(Db.Query("SELECT iUserId FROM USERMST WHERE vUserName = '" + user + "'").Rows[0][0]);
            string locationNo = NewStorageLocation(Db.NewId("LC-"), Db.NewId("Store-"));
            PmsStorageLCNRepository repo = new PmsStorageLCNRepository();

            // A blank withdrawn date is stored as 1900-01-01, no withdrawal.
            Assert.Equal("Data Saved Successfully", repo.InsertDataPmsUserRights(new UserRights
                { vStorageLocationNo = locationNo, iUserNo = userNo.ToString(), vActiveFlag = "Y", bREadAccess = "1", bWriteAccess = "0", ModifyBy = "1", dAccessWithdrawnDate = "" }));
            DataRow right = Assert.Single(repo.GetRightsListByLctnNo(locationNo, userNo).AsEnumerable());
            Assert.Equal(user, right["UserName"]);
            Assert.Equal("1900-01-01 00:00:00.000", right["InactivatedDate"]);

            // The edit is keyed on location and user. It makes the right inactive, grants write
            // access and sets a withdrawal time.
            repo.EditDataPmsUserRights(new UserRights
                { vStorageLocationNo = locationNo, iUserNo = userNo.ToString(), vActiveFlag = "N", bREadAccess = "1", bWriteAccess = "1", ModifyBy = "1", dAccessWithdrawnDate = "14-Dec-2026 12:00" });
            DataRow mine = Assert.Single(repo.GetRightsofUserByLctnNo(locationNo, userNo).AsEnumerable());
            Assert.Equal("1", mine["Write"]);
            // InactivatedDate comes back as the same text that was sent, so it is compared as a
            // string.
            Assert.Equal("14-Dec-2026 12:00", mine["InactivatedDate"]);
        }

        [Fact]
        public void LocationMasterListsOnlyActiveLocationsOfTypeL()
        {
            string code = Db.NewId("LC-");
            // Three rows share one code: an active type L, a deleted type L and an active type S.
            // Only the first should be listed.
            Db.Query("INSERT INTO LocationMst (vLocationCode, cLocationType, cStatusIndi) VALUES ('" + code + "', 'L', 'N'), ('" + code + "', 'L', 'D'), ('" + code + "', 'S', 'N')");
            DataRow location = Assert.Single(new PmsStorageLCNRepository().GetAllStorageLocationMst().AsEnumerable(), r => r["vLocationCode"].ToString() == code);
            Assert.Equal("N", location["cStatusIndi"]);
        }

        [Fact]
        public void TransporterIsAddedEditedAndCancelledWithItsAuditTrail()
        {
            string loc = Db.NewId("LC-");
            PmsTransporterRepository repo = new PmsTransporterRepository();
            // Leaving nTransporterNo blank inserts a new transporter.
            Assert.Equal("Transporter saved Successfully", repo.InsertDataPmsTransporter(new PmsTransporterDTO
                { vTransporterName = "Fast Freight", vTransportType = "Road", iModifyBy = "1", vLocationCode = loc }));
            DataRow transporter = Assert.Single(repo.GetTransporterRepo(new PmsTransporterDTO { vLocationCode = loc }).AsEnumerable());
            string no = transporter["nTransporterNo"].ToString();
            // The transporter code is built as "TR" followed by the generated number.
            Assert.Equal("TR" + no, transporter["vTransporterCode"]);

            // Passing the number and code edits the same transporter, here changing the transport
            // type to Air.
            Assert.Equal("Transporter updated Successfully", repo.InsertDataPmsTransporter(new PmsTransporterDTO
                { nTransporterNo = no, vTransporterCode = "TR" + no, vTransporterName = "Fast Freight", vTransportType = "Air", iModifyBy = "1", vLocationCode = loc, vRemark = "now by air" }));
            Assert.Equal("Air", repo.GetTransporterDataRepo(no).Rows[0]["vTransportType"]);
            // Status "D" with just the number inactivates the transporter, and the record stays
            // readable with that status.
            Assert.Equal("Transporter inactivated Successfully", repo.InsertDataPmsTransporter(new PmsTransporterDTO
                { nTransporterNo = no, iModifyBy = "1", vLocationCode = loc, cStatusIndi = "D", vRemark = "contract ended" }));
            Assert.Equal("D", repo.GetTransporterDataRepo(no).Rows[0]["cStatusIndi"]);
            // The audit trail has one row each for insert, update and inactivation.
            Assert.Equal(new[] { "1", "2", "3" }, repo.GetAuditTrailRepo(no).AsEnumerable().Select(r => r["DataopMode"].ToString()));
        }
    }
}
