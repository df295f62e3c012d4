/*
 * Four read methods let a machine pull users, schedules, schedule-member links and schedule-user
 * links for its tenant. Each one first checks the caller with ValidateMachine, using only the
 * tenant id and machine key, and returns null if that check fails. It then passes the tenant and
 * machine ids to a query method on AccessControlSQL and copies each row of the returned
 * MySqlDataReader into an entity by column name, using the FFConversion helpers. If the reader is
 * null or has no rows, the result is also null, so a rejected machine and an empty result look the
 * same to the caller. The user read does extra work per row: it decodes three template columns and
 * loads a thumbnail image from the folder named by the ImagePath app setting.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Text;
using AccessControl_V2_Service.DataAccessLayer;
using AccessControl_V2_Service.Common;
using AccessControl_V2_Service.Entities;
using System.Web;
using System.IO;
using System.Configuration;


namespace AccessControl_V2_Service
{
    public partial class Ac_AccessControlService : IAc_AccessControlService
    {

        public List<AC_Users> Ac_Users_ReadFromServer(Int32 Tenantid, Int32 MachineId, string MachineKey,string Enrollmentkey)
        {
            // MachineId is not part of this check. Only the tenant id and machine key decide
            // whether any data is read.
            if (ValidateMachine(Tenantid, MachineKey))
            {

                // The list stays null unless at least one row comes back, so zero users gives null
                // rather than an empty list.
                List<AC_Users> _AC_Users_List = null;
                // The using block disposes the reader even if mapping a row throws, so the
                // connection behind it is released on failure too.
                using (MySql.Data.MySqlClient.MySqlDataReader _reader = AccessControlSQL.Ac_Users_GetAll_Sync(
                new MySql.Data.MySqlClient.MySqlParameter("@Tenantid", Tenantid),
                new MySql.Data.MySqlClient.MySqlParameter("@MachineId", MachineId),
                new MySql.Data.MySqlClient.MySqlParameter("@StaffEnrollmentKey",Enrollmentkey)
                ))
                {
                    // The null test covers a query method that hands back no reader at all. The
                    // HasRows test keeps the list null for an empty result.
                    if (_reader != null && _reader.HasRows)
                    {
                        _AC_Users_List = new List<AC_Users>();
                        while (_reader.Read())
                        {
                            AC_Users _AC_Users = new AC_Users();
                            // Each column is looked up by name in the current row. If a column is
                            // missing from the query result, the indexer throws and no list is
                            // returned.
                            _AC_Users.Id = FFConversion.AssignLong(_reader["Id"]);
                            _AC_Users.CompanyId = FFConversion.AssignInt(_reader["CompanyId"]);
                            _AC_Users.UserId = FFConversion.AssignInt(_reader["UserId"]);
                            _AC_Users.TenantId = FFConversion.AssignInt(_reader["TenantId"]);
                            _AC_Users.FirstName = FFConversion.AssignString(_reader["FirstName"]);
                            _AC_Users.LastName = FFConversion.AssignString(_reader["LastName"]);
                            _AC_Users.UserName = FFConversion.AssignString(_reader["UserName"]);
                            _AC_Users.Logon = FFConversion.AssignString(_reader["Logon"]);
                            _AC_Users.Emailid = FFConversion.AssignString(_reader["Emailid"]);
                            _AC_Users.Status = FFConversion.AssignBool(_reader["Status"]);
                            _AC_Users.AccessTemplateRights = FFConversion.AssignString(_reader["AccessTemplateRights"]);
                            _AC_Users.Notification = FFConversion.AssignBool(_reader["Notification"]);
                            _AC_Users.Role = FFConversion.AssignInt(_reader["Role"]);
                            _AC_Users.Department = FFConversion.AssignString(_reader["Department"]);
                            _AC_Users.Designation = FFConversion.AssignString(_reader["Designation"]);
                            _AC_Users.IPsetting = FFConversion.AssignString(_reader["IPsetting"]);
                            _AC_Users.MobileNo = FFConversion.AssignString(_reader["MobileNo"]);
                            _AC_Users.MobileCountryCode = FFConversion.AssignString(_reader["MobileCountryCode"]);
                            _AC_Users.DefaultLanguage = FFConversion.AssignString(_reader["DefaultLanguage"]);
                            _AC_Users.Birthdate = FFConversion.AssignDateTime(_reader["Birthdate"]);
                            _AC_Users.PasswordUpdatedDate = FFConversion.AssignDateTime(_reader["PasswordUpdatedDate"]);
                            // Template columns hold bytes whose UTF-8 text is passed to
                            // Helper.HexaDecimalToByteArray. For example, stored bytes 0x30 0x41
                            // become the string "0A" before that call. A DBNull column gives a
                            // null template instead of an exception.
                            if (!_reader["Template"].Equals(System.DBNull.Value))
                            {
                                // The cast to byte[] needs the column to come back as binary data.
                                // A column returned as text would make this cast throw.
                                _AC_Users.Template = Common.Helper.HexaDecimalToByteArray(System.Text.Encoding.UTF8.GetString((byte[])_reader["Template"]));
                            }
                            else
                            {
                                _AC_Users.Template = null;
                            }
                            // The second template slot uses the same DBNull check and decode as
                            // the first.
                            if (!_reader["Template2"].Equals(System.DBNull.Value))
                            {
                                _AC_Users.Template2 = Common.Helper.HexaDecimalToByteArray(System.Text.Encoding.UTF8.GetString((byte[])_reader["Template2"]));
                            }
                            else
                            {
                                _AC_Users.Template2 = null;
                            }
                            // The third template slot follows the same rule, so any of the three
                            // slots can be null on its own.
                            if (!_reader["Template3"].Equals(System.DBNull.Value))
                            {
                                _AC_Users.Template3 = Common.Helper.HexaDecimalToByteArray(System.Text.Encoding.UTF8.GetString((byte[])_reader["Template3"]));
                            }
                            else
                            {
                                _AC_Users.Template3 = null;
                            }

                            // cardnumber is filled from the StringTemplate2 column, which is a
                            // plain string and is not hex-decoded like the template columns.
                            _AC_Users.cardnumber = FFConversion.AssignString(_reader["StringTemplate2"]);
                            _AC_Users.EmployeeEnrollmentKey = FFConversion.AssignString(_reader["EmployeeEnrollmentKey"]);
                            _AC_Users.TemplateUpdatedby = FFConversion.AssignInt(_reader["TemplateUpdatedby"]);
                            _AC_Users.TemplateUpdatedby2 = FFConversion.AssignInt(_reader["TemplateUpdatedby2"]);
                            _AC_Users.TemplateUpdatedby3 = FFConversion.AssignInt(_reader["TemplateUpdatedby3"]);
                            _AC_Users.TemplateUpdateddate = FFConversion.AssignDateTime(_reader["TemplateUpdateddate"]);
                            _AC_Users.TemplateUpdateddate2 = FFConversion.AssignDateTime(_reader["TemplateUpdateddate2"]);
                            _AC_Users.TemplateUpdateddate3 = FFConversion.AssignDateTime(_reader["TemplateUpdateddate3"]);
                            _AC_Users.EmployeeImagePath = FFConversion.AssignString(_reader["EmployeeImagePath"]);
                            // The setting is read again for every row. If it is missing, the null
                            // value joins as an empty string, so the path begins with the
                            // User_Images segment.
                            string ImagePath = ConfigurationManager.AppSettings["ImagePath"];
                            string _imagepath = string.Empty;
                            if (!string.IsNullOrEmpty(_AC_Users.EmployeeImagePath))
                            {
                                // The path is built as
                                // ImagePath\User_Images\CompanyId\UserId\Thumbnail\file. For
                                // example, ImagePath "C:\Img", company 5, user 42 and file "a.jpg"
                                // give C:\Img\User_Images\5\42\Thumbnail\a.jpg.
                                _imagepath = ImagePath + "\\User_Images\\" + _AC_Users.CompanyId + "\\" + _AC_Users.UserId + "\\Thumbnail\\" +
                               _AC_Users.EmployeeImagePath;
                                // File.Exists returns false for a missing file and also for a path
                                // the process cannot access, and both cases leave the image null.
                                if (File.Exists(_imagepath))
                                {
                                    // If opening or reading the file throws, the catch leaves
                                    // EmployeeImage unset. The user is still added to the list,
                                    // just without an image.
                                    try
                                    {
                                        using (FileStream fs = File.Open(_imagepath, FileMode.Open, FileAccess.Read))
                                        {
                                            BinaryReader br = new BinaryReader(fs);
                                            // A newly opened FileStream already starts at position
                                            // 0, so this reset changes nothing for a fresh stream.
                                            br.BaseStream.Position = 0;
                                            // The whole file is read into memory in one call.
                                            // Convert.ToInt32 throws OverflowException for a file
                                            // longer than Int32.MaxValue bytes, and the catch
                                            // above absorbs that exception.
                                            Byte[] imgbyte = br.ReadBytes(Convert.ToInt32(br.BaseStream.Length));
                                            // Closing the BinaryReader also closes the FileStream,
                                            // and the using block then disposes the stream again.
                                            br.Close();
                                            _AC_Users.EmployeeImage = imgbyte;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }
                                else
                                {
                                    // A stored file name with no matching file on disk gives no
                                    // image.
                                    _AC_Users.EmployeeImage = null;
                                }
                            }
                            else
                            {
                                // An empty or null EmployeeImagePath skips the disk lookup
                                // entirely.
                                _AC_Users.EmployeeImage = null;
                            }
                            _AC_Users.AuthGroupid = FFConversion.AssignShort(_reader["AuthGroupid"]);
                            _AC_Users.RegistrationToTenantid = FFConversion.AssignInt(_reader["RegistrationToTenantid"]);
                            _AC_Users.EmployeeEnrollmentKey_new = FFConversion.AssignInt(_reader["EmployeeEnrollmentKey_new"]);
                            _AC_Users.Privilege = FFConversion.AssignString(_reader["Privilege"]);
                            _AC_Users.MachineId = FFConversion.AssignInt(_reader["MachineId"]);
                            _AC_Users.Createdby = FFConversion.AssignInt(_reader["Createdby"]);
                            _AC_Users.Updatedby = FFConversion.AssignInt(_reader["Updatedby"]);
                            _AC_Users.Createddate = FFConversion.AssignDateTime(_reader["Createddate"]);
                            _AC_Users.Updateddate = FFConversion.AssignDateTime(_reader["Updateddate"]);
                            _AC_Users.TemplateClearedBy = FFConversion.AssignInt(_reader["TemplateClearedBy"]);
                            _AC_Users.TemplateClearedDate = FFConversion.AssignDateTime(_reader["TemplateClearedDate"]);
                            _AC_Users.EventId = FFConversion.AssignLong(_reader["EventId"]);
                            _AC_Users.Sync_Type = FFConversion.AssignString(_reader["Sync_Type"]);
                            // UserTenantAccess is read from the UserTenantAccessLink column, not a
                            // column of the same name.
                            _AC_Users.UserTenantAccess = FFConversion.AssignBool(_reader["UserTenantAccessLink"]);
                            _AC_Users.shiftId = FFConversion.AssignString(_reader["shiftId"]);
                            _AC_Users.shiftName =FFConversion.AssignString(_reader["shiftName"]);
                            _AC_Users.subShiftID = FFConversion.AssignString(_reader["subShiftID"]);
                            _AC_Users.subShiftName = FFConversion.AssignString(_reader["subShiftName"]);
                            // The password field is filled from the user_password column and sent
                            // as a plain string, with no conversion.
                            _AC_Users.password = FFConversion.AssignString(_reader["user_password"]);
                            _AC_Users_List.Add(_AC_Users);
                        }
                        // The reader is closed once every row has been read. The using block then
                        // disposes it as well.
                        _reader.Close();
                    }
                }
                // Returns null when the query gave no rows, otherwise one entry per row in the
                // order the reader returned them.
                return _AC_Users_List;
            }
            // Reached only when ValidateMachine rejects the tenant id and machine key pair.
            return null;
        }

        /// <summary>
        /// Returns the schedules for one tenant and machine. It follows the same validate, query,
        /// map and return-null-when-empty pattern as the user read, but takes no enrollment key.
        /// </summary>
        public List<Schedule> Schedule_ReadFromServer(Int32 Tenantid, Int32 MachineId, string MachineKey)
        {
            if (ValidateMachine(Tenantid, MachineKey))
            {
                // The list stays null unless the reader has rows, so an empty schedule set is
                // returned as null.
                List<Schedule> _Schedule_List = null;
                // The reader is disposed by the using block whether mapping finishes or throws
                // partway through.
                using (MySql.Data.MySqlClient.MySqlDataReader _reader = AccessControlSQL.Schedule_GetAll_Sync(
                new MySql.Data.MySqlClient.MySqlParameter("@Tenantid", Tenantid),
                new MySql.Data.MySqlClient.MySqlParameter("@MachineId", MachineId)
                ))
                {
                    // Both a missing reader and a reader with zero rows leave the list null.
                    if (_reader != null && _reader.HasRows)
                    {
                        _Schedule_List = new List<Schedule>();
                        while (_reader.Read())
                        {
                            Schedule _Schedule = new Schedule();
                            // XREF_ScheduleId and ScheduleId are separate columns. The member and
                            // user link reads below carry both values, so callers can match their
                            // rows back to these schedules.
                            _Schedule.XREF_ScheduleId = FFConversion.AssignLong(_reader["XREF_ScheduleId"]);
                            _Schedule.ScheduleId =  FFConversion.AssignLong(_reader["ScheduleId"]);
                            _Schedule.HostUserId = FFConversion.AssignInt(_reader["HostUserId"]);
                            _Schedule.PurposeId = FFConversion.AssignInt(_reader["PurposeId"]);
                            _Schedule.PurposeName = FFConversion.AssignString(_reader["PurposeName"]);
                            _Schedule.StartDate = FFConversion.AssignDateTime(_reader["StartDate"]);
                            _Schedule.EndDate = FFConversion.AssignDateTime(_reader["EndDate"]);
                            _Schedule.IsSchedule = FFConversion.AssignBool(_reader["IsSchedule"]);
                            _Schedule.CreatedDate = FFConversion.AssignDateTime(_reader["CreatedDate"]);
                            _Schedule.UpdatedDate = FFConversion.AssignDateTime(_reader["UpdatedDate"]);
                            _Schedule.CreatedBy = FFConversion.AssignInt(_reader["CreatedBy"]);
                            _Schedule.UpdatedBy = FFConversion.AssignInt(_reader["UpdatedBy"]);
                            _Schedule.IsAllDay = FFConversion.AssignBool(_reader["IsAllDay"]);
                            _Schedule.Comments = FFConversion.AssignString(_reader["Comments"]);
                            _Schedule.CompanyId = FFConversion.AssignInt(_reader["CompanyId"]);
                            _Schedule.IsMember = FFConversion.AssignBool(_reader["IsMember"]);
                            _Schedule.TenantId = FFConversion.AssignInt(_reader["TenantId"]);
                            _Schedule.TenantName = FFConversion.AssignString(_reader["TenantName"]);
                            _Schedule.ParentId = FFConversion.AssignLong(_reader["ParentId"]);
                            _Schedule.guid = FFConversion.AssignString(_reader["guid"]);
                            _Schedule.Title = FFConversion.AssignString(_reader["Title"]);
                            _Schedule.CancellationReason = FFConversion.AssignString(_reader["CancellationReason"]);
                            // RoomId is read from the column spelled Roomid, while most other
                            // columns here match the property name exactly.
                            _Schedule.RoomId = FFConversion.AssignInt(_reader["Roomid"]);
                            _Schedule.RoomName = FFConversion.AssignString(_reader["RoomName"]);
                            _Schedule.EventId = FFConversion.AssignLong(_reader["EventId"]);
                            _Schedule.Sync_Type = FFConversion.AssignString(_reader["Sync_Type"]);
                            // MachineTime, ServerTime, TimeType and the verification fields are
                            // copied as stored. No comparison or adjustment between machine and
                            // server time happens here.
                            _Schedule.MachineTime = FFConversion.AssignDateTime(_reader["MachineTime"]);
                            _Schedule.ServerTime = FFConversion.AssignDateTime(_reader["ServerTime"]);
                            _Schedule.TimeType = FFConversion.AssignString(_reader["TimeType"]);
                            _Schedule.MachineTimeVerifiedby = FFConversion.AssignInt(_reader["MachineTimeVerifiedby"]);
                            _Schedule.VerifiedTime = FFConversion.AssignDateTime(_reader["VerifiedTime"]);
                            _Schedule.VerifiedComments = FFConversion.AssignString(_reader["VerifiedComments"]);
                            _Schedule.RecordType = FFConversion.AssignString(_reader["RecordType"]);
                            _Schedule.ClassStatus = FFConversion.AssignString(_reader["ClassStatus"]);
                            
                            // Every row read becomes one Schedule in the list. No filtering or
                            // deduplication is done on the server side here.
                            _Schedule_List.Add(_Schedule);
                            }
                        // The reader is closed after the last row, before the using block disposes
                        // it.
                        _reader.Close();
                    }
                }
                // Returns null for no rows, otherwise the rows in the order the query returned
                // them.
                return _Schedule_List;
            }
            // A failed machine check returns null without querying the database.
            return null;
        }
       
        /// <summary>
        /// Returns the member booking links for schedules on one tenant and machine. Each row ties
        /// a MemberId to a schedule and carries usage and no-show counters.
        /// </summary>
        public List<ScheduleXref_Members> ScheduleXref_Members_ReadFromServer(Int32 Tenantid, Int32 MachineId, string MachineKey)
        {
            if (ValidateMachine(Tenantid, MachineKey))
            {
                // The list is created only when rows exist, so no links gives null.
                List<ScheduleXref_Members> _ScheduleXref_Members_List = null;
                using (MySql.Data.MySqlClient.MySqlDataReader _reader = AccessControlSQL.ScheduleXref_Members_GetAll_Sync(
                new MySql.Data.MySqlClient.MySqlParameter("@Tenantid", Tenantid),
                new MySql.Data.MySqlClient.MySqlParameter("@MachineId", MachineId)
                ))
                {
                    // This guard matches the other reads: a null or empty reader leaves the list
                    // null.
                    if (_reader != null && _reader.HasRows)
                    {
                        _ScheduleXref_Members_List = new List<ScheduleXref_Members>();
                        while (_reader.Read())
                        {
                            ScheduleXref_Members _ScheduleXref_Members = new ScheduleXref_Members();
                            _ScheduleXref_Members.ScheduleXref_MemberId = FFConversion.AssignLong(_reader["ScheduleXref_MemberId"]);
                            // Xref_ScheduleId and ScheduleId repeat the schedule keys, so a caller
                            // can join these rows to the Schedule entries read above.
                            _ScheduleXref_Members.Xref_ScheduleId = FFConversion.AssignLong(_reader["Xref_ScheduleId"]);
                            _ScheduleXref_Members.ScheduleId = FFConversion.AssignLong(_reader["ScheduleId"]);
                            _ScheduleXref_Members.MemberId = FFConversion.AssignInt(_reader["MemberId"]);
                            _ScheduleXref_Members.StartDate = FFConversion.AssignDateTime(_reader["StartDate"]);
                            _ScheduleXref_Members.EndDate = FFConversion.AssignDateTime(_reader["EndDate"]);
                            _ScheduleXref_Members.PurposeId = FFConversion.AssignInt(_reader["PurposeId"]);
                            _ScheduleXref_Members.PurposeName = FFConversion.AssignString(_reader["PurposeName"]);
                            _ScheduleXref_Members.TenantId = FFConversion.AssignInt(_reader["TenantId"]);
                            _ScheduleXref_Members.TenantName = FFConversion.AssignString(_reader["TenantName"]);
                            // StatusId is converted with AssignByte, and the counters below with
                            // AssignShort, so these fields are held in narrower types than the int
                            // ids.
                            _ScheduleXref_Members.StatusId = FFConversion.AssignByte(_reader["StatusId"]);
                            _ScheduleXref_Members.UpdatedBy = FFConversion.AssignInt(_reader["UpdatedBy"]);
                            _ScheduleXref_Members.UpdatedDate = FFConversion.AssignDateTime(_reader["UpdatedDate"]);
                            _ScheduleXref_Members.Reason = FFConversion.AssignString(_reader["Reason"]);
                            // MemberProductInfoId and the usage fields below appear only in the
                            // member link read. The user link read has no equivalents.
                            _ScheduleXref_Members.MemberProductInfoId = FFConversion.AssignInt(_reader["MemberProductInfoId"]);
                            _ScheduleXref_Members.UnChargeablenoShow = FFConversion.AssignShort(_reader["UnChargeablenoShow"]);
                            _ScheduleXref_Members.Used = FFConversion.AssignBool(_reader["Used"]);
                            // TotalUsed, TotalBooked and TotalNoShow are copied straight from the
                            // row. Nothing here recomputes them from other rows.
                            _ScheduleXref_Members.TotalUsed = FFConversion.AssignShort(_reader["TotalUsed"]);
                            _ScheduleXref_Members.TotalBooked = FFConversion.AssignShort(_reader["TotalBooked"]);
                            _ScheduleXref_Members.TotalNoShow = FFConversion.AssignShort(_reader["TotalNoShow"]);
                            // IsLatest is passed through as stored. This method does not use it to
                            // filter out older rows.
                            _ScheduleXref_Members.IsLatest = FFConversion.AssignBool(_reader["IsLatest"]);
                            _ScheduleXref_Members.Sync_Type = FFConversion.AssignString(_reader["Sync_Type"]);
                            _ScheduleXref_Members.MachineTime = FFConversion.AssignDateTime(_reader["MachineTime"]);
                            _ScheduleXref_Members.ServerTime = FFConversion.AssignDateTime(_reader["ServerTime"]);
                            _ScheduleXref_Members.TimeType = FFConversion.AssignString(_reader["TimeType"]);
                            _ScheduleXref_Members.MachineTimeVerifiedby =FFConversion.AssignInt(_reader["MachineTimeVerifiedby"]);
                            _ScheduleXref_Members.VerifiedTime = FFConversion.AssignDateTime(_reader["VerifiedTime"]);
                            _ScheduleXref_Members.VerifiedComments = FFConversion.AssignString(_reader["VerifiedComments"]);
                            _ScheduleXref_Members.RecordType =FFConversion.AssignString(_reader["RecordType"]);
                            _ScheduleXref_Members.ClassStatus = FFConversion.AssignString(_reader["ClassStatus"]);
                            // Each row is added in reader order, with no merging by member or by
                            // schedule.
                            _ScheduleXref_Members_List.Add(_ScheduleXref_Members);
                        }
                        // The reader is closed after the loop, and the using block then disposes
                        // it.
                        _reader.Close();
                    }
                }
                // Returns null when no link rows came back.
                return _ScheduleXref_Members_List;
            }
            // Reached when the tenant id and machine key pair fails validation.
            return null;
        }

        /// <summary>
        /// Returns the staff user links for schedules on one tenant and machine. The rows have the
        /// same shape as member links but carry a UserId instead of a MemberId and have no product
        /// or usage counters.
        /// </summary>
        public List<ScheduleXref_Users> ScheduleXref_Users_ReadFromServer(Int32 Tenantid, Int32 MachineId, string MachineKey)
        {
            if (ValidateMachine(Tenantid, MachineKey))
            {
                // The list stays null until the reader shows it has rows.
                List<ScheduleXref_Users> _ScheduleXref_Users_List = null;
                using (MySql.Data.MySqlClient.MySqlDataReader _reader = AccessControlSQL.ScheduleXref_Users_GetAll_Sync(
                new MySql.Data.MySqlClient.MySqlParameter("@Tenantid", Tenantid),
                new MySql.Data.MySqlClient.MySqlParameter("@MachineId", MachineId)
                ))
                {
                    // A null reader or an empty result both leave the list null, as in the other
                    // reads.
                    if (_reader != null && _reader.HasRows)
                    {
                        _ScheduleXref_Users_List = new List<ScheduleXref_Users>();
                        while (_reader.Read())
                        {
                            ScheduleXref_Users _ScheduleXref_Users = new ScheduleXref_Users();
                            _ScheduleXref_Users.ScheduleXref_UserId = FFConversion.AssignLong(_reader["ScheduleXref_UserId"]);
                            // The schedule keys are copied so these rows can be matched to the
                            // Schedule list from Schedule_ReadFromServer.
                            _ScheduleXref_Users.Xref_ScheduleId = FFConversion.AssignLong(_reader["Xref_ScheduleId"]);
                            _ScheduleXref_Users.ScheduleId = FFConversion.AssignLong(_reader["ScheduleId"]);
                            _ScheduleXref_Users.UserId = FFConversion.AssignInt(_reader["UserId"]);
                            _ScheduleXref_Users.StartDate = FFConversion.AssignDateTime(_reader["StartDate"]);
                            _ScheduleXref_Users.EndDate = FFConversion.AssignDateTime(_reader["EndDate"]);
                            _ScheduleXref_Users.PurposeId = FFConversion.AssignInt(_reader["PurposeId"]);
                            _ScheduleXref_Users.PurposeName = FFConversion.AssignString(_reader["PurposeName"]);
                            _ScheduleXref_Users.TenantId = FFConversion.AssignInt(_reader["TenantId"]);
                            _ScheduleXref_Users.TenantName = FFConversion.AssignString(_reader["TenantName"]);
                            // StatusId is narrowed to a byte here, the same as in the member link
                            // read.
                            _ScheduleXref_Users.StatusId = FFConversion.AssignByte(_reader["StatusId"]);
                            _ScheduleXref_Users.UpdatedBy = FFConversion.AssignInt(_reader["UpdatedBy"]);
                            _ScheduleXref_Users.UpdatedDate = FFConversion.AssignDateTime(_reader["UpdatedDate"]);
                            _ScheduleXref_Users.Reason = FFConversion.AssignString(_reader["Reason"]);
                            _ScheduleXref_Users.Sync_Type = FFConversion.AssignString(_reader["Sync_Type"]);
                            _ScheduleXref_Users.MachineTime = FFConversion.AssignDateTime(_reader["MachineTime"]);
                            _ScheduleXref_Users.ServerTime = FFConversion.AssignDateTime(_reader["ServerTime"]);
                            _ScheduleXref_Users.TimeType = FFConversion.AssignString(_reader["TimeType"]);
                            _ScheduleXref_Users.MachineTimeVerifiedby = FFConversion.AssignInt(_reader["MachineTimeVerifiedby"]);
                            _ScheduleXref_Users.VerifiedTime = FFConversion.AssignDateTime(_reader["VerifiedTime"]);
                            _ScheduleXref_Users.VerifiedComments = FFConversion.AssignString(_reader["VerifiedComments"]);
                            _ScheduleXref_Users.RecordType = FFConversion.AssignString(_reader["RecordType"]);
                            _ScheduleXref_Users.ClassStatus = FFConversion.AssignString(_reader["ClassStatus"]);
                            // Rows are added one per reader row, with no grouping by user.
                            _ScheduleXref_Users_List.Add(_ScheduleXref_Users);
                        }
                        // The reader is closed after the last row, before the using block disposes
                        // it.
                        _reader.Close();
                    }
                }
                // Returns null when there are no user links, otherwise every row read.
                return _ScheduleXref_Users_List;
            }
            // A rejected machine gets null, the same value as an empty result.
            return null;
        }
    }

}
