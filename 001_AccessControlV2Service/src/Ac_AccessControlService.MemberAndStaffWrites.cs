/*
 * Receives batches of records sent by an access-control machine and writes each batch to the MySQL
 * database in one transaction. Every public method follows the same path. ValidateMachine checks
 * the tenant and machine key. The entity list is then copied into an in-memory DataTable whose
 * column names and types the matching AccessControlSQL routine reads. A transaction is obtained
 * from DataProvider, the routine writes the table through that transaction's connection, and the
 * transaction is committed. On an exception, a transaction that was started is rolled back and the
 * exception is rethrown; once a transaction exists its connection is closed on every path.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization.Json;
using AccessControl_V2_Service.Common;
using MySql.Data.MySqlClient;
using AccessControl_V2_Service.DataAccessLayer;
using AccessControl_V2_Service.Entities;

namespace AccessControl_V2_Service
{
    public partial class Ac_AccessControlService : IAc_AccessControlService
    {
        #region --Save Operations--

        /// <summary>
        /// Sends member enrollment records to AccessControlSQL.Ac_MemberEnrollment_Merge and
        /// returns that routine's result. It returns 0 without opening a connection when
        /// ValidateMachine rejects TenantId and MachineKey. Each record carries member identity, up
        /// to three byte-array templates, contact fields and several nullable dates.
        /// </summary>
        public int Ac_MemberEnrollment_WritetoServer(Int32 TenantId, Int32 MachineId, String MachineKey, List<Ac_MemberEnrollment> oList)
        {
            // Stays null until every row has been built, so the catch and finally blocks can tell
            // whether a transaction exists. A failure while filling rows leaves it null, and then
            // no rollback or close is attempted.
            MySqlTransaction oTran = null;
            // Returned unchanged as 0 when validation fails, because the merge call is then never
            // reached.
            int iResult = 0;
            try
            {
                // When validation fails, no table is built and no database work happens.
                if (ValidateMachine(TenantId, MachineKey))
                {
                    // The column names and types form the contract with Ac_MemberEnrollment_Merge,
                    // so renaming or retyping a column here changes what that routine receives.
                    // The date columns are declared as String, so whatever Helper.ToDateTime
                    // returns is held as text in the row.
                    DataTable dt = new DataTable();
                    dt.Columns.Add("MemberEnrollmentID", typeof(Int64));
                    dt.Columns.Add("Tenantid", typeof(Int32));
                    dt.Columns.Add("MemberId", typeof(Int32));
                    dt.Columns.Add("MemberName", typeof(String));
                    dt.Columns.Add("MemberImagePath", typeof(String));
                    dt.Columns.Add("AuthGroupid", typeof(Int16));
                    dt.Columns.Add("Template", typeof(String));
                    dt.Columns.Add("Template2", typeof(String));
                    dt.Columns.Add("Template3", typeof(String));
                    dt.Columns.Add("RegistrationToTenantid", typeof(Int32));
                    dt.Columns.Add("MemberEnrollmentKey", typeof(String));
                    dt.Columns.Add("Registrationdatetime", typeof(String));
                    dt.Columns.Add("AnniversaryDate", typeof(String));
                    dt.Columns.Add("createdby", typeof(Int32));
                    dt.Columns.Add("updatedby", typeof(Int32));
                    dt.Columns.Add("createddate", typeof(String));
                    dt.Columns.Add("updateddate", typeof(String));
                    dt.Columns.Add("MachineId", typeof(Int32));
                    dt.Columns.Add("MemberEnrollmentKey_new", typeof(String));
                    dt.Columns.Add("MemberType", typeof(String));
                    dt.Columns.Add("BirthDate", typeof(String));
                    dt.Columns.Add("ClientRepName", typeof(String));
                    dt.Columns.Add("ClientRepId", typeof(Int32));
                    dt.Columns.Add("ReferredByName", typeof(String));
                    dt.Columns.Add("ReferredById", typeof(Int32));
                    dt.Columns.Add("OfficeTelno", typeof(String));
                    dt.Columns.Add("HomeNo", typeof(String));
                    dt.Columns.Add("MobileNo", typeof(String));
                    dt.Columns.Add("SecondMobileNo", typeof(String));
                    dt.Columns.Add("SecondLandlineNo", typeof(String));
                    dt.Columns.Add("Email", typeof(String));
                    dt.Columns.Add("PersonalizedMessage", typeof(String));
                    dt.Columns.Add("MedicalAlert", typeof(String));
                    dt.Columns.Add("GeneralInfo", typeof(String));
                    dt.Columns.Add("Gender", typeof(String));
                    dt.Columns.Add("Balance_Due", typeof(Double));
                    dt.Columns.Add("TZ_RegistrationDateTime", typeof(String));
                    dt.Columns.Add("TZ_CreatedDate", typeof(String));
                    dt.Columns.Add("TZ_UpdatedDate", typeof(String));
                    dt.Columns.Add("EventId", typeof(int));
                    dt.Columns.Add("Meco_Status", typeof(String));
                    // Adds one row per list entry. An empty list still reaches the merge routine,
                    // as an empty table. A null list throws here, before any transaction is
                    // opened, so only the rethrow runs.
                    foreach (Ac_MemberEnrollment item in oList)
                    {
                        DataRow dr = dt.NewRow();
                        dr["MemberEnrollmentID"] = item.MemberEnrollmentID;
                        dr["Tenantid"] = item.Tenantid;
                        dr["MemberId"] = item.MemberId;
                        dr["MemberName"] = item.MemberName;
                        dr["MemberImagePath"] = item.MemberImagePath;
                        dr["AuthGroupid"] = item.AuthGroupid;
                        // Templates arrive as byte arrays and are stored as hexadecimal text
                        // produced by Helper.ByteArrayToHexaDecimal. A missing template is
                        // assigned null rather than being converted, which avoids passing null to
                        // the helper.
                        if (item.Template != null)
                        {
                            dr["Template"] = Helper.ByteArrayToHexaDecimal(item.Template);
                        }
                        else
                        {
                            dr["Template"] = null;
                        }
                        if (item.Template2 != null)
                        {
                            dr["Template2"] = Helper.ByteArrayToHexaDecimal(item.Template2);
                        }
                        else
                        {
                            dr["Template2"] = null;
                        }
                        if (item.Template3 != null)
                        {
                            dr["Template3"] = Helper.ByteArrayToHexaDecimal(item.Template3);
                        }
                        else
                        {
                            dr["Template3"] = null;
                        }                        
                        dr["RegistrationToTenantid"] = item.RegistrationToTenantid;
                        dr["MemberEnrollmentKey"] = item.MemberEnrollmentKey;
                        // Each nullable date follows the same rule: an absent value becomes
                        // DBNull, and a present value goes through Helper.ToDateTime. DataTable
                        // name lookup falls back to a case-insensitive match, so
                        // "RegistrationDateTime" fills the column declared as
                        // "Registrationdatetime".
                        if (!item.RegistrationDateTime.HasValue)
                            dr["RegistrationDateTime"] = DBNull.Value;
                        else
                            dr["RegistrationDateTime"] = Helper.ToDateTime(item.RegistrationDateTime);

                        if (!item.AnniversaryDate.HasValue)
                            dr["AnniversaryDate"] = DBNull.Value;
                        else
                            dr["AnniversaryDate"] = Helper.ToDateTime(item.AnniversaryDate);

                        dr["createdby"] = item.createdby;
                        dr["updatedby"] = item.updatedby;
                        if (!item.createddate.HasValue)
                            dr["createddate"] = DBNull.Value;
                        else
                            dr["createddate"] = Helper.ToDateTime(item.createddate);

                        if (!item.updateddate.HasValue)
                            dr["updateddate"] = DBNull.Value;
                        else
                            dr["updateddate"] = Helper.ToDateTime(item.updateddate);

                        dr["MachineId"] = item.MachineId;
                        dr["MemberEnrollmentKey_new"] = item.MemberEnrollmentKey_new;
                        dr["MemberType"] = item.MemberType;

                        if (!item.BirthDate.HasValue)
                            dr["BirthDate"] = DBNull.Value;
                        else
                            dr["BirthDate"] = Helper.ToDateTime(item.BirthDate);

                        dr["ClientRepName"] = item.ClientRepName;
                        dr["ClientRepId"] = item.ClientRepId;
                        dr["ReferredByName"] = item.ReferredByName;
                        dr["ReferredById"] = item.ReferredById;
                        // The same case-insensitive lookup lets "OfficeTelNo" and
                        // "SecondLandLineNo" fill the columns declared as "OfficeTelno" and
                        // "SecondLandlineNo". A name that matched no column at all would throw
                        // ArgumentException.
                        dr["OfficeTelNo"] = item.OfficeTelNo;
                        dr["HomeNo"] = item.HomeNo;
                        dr["MobileNo"] = item.MobileNo;
                        dr["SecondMobileNo"] = item.SecondMobileNo;
                        dr["SecondLandLineNo"] = item.SecondLandLineNo;
                        dr["Email"] = item.Email;
                        dr["PersonalizedMessage"] = item.PersonalizedMessage;
                        dr["MedicalAlert"] = item.MedicalAlert;
                        dr["GeneralInfo"] = item.GeneralInfo;
                        dr["Gender"] = item.Gender;
                        if (!item.TZ_RegistrationDateTime.HasValue)
                            dr["TZ_RegistrationDateTime"] = DBNull.Value;
                        else
                            dr["TZ_RegistrationDateTime"] = Helper.ToDateTime(item.TZ_RegistrationDateTime);

                        if (!item.TZ_CreatedDate.HasValue)
                            dr["TZ_CreatedDate"] = DBNull.Value;
                        else
                            dr["TZ_CreatedDate"] = Helper.ToDateTime(item.TZ_CreatedDate);

                        if (!item.TZ_UpdatedDate.HasValue)
                            dr["TZ_UpdatedDate"] = DBNull.Value;
                        else
                            dr["TZ_UpdatedDate"] = Helper.ToDateTime(item.TZ_UpdatedDate);

                        dr["EventId"] = item.EventId;
                        dr["Meco_Status"] = item.Meco_Status;
                        dt.Rows.Add(dr);
                    }
                    // The transaction is taken only after the whole table is built. A conversion
                    // error in the loop therefore throws without holding a database connection.
                    oTran = DataProvider.GetTransaction();
                    // The routine gets both the connection and the transaction, so all its
                    // commands run in one unit of work. The commit below makes every row durable
                    // together, or none if anything fails before it.
                    iResult = AccessControlSQL.Ac_MemberEnrollment_Merge(dt, oTran.Connection, oTran);
                    oTran.Commit();
                }
            }
            catch(Exception ex)
            {
                // Rolls back only when a transaction was created. Errors raised while building the
                // table skip this step.
                if (oTran != null)
                    oTran.Rollback();
                // Passes the failure on to the service caller after the rollback, so a failed
                // write surfaces as an exception rather than as a 0 result.
                throw ex;
            }
            finally
            {
                // Runs after a commit or a rollback. On the validation-failed path oTran is still
                // null, so there is nothing to close.
                if (oTran != null)
                    oTran.Connection.Close();
            }
            // Holds the merge routine's return value, or 0 when validation failed.
            return iResult;
        }
        /// <summary>
        /// Sends product validity updates to AccessControlSQL.Ac_MemberProductInfo_Update,
        /// following the same validate, build, transact and commit sequence. Entity properties map
        /// to differently named columns: Tenantid to Mepi_tenantId, ValidFrom to
        /// Mepi_ActivationDate, ValidTo to Mepi_ExpiryDate, Status to Mepi_Status and Updateddate
        /// to Mepi_UpdatedDate.
        /// </summary>
        public int Ac_AccessVerification_WritetoServer(Int32 TenantId, Int32 MachineId, String MachineKey, List<Ac_AccessVerification> oList)
        {
            // Null until the table is complete, which the catch and finally blocks rely on.
            MySqlTransaction oTran = null;
            int iResult = 0;
            try
            {
                if (ValidateMachine(TenantId, MachineKey))
                {
                    DataTable dt = new DataTable();
                    dt.Columns.Add("Mepi_tenantId", typeof(Int32));
                    dt.Columns.Add("Mepi_MemberProductInfoId", typeof(Int32));
                    dt.Columns.Add("Mepi_ActivationDate", typeof(String));
                    dt.Columns.Add("Mepi_ExpiryDate", typeof(String));
                    dt.Columns.Add("Mepi_Status", typeof(String));
                    // Mepi_UpdatedDate is the only date column in this file declared as DateTime;
                    // every other date column is a String.
                    dt.Columns.Add("Mepi_UpdatedDate", typeof(DateTime));
                    foreach (Ac_AccessVerification item in oList)
                    {
                        DataRow dr = dt.NewRow();
                        dr["Mepi_tenantId"] = item.Tenantid;
                        dr["Mepi_MemberProductInfoId"] = item.MemberProductInfoId;
                        // A missing ValidFrom or ValidTo is written as DBNull rather than a
                        // substitute date, so either end of the range can be empty.
                        if (!item.ValidFrom.HasValue)
                            dr["Mepi_ActivationDate"] = DBNull.Value;
                        else
                            dr["Mepi_ActivationDate"] = Helper.ToDateTime(item.ValidFrom);
                        if (!item.ValidTo.HasValue)
                            dr["Mepi_ExpiryDate"] = DBNull.Value;
                        else
                            dr["Mepi_ExpiryDate"] = Helper.ToDateTime(item.ValidTo);

                        dr["Mepi_Status"] = item.Status;
                        if (!item.Updateddate.HasValue)
                            dr["Mepi_UpdatedDate"] = DBNull.Value;
                        else
                            dr["Mepi_UpdatedDate"] = Helper.ToDateTime(item.Updateddate);
                        dt.Rows.Add(dr);
                    }
                    // The transaction is opened after the loop, so bad input fails without
                    // touching the database.
                    oTran = DataProvider.GetTransaction();
                    // The update routine's return value is passed back to the caller unchanged.
                    iResult = AccessControlSQL.Ac_MemberProductInfo_Update(dt, oTran.Connection, oTran);

                    oTran.Commit();
                }
            }
            catch (Exception ex)
            {
                // Undoes any partial update only when a transaction was actually opened.
                if (oTran != null)
                    oTran.Rollback();
                throw ex;
            }
            finally
            {
                if (oTran != null)
                    oTran.Connection.Close();
            }
            return iResult;
        }
        /// <summary>
        /// Sends product freeze periods to AccessControlSQL.Ac_MemberProduct_Freeze_Update. Each
        /// row carries tenant, customer, product and member-product-info ids, the freeze date
        /// range, a status and an update date. The prfr_ column names must match those the update
        /// routine reads.
        /// </summary>
        public int Ac_MemberProduct_Freeze_WritetoServer(Int32 TenantId, Int32 MachineId, String MachineKey, List<MemberProduct_Freeze> oList)
        {
            MySqlTransaction oTran = null;
            int iResult = 0;
            try
            {
                if (ValidateMachine(TenantId, MachineKey))
                {
                    // All date columns here are String columns, and each receives either DBNull or
                    // the output of Helper.ToDateTime.
                    DataTable dt = new DataTable();
                    dt.Columns.Add("prfr_tenantId", typeof(Int32));
                    dt.Columns.Add("prfr_CustomerId", typeof(Int32));
                    dt.Columns.Add("prfr_ProductId", typeof(Int32));
                    dt.Columns.Add("prfr_MemberProductInfoId", typeof(Int32));
                    dt.Columns.Add("prfr_FreezFromDate", typeof(String));
                    dt.Columns.Add("prfr_FreezToDate", typeof(String));
                    dt.Columns.Add("prfr_Status", typeof(String));
                    dt.Columns.Add("prfr_UpdatedDate", typeof(String));
                    foreach (MemberProduct_Freeze item in oList)
                    {
                        DataRow dr = dt.NewRow();
                        dr["prfr_tenantId"] = item.tenantId;
                        dr["prfr_CustomerId"] = item.CustomerId;
                        dr["prfr_ProductId"] = item.ProductId;
                        dr["prfr_MemberProductInfoId"] = item.MemberProductInfoId;
                        // Either end of the freeze range may be absent, and an absent end is
                        // written as DBNull.
                        if (!item.FreezFromDate.HasValue)
                            dr["prfr_FreezFromDate"] = DBNull.Value;
                        else
                            dr["prfr_FreezFromDate"] = Helper.ToDateTime(item.FreezFromDate);
                        if (!item.FreezToDate.HasValue)
                            dr["prfr_FreezToDate"] = DBNull.Value;
                        else
                            dr["prfr_FreezToDate"] = Helper.ToDateTime(item.FreezToDate);

                        dr["prfr_Status"] = item.Status;
                        if (!item.Updateddate.HasValue)
                            dr["prfr_UpdatedDate"] = DBNull.Value;
                        else
                            dr["prfr_UpdatedDate"] = Helper.ToDateTime(item.Updateddate);
                        dt.Rows.Add(dr);
                    }
                    // Taken only after all rows convert without error.
                    oTran = DataProvider.GetTransaction();
                    // The returned count or code comes straight from the update routine.
                    iResult = AccessControlSQL.Ac_MemberProduct_Freeze_Update(dt, oTran.Connection, oTran);

                    oTran.Commit();
                }
            }
            catch (Exception ex)
            {
                if (oTran != null)
                    oTran.Rollback();
                throw ex;
            }
            finally
            {
                if (oTran != null)
                    oTran.Connection.Close();
            }
            return iResult;
        }
        /// <summary>
        /// Sends member timestamp records to AccessControlSQL.Ac_MemberTimeStamp_Merge. Each record
        /// carries member, product and product-info ids, an access result with its reason, In and
        /// Out flags, and several time values: the timestamp and its TZ_ form, machine and server
        /// times, and a verification time with its verifier and comments.
        /// </summary>
        public int Ac_MemberTimeStamp_WritetoServer(Int32 TenantId, Int32 MachineId, String MachineKey, List<Ac_MemberTimeStamp> oData)
        {
            MySqlTransaction oTran = null;
            int iResult = 0;
            try
            {
                if (ValidateMachine(TenantId, MachineKey))
                {
                    // AccessStatus, In and Out are Int32 columns, and the loop stores each boolean
                    // as 1 or 0.
                    DataTable dt = new DataTable();
                    dt.Columns.Add("MemberTimeStampID", typeof(Int64));
                    dt.Columns.Add("TimeStampTenantid", typeof(Int32));
                    dt.Columns.Add("MemberTenantId", typeof(Int32));
                    dt.Columns.Add("MemberID", typeof(Int32));
                    dt.Columns.Add("AuthMachineType", typeof(Int32));
                    dt.Columns.Add("ProductType", typeof(Int32));
                    dt.Columns.Add("ProductID", typeof(Int32));
                    dt.Columns.Add("AccessStatus", typeof(Int32));
                    dt.Columns.Add("MemberProductInfoid", typeof(Int32));
                    dt.Columns.Add("AccessVerficationId", typeof(Int32));
                    dt.Columns.Add("AccessStatusReason", typeof(String));
                    dt.Columns.Add("TimeStamp", typeof(String));
                    dt.Columns.Add("In", typeof(Int32));
                    dt.Columns.Add("Out", typeof(Int32));
                    dt.Columns.Add("Createddate", typeof(String));
                    dt.Columns.Add("MachineId", typeof(Int32));
                    dt.Columns.Add("TZ_TimeStamp", typeof(String));
                    dt.Columns.Add("TZ_CreatedDate", typeof(String));
                    dt.Columns.Add("EventId", typeof(Int64));
                    dt.Columns.Add("MachineTime", typeof(String));
                    dt.Columns.Add("ServerTime", typeof(String));
                    dt.Columns.Add("TimeType", typeof(String));
                    dt.Columns.Add("MachineTimeVerifiedby", typeof(Int64));
                    dt.Columns.Add("VerifiedTime", typeof(String));
                    dt.Columns.Add("VerifiedComments", typeof(String));
                    foreach (Ac_MemberTimeStamp item in oData)
                    {
                        DataRow dr = dt.NewRow();
                        dr["MemberTimeStampID"] = item.MemberTimeStampID;
                        dr["TimeStampTenantid"] = item.TimeStampTenantid;
                        dr["MemberTenantId"] = item.MemberTenantId;
                        dr["MemberID"] = item.MemberID;
                        dr["AuthMachineType"] = item.AuthMachineType;
                        dr["ProductType"] = item.ProductType;
                        dr["ProductID"] = item.ProductID;
                        // Anything other than true becomes 0. For example, AccessStatus true, In
                        // true and Out false produce 1, 1 and 0.
                        dr["AccessStatus"] = item.AccessStatus == true ? 1 : 0;
                        dr["MemberProductInfoid"] = item.MemberProductInfoid;
                        dr["AccessVerficationId"] = item.AccessVerficationId;
                        dr["AccessStatusReason"] = item.AccessStatusReason;
                        // Each of the six nullable times in this loop becomes DBNull when absent,
                        // and otherwise goes through Helper.ToDateTime.
                        if (!item.TimeStamp.HasValue)
                            dr["TimeStamp"] = DBNull.Value;
                        else
                            dr["TimeStamp"] = Helper.ToDateTime(item.TimeStamp);
                        dr["In"] = item.In == true ? 1 : 0;
                        dr["Out"] = item.Out == true ? 1 : 0;
                        if (!item.Createddate.HasValue)
                            dr["Createddate"] = DBNull.Value;
                        else
                            dr["Createddate"] = Helper.ToDateTime(item.Createddate);
                        dr["MachineId"] = item.MachineId;
                        if (!item.TZ_TimeStamp.HasValue)
                            dr["TZ_TimeStamp"] = DBNull.Value;
                        else
                            dr["TZ_TimeStamp"] = Helper.ToDateTime(item.TZ_TimeStamp);
                        if (!item.TZ_CreatedDate.HasValue)
                            dr["TZ_CreatedDate"] = DBNull.Value;
                        else
                            dr["TZ_CreatedDate"] = Helper.ToDateTime(item.TZ_CreatedDate);
                        // "EventID" reaches the column declared as "EventId" through the
                        // case-insensitive lookup, and that column holds an Int64.
                        dr["EventID"] = item.EventId;
                        // MachineTime and ServerTime are kept as separate columns, so both the
                        // device clock and the server clock reach the merge routine.
                        if (!item.MachineTime.HasValue)
                            dr["MachineTime"] = DBNull.Value;
                        else
                            dr["MachineTime"] = Helper.ToDateTime(item.MachineTime);
                        if (!item.ServerTime.HasValue)
                            dr["ServerTime"] = DBNull.Value;
                        else
                            dr["ServerTime"] = Helper.ToDateTime(item.ServerTime);
                        dr["TimeType"] = item.TimeType;
                        // Stored in an Int64 column alongside VerifiedTime and VerifiedComments.
                        dr["MachineTimeVerifiedby"] = item.MachineTimeVerifiedby;
                        if (!item.VerifiedTime.HasValue)
                            dr["VerifiedTime"] = DBNull.Value;
                        else
                            dr["VerifiedTime"] = Helper.ToDateTime(item.VerifiedTime);
                        dr["VerifiedComments"] = item.VerifiedComments;
                        dt.Rows.Add(dr);
                    }
                    // Opened only after every timestamp row has been built.
                    oTran = DataProvider.GetTransaction();
                    // Merges the whole batch inside the transaction, and the commit below makes it
                    // durable in one step.
                    iResult = AccessControlSQL.Ac_MemberTimeStamp_Merge(dt, oTran.Connection, oTran);
                    oTran.Commit();
                }
            }
            catch (Exception ex)
            {
                // Rollback applies only when the transaction was reached.
                if (oTran != null)
                    oTran.Rollback();
                throw ex;
            }
            finally
            {
                if (oTran != null)
                    oTran.Connection.Close();
            }
            return iResult;
        }
        /// <summary>
        /// Sends user timestamp records to AccessControlSQL.Ac_UserTimeStamp_Merge, using the same
        /// sequence as the member version. The rows carry user ids and a CreatedBy value, and they
        /// have no product or product-info columns.
        /// </summary>
        public int Ac_UserTimeStamp_WritetoServer(Int32 TenantId, Int32 MachineId, String MachineKey, List<Ac_UserTimeStamp> oData)
        {
            MySqlTransaction oTran = null;
            int iResult = 0;
            try
            {
                if (ValidateMachine(TenantId, MachineKey))
                {
                    DataTable dt = new DataTable();
                    dt.Columns.Add("UserTimeStampId", typeof(Int64));
                    dt.Columns.Add("TimeStampTenantid", typeof(Int32));
                    dt.Columns.Add("UserTenantId", typeof(Int32));
                    dt.Columns.Add("UserID", typeof(Int32));
                    dt.Columns.Add("AuthMachineType", typeof(Int32));
                    // Here AccessStatus is declared Boolean, unlike the Int32 column in member
                    // timestamps. The 1 or 0 assigned below is converted by the DataRow to true or
                    // false.
                    dt.Columns.Add("AccessStatus", typeof(Boolean));
                    dt.Columns.Add("AccessStatusReason", typeof(String));
                    dt.Columns.Add("TimeStamp", typeof(String));
                    dt.Columns.Add("TZ_TimeStamp", typeof(String));
                    dt.Columns.Add("In", typeof(Int32));
                    dt.Columns.Add("Out", typeof(Int32));
                    dt.Columns.Add("Createddate", typeof(String));
                    dt.Columns.Add("CreatedBy", typeof(Int32));
                    dt.Columns.Add("TZ_CreatedDate", typeof(String));
                    dt.Columns.Add("MachineId", typeof(Int32));
                    dt.Columns.Add("EventId", typeof(Int64));
                    dt.Columns.Add("MachineTime", typeof(String));
                    dt.Columns.Add("ServerTime", typeof(String));
                    dt.Columns.Add("TimeType", typeof(String));
                    dt.Columns.Add("MachineTimeVerifiedby", typeof(Int64));
                    dt.Columns.Add("VerifiedTime", typeof(String));
                    dt.Columns.Add("VerifiedComments", typeof(String));

                    foreach (Ac_UserTimeStamp item in oData)
                    {
                        DataRow dr = dt.NewRow();
                        dr["UserTimeStampId"] = item.UserTimeStampId;
                        dr["TimeStampTenantid"] = item.TimeStampTenantid;
                        dr["UserTenantId"] = item.UserTenantId;
                        // The entity property is UserId, and it fills the UserID column.
                        dr["UserID"] = item.UserId;
                        dr["AuthMachineType"] = item.AuthMachineType;
                        dr["AccessStatus"] = item.AccessStatus == true ? 1 : 0;
                        dr["AccessStatusReason"] = item.AccessStatusReason;
                        // Absent times become DBNull; present ones are converted by
                        // Helper.ToDateTime.
                        if (!item.TimeStamp.HasValue)
                            dr["TimeStamp"] = DBNull.Value;
                        else
                            dr["TimeStamp"] = Helper.ToDateTime(item.TimeStamp);
                        if (!item.TZ_TimeStamp.HasValue)
                            dr["TZ_TimeStamp"] = DBNull.Value;
                        else
                            dr["TZ_TimeStamp"] = Helper.ToDateTime(item.TZ_TimeStamp);
                        // "IN" matches the column declared as "In" case-insensitively and stores 1
                        // only when In is true.
                        dr["IN"] = item.In == true ? 1 : 0;
                        dr["Out"] = item.Out == true ? 1 : 0;
                        if (!item.Createddate.HasValue)
                            dr["Createddate"] = DBNull.Value;
                        else
                            dr["Createddate"] = Helper.ToDateTime(item.Createddate);
                        dr["CreatedBy"] = item.CreatedBy;
                        if (!item.TZ_CreatedDate.HasValue)
                            dr["TZ_CreatedDate"] = DBNull.Value;
                        else
                            dr["TZ_CreatedDate"] = Helper.ToDateTime(item.TZ_CreatedDate);
                        dr["MachineId"] = item.MachineId;
                        // "EventID" matches the Int64 "EventId" column.
                        dr["EventID"] = item.EventId;
                        if (!item.MachineTime.HasValue)
                            dr["MachineTime"] = DBNull.Value;
                        else
                            dr["MachineTime"] = Helper.ToDateTime(item.MachineTime);
                        if (!item.ServerTime.HasValue)
                            dr["ServerTime"] = DBNull.Value;
                        else
                            dr["ServerTime"] = Helper.ToDateTime(item.ServerTime);

                        dr["TimeType"] = item.TimeType;
                        dr["MachineTimeVerifiedby"] = item.MachineTimeVerifiedby;
                        if (!item.VerifiedTime.HasValue)
                            dr["VerifiedTime"] = DBNull.Value;
                        else
                            dr["VerifiedTime"] = Helper.ToDateTime(item.VerifiedTime);
                        dr["VerifiedComments"] = item.VerifiedComments;
                        dt.Rows.Add(dr);
                    }
                    // The transaction is started after the table is complete, so conversion errors
                    // never leave a half-written batch.
                    oTran = DataProvider.GetTransaction();
                    // Merges all user timestamp rows within the transaction.
                    iResult = AccessControlSQL.Ac_UserTimeStamp_Merge(dt, oTran.Connection, oTran);
                    oTran.Commit();
                }
            }
            catch (Exception ex)
            {
                // Rolls back the merge when it or the commit throws and a transaction exists.
                if (oTran != null)
                    oTran.Rollback();
                throw ex;
            }
            finally
            {
                if (oTran != null)
                    oTran.Connection.Close();
            }
            return iResult;
        }
        /// <summary>
        /// Sends user shift assignments to AccessControlSQL.Ac_UserShift_Merge. Each row carries a
        /// shift id and name, the shift date, a user id, a type, comments, a center id, the machine
        /// id and an event id.
        /// </summary>
        public int Ac_UserShift_WritetoServer(Int32 TenantId, Int32 MachineId, String MachineKey, List<Ac_UserShift> oData)
        {
            MySqlTransaction oTran = null;
            int iResult = 0;
            try
            {
                if (ValidateMachine(TenantId, MachineKey))
                {
                    // shiftId is declared as a String column, so whatever value the entity holds
                    // is stored as text.
                    DataTable dt = new DataTable();
                    dt.Columns.Add("userShiftId", typeof(Int64));
                    dt.Columns.Add("shiftId", typeof(String));
                    dt.Columns.Add("shiftName", typeof(String));
                    dt.Columns.Add("userShiftDate", typeof(String));
                    dt.Columns.Add("userID", typeof(Int32));
                    dt.Columns.Add("type", typeof(String));
                    dt.Columns.Add("comments", typeof(String));
                    dt.Columns.Add("CenterID", typeof(int));
                    dt.Columns.Add("MachineId", typeof(Int32));
                    dt.Columns.Add("EventId", typeof(Int64));
                    foreach (Ac_UserShift item in oData)
                    {
                        DataRow dr = dt.NewRow();
                        dr["userShiftId"] = item.userShiftId;
                        dr["shiftId"] = item.shiftId;
                        dr["shiftName"] = item.shiftName;
                        // Unlike the dates in the other methods, userShiftDate has no DBNull
                        // branch; its value always goes through Helper.ToDateTime.
                        dr["userShiftDate"] = Helper.ToDateTime(item.userShiftDate);
                        dr["userID"] = item.userID;
                        dr["type"] = item.type;
                        dr["comments"] = item.comments;
                        // The entity property centerid fills the CenterID column.
                        dr["CenterID"] = item.centerid;
                        dr["MachineId"] = item.MachineId;
                        // "EventID" reaches the Int64 "EventId" column through the
                        // case-insensitive lookup.
                        dr["EventID"] = item.EventId;
                        dt.Rows.Add(dr);
                    }
                    // Opened only once every shift row has been built.
                    oTran = DataProvider.GetTransaction();
                    // The merge routine's result becomes the method's return value once the commit
                    // succeeds.
                    iResult = AccessControlSQL.Ac_UserShift_Merge(dt, oTran.Connection, oTran);
                    oTran.Commit();
                }
            }
            catch (Exception ex)
            {
                // Rollback is limited to the case where a transaction was created.
                if (oTran != null)
                    oTran.Rollback();
                throw ex;
            }
            finally
            {
                // Closes the transaction's connection on success, on failure after the rollback,
                // and never when validation failed.
                if (oTran != null)
                    oTran.Connection.Close();
            }
            // Returns 0 when validation failed, and otherwise the merge result.
            return iResult;
        }

        #endregion
    }
}
