/*
 * Reads member enrollments, member time stamps and user time stamps from MySQL for an
 * access-control machine and turns each row into an entity in a returned list. Each method first
 * calls ValidateMachine with the tenant id and machine key and returns null if that check fails.
 * Otherwise it runs a sync query through AccessControlSQL and copies each column from the
 * MySqlDataReader with FFConversion helpers. The two enrollment readers also attach each member's
 * thumbnail, read from a folder under the ImagePath app setting, and copy three template blobs:
 * the first reader keeps the stored bytes, and the batchwise reader decodes them from text. The
 * enrollment readers return an empty list when no rows match, while the time-stamp readers return
 * null in that case.
 */
using System;
using System.Collections.Generic;
using System.Text;
using VelneVik;
using System.ServiceModel;
using System.Web;
using System.IO;
using System.Configuration;
using System.ServiceModel.Channels;
using AccessControl_V2_Service.Entities;
using AccessControl_V2_Service.DataAccessLayer;
using AccessControl_V2_Service.Common;
using MySql.Data.MySqlClient;
using System.Data;
namespace AccessControl_V2_Service
{
    public partial class Ac_AccessControlService:IAc_AccessControlService
    {
        /// <summary>
        /// Returns the enrollment rows for a machine and enrollment key, with thumbnail bytes and
        /// templates attached. The caller's machine is validated against Tenantid, but the query is
        /// scoped by OtherClubTenantId. This lets a machine of one tenant pull another tenant's
        /// enrollments.
        /// </summary>
        public List<Ac_MemberEnrollment> Ac_MemberEnrollment_ReadFromServer(int Tenantid, int OtherClubTenantId, int MachineId, string MachineKey, string MemberEnrollmentKey)
        {
            try
            {
                // Validation uses the caller's own Tenantid and MachineKey. On failure the method
                // returns null at the else branch instead of an empty list, so callers can tell a
                // rejected machine from one with no data.
                if (ValidateMachine(Tenantid, MachineKey))
                {
                    // Starting with an empty list means a query that returns no rows, or a null
                    // reader, still yields an empty, non-null list.
                    List<Ac_MemberEnrollment> lstMemberEnrollment = new List<Ac_MemberEnrollment>();
                    // The @Tenantid parameter is bound to OtherClubTenantId, not to the Tenantid
                    // that was validated above. The reader is disposed by the using block even if
                    // mapping a row throws.
                    using (MySqlDataReader dataReader = AccessControlSQL.Ac_MemberEnrollment_GetAll_Sync(
                                                       new MySqlParameter[] {
                                                    new MySqlParameter("@Tenantid",OtherClubTenantId),
                                                    new MySqlParameter("@MachineId",MachineId),
                                                    new MySqlParameter("@MemberEnrollmentKey",MemberEnrollmentKey)

                                                       }))
                    {

                        if (dataReader != null && dataReader.HasRows)
                        {
                            lstMemberEnrollment = new List<Ac_MemberEnrollment>();
                            while (dataReader.Read())
                            {

                                Ac_MemberEnrollment _objMemberEnrollment = new Ac_MemberEnrollment();

                                _objMemberEnrollment.MemberEnrollmentID = FFConversion.AssignInt(dataReader["MemberEnrollmentID"]);
                                _objMemberEnrollment.Tenantid = FFConversion.AssignInt(dataReader["Tenantid"]);
                                _objMemberEnrollment.MemberId = FFConversion.AssignInt(dataReader["MemberId"]);
                                _objMemberEnrollment.MemberName = FFConversion.AssignString(dataReader["MemberName"]);
                                _objMemberEnrollment.MemberImagePath = FFConversion.AssignString(dataReader["MemberImagePath"]);
                                _objMemberEnrollment.Meco_Status = FFConversion.AssignString(dataReader["Meco_Status"]);

                                // The ImagePath app setting is read again for every row. If the
                                // setting is absent the value is null, and string concatenation
                                // treats it as empty, so the built path begins with
                                // "\Member_Images\".
                                string ImgPath = System.Configuration.ConfigurationManager.AppSettings["ImagePath"];
                                string strTPath = string.Empty;

                                if (!string.IsNullOrEmpty(_objMemberEnrollment.MemberImagePath))
                                {
                                    // Builds the thumbnail location from the configured root,
                                    // tenant, member and file name. With ImagePath "C:\Data",
                                    // Tenantid 5, MemberId 42 and MemberImagePath "p.jpg" the
                                    // result is "C:\Data\Member_Images\5\42\Thumbnail\p.jpg". The
                                    // Tenantid used here is the one read from the row, not a
                                    // method argument.
                                    strTPath = ImgPath + "\\Member_Images\\" + _objMemberEnrollment.Tenantid + "\\" + _objMemberEnrollment.MemberId + "\\" + "Thumbnail\\" + _objMemberEnrollment.MemberImagePath;
                                    if (File.Exists(strTPath))
                                    {
                                        // Any exception while opening or reading the thumbnail is
                                        // caught and discarded, so one unreadable file does not
                                        // stop the sync. In that case MemberImage is left
                                        // unassigned for this row. A file longer than int.MaxValue
                                        // bytes makes Convert.ToInt32 throw, and that exception is
                                        // caught here as well.
                                        try
                                        {
                                            BinaryReader br = new BinaryReader(File.Open(strTPath, FileMode.Open, FileAccess.Read));
                                            br.BaseStream.Position = 0;
                                            byte[] memImage = br.ReadBytes(Convert.ToInt32(br.BaseStream.Length));
                                            br.Close();
                                            _objMemberEnrollment.MemberImage = memImage;
                                        }

                                        catch (Exception ex)
                                        {


                                        }
                                    }
                                    else
                                    {
                                        _objMemberEnrollment.MemberImage = null;
                                    }
                                }


                                else
                                {
                                    _objMemberEnrollment.MemberImage = null;
                                }

                                _objMemberEnrollment.AuthGroupid = FFConversion.AssignShort(dataReader["AuthGroupid"]);
                                // The DBNull check must come before the cast. Casting DBNull.Value
                                // to byte[] throws InvalidCastException, which would abort the
                                // whole read through the outer catch. The same pattern guards
                                // Template2 and Template3 below.
                                if (!dataReader["Template"].Equals(DBNull.Value))
                                {
                                    _objMemberEnrollment.Template = (byte[])dataReader["Template"];
                                }
                                else
                                {
                                    _objMemberEnrollment.Template = null;
                                }
                                if (!dataReader["Template2"].Equals(DBNull.Value))
                                {
                                    _objMemberEnrollment.Template2 = (byte[])dataReader["Template2"];


                                }
                                else
                                {
                                    _objMemberEnrollment.Template2 = null;
                                }


                                if (!dataReader["Template3"].Equals(DBNull.Value))
                                {
                                    _objMemberEnrollment.Template3 = (byte[])dataReader["Template3"];


                                }
                                else
                                {
                                    _objMemberEnrollment.Template3 = null;
                                }
                                // The card number is read from the StringTemplate2 column. No
                                // column named cardnumber is read.
                                _objMemberEnrollment.cardnumber = FFConversion.AssignString(dataReader["StringTemplate2"]);
                                _objMemberEnrollment.RegistrationToTenantid = FFConversion.AssignInt(dataReader["RegistrationToTenantid"]);
                                _objMemberEnrollment.MemberEnrollmentKey = FFConversion.AssignString(dataReader["MemberEnrollmentKey"]);
                                _objMemberEnrollment.RegistrationDateTime = FFConversion.AssignDateTime(dataReader["Registrationdatetime"]);
                                _objMemberEnrollment.AnniversaryDate = FFConversion.AssignDateTime(dataReader["AnniversaryDate"]);
                                _objMemberEnrollment.createdby = FFConversion.AssignInt(dataReader["createdby"]);
                                _objMemberEnrollment.updatedby = FFConversion.AssignInt(dataReader["updatedby"]);
                                _objMemberEnrollment.createddate = FFConversion.AssignDateTime(dataReader["createddate"]);
                                _objMemberEnrollment.updateddate = FFConversion.AssignDateTime(dataReader["updateddate"]);
                                _objMemberEnrollment.MachineId = FFConversion.AssignInt(dataReader["MachineId"]);
                                _objMemberEnrollment.MemberEnrollmentKey_new = FFConversion.AssignString(dataReader["MemberEnrollmentKey_new"]);
                                _objMemberEnrollment.TZ_RegistrationDateTime = FFConversion.AssignDateTime(dataReader["TZ_RegistrationDateTime"]);
                                _objMemberEnrollment.TZ_CreatedDate = FFConversion.AssignDateTime(dataReader["TZ_CreatedDate"]);
                                _objMemberEnrollment.TZ_UpdatedDate = FFConversion.AssignDateTime(dataReader["TZ_UpdatedDate"]);
                                _objMemberEnrollment.MemberType = FFConversion.AssignString(dataReader["MemberType"]);
                                _objMemberEnrollment.BirthDate = FFConversion.AssignDateTime(dataReader["BirthDate"]);
                                _objMemberEnrollment.ClientRepName = FFConversion.AssignString(dataReader["ClientRepName"]);
                                _objMemberEnrollment.ClientRepId = FFConversion.AssignInt(dataReader["ClientRepId"]);
                                _objMemberEnrollment.ReferredByName = FFConversion.AssignString(dataReader["ReferredByName"]);
                                _objMemberEnrollment.ReferredById = FFConversion.AssignInt(dataReader["ReferredById"]);
                                _objMemberEnrollment.OfficeTelNo = FFConversion.AssignString(dataReader["OfficeTelNo"]);
                                _objMemberEnrollment.HomeNo = FFConversion.AssignString(dataReader["HomeNo"]);
                                _objMemberEnrollment.MobileNo = FFConversion.AssignString(dataReader["MobileNo"]);
                                _objMemberEnrollment.SecondMobileNo = FFConversion.AssignString(dataReader["SecondMobileNo"]);
                                _objMemberEnrollment.Email = FFConversion.AssignString(dataReader["Email"]);
                                _objMemberEnrollment.SecondLandLineNo = FFConversion.AssignString(dataReader["SecondLandLineNo"]);
                                _objMemberEnrollment.PersonalizedMessage = FFConversion.AssignString(dataReader["PersonalizedMessage"]);
                                _objMemberEnrollment.MedicalAlert = FFConversion.AssignString(dataReader["MedicalAlert"]);
                                _objMemberEnrollment.GeneralInfo = FFConversion.AssignString(dataReader["GeneralInfo"]);
                                _objMemberEnrollment.Gender = FFConversion.AssignString(dataReader["Gender"]);
                                _objMemberEnrollment.MachineId = FFConversion.AssignInt(dataReader["MachineId"]);
                                _objMemberEnrollment.Sync_Type = FFConversion.AssignString(dataReader["Sync_Type"]);
                                _objMemberEnrollment.EventId = FFConversion.AssignInt(dataReader["EventId"]);
                                _objMemberEnrollment.Balance_Due = FFConversion.AssignDouble(dataReader["Balance_Due"]);

                                lstMemberEnrollment.Add(_objMemberEnrollment);

                            }

                            // Closing the reader here only affects the path where rows existed.
                            // The using block disposes the reader on every path anyway.
                            dataReader.Close();

                        }
                    }
                    return lstMemberEnrollment;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {

                // Any database or mapping failure is rethrown to the caller. The list built so far
                // is discarded, so the caller never gets a partial result.
                throw ex;

            }
        }
        /// <summary>
        /// Batchwise version of the enrollment read. It validates and queries with the same
        /// Tenantid, adds an EventID parameter, and decodes the template columns from text. The
        /// stored procedure's handling of EventID is not visible here, so the rows returned depend
        /// on the data layer.
        /// </summary>
        public List<Ac_MemberEnrollment> Ac_MemberEnrollment_ReadFromServer_Batchwise(int Tenantid, int MachineId, string MachineKey, string MemberEnrollmentKey, long EventID)
        {
            try
            {
                if (ValidateMachine(Tenantid, MachineKey))
                {
                    List<Ac_MemberEnrollment> lstMemberEnrollment = new List<Ac_MemberEnrollment>();
                    // Parameters are built one at a time so that @MemberEnrollmentKey can be given
                    // an explicit VarChar(255) type. This lets it carry a SQL NULL value.
                    var param = new MySqlParameter[4];
                    param[0] = new MySqlParameter("@Tenantid", Tenantid);
                    param[1] = new MySqlParameter("@MachineId", MachineId);
                    param[2] = new MySqlParameter("@MemberEnrollmentKey", MySqlDbType.VarChar, 255);
                    param[3] = new MySqlParameter("@EventID", EventID);
                    // A null key is sent as DBNull.Value so the database receives SQL NULL for
                    // @MemberEnrollmentKey. A non-null key is passed through unchanged.
                    if (MemberEnrollmentKey == null)
                        param[2].Value = DBNull.Value;
                    else
                        param[2].Value = MemberEnrollmentKey;
                    using (MySqlDataReader dataReader = AccessControlSQL.Ac_MemberEnrollment_GetAll_Sync_Batchwise(
                                                      param))
                    {

                        if (dataReader != null && dataReader.HasRows)
                        {
                            lstMemberEnrollment = new List<Ac_MemberEnrollment>();
                            while (dataReader.Read())
                            {
                                // The per-row try only rethrows, so a failure on any single row
                                // still ends the whole call. No row is skipped.
                                try
                                {
                                    Ac_MemberEnrollment _objMemberEnrollment = new Ac_MemberEnrollment();

                                    _objMemberEnrollment.MemberEnrollmentID = FFConversion.AssignInt(dataReader["MemberEnrollmentID"]);
                                    _objMemberEnrollment.Tenantid = FFConversion.AssignInt(dataReader["Tenantid"]);
                                    _objMemberEnrollment.MemberId = FFConversion.AssignInt(dataReader["MemberId"]);
                                    _objMemberEnrollment.MemberName = FFConversion.AssignString(dataReader["MemberName"]);
                                    _objMemberEnrollment.MemberImagePath = FFConversion.AssignString(dataReader["MemberImagePath"]);
                                    _objMemberEnrollment.Meco_Status = FFConversion.AssignString(dataReader["Meco_Status"]);

                                    string ImgPath = System.Configuration.ConfigurationManager.AppSettings["ImagePath"];
                                    string strTPath = string.Empty;

                                    // Thumbnail loading here matches the first enrollment reader.
                                    // An empty or null MemberImagePath, a missing file, or a
                                    // failed read all leave the row without image bytes rather
                                    // than failing the batch.
                                    if (!string.IsNullOrEmpty(_objMemberEnrollment.MemberImagePath))
                                    {
                                        strTPath = ImgPath + "\\Member_Images\\" + _objMemberEnrollment.Tenantid + "\\" + _objMemberEnrollment.MemberId + "\\" + "Thumbnail\\" + _objMemberEnrollment.MemberImagePath;
                                        if (File.Exists(strTPath))
                                        {
                                            try
                                            {
                                                BinaryReader br = new BinaryReader(File.Open(strTPath, FileMode.Open, FileAccess.Read));
                                                br.BaseStream.Position = 0;
                                                byte[] memImage = br.ReadBytes(Convert.ToInt32(br.BaseStream.Length));
                                                br.Close();
                                                _objMemberEnrollment.MemberImage = memImage;
                                            }

                                            catch (Exception ex)
                                            {


                                            }
                                        }
                                        else
                                        {
                                            _objMemberEnrollment.MemberImage = null;
                                        }
                                    }


                                    else
                                    {
                                        _objMemberEnrollment.MemberImage = null;
                                    }
                                    _objMemberEnrollment.AuthGroupid = FFConversion.AssignShort(dataReader["AuthGroupid"]);
                                    if (!dataReader["Template"].Equals(DBNull.Value))
                                    {
                                        // Unlike the first reader, the Template column holds text
                                        // here. Its bytes are decoded as UTF-8, and the resulting
                                        // string goes through Helper.HexaDecimalToByteArray, whose
                                        // return value is stored. A non-null column that is not
                                        // valid input for that helper will surface through the
                                        // rethrowing catches and abort the batch.
                                        _objMemberEnrollment.Template = Helper.HexaDecimalToByteArray(Encoding.UTF8.GetString((byte[])dataReader["Template"]));

                                    }
                                    else
                                    {
                                        _objMemberEnrollment.Template = null;
                                    }
                                    if (!dataReader["Template2"].Equals(DBNull.Value))
                                    {
                                        // Template2 and Template3 get the same UTF-8 plus
                                        // Helper.HexaDecimalToByteArray decoding as Template.
                                        // Callers therefore get the same byte[] shape from both
                                        // enrollment readers even though the stored forms differ.
                                        _objMemberEnrollment.Template2 = Helper.HexaDecimalToByteArray(Encoding.UTF8.GetString((byte[])dataReader["Template2"]));

                                    }
                                    else
                                    {
                                        _objMemberEnrollment.Template2 = null;
                                    }


                                    if (!dataReader["Template3"].Equals(DBNull.Value))
                                    {
                                        _objMemberEnrollment.Template3 = Helper.HexaDecimalToByteArray(Encoding.UTF8.GetString((byte[])dataReader["Template3"]));

                                    }
                                    else
                                    {
                                        _objMemberEnrollment.Template3 = null;
                                    }
                                    // As in the first reader, the card number comes from the
                                    // StringTemplate2 column.
                                    _objMemberEnrollment.cardnumber = FFConversion.AssignString(dataReader["StringTemplate2"]);
                                    _objMemberEnrollment.RegistrationToTenantid = FFConversion.AssignInt(dataReader["RegistrationToTenantid"]);
                                    _objMemberEnrollment.MemberEnrollmentKey = FFConversion.AssignString(dataReader["MemberEnrollmentKey"]);
                                    _objMemberEnrollment.RegistrationDateTime = FFConversion.AssignDateTime(dataReader["Registrationdatetime"]);
                                    _objMemberEnrollment.AnniversaryDate = FFConversion.AssignDateTime(dataReader["AnniversaryDate"]);
                                    _objMemberEnrollment.createdby = FFConversion.AssignInt(dataReader["createdby"]);
                                    _objMemberEnrollment.updatedby = FFConversion.AssignInt(dataReader["updatedby"]);
                                    _objMemberEnrollment.createddate = FFConversion.AssignDateTime(dataReader["createddate"]);
                                    _objMemberEnrollment.updateddate = FFConversion.AssignDateTime(dataReader["updateddate"]);
                                    _objMemberEnrollment.MachineId = FFConversion.AssignInt(dataReader["MachineId"]);
                                    _objMemberEnrollment.MemberEnrollmentKey_new = FFConversion.AssignString(dataReader["MemberEnrollmentKey_new"]);
                                    _objMemberEnrollment.TZ_RegistrationDateTime = FFConversion.AssignDateTime(dataReader["TZ_RegistrationDateTime"]);
                                    _objMemberEnrollment.TZ_CreatedDate = FFConversion.AssignDateTime(dataReader["TZ_CreatedDate"]);
                                    _objMemberEnrollment.TZ_UpdatedDate = FFConversion.AssignDateTime(dataReader["TZ_UpdatedDate"]);
                                    _objMemberEnrollment.MemberType = FFConversion.AssignString(dataReader["MemberType"]);
                                    _objMemberEnrollment.BirthDate = FFConversion.AssignDateTime(dataReader["BirthDate"]);
                                    _objMemberEnrollment.ClientRepName = FFConversion.AssignString(dataReader["ClientRepName"]);
                                    _objMemberEnrollment.ClientRepId = FFConversion.AssignInt(dataReader["ClientRepId"]);
                                    _objMemberEnrollment.ReferredByName = FFConversion.AssignString(dataReader["ReferredByName"]);
                                    _objMemberEnrollment.ReferredById = FFConversion.AssignInt(dataReader["ReferredById"]);
                                    _objMemberEnrollment.OfficeTelNo = FFConversion.AssignString(dataReader["OfficeTelNo"]);
                                    _objMemberEnrollment.HomeNo = FFConversion.AssignString(dataReader["HomeNo"]);
                                    _objMemberEnrollment.MobileNo = FFConversion.AssignString(dataReader["MobileNo"]);
                                    _objMemberEnrollment.SecondMobileNo = FFConversion.AssignString(dataReader["SecondMobileNo"]);
                                    _objMemberEnrollment.Email = FFConversion.AssignString(dataReader["Email"]);
                                    _objMemberEnrollment.SecondLandLineNo = FFConversion.AssignString(dataReader["SecondLandLineNo"]);
                                    _objMemberEnrollment.PersonalizedMessage = FFConversion.AssignString(dataReader["PersonalizedMessage"]);
                                    _objMemberEnrollment.MedicalAlert = FFConversion.AssignString(dataReader["MedicalAlert"]);
                                    _objMemberEnrollment.GeneralInfo = FFConversion.AssignString(dataReader["GeneralInfo"]);
                                    _objMemberEnrollment.Gender = FFConversion.AssignString(dataReader["Gender"]);
                                    _objMemberEnrollment.MachineId = FFConversion.AssignInt(dataReader["MachineId"]);
                                    _objMemberEnrollment.Sync_Type = FFConversion.AssignString(dataReader["Sync_Type"]);
                                    _objMemberEnrollment.EventId = FFConversion.AssignInt(dataReader["EventId"]);
                                    _objMemberEnrollment.Balance_Due = FFConversion.AssignDouble(dataReader["Balance_Due"]);

                                    lstMemberEnrollment.Add(_objMemberEnrollment);

                                }
                                catch (Exception ex)
                                {
                                    throw ex;
                                }

                            }

                            dataReader.Close();

                        }
                    }
                    // An empty list means the machine was valid but no rows were returned. Null
                    // only comes from the failed validation branch.
                    return lstMemberEnrollment;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {

                throw ex;

            }
        }
        
        /// <summary>
        /// Returns the member time-stamp rows for a tenant and machine. There is no try/catch, so
        /// database or conversion exceptions reach the caller directly. Unlike the enrollment
        /// readers, this one returns null both when validation fails and when no rows exist.
        /// </summary>
        public List<Ac_MemberTimeStamp> Ac_MemberTimeStamp_ReadFromServer(int Tenantid, int MachineId, string MachineKey)
        {
            if (ValidateMachine(Tenantid, MachineKey))
            {
                // The list stays null unless the reader has rows. Callers must handle a null
                // result on a valid machine too.
                List<Ac_MemberTimeStamp> lstMemberTimeStamp = null;

                using (MySqlDataReader MemberTimeStampReader = AccessControlSQL.Ac_MemberTimeStamp_GetAll_Sync(new MySqlParameter[]
                                              {
                                            new MySqlParameter("@Tenantid", Tenantid),
                                            new MySqlParameter("@MachineId",MachineId)
                                              }))
                {

                    if (MemberTimeStampReader != null && MemberTimeStampReader.HasRows)
                    {

                        lstMemberTimeStamp = new List<Ac_MemberTimeStamp>();

                        while (MemberTimeStampReader.Read())
                        {
                            Ac_MemberTimeStamp _objTimeStamp = new Ac_MemberTimeStamp();
                            // MemberTimeStampID and EventId are read as long, while the other ids
                            // are read as int. Changing these types must match the
                            // Ac_MemberTimeStamp properties.
                            _objTimeStamp.MemberTimeStampID = FFConversion.AssignLong(MemberTimeStampReader["MemberTimeStampID"]);
                            _objTimeStamp.TimeStampTenantid = FFConversion.AssignInt(MemberTimeStampReader["TimeStampTenantid"]);
                            _objTimeStamp.MemberTenantId = FFConversion.AssignInt(MemberTimeStampReader["MemberTenantId"]);
                            _objTimeStamp.MemberID = FFConversion.AssignInt(MemberTimeStampReader["MemberID"]);
                            _objTimeStamp.AuthMachineType = FFConversion.AssignInt(MemberTimeStampReader["AuthMachineType"]);
                            _objTimeStamp.ProductType = FFConversion.AssignInt(MemberTimeStampReader["ProductType"]);
                            _objTimeStamp.ProductID = FFConversion.AssignInt(MemberTimeStampReader["ProductID"]);
                            // AccessStatus, In and Out are read with FFConversion.AssignBool. The
                            // shown code does not check that In and Out are mutually exclusive.
                            _objTimeStamp.AccessStatus = FFConversion.AssignBool(MemberTimeStampReader["AccessStatus"]);
                            _objTimeStamp.MemberProductInfoid = FFConversion.AssignInt(MemberTimeStampReader["MemberProductInfoid"]);
                            _objTimeStamp.AccessVerficationId = FFConversion.AssignInt(MemberTimeStampReader["AccessVerficationId"]);
                            _objTimeStamp.AccessStatusReason = FFConversion.AssignString(MemberTimeStampReader["AccessStatusReason"]);
                            _objTimeStamp.TimeStamp = FFConversion.AssignDateTime(MemberTimeStampReader["TimeStamp"]);
                            _objTimeStamp.In = FFConversion.AssignBool(MemberTimeStampReader["In"]);
                            _objTimeStamp.Out = FFConversion.AssignBool(MemberTimeStampReader["Out"]);
                            // The TimeZone column is read as a DateTime, not as a zone name or
                            // offset.
                            _objTimeStamp.TimeZone = FFConversion.AssignDateTime(MemberTimeStampReader["TimeZone"]);
                            _objTimeStamp.Createddate = FFConversion.AssignDateTime(MemberTimeStampReader["Createddate"]);
                            _objTimeStamp.MachineId = FFConversion.AssignInt(MemberTimeStampReader["MachineId"]);
                            _objTimeStamp.TZ_TimeStamp = FFConversion.AssignDateTime(MemberTimeStampReader["TZ_TimeStamp"]);
                            _objTimeStamp.TZ_CreatedDate = FFConversion.AssignDateTime(MemberTimeStampReader["TZ_CreatedDate"]);
                            _objTimeStamp.EventId = FFConversion.AssignLong(MemberTimeStampReader["EventId"]);
                            _objTimeStamp.Sync_Type = FFConversion.AssignString(MemberTimeStampReader["Sync_Type"]);
                            lstMemberTimeStamp.Add(_objTimeStamp);

                        }

                        MemberTimeStampReader.Close();

                    }
                }
                // Reaching this return means validation passed. A null here therefore means no
                // rows were returned.
                return lstMemberTimeStamp;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the user time-stamp rows for a tenant and machine. It is built like the member
        /// time-stamp reader: null on failed validation or on no rows, and no exception handling,
        /// so failures propagate to the caller.
        /// </summary>
        public List<Ac_UserTimeStamp> Ac_UserTimeStamp_ReadFromServer(int Tenantid, int MachineId, string MachineKey)
        {

            if (ValidateMachine(Tenantid, MachineKey))
            {
                List<Ac_UserTimeStamp> lstUserTimeStamp = null;

                using (MySqlDataReader UserTimeStampReader = AccessControlSQL.Ac_UserTimeStamp_GetAll_Sync(new MySqlParameter[]
                                              {
                                            new MySqlParameter("@Tenantid", Tenantid),
                                            new MySqlParameter("@MachineId",MachineId)

                                              }))
                {

                    if (UserTimeStampReader != null && UserTimeStampReader.HasRows)
                    {

                        lstUserTimeStamp = new List<Ac_UserTimeStamp>();

                        while (UserTimeStampReader.Read())
                        {
                            Ac_UserTimeStamp _objTimeStamp = new Ac_UserTimeStamp();
                            // The UserTimeStampID column maps to the UserTimeStampId property,
                            // which is read as long like EventId.
                            _objTimeStamp.UserTimeStampId = FFConversion.AssignLong(UserTimeStampReader["UserTimeStampID"]);
                            _objTimeStamp.TimeStampTenantid = FFConversion.AssignInt(UserTimeStampReader["TimeStampTenantid"]);
                            _objTimeStamp.UserTenantId = FFConversion.AssignInt(UserTimeStampReader["UserTenantId"]);
                            _objTimeStamp.UserId = FFConversion.AssignInt(UserTimeStampReader["UserId"]);
                            _objTimeStamp.AuthMachineType = FFConversion.AssignInt(UserTimeStampReader["AuthMachineType"]);
                            _objTimeStamp.AccessStatus = FFConversion.AssignBool(UserTimeStampReader["AccessStatus"]);
                            _objTimeStamp.AccessStatusReason = FFConversion.AssignString(UserTimeStampReader["AccessStatusReason"]);
                            _objTimeStamp.TimeStamp = FFConversion.AssignDateTime(UserTimeStampReader["TimeStamp"]);
                            _objTimeStamp.In = FFConversion.AssignBool(UserTimeStampReader["In"]);
                            _objTimeStamp.Out = FFConversion.AssignBool(UserTimeStampReader["Out"]);
                            _objTimeStamp.Createddate = FFConversion.AssignDateTime(UserTimeStampReader["Createddate"]);
                            _objTimeStamp.CreatedBy = FFConversion.AssignInt(UserTimeStampReader["CreatedBy"]);
                            _objTimeStamp.TZ_CreatedDate = FFConversion.AssignDateTime(UserTimeStampReader["TZ_CreatedDate"]);
                            _objTimeStamp.MachineId = FFConversion.AssignInt(UserTimeStampReader["MachineId"]);
                            _objTimeStamp.EventId = FFConversion.AssignLong(UserTimeStampReader["EventId"]);
                            _objTimeStamp.Sync_Type = FFConversion.AssignString(UserTimeStampReader["Sync_Type"]);
                            // Besides the access fields shared with member time stamps, user rows
                            // carry machine time, server time, a time type and verification
                            // details. These are copied as stored, with no reconciliation between
                            // MachineTime and ServerTime.
                            _objTimeStamp.MachineTime = FFConversion.AssignDateTime(UserTimeStampReader["MachineTime"]);
                            _objTimeStamp.ServerTime = FFConversion.AssignDateTime(UserTimeStampReader["ServerTime"]);
                            _objTimeStamp.TimeType = FFConversion.AssignString(UserTimeStampReader["TimeType"]);
                            _objTimeStamp.MachineTimeVerifiedby = FFConversion.AssignInt(UserTimeStampReader["MachineTimeVerifiedby"]);
                            _objTimeStamp.VerifiedTime = FFConversion.AssignDateTime(UserTimeStampReader["VerifiedTime"]);
                            _objTimeStamp.VerifiedComments = FFConversion.AssignString(UserTimeStampReader["VerifiedComments"]);
                            lstUserTimeStamp.Add(_objTimeStamp);

                        }

                        UserTimeStampReader.Close();

                    }
                }
                // Null is returned when the reader was null or had no rows. A non-null list always
                // has at least one element.
                return lstUserTimeStamp;
            }
            else
            {
                return null;
            }
        }
    }
}
