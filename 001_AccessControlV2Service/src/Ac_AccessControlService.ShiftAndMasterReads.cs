/*
 * Lets a machine pull user shift, shift time stamp, country, state, city, shift master and
 * reciprocity group rows from the server. Every method takes the same path: ValidateMachine checks
 * the tenant id and machine key, an AccessControlSQL query runs with the tenant and machine ids as
 * MySQL parameters, and each row is copied into a new entity through FFConversion helpers. The
 * methods share no state and can be called in any order. A rejected machine and a query with no
 * rows both give null, so a non-null result always holds at least one item.
 */
using AccessControl_V2_Service.Common;
using AccessControl_V2_Service.DataAccessLayer;
using AccessControl_V2_Service.Entities;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.Web.UI;

namespace AccessControl_V2_Service
{
    public partial class Ac_AccessControlService : IAc_AccessControlService
    {
        #region Ac_UserShift

        /// <summary>
        /// Returns the user shift rows for this tenant and machine, passing EventId and Sync_Type
        /// through unchanged beside the shift, user and center fields.
        /// </summary>
        public List<Ac_UserShift> Ac_UserShift_ReadFromServer(int Tenantid, int MachineId, string MachineKey)
        {
            // Only the tenant id and machine key are checked here; MachineId takes no part in
            // validation and is used only as a query parameter below.
            if (ValidateMachine(Tenantid, MachineKey))
            {
                // The list stays null unless the reader has rows, so an empty result comes back as
                // null rather than as an empty list.
                List<Ac_UserShift> InstancesList = null;

                // The using block disposes the reader on every exit path, including an exception
                // thrown while a column is converted inside the loop.
                using (var dr = AccessControlSQL.Ac_UserShift_GetAll_Sync(
                    new MySql.Data.MySqlClient.MySqlParameter("@Tenantid", Tenantid),
                    new MySql.Data.MySqlClient.MySqlParameter("@MachineId", MachineId)
                    ))
                {
                    // A null reader from the data layer counts the same as a reader with no rows:
                    // both skip the loop and leave the list null.
                    if (dr != null && dr.HasRows)
                    {
                        InstancesList = new List<Ac_UserShift>();
                        // Each Read advances one row and the loop ends after the last one, so the
                        // list keeps the row order the query returns.
                        while (dr.Read())
                        {
                            Ac_UserShift Item = new Ac_UserShift();
                            // Each FFConversion helper converts one column value to the property's
                            // type. Columns are looked up by name, so the names must match the
                            // query's result set; a missing name makes the indexer throw, and the
                            // whole call fails with nothing returned.
                            Item.userShiftId = FFConversion.AssignLong(dr["userShiftId"]);
                            Item.shiftId = FFConversion.AssignString(dr["shiftId"]);
                            Item.shiftName = FFConversion.AssignString(dr["shiftName"]);
                            Item.userShiftDate = FFConversion.AssignDateTime(dr["userShiftDate"]);
                            Item.userID = FFConversion.AssignInt(dr["userID"]);
                            Item.type = FFConversion.AssignString(dr["type"]);
                            Item.comments = FFConversion.AssignString(dr["comments"]);
                            Item.centerid = FFConversion.AssignInt(dr["CenterID"]);
                            Item.MachineId = FFConversion.AssignInt(dr["MachineId"]);
                            Item.EventId = FFConversion.AssignLong(dr["EventId"]);
                            Item.Sync_Type = FFConversion.AssignString(dr["Sync_Type"]);

                            InstancesList.Add(Item);
                        }
                        // Close ends the read before the using block disposes the reader; when no
                        // rows came back, disposal alone releases it.
                        dr.Close();
                    }
                }
                // Null here means the reader was null or empty; otherwise the list holds one entry
                // per row read.
                return InstancesList;
            }
            else
            {
                // A rejected machine gets null, the same value as an empty result, so the return
                // value alone does not tell the two cases apart.
                return null;
            }
        }
        #endregion

