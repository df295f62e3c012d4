/*
 * Receives batches of records uploaded by a machine and writes them to the MySQL database. The
 * record kinds are shift punches, error logs, palm-matching results, machine configuration and
 * sync markers. Each public write method first calls ValidateMachine with the tenant and machine
 * key; if that returns false, nothing is written and 0 is returned. Otherwise the method turns the
 * entities into a DataTable or a parameter array and hands it to AccessControlSQL inside a
 * transaction from DataProvider. On any exception it rolls back and rethrows, and the connection
 * is closed in finally. Committed shift punches are then folded into a per-user daily
 * first-in/last-out attendance row, and late/early reasons and palm matches are passed to
 * sendmailwiththread on a background thread.
 */
using AccessControl_V2_Service.Common;
using AccessControl_V2_Service.DataAccessLayer;
using AccessControl_V2_Service.Entities;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading;

namespace AccessControl_V2_Service
{

    public partial class Ac_AccessControlService : IAc_AccessControlService
    {
        #region Ac_UserShiftTimeStamp_WritetoServer
        /// <summary>
        /// Saves a batch of shift punches in one merge and returns the value from
        /// Ac_UserShiftTimeStamp_Merge, or 0 when the machine does not validate. After the commit,
        /// every punch row is passed to Ac_StaffAttendanceFirstInLastOut_Insert. If any punch
        /// carries a late or early reason, a mail thread is started for those reasons.
        /// </summary>
        public int Ac_UserShiftTimeStamp_WritetoServer(int TenantId, int MachineId, string MachineKey, List<Ac_UserShiftTimeStamp> oData)
        {
            // Stays null until validation passes and the rows are built, so the catch and finally
            // blocks only roll back or close a transaction that was actually opened.
            MySqlTransaction objDBTransaction = null;
            int retval = 0;
            // Collects the UserId of each punch that has a late or early reason, joined with
            // commas, for the mail thread.
            StringBuilder sbMemberids = new StringBuilder();
            // One row per late reason and one per early reason. A punch with both reasons produces
            // two rows, each with the other pair blanked.
            DataTable dtList = new DataTable();
            dtList.Columns.Add("UserId");
            dtList.Columns.Add("LateReason");
            dtList.Columns.Add("LateComments");
            dtList.Columns.Add("EarlyReason");
            dtList.Columns.Add("EarlyComments");
            try
            {
                if (ValidateMachine(TenantId, MachineKey))
                {
                    // Column names must match what Ac_UserShiftTimeStamp_Merge reads. The time
                    // columns are typed as string, so converted dates are stored as text and
                    // parsed back later by Convert.ToDateTime in the attendance step.
                    DataTable dt = new DataTable();
                    dt.Columns.Add("userShiftTimeStampAutoId", typeof(long));
                    dt.Columns.Add("userShiftID", typeof(long));
                    dt.Columns.Add("subShiftID", typeof(string));
                    dt.Columns.Add("subShiftName", typeof(string));
                    dt.Columns.Add("UserShiftTimeStamp", typeof(string));
                    dt.Columns.Add("TZ_UserShiftTimeStamp", typeof(string));
                    dt.Columns.Add("timeInOut", typeof(string));
                    dt.Columns.Add("LateReason", typeof(string));
                    dt.Columns.Add("LateComments", typeof(string));

                    dt.Columns.Add("CenterID", typeof(int));
                    dt.Columns.Add("CenterName", typeof(string));
                    dt.Columns.Add("EventId", typeof(long));
                    dt.Columns.Add("MachineId", typeof(int));
                    dt.Columns.Add("ShiftId", typeof(string));
                    dt.Columns.Add("UserShiftDate", typeof(string));
                    dt.Columns.Add("UserId", typeof(int));
                    dt.Columns.Add("EarlyReason", typeof(string));
                    dt.Columns.Add("EarlyComments", typeof(string));
                    dt.Columns.Add("MachineTime", typeof(string));
                    dt.Columns.Add("ServerTime", typeof(string));
                    dt.Columns.Add("TimeType", typeof(string));
                    dt.Columns.Add("MachineTimeVerifiedby", typeof(int));
                    dt.Columns.Add("VerifiedTime", typeof(string));
                    dt.Columns.Add("VerifiedComments", typeof(string));
                    // An empty oData list still reaches the merge and commit. The attendance step
                    // and the mail are then skipped because their tables have no rows.
                    foreach (Ac_UserShiftTimeStamp Ac_UserShiftTimeStamp in oData)
                    {
                        DataRow dr = dt.NewRow();
                        dr["userShiftTimeStampAutoId"] = Ac_UserShiftTimeStamp.userShiftTimeStampAutoId;
                        dr["userShiftID"] = Ac_UserShiftTimeStamp.userShiftID;
                        dr["subShiftID"] = Ac_UserShiftTimeStamp.subShiftID;
                        dr["subShiftName"] = Ac_UserShiftTimeStamp.subShiftName;
                        // A null time becomes DBNull rather than being passed to
                        // Helper.ToDateTime. The same rule is applied to each of the nullable time
                        // fields below.
                        if (Ac_UserShiftTimeStamp.UserShiftTimeStamp == null)
                            dr["UserShiftTimeStamp"] = DBNull.Value;
                        else
                            dr["UserShiftTimeStamp"] = Helper.ToDateTime(Ac_UserShiftTimeStamp.UserShiftTimeStamp);
                        if (Ac_UserShiftTimeStamp.TZ_UserShiftTimeStamp == null)
                            dr["TZ_UserShiftTimeStamp"] = DBNull.Value;
                        else
                            dr["TZ_UserShiftTimeStamp"] = Helper.ToDateTime(Ac_UserShiftTimeStamp.TZ_UserShiftTimeStamp);
                        dr["timeInOut"] = Ac_UserShiftTimeStamp.timeInOut;
                        dr["LateReason"] = Ac_UserShiftTimeStamp.LateReason;
                        dr["LateComments"] = Ac_UserShiftTimeStamp.LateComments;
                        dr["CenterID"] = Ac_UserShiftTimeStamp.CenterId;
                        dr["CenterName"] = Ac_UserShiftTimeStamp.CenterName;
                        dr["EventId"] = Ac_UserShiftTimeStamp.EventId;
                        dr["MachineId"] = Ac_UserShiftTimeStamp.MachineId;
                        dr["ShiftId"] = Ac_UserShiftTimeStamp.ShiftId;
                        if (Ac_UserShiftTimeStamp.UserShiftDate != null)
                            dr["UserShiftDate"] = Helper.ToDateTime(Ac_UserShiftTimeStamp.UserShiftDate);
                        else
                            dr["UserShiftDate"] = DBNull.Value;
                        // UserId is a string on the entity but an int column here. An empty or
                        // null value becomes 0, and a non-numeric value makes the row assignment
                        // throw, which aborts the whole batch before any database work.
                        dr["UserId"] = string.IsNullOrEmpty(Ac_UserShiftTimeStamp.UserId) ? "0" : Ac_UserShiftTimeStamp.UserId;
                        dr["EarlyReason"] = Ac_UserShiftTimeStamp.EarlyReason;
                        dr["EarlyComments"] = Ac_UserShiftTimeStamp.EarlyComments;
                        if (Ac_UserShiftTimeStamp.MachineTime == null)
                            dr["MachineTime"] = DBNull.Value;
                        else
                            dr["MachineTime"] = Helper.ToDateTime(Ac_UserShiftTimeStamp.MachineTime);
                        if (Ac_UserShiftTimeStamp.ServerTime == null)
                            dr["ServerTime"] = DBNull.Value;
                        else
                            dr["ServerTime"] = Helper.ToDateTime(Ac_UserShiftTimeStamp.ServerTime);
                        dr["TimeType"] = Ac_UserShiftTimeStamp.TimeType;
                        dr["MachineTimeVerifiedby"] = Ac_UserShiftTimeStamp.MachineTimeVerifiedby;
                        if (Ac_UserShiftTimeStamp.VerifiedTime == null)
                            dr["VerifiedTime"] = DBNull.Value;
                        else
                            dr["VerifiedTime"] = Helper.ToDateTime(Ac_UserShiftTimeStamp.VerifiedTime);
                        dr["VerifiedComments"] = Ac_UserShiftTimeStamp.VerifiedComments;
                        dt.Rows.Add(dr);
                        // The check compares only against the empty string, so a null LateReason
                        // also adds a row and a member id.
                        if (Ac_UserShiftTimeStamp.LateReason != "")
                        {
                            DataRow drLate = dtList.NewRow();
                            drLate["UserId"] = Ac_UserShiftTimeStamp.UserId;
                            drLate["LateReason"] = Ac_UserShiftTimeStamp.LateReason;
                            drLate["LateComments"] = Ac_UserShiftTimeStamp.LateComments;
                            drLate["EarlyReason"] = "";
                            drLate["EarlyComments"] = "";
                            dtList.Rows.Add(drLate);
                            // Adds a comma only between ids. For example, user 7 late and user 9
                            // both late and early gives "7,9,9", so duplicates are kept.
                            if (sbMemberids.ToString() == "")
                                sbMemberids.Append(Ac_UserShiftTimeStamp.UserId);
                            else
                            {
                                sbMemberids.Append(",");
                                sbMemberids.Append(Ac_UserShiftTimeStamp.UserId);
                            }
                        }
                        if (Ac_UserShiftTimeStamp.EarlyReason != "")
                        {
                            DataRow drEarly = dtList.NewRow();
                            drEarly["UserId"] = Ac_UserShiftTimeStamp.UserId;
                            drEarly["LateReason"] = "";
                            drEarly["LateComments"] = "";
                            drEarly["EarlyReason"] = Ac_UserShiftTimeStamp.EarlyReason;
                            drEarly["EarlyComments"] = Ac_UserShiftTimeStamp.EarlyComments;
                            dtList.Rows.Add(drEarly);
                            if (sbMemberids.ToString() == "")
                                sbMemberids.Append(Ac_UserShiftTimeStamp.UserId);
                            else
                            {
                                sbMemberids.Append(",");
                                sbMemberids.Append(Ac_UserShiftTimeStamp.UserId);
                            }
                        }
                    }
                    // The transaction is opened only after all rows are built, so a conversion
                    // failure while building leaves the database untouched.
                    objDBTransaction = DataProvider.GetTransaction();
                    retval = AccessControlSQL.Ac_UserShiftTimeStamp_Merge(dt, objDBTransaction.Connection, objDBTransaction);

                    objDBTransaction.Commit();
                    // Runs after the commit, so attendance is derived from punches that are
                    // already saved. It uses its own connections, and it ignores per-row failures
                    // inside itself.
                    Ac_StaffAttendanceFirstInLastOut_Insert(dt);
                    if (dtList.Rows.Count > 0)
                    {
                        // The thread gets the reason table and the id list and is started without
                        // being joined. The method returns without waiting for the mail to go out,
                        // and a mail failure does not affect retval.
                        Thread BackgroundThread = new Thread(new ThreadStart(new sendmailwiththread { dt = dtList, TenantId = Convert.ToString(TenantId), UserId = sbMemberids.ToString() }.SendMail));
                        BackgroundThread.Start();
                    }
                }

            }
            catch (Exception Ex)
            {
                // Rolls back only if the transaction was created; an exception raised before
                // GetTransaction leaves it null.
                if (objDBTransaction != null)
                    objDBTransaction.Rollback();
                throw Ex;
            }
            finally
            {
                if (objDBTransaction != null)
                    objDBTransaction.Connection.Close();
            }
            return retval;
        }
        #endregion
        /// <summary>
        /// Upserts one first-in/last-out attendance record per punch row in dt and returns the
        /// result of the last update or insert performed, or 0 if none ran. For each row it looks
        /// up an existing record by user, shift date, shift, sub-shift and centre. If one exists it
        /// is updated; otherwise a new "Incomplete" record is inserted. Each row uses its own
        /// transaction, so earlier rows stay committed when a later one fails.
        /// </summary>
        public int Ac_StaffAttendanceFirstInLastOut_Insert(DataTable dt)
        {
            // Reassigned for every row. It is closed in the per-row finally, so after the loop it
            // refers to the last row's transaction, if any.
            MySqlTransaction objDBTransaction = null;
            int retval = 0;
            try
            {
                if (dt.Rows.Count > 0)
                {
                    // Rows are processed in the order of dt. When two punches hit the same lookup
                    // key, the first may insert and the second then takes the update path.
                    for (int emp = 0; emp < dt.Rows.Count; emp++)
                    {
                        MySqlParameter[] _dbParam = new MySqlParameter[5];
                        MySqlDataReader _dr = null;

                        // Any failure for a single row is caught and ignored so the remaining rows
                        // are still processed. This includes an unparsable date, a DBNull
                        // UserShiftDate or UserShiftTimeStamp, or a database error.
                        try
                        {
                            // Names such as "userShiftDate" and "SubShiftId" differ in case from
                            // the columns built by the caller. DataTable column lookup falls back
                            // to a case-insensitive match, so they resolve to UserShiftDate and
                            // subShiftID.
                            _dbParam[0] = new MySqlParameter("@UserId", Convert.ToInt32(dt.Rows[emp]["UserId"]));
                            // The lookup and the update send the date as "yyyy-MM-dd HH:mm:ss",
                            // while the insert further down uses "dd-MMM-yyyy hh:mm tt".
                            _dbParam[1] = new MySqlParameter("@AttendanceDate", Convert.ToDateTime(dt.Rows[emp]["userShiftDate"]).ToString("yyyy-MM-dd HH:mm:ss"));
                            _dbParam[2] = new MySqlParameter("@ShiftId", dt.Rows[emp]["ShiftId"]);
                            _dbParam[3] = new MySqlParameter("@SubShiftId", dt.Rows[emp]["SubShiftId"]);
                            _dbParam[4] = new MySqlParameter("@CenterId", dt.Rows[emp]["CenterID"]);
                            _dr = AccessControlSQL.Ac_StaffAttendanceFirstInLastOut_Get(_dbParam);
                            // HasRows chooses between update and insert. An existing record means
                            // this punch adds to a day already started for that user, shift and
                            // centre.
                            if (_dr.HasRows)
                            {
                                string _LateReason = "";
                                // If the lookup returns several rows, only the LateReason of the
                                // last one read is kept.
                                while (_dr.Read())
                                {
                                    _LateReason = Convert.ToString(_dr["LateReason"]);
                                }
                                MySqlParameter[] _dbParam1 = new MySqlParameter[13];
                                _dbParam1[0] = new MySqlParameter("@UserId", dt.Rows[emp]["UserId"]);
                                _dbParam1[1] = new MySqlParameter("@AttendanceDate", Convert.ToDateTime(dt.Rows[emp]["userShiftDate"]).ToString("yyyy-MM-dd HH:mm:ss"));
                                _dbParam1[2] = new MySqlParameter("@CenterId", dt.Rows[emp]["CenterID"]);
                                _dbParam1[3] = new MySqlParameter("@ShiftId", dt.Rows[emp]["ShiftId"]);
                                _dbParam1[4] = new MySqlParameter("@SubShiftId", dt.Rows[emp]["SubShiftId"]);
                                _dbParam1[5] = new MySqlParameter("@OutTime", Convert.ToDateTime(dt.Rows[emp]["UserShiftTimeStamp"]).ToString("yyyy-MM-dd HH:mm:ss"));
                                // The late part comes from the stored record and the early part
                                // from this punch. For example, a stored LateReason of "Traffic"
                                // with an empty EarlyReason on this out-punch still gives "Late /
                                // Early Exit". Only when both are empty is "Ontime" sent.
                                if ((_LateReason != "") || (Convert.ToString(dt.Rows[emp]["EarlyReason"]) != ""))
                                    _dbParam1[6] = new MySqlParameter("@AttendanceStatus", "Late / Early Exit");
                                else
                                    _dbParam1[6] = new MySqlParameter("@AttendanceStatus", "Ontime");
                                _dbParam1[7] = new MySqlParameter("@EarlyReason", dt.Rows[emp]["EarlyReason"]);
                                _dbParam1[8] = new MySqlParameter("@EarlyComments", dt.Rows[emp]["EarlyComments"]);
                                // The same timestamp is sent as both @OutTime and @inTime. @InOut
                                // carries the direction, so the stored procedure receives
                                // everything it needs to pick the field.
                                _dbParam1[9] = new MySqlParameter("@inTime", Convert.ToDateTime(dt.Rows[emp]["UserShiftTimeStamp"]).ToString("yyyy-MM-dd HH:mm:ss"));
                                _dbParam1[10] = new MySqlParameter("@LateReason", dt.Rows[emp]["LateReason"]);
                                _dbParam1[11] = new MySqlParameter("@LateComments", dt.Rows[emp]["LateComments"]);
                                _dbParam1[12] = new MySqlParameter("@InOut", dt.Rows[emp]["timeInOut"]);
                                // A fresh transaction per row. The finally below closes its
                                // connection whether or not the commit succeeded.
                                objDBTransaction = DataProvider.GetTransaction();
                                retval = AccessControlSQL.Ac_StaffAttendanceFirstInLastOut_Update(objDBTransaction, _dbParam1);
                                objDBTransaction.Commit();
                            }
                            else
                            {
                                // First punch for this key. The record is inserted with status
                                // "Incomplete", and only one of InTime or OutTime is filled,
                                // depending on the direction.
                                MySqlParameter[] _dbParam1 = new MySqlParameter[18];
                                _dbParam1[0] = new MySqlParameter("@UserId", dt.Rows[emp]["UserId"]);
                                _dbParam1[1] = new MySqlParameter("@AttendanceDate", Convert.ToDateTime(dt.Rows[emp]["userShiftDate"]).ToString("dd-MMM-yyyy hh:mm tt"));
                                _dbParam1[2] = new MySqlParameter("@CenterId", dt.Rows[emp]["CenterID"]);
                                _dbParam1[3] = new MySqlParameter("@ShiftId", dt.Rows[emp]["ShiftId"]);
                                _dbParam1[4] = new MySqlParameter("@SubShiftId", dt.Rows[emp]["SubShiftId"]);
                                // The direction match ignores case. A value that is neither "in"
                                // nor "out" gets an empty string for both times.
                                if (dt.Rows[emp]["timeInOut"].ToString().ToLower() == "in")
                                    _dbParam1[5] = new MySqlParameter("@InTime", Convert.ToDateTime(dt.Rows[emp]["UserShiftTimeStamp"]).ToString("dd-MMM-yyyy hh:mm tt"));
                                else
                                    _dbParam1[5] = new MySqlParameter("@InTime", "");
                                if (dt.Rows[emp]["timeInOut"].ToString().ToLower() == "out")
                                    _dbParam1[6] = new MySqlParameter("@OutTime", Convert.ToDateTime(dt.Rows[emp]["UserShiftTimeStamp"]).ToString("dd-MMM-yyyy hh:mm tt"));
                                else
                                    _dbParam1[6] = new MySqlParameter("@OutTime", "");
                                _dbParam1[7] = new MySqlParameter("@AttendanceStatus", "Incomplete");
                                _dbParam1[8] = new MySqlParameter("@LateReason", dt.Rows[emp]["LateReason"]);
                                _dbParam1[9] = new MySqlParameter("@LateComments", dt.Rows[emp]["LateComments"]);
                                _dbParam1[10] = new MySqlParameter("@EarlyReason", dt.Rows[emp]["EarlyReason"]);
                                _dbParam1[11] = new MySqlParameter("@EarlyComments", dt.Rows[emp]["EarlyComments"]);
                                // Convert.ToString turns DBNull into an empty string, so a null
                                // machine time is sent as DBNull instead of being parsed. The
                                // server and verified times below follow the same rule.
                                if (string.IsNullOrEmpty(Convert.ToString(dt.Rows[emp]["MachineTime"])))
                                    _dbParam1[12] = new MySqlParameter("@MachineTime", DBNull.Value);
                                else
                                    _dbParam1[12] = new MySqlParameter("@MachineTime", Convert.ToDateTime(dt.Rows[emp]["MachineTime"]).ToString("dd-MMM-yyyy hh:mm tt"));
                                if (string.IsNullOrEmpty(Convert.ToString(dt.Rows[emp]["ServerTime"])))
                                    _dbParam1[13] = new MySqlParameter("@ServerTime", DBNull.Value);
                                else
                                    _dbParam1[13] = new MySqlParameter("@ServerTime", Convert.ToDateTime(dt.Rows[emp]["ServerTime"]).ToString("dd-MMM-yyyy hh:mm tt"));
                                _dbParam1[14] = new MySqlParameter("@TimeType", dt.Rows[emp]["TimeType"]);
                                _dbParam1[15] = new MySqlParameter("@MachineTimeVerifiedby", dt.Rows[emp]["MachineTimeVerifiedby"]);
                                if (string.IsNullOrEmpty(Convert.ToString(dt.Rows[emp]["VerifiedTime"])))
                                    _dbParam1[16] = new MySqlParameter("@VerifiedTime", DBNull.Value);
                                else
                                    _dbParam1[16] = new MySqlParameter("@VerifiedTime", Convert.ToDateTime(dt.Rows[emp]["VerifiedTime"]).ToString("dd-MMM-yyyy hh:mm tt"));
                                _dbParam1[17] = new MySqlParameter("@VerifiedComments", dt.Rows[emp]["VerifiedComments"]);
                                objDBTransaction = DataProvider.GetTransaction();
                                retval = AccessControlSQL.Ac_StaffAttendanceFirstInLastOut_Insert(objDBTransaction, _dbParam1);
                                objDBTransaction.Commit();
                            }

                        }
                        catch (Exception)
                        {
                        }
                        finally
                        {
                            // Closes the lookup reader and this row's connection even when the row
                            // failed and its exception was swallowed, so connections do not pile
                            // up across rows.
                            if (_dr != null)
                                _dr.Close();
                            if (objDBTransaction != null)
                                objDBTransaction.Connection.Close();
                        }
                    }

                }
            }
            catch (Exception Ex)
            {
                // Reached only by exceptions outside the per-row try, such as dt being null. Every
                // per-row failure is already absorbed inside the loop.
                if (objDBTransaction != null)
                    objDBTransaction.Rollback();
                throw Ex;
            }
            return retval;
        }

