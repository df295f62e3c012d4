/*
 * Reads access-verification rows and member-enrollment records for one access-control machine from
 * MySQL, and maps each row into entity objects returned to the caller. Every method first passes
 * the tenant id and machine key to ValidateMachine, and returns null without querying when that
 * check fails. Otherwise it calls one AccessControlSQL routine with MySqlParameter values, walks
 * the returned MySqlDataReader row by row, and copies named columns into a new entity through
 * FFConversion helpers. The enrollment read also loads each member's thumbnail image file from a
 * configured root folder and copies three binary template columns as raw byte arrays.
 */
using AccessControl_V2_Service.Entities;
using System;
using MySql.Data.MySqlClient;
using System.Xml.Serialization;

using System.Collections.Generic;
using AccessControl_V2_Service.DataAccessLayer;
using AccessControl_V2_Service.Common;
using System.IO;

namespace AccessControl_V2_Service
{
    public partial class Ac_AccessControlService : IAc_AccessControlService
    {
        public List<Ac_AccessVerification> Ac_AccessVerification_ReadFromServer(int Tenantid, int OtherClubTenantId, int MachineId, string MachineKey, string MemberEnrollmentKey)
        {
            // An invalid machine skips the database entirely and falls through to the final return
            // null.
            if (ValidateMachine(Tenantid, MachineKey))
            {
                // Stays null unless the reader yields at least one row, so callers get null both
                // for a rejected machine and for an empty result.
                List<Ac_AccessVerification> list = null;
                // The using block disposes the reader even when a column fails to map partway
                // through a row. Note that @Tenantid receives OtherClubTenantId here, not the
                // Tenantid used for validation.
                using (MySqlDataReader reader = AccessControlSQL.AC_AccessVerificationCustomer_GetAll_Sync(new MySqlParameter("@Tenantid", OtherClubTenantId),
                                                                                                                                      new MySqlParameter("@MachineId", MachineId),                                                                                                       
                                                                                                                                      new MySqlParameter("@MemberEnrollmentKey", MemberEnrollmentKey)
                                                                                                                                      ))
                {
                    // A null reader and a reader with no rows are handled the same way: list is
                    // never created and null is returned.
                    if (reader != null)
                        if (reader.HasRows == true)
                        {
                            list = new List<Ac_AccessVerification>();
                            // Each Read moves to the next row. One entity is created per row, and
                            // rows are added in the order the routine returns them.
                            while (reader.Read())
                            {                               
                                Ac_AccessVerification item = new Ac_AccessVerification();
                                // Columns are looked up by name, so every name here must match a
                                // column the routine returns. A missing column makes the indexer
                                // throw, and the whole call fails instead of skipping that field.
                                item.AccessVerficationCustomerId = FFConversion.AssignLong(reader["AccessVerficationCustomerId"]);                                
                                item.Tenantid = FFConversion.AssignInt(reader["Tenantid"]);
                                item.CompanyId = FFConversion.AssignInt(reader["CompanyId"]);
                                item.MemberID = FFConversion.AssignInt(reader["MemberID"]);
                                item.MemberName = FFConversion.AssignString(reader["MemberName"]);
                                item.ProductId = FFConversion.AssignInt(reader["ProductId"]);
                                item.ProductName = FFConversion.AssignString(reader["ProductName"]);
                                item.ValidFrom = FFConversion.AssignDateTime(reader["ValidFrom"]);
                                item.ValidTo = FFConversion.AssignDateTime(reader["ValidTo"]);
                                item.ProductType = FFConversion.AssignInt(reader["ProductType"]);
                                item.Status = FFConversion.AssignString(reader["Status"]);
                                item.MemberProductInfoId = FFConversion.AssignInt(reader["MemberProductInfoId"]);
                                item.CreatedDate = FFConversion.AssignDateTime(reader["CreatedDate"]);
                                item.Updateddate = FFConversion.AssignDateTime(reader["Updateddate"]);                                

                                // Five from/to timing windows are copied as raw strings; no
                                // parsing or validation of time formats happens here.
                                item.TimingFrom1 = FFConversion.AssignString(reader["TimingFrom1"]);
                                item.TimingsTo1 = FFConversion.AssignString(reader["TimingsTo1"]);
                                item.TimingFrom2 = FFConversion.AssignString(reader["TimingFrom2"]);
                                item.TimingsTo2 = FFConversion.AssignString(reader["TimingsTo2"]);
                                item.TimingFrom3 = FFConversion.AssignString(reader["TimingFrom3"]);
                                item.TimingsTo3 = FFConversion.AssignString(reader["TimingsTo3"]);
                                item.TimingFrom4 = FFConversion.AssignString(reader["TimingFrom4"]);
                                item.TimingsTo4 = FFConversion.AssignString(reader["TimingsTo4"]);
                                item.TimingFrom5 = FFConversion.AssignString(reader["TimingFrom5"]);
                                item.TimingsTo5 = FFConversion.AssignString(reader["TimingsTo5"]);                                

                                // Day and session counters are copied as stored. Nothing here
                                // compares UsedDays with UseableDays or enforces any limit.
                                item.UseableDays = FFConversion.AssignInt(reader["UseableDays"]);
                                item.UsedDays = FFConversion.AssignInt(reader["UsedDays"]);
                                item.ReciprocityUsableDays = FFConversion.AssignInt(reader["ReciprocityUsableDays"]);
                                item.ReciprocityUsedDays = FFConversion.AssignInt(reader["ReciprocityUsedDays"]);
                                item.SessionDuration = FFConversion.AssignInt(reader["SessionDuration"]);
                                item.NoOfSessions = FFConversion.AssignInt(reader["NoOfSessions"]);
                                item.ClubId = FFConversion.AssignInt(reader["ClubId"]);
                                item.ClubName = FFConversion.AssignString(reader["ClubName"]);
                                item.ClubImage = FFConversion.AssignString(reader["ClubImage"]);
                                item.CategoryId = FFConversion.AssignInt(reader["CategoryId"]);
                                item.CategoryName = FFConversion.AssignString(reader["CategoryName"]);
                                item.CategoryPriority = FFConversion.AssignInt(reader["CategoryPriority"]);
                                item.SessionOwnerName = FFConversion.AssignString(reader["SessionOwnerName"]);
                                item.SessionOwnerId = FFConversion.AssignInt(reader["SessionOwnerId"]);
                                // The TZ_ columns are read as separate values next to ValidFrom,
                                // ValidTo and the other dates; no conversion between the two sets
                                // is done here.
                                item.TZ_ValidFrom = FFConversion.AssignDateTime(reader["TZ_ValidFrom"]);
                                item.TZ_ValidTo = FFConversion.AssignDateTime(reader["TZ_ValidTo"]);
                                item.TZ_CreatedDate = FFConversion.AssignDateTime(reader["TZ_CreatedDate"]);
                                item.TZ_UpdatedDate = FFConversion.AssignDateTime(reader["TZ_UpdatedDate"]);
                                // EventId is read as a long, matching the EventID type the
                                // batchwise read accepts.
                                item.EventId = FFConversion.AssignLong(reader["EventId"]);
                                item.Max_Freezing_day = FFConversion.AssignInt(reader["Max_Freezing_day"]);
                                item.Min_Freezing_day = FFConversion.AssignInt(reader["Min_Freezing_day"]); 
                                list.Add(item);
                            }
                            // Ends the read once all rows are mapped; the using block still
                            // disposes the reader on every path, including exceptions thrown
                            // before this line.
                            reader.Close();
                        }
                }
                // Null when the query returned no rows, otherwise a list with at least one item.
                return list;
            }
            // Reached only when ValidateMachine rejects the tenant id and machine key pair.
            return null;
        }

