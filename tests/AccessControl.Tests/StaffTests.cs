/*
 * Runs the staff features end to end. A Machine uploads users, access time stamps, shift
 * assignments and shift punches, reads them back through the same contract, and the tests also
 * query the stored rows directly. Each test uses its own tenant number, registers a machine with a
 * key for it, and wipes that tenant's staff tables first, so every run starts from empty tables.
 * The last test shows that calls made with a wrong key write nothing and return zero or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AccessControl_V2_Service.Entities;
using Xunit;

namespace AccessControl.Tests
{
    [Collection("service host")]
    public class StaffTests
    {
        /// <summary>
        /// Every timestamp in these tests is an offset from this day's midnight, so Day.AddHours(9)
        /// is 09:00 on that day.
        /// </summary>
        static readonly DateTime Day = new DateTime(2024, 3, 5);

        static Machine Connect() => new Machine();

        /// <summary>
        /// Builds one punch for staff user "7" on shift S1, sub-shift A. The hour argument becomes
        /// the time of day, so Punch(t, m, "out", 18) stamps 18:00. The late and early reasons stay
        /// empty.
        /// </summary>
        static Ac_UserShiftTimeStamp Punch(int tenantId, int machineId, string inOut, int hour) => new Ac_UserShiftTimeStamp
        {
            UserId = "7", CenterId = tenantId, MachineId = machineId, ShiftId = "S1", subShiftID = "A", UserShiftDate = Day,
            UserShiftTimeStamp = Day.AddHours(hour), timeInOut = inOut, LateReason = "", EarlyReason = ""
        };

        /// <summary>
        /// Deletes the tenant's rows from six tables, including the derived first-in/last-out
        /// table. That way Single() and the counts below see only what the current test wrote.
        /// </summary>
        static void Clear(int tenantId) => TestDb.Exec($@"DELETE FROM Ac_Users WHERE TenantId = {tenantId};
            DELETE FROM Ac_UserTimeStamp WHERE TimeStampTenantid = {tenantId}; DELETE FROM Ac_UserShift WHERE CenterID = {tenantId};
            DELETE FROM Ac_UserShiftTimeStamp WHERE CenterID = {tenantId}; DELETE FROM Ac_ShiftMaster WHERE TenantID = {tenantId};
            DELETE FROM Ac_StaffAttendanceFirstInLastOut WHERE CenterId = {tenantId};");

        // A machine uploads staff (templates), staff events and shifts, reads them back, and reads the shift master.
        [Fact]
        public void Staff_users_events_and_shifts_written_by_a_machine_are_read_back()
        {
            // The returned id is the machine id passed to every service call. Tenant, machine and
            // key must all match for a write to count.
            int m = TestDb.AddMachine(9301, "KEY-9301");
            Clear(9301);
            // The shift master row is inserted directly, because the service is only used here to
            // read it. BufferTime is stored as the text '15' and comes back as a string.
            TestDb.Exec(@"INSERT INTO Ac_ShiftMaster (TenantID, ShiftId, ShiftName, SubShiftID, SubShiftName, StartTime, EndTime, BufferTime, Status)
                VALUES (9301, 'S1', 'Morning', 'A', 'Early', '2024-03-05 09:00:00', '2024-03-05 17:00:00', '15', 1);");
            // Arbitrary bytes compared byte for byte after the round trip, so any change to binary
            // template data shows up.
            var template = new byte[] { 0, 1, 0xAB, 0xFF };
            using (var machine = Connect())
            {
                var s = machine.Service;
                // The expected 2 is one per user written. The second user has no templates and
                // leaves Status at its default.
                Assert.Equal(2, s.AC_Users_WritetoServer(9301, m, "KEY-9301", new List<AC_Users> {
                    new AC_Users { UserId = 7, CompanyId = 1, FirstName = "Asha", Status = true, EmployeeEnrollmentKey = "E7",
                        Template = template, Template2 = new byte[] { 9, 8 }, TemplateUpdateddate2 = Day.AddHours(10.5) },
                    new AC_Users { UserId = 8, CompanyId = 1, FirstName = "Ravi", EmployeeEnrollmentKey = "E8" } }));
                // Reading by enrollment key "E7" narrows the result to the first user, so Single()
                // succeeds.
                AC_Users user = s.Ac_Users_ReadFromServer(9301, m, "KEY-9301", "E7").Single();
                // Packing several fields into object arrays lets one assert cover them all.
                // AddHours(10.5) is 10:30 on Day.
                Assert.Equal(new object[] { 7, "Asha", true, Day.AddHours(10.5) }, new object[] { user.UserId, user.FirstName, user.Status, user.TemplateUpdateddate2 });
                Assert.Equal(template, user.Template);
                Assert.Equal(new byte[] { 9, 8 }, user.Template2);
                // Template3 was never sent, so it must come back null, not as an empty array.
                Assert.Null(user.Template3);

                Assert.Equal(1, s.Ac_UserTimeStamp_WritetoServer(9301, m, "KEY-9301", new List<Ac_UserTimeStamp> {
                    new Ac_UserTimeStamp { TimeStampTenantid = 9301, UserTenantId = 9301, UserId = 7, AccessStatus = true, In = true, TimeStamp = Day.AddHours(9), MachineId = m } }));
                Ac_UserTimeStamp stamp = s.Ac_UserTimeStamp_ReadFromServer(9301, m, "KEY-9301").Single();
                // Out was never set on the upload, so it reads back as false.
                Assert.Equal(new object[] { 7, true, true, false, Day.AddHours(9), m }, new object[] { stamp.UserId, stamp.AccessStatus, stamp.In, stamp.Out, stamp.TimeStamp, stamp.MachineId });

                Assert.Equal(1, s.Ac_UserShift_WritetoServer(9301, m, "KEY-9301", new List<Ac_UserShift> {
                    new Ac_UserShift { shiftId = "S1", shiftName = "Morning", userShiftDate = Day, userID = 7, centerid = 9301, MachineId = m } }));
                Ac_UserShift shift = s.Ac_UserShift_ReadFromServer(9301, m, "KEY-9301").Single();
                Assert.Equal(new object[] { "S1", "Morning", Day, 7 }, new object[] { shift.shiftId, shift.shiftName, shift.userShiftDate, shift.userID });

                ShiftMaster master = s.ShiftMaster_ReadFromServer(9301, m, "KEY-9301").Single();
                // StartTime reads back as 09:00, as inserted. Status stored as 1 is read as true.
                Assert.Equal(new object[] { "S1", "A", Day.AddHours(9), "15", true }, new object[] { master.ShiftId, master.SubShiftID, master.StartTime, master.BufferTime, master.Status });
            }
        }

        // The first punch of the day inserts the first-in/last-out row, a later "out" punch updates it.
        [Fact]
        public void Shift_punches_insert_then_update_the_days_first_in_last_out_row()
        {
            int m = TestDb.AddMachine(9302, "KEY-9302");
            Clear(9302);
            // CONCAT_WS joins in time, out time and status with '|', and IFNULL turns a missing
            // out time into "-", so the state before the out punch is visible in one string.
            const string attendance = "SELECT CONCAT_WS('|', InTime, IFNULL(OutTime, '-'), AttendanceStatus) FROM Ac_StaffAttendanceFirstInLastOut WHERE CenterId = 9302 AND UserId = 7";
            using (var machine = Connect())
            {
                // The first punch (in at 09:00) creates the day's row with no out time and status
                // Incomplete.
                Assert.Equal(1, machine.Service.Ac_UserShiftTimeStamp_WritetoServer(9302, m, "KEY-9302", new List<Ac_UserShiftTimeStamp> { Punch(9302, m, "in", 9) }));
                Assert.Equal("2024-03-05 09:00:00|-|Incomplete", TestDb.Scalar(attendance));
                // The out punch at 18:00 fills OutTime on that same row and its status becomes
                // Ontime.
                Assert.Equal(1, machine.Service.Ac_UserShiftTimeStamp_WritetoServer(9302, m, "KEY-9302", new List<Ac_UserShiftTimeStamp> { Punch(9302, m, "out", 18) }));
                Assert.Equal("2024-03-05 09:00:00|2024-03-05 18:00:00|Ontime", TestDb.Scalar(attendance));
                var punches = machine.Service.Ac_UserShiftTimeStamp_ReadFromServer(9302, m, "KEY-9302");
                // Punches come back in the order in, then out. "HH" gives a two-digit hour, so 9
                // o'clock reads "09".
                Assert.Equal(new[] { "in 09", "out 18" }, punches.Select(p => p.timeInOut + " " + p.UserShiftTimeStamp.Value.ToString("HH")));
            }
        }

        [Fact]
        public void A_wrong_machine_key_stores_nothing_and_reads_null()
        {
            int m = TestDb.AddMachine(9303, "KEY-9303");
            Clear(9303);
            // One row is seeded in each of five tables so a rejected write can be told apart from
            // an accepted one by the counts below.
            TestDb.Exec($@"INSERT INTO Ac_Users (UserId, TenantId) VALUES (1, 9303);
                INSERT INTO Ac_UserTimeStamp (TimeStampTenantid, UserId, TimeStamp) VALUES (9303, 1, '2024-03-05 08:00:00');
                INSERT INTO Ac_UserShift (CenterID, userID) VALUES (9303, 1); INSERT INTO Ac_ShiftMaster (TenantID, ShiftId) VALUES (9303, 'S1');
                INSERT INTO Ac_UserShiftTimeStamp (CenterID, UserId, UserShiftTimeStamp) VALUES (9303, 1, '2024-03-05 08:00:00');");
            // Counts five tables joined with commas. The expected "1,1,1,1,0" means only the
            // seeded rows exist and no attendance row was derived from the rejected punch.
            const string rows = @"SELECT CONCAT_WS(',', (SELECT COUNT(*) FROM Ac_Users WHERE TenantId = 9303), (SELECT COUNT(*) FROM Ac_UserTimeStamp WHERE TimeStampTenantid = 9303),
                (SELECT COUNT(*) FROM Ac_UserShift WHERE CenterID = 9303), (SELECT COUNT(*) FROM Ac_UserShiftTimeStamp WHERE CenterID = 9303),
                (SELECT COUNT(*) FROM Ac_StaffAttendanceFirstInLastOut WHERE CenterId = 9303))";
            using (var machine = Connect())
            {
                var s = machine.Service;
                // With a wrong key every write returns 0.
                Assert.Equal(0, s.AC_Users_WritetoServer(9303, m, "WRONG", new List<AC_Users> { new AC_Users { UserId = 7 } }));
                Assert.Equal(0, s.Ac_UserTimeStamp_WritetoServer(9303, m, "WRONG", new List<Ac_UserTimeStamp> { new Ac_UserTimeStamp { TimeStampTenantid = 9303, UserId = 7, TimeStamp = Day } }));
                Assert.Equal(0, s.Ac_UserShift_WritetoServer(9303, m, "WRONG", new List<Ac_UserShift> { new Ac_UserShift { userID = 7, centerid = 9303 } }));
                Assert.Equal(0, s.Ac_UserShiftTimeStamp_WritetoServer(9303, m, "WRONG", new List<Ac_UserShiftTimeStamp> { Punch(9303, m, "in", 9) }));
                Assert.Equal("1,1,1,1,0", TestDb.Scalar(rows));
                // With a wrong key every read returns null rather than an empty list, even though
                // seeded rows exist for the tenant.
                Assert.Null(s.Ac_Users_ReadFromServer(9303, m, "WRONG", ""));
                Assert.Null(s.Ac_UserTimeStamp_ReadFromServer(9303, m, "WRONG"));
                Assert.Null(s.Ac_UserShift_ReadFromServer(9303, m, "WRONG"));
                Assert.Null(s.Ac_UserShiftTimeStamp_ReadFromServer(9303, m, "WRONG"));
                Assert.Null(s.ShiftMaster_ReadFromServer(9303, m, "WRONG"));
            }
        }
    }
}
