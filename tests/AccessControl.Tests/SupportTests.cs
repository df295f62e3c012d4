/*
 * Drives the service's machine-report, support and notification calls through a Machine and checks
 * their effects in the database and in two local fake servers. Those servers start once per test
 * process: a small SMTP listener that queues the raw text of every mail, and an HTTP listener that
 * queues the query string of every SMS gateway request. Before each notification test, the
 * tenant's mail parameters are pointed at the SMTP listener and both queues are drained. Results
 * are then awaited on the queues with timeouts, because some mails leave on background threads.
 * Every test uses its own tenant number and resets that tenant's rows first.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using AccessControl_V2_Service.Entities;
using Xunit;

namespace AccessControl.Tests
{
    // Machine reports, support, and the notifications of uploads, door events and staff punches (mails, SMS, follow-up).
    [Collection("service host")]
    public class SupportTests
    {
        static Machine Connect() => new Machine();

        // SMTP listener on 127.0.0.1:2525 (App.config Host/Port and the MailParam rows point at it): the raw text of each mail.
        static readonly BlockingCollection<string> Mails = StartSmtp();
        // SMS gateway on 127.0.0.1:9595 (providerIPAddress of the SMS settings rows): the query of each request.
        static readonly BlockingCollection<NameValueCollection> Sms = StartGateway();

        /// <summary>
        /// ReuseAddress lets the port be bound again soon after an earlier run released it. The
        /// accept loop runs on a background task and serves each connection on its own task, so one
        /// slow client does not hold up the next.
        /// </summary>
        static BlockingCollection<string> StartSmtp()
        {
            var mails = new BlockingCollection<string>();
            var listener = new TcpListener(IPAddress.Loopback, 2525);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            Task.Run(() => { while (true) { TcpClient c = listener.AcceptTcpClient(); Task.Run(() => Serve(c, mails)); } });
            return mails;
        }

        /// <summary>
        /// Speaks just enough SMTP to capture mails. It sends a 220 greeting and replies to DATA
        /// with 354. It then gathers lines until a lone "." and queues them as one mail, headers
        /// included. QUIT gets 221 and ends the session.
        /// </summary>
        static void Serve(TcpClient client, BlockingCollection<string> mails)
        {
            using (client)
            using (var reader = new StreamReader(client.GetStream()))
            using (var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
            {
                writer.WriteLine("220 localhost");
                // The for-loop's step sends "250 ok" after each handled line. That covers every
                // other command, and also the end of a mail body, since both the continue and the
                // end of the body go through it.
                for (string line; (line = reader.ReadLine()) != null; writer.WriteLine("250 ok"))
                {
                    // Commands are compared case-insensitively. Anything that is neither QUIT nor
                    // DATA, such as the sender and recipient commands, just receives the 250
                    // reply.
                    if (line.ToUpperInvariant() == "QUIT") { writer.WriteLine("221 bye"); break; }
                    if (line.ToUpperInvariant() != "DATA") continue;
                    writer.WriteLine("354 go");
                    var mail = new StringBuilder();
                    while ((line = reader.ReadLine()) != ".") mail.AppendLine(line);
                    mails.Add(mail.ToString());
                }
            }
        }

        /// <summary>
        /// The path is ignored, so any URL under the prefix counts. Each request's query string is
        /// queued and the response is closed at once with its default 200 status.
        /// </summary>
        static BlockingCollection<NameValueCollection> StartGateway()
        {
            var got = new BlockingCollection<NameValueCollection>();
            var http = new HttpListener();
            http.Prefixes.Add("http://127.0.0.1:9595/");
            http.Start();
            Task.Run(() => { while (true) { HttpListenerContext ctx = http.GetContext(); got.Add(ctx.Request.QueryString); ctx.Response.Close(); } });
            return got;
        }

        /// <summary>The first mail containing the text that arrives within the time (mails are sent on background threads in some paths).</summary>
        static string NextMail(string text, int seconds = 30)
        {
            DateTime until = DateTime.UtcNow.AddSeconds(seconds);
            // Mails that do not contain the text are taken off the queue and dropped, so a later
            // call will not see them. The wait is recomputed from the deadline on each pass, and
            // Math.Max keeps it from going negative. For example, with 5 seconds and a
            // non-matching mail after 2 seconds, the next wait is about 3000 ms, and once the
            // deadline passes the wait is 0 and the loop ends.
            while (Mails.TryTake(out string mail, Math.Max(0, (int)(until - DateTime.UtcNow).TotalMilliseconds)))
                if (mail.Contains(text)) return mail;
            return null;
        }

        /// <summary>A tenant's mail settings (proc_getglobalparameter 'MailParam') pointing at the SMTP listener; clears older mails.</summary>
        static void MailSettings(int t)
        {
            // Replaces the tenant's MailParam rows. Server and port point at the SMTP listener,
            // and SSL is off.
            TestDb.Exec($@"DELETE FROM GlobalParameter WHERE prm_tenantid = {t};
                INSERT INTO GlobalParameter (prm_tenantid, prm_group, PRM_Text, prm_value) VALUES ({t}, 'MailParam', 'mailfrom', 'mailer'),
                  ({t}, 'MailParam', 'fromid', 'noreply@club.test'), ({t}, 'MailParam', 'mailpassword', 'pw'),
                  ({t}, 'MailParam', 'mailsmtpserver', '127.0.0.1'), ({t}, 'MailParam', 'mailportno', '2525'), ({t}, 'MailParam', 'isssl', 'no');");
            // Draining both queues keeps mails or SMS left over from earlier tests from being
            // taken as this test's.
            while (Mails.TryTake(out _)) { }
            while (Sms.TryTake(out _)) { }
        }

        // The machine reports its config and a sync checkpoint, gets the time of its tenant's zone and its own address.
        [Fact]
        public void Machine_reports_config_and_sync_and_gets_zone_time_and_its_address()
        {
            // The third argument gives the tenant's time zone, which GetServerTimeBytimeZone is
            // expected to echo below.
            int machineId = TestDb.AddMachine(9501, "KEY-9501", "America/New_York");
            TestDb.Exec("DELETE FROM Ac_Sync WHERE TenantId = 9501");
            using (var machine = Connect())
            {
                var s = machine.Service;
                Assert.Equal(1, s.Ac_AuthMachineTenantConfig_WritetoServer(9501, machineId, "KEY-9501", new Ac_AuthMachineTenantConfig { IPAddress = "10.0.0.7",
                    SoftwareVersion = "2.1", ScreenOptions = "Big", Localization = "en-IN", Appointment_Attendance = "Yes", SecurityLevel = "High", VerificationMode = "Palm", DBVersion = "7" }));
                // Five fields are checked in the config ConnectMachine returns. The other three
                // are checked in the table directly.
                Ac_AuthMachineTenantConfig config = s.ConnectMachine(new Ac_AuthMachineTenantConfig { TenantId = 9501, MachineKey = "KEY-9501" });
                Assert.Equal("10.0.0.7 2.1 High Palm 7", string.Join(" ", config.IPAddress, config.SoftwareVersion, config.SecurityLevel, config.VerificationMode, config.DBVersion));
                Assert.Equal("Big en-IN Yes", TestDb.Scalar($"SELECT CONCAT_WS(' ', ScreenOptions, Localization, Appointment_Attendance) FROM Ac_AuthMachineTenantConfig WHERE MachineId = {machineId}"));

                // Only a positive result is asserted, since the exact value is not fixed.
                Assert.True(s.Ac_Sync_WritetoServer(9501, machineId, "KEY-9501", new Ac_Sync { MachineId = machineId, EventId = 42, TableName = "Ac_MemberEnrollment", Sync_For_Date = new DateTime(2025, 1, 2) }) > 0);
                // DATE() drops the time part, so only the day of Sync_For_Date is compared.
                Assert.Equal($"{machineId} 42 Ac_MemberEnrollment 2025-01-02", TestDb.Scalar("SELECT CONCAT_WS(' ', MachineId, EventId, TableName, DATE(Sync_For_Date)) FROM Ac_Sync WHERE TenantId = 9501"));

                string[] time = s.GetServerTimeBytimeZone(9501, machineId);
                Assert.Equal("America/New_York", time[0]);
                DateTime zoneNow = TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.UtcNow, "America/New_York");
                // time[1] is parsed with the exact "dd-MMM-yyyy HH:mm:ss" layout. The ±1 minute
                // range absorbs call latency and the seconds lost to formatting.
                Assert.InRange((DateTime.ParseExact(time[1], "dd-MMM-yyyy HH:mm:ss", CultureInfo.InvariantCulture) - zoneNow).TotalMinutes, -1, 1);

                // The host runs on this same computer, so the reported address is loopback and the
                // host name is this machine's name.
                DataRow address = s.Get_IP_Host().Rows[0];
                Assert.Equal("127.0.0.1", address["IPAddress"]);
                Assert.Equal(Environment.MachineName, address["HostName"]);
            }
        }

        [Fact]
        public void A_wrong_machine_key_stores_no_config_and_no_sync_row()
        {
            int machineId = TestDb.AddMachine(9502, "KEY-9502");

            TestDb.Exec("DELETE FROM Ac_Sync WHERE TenantId = 9502");
            using (var machine = Connect())
            {
                Assert.Equal(0, machine.Service.Ac_AuthMachineTenantConfig_WritetoServer(9502, machineId, "WRONG", new Ac_AuthMachineTenantConfig { IPAddress = "10.0.0.8" }));
                Assert.Equal(0, machine.Service.Ac_Sync_WritetoServer(9502, machineId, "WRONG", new Ac_Sync { MachineId = machineId, TableName = "X" }));
            }
            // Expecting DBNull.Value, not null, means the machine's row exists with IPAddress
            // still NULL.
            Assert.Equal(DBNull.Value, TestDb.Scalar($"SELECT IPAddress FROM Ac_AuthMachineTenantConfig WHERE MachineId = {machineId}"));
            // MySQL returns COUNT(*) as a 64-bit integer, hence 0L.
            Assert.Equal(0L, TestDb.Scalar("SELECT COUNT(*) FROM Ac_Sync WHERE TenantId = 9502"));
        }

        // Device error log, "contact support" mail, member quick search.
        [Fact]
        public void Error_log_is_stored_support_mail_is_sent_and_members_are_found()
        {
            int machineId = TestDb.AddMachine(9510, "KEY-9510");
            TestDb.Exec(@"DELETE FROM Ac_ErrorLog WHERE erlo_tenantId = 9510; DELETE FROM Ac_MemberEnrollment WHERE Tenantid = 9510;
                INSERT INTO Ac_MemberEnrollment (Tenantid, MemberId, MemberName, MobileNo) VALUES (9510, 1, 'Asha Rao', '9800011111'), (9510, 2, 'John Doe', '9800022222');");
            MailSettings(9510);
            using (var machine = Connect())
            {
                var s = machine.Service;
                // The second entry has no created date. In the expected text, CONCAT_WS skips that
                // NULL, and the single quotes in the first message are stored intact.
                s.Ac_ErrorLog_WritetoServer(9510, machineId, "KEY-9510", new List<Ac_ErrorLog> {
                    new Ac_ErrorLog { Erlo_Id = 1, Erlo_ErrorMessage = "Reader 'A' lost", Erlo_MachineId = machineId, Erlo_CreatedDate = new DateTime(2025, 3, 4, 5, 6, 7) },
                    new Ac_ErrorLog { Erlo_Id = 2, Erlo_ErrorMessage = "Disk full", Erlo_MachineId = machineId } });
                Assert.Equal("1 Reader 'A' lost 2025-03-04 05:06:07,2 Disk full", TestDb.Scalar(
                    "SELECT GROUP_CONCAT(CONCAT_WS(' ', erlo_Id, erlo_ErrorMessage, erlo_CreatedDate) ORDER BY erlo_Id) FROM Ac_ErrorLog WHERE erlo_tenantId = 9510"));

                // The call returns a status string. The mail must then carry every detail listed
                // below.
                Assert.Equal("Message send successfully", s.sendMessage(new WPFEmailer { From = "desk@club.test", FromDisplayName = "Front Desk", To = "support@vendor.test",
                    Subject = "Reader problem 9510", CallbackNo = "9800099999", CompanyName = "Club Co", MessageBody = "Palm reader stuck", AttachmentPaths = new Dictionary<int, string>() }));
                string mail = NextMail("Reader problem 9510");
                Assert.NotNull(mail);
                foreach (string detail in new[] { "support@vendor.test", "Front Desk", "desk@club.test", "9800099999", "Club Co", "Palm reader stuck" })
                    Assert.Contains(detail, mail);

                // Search takes a column name and a fragment. "Rao" matches only member 1 and
                // "22222" only member 2's mobile number.
                Assert.Equal(new[] { 1 }, s.GetMemberSearchResult(9510, "MemberName", "Rao").Select(m => m.Memberid));
                Assert.Equal(new[] { 2 }, s.GetMemberSearchResult(9510, "MobileNo", "22222").Select(m => m.Memberid));
            }
        }

        // A denied access is told to the member (SMS, follow-up, e-mail) only within the tenant's hour limits.
        [Theory]
        [InlineData(1, true)]
        [InlineData(30, false)]
        public void Denied_access_is_told_to_the_member_within_the_hour_limits(int hoursAgo, bool told)
        {
            TestDb.AddMachine(9520, "KEY-9520");
            // The denied-access setting is inserted by position. It holds the SMS template,
            // created-by 5, follow-up type and status, the follow-up comment template, priority
            // and state, then the mail subject and HTML body, and finally three 24s. FIRSTNAME,
            // DENIEDREASON and PRODUCTTYPE are placeholders, and the expected texts show FIRSTNAME
            // replaced by the first word of the member's name.
            TestDb.Exec(@"DELETE FROM Ac_MemberEnrollment WHERE Tenantid = 9520; DELETE FROM gym_followup WHERE tenantid = 9520;
                INSERT INTO Ac_MemberEnrollment (Tenantid, MemberId, MemberName, MobileNo, Email) VALUES (9520, 1, 'Asha Rao', '9800011111', 'asha@member.test');
                REPLACE INTO SMSProvider_Settings (tenantid, smsproviderid, username, password, providerIPAddress, senderid, ClassName)
                  VALUES (9520, 1, 'smsuser', 'smspw', 'http://127.0.0.1:9595/send', 'CLUB', 'HttpSMS');
                REPLACE INTO Ac_AccessDeniedSetting VALUES (9520, 'Hi FIRSTNAME, access denied: DENIEDREASON (PRODUCTTYPE)', 5, 'Call', 'Pending',
                  'FIRSTNAME: DENIEDREASON', 'Hot', 'Open', 'Access denied 9520', '<p>FIRSTNAME, your PRODUCTTYPE: DENIEDREASON</p>', 24, 24, 24);");
            MailSettings(9520);
            // The sync date is built on the Asia/Kolkata clock, so the denial looks hoursAgo hours
            // old there: 1 hour is told, 30 hours is not.
            DateTime syncDate = TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.UtcNow, "Asia/Kolkata").AddHours(-hoursAgo);
            string ids;
            // ids holds the InstantIntimationSentId of each denial reported as told, or an empty
            // string when none were.
            using (var machine = Connect())
                ids = machine.Service.IntimateAccessDeniedReasonToMember(new List<InstantIntimationSent> { new InstantIntimationSent { InstantIntimationSentId = 77,
                    MemberID = "1", MemberName = "Asha Rao", TenantID = "9520", DeniedReason = "Membership expired", ProductType = "Gym", SyncDate = syncDate } });

            if (told)
            {
                Assert.Equal("77", ids);
                Assert.True(Sms.TryTake(out NameValueCollection sms, 5000));
                // The gateway gets the mobile number and the filled-in SMS template as query
                // parameters.
                Assert.Equal("9800011111 Hi Asha, access denied: Membership expired (Gym)", sms["mobileno"] + " " + sms["message"]);
                // The follow-up row takes created-by 5, type Call and the filled-in comment
                // template from the setting.
                Assert.Equal("5 Call Asha: Membership expired", TestDb.Scalar("SELECT CONCAT_WS(' ', createdby, followuptype, callcomments) FROM gym_followup WHERE tenantid = 9520 AND memberid = 1"));
                string mail = NextMail("Access denied 9520", 5);
                Assert.Contains("asha@member.test", mail);
                Assert.Contains("Asha, your Gym: Membership expired", mail);
            }
            else
            {
                // Nothing is expected here, so the short timeouts are simply how long the test
                // waits before concluding nothing was sent.
                Assert.False(Sms.TryTake(out _, 1000));
                Assert.Equal(0L, TestDb.Scalar("SELECT COUNT(*) FROM gym_followup WHERE tenantid = 9520"));
                Assert.Null(NextMail("Access denied 9520", 1));
            }
        }

        // Without a follow-up setting the mail still goes; an SMS that cannot go (no SMS provider) is not reported as told.
        [Theory]
        [InlineData("follow-up")]
        [InlineData("SMS provider")]
        public void Denied_access_without_a_follow_up_setting_or_an_SMS_provider(string missing)
        {
            TestDb.AddMachine(9521, "KEY-9521");
            TestDb.Exec($@"DELETE FROM Ac_MemberEnrollment WHERE Tenantid = 9521; DELETE FROM SMSProvider_Settings WHERE tenantid = 9521;
                INSERT INTO Ac_MemberEnrollment (Tenantid, MemberId, MemberName, MobileNo, Email) VALUES (9521, 1, 'Asha Rao', '9800011111', 'asha@member.test');
                REPLACE INTO Ac_AccessDeniedSetting VALUES (9521, 'Hi FIRSTNAME', 5, {(missing == "follow-up" ? "NULL" : "'Call'")}, 'Pending',
                  'FIRSTNAME: DENIEDREASON', 'Hot', 'Open', 'Access denied 9521', '<p>FIRSTNAME: DENIEDREASON</p>', 24, 24, 24);");
            if (missing != "SMS provider")
                TestDb.Exec(@"INSERT INTO SMSProvider_Settings (tenantid, smsproviderid, providerIPAddress, senderid, ClassName)
                  VALUES (9521, 1, 'http://127.0.0.1:9595/send', 'CLUB', 'HttpSMS');");
            MailSettings(9521);
            DateTime syncDate = TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.UtcNow, "Asia/Kolkata").AddHours(-1);
            string ids;
            using (var machine = Connect())
                ids = machine.Service.IntimateAccessDeniedReasonToMember(new List<InstantIntimationSent> { new InstantIntimationSent { InstantIntimationSentId = 78,
                    MemberID = "1", MemberName = "Asha Rao", TenantID = "9521", DeniedReason = "Membership expired", ProductType = "Gym", SyncDate = syncDate } });

            // The mail goes out in both cases.
            Assert.Contains("asha@member.test", NextMail("Access denied 9521", 5));
            // With no SMS provider the denial is not reported as told, even though its mail went
            // out.
            Assert.Equal(missing == "SMS provider" ? "" : "78", ids);
        }

        // A palm match upload mails the list of matching members to the tenant (on a background thread).
        [Fact]
        public void A_palm_match_upload_mails_the_tenant()
        {
            int machineId = TestDb.AddMachine(9530, "KEY-9530");
            // The palm-match mail goes to the tenant's own address, set here.
            TestDb.Exec("DELETE FROM Ac_PalmMatchingDetails WHERE Tenantid = 9530; UPDATE Tenant SET tent_email = 'owner9530@club.test' WHERE tent_id = 9530;");
            MailSettings(9530);
            using (var machine = Connect())
                Assert.Equal(1, machine.Service.Ac_PalmMatchingDetails_WritetoServer(9530, machineId, "KEY-9530", new List<Ac_PalmMatchingDetails> {
                    new Ac_PalmMatchingDetails { Memberid = 11, MemberName = "Asha Rao", MatchingMemberid = 12, MatchingMemberName = "Ravi Rao", CreatedDate = DateTime.Now, RecordType = "Member" } }));
            // Uses the default 30-second wait, because this mail is sent on a background thread.
            // The matching member appears as id and name cells of an HTML table.
            string mail = NextMail("Duplicate biometric template match found.");
            Assert.NotNull(mail);
            Assert.Contains("owner9530@club.test", mail);
            Assert.Contains("<td>12</td><td>Ravi Rao</td>", mail);
        }

        // A shift punch with a late reason mails the late report to the tenant (on a background thread).
        [Fact]
        public void A_late_shift_punch_mails_the_late_report()
        {
            int machineId = TestDb.AddMachine(9540, "KEY-9540");
            // The staff user is inserted so that the late report can show the user's name.
            TestDb.Exec(@"DELETE FROM Ac_Users WHERE TenantId = 9540; DELETE FROM Ac_UserShiftTimeStamp WHERE CenterID = 9540;
                DELETE FROM Ac_StaffAttendanceFirstInLastOut WHERE CenterId = 9540; UPDATE Tenant SET tent_email = 'owner9540@club.test' WHERE tent_id = 9540;
                INSERT INTO Ac_Users (UserId, TenantId, UserName) VALUES (7, 9540, 'Ravi Staff');");
            MailSettings(9540);
            DateTime day = new DateTime(2024, 3, 5);
            using (var machine = Connect())
                Assert.Equal(1, machine.Service.Ac_UserShiftTimeStamp_WritetoServer(9540, machineId, "KEY-9540", new List<Ac_UserShiftTimeStamp> { new Ac_UserShiftTimeStamp {
                    UserId = "7", CenterId = 9540, MachineId = machineId, ShiftId = "S1", subShiftID = "A", UserShiftDate = day, UserShiftTimeStamp = day.AddHours(10),
                    timeInOut = "in", LateReason = "Traffic jam", LateComments = "Bridge closed", EarlyReason = "" } }));
            string mail = NextMail("Staff late and early comments");
            Assert.NotNull(mail);
            Assert.Contains("owner9540@club.test", mail);
            foreach (string detail in new[] { "Ravi Staff", "Club 9540", "Traffic jam", "Bridge closed" })
                Assert.Contains(detail, mail);
        }
    }
}
