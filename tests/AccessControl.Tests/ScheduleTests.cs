/*
 * Covers the schedule operations of the service: master data and reciprocity groups, downloading
 * schedules with staff and member bookings, creating and updating appointments, and refusing a
 * booking without a usable base membership. It also covers offline schedule uploads, booking
 * writes and the two class operations used at the device. Clear removes a tenant's schedule rows,
 * AddClass stores a class with SQL, and AddMembership gives the member a base membership.
 * WriteAppointment sends one schedule with one host booking and one member booking, tied together
 * by ClientXref_ScheduleId 11.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AccessControl_V2_Service.Entities;
using Xunit;

namespace AccessControl.Tests
{
    [Collection("service host")]
    public class ScheduleTests
    {
        /// <summary>
        /// Every appointment and booking here spans 10:00 to 11:00 on 10 January 2030, which falls
        /// inside the membership AddMembership grants through 31 January and after the expired one
        /// ending 9 January.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2030, 1, 10, 10, 0, 0), End = new DateTime(2030, 1, 10, 11, 0, 0);

        private static Machine NewMachine() => new Machine();

        private static void Clear(int tenantId)
        {
            // Ac_Schedule_BaseMembership is cleared by MemberId, which works because these tests
            // always use the tenant id as the member id.
            TestDb.Exec($@"DELETE FROM Ac_Schedule WHERE TenantId = {tenantId}; DELETE FROM Ac_ScheduleXref_Users WHERE TenantId = {tenantId};
                DELETE FROM Ac_ScheduleXref_Members WHERE TenantId = {tenantId}; DELETE FROM Ac_Schedule_BaseMembership WHERE MemberId = {tenantId};");
        }

        // A class of the tenant, stored as the back office stores it; returns its XREF_ScheduleId.
        private static long AddClass(int tenantId)
        {
            // XREF_ScheduleId is left out so the database supplies it, and ScheduleId is stored as
            // 0 for now.
            TestDb.Exec($"INSERT INTO Ac_Schedule (ScheduleId, HostUserId, PurposeId, PurposeName, StartDate, EndDate, IsMember, TenantId, TenantName, RecordType, ClassStatus) VALUES (0, 301, 4, 'Yoga', '2030-01-10 10:00', '2030-01-10 11:00', 0, {tenantId}, 'Club {tenantId}', 'Class', 'Open')");
            // Reading the tenant's highest XREF_ScheduleId picks the row just inserted, because
            // Clear ran first and rows are added one at a time.
            long id = Convert.ToInt64(TestDb.Scalar($"SELECT MAX(XREF_ScheduleId) FROM Ac_Schedule WHERE TenantId = {tenantId}"));
            // Copying the xref into ScheduleId makes the class its own parent schedule, the shape
            // the download and booking tests rely on.
            TestDb.Exec($"UPDATE Ac_Schedule SET ScheduleId = {id} WHERE XREF_ScheduleId = {id}");
            return id;
        }

        // The member (id = tenant id) holds a base membership of that tenant valid through January 2030.
        private static void AddMembership(int tenantId, string validTo = "2030-01-31", int ofTenant = 0)
        {
            // MemberProductInfoId and MemberId are both the tenant id, and ofTenant puts the
            // membership under another club. TotalBooked starts at 2, so one new booking makes it
            // 3.
            TestDb.Exec($"INSERT INTO Ac_Schedule_BaseMembership (MemberProductInfoId, TenantId, MemberId, ValidFrom, ValidTo, TotalBooked) VALUES ({tenantId}, {(ofTenant == 0 ? tenantId : ofTenant)}, {tenantId}, '2029-01-01', '{validTo}', 2)");
        }

        private static List<AppmtSuccessMsgList> WriteAppointment(Machine machine, int tenantId, long xref, long scheduleId, byte memberStatus, string comments)
        {
            // The machine id is 0 and the key is KEY- plus the tenant id, matching the keys the
            // tests give AddMachine. ScheduleId -1 asks for a new appointment, while a real
            // ScheduleId with its xref updates an existing one.
            return machine.Service.Schedule_WritetoServer(tenantId, 0, "KEY-" + tenantId,
                new List<Schedule> { new Schedule { ClientXref_ScheduleId = 11, XREF_ScheduleId = xref, ScheduleId = scheduleId, HostUserId = 301, PurposeId = 4, PurposeName = "PT", StartDate = Start, EndDate = End, IsMember = true, TenantId = tenantId, TenantName = "Club", Comments = comments, CreatedBy = 1, UpdatedBy = 1 } },
                new List<ScheduleXref_Users> { new ScheduleXref_Users { ClientXref_ScheduleId = 11, Xref_ScheduleId = xref, ScheduleId = scheduleId, UserId = 301, StartDate = Start, EndDate = End, StatusId = 1, PurposeId = 4, TenantId = tenantId } },
                new List<ScheduleXref_Members> { new ScheduleXref_Members { ClientXref_ScheduleId = 11, Xref_ScheduleId = xref, ScheduleId = scheduleId, MemberId = tenantId, StartDate = Start, EndDate = End, StatusId = memberStatus, PurposeId = 4, TenantId = tenantId } });
        }

        // Countries, states, cities, and the tenants of the calling tenant's reciprocity groups.
        [Fact]
        public void Master_data_and_reciprocity_groups_download()
        {
            TestDb.AddMachine(9401, "KEY-9401");
            TestDb.AddMachine(9402, "KEY-9402");
            TestDb.AddMachine(9403, "KEY-9403");
            // REPLACE lets reruns overwrite the same master rows instead of failing on duplicate
            // keys. Tenant 9402 gets the new country and city so its group row can report CityId
            // 9401. Group 9401 South holds tenants 9401 and 9402, and group 9402 North holds 9403.
            TestDb.Exec(@"REPLACE INTO Ac_CountryMaster (Coma_Id, Coma_Name, Coma_Status, Coma_UpdatedDate) VALUES (9401, 'India', 1, '2030-01-02');
                REPLACE INTO Ac_StateMaster (Stma_StateCode, Stma_CountryCode, Stma_StateName) VALUES (9401, 9401, 'Kerala');
                REPLACE INTO Ac_CityMaster (Cima_CityCode, Cima_StateCode, Cima_CountryCode, Cima_CityName) VALUES (9401, 9401, 9401, 'Kochi');
                UPDATE Tenant SET tent_countryid = 9401, tent_cityid = 9401 WHERE tent_id = 9402;
                DELETE FROM Ac_ReciprocityTenantGroup_Tenant WHERE ReciprocityId IN (9401, 9402);
                REPLACE INTO Ac_ReciprocityTenantGroup (ReciprocityId, GroupName, Status) VALUES (9401, 'South', 1), (9402, 'North', 1);
                INSERT INTO Ac_ReciprocityTenantGroup_Tenant VALUES (9401, 9401), (9401, 9402), (9402, 9403);");
            using (var machine = NewMachine())
            {
                CountryMaster country = machine.Service.CountryMaster_ReadFromServer(9401, 0, "KEY-9401").Single(c => c.Coma_Id == 9401);
                Assert.Equal("India", country.Coma_Name);
                Assert.Equal(new DateTime(2030, 1, 2), country.Coma_UpdatedDate);
                Assert.Equal("Kerala", machine.Service.StateMaster_ReadFromServer(9401, 0, "KEY-9401").Single(s => s.Stma_StateCode == 9401).Stma_StateName);
                Assert.Equal("Kochi", machine.Service.CityMaster_ReadFromServer(9401, 0, "KEY-9401").Single(c => c.Cima_CityCode == 9401).Cima_CityName);
                // Only groups that contain the calling tenant come back, so North and its 9403 are
                // absent and both rows carry South.
                List<AC_ReciprocityTenantGroup> group = machine.Service.Ac_ReciprocityTenantGroup_ReadFromServer(9401, 0, "KEY-9401");
                Assert.Equal(new[] { 9401, 9402 }, group.Select(g => g.TenantId));
                Assert.All(group, g => Assert.Equal("South", g.GroupName));
                // group[1] is tenant 9402, whose name and city come from the Tenant row.
                Assert.Equal("Club 9402", group[1].TenantName);
                Assert.Equal(9401, group[1].CityId);
            }
        }

        // Schedules with their staff and member bookings, purposes, rooms and schedule users of the tenant.
        [Fact]
        public void Schedules_bookings_purposes_rooms_and_schedule_users_download()
        {
            TestDb.AddMachine(9410, "KEY-9410");
            Clear(9410);
            long xref = AddClass(9410);
            // One staff booking (user 301) and one member booking (status 2, UnChargeablenoShow 1,
            // Used 1) hang off the class, with a purpose, a room and an appointment-taking staff
            // user for the tenant.
            TestDb.Exec($@"INSERT INTO Ac_ScheduleXref_Users (Xref_ScheduleId, ScheduleId, UserId, TenantId, StatusId) VALUES ({xref}, {xref}, 301, 9410, 1);
                INSERT INTO Ac_ScheduleXref_Members (Xref_ScheduleId, ScheduleId, MemberId, TenantId, StatusId, UnChargeablenoShow, Used) VALUES ({xref}, {xref}, 9410, 9410, 2, 1, 1);
                REPLACE INTO Ac_Schedule_Purpose (PurposeId, TenantId, PurposeName, PurposeStatus) VALUES (9410, 9410, 'Yoga', 1);
                REPLACE INTO Ac_Schedule_Room (Id, TenantId, RoomName, RoomValue) VALUES (9410, 9410, 'Studio', 'S1');
                REPLACE INTO Ac_Schedule_Users (TenantId, UserId, UserName, Can_Take_Appointment, User_EmployeeEnrollmentKey_new) VALUES (9410, 301, 'Asha', 1, '77');");
            using (var machine = NewMachine())
            {
                Schedule schedule = machine.Service.Schedule_ReadFromServer(9410, 0, "KEY-9410").Single();
                Assert.Equal(xref, schedule.XREF_ScheduleId);
                Assert.Equal(new DateTime(2030, 1, 10, 10, 0, 0), schedule.StartDate);
                Assert.Equal("Class", schedule.RecordType);
                ScheduleXref_Users user = machine.Service.ScheduleXref_Users_ReadFromServer(9410, 0, "KEY-9410").Single();
                // ClassStatus on the staff booking comes from the parent class row, 'Open'.
                Assert.Equal((xref, 301L, "Open"), (user.Xref_ScheduleId, user.UserId, user.ClassStatus));
                ScheduleXref_Members member = machine.Service.ScheduleXref_Members_ReadFromServer(9410, 0, "KEY-9410").Single();
                // StatusId is a byte, UnChargeablenoShow a short and Used a bool, so the expected
                // literals are cast to the same types for the tuples to compare equal.
                Assert.Equal((xref, 9410, (byte)2, (short)1, true), (member.Xref_ScheduleId, member.MemberId, member.StatusId, member.UnChargeablenoShow, member.Used));
                Assert.Equal("Yoga", machine.Service.Schedule_Purpose_ReadFromServer(9410, 0, "KEY-9410").Single().PurposeName);
                Assert.Equal("S1", machine.Service.Schedule_Room_ReadFromServer(9410, 0, "KEY-9410").Single().RoomValue);
                Schedule_Users staff = machine.Service.Schedule_Users_ReadFromServer(9410, 0, "KEY-9410").Single();
                Assert.Equal((301, "Asha", true, "77"), (staff.UserId, staff.UserName, staff.Can_Take_Appointment, staff.User_EmployeeEnrollmentKey_new));
            }
        }

        // A new appointment (ScheduleId -1) is created with its host, member (booked on the member's base membership) and status, then updated.
        [Fact]
        public void Schedule_WritetoServer_creates_then_updates_an_appointment()
        {
            TestDb.AddMachine(9420, "KEY-9420");
            Clear(9420);
            AddMembership(9420);
            using (var machine = NewMachine())
            {
                machine.Service.ConnectMachine(new Ac_AuthMachineTenantConfig { TenantId = 9420, MachineKey = "KEY-9420" });
                // Member status 3 goes with the new appointment; one success message comes back
                // for the one schedule sent.
                Assert.Equal("success", WriteAppointment(machine, 9420, 0, -1, 3, "new").Single().StatusMessage);
                Schedule created = machine.Service.Schedule_ReadFromServer(9420, 0, "KEY-9420").Single();
                Assert.Equal((301, Start, End, "new"), (created.HostUserId.Value, created.StartDate.Value, created.EndDate.Value, created.Comments));
                Assert.Equal(created.XREF_ScheduleId, machine.Service.ScheduleXref_Users_ReadFromServer(9420, 0, "KEY-9420").Single(u => u.UserId == 301).Xref_ScheduleId);
                ScheduleXref_Members member = machine.Service.ScheduleXref_Members_ReadFromServer(9420, 0, "KEY-9420").Single();
                // The member booking points at the new schedule's xref and at membership 9420,
                // whose TotalBooked rose from 2 to 3.
                Assert.Equal((created.XREF_ScheduleId, (byte)3, 9420, (short)3), (member.Xref_ScheduleId, member.StatusId, member.MemberProductInfoId, member.TotalBooked));

                // Sending back the created xref and ScheduleId updates the same appointment:
                // Comments becomes 'moved' and the member status 2, while Single shows that no
                // second schedule or booking appeared.
                Assert.Equal("success", WriteAppointment(machine, 9420, created.XREF_ScheduleId, created.ScheduleId.Value, 2, "moved").Single().StatusMessage);
                Assert.Equal("moved", machine.Service.Schedule_ReadFromServer(9420, 0, "KEY-9420").Single().Comments);
                Assert.Equal(2, machine.Service.ScheduleXref_Members_ReadFromServer(9420, 0, "KEY-9420").Single().StatusId);
            }
        }

        // Refusal: without a usable base membership (none, expired, or another club's) the appointment is refused with a message and nothing is stored.
        [Theory]
        [InlineData("none")]
        [InlineData("expired")]
        [InlineData("other club")]
        public void Schedule_WritetoServer_refuses_a_member_without_a_usable_membership(string membership)
        {
            TestDb.AddMachine(9460, "KEY-9460");
            Clear(9460);
            // 'none' seeds no membership, 'expired' ends it on 9 January, the day before the
            // session, and 'other club' files it under tenant 9461.
            if (membership == "expired") AddMembership(9460, validTo: "2030-01-09");
            if (membership == "other club") AddMembership(9460, ofTenant: 9461);
            using (var machine = NewMachine())
            {
                machine.Service.ConnectMachine(new Ac_AuthMachineTenantConfig { TenantId = 9460, MachineKey = "KEY-9460" });
                Assert.Equal("No valid membership available for this session", WriteAppointment(machine, 9460, 0, -1, 1, "new").Single().StatusMessage);
            }
            // These counts run after the machine is disposed and show that a refused write leaves
            // neither the schedule nor the member booking behind.
            Assert.Equal(0L, TestDb.Scalar("SELECT COUNT(*) FROM Ac_Schedule WHERE TenantId = 9460"));
            Assert.Equal(0L, TestDb.Scalar("SELECT COUNT(*) FROM Ac_ScheduleXref_Members WHERE TenantId = 9460"));
        }

        // Schedules made offline arrive with their staff and member bookings, which are linked to them by the machine's ClientXref_ScheduleId.
        [Fact]
        public void Schedule_Offline_WritetoServer_stores_schedules_with_their_bookings()
        {
            TestDb.AddMachine(9430, "KEY-9430");
            Clear(9430);
            // An empty string back means the batch was accepted. Schedule 21 carries both bookings
            // and schedule 22 carries none; ScheduleId -1 marks each as new.
            using (var machine = NewMachine())
                Assert.Equal("", machine.Service.Schedule_Offline_WritetoServer(9430, 0, "KEY-9430",
                    new List<Schedule> { new Schedule { ClientXref_ScheduleId = 21, ScheduleId = -1, HostUserId = 301, PurposeId = 4, CompanyId = 1, ParentId = 0, CreatedBy = 1, UpdatedBy = 1, StartDate = Start, EndDate = End, IsMember = true, RoomId = 0, RoomName = "select", MachineId = "M1" },
                        new Schedule { ClientXref_ScheduleId = 22, ScheduleId = -1, HostUserId = 301, PurposeId = 4, CompanyId = 1, ParentId = 0, CreatedBy = 1, UpdatedBy = 1, StartDate = Start, EndDate = End, IsMember = true, RoomId = 0, MachineId = "M1" } },
                    new List<ScheduleXref_Users> { new ScheduleXref_Users { ClientXref_ScheduleId = 21, ScheduleId = -1, UserId = 301, StatusId = 1, MachineId = "M1" } },
                    new List<ScheduleXref_Members> { new ScheduleXref_Members { ClientXref_ScheduleId = 21, ScheduleId = -1, MemberId = 9430, StatusId = 1, MachineId = "M1" } }));
            // The stored schedule is found by its client id 21 and must be its own parent, with
            // ScheduleId equal to XREF_ScheduleId.
            long xref = Convert.ToInt64(TestDb.Scalar("SELECT XREF_ScheduleId FROM Ac_Schedule WHERE TenantId = 9430 AND ClientXref_ScheduleId = 21 AND ScheduleId = XREF_ScheduleId AND StartDate = '2030-01-10 10:00'"));
            // Both bookings were sent with ScheduleId -1 and no server id, so finding them under
            // the schedule's xref shows they were linked through ClientXref_ScheduleId 21.
            Assert.Equal(301L, TestDb.Scalar($"SELECT UserId FROM Ac_ScheduleXref_Users WHERE TenantId = 9430 AND Xref_ScheduleId = {xref} AND ScheduleId = {xref}"));
            Assert.Equal(9430, TestDb.Scalar($"SELECT MemberId FROM Ac_ScheduleXref_Members WHERE TenantId = 9430 AND Xref_ScheduleId = {xref} AND ScheduleId = {xref}"));
            // Schedule 22, sent without a room name or any bookings, is still stored exactly once.
            Assert.Equal(1L, TestDb.Scalar("SELECT COUNT(*) FROM Ac_Schedule WHERE TenantId = 9430 AND ClientXref_ScheduleId = 22"));
        }

        // Member and staff bookings uploaded for a schedule are stored, and a booking sent again is updated.
        [Fact]
        public void ScheduleXref_writes_store_member_and_staff_bookings()
        {
            TestDb.AddMachine(9470, "KEY-9470");
            Clear(9470);
            long xref = AddClass(9470);
            using (var machine = NewMachine())
            {
                // The same member booking goes up twice, with status 1 and then 3; each call
                // returns 1, and the second updates the row instead of adding another.
                foreach (byte status in new byte[] { 1, 3 })
                    Assert.Equal(1, machine.Service.ScheduleXref_Members_WritetoServer(9470, 0, "KEY-9470", new List<ScheduleXref_Members> {
                        new ScheduleXref_Members { Xref_ScheduleId = xref, ScheduleId = xref, MemberId = 9470, StatusId = status, StartDate = Start, UnChargeablenoShow = 1, Used = true } }));
                Assert.Equal(1, machine.Service.ScheduleXref_Users_WritetoServer(9470, 0, "KEY-9470", new List<ScheduleXref_Users> {
                    new ScheduleXref_Users { Xref_ScheduleId = xref, ScheduleId = xref, UserId = 302, StatusId = 1, StartDate = Start } }));
            }
            // The row shows status 3 from the second write, UnChargeablenoShow 1, Used stored as
            // 1, and the session start.
            Assert.Equal("3 1 1 2030-01-10 10:00:00", TestDb.Scalar($"SELECT CONCAT_WS(' ', StatusId, UnChargeablenoShow, Used, StartDate) FROM Ac_ScheduleXref_Members WHERE TenantId = 9470 AND Xref_ScheduleId = {xref} AND MemberId = 9470"));
            Assert.Equal(302L, TestDb.Scalar($"SELECT UserId FROM Ac_ScheduleXref_Users WHERE TenantId = 9470 AND Xref_ScheduleId = {xref}"));
        }

        // A member's class booking status changes (for example booked -> attended).
        [Fact]
        public void class_memberstatus_update_changes_the_members_class_status()
        {
            // No machine is added for 9440, since class_memberstatus_update takes no machine key.
            Clear(9440);
            long xref = AddClass(9440);
            TestDb.Exec($"INSERT INTO Ac_ScheduleXref_Members (Xref_ScheduleId, ScheduleId, MemberId, TenantId, StatusId) VALUES ({xref}, {xref}, 9440, 9440, 1)");
            using (var machine = NewMachine())
            {
                // The xref, status 2 and member and tenant 9440 pick the booking to change; one
                // success message comes back for the single schedule in the list.
                List<AppmtSuccessMsgList> result = machine.Service.class_memberstatus_update(xref, 2, 9440, 9440, 1, "Desk", "Device", "M1",
                    new List<Schedule> { new Schedule { ClientXref_ScheduleId = 31 } }, new List<ScheduleXref_Users> { new ScheduleXref_Users() },
                    new List<ScheduleXref_Members> { new ScheduleXref_Members { Xref_ScheduleId = xref, MemberId = 9440 } });
                Assert.Equal("success", result.Single().StatusMessage);
            }
            // StatusId reads back as an sbyte, so the expected value is cast to match the type the
            // driver returns.
            Assert.Equal((sbyte)2, TestDb.Scalar($"SELECT StatusId FROM Ac_ScheduleXref_Members WHERE Xref_ScheduleId = {xref} AND MemberId = 9440"));
        }

        // A member joins a class from the device, on the member's base membership.
        [Fact]
        public void class_memberjoin_adds_the_member_to_the_class()
        {
            Clear(9450);
            long xref = AddClass(9450);
            // The base membership is needed because the join books the member on it.
            AddMembership(9450);
            using (var machine = NewMachine())
                Assert.Equal("success", machine.Service.class_memberjoin(xref, 9450, 1, "Desk", DateTimeOffset.Now, 1).Single().StatusMessage);
            // The join books the member on membership 9450 with status 1, raises TotalBooked from
            // 2 to 3, sets TrackMode to 'Device' and copies the class start time into the booking.
            Assert.Equal("1 9450 3 Device 2030-01-10 10:00:00", TestDb.Scalar($"SELECT CONCAT_WS(' ', StatusId, MemberProductInfoId, TotalBooked, TrackMode, StartDate) FROM Ac_ScheduleXref_Members WHERE Xref_ScheduleId = {xref} AND MemberId = 9450"));
        }
    }
}
