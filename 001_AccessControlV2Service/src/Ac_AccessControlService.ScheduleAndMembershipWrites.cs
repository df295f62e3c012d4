/*
 * Takes schedule, staff-assignment and member-booking records sent by an access-control machine
 * and writes them to MySQL; two further methods update a member's product. Each method first calls
 * ValidateMachine with the tenant and machine key, and does no work when that check fails. The
 * write methods copy each incoming entity list into a DataTable one column at a time. Null dates
 * and nullable numbers become DBNull, and flags become 1 or 0. The tables then go to
 * AccessControlSQL merge routines inside a transaction from DataProvider. On failure the
 * transaction is rolled back and the exception is rethrown, and the connection is closed whenever
 * a transaction was opened.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization.Json;
using AccessControl_V2_Service.DataAccessLayer;
using AccessControl_V2_Service.Common;
using AccessControl_V2_Service.Entities;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AccessControl_V2_Service
{
    public partial class Ac_AccessControlService : IAc_AccessControlService
    {


        /// <summary>
        /// Stores one offline batch of schedules, plus their user and member cross-references, in a
        /// single transaction. Returns an empty string on success. Returns "Invalid machine key"
        /// when validation fails, and in that case no table is built and no database work is done.
        /// Exceptions are not swallowed: they reach the caller after the rollback.
        /// </summary>
        public string Schedule_Offline_WritetoServer(int TenantId, int MachineId, string MachineKey, List<Schedule> objSchedules, List<ScheduleXref_Users> objXrefUsers, List<ScheduleXref_Members> objXrefMembers)
        {
            // Stays null until GetTransaction runs, so the catch and finally blocks can tell
            // whether there is a transaction to roll back or a connection to close.
            MySqlTransaction Transaction = null;
            // The only value returned on a normal exit, so an empty string means the key passed
            // and the batch committed.
            string statusMsg = string.Empty;

            try
            {
                if (ValidateMachine(TenantId, MachineKey))
                {
                    // Column names and types here are what Ac_Schedule_Offline_Merge receives, so
                    // renaming or retyping a column changes its input. Date columns are typed
                    // string and receive whatever Helper.ToDateTime returns.
                    DataTable dtSchedule = new DataTable();
                    dtSchedule.Columns.Add("ClientXref_ScheduleId", typeof(Int64));
                    dtSchedule.Columns.Add("XREF_ScheduleId", typeof(Int64));
                    dtSchedule.Columns.Add("ScheduleId", typeof(Int64));
                    dtSchedule.Columns.Add("HostUserId", typeof(Int32));
                    dtSchedule.Columns.Add("PurposeId", typeof(Int32));
                    dtSchedule.Columns.Add("PurposeName", typeof(string));
                    dtSchedule.Columns.Add("StartDate", typeof(string));
                    dtSchedule.Columns.Add("EndDate", typeof(string));
                    dtSchedule.Columns.Add("IsSchedule", typeof(Int32));
                    dtSchedule.Columns.Add("CreatedDate", typeof(string));
                    dtSchedule.Columns.Add("UpdatedDate", typeof(string));
                    dtSchedule.Columns.Add("CreatedBy", typeof(Int32));
                    dtSchedule.Columns.Add("UpdatedBy", typeof(Int32));
                    dtSchedule.Columns.Add("IsAllDay", typeof(Int32));
                    dtSchedule.Columns.Add("Comments", typeof(string));
                    dtSchedule.Columns.Add("CompanyId", typeof(Int32));
                    dtSchedule.Columns.Add("IsMember", typeof(Int32));
                    dtSchedule.Columns.Add("TenantId", typeof(Int32));
                    dtSchedule.Columns.Add("TenantName", typeof(string));
                    dtSchedule.Columns.Add("ParentId", typeof(Int32));
                    dtSchedule.Columns.Add("guid", typeof(string));
                    dtSchedule.Columns.Add("Title", typeof(string));
                    dtSchedule.Columns.Add("CancellationReason", typeof(string));
                    dtSchedule.Columns.Add("Roomid", typeof(Int32));
                    dtSchedule.Columns.Add("RoomName", typeof(string));
                    dtSchedule.Columns.Add("EVENTID", typeof(Int64));
                    dtSchedule.Columns.Add("TrackMode", typeof(string));
                    dtSchedule.Columns.Add("MachineTime", typeof(string));
                    dtSchedule.Columns.Add("ServerTime", typeof(string));
                    dtSchedule.Columns.Add("TimeType", typeof(string));
                    dtSchedule.Columns.Add("MachineTimeVerifiedby", typeof(Int32));
                    dtSchedule.Columns.Add("VerifiedTime", typeof(string));
                    dtSchedule.Columns.Add("VerifiedComments", typeof(string));
                    dtSchedule.Columns.Add("ClassSubtype", typeof(string));
                    dtSchedule.Columns.Add("ClassSubId", typeof(Int32));
                    dtSchedule.Columns.Add("Description", typeof(string));
                    dtSchedule.Columns.Add("vGuid", typeof(string));
                    // MAXCapacity and MAXWaitList are Int16 columns, and values are converted on
                    // assignment. A value that cannot be stored as Int16 makes the row assignment
                    // throw and aborts the whole batch.
                    dtSchedule.Columns.Add("MAXCapacity", typeof(short));
                    dtSchedule.Columns.Add("MAXWaitList", typeof(short));
                    dtSchedule.Columns.Add("RecordType", typeof(string));
                    dtSchedule.Columns.Add("IsRecurring", typeof(Int32));
                    dtSchedule.Columns.Add("SessionNature", typeof(string));
                    dtSchedule.Columns.Add("ClassStatus", typeof(string));
                    // MachineId is a string column filled from each schedule's own MachineId, not
                    // from the method's MachineId argument.
                    dtSchedule.Columns.Add("MachineId", typeof(string));
                    // StatusMsg is passed through from each record unchanged.
                    dtSchedule.Columns.Add("StatusMsg", typeof(string));


                    // Builds one row per schedule. An empty list gives an empty table, which is
                    // still handed to the merge along with the other two.
                    foreach (var oSchedule in objSchedules)
                    {
                        DataRow dr = dtSchedule.NewRow();
                        dr["ClientXref_ScheduleId"] = oSchedule.ClientXref_ScheduleId;
                        dr["XREF_ScheduleId"] = oSchedule.XREF_ScheduleId;
                        dr["ScheduleId"] = oSchedule.ScheduleId;
                        dr["HostUserId"] = oSchedule.HostUserId;
                        dr["PurposeId"] = oSchedule.PurposeId;
                        dr["PurposeName"] = oSchedule.PurposeName;
                        // A missing date becomes DBNull rather than a default DateTime, so the
                        // merge sees no value. The same null-to-DBNull pattern repeats for every
                        // optional date below.
                        if (oSchedule.StartDate == null) { dr["StartDate"] = DBNull.Value; }
                        else { dr["StartDate"] = Helper.ToDateTime(oSchedule.StartDate); }

                        if (oSchedule.EndDate == null) { dr["EndDate"] = DBNull.Value; }
                        else { dr["EndDate"] = Helper.ToDateTime(oSchedule.EndDate); }

                        // Flags are stored as integers: true becomes 1, and anything other than
                        // true becomes 0.
                        dr["IsSchedule"] = (oSchedule.IsSchedule == true ? 1 : 0);
                        if (oSchedule.CreatedDate == null) { dr["CreatedDate"] = DBNull.Value; }
                        else { dr["CreatedDate"] = Helper.ToDateTime(oSchedule.CreatedDate); }

                        if (oSchedule.UpdatedDate == null) { dr["UpdatedDate"] = DBNull.Value; }
                        else { dr["UpdatedDate"] = Helper.ToDateTime(oSchedule.UpdatedDate); }

                        dr["CreatedBy"] = oSchedule.CreatedBy;
                        dr["UpdatedBy"] = oSchedule.UpdatedBy;
                        dr["IsAllDay"] = (oSchedule.IsAllDay == true ? 1 : 0);
                        dr["Comments"] = oSchedule.Comments;
                        dr["CompanyId"] = oSchedule.CompanyId;
                        dr["IsMember"] = (oSchedule.IsMember == true ? 1 : 0);
                        // Taken from the validated TenantId argument, not from the record, so
                        // every row is written under the tenant whose key was just checked.
                        dr["TenantId"] = TenantId;
                        dr["TenantName"] = oSchedule.TenantName;
                        dr["ParentId"] = oSchedule.ParentId;
                        dr["guid"] = oSchedule.guid;
                        dr["Title"] = oSchedule.Title;
                        dr["CancellationReason"] = oSchedule.CancellationReason;
                        // RoomId and RoomName are copied first and may be overwritten by the
                        // placeholder check that follows.
                        dr["Roomid"] = oSchedule.RoomId;
                        dr["RoomName"] = oSchedule.RoomName;
                        // A room name of "select" in any casing (for example "Select" lowercases
                        // to "select") means no room was chosen, so both room columns are cleared
                        // to DBNull. Convert.ToString on a null object gives an empty string, so a
                        // null RoomName does not throw here.
                        if (Convert.ToString((object)oSchedule.RoomName).ToLower() == "select")
                        {
                            dr["Roomid"] = DBNull.Value;
                            dr["RoomName"] = DBNull.Value;
                        }
                        // The entity's EventId goes into the EVENTID column; row lookup by name
                        // ignores case when only one column matches.
                        dr["EVENTID"] = oSchedule.EventId;
                        dr["TrackMode"] = oSchedule.TrackMode;
                        dr["MachineId"] = oSchedule.MachineId;
                        dr["ClassSubtype"] = oSchedule.ClassSubtype;
                        // ClassSubId, MAXCapacity and MAXWaitList are nullable on the entity, and
                        // a null becomes DBNull instead of a zero.
                        if (oSchedule.ClassSubId == null) { dr["ClassSubId"] = DBNull.Value; }
                        else { dr["ClassSubId"] = oSchedule.ClassSubId; }
                        dr["Description"] = oSchedule.Description;
                        dr["vGuid"] = oSchedule.vGuid;
                        if (oSchedule.MAXCapacity == null) { dr["MAXCapacity"] = DBNull.Value; }
                        else { dr["MAXCapacity"] = oSchedule.MAXCapacity; }
                        if (oSchedule.MAXWaitList == null) { dr["MAXWaitList"] = DBNull.Value; }
                        else { dr["MAXWaitList"] = oSchedule.MAXWaitList; }
                        dr["RecordType"] = oSchedule.RecordType;
                        dr["IsRecurring"] = (oSchedule.IsRecurring == true ? 1 : 0);
                        dr["SessionNature"] = oSchedule.SessionNature;
                        dr["ClassStatus"] = oSchedule.ClassStatus;
                        if (oSchedule.MachineTime == null) { dr["MachineTime"] = DBNull.Value; }
                        else { dr["MachineTime"] = Helper.ToDateTime(oSchedule.MachineTime); }
                        if (oSchedule.ServerTime == null) { dr["ServerTime"] = DBNull.Value; }
                        else { dr["ServerTime"] = Helper.ToDateTime(oSchedule.ServerTime); }
                        dr["TimeType"] = oSchedule.TimeType;
                        dr["MachineTimeVerifiedby"] = oSchedule.MachineTimeVerifiedby;
                        if (oSchedule.VerifiedComments == null) { dr["VerifiedComments"] = DBNull.Value; }
                        else { dr["VerifiedComments"] = oSchedule.VerifiedComments; }
                        dr["VerifiedComments"] = oSchedule.VerifiedComments;
                        dr["StatusMsg"] = oSchedule.StatusMsg;
                        // The row only joins the table here, after every column has been set; an
                        // exception earlier in the loop leaves it out.
                        dtSchedule.Rows.Add(dr);
                    }

                    // Builds the second table, with staff assignments to schedules, for
                    // Ac_ScheduleXref_Users_Offline_Merge. ClientXref_ScheduleId is a string
                    // column in this table, while the schedule table types it Int64.
                    DataTable dtXrefUsers = new DataTable();
                    dtXrefUsers.Columns.Add("ID", typeof(Int64));
                    dtXrefUsers.Columns.Add("ScheduleXref_UserId", typeof(Int64));
                    dtXrefUsers.Columns.Add("Xref_ScheduleId", typeof(Int64));
                    dtXrefUsers.Columns.Add("ScheduleId", typeof(Int64));
                    dtXrefUsers.Columns.Add("UserId", typeof(Int32));
                    dtXrefUsers.Columns.Add("StartDate", typeof(string));
                    dtXrefUsers.Columns.Add("EndDate", typeof(string));
                    dtXrefUsers.Columns.Add("PurposeId", typeof(Int32));
                    dtXrefUsers.Columns.Add("PurposeName", typeof(string));
                    // Declared as TenantID. DataTable column lookup ignores case when only one
                    // column matches, so the dr["TenantId"] writes below fill this column.
                    // StatusId and StatusID resolve the same way.
                    dtXrefUsers.Columns.Add("TenantID", typeof(Int32));
                    dtXrefUsers.Columns.Add("TenantName", typeof(string));
                    dtXrefUsers.Columns.Add("StatusId", typeof(short));
                    dtXrefUsers.Columns.Add("UpdatedBy", typeof(Int32));
                    dtXrefUsers.Columns.Add("UpdatedDate", typeof(string));
                    dtXrefUsers.Columns.Add("Reason", typeof(string));
                    dtXrefUsers.Columns.Add("MachineId", typeof(string));
                    dtXrefUsers.Columns.Add("ClassSubtype", typeof(string));
                    dtXrefUsers.Columns.Add("ClassSubId", typeof(Int32));
                    dtXrefUsers.Columns.Add("Description", typeof(string));
                    dtXrefUsers.Columns.Add("vGuid", typeof(string));
                    dtXrefUsers.Columns.Add("MAXCapacity", typeof(short));
                    dtXrefUsers.Columns.Add("MAXWaitList", typeof(short));
                    dtXrefUsers.Columns.Add("RecordType", typeof(string));
                    dtXrefUsers.Columns.Add("IsRecurring", typeof(Int32));
                    dtXrefUsers.Columns.Add("SessionNature", typeof(string));
                    dtXrefUsers.Columns.Add("ClassStatus", typeof(string));
                    dtXrefUsers.Columns.Add("MachineTime", typeof(string));
                    dtXrefUsers.Columns.Add("ServerTime", typeof(string));
                    dtXrefUsers.Columns.Add("TimeType", typeof(string));
                    dtXrefUsers.Columns.Add("MachineTimeVerifiedby", typeof(Int32));
                    dtXrefUsers.Columns.Add("VerifiedTime", typeof(string));
                    dtXrefUsers.Columns.Add("VerifiedComments", typeof(string));
                    dtXrefUsers.Columns.Add("ClientXref_ScheduleId", typeof(string));
                    dtXrefUsers.Columns.Add("StatusMsg", typeof(string));


                    // One row per user assignment. An empty list gives an empty table.
                    foreach (var xref in objXrefUsers)
                    {
                        DataRow dr = dtXrefUsers.NewRow();
                        dr["ID"] = xref.ID;
                        dr["ScheduleXref_UserId"] = xref.ScheduleXref_UserId;
                        dr["Xref_ScheduleId"] = xref.Xref_ScheduleId;
                        dr["ScheduleId"] = xref.ScheduleId;
                        dr["UserId"] = xref.UserId;
                        if (xref.StartDate == null) { dr["StartDate"] = DBNull.Value; }
                        else { dr["StartDate"] = Helper.ToDateTime(xref.StartDate); }
                        if (xref.EndDate == null) { dr["EndDate"] = DBNull.Value; }
                        else { dr["EndDate"] = Helper.ToDateTime(xref.EndDate); }
                        dr["PurposeId"] = xref.PurposeId;
                        dr["PurposeName"] = xref.PurposeName;
                        // Again overrides any tenant on the record with the validated TenantId.
                        dr["TenantId"] = TenantId;
                        dr["TenantName"] = xref.TenantName;
                        dr["StatusId"] = xref.StatusId;
                        dr["UpdatedBy"] = xref.UpdatedBy;
                        if (xref.UpdatedDate == null) { dr["UpdatedDate"] = DBNull.Value; }
                        else { dr["UpdatedDate"] = Helper.ToDateTime(xref.UpdatedDate); }
                        dr["Reason"] = xref.Reason;
                        dr["MachineId"] = xref.MachineId;
                        dr["ClassSubtype"] = xref.ClassSubtype;
                        if (xref.ClassSubId == null) { dr["ClassSubId"] = DBNull.Value; }
                        else { dr["ClassSubId"] = xref.ClassSubId; }
                        dr["Description"] = xref.Description;
                        dr["vGuid"] = xref.vGuid;
                        if (xref.MAXCapacity == null) { dr["MAXCapacity"] = DBNull.Value; }
                        else { dr["MAXCapacity"] = xref.MAXCapacity; }
                        if (xref.MAXWaitList == null) { dr["MAXWaitList"] = DBNull.Value; }
                        else { dr["MAXWaitList"] = xref.MAXWaitList; }
                        dr["RecordType"] = xref.RecordType;
                        dr["IsRecurring"] = (xref.IsRecurring == true ? 1 : 0);
                        dr["SessionNature"] = xref.SessionNature;
                        dr["ClassStatus"] = xref.ClassStatus;
                        if (xref.MachineTime == null) { dr["MachineTime"] = DBNull.Value; }
                        else { dr["MachineTime"] = Helper.ToDateTime(xref.MachineTime); }
                        if (xref.ServerTime == null) { dr["ServerTime"] = DBNull.Value; }
                        else { dr["ServerTime"] = Helper.ToDateTime(xref.ServerTime); }
                        dr["TimeType"] = xref.TimeType;
                        dr["MachineTimeVerifiedby"] = xref.MachineTimeVerifiedby;
                        if (xref.VerifiedComments == null) { dr["VerifiedComments"] = DBNull.Value; }
                        else { dr["VerifiedComments"] = xref.VerifiedComments; }
                        dr["VerifiedComments"] = xref.VerifiedComments;
                        dr["ClientXref_ScheduleId"] = xref.ClientXref_ScheduleId;
                        dr["StatusMsg"] = xref.StatusMsg;
                        dtXrefUsers.Rows.Add(dr);
                    }

                    // Builds the third table, with member bookings, for
                    // Ac_ScheduleXref_Members_Offline_Merge. Along with the shared schedule and
                    // timing fields it carries the product link and the usage counters.
                    DataTable dtXrefMembers = new DataTable();
                    dtXrefMembers.Columns.Add("ID", typeof(Int64));
                    dtXrefMembers.Columns.Add("ScheduleXref_MemberId", typeof(Int64));
                    dtXrefMembers.Columns.Add("Xref_ScheduleId", typeof(Int64));
                    dtXrefMembers.Columns.Add("ScheduleId", typeof(Int64));
                    dtXrefMembers.Columns.Add("MemberId", typeof(Int32));
                    dtXrefMembers.Columns.Add("StartDate", typeof(string));
                    dtXrefMembers.Columns.Add("EndDate", typeof(string));
                    dtXrefMembers.Columns.Add("PurposeId", typeof(Int32));
                    dtXrefMembers.Columns.Add("PurposeName", typeof(string));
                    dtXrefMembers.Columns.Add("TenantID", typeof(Int32));
                    dtXrefMembers.Columns.Add("TenantName", typeof(string));
                    dtXrefMembers.Columns.Add("StatusID", typeof(short));
                    dtXrefMembers.Columns.Add("UpdatedBy", typeof(Int32));
                    dtXrefMembers.Columns.Add("UpdatedDate", typeof(string));
                    dtXrefMembers.Columns.Add("Reason", typeof(string));
                    dtXrefMembers.Columns.Add("MachineId", typeof(string));
                    dtXrefMembers.Columns.Add("MemberProductInfoId", typeof(Int32));
                    // UnChargeablenoShow and the three totals are Int16 columns, so each value
                    // must be storable as Int16 or the row assignment throws.
                    dtXrefMembers.Columns.Add("UnChargeablenoShow", typeof(short));
                    dtXrefMembers.Columns.Add("Used", typeof(Int32));
                    dtXrefMembers.Columns.Add("TotalUsed", typeof(short));
                    dtXrefMembers.Columns.Add("TotalBooked", typeof(short));
                    dtXrefMembers.Columns.Add("TotalNoShow", typeof(short));
                    dtXrefMembers.Columns.Add("IsLatest", typeof(Int32));
                    dtXrefMembers.Columns.Add("MachineTime", typeof(string));
                    dtXrefMembers.Columns.Add("ServerTime", typeof(string));
                    dtXrefMembers.Columns.Add("TimeType", typeof(string));
                    dtXrefMembers.Columns.Add("MachineTimeVerifiedby", typeof(Int32));
                    dtXrefMembers.Columns.Add("VerifiedTime", typeof(string));
                    dtXrefMembers.Columns.Add("VerifiedComments", typeof(string));
                    dtXrefMembers.Columns.Add("ClientXref_ScheduleId", typeof(string));
                    dtXrefMembers.Columns.Add("StatusMsg", typeof(string));
                    // One row per member booking. An empty list gives an empty table.
                    foreach (var xref in objXrefMembers)
                    {
                        DataRow dr = dtXrefMembers.NewRow();
                        dr["ID"] = xref.ID;
                        dr["ScheduleXref_MemberId"] = xref.ScheduleXref_MemberId;
                        dr["Xref_ScheduleId"] = xref.Xref_ScheduleId;
                        dr["ScheduleId"] = xref.ScheduleId;
                        dr["MemberId"] = xref.MemberId;
                        if (xref.StartDate == null) { dr["StartDate"] = DBNull.Value; }
                        else { dr["StartDate"] = Helper.ToDateTime(xref.StartDate); }
                        if (xref.EndDate == null) { dr["EndDate"] = DBNull.Value; }
                        else { dr["EndDate"] = Helper.ToDateTime(xref.EndDate); }
                        dr["PurposeId"] = xref.PurposeId;
                        dr["PurposeName"] = xref.PurposeName;
                        dr["TenantId"] = TenantId;
                        dr["TenantName"] = xref.TenantName;
                        dr["StatusId"] = xref.StatusId;
                        dr["UpdatedBy"] = xref.UpdatedBy;
                        if (xref.UpdatedDate == null) { dr["UpdatedDate"] = DBNull.Value; }
                        else { dr["UpdatedDate"] = Helper.ToDateTime(xref.UpdatedDate); }
                        dr["Reason"] = xref.Reason;
                        dr["MachineId"] = xref.MachineId;
                        dr["MemberProductInfoId"] = xref.MemberProductInfoId;
                        dr["UnChargeablenoShow"] = xref.UnChargeablenoShow;
                        // The Used flag is stored as 1 when true and 0 otherwise, like the other
                        // flags.
                        dr["Used"] = xref.Used == true ? 1 : 0;
                        dr["TotalUsed"] = xref.TotalUsed;
                        dr["TotalBooked"] = xref.TotalBooked;
                        dr["TotalNoShow"] = xref.TotalNoShow;
                        // IsLatest follows the same rule: only true becomes 1.
                        dr["IsLatest"] = (xref.IsLatest == true ? 1 : 0);
                        if (xref.MachineTime == null) { dr["MachineTime"] = DBNull.Value; }
                        else { dr["MachineTime"] = Helper.ToDateTime(xref.MachineTime); }
                        if (xref.ServerTime == null) { dr["ServerTime"] = DBNull.Value; }
                        else { dr["ServerTime"] = Helper.ToDateTime(xref.ServerTime); }
                        dr["TimeType"] = xref.TimeType;
                        dr["MachineTimeVerifiedby"] = xref.MachineTimeVerifiedby;
                        if (xref.VerifiedComments == null) { dr["VerifiedComments"] = DBNull.Value; }
                        else { dr["VerifiedComments"] = xref.VerifiedComments; }
                        dr["VerifiedComments"] = xref.VerifiedComments;
                        // Carries the client-side schedule key as text, matching the string column
                        // declared for it.
                        dr["ClientXref_ScheduleId"] = xref.ClientXref_ScheduleId;
                        dr["StatusMsg"] = xref.StatusMsg;
                        dtXrefMembers.Rows.Add(dr);
                    }

                    // The transaction is opened only after all three tables are built, so a
                    // conversion error in any row ends the call before the database is touched.
                    // The three merges share one connection and transaction and run in order:
                    // schedules, then member links, then user links.
                    Transaction = DataProvider.GetTransaction();
                    AccessControlSQL.Ac_Schedule_Offline_Merge(dtSchedule, Transaction.Connection, Transaction);
                    AccessControlSQL.Ac_ScheduleXref_Members_Offline_Merge(dtXrefMembers, Transaction.Connection, Transaction);
                    AccessControlSQL.Ac_ScheduleXref_Users_Offline_Merge(dtXrefUsers, Transaction.Connection, Transaction);
                    // Commits only after all three merges succeed. If any merge throws, the
                    // rollback in the catch also undoes the merges that ran before it.
                    Transaction.Commit();
                }
                else
                {
                    // Reaches the caller only through the return value. No exception is raised for
                    // a rejected key.
                    statusMsg = "Invalid machine key";
                }
            }
            catch (Exception ex)
            {
                // The transaction is null when the failure happened before GetTransaction, for
                // example while building a row, so there is nothing to roll back.
                if (Transaction != null)
                {
                    Transaction.Rollback();
                }
                // Rethrown after the rollback so the caller sees the failure instead of a status
                // string.
                throw ex;
            }
            finally
            {
                // Closes the connection behind the transaction on both the success and failure
                // paths. It is skipped when no transaction was opened.
                if (Transaction != null)
                    Transaction.Connection.Close();
            }
            return statusMsg;
        }

        /// <summary>
        /// Writes member bookings in one merge call, using a smaller table with no row ID,
        /// machine-time or status-message columns. Returns the integer from
        /// Ac_SchedulXref_Members_Merge. Returns 0 when the key is rejected, and no exception is
        /// raised then.
        /// </summary>
        public int ScheduleXref_Members_WritetoServer(int TenantId, int MachineId, string MachineKey, List<ScheduleXref_Members> oData)
        {
            MySqlTransaction Transaction = null;
            // Stays 0 unless the merge runs, so a rejected key and a merge that itself returns 0
            // give the same value.
            int retValue = 0;
            try
            {
                if (ValidateMachine(TenantId, MachineKey))
                {
                    DataTable dtData = new DataTable();
                    // The table starts at Xref_ScheduleId and has no ID or ScheduleXref_MemberId
                    // column, unlike the member table in the offline batch.
                    dtData.Columns.Add("Xref_ScheduleId", typeof(Int64));
                    dtData.Columns.Add("ScheduleId", typeof(Int64));
                    dtData.Columns.Add("MemberId", typeof(Int32));
                    dtData.Columns.Add("StartDate", typeof(string));
                    dtData.Columns.Add("EndDate", typeof(string));
                    dtData.Columns.Add("PurposeId", typeof(Int32));
                    dtData.Columns.Add("PurposeName", typeof(string));
                    dtData.Columns.Add("TenantID", typeof(Int32));
                    dtData.Columns.Add("TenantName", typeof(string));
                    dtData.Columns.Add("StatusId", typeof(short));
                    dtData.Columns.Add("UpdatedBy", typeof(Int32));
                    dtData.Columns.Add("UpdatedDate", typeof(string));
                    dtData.Columns.Add("Reason", typeof(string));
                    dtData.Columns.Add("MemberProductInfoId", typeof(Int32));
                    // Declared as UnChargeableNoShow. The row write below spells it
                    // UnChargeablenoShow and resolves to this column by case-insensitive lookup,
                    // as do TenantId and TenantID.
                    dtData.Columns.Add("UnChargeableNoShow", typeof(short));
                    dtData.Columns.Add("Used", typeof(Int32));
                    dtData.Columns.Add("TotalUsed", typeof(short));
                    dtData.Columns.Add("TotalBooked", typeof(short));
                    dtData.Columns.Add("TotalNoShow", typeof(short));
                    dtData.Columns.Add("IsLatest", typeof(Int32));

                    // One row per booking. An empty list still opens a transaction and passes an
                    // empty table to the merge.
                    foreach (var xref in oData)
                    {
                        DataRow dr = dtData.NewRow();
                        dr["Xref_ScheduleId"] = xref.Xref_ScheduleId;
                        dr["ScheduleId"] = xref.ScheduleId;
                        dr["MemberId"] = xref.MemberId;
                        // Optional dates become DBNull when null; other dates are passed through
                        // Helper.ToDateTime.
                        if (xref.StartDate == null) { dr["StartDate"] = DBNull.Value; }
                        else { dr["StartDate"] = Helper.ToDateTime(xref.StartDate); }

                        if (xref.EndDate == null) { dr["EndDate"] = DBNull.Value; }
                        else { dr["EndDate"] = Helper.ToDateTime(xref.EndDate); }
                        dr["PurposeId"] = xref.PurposeId;
                        dr["PurposeName"] = xref.PurposeName;
                        dr["TenantId"] = TenantId;
                        dr["TenantName"] = xref.TenantName;
                        dr["StatusId"] = xref.StatusId;
                        dr["UpdatedBy"] = xref.UpdatedBy;
                        if (xref.UpdatedDate == null) { dr["UpdatedDate"] = DBNull.Value; }
                        else { dr["UpdatedDate"] = Helper.ToDateTime(xref.UpdatedDate); }
                        dr["Reason"] = xref.Reason;
                        dr["MemberProductInfoId"] = xref.MemberProductInfoId;
                        dr["UnChargeablenoShow"] = xref.UnChargeablenoShow;
                        dr["Used"] = xref.Used;
                        dr["TotalUsed"] = xref.TotalUsed;
                        dr["TotalBooked"] = xref.TotalBooked;
                        dr["TotalNoShow"] = xref.TotalNoShow;
                        // Only an IsLatest of true becomes 1.
                        dr["IsLatest"] = (xref.IsLatest == true ? 1 : 0);
                        dtData.Rows.Add(dr);
                    }
                    // Opened after the table is complete, so a row that fails to convert throws
                    // before any connection is taken.
                    Transaction = DataProvider.GetTransaction();
                    // The merge's integer result is kept and returned to the caller after the
                    // commit.
                    retValue = AccessControlSQL.Ac_SchedulXref_Members_Merge(dtData, Transaction.Connection, Transaction);
                    Transaction.Commit();
                }
            }
            catch (Exception ex)
            {
                if (Transaction != null)
                {
                    Transaction.Rollback();
                }
                throw ex;
            }
            finally
            {
                if (Transaction != null)
                    Transaction.Connection.Close();
            }
            return retValue;
        }

        /// <summary>
        /// Writes staff assignments in one merge call through ScheduleXref_Users_Merge and returns
        /// its integer result. Returns 0 when the machine key is rejected.
        /// </summary>
        public int ScheduleXref_Users_WritetoServer(int TenantId, int MachineId, string MachineKey, List<ScheduleXref_Users> oData)
        {
            int retValue = 0;
            MySqlTransaction Transaction = null;
            try
            {
                if (ValidateMachine(TenantId, MachineKey))
                {
                    // Opened before the table is built, unlike in the other two write methods. A
                    // row that fails to convert therefore still goes through the rollback and the
                    // connection close in finally.
                    Transaction = DataProvider.GetTransaction();

                    DataTable dtData = new DataTable();
                    dtData.Columns.Add("Xref_ScheduleId", typeof(Int64));
                    dtData.Columns.Add("ScheduleId", typeof(Int64));
                    dtData.Columns.Add("UserId", typeof(Int32));
                    dtData.Columns.Add("StartDate", typeof(string));
                    dtData.Columns.Add("EndDate", typeof(string));
                    dtData.Columns.Add("PurposeId", typeof(Int32));
                    dtData.Columns.Add("PurposeName", typeof(string));
                    dtData.Columns.Add("TenantID", typeof(Int32));
                    dtData.Columns.Add("TenantName", typeof(string));
                    // IsSchedule is present here but in neither member table. It is stored as 1
                    // only when the flag is true.
                    dtData.Columns.Add("IsSchedule", typeof(Int32));
                    dtData.Columns.Add("StatusID", typeof(short));
                    dtData.Columns.Add("UpdatedBy", typeof(Int32));
                    dtData.Columns.Add("UpdatedDate", typeof(string));
                    dtData.Columns.Add("Reason", typeof(string));

                    // One row per assignment. An empty list still reaches the merge as an empty
                    // table inside the open transaction.
                    foreach (var xref in oData)
                    {
                        DataRow dr = dtData.NewRow();
                        dr["Xref_ScheduleId"] = xref.Xref_ScheduleId;
                        dr["ScheduleId"] = xref.ScheduleId;
                        dr["UserId"] = xref.UserId;
                        if (xref.StartDate == null) { dr["StartDate"] = DBNull.Value; }
                        else { dr["StartDate"] = Helper.ToDateTime(xref.StartDate); }
                        if (xref.EndDate == null) { dr["EndDate"] = DBNull.Value; }
                        else { dr["EndDate"] = Helper.ToDateTime(xref.EndDate); }
                        dr["PurposeId"] = xref.PurposeId;
                        dr["PurposeName"] = xref.PurposeName;
                        dr["TenantId"] = TenantId;
                        dr["TenantName"] = xref.TenantName;
                        dr["IsSchedule"] = (xref.IsSchedule == true ? 1 : 0);
                        dr["StatusId"] = xref.StatusId;
                        dr["UpdatedBy"] = xref.UpdatedBy;
                        if (xref.UpdatedDate == null) { dr["UpdatedDate"] = DBNull.Value; }
                        else { dr["UpdatedDate"] = Helper.ToDateTime(xref.UpdatedDate); }
                        dr["Reason"] = xref.Reason;
                        dtData.Rows.Add(dr);
                    }
                    // Runs the merge on the transaction's own connection, so the commit that
                    // follows covers it.
                    retValue = AccessControlSQL.ScheduleXref_Users_Merge(dtData, Transaction.Connection, Transaction);
                    Transaction.Commit();
                }
            }
            catch (Exception ex)
            {
                if (Transaction != null)
                {
                    Transaction.Rollback();
                }
                throw ex;
            }
            finally
            {
                if (Transaction != null)
                    Transaction.Connection.Close();
            }
            return retValue;
        }

        /// <summary>
        /// Freezes a member's product through the SQL routine and returns the date that routine
        /// gives back, converted with Convert.ToDateTime. Returns null only when the machine key
        /// fails. A null result from the routine becomes DateTime.MinValue, not null, and a DBNull
        /// result makes Convert.ToDateTime throw InvalidCastException.
        /// </summary>
        public DateTime? Ac_UpdateProductFreezingMembership(int Tenantid, int MemberId, string MachineKey, int MemberProductInfoId, DateTime ServerDateTime)
        {
            if (ValidateMachine(Tenantid, MachineKey))
            {
                // Tenant, member, product and server time all go in as named parameters.
                // ServerDateTime passes through Helper.ToDateTime, as the dates in the write
                // methods do.
                MySqlParameter[] param = {new MySqlParameter("@Tenantid", Tenantid),
														        new MySqlParameter("@MemberId", MemberId),new MySqlParameter("@MemberProductInfoId", MemberProductInfoId),
														          new MySqlParameter("@ServerDateTime", Helper.ToDateTime(ServerDateTime))
                                                             };
                // Uses a plain connection from DataProvider.GetConnection with no transaction, so
                // this single call is not grouped with any other write.
                return Convert.ToDateTime(AccessControlSQL.Ac_UpdateProductFreezingMembership(DataProvider.GetConnection(), param));
            }
            return null;
        }

        /// <summary>
        /// Sets a future validity window from ValidFrom to ValidTo on a member's product and
        /// returns the routine's integer result. Returns 0 when the key fails. Tenantid is used
        /// only for the key check and is not among the parameters sent.
        /// </summary>
        public int Ac_UpdateFutureinactiveMembership(int Tenantid, string MachineKey, int MemberId, int MemberProductInfoId, DateTime ValidFrom, DateTime ValidTo)
        {
            if (ValidateMachine(Tenantid, MachineKey))
            {
                // Both window bounds pass through Helper.ToDateTime before being bound to
                // @ValidFrom and @ValidTo.
                MySqlParameter[] param = {new MySqlParameter("@MemberId", MemberId),new MySqlParameter("@MemberProductInfoId", MemberProductInfoId)
                                                        ,new MySqlParameter("@ValidFrom", Helper.ToDateTime(ValidFrom)),new MySqlParameter("@ValidTo", Helper.ToDateTime(ValidTo))};
                // Like the freeze call, this runs on a plain connection from GetConnection and is
                // not wrapped in a transaction.
                return AccessControlSQL.Ac_UpdateFutureinactiveMembership(DataProvider.GetConnection(), param);
            }
            return 0;
            
        }
    }
}
