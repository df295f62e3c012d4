/*
 * Receives user and schedule records pushed by a client machine and writes them to the server once
 * ValidateMachine accepts the tenant and key. For users, each AC_Users entity becomes one row of
 * an in-memory DataTable. Dates go through Helper.ToDateTime and template bytes through
 * Helper.ByteArrayToHexaDecimal. The whole table is then handed to AccessControlSQL.Ac_Users_Merge
 * inside one transaction, which is committed, or rolled back on error. For schedules, each
 * incoming schedule is paired with its matching user and member cross-reference entries, then
 * created or updated depending on its ScheduleId, and a per-schedule status list is returned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AccessControl_V2_Service.Common;
using AccessControl_V2_Service.DataAccessLayer;
using AccessControl_V2_Service.Entities;
using AldeRix.FFBusinessLogic;
using MySql.Data.MySqlClient;

namespace AccessControl_V2_Service
{
    public partial class Ac_AccessControlService : IAc_AccessControlService
    {
        #region AC_USERS
        /// <summary>
        /// Returns the row count reported by Ac_Users_Merge, or 0 when the machine fails
        /// validation. Any exception is passed back to the caller after a rollback, if a
        /// transaction had been opened.
        /// </summary>
        public int AC_Users_WritetoServer(int TenantId, int MachineId, string MachineKey, List<Entities.AC_Users> oData)
        {

            // Stays null until the whole table is built, so the catch and finally blocks can tell
            // whether there is a transaction to roll back and a connection to close.
            MySqlTransaction odbtrans = null;
            int iRowsEffected = 0;

            try
            {
                if (ValidateMachine(TenantId, MachineKey) == true)
                {
                    #region DataTable

                    // Column lookups by name in a DataTable fall back to a case-insensitive match,
                    // which is why the row assignments below can use spellings such as "Tenantid",
                    // "Emailid", "Birthdate" or "TemplateUpdatedby" and still hit these columns.
                    DataTable dtACUsers = new DataTable();
                    dtACUsers.Columns.Add("Id", typeof(long));
                    dtACUsers.Columns.Add("CompanyId", typeof(int));
                    dtACUsers.Columns.Add("UserId", typeof(int));
                    dtACUsers.Columns.Add("TenantId", typeof(int));
                    dtACUsers.Columns.Add("FirstName", typeof(string));
                    dtACUsers.Columns.Add("LastName", typeof(string));
                    dtACUsers.Columns.Add("UserName", typeof(string));
                    dtACUsers.Columns.Add("Logon", typeof(string));
                    dtACUsers.Columns.Add("EmailId", typeof(string));
                    dtACUsers.Columns.Add("Status", typeof(bool));
                    dtACUsers.Columns.Add("AccessTemplateRights", typeof(int));
                    dtACUsers.Columns.Add("Notification", typeof(int));
                    dtACUsers.Columns.Add("Role", typeof(int));
                    dtACUsers.Columns.Add("Department", typeof(string));
                    dtACUsers.Columns.Add("Designation", typeof(string));
                    dtACUsers.Columns.Add("IPSetting", typeof(string));
                    dtACUsers.Columns.Add("MobileNo", typeof(string));
                    dtACUsers.Columns.Add("MobileCountryCode", typeof(string));
                    dtACUsers.Columns.Add("DefaultLanguage", typeof(string));

                    // These date-like columns are declared as string, so the values assigned to
                    // them below are held as text in the table passed to the merge.
                    dtACUsers.Columns.Add("BirthDate", typeof(string));
                    dtACUsers.Columns.Add("PasswordUpdatedDate", typeof(string));
                    dtACUsers.Columns.Add("Template", typeof(string));
                    dtACUsers.Columns.Add("Template2", typeof(string));
                    dtACUsers.Columns.Add("Template3", typeof(string));
                    dtACUsers.Columns.Add("EmployeeEnrollmentKey", typeof(string));

                    dtACUsers.Columns.Add("TemplateUpdatedBy", typeof(int));
                    dtACUsers.Columns.Add("TemplateUpdatedBy2", typeof(int));
                    dtACUsers.Columns.Add("TemplateUpdatedBy3", typeof(int));
                    dtACUsers.Columns.Add("TemplateUpdatedDate", typeof(string));
                    dtACUsers.Columns.Add("TemplateUpdatedDate2", typeof(string));
                    dtACUsers.Columns.Add("TemplateUpdatedDate3", typeof(string));
                    dtACUsers.Columns.Add("EmployeeImagePath", typeof(string));
                    dtACUsers.Columns.Add("AuthGroupId", typeof(short));
                    dtACUsers.Columns.Add("RegistrationToTenantid", typeof(int));
                    dtACUsers.Columns.Add("RegistrationDateTime", typeof(string));
                    dtACUsers.Columns.Add("EmployeeEnrollmentKey_new", typeof(int));
                    dtACUsers.Columns.Add("Privilege", typeof(string));
                    dtACUsers.Columns.Add("MachineId", typeof(int));
                    dtACUsers.Columns.Add("CreatedBy", typeof(int));
                    dtACUsers.Columns.Add("UpdatedBy", typeof(int));
                    dtACUsers.Columns.Add("CreatedDate", typeof(string));
                    dtACUsers.Columns.Add("UpdatedDate", typeof(string));
                    dtACUsers.Columns.Add("TemplateClearedBy", typeof(int));
                    dtACUsers.Columns.Add("TemplateClearedDate", typeof(string));

                    dtACUsers.Columns.Add("TZ_TemplateClearedDate", typeof(string));
                    dtACUsers.Columns.Add("TZ_RegistrationDateTime", typeof(string));
                    dtACUsers.Columns.Add("TZ_CreatedDate", typeof(string));
                    dtACUsers.Columns.Add("TZ_UpdatedDate", typeof(string));
                    dtACUsers.Columns.Add("EventId", typeof(int));

                    // Produces one row per entity, in list order. An empty list still opens a
                    // transaction and calls the merge with an empty table. A null list throws
                    // before any transaction exists.
                    foreach (AC_Users data in oData)
                    {
                        DataRow r = dtACUsers.NewRow();

                        r["Id"] = data.Id;
                        r["CompanyId"] = data.CompanyId;
                        r["UserId"] = data.UserId;
                        // The tenant is taken from the validated parameter rather than from the
                        // entity, so every row is stamped with the caller's tenant.
                        r["Tenantid"] = TenantId;
                        r["FirstName"] = data.FirstName;
                        r["LastName"] = data.LastName;
                        r["UserName"] = data.UserName;
                        r["Logon"] = data.Logon;
                        r["Emailid"] = data.Emailid;
                        // Anything other than a true Status, including false, is written as 0.
                        r["Status"] = data.Status == true ? 1 : 0;
                        // AccessTemplateRights arrives as text. Null becomes DBNull, and "true" or
                        // "1" in any letter case becomes 1. Any other text, e.g. "yes" or "0",
                        // becomes 0.
                        if (data.AccessTemplateRights == null)
                            r["AccessTemplateRights"] =DBNull.Value;

                        else
                            r["AccessTemplateRights"] = data.AccessTemplateRights.ToLower() == "true" || data.AccessTemplateRights.ToLower() == "1" ? 1 : 0;

                        r["Notification"] = data.Notification == true ? 1 : 0;
                        r["Role"] = data.Role;
                        r["Department"] = data.Department;
                        r["IPsetting"] = data.IPsetting;
                        r["MobileNo"] = data.MobileNo;
                        r["MobileCountryCode"] = data.MobileCountryCode;
                        r["DefaultLanguage"] = data.DefaultLanguage;

                        // Each optional date below follows the same rule: null is stored as
                        // DBNull, and anything else is passed through Helper.ToDateTime, so a
                        // value it cannot convert fails the whole batch.
                        if (data.Birthdate == null)
                            r["Birthdate"] = DBNull.Value;
                        else
                            r["Birthdate"] = Helper.ToDateTime(data.Birthdate);

                        if (data.PasswordUpdatedDate == null)
                            r["PasswordUpdatedDate"] = DBNull.Value;
                        else
                            r["PasswordUpdatedDate"] = Helper.ToDateTime(data.PasswordUpdatedDate);

                        // Fingerprint or face templates arrive as byte arrays and are stored as
                        // hexadecimal text. Each of the three template slots is handled
                        // separately.
                        if (data.Template != null)
                            r["Template"] = Helper.ByteArrayToHexaDecimal(data.Template);
                        else
                            r["Template"] = null;
                        if (data.Template2 != null)
                            r["Template2"] = Helper.ByteArrayToHexaDecimal(data.Template2);
                        else
                            r["Template2"] = null;
                        if (data.Template3 != null)
                            r["Template3"] = Helper.ByteArrayToHexaDecimal(data.Template3);
                        else
                            r["Template3"] = null;

                        r["EmployeeEnrollmentKey"] = data.EmployeeEnrollmentKey;
                        // The three TemplateUpdatedby values pair with the three template slots
                        // above and with the three TemplateUpdateddate values below.
                        r["TemplateUpdatedby"] = data.TemplateUpdatedby;
                        r["TemplateUpdatedby2"] = data.TemplateUpdatedby2;
                        r["TemplateUpdatedby3"] = data.TemplateUpdatedby3;
                        if (data.TemplateUpdateddate == null)
                            r["TemplateUpdateddate"] = DBNull.Value;
                        else
                            r["TemplateUpdateddate"] = Helper.ToDateTime(data.TemplateUpdateddate);

                        if (data.TemplateUpdateddate2 == null)
                            r["TemplateUpdateddate2"] = DBNull.Value;
                        else
                            r["TemplateUpdateddate2"] = Helper.ToDateTime(data.TemplateUpdateddate2);

                        if (data.TemplateUpdateddate3 == null)
                            r["TemplateUpdateddate3"] = DBNull.Value;
                        else
                            r["TemplateUpdateddate3"] = Helper.ToDateTime(data.TemplateUpdateddate3);

                        r["EmployeeImagePath"] = data.EmployeeImagePath;
                        // AuthGroupid goes into a column typed short, so the row must be able to
                        // convert the entity's value to that range.
                        r["AuthGroupid"] = data.AuthGroupid;
                        r["RegistrationToTenantid"] = data.RegistrationToTenantid;

                        if (data.RegistrationDateTime == null)
                            r["RegistrationDateTime"] = DBNull.Value;
                        else
                            r["RegistrationDateTime"] = Helper.ToDateTime(data.RegistrationDateTime);

                        r["EmployeeEnrollmentKey_new"] = data.EmployeeEnrollmentKey_new;
                        r["Privilege"] = data.Privilege;
                        // MachineId here comes from the entity, not from the method's MachineId
                        // parameter.
                        r["MachineId"] = data.MachineId;
                        r["Createdby"] = data.Createdby;
                        r["Updatedby"] = data.Updatedby;

                        if (data.Createddate == null)
                            r["Createddate"] = DBNull.Value;
                        else
                            r["Createddate"] = Helper.ToDateTime(data.Createddate);
                        if (data.Updateddate == null)
                            r["Updateddate"] = DBNull.Value;
                        else
                            r["Updateddate"] = Helper.ToDateTime(data.Updateddate);

                        // TemplateClearedBy is copied as is, while its date follows the
                        // null-to-DBNull rule.
                        r["TemplateClearedBy"] = data.TemplateClearedBy;
                        if (data.TemplateClearedDate == null)
                            r["TemplateClearedDate"] = DBNull.Value;
                        else
                            r["TemplateClearedDate"] = Helper.ToDateTime(data.TemplateClearedDate);

                        // The TZ_ dates are converted the same way as their plain counterparts.
                        if (data.TZ_RegistrationDateTime == null)
                            r["TZ_RegistrationDateTime"] = DBNull.Value;
                        else
                            r["TZ_RegistrationDateTime"] = Helper.ToDateTime(data.TZ_RegistrationDateTime);
                        if (data.TZ_CreatedDate == null)
                            r["TZ_CreatedDate"] = DBNull.Value;
                        else
                            r["TZ_CreatedDate"] = Helper.ToDateTime(data.TZ_CreatedDate);
                        if (data.TZ_UpdatedDate == null)
                            r["TZ_UpdatedDate"] = DBNull.Value;
                        else
                            r["TZ_UpdatedDate"] = Helper.ToDateTime(data.TZ_UpdatedDate);

                        // The row is added only after every column has been set, so a conversion
                        // error leaves the table without a partial row.
                        r["EventId"] = data.EventId;

                        dtACUsers.Rows.Add(r);
                    }

                    #endregion DataTable

                    // create transaction
                    odbtrans = DataProvider.GetTransaction();

                    //call the function passing required parameter and transaction object
                    iRowsEffected = AccessControlSQL.Ac_Users_Merge(dtACUsers, odbtrans.Connection, odbtrans);

                    //commit the transaction
                    odbtrans.Commit();
                }

            }
            catch (Exception ex)
            {
                // A failure while building the table happens before the transaction exists, so
                // there is nothing to roll back; a failure in the merge or commit rolls back every
                // row of the batch.
                if (odbtrans != null)
                    odbtrans.Rollback();

                // The caller receives the exception after the rollback.
                throw ex;
            }
            finally
            {
                // Runs on success and on failure alike, releasing the connection that came with
                // the transaction.
                if (odbtrans != null)
                    odbtrans.Connection.Close();
            }

            // Still 0 if ValidateMachine returned false, because no merge took place.
            return iRowsEffected;
        }
        #endregion

        #region Schedule
        /// <summary>
        /// Write Schedule Details to server.
        /// </summary>
        /// <param name="TenantId"></param>
        /// <param name="MachineId"></param>
        /// <param name="MachineKey"></param>
        /// <param name="objSchedules"></param>
        /// <param name="objXrefUsers"></param>
        /// <param name="objXrefMembers"></param>
        /// <returns></returns>
        public List<AppmtSuccessMsgList> Schedule_WritetoServer(int TenantId, int MachineId, string MachineKey, List<Schedule> objSchedules, List<Entities.ScheduleXref_Users> objXrefUsers, List<Entities.ScheduleXref_Members> objXrefMembers)
        {
            // Holds the status of the schedule currently being processed; it is overwritten on
            // each pass.
            string statusmsg = string.Empty;
            List<AppmtSuccessMsgList> lstmsglist = new List<AppmtSuccessMsgList>();
            ScheduleBLL BLLObje = new ScheduleBLL();

            // When validation fails, the method returns null rather than an empty list, so callers
            // must check for null.
            if (ValidateMachine(TenantId, MachineKey) == true)
            {
                // Schedules are processed one at a time, and each gets its own status entry even
                // if an earlier one reported a problem.
                foreach (Schedule objSchedule in objSchedules)
                {
                    // A user cross-reference matches only when schedule id, host user, start date,
                    // end date and the client's cross-reference id all agree with the schedule.
                    var schedulexrefUser = objXrefUsers.Where(u => u.ScheduleId == objSchedule.ScheduleId && u.UserId == objSchedule.HostUserId && u.StartDate == objSchedule.StartDate && u.EndDate == objSchedule.EndDate && objSchedule.ClientXref_ScheduleId == u.ClientXref_ScheduleId);
                    // Member cross-references use the same keys except the user, so any member row
                    // for that schedule and date range matches.
                    var schedulexrefMember = objXrefMembers.Where(m => m.ScheduleId == objSchedule.ScheduleId && m.StartDate == objSchedule.StartDate && m.EndDate == objSchedule.EndDate && objSchedule.ClientXref_ScheduleId == m.ClientXref_ScheduleId);
                    // Fresh instances serve as defaults, so a schedule with no matching
                    // cross-reference still passes non-null objects to the create or update call.
                    ScheduleXref_Users scxrefUser = new ScheduleXref_Users();
                    ScheduleXref_Members scxrefMem = new ScheduleXref_Members();
                    // The loop keeps only the last match. For example, if user rows A and then B
                    // both match, B is used.
                    foreach (var Userrow in schedulexrefUser)
                    {
                        scxrefUser = Userrow;
                    }
                    // Same rule for members: with several matching rows, the last one in
                    // objXrefMembers wins.
                    foreach (var memberrow in schedulexrefMember)
                    {
                        scxrefMem = memberrow;
                    }

                    // A ScheduleId of -1 marks a schedule the server has not seen and sends it to
                    // CreateSchedule. Any other id is treated as an existing schedule and updated.
                    if (objSchedule.ScheduleId == -1)
                    {
                        statusmsg = CreateSchedule(objSchedule, scxrefUser, scxrefMem);
                    }
                    else
                    {
                        statusmsg = UpdateSchedule(objSchedule, scxrefUser, scxrefMem);

                    }
                    // Echoes the client's cross-reference id so the caller can map each status
                    // back to its own record. The two AutoId values are read from the
                    // cross-reference objects after the create or update call returns.
                    lstmsglist.Add(new AppmtSuccessMsgList()
                    {
                        ClientXref_ScheduleId = objSchedule.ClientXref_ScheduleId,
                        ScheduleXref_MemberAutoId = scxrefMem.ID,
                        ScheduleXref_UserAutoId = scxrefUser.ID,
                        StatusMessage = statusmsg
                    });
                }
            }
            else
            {
                // Signals an unaccepted machine to the caller without raising an exception.
                lstmsglist = null;
            }
            // With a valid machine, the list has one entry per input schedule, in input order.
            return lstmsglist;
        }
        #endregion
    }
}