        #region Ac_UserShiftTimeStamp
        /// <summary>
        /// Returns user shift time stamp rows, each carrying UserShiftTimeStamp and
        /// TZ_UserShiftTimeStamp as two separate DateTime values along with shift, center, late and
        /// early reason fields.
        /// </summary>
        public List<Ac_UserShiftTimeStamp> Ac_UserShiftTimeStamp_ReadFromServer(int Tenantid, int MachineId, string MachineKey)
        {
            // Same gate as the other reads: when the key does not validate for the tenant, null is
            // returned and the query never runs.
            if (ValidateMachine(Tenantid, MachineKey))
            {
                List<Ac_UserShiftTimeStamp> InstancesList = null;

                // Tenant and machine ids are bound as named MySQL parameters, so their values are
                // passed beside the query rather than written into its text.
                using (var dr = AccessControlSQL.Ac_UserShiftTimeStamp_GetAll_Sync(
                    new MySql.Data.MySqlClient.MySqlParameter("@Tenantid", Tenantid),
                     new MySql.Data.MySqlClient.MySqlParameter("@MachineId", MachineId)
                      ))
                {
                    if (dr != null && dr.HasRows)
                    {
                        InstancesList = new List<Ac_UserShiftTimeStamp>();
                        while (dr.Read())
                        {
                            Ac_UserShiftTimeStamp Item = new Ac_UserShiftTimeStamp();
                            // The auto id and EventId are converted as long, while userShiftID and
                            // CenterId go through AssignInt.
                            Item.userShiftTimeStampAutoId = FFConversion.AssignLong(dr["userShiftTimeStampAutoId"]);
                            Item.userShiftID = FFConversion.AssignInt(dr["userShiftID"]);
                            Item.subShiftID = FFConversion.AssignString(dr["subShiftID"]);
                            Item.subShiftName = FFConversion.AssignString(dr["subShiftName"]);
                            // No time zone conversion happens here; both time stamp columns are
                            // copied exactly as the reader returns them.
                            Item.UserShiftTimeStamp = FFConversion.AssignDateTime(dr["UserShiftTimeStamp"]);
                            Item.TZ_UserShiftTimeStamp = FFConversion.AssignDateTime(dr["TZ_UserShiftTimeStamp"]);
                            Item.timeInOut = FFConversion.AssignString(dr["timeInOut"]);
                            Item.LateReason = FFConversion.AssignString(dr["LateReason"]);
                            Item.LateComments = FFConversion.AssignString(dr["LateComments"]);
                            Item.CenterId = FFConversion.AssignInt(dr["CenterId"]);
                            Item.CenterName = FFConversion.AssignString(dr["CenterName"]);
                            Item.MachineId = FFConversion.AssignInt(dr["MachineId"]);
                            Item.EventId = FFConversion.AssignLong(dr["EventId"]);
                            Item.Sync_Type = FFConversion.AssignString(dr["Sync_Type"]);
                            Item.ShiftId = FFConversion.AssignString(dr["ShiftId"]);
                            Item.UserShiftDate = FFConversion.AssignDateTime(dr["UserShiftDate"]);
                            // UserId is taken as a string here, while the user shift read converts
                            // userID with AssignInt, so the two lists hold the user id in
                            // different types.
                            Item.UserId = FFConversion.AssignString(dr["UserId"]);
                            Item.EarlyReason = FFConversion.AssignString(dr["EarlyReason"]);
                            Item.EarlyComments = FFConversion.AssignString(dr["EarlyComments"]);
                            InstancesList.Add(Item);
                        }
                        // Closing happens only on the branch that read rows; an empty reader is
                        // left to the using block.
                        dr.Close();
                    }
                }
                // Null when the reader was null or empty, otherwise one item per time stamp row.
                return InstancesList;
            }
            else
            {
                return null;
            }
        }
        #endregion

        #region CountryMaster

