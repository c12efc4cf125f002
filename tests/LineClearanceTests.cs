/*
 * Tests the line clearance repository. Checklists are saved per section, read back as a DataSet of
 * four tables named Accordian1 to Accordian4, reviewed by QA and audited. Checklist turns "check
 * point|status|remarks" strings into detail rows on a DTO with fixed product, batch, period, day
 * and dose values, so the saves and reads in one fact address the same checklist. Rows flattens
 * the rows that are read back into "point:status:QA review" strings for comparison. The save calls
 * answer "success" or "error".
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
    public class LineClearanceTests
    {
        private readonly PmsLineClearanceRepository repo = new PmsLineClearanceRepository();

        /// <summary>
        /// An empty remarks part becomes null. Each row string needs both separators because p[2]
        /// is always read. With no rows the Table is empty, and the save answers that with "error".
        /// </summary>
        private static PmsLineClearanceDTO Checklist(string ws, string accordion, params string[] rows)
        {
            // Each row is "check point|status|remarks".
            return new PmsLineClearanceDTO
            {
                vWorkSpaceId = ws, nProductTypeID = "1", nProductNo = "12", nBatchNo = "11", iPeriod = "1", iDayNo = "2", iDoseNo = "1",
                iModifyBy = "5", iTypeOfAccordian = accordion,
                Table = rows.Select(r => r.Split('|')).Select(p => new PmsLineClearanceDtlDTO { vCheckPoint = p[0], cStatus = p[1], vRemarks = p[2] == "" ? null : p[2] }).ToList()
            };
        }

        private static IEnumerable<string> Rows(DataTable table)
        {
            return table.Rows.Cast<DataRow>().Select(r => r["vCheckPoint"] + ":" + r["cStatus"] + ":" + r["cIsQAReview"]);
        }

        [Fact]
        public void Checklist_in_two_sections_is_read_back_split_and_its_QA_review_is_audited()
        {
            string ws = Db.NewId("WS-");
            Assert.Equal("success", repo.InsertPmsLineClearance(Checklist(ws, "1", "Area clean|Y|", "No previous labels|Y|none left")));
            Assert.Equal("success", repo.InsertPmsLineClearance(Checklist(ws, "3", "Balance calibrated|N|due")));

            // A null section number reads every section, and this read DTO carries no rows.
            PmsLineClearanceDTO read = Checklist(ws, null);
            DataSet all = repo.GetLineClearanceData(read);
            Assert.Equal(new[] { "Accordian1", "Accordian2", "Accordian3", "Accordian4" }, all.Tables.Cast<DataTable>().Select(t => t.TableName));
            // Saved rows start with cIsQAReview "N". Section 2 got nothing, and section 3 holds
            // the one row saved under "3".
            Assert.Equal(new[] { "Area clean:Y:N", "No previous labels:Y:N" }, Rows(all.Tables[0]));
            Assert.Empty(all.Tables[1].Rows);
            Assert.Equal(new[] { "Balance calibrated:N:N" }, Rows(all.Tables["Accordian3"]));

            // The QA save updates the stored Balance calibrated row in section 3. It sets the
            // status to Y and cIsQAReview to Y, puts the QA remarks in vRemarksForQA and records
            // user 9 as the modifier.
            PmsLineClearanceDTO qa = Checklist(ws, "3", "Balance calibrated|Y|calibrated today");
            qa.cIsQAReview = "Y";
            qa.vRemarks = "QA checked";
            qa.iModifyBy = "9";
            Assert.Equal("success", repo.InsertPmsLineClearanceForQA(qa));

            // One section asked for: the other three come back empty.
            read.iTypeOfAccordian = "3";
            DataSet third = repo.GetLineClearanceData(read);
            Assert.Empty(third.Tables[0].Rows);
            Assert.Equal(new[] { "Balance calibrated:Y:Y" }, Rows(third.Tables[2]));
            Assert.Equal("QA checked", third.Tables[2].Rows[0]["vRemarksForQA"]);

            // Auditing the row by its detail number lists the insert (mode 1, by user 5) and then
            // the QA update (mode 2, by user 9).
            read.nLineClearanceDtlNo = third.Tables[2].Rows[0]["nLineClearanceDtlNo"].ToString();
            DataTable audit = repo.LineClearanceAuditData(read);
            Assert.Equal(new[] { "1:N:N:5", "2:Y:Y:9" }, audit.Rows.Cast<DataRow>().Select(r => r["DataopMode"] + ":" + r["cStatus"] + ":" + r["cIsQAReview"] + ":" + r["iModifyBy"]));
        }

        [Fact]
        public void Saves_that_write_no_row_answer_error()
        {
            string ws = Db.NewId("WS-");
            // Saving no rows answers "error". A QA review matches on both section and check point,
            // so an unknown point also answers "error", and so does the right point under section
            // 4 instead of 2.
            Assert.Equal("error", repo.InsertPmsLineClearance(Checklist(ws, "2")));
            Assert.Equal("success", repo.InsertPmsLineClearance(Checklist(ws, "2", "Room temperature|Y|")));
            // QA review of a check point that was never saved, or of another section.
            Assert.Equal("error", repo.InsertPmsLineClearanceForQA(Checklist(ws, "2", "Humidity|Y|")));
            Assert.Equal("error", repo.InsertPmsLineClearanceForQA(Checklist(ws, "4", "Room temperature|Y|")));
        }
    }
}