        #region Ac_ErrorLog_WritetoServer
        /// <summary>
        /// Saves a batch of machine error-log entries in one merge and returns its result, or 0 if
        /// the machine does not validate. Each entry is stamped with the TenantId argument rather
        /// than any tenant value it carries.
        /// </summary>
        public int Ac_ErrorLog_WritetoServer(int TenantId, int MachineId, string MachineKey, List<Ac_ErrorLog> oData)
        {
            MySqlTransaction objDBTransaction = null;
            int retval = 0;
            try
            {
                if (ValidateMachine(TenantId, MachineKey))
                {
                    // Column names are the ones Ac_ErrorLog_Merge expects. Both created-date
                    // columns are text, with null dates stored as DBNull.
                    DataTable dt = new DataTable();
                    dt.Columns.Add("erlo_Id", typeof(int));
                    dt.Columns.Add("erlo_ErrorMessage", typeof(string));
                    dt.Columns.Add("erlo_MachineId", typeof(string));
                    dt.Columns.Add("erlo_CreatedDate", typeof(string));
                    dt.Columns.Add("erlo_tenantId", typeof(int));
                    dt.Columns.Add("erlo_SoftwareVersion", typeof(string));
                    dt.Columns.Add("erlo_ExceptionCategory", typeof(string));
                    dt.Columns.Add("TZ_erlo_CreatedDate", typeof(string));
                    foreach (Ac_ErrorLog Ac_ErrorLog in oData)
                    {
                        DataRow dr = dt.NewRow();
                        dr["erlo_Id"] = Ac_ErrorLog.Erlo_Id;
                        dr["erlo_ErrorMessage"] = Ac_ErrorLog.Erlo_ErrorMessage;
                        dr["erlo_MachineId"] = Ac_ErrorLog.Erlo_MachineId;
                        if (Ac_ErrorLog.Erlo_CreatedDate == null)
                            dr["erlo_CreatedDate"] = DBNull.Value;
                        else
                            dr["erlo_CreatedDate"] = Helper.ToDateTime(Ac_ErrorLog.Erlo_CreatedDate);
                        dr["erlo_tenantId"] = TenantId;
                        dr["erlo_SoftwareVersion"] = Ac_ErrorLog.Erlo_SoftwareVersion;
                        dr["erlo_ExceptionCategory"] = Ac_ErrorLog.Erlo_ExceptionCategory;
                        if (Ac_ErrorLog.TZ_Erlo_CreatedDate == null)
                            dr["TZ_erlo_CreatedDate"] = DBNull.Value;
                        else
                            dr["TZ_erlo_CreatedDate"] = Helper.ToDateTime(Ac_ErrorLog.TZ_Erlo_CreatedDate);

                        dt.Rows.Add(dr);
                    }
                    // The whole batch commits or rolls back together, so a failing merge leaves
                    // none of the entries saved.
                    objDBTransaction = DataProvider.GetTransaction();
                    retval = AccessControlSQL.Ac_ErrorLog_Merge(dt, objDBTransaction.Connection, objDBTransaction);
                    objDBTransaction.Commit();
                }

            }
            catch (Exception Ex)
            {
                if (objDBTransaction != null)
                    objDBTransaction.Rollback();
                throw Ex;
            }
            finally
            {
                if (objDBTransaction != null)
                    objDBTransaction.Connection.Close();
            }
            return retval;
        }
        #endregion