        /// <summary>
        /// Returns country rows for the tenant and machine, with Coma_Status converted to bool and
        /// both dates to DateTime.
        /// </summary>
        public List<CountryMaster> CountryMaster_ReadFromServer(int Tenantid, int MachineId, string MachineKey)
        {
            if (ValidateMachine(Tenantid, MachineKey))
            {
                List<CountryMaster> InstancesList = null;

                using (var dr = AccessControlSQL.CountryMaster_GetAll_Sync(
                     new MySql.Data.MySqlClient.MySqlParameter("@Tenantid", Tenantid),
                      new MySql.Data.MySqlClient.MySqlParameter("@MachineId", MachineId)
                       ))
                {
                    if (dr != null && dr.HasRows)
                    {
                        InstancesList = new List<CountryMaster>();
                        while (dr.Read())
                        {
                            CountryMaster Item = new CountryMaster();
                            // Properties are set in a different order from the entity's use
                            // elsewhere, but each column is found by name, so the order of these
                            // assignments has no effect on the result.
                            Item.Coma_CreatedDate = FFConversion.AssignDateTime(dr["Coma_CreatedDate"]);
                            Item.Coma_Id = FFConversion.AssignInt(dr["Coma_Id"]);
                            Item.Coma_Name = FFConversion.AssignString(dr["Coma_Name"]);
                            Item.Coma_Nationality = FFConversion.AssignString(dr["Coma_Nationality"]);
                            Item.Coma_Status = FFConversion.AssignBool(dr["Coma_Status"]);
                            Item.Coma_StdCode = FFConversion.AssignString(dr["Coma_StdCode"]);
                            Item.Coma_UpdatedDate = FFConversion.AssignDateTime(dr["Coma_updatedDate"]);
                            Item.Sync_Type = FFConversion.AssignString(dr["Sync_Type"]);
                            Item.EventId = FFConversion.AssignLong(dr["EventId"]);

                            InstancesList.Add(Item);
                        }
                        // The reader is closed once every country row has been copied.
                        dr.Close();
                    }
                }
                return InstancesList;
            }
            else
            {
                // Failed validation returns null before any database call.
                return null;
            }
        }
        #endregion

        #region StateMaster

        /// <summary>
        /// Returns state rows; Stma_CountryCode and Stma_StateCode are both converted as ints and
        /// the state name as a string.
        /// </summary>
        public List<StateMaster> StateMaster_ReadFromServer(int Tenantid, int MachineId, string MachineKey)
        {
            if (ValidateMachine(Tenantid, MachineKey))
            {
                List<StateMaster> InstancesList = null;

                using (var dr = AccessControlSQL.StateMaster_GetAll_Sync(
                     new MySql.Data.MySqlClient.MySqlParameter("@Tenantid", Tenantid),
                      new MySql.Data.MySqlClient.MySqlParameter("@MachineId", MachineId)
                       ))
                {
                    // A null or empty reader leaves the list null, as in the other reads.
                    if (dr != null && dr.HasRows)
                    {
                        InstancesList = new List<StateMaster>();
                        while (dr.Read())
                        {
                            StateMaster Item = new StateMaster();
                            Item.Stma_CountryCode = FFConversion.AssignInt(dr["Stma_CountryCode"]);
                            Item.Stma_CreatedDate = FFConversion.AssignDateTime(dr["Stma_CreatedDate"]);
                            Item.Stma_StateCode = FFConversion.AssignInt(dr["Stma_StateCode"]);
                            Item.Stma_StateName = FFConversion.AssignString(dr["Stma_StateName"]);
                            Item.Stma_UpdatedDate = FFConversion.AssignDateTime(dr["Stma_UpdatedDate"]);
                            Item.Sync_Type = FFConversion.AssignString(dr["Sync_Type"]);
                            // EventId is converted as long and Sync_Type as a string, matching
                            // every other read in this class.
                            Item.EventId = FFConversion.AssignLong(dr["EventId"]);

                            InstancesList.Add(Item);
                        }
                        dr.Close();
                    }
                }
                // Null when no state rows came back, otherwise the filled list.
                return InstancesList;
            }
            else
            {
                return null;
            }
        }
        #endregion

        #region CityMaster

