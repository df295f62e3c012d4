/*
 * Drives the member operations a machine uses: downloading enrollments and memberships by key, for
 * another club, batchwise after an EventId and as counts, and uploading enrollments, membership
 * changes, freezes, palm matches and door time stamps. Each test first calls Club, which clears
 * its tenant's member rows from earlier runs and adds a machine. It then seeds rows with SQL
 * through TestDb, calls the service through a Machine, and reads tables back with TestDb.Scalar.
 * Each test has its own tenant ids, so seeded rows of one test never show up in another's reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AccessControl_V2_Service.Entities;
using Xunit;

namespace AccessControl.Tests
{
    [Collection("service host")]
    public class MemberTests
    {

        /// <summary>
        /// Each test opens its own Machine in a using block, so it is disposed when the test body
        /// ends.
        /// </summary>
        private static Machine NewMachine() => new Machine();

        // A tenant with one machine and none of the member rows of earlier runs; returns the machine id.
        private static int Club(int tenantId, string key)
        {
            // The deletes cover every member table these tests write, each keyed on that table's
            // own tenant column, so a rerun finds no member rows left for the tenant.
            TestDb.Exec($@"DELETE FROM Ac_MemberEnrollment WHERE Tenantid = {tenantId};
                DELETE FROM Ac_AccessVerificationCustomer WHERE Tenantid = {tenantId};
                DELETE FROM Ac_MemberProduct_Freeze WHERE prfr_tenantId = {tenantId};
                DELETE FROM Ac_MemberTimeStamp WHERE TimeStampTenantid = {tenantId};
                DELETE FROM Ac_PalmMatchingDetails WHERE Tenantid = {tenantId};");
            // The returned id is the machineId every service call of the test passes along with
            // the key.
            return TestDb.AddMachine(tenantId, key);
        }

        // A machine downloads members (by key, from another club, batchwise), memberships, live data and the counts.
        [Fact]
        public void Machine_downloads_members_and_memberships_with_their_counts()
        {
            // Tenant 9202 gets a machine of its own so its member Mina exists as another club's
            // member; every call below authenticates with the 9201 machine and its key.
            int machineId = Club(9201, "MEM-9201");
            Club(9202, "MEM-9202");
            // EventIds 10 and 20 on enrollments and 30 and 40 on memberships drive the batch
            // filters below. Templates are seeded as hex text and come back as bytes, e.g.
            // '0102FF' becomes {1, 2, 255} and 'AB' becomes {0xAB}.
            TestDb.Exec(@"INSERT INTO Ac_MemberEnrollment (Tenantid, MemberId, MemberName, MemberEnrollmentKey, Template, cardnumber, EventId) VALUES
                  (9201, 1, 'Asha', 'K1', '0102FF', 'C-1', 10), (9201, 2, 'Ravi', 'K2', 'AB', NULL, 20), (9202, 3, 'Mina', 'K3', NULL, NULL, 5);
                INSERT INTO Ac_AccessVerificationCustomer (Tenantid, MemberID, MemberName, MemberProductInfoId, ProductName, ValidTo, Status,
                  CategoryPriority, TimingFrom1, prty_BasePrty1, EventId) VALUES
                  (9201, 1, 'Asha', 101, 'Gold', '2030-12-31', 'Active', 2, '06:00', 7, 30), (9201, 2, 'Ravi', 102, 'Silver', NULL, 'Active', 1, NULL, 0, 40);");

            using (var machine = NewMachine())
            {
                var s = machine.Service;
                // A non-null key narrows the read to that one enrollment key, so Single holds.
                Ac_MemberEnrollment asha = s.Ac_MemberEnrollment_ReadFromServer(9201, machineId, "MEM-9201", "K1").Single();
                Assert.Equal(("Asha", "C-1"), (asha.MemberName, asha.cardnumber));
                Assert.Equal(new byte[] { 1, 2, 255 }, asha.Template);
                // This overload takes a second tenant id before the machine id and returns that
                // tenant's members, here 9202's Mina, to the 9201 machine.
                Assert.Equal("Mina", s.Ac_MemberEnrollment_ReadFromServer(9201, 9202, machineId, "MEM-9201", null).Single().MemberName);
                // With EventId 10 only rows with a larger EventId come back, so Ravi (20) is the
                // one row and his 'AB' template arrives as the single byte 0xAB.
                Assert.Equal(new byte[] { 0xAB }, s.Ac_MemberEnrollment_ReadFromServer_Batchwise(9201, machineId, "MEM-9201", null, 10).Single().Template);
                // The count keeps the same strictly-later rule: of EventIds 10 and 20 only 20
                // counts, giving 1.
                Assert.Equal(1, s.MemberEnrollmentCount_ReadFromServer(9201, machineId, null, 10));

                // Both tenant arguments are 9201, so the read covers the machine's own club; the
                // assertions expect Asha's Gold row first.
                Ac_AccessVerification gold = s.Ac_AccessVerification_ReadFromServer(9201, 9201, machineId, "MEM-9201", null).First();
                // The '2030-12-31' text comes back in the nullable ValidTo as a DateTime, and
                // EventId is compared as a long.
                Assert.Equal(("Gold", new DateTime(2030, 12, 31), "06:00", 30L), (gold.ProductName, gold.ValidTo.Value, gold.TimingFrom1, gold.EventId));
                // The prty_BasePrty1 column arrives as BasePrty1; EventId 0 admits both
                // memberships, and the first holds Asha's 7.
                Assert.Equal(7, s.Ac_AccessVerification_ReadFromServer_Batchwise(9201, machineId, "MEM-9201", null, 0).First().BasePrty1);
                // Memberships with EventIds 30 and 40, counted after 30, leave only Ravi's (40),
                // so the count is 1.
                Assert.Equal(1, s.AccessVerificationCustomerCount_ReadFromServer(9201, machineId, null, 30));

                // The live read joins enrollment K1 to its membership: member 1, product info 101,
                // GroupOrder 2 from Asha's CategoryPriority, and the status, with the decoded
                // template alongside.
                Ac_LiveMemberData live = s.Ac_LiveMemberData_ReadFromServer(9201, machineId, "MEM-9201", "K1", 0).Single();
                Assert.Equal((1, 101, 2, "Active"), (live.Memberid, live.MemberProductinfoid, live.GroupOrder, live.STATUS));
                Assert.Equal(new byte[] { 1, 2, 255 }, live.Template);
            }
        }

        // A machine uploads members, membership changes, freezes and palm matches; the two membership updates change the rows.
        [Fact]
        public void Machine_uploads_members_memberships_freezes_and_palm_matches()
        {
            int machineId = Club(9210, "MEM-9210");
            // Membership 501 is the current year and 502 starts the next year as FutureInactive;
            // later steps change each of them.
            TestDb.Exec(@"INSERT INTO Ac_AccessVerificationCustomer (Tenantid, MemberID, MemberProductInfoId, ValidFrom, ValidTo, Status, EventId) VALUES
                (9210, 5, 501, '2030-01-01', '2030-12-31', 'Active', 0), (9210, 5, 502, '2031-01-01', '2031-12-31', 'FutureInactive', 0);");
            // The bytes 0x00, 0x7F and 0xFF sit at the low, middle and high ends of the byte
            // range, so the upload and both reads must round-trip more than printable characters.
            var template = new byte[] { 0, 0x7F, 0xFF };
            using (var machine = NewMachine())
            {
                var s = machine.Service;
                // The write returns how many enrollments it stored, one here.
                Assert.Equal(1, s.Ac_MemberEnrollment_WritetoServer(9210, machineId, "MEM-9210", new List<Ac_MemberEnrollment> { new Ac_MemberEnrollment {
                    Tenantid = 9210, MemberId = 5, MemberName = "Zoya", MemberEnrollmentKey = "W5", Template = template, OfficeTelNo = "0401",
                    SecondLandLineNo = "0402", RegistrationDateTime = new DateTime(2030, 1, 2, 10, 30, 0) } }));
                Ac_MemberEnrollment zoya = s.Ac_MemberEnrollment_ReadFromServer(9210, machineId, "MEM-9210", "W5").Single();
                Assert.Equal(("Zoya", "0401", "0402"), (zoya.MemberName, zoya.OfficeTelNo, zoya.SecondLandLineNo));
                Assert.Equal(new DateTime(2030, 1, 2, 10, 30, 0), zoya.RegistrationDateTime);
                Assert.Equal(template, zoya.Template);
                // The batch read by key W5 must return the same bytes, so the batch path decodes
                // what the write path stored.
                Assert.Equal(template, s.Ac_MemberEnrollment_ReadFromServer_Batchwise(9210, machineId, "MEM-9210", "W5", 0).Single().Template);

                // Sending membership 501 with a new ValidTo, status Freeze and an update time
                // overwrites the existing row, as the Single read below proves.
                Assert.Equal(1, s.Ac_AccessVerification_WritetoServer(9210, machineId, "MEM-9210", new List<Ac_AccessVerification> { new Ac_AccessVerification {
                    Tenantid = 9210, MemberProductInfoId = 501, ValidFrom = new DateTime(2030, 1, 1), ValidTo = new DateTime(2031, 1, 30),
                    Status = "Freeze", Updateddate = new DateTime(2030, 3, 1, 9, 0, 0) } }));
                Ac_AccessVerification changed = s.Ac_AccessVerification_ReadFromServer_Batchwise(9210, machineId, "MEM-9210", null, 0).Single();
                Assert.Equal((501, new DateTime(2031, 1, 30), "Freeze", new DateTime(2030, 3, 1, 9, 0, 0)),
                    (changed.MemberProductInfoId, changed.ValidTo.Value, changed.Status, changed.Updateddate.Value));

                // The freeze entity's properties land in the prfr_-prefixed columns read back on
                // the next line.
                Assert.Equal(1, s.Ac_MemberProduct_Freeze_WritetoServer(9210, machineId, "MEM-9210", new List<MemberProduct_Freeze> { new MemberProduct_Freeze {
                    tenantId = 9210, CustomerId = 5, ProductId = 8, MemberProductInfoId = 501, FreezFromDate = new DateTime(2030, 3, 1),
                    FreezToDate = new DateTime(2030, 3, 31), Status = "Freeze" } }));
                // CONCAT_WS joins the columns with spaces, and MySQL renders the date as
                // 'yyyy-MM-dd HH:mm:ss'.
                Assert.Equal("5 2030-03-31 00:00:00 Freeze", TestDb.Scalar("SELECT CONCAT_WS(' ', prfr_CustomerId, prfr_FreezToDate, prfr_Status) FROM Ac_MemberProduct_Freeze WHERE prfr_tenantId = 9210"));

                // The member comes back on day 11 of a 30-day freeze: the freeze ends and the 20 unused days come off the membership.
                Assert.Equal(new DateTime(2031, 1, 10), s.Ac_UpdateProductFreezingMembership(9210, 5, "MEM-9210", 501, new DateTime(2030, 3, 11)));
                // Worked numbers: the freeze runs 1 to 31 March, 30 days, and the member returns
                // on 11 March, 10 days in. The 20 unused days come off ValidTo 2031-01-30, giving
                // 2031-01-10. The freeze now ends on 11 March and membership 501 is Active again.
                Assert.Equal("2030-03-11 00:00:00 Active", TestDb.Scalar("SELECT CONCAT_WS(' ', f.prfr_FreezToDate, a.Status) FROM Ac_MemberProduct_Freeze f JOIN Ac_AccessVerificationCustomer a ON a.MemberProductInfoId = f.prfr_MemberProductInfoId WHERE a.Tenantid = 9210"));

                // Membership 502 takes the dates 1 June 2030 to 31 May 2031 and becomes Active,
                // and the call returns 1 for the one row; the argument order here is tenant, key,
                // member, then membership.
                Assert.Equal(1, s.Ac_UpdateFutureinactiveMembership(9210, "MEM-9210", 5, 502, new DateTime(2030, 6, 1), new DateTime(2031, 5, 31)));
                Assert.Equal("2030-06-01 00:00:00 2031-05-31 00:00:00 Active", TestDb.Scalar("SELECT CONCAT_WS(' ', ValidFrom, ValidTo, Status) FROM Ac_AccessVerificationCustomer WHERE MemberProductInfoId = 502 AND Tenantid = 9210"));

                // The palm match records that member 5 matched member 6; the ids, the matched name
                // and the time are checked in the table.
                Assert.Equal(1, s.Ac_PalmMatchingDetails_WritetoServer(9210, machineId, "MEM-9210", new List<Ac_PalmMatchingDetails> { new Ac_PalmMatchingDetails {
                    Memberid = 5, MemberName = "Zoya", MatchingMemberid = 6, MatchingMemberName = "Zara", RecordType = "Palm", CreatedDate = new DateTime(2030, 3, 2, 14, 5, 0) } }));
                Assert.Equal("5 6 Zara 2030-03-02 14:05:00", TestDb.Scalar("SELECT CONCAT_WS(' ', Memberid, MatchingMemberid, MatchingMemberName, CreatedDate) FROM Ac_PalmMatchingDetails WHERE Tenantid = 9210"));
            }
        }

        // Member door events go up and come back down.
        [Fact]
        public void Member_time_stamps_written_are_read_back()
        {
            // No rows are seeded, so the two events written below are the only ones the read can
            // return.
            int machineId = Club(9220, "MEM-9220");
            using (var machine = NewMachine())
            {
                var s = machine.Service;
                // Member 7 is let in at 07:00 and refused an exit at 09:00 as Expired; the call
                // returns 2 for the two rows stored.
                Assert.Equal(2, s.Ac_MemberTimeStamp_WritetoServer(9220, machineId, "MEM-9220", new List<Ac_MemberTimeStamp> {
                    new Ac_MemberTimeStamp { TimeStampTenantid = 9220, MemberTenantId = 9220, MemberID = 7, MachineId = machineId, AccessStatus = true, In = true,
                        MemberProductInfoid = 701, TimeStamp = new DateTime(2030, 4, 1, 7, 0, 0) },
                    new Ac_MemberTimeStamp { TimeStampTenantid = 9220, MemberTenantId = 9220, MemberID = 7, MachineId = machineId, AccessStatus = false, Out = true,
                        AccessStatusReason = "Expired", TimeStamp = new DateTime(2030, 4, 1, 9, 0, 0) } }));

                // Sorting by TimeStamp fixes the order: index 0 is the entry and index 1 the exit.
                var events = s.Ac_MemberTimeStamp_ReadFromServer(9220, machineId, "MEM-9220").OrderBy(e => e.TimeStamp).ToArray();
                Assert.Equal((7, true, true, false, 701), (events[0].MemberID, events[0].AccessStatus, events[0].In, events[0].Out, events[0].MemberProductInfoid));
                Assert.Equal((false, false, true, "Expired", new DateTime(2030, 4, 1, 9, 0, 0)),
                    (events[1].AccessStatus, events[1].In, events[1].Out, events[1].AccessStatusReason, events[1].TimeStamp.Value));
                // Neither event was sent with an EventId, so the server assigned them, and the
                // later-written exit must get the larger one.
                Assert.True(events[1].EventId > events[0].EventId);
            }
        }

        // Branches: no key gives all members, a key one; EventID keeps only later rows; a wrong machine key reads null and stores nothing.
        [Fact]
        public void Key_and_EventID_filter_and_a_wrong_machine_key_is_refused()
        {
            int machineId = Club(9230, "MEM-9230");
            // Two enrollments and two memberships at EventIds 10 and 20, so each filter below
            // shows as either one row or two.
            TestDb.Exec(@"INSERT INTO Ac_MemberEnrollment (Tenantid, MemberId, MemberEnrollmentKey, EventId) VALUES (9230, 1, 'K1', 10), (9230, 2, 'K2', 20);
                INSERT INTO Ac_AccessVerificationCustomer (Tenantid, MemberID, MemberProductInfoId, EventId) VALUES (9230, 1, 301, 10), (9230, 2, 302, 20);");
            using (var machine = NewMachine())
            {
                var s = machine.Service;
                // A null key returns every member of the tenant, here 1 and 2.
                Assert.Equal(new[] { 1, 2 }, s.Ac_MemberEnrollment_ReadFromServer(9230, machineId, "MEM-9230", null).Select(m => m.MemberId));
                Assert.Equal(new[] { 2 }, s.Ac_MemberEnrollment_ReadFromServer(9230, machineId, "MEM-9230", "K2").Select(m => m.MemberId));
                // The membership read also filters by enrollment key: K1 selects member 1's
                // product 301.
                Assert.Equal(new[] { 301 }, s.Ac_AccessVerification_ReadFromServer(9230, 9230, machineId, "MEM-9230", "K1").Select(a => a.MemberProductInfoId));
                // Batchwise takes the empty key like null, and EventId 0 keeps every row.
                Assert.Equal(new[] { 1, 2 }, s.Ac_MemberEnrollment_ReadFromServer_Batchwise(9230, machineId, "MEM-9230", "", 0).Select(m => m.MemberId));
                Assert.Equal(new[] { 2 }, s.Ac_MemberEnrollment_ReadFromServer_Batchwise(9230, machineId, "MEM-9230", "", 10).Select(m => m.MemberId));
                // Counts after EventIds 0 and 10 are 2 and 1, since only rows strictly later than
                // the given id count.
                Assert.Equal((2, 1), (s.AccessVerificationCustomerCount_ReadFromServer(9230, machineId, null, 0), s.AccessVerificationCustomerCount_ReadFromServer(9230, machineId, null, 10)));

                // With a wrong key the read returns null, not an empty list.
                Assert.Null(s.Ac_MemberEnrollment_ReadFromServer(9230, machineId, "WRONG", null));
                // A wrong key stores nothing and returns 0, which the COUNT on the next line
                // confirms in the table itself.
                Assert.Equal(0, s.Ac_MemberTimeStamp_WritetoServer(9230, machineId, "WRONG", new List<Ac_MemberTimeStamp> {
                    new Ac_MemberTimeStamp { TimeStampTenantid = 9230, MemberID = 1, TimeStamp = new DateTime(2030, 4, 1) } }));
                Assert.Equal(0L, TestDb.Scalar("SELECT COUNT(*) FROM Ac_MemberTimeStamp WHERE TimeStampTenantid = 9230"));

                // A member whose template cannot be read is an error, not a member left out of the batch.
                TestDb.Exec("INSERT INTO Ac_MemberEnrollment (Tenantid, MemberId, MemberEnrollmentKey, Template, EventId) VALUES (9230, 3, 'K3', 'XY', 30)");
                // 'XY' is not hex, so decoding member 3's template fails and the whole batch call
                // reaches the client as a fault.
                Assert.ThrowsAny<System.ServiceModel.FaultException>(() => s.Ac_MemberEnrollment_ReadFromServer_Batchwise(9230, machineId, "MEM-9230", "", 0));
            }
        }
    }
}