        #region Ac_PalmMatchingDetails_WritetoServer
        /// <summary>
        /// Saves palm-matching results in one merge and then mails them on a background thread. It
        /// returns the merge result, or 0 if the machine does not validate.
        /// </summary>
        public int Ac_PalmMatchingDetails_WritetoServer(int TenantId, int MachineId, string MachineKey, List<Ac_PalmMatchingDetails> oData)
        {
            MySqlTransaction objDBTransaction = null;
            int retval = 0;
            try
            {
                if (ValidateMachine(TenantId, MachineKey))
                {
                    DataTable dt = new DataTable();
                    dt.Columns.Add("AutoId", typeof(int));
                    dt.Columns.Add("Tenantid", typeof(int));
                    dt.Columns.Add("Memberid", typeof(int));
                    dt.Columns.Add("MemberName", typeof(string));
                    dt.Columns.Add("MatchingMemberid", typeof(int));
                    dt.Columns.Add("MatchingMemberName", typeof(string));
                    dt.Columns.Add("CreatedDate", typeof(string));
                    dt.Columns.Add("RecordType", typeof(string));
                    foreach (Ac_PalmMatchingDetails Ac_PalmMatchingDetails in oData)
                    {
                        DataRow dr = dt.NewRow();
                        dr["AutoId"] = Ac_PalmMatchingDetails.AutoId;
                        // Tenantid comes from the call argument, not the entity.
                        dr["Tenantid"] = TenantId;
                        dr["Memberid"] = Ac_PalmMatchingDetails.Memberid;
                        dr["MemberName"] = Ac_PalmMatchingDetails.MemberName;
                        dr["MatchingMemberid"] = Ac_PalmMatchingDetails.MatchingMemberid;
                        dr["MatchingMemberName"] = Ac_PalmMatchingDetails.MatchingMemberName;
                        // CreatedDate is copied as given, without the null-to-DBNull and
                        // Helper.ToDateTime handling used by the other batches.
                        dr["CreatedDate"] = Ac_PalmMatchingDetails.CreatedDate;
                        dr["RecordType"] = Ac_PalmMatchingDetails.RecordType;

                        dt.Rows.Add(dr);
                    }
                    objDBTransaction = DataProvider.GetTransaction();
                    retval = AccessControlSQL.Ac_PalmMatchingDetails_Merge(dt, objDBTransaction.Connection, objDBTransaction);
                    objDBTransaction.Commit();
                    // Started after every successful commit, even for an empty batch. The same dt
                    // that was merged is passed to sendmail_palmmatch, and the thread is not
                    // joined.
                    Thread BackgroundThread = new Thread(new ThreadStart(new sendmailwiththread { dt = dt, TenantId = Convert.ToString(TenantId) }.sendmail_palmmatch));
                    BackgroundThread.Start();
                }

            }
            catch (Exception Ex)
            {
                if (objDBTransaction != null)
                    objDBTransaction.Rollback();
                throw Ex;
            }
            finally
            {
                if (objDBTransaction != null)
                    objDBTransaction.Connection.Close();
            }
            return retval;
        }
        #endregion