        /// <summary>
        /// Returns city rows, with the country, state and city codes converted as ints and the city
        /// STD code kept as a string.
        /// </summary>
        public List<CityMaster> CityMaster_ReadFromServer(int Tenantid, int MachineId, string MachineKey)
        {
            if (ValidateMachine(Tenantid, MachineKey))
            {
                List<CityMaster> InstancesList = null;

                using (var dr = AccessControlSQL.CityMaster_GetAll_Sync(
                     new MySql.Data.MySqlClient.MySqlParameter("@Tenantid", Tenantid),
                      new MySql.Data.MySqlClient.MySqlParameter("@MachineId", MachineId)
                       ))
                {
                    // With no rows, the list is never created and null is returned.
                    if (dr != null && dr.HasRows)
                    {
                        InstancesList = new List<CityMaster>();
                        while (dr.Read())
                        {
                            CityMaster Item = new CityMaster();
                            Item.Cima_City_StdCode = FFConversion.AssignString(dr["Cima_City_StdCode"]);
                            Item.Cima_CityCode = FFConversion.AssignInt(dr["Cima_CityCode"]);
                            Item.Cima_CityName = FFConversion.AssignString(dr["Cima_CityName"]);
                            Item.Cima_CountryCode = FFConversion.AssignInt(dr["Cima_CountryCode"]);
                            Item.Cima_CreatedDate = FFConversion.AssignDateTime(dr["Cima_CreatedDate"]);
                            Item.Cima_StateCode = FFConversion.AssignInt(dr["Cima_StateCode"]);
                            Item.Cima_UpdatedDate = FFConversion.AssignDateTime(dr["Cima_UpdatedDate"]);
                            Item.Sync_Type = FFConversion.AssignString(dr["Sync_Type"]);
                            Item.EventId = FFConversion.AssignLong(dr["EventId"]);

                            InstancesList.Add(Item);
                        }
                        // The reader is closed after the last city row is added.
                        dr.Close();
                    }
                }
                return InstancesList;
            }
            else
            {
                return null;
            }
        }
        #endregion

        #region Shift

        /// <summary>
        /// Returns shift definitions, including sub-shift ids and names. StartTime and EndTime
        /// become DateTime values while BufferTime stays a string, so any arithmetic with the
        /// buffer needs it parsed first.
        /// </summary>
        public List<ShiftMaster> ShiftMaster_ReadFromServer(int Tenantid, int MachineId, string MachineKey)
        {
            if (ValidateMachine(Tenantid, MachineKey))
            {
                List<ShiftMaster> InstancesList = null;

                using (var dr = AccessControlSQL.ShiftMaster_GetAll_Sync(
                     new MySql.Data.MySqlClient.MySqlParameter("@Tenantid", Tenantid),
                     new MySql.Data.MySqlClient.MySqlParameter("@MachineId", MachineId)
                    ))
                {
                    // A null or empty reader leaves the result null.
                    if (dr != null && dr.HasRows)
                    {
                        InstancesList = new List<ShiftMaster>();
                        while (dr.Read())
                        {
                            ShiftMaster Item = new ShiftMaster();
                            Item.shiftAutoId = FFConversion.AssignInt(dr["shiftAutoId"]);
                            // TenantID comes from each row, not from the Tenantid argument, so the
                            // stored value is whatever the query returns.
                            Item.TenantID = FFConversion.AssignInt(dr["TenantID"]);
                            Item.ShiftId = FFConversion.AssignString(dr["ShiftId"]);
                            Item.ShiftName = FFConversion.AssignString(dr["ShiftName"]);
                            Item.SubShiftID = FFConversion.AssignString(dr["SubShiftID"]);
                            Item.SubShiftName = FFConversion.AssignString(dr["SubShiftName"]);
                            Item.StartTime = FFConversion.AssignDateTime(dr["StartTime"]);
                            Item.EndTime = FFConversion.AssignDateTime(dr["EndTime"]);
                            Item.BufferTime = FFConversion.AssignString(dr["BufferTime"]);
                            // Status is converted to bool by AssignBool, the same helper used for
                            // the country and reciprocity status columns.
                            Item.Status = FFConversion.AssignBool(dr["Status"]);
                            Item.Sync_Type = FFConversion.AssignString(dr["Sync_Type"]);
                            Item.EventId = FFConversion.AssignLong(dr["EventId"]);

                            InstancesList.Add(Item);
                        }
                        dr.Close();
                    }
                }
                // Null when there were no shift rows, otherwise one item per row.
                return InstancesList;
            }
            else
            {
                return null;
            }
        }
        #endregion