        public List<Ac_AccessVerification> Ac_AccessVerification_ReadFromServer_Batchwise(int Tenantid, int MachineId, string MachineKey, string MemberEnrollmentKey, long EventID)
        {
            if (ValidateMachine(Tenantid, MachineKey))
            {
                List<Ac_AccessVerification> list = null;
                // EventID goes to the routine as a long parameter; how it limits the batch is
                // decided by the routine, not by this method.
                using (MySqlDataReader reader = AccessControlSQL.AC_AccessVerificationCustomer_GetAll_Sync_Batchwise(
                                                                                                                                      new MySqlParameter("@Tenantid", Tenantid),
                                                                                                                                      new MySqlParameter("@MachineId", MachineId),                                                                                                       
                                                                                                                                      new MySqlParameter("@MemberEnrollmentKey", MemberEnrollmentKey),
                                                                                                                                      new MySqlParameter("@EventID",EventID)
                                                                                                                                      ))
                {
                    // A null reader or no rows leaves list null, just as in the non-batch read.
                    if (reader != null)
                        if (reader.HasRows == true)
                        {
                            list = new List<Ac_AccessVerification>();
                            // Rows are mapped one entity each, in the order returned.
                            while (reader.Read())
                            {
                                Ac_AccessVerification item = new Ac_AccessVerification();
                                // The first block of mappings uses the same column names as the
                                // non-batch read, so a change to one result set usually has to be
                                // mirrored in both methods.
                                item.AccessVerficationCustomerId = FFConversion.AssignLong(reader["AccessVerficationCustomerId"]);
                                item.Tenantid = FFConversion.AssignInt(reader["Tenantid"]);
                                item.CompanyId = FFConversion.AssignInt(reader["CompanyId"]);
                                item.MemberID = FFConversion.AssignInt(reader["MemberID"]);
                                item.MemberName = FFConversion.AssignString(reader["MemberName"]);
                                item.ProductId = FFConversion.AssignInt(reader["ProductId"]);
                                item.ProductName = FFConversion.AssignString(reader["ProductName"]);
                                item.ValidFrom = FFConversion.AssignDateTime(reader["ValidFrom"]);
                                item.ValidTo = FFConversion.AssignDateTime(reader["ValidTo"]);
                                item.ProductType = FFConversion.AssignInt(reader["ProductType"]);
                                item.Status = FFConversion.AssignString(reader["Status"]);
                                item.MemberProductInfoId = FFConversion.AssignInt(reader["MemberProductInfoId"]);
                                item.CreatedDate = FFConversion.AssignDateTime(reader["CreatedDate"]);
                                item.Updateddate = FFConversion.AssignDateTime(reader["Updateddate"]);

                                // Timing windows are copied as raw strings, unparsed.
                                item.TimingFrom1 = FFConversion.AssignString(reader["TimingFrom1"]);
                                item.TimingsTo1 = FFConversion.AssignString(reader["TimingsTo1"]);
                                item.TimingFrom2 = FFConversion.AssignString(reader["TimingFrom2"]);
                                item.TimingsTo2 = FFConversion.AssignString(reader["TimingsTo2"]);
                                item.TimingFrom3 = FFConversion.AssignString(reader["TimingFrom3"]);
                                item.TimingsTo3 = FFConversion.AssignString(reader["TimingsTo3"]);
                                item.TimingFrom4 = FFConversion.AssignString(reader["TimingFrom4"]);
                                item.TimingsTo4 = FFConversion.AssignString(reader["TimingsTo4"]);
                                item.TimingFrom5 = FFConversion.AssignString(reader["TimingFrom5"]);
                                item.TimingsTo5 = FFConversion.AssignString(reader["TimingsTo5"]);

                                item.UseableDays = FFConversion.AssignInt(reader["UseableDays"]);
                                item.UsedDays = FFConversion.AssignInt(reader["UsedDays"]);
                                item.ReciprocityUsableDays = FFConversion.AssignInt(reader["ReciprocityUsableDays"]);
                                item.ReciprocityUsedDays = FFConversion.AssignInt(reader["ReciprocityUsedDays"]);
                                item.SessionDuration = FFConversion.AssignInt(reader["SessionDuration"]);
                                item.NoOfSessions = FFConversion.AssignInt(reader["NoOfSessions"]);
                                item.ClubId = FFConversion.AssignInt(reader["ClubId"]);
                                item.ClubName = FFConversion.AssignString(reader["ClubName"]);
                                item.ClubImage = FFConversion.AssignString(reader["ClubImage"]);
                                item.CategoryId = FFConversion.AssignInt(reader["CategoryId"]);
                                item.CategoryName = FFConversion.AssignString(reader["CategoryName"]);
                                item.CategoryPriority = FFConversion.AssignInt(reader["CategoryPriority"]);
                                item.SessionOwnerName = FFConversion.AssignString(reader["SessionOwnerName"]);
                                item.SessionOwnerId = FFConversion.AssignInt(reader["SessionOwnerId"]);
                                item.TZ_ValidFrom = FFConversion.AssignDateTime(reader["TZ_ValidFrom"]);
                                item.TZ_ValidTo = FFConversion.AssignDateTime(reader["TZ_ValidTo"]);
                                item.TZ_CreatedDate = FFConversion.AssignDateTime(reader["TZ_CreatedDate"]);
                                item.TZ_UpdatedDate = FFConversion.AssignDateTime(reader["TZ_UpdatedDate"]);
                                // EventId is copied as a long for each row.
                                item.EventId = FFConversion.AssignLong(reader["EventId"]);
                                item.Max_Freezing_day = FFConversion.AssignInt(reader["Max_Freezing_day"]);
                                item.Min_Freezing_day = FFConversion.AssignInt(reader["Min_Freezing_day"]);

                                // These two columns exist only in the batchwise result set; the
                                // non-batch read leaves them unset.
                                item.SessionType = FFConversion.AssignString(reader["SessionType"]);
                                item.ProductTypeName = FFConversion.AssignString(reader["ProductTypeName"]);

                                // The result-set columns carry a prty_ prefix that the entity
                                // properties drop, so prty_BasePrty1 maps to BasePrty1 and so on
                                // for 2 and 3.
                                item.BasePrty1 = FFConversion.AssignInt(reader["prty_BasePrty1"]);
                                item.BasePrty2 = FFConversion.AssignInt(reader["prty_BasePrty2"]);
                                item.BasePrty3 = FFConversion.AssignInt(reader["prty_BasePrty3"]);
                                list.Add(item);
                            }
                            // Closes the reader after the last row; disposal by the using block
                            // follows.
                            reader.Close();
                        }
                }
                // Null for an empty result, otherwise the filled list.
                return list;
            }
            // Reached only when the machine fails validation.
            return null;
        }