        #region Ac_AuthMachineTenantConfig_WritetoServer
        /// <summary>
        /// Updates the configuration row for this tenant and machine key with the values reported
        /// by the machine. Returns the update result, or 0 if the machine does not validate.
        /// </summary>
        public int Ac_AuthMachineTenantConfig_WritetoServer(int TenantId, int MachineId, string MachineKey, Ac_AuthMachineTenantConfig oData)
        {
            MySqlTransaction objDBTransaction = null;
            int retval = 0;
            try
            {
                if (ValidateMachine(TenantId, MachineKey))
                {
                    // The ten parameter names must match those read by
                    // Ac_AuthMachineTenantConfig_Update. The tenant and key come from the call
                    // arguments, and the rest from oData.
                    MySqlParameter[] _dbParam = new MySqlParameter[10];
                    _dbParam[0] = new MySqlParameter("@tenantid", TenantId);
                    _dbParam[1] = new MySqlParameter("@MachineKey", MachineKey);
                    _dbParam[2] = new MySqlParameter("@IPAddress", oData.IPAddress);
                    _dbParam[3] = new MySqlParameter("@SoftwareVersion", oData.SoftwareVersion);
                    _dbParam[4] = new MySqlParameter("@ScreenOptions", oData.ScreenOptions);
                    _dbParam[5] = new MySqlParameter("@Localization", oData.Localization);
                    _dbParam[6] = new MySqlParameter("@Appointment_Attendance", oData.Appointment_Attendance);
                    _dbParam[7] = new MySqlParameter("@SecurityLevel", oData.SecurityLevel);
                    _dbParam[8] = new MySqlParameter("@VerificationMode", oData.VerificationMode);
                    _dbParam[9] = new MySqlParameter("@DBVersion", oData.DBVersion);



                    // A single update in its own transaction. On failure it is rolled back and the
                    // exception is rethrown to the caller.
                    objDBTransaction = DataProvider.GetTransaction();
                    retval = AccessControlSQL.Ac_AuthMachineTenantConfig_Update(objDBTransaction, _dbParam);
                    objDBTransaction.Commit();
                }
            }
            catch (Exception Ex)
            {
                if (objDBTransaction != null)
                    objDBTransaction.Rollback();
                throw Ex;
            }
            finally
            {
                if (objDBTransaction != null)
                    objDBTransaction.Connection.Close();
            }
            return retval;
        }
        #endregion