        #region AC_ReciprocityTenantGroup

        /// <summary>
        /// Uses ReciprocityTenantGroup_GetByTenantId instead of a _Sync query, but still binds both
        /// the tenant and machine ids. Each row carries the group, its tenant, country, state and
        /// city ids, audit fields and SupportiveProductType.
        /// </summary>
        public List<AC_ReciprocityTenantGroup> Ac_ReciprocityTenantGroup_ReadFromServer(int Tenantid, int MachineId, string MachineKey)
        {
            if (ValidateMachine(Tenantid, MachineKey))
            {
                List<AC_ReciprocityTenantGroup> InstancesList = null;

                using (var dr = AccessControlSQL.ReciprocityTenantGroup_GetByTenantId(
                    new MySql.Data.MySqlClient.MySqlParameter("@Tenantid", Tenantid),
                     new MySql.Data.MySqlClient.MySqlParameter("@MachineId", MachineId)
                      ))
                {
                    // As in the other reads, a null or empty reader returns null instead of an
                    // empty list.
                    if (dr != null && dr.HasRows)
                    {
                        InstancesList = new List<AC_ReciprocityTenantGroup>();
                        while (dr.Read())
                        {
                            AC_ReciprocityTenantGroup Item = new AC_ReciprocityTenantGroup();
                            Item.CompanyId = FFConversion.AssignInt(dr["CompanyId"]);
                            Item.CreatedBy = FFConversion.AssignInt(dr["CreatedBy"]);
                            Item.CreatedDate = FFConversion.AssignDateTime(dr["CreatedDate"]);
                            Item.EventId = FFConversion.AssignLong(dr["EventId"]);
                            Item.GroupName = FFConversion.AssignString(dr["GroupName"]);
                            Item.ReciprocityId = FFConversion.AssignInt(dr["ReciprocityId"]);
                            Item.Status = FFConversion.AssignBool(dr["Status"]);
                            Item.Sync_Type = FFConversion.AssignString(dr["Sync_Type"]);
                            Item.TenantId = FFConversion.AssignInt(dr["TenantId"]);
                            Item.TenantName = FFConversion.AssignString(dr["TenantName"]);
                            Item.CountryId = FFConversion.AssignInt(dr["CountryId"]);
                            Item.StateId = FFConversion.AssignInt(dr["StateId"]);
                            Item.CityId = FFConversion.AssignInt(dr["CityId"]);
                            // TZ_CreatedDate and TZ_UpdatedDate are copied as separate columns
                            // beside CreatedDate and UpdatedDate; nothing here converts between
                            // them.
                            Item.TZ_CreatedDate = FFConversion.AssignDateTime(dr["TZ_CreatedDate"]);
                            Item.TZ_UpdatedDate = FFConversion.AssignDateTime(dr["TZ_UpdatedDate"]);
                            // CreatedBy and UpdatedBy are read as ints, like CompanyId and
                            // ReciprocityId.
                            Item.UpdatedBy = FFConversion.AssignInt(dr["UpdatedBy"]);
                            Item.UpdatedDate = FFConversion.AssignDateTime(dr["UpdatedDate"]);
                            Item.SupportiveProductType = FFConversion.AssignString(dr["SupportiveProductType"]);

                            InstancesList.Add(Item);
                        }
                        // The reader is closed after all group rows are copied; the using block
                        // then disposes it.
                        dr.Close();
                    }
                }
                // Null when the query returned no groups, otherwise the filled list.
                return InstancesList;
            }
            else
            {
                // A machine key that fails ValidateMachine gets null, with no query run.
                return null;
            }
        }
        #endregion
    }

}