        /// <summary>
        /// Returns enrollment records, with optional thumbnail images, for a machine. Unlike the
        /// two access reads, no rows gives an empty list, and null means only that the machine was
        /// rejected. Any exception is thrown back to the caller.
        /// </summary>
        public List<Ac_MemberEnrollment> Ac_MemberEnrollment_ReadFromServer(int Tenantid, int MachineId, string MachineKey, string MemberEnrollmentKey)
        {
            try
            {
                // The machine check runs inside the try, so an exception raised during validation
                // also reaches the rethrow below.
                if (ValidateMachine(Tenantid, MachineKey))
                {
                    // Starting with an empty list is what makes the no-row case return an empty
                    // list instead of null.
                    List<Ac_MemberEnrollment> list = new List<Ac_MemberEnrollment>();
                    // An explicitly typed VarChar(255) parameter is built so that a null key can
                    // be sent as DBNull.Value, which the routine receives as SQL NULL.
                    MySqlParameter enrollmentKeyParameter = new MySqlParameter("@MemberEnrollmentKey", MySqlDbType.VarChar, 255);
                    if (MemberEnrollmentKey == null)
                        enrollmentKeyParameter.Value = DBNull.Value;
                    else
                        enrollmentKeyParameter.Value = MemberEnrollmentKey;
                    // The typed key parameter goes in third, after the tenant and machine ids.
                    using (MySqlDataReader reader = AccessControlSQL.Ac_MemberEnrollment_GetAll_Sync(new MySqlParameter("@Tenantid", Tenantid),
                                                                                                                                      new MySqlParameter("@MachineId", MachineId),                                                                                                      
                                                                                                                                      enrollmentKeyParameter
                                                                                                                                      ))
                    {
                        // A null reader or an empty result leaves the empty list from above in
                        // place.
                        if (reader != null)
                            if (reader.HasRows == true)
                            {
                                // Replaces the empty list with another empty list before filling,
                                // so the result is the same either way.
                                list = new List<Ac_MemberEnrollment>();
                                while (reader.Read())
                                {
                                    // One enrollment entity per row; the image and template fields
                                    // below are set on every branch except a failed file read.
                                    Ac_MemberEnrollment item = new Ac_MemberEnrollment();
                                    item.MemberEnrollmentID = FFConversion.AssignInt(reader["MemberEnrollmentID"]);
                                    item.Tenantid = FFConversion.AssignInt(reader["Tenantid"]);
                                    item.MemberId = FFConversion.AssignInt(reader["MemberId"]);
                                    item.MemberName = FFConversion.AssignString(reader["MemberName"]);
                                    item.MemberImagePath = FFConversion.AssignString(reader["MemberImagePath"]);
                                    item.Meco_Status = FFConversion.AssignString(reader["Meco_Status"]);
                                    string imagePath;
                                    // The image root is read from the ImagePath app setting once
                                    // per row. If the setting is absent the value is null, and the
                                    // string concatenation below treats it as empty.
                                    imagePath = System.Configuration.ConfigurationManager.AppSettings["ImagePath"];
                                    // Without an image file name no path is built and MemberImage
                                    // is set to null.
                                    if (!string.IsNullOrEmpty(item.MemberImagePath))
                                    {
                                        // Builds root\Member_Images\tenant\member\Thumbnail\file.
                                        // For example, root D:\img, Tenantid 5, MemberId 42 and
                                        // file a.jpg give
                                        // D:\img\Member_Images\5\42\Thumbnail\a.jpg.
                                        imagePath = imagePath + "\\Member_Images\\" + item.Tenantid + "\\" + item.MemberId + "\\Thumbnail\\" + (item.MemberImagePath);
                                        // A name that points to no existing file also yields a
                                        // null image, not an error.
                                        if (System.IO.File.Exists(imagePath))
                                        {
                                            // Any exception while reading the file is swallowed.
                                            // MemberImage is then left unassigned for that member,
                                            // and the row is still added to the list.
                                            try
                                            {
                                                // Opens the file read-only and positions at the
                                                // start, so the whole thumbnail is read.
                                                FileStream fs = System.IO.File.Open(imagePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                                                BinaryReader br = new BinaryReader(fs) { BaseStream = { Position = 0 } };
                                                // The stream length is converted to int, so a file
                                                // longer than int.MaxValue bytes throws
                                                // OverflowException, which the empty catch absorbs.
                                                byte[] reportcontent = br.ReadBytes(Convert.ToInt32(br.BaseStream.Length));
                                                // Closing the BinaryReader also closes the
                                                // FileStream it wraps.
                                                br.Close();
                                                item.MemberImage = reportcontent;
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }
                                        else
                                            item.MemberImage = null;
                                    }
                                    else
                                        item.MemberImage = null;

                                    // The auth group id is converted to a short.
                                    item.AuthGroupid = FFConversion.AssignShort(reader["AuthGroupid"]);
                                    // DBNull has to be tested first, because casting DBNull.Value
                                    // to byte[] throws InvalidCastException. The same check guards
                                    // all three template columns.
                                    if (!reader["Template"].Equals(DBNull.Value))
                                    {
                                        // Assigns the byte array the reader holds for this column;
                                        // its contents are not inspected or converted here.
                                        item.Template = (byte[])reader["Template"];
                                    }
                                    else
                                        item.Template = null;
                                    if (!reader["Template2"].Equals(DBNull.Value))
                                    {
                                        item.Template2 = (byte[])reader["Template2"];
                                    }
                                    else
                                        item.Template2 = null;
                                    if (!reader["Template3"].Equals(DBNull.Value))
                                    {
                                        item.Template3 = (byte[])reader["Template3"];
                                    }
                                    else
                                        item.Template3 = null;
                                    // The card number comes from the StringTemplate2 column, not
                                    // from a column named after it.
                                    item.cardnumber = FFConversion.AssignString(reader["StringTemplate2"]);
                                    item.RegistrationToTenantid = FFConversion.AssignInt(reader["RegistrationToTenantid"]);                                    
                                    // Both MemberEnrollmentKey and MemberEnrollmentKey_new are
                                    // read, so a caller can see the current and the new key side
                                    // by side.
                                    item.MemberEnrollmentKey = FFConversion.AssignString(reader["MemberEnrollmentKey"]);
                                    item.RegistrationDateTime = FFConversion.AssignDateTime(reader["Registrationdatetime"]);
                                    item.AnniversaryDate = FFConversion.AssignDateTime(reader["AnniversaryDate"]);
                                    item.createdby = FFConversion.AssignInt(reader["createdby"]);
                                    item.updatedby = FFConversion.AssignInt(reader["updatedby"]);
                                    item.createddate = FFConversion.AssignDateTime(reader["createddate"]);
                                    item.updateddate = FFConversion.AssignDateTime(reader["updateddate"]);
                                    item.MachineId = FFConversion.AssignInt(reader["MachineId"]);
                                    item.MemberEnrollmentKey_new = FFConversion.AssignString(reader["MemberEnrollmentKey_new"]);
                                    // TZ_ date columns are mapped next to their non-TZ
                                    // counterparts without any conversion between them.
                                    item.TZ_RegistrationDateTime = FFConversion.AssignDateTime(reader["TZ_RegistrationDateTime"]);
                                    item.TZ_CreatedDate = FFConversion.AssignDateTime(reader["TZ_CreatedDate"]);
                                    item.TZ_UpdatedDate = FFConversion.AssignDateTime(reader["TZ_UpdatedDate"]);
                                    
                                    // Profile and referral details follow; the id columns are
                                    // converted with AssignInt and the names with AssignString.
                                    item.MemberType = FFConversion.AssignString(reader["MemberType"]);                                    
                                    item.BirthDate = FFConversion.AssignDateTime(reader["BirthDate"]);
                                    item.ClientRepName = FFConversion.AssignString(reader["ClientRepName"]);
                                    item.ClientRepId = FFConversion.AssignInt(reader["ClientRepId"]);
                                    item.ReferredByName = FFConversion.AssignString(reader["ReferredByName"]);
                                    item.ReferredById = FFConversion.AssignInt(reader["ReferredById"]);

                                    // Contact fields are copied as strings exactly as stored.
                                    item.OfficeTelNo = FFConversion.AssignString(reader["OfficeTelNo"]);
                                    item.HomeNo = FFConversion.AssignString(reader["HomeNo"]);
                                    item.MobileNo = FFConversion.AssignString(reader["MobileNo"]);
                                    item.SecondMobileNo = FFConversion.AssignString(reader["SecondMobileNo"]);
                                    item.Email = FFConversion.AssignString(reader["Email"]);
                                    item.SecondLandLineNo = FFConversion.AssignString(reader["SecondLandLineNo"]);
                                    item.PersonalizedMessage = FFConversion.AssignString(reader["PersonalizedMessage"]);
                                    item.MedicalAlert = FFConversion.AssignString(reader["MedicalAlert"]);
                                    item.GeneralInfo = FFConversion.AssignString(reader["GeneralInfo"]);
                                    item.Gender = FFConversion.AssignString(reader["Gender"]);

                                    // MachineId is read from the same column again; the value
                                    // matches the earlier assignment.
                                    item.MachineId = FFConversion.AssignInt(reader["MachineId"]);
                                    item.Sync_Type = FFConversion.AssignString(reader["Sync_Type"]);
                                    // EventId is read with AssignInt here, while the access reads
                                    // use AssignLong for their EventId.
                                    item.EventId = FFConversion.AssignInt(reader["EventId"]);
                                    // Balance_Due is converted to a double.
                                    item.Balance_Due = FFConversion.AssignDouble(reader["Balance_Due"]);
                                    // Rows are added in the order returned, including rows whose
                                    // image read failed.
                                    list.Add(item);
                                }
                                reader.Close();
                            }
                    }
                    // An empty list means the machine is valid but no enrollment rows came back.
                    return list;
                }
                else
                    return null;
            }
            catch (Exception exc)
            {
                // Rethrows every exception caught in this method, with no logging or wrapping, so
                // database, conversion and mapping failures all reach the caller.
                throw exc;
            }
        }
    }
}