        #region Ac_Sync_WritetoServer
        /// <summary>
        /// Records a sync marker: which table and event the machine has synced for a date, with
        /// machine and server times. Returns the insert result, or 0 if the machine does not
        /// validate.
        /// </summary>
        public int Ac_Sync_WritetoServer(int TenantId, int MachineId, string MachineKey, Ac_Sync oData)
        {
            MySqlTransaction objDBTransaction = null;
            int retval = 0;
            try
            {
                if (ValidateMachine(TenantId, MachineKey))
                {
                    MySqlParameter[] _dbParam = new MySqlParameter[7];
                    _dbParam[0] = new MySqlParameter("@Sync_For_Date", oData.Sync_For_Date);
                    _dbParam[1] = new MySqlParameter("@TenantId", TenantId);
                    // MachineId is taken from oData, while TenantId comes from the call argument.
                    _dbParam[2] = new MySqlParameter("@MachineId", oData.MachineId);
                    _dbParam[3] = new MySqlParameter("@EventId", oData.EventId);
                    _dbParam[4] = new MySqlParameter("@TableName", oData.TableName);
                    _dbParam[5] = new MySqlParameter("@MachineTime", oData.MachineTime);
                    _dbParam[6] = new MySqlParameter("@ServerTime", oData.ServerTime);

                    // One insert per call in its own transaction. Calling it twice with the same
                    // data inserts twice, unless Ac_Sync_Insert prevents that.
                    objDBTransaction = DataProvider.GetTransaction();
                    retval = AccessControlSQL.Ac_Sync_Insert(objDBTransaction, _dbParam);
                    objDBTransaction.Commit();
                }
            }
            catch (Exception Ex)
            {
                if (objDBTransaction != null)
                    objDBTransaction.Rollback();
                throw Ex;
            }
            finally
            {
                if (objDBTransaction != null)
                    objDBTransaction.Connection.Close();
            }
            return retval;
        }
        #endregion

    }
}
