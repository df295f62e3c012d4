using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Collections;
using AldeRix.FFBusinessLogic;
using System.Web;
using AldeRix.FFBusinessLogic.Helper;
using MySql.Data.MySqlClient;
using MySql.Data;
using System.Security.Cryptography;
using AccessControl_V2_Service.Entities;
using AccessControl_V2_Service.DataAccessLayer;

namespace AccessControl_V2_Service
{
    public partial class Ac_AccessControlService : IAc_AccessControlService
    {
        /// <summary>
        /// Loads the schedule for the first member cross-reference and copies its capacity,
        /// waitlist, record type, session nature and class status onto a ScheduleBLL. It then
        /// changes the member's appointment status inside one MySQL transaction and reports the
        /// outcome as a list entry. The caller must pass non-empty objSchedules, objXrefUsers and
        /// objXrefMembers lists, because the first element of each is read.
        /// </summary>
        public List<AppmtSuccessMsgList> class_memberstatus_update(long XREF_ScheduleId, byte NewAppointmentStatus,int MemberId, int TenantId, int LoggedInUser,string LoggedInUserName,string TrackMode, string MachineId,List<Schedule> objSchedules, List<ScheduleXref_Users> objXrefUsers, List<ScheduleXref_Members> objXrefMembers)
        {
            // Passed by ref to the business layer. It stays empty unless that layer writes a
            // message into it.
            string strMessage = string.Empty;
            List<AppmtSuccessMsgList> objAppointmentSuccessMessageList = new List<AppmtSuccessMsgList>();

            AldeRix.FFBusinessLogic.ScheduleBLL objPf = new AldeRix.FFBusinessLogic.ScheduleBLL();
            objPf.LoggedInUser = LoggedInUser;
            objPf.LoggedInUserName = LoggedInUserName;
            objPf.TenantId = TenantId;
            objPf.TrackMode = TrackMode;
            objPf.MachineId = MachineId;
            // This read happens before the try block. An empty objXrefMembers list therefore
            // throws out of the method instead of producing an error entry.
            objPf.XREF_ScheduleId =objXrefMembers[0].Xref_ScheduleId;
            // The schedule is looked up by the member cross-reference id. The status update below
            // uses the XREF_ScheduleId parameter, so the two ids are expected to refer to the same
            // schedule.
            AldeRix.FFBusinessEntity.Schedule schedule = objPf.Schedule_GetByXREF_ScheduleId();
            objPf.vGuid = schedule.vGuid;
            objPf.MAXCapacity = schedule.MAXCapacity;
            objPf.MAXWaitList = schedule.MAXWaitList;
            objPf.RecordType = schedule.RecordType;
            objPf.SessionNature = schedule.SessionNature;
            objPf.ClassStatus = schedule.ClassStatus;
            objPf.isapirequest = true;
            // Assigning the transaction to objPf.tran makes the business-layer writes run inside
            // it, so the commit below covers them.
            MySqlTransaction tran = DataProvider.GetTransaction();
            objPf.tran = tran;
            try
            {
                // The old status is taken from the loaded schedule's first member row, not
                // searched for by MemberId. A positive return with no message becomes "success". A
                // positive return with a message keeps that message. A return of zero or less
                // leaves whatever the business layer wrote, which may be empty.
                if (objPf.Class_MemberAppointmentStatus_Update(MemberId, XREF_ScheduleId, schedule.ScheduleMembers[0].StatusId, NewAppointmentStatus, string.Empty, false, ref strMessage) > 0)
                {
                    if (strMessage == "")
                    {
                        strMessage = "success";
                    }

                }
                    // The entry is added whether or not the update count was positive. It echoes
                    // the client schedule id and the member and user cross-reference ids, so the
                    // caller can match the reply to its request.
                    objAppointmentSuccessMessageList.Add(new AppmtSuccessMsgList
                    {
                        ClientXref_ScheduleId = objSchedules[0].ClientXref_ScheduleId,
                        ScheduleXref_MemberAutoId = objXrefMembers[0].ID,
                        ScheduleXref_UserAutoId = objXrefUsers[0].ID,
                        StatusMessage = strMessage
                    });
                    // If Commit itself throws, the catch adds a second entry carrying the
                    // exception text. The list then holds two entries instead of one.
                    tran.Commit();
                }
                catch (Exception exc)
                {
                // Any exception is turned into a list entry whose status message is the exception
                // text. The caller receives a result instead of an exception.
                if (objPf.tran != null && objPf.tran.Connection != null)
                {
                    objPf.tran.Dispose();
                }
                    objAppointmentSuccessMessageList.Add(new AppmtSuccessMsgList
                    {
                        ClientXref_ScheduleId = objSchedules[0].ClientXref_ScheduleId,
                        ScheduleXref_MemberAutoId = objXrefMembers[0].ID,
                        ScheduleXref_UserAutoId = objXrefUsers[0].ID,
                        StatusMessage = exc.Message.ToString()
                    });
                }
            finally
            {
                // Runs on both paths. It releases the transaction and closes its connection after
                // a commit or after a failure.
                if (objPf.tran != null && objPf.tran.Connection != null)
                {
                    objPf.tran.Dispose();
                    objPf.tran.Connection.Close();
                }
            }
            return objAppointmentSuccessMessageList;
        
        }

        /// <summary>
        /// Joins a member to a class through the business layer inside its own transaction. It
        /// returns a single status entry keyed by the schedule id. Only isapirequest and the
        /// transaction are set on the business object; no tenant or logged-in user properties are
        /// assigned here.
        /// </summary>
        public List<AppmtSuccessMsgList> class_memberjoin(long scheduleid, long memberid, int loggedinuserid,string loggedinusername,DateTimeOffset currentdatetime,int classmemberstatusid)
        {
            string strMessage = string.Empty;
            List<AppmtSuccessMsgList> objAppointmentSuccessMessageList = new List<AppmtSuccessMsgList>();
            MySqlTransaction tran = DataProvider.GetTransaction();
            AldeRix.FFBusinessLogic.ScheduleBLL objPf = new AldeRix.FFBusinessLogic.ScheduleBLL();
            objPf.isapirequest = true;
            objPf.tran = tran;
            try
            {
                // The fixed string "Device" is passed as the third argument. As in the status
                // update, a positive return with an empty message is reported as "success".
                if (objPf.member_join_class(scheduleid, memberid, "Device", loggedinuserid, loggedinusername,currentdatetime,classmemberstatusid,ref strMessage) > 0)//success
                {
                    if (strMessage == "")
                    {
                        strMessage = "success";
                    }

                }
                // The member and user auto ids are reported as 0 because this method receives no
                // cross-reference rows to echo back.
                objAppointmentSuccessMessageList.Add(new AppmtSuccessMsgList
                {
                    ClientXref_ScheduleId = scheduleid,
                    ScheduleXref_MemberAutoId = 0,
                    ScheduleXref_UserAutoId = 0,
                    StatusMessage = strMessage
                });
                // As in the status update, a failing Commit leads the catch to append a second
                // entry with the exception text.
                tran.Commit();
            }
            catch (Exception exc)
            {
                if (objPf.tran != null && objPf.tran.Connection != null)
                {
                    objPf.tran.Dispose();
                }
                objAppointmentSuccessMessageList.Add(new AppmtSuccessMsgList
                {
                    ClientXref_ScheduleId = scheduleid,
                    ScheduleXref_MemberAutoId = 0,
                    ScheduleXref_UserAutoId = 0,
                    StatusMessage = exc.Message.ToString()
                });
            }
            finally
            {
                if (objPf.tran != null && objPf.tran.Connection != null)
                {
                    objPf.tran.Dispose();
                    objPf.tran.Connection.Close();
                }
            }
            return objAppointmentSuccessMessageList;
        }

        /// <summary>
        /// Creates a schedule and, for member sessions, its user and member cross-reference rows,
        /// all in one transaction. It returns "success" or an error text instead of throwing.
        /// Validation runs first, then the schedule insert. For members it then checks session
        /// availability, inserts the rows, and optionally applies a status other than Booked. Every
        /// early failure after the transaction opens rolls back the schedule insert.
        /// </summary>
        private string CreateSchedule(Schedule objSchedule, ScheduleXref_Users objUsers, ScheduleXref_Members objMembers)
        {
            // The transaction starts as null so catch and finally can tell whether it was ever
            // opened. Failures before it is created skip rollback and close.
            MySqlTransaction tran = null;
            Hashtable htSessionInfo = new Hashtable();
            // One GUID is shared by the schedule, user and member rows written below, which ties
            // them together.
            string vguid = Guid.NewGuid().ToString();
            try
            {
                string error = string.Empty;
                AldeRix.FFBusinessLogic.ScheduleBLL objPf = new AldeRix.FFBusinessLogic.ScheduleBLL();
                objPf.ScheduleId = objSchedule.ScheduleId;
                objPf.HostUserId = objSchedule.HostUserId;
                objPf.PurposeId = objSchedule.PurposeId;
                objPf.PurposeName = objSchedule.PurposeName;

                /** This will convert local date to tenant's timezone date **/
                objPf.StartDate = TimeZoneConverter.ToDateTimeOffset((DateTime)objSchedule.StartDate, AuthMachineTenantConfig.TimeZone);
                // Both the start and end dates are converted into the tenant's time zone before
                // comparison and storage. A null StartDate or EndDate makes the cast throw, and
                // the catch returns that as "Error in saving data".
                objPf.EndDate = TimeZoneConverter.ToDateTimeOffset((DateTime)objSchedule.EndDate, AuthMachineTenantConfig.TimeZone);

                objPf.IsSchedule = objSchedule.IsSchedule;
                objPf.Comments = objSchedule.Comments;
                objPf.CompanyId = objSchedule.CompanyId;
                objPf.IsMember = objSchedule.IsMember;
                objPf.TenantId = objSchedule.TenantId;
                objPf.TenantName = objSchedule.TenantName;
                objPf.TrackMode = objSchedule.TrackMode;
                objPf.MachineId = objSchedule.MachineId;
                objPf.RoomId = objSchedule.RoomId;
                objPf.RoomName = objSchedule.RoomName;
                objPf.isapirequest = true;
                // A room name of "select", in any letter case, clears both room fields.
                // Convert.ToString turns a null name into an empty string, so a null room passes
                // through unchanged.
                if (Convert.ToString((object)objPf.RoomName).ToLower() == "select")
                {
                    objPf.RoomId = null;
                    objPf.RoomName = null;
                }
                objPf.CreatedBy = objSchedule.CreatedBy;
                objPf.CreatedDate = objSchedule.CreatedDate;
                objPf.UpdatedBy = objSchedule.UpdatedBy;
                objPf.UpdatedDate = objSchedule.UpdatedDate;
                objPf.MachineTime = objSchedule.MachineTime;
                objPf.ServerTime = objSchedule.ServerTime;
                objPf.TimeType = objSchedule.TimeType;
                objPf.MachineTimeVerifiedBy = objSchedule.MachineTimeVerifiedby;
                // VerifiedTime is copied only when present. Otherwise objPf keeps its own value.
                if (objSchedule.VerifiedTime != null)
                {
                    objPf.VerifiedTime = (DateTime)objSchedule.VerifiedTime;
                }
                objPf.VerifiedComments = objSchedule.VerifiedComments;
                // Equal times are rejected as well. For example, a start of 10:00 with an end of
                // 10:00 gives a comparison of 0 and returns the error. This happens before any
                // transaction exists, so nothing is written.
                if (DateTimeOffset.Compare((DateTimeOffset)objPf.StartDate, (DateTimeOffset)objPf.EndDate) >= 0)
                {
                    error = "Start time needs to be less then end time.";
                    return error;
                }
                objPf.ClassSubtype = null;
                objPf.ClassSubId = null;
                objPf.Description = null;
                objPf.vGuid = vguid;
                // The class-specific fields, including capacity and waitlist, are cleared and
                // recurrence is set to false for this schedule. The same values are repeated on
                // the cross-reference rows below.
                objPf.MAXCapacity = JSONConversion.assignShort(null);
                objPf.MAXWaitList = JSONConversion.assignShort(null);
                objPf.RecordType = null;
                objPf.IsRecurring = false;
                objPf.SessionNature = null;
                objPf.ClassStatus = null;
                objPf.isapirequest = true;
                // The transaction opens only after validation passes. The schedule insert and
                // every cross-reference write below share it.
                tran = DataProvider.GetTransaction();
                objPf.tran = tran;
                // The returned value is used as Xref_ScheduleId for both cross-reference rows that
                // follow.
                long result = objPf.Schedule_Insert();

                // Casting IsMember to bool throws if it is null, which ends in the generic error
                // message. Member schedules get a host user row plus a member row; other schedules
                // get only the user row.
                if ((bool)objPf.IsMember)
                {
                    // The host user row is created with status Booked and the same dates, GUID and
                    // verification data as the schedule.
                    objPf.ScheduleUsers = new AldeRix.FFBusinessEntity.ScheduleXRef_Users[]{
                    new AldeRix.FFBusinessEntity.ScheduleXRef_Users{
                        Xref_ScheduleId=result,
                        ScheduleId=objPf.ScheduleId,
                        UserId=(int)objPf.HostUserId,
                        StatusId = (byte)ScheduleStatus.Booked,
                        PurposeId = (int)objPf.PurposeId,
                        PurposeName = objPf.PurposeName,
                        TenantId = (int)objPf.TenantId,
                        TenantName = objPf.TenantName,                        
                        StartDate = objPf.StartDate,
                        EndDate = objPf.EndDate,
                        UpdatedBy = (int)objSchedule.CreatedBy,
                        UpdatedDate =objSchedule.CreatedDate,
                        MachineTime = objSchedule.MachineTime,
                        ServerTime = objSchedule.ServerTime,
                        TimeType = objSchedule.TimeType,
                        MachineTimeVerifiedBy = objSchedule.MachineTimeVerifiedby,
                        ClassSubtype = null,
                        ClassSubId = null,
                        Description = null,
                        vGuid = vguid,
                        MAXCapacity = JSONConversion.assignShort(null),
                        MAXWaitList = JSONConversion.assignShort(null),
                        RecordType = null,
                        IsRecurring = false,
                        SessionNature = null,
                        ClassStatus = null,
                        VerifiedTime = objSchedule.VerifiedTime,
                        VerifiedComments = objSchedule.VerifiedComments
                    }
                };
                    // The member row also starts as Booked. Any other requested status is applied
                    // afterwards by a separate status update.
                    objPf.ScheduleMembers = new AldeRix.FFBusinessEntity.ScheduleXRef_Members[] {
                    new AldeRix.FFBusinessEntity.ScheduleXRef_Members{
                         MemberId=objMembers.MemberId,
                         Xref_ScheduleId=result,
                         ScheduleId=objPf.ScheduleId,
                         PurposeId = (int)objPf.PurposeId,
                         PurposeName = objPf.PurposeName,
                         TenantId = (int)objPf.TenantId,
                         TenantName = objPf.TenantName,
                         TrackMode = objSchedule.TrackMode,
                         MachineId = objSchedule.MachineId,
                         StartDate = objPf.StartDate,
                         EndDate = objPf.EndDate,
                            StatusId = (byte)ScheduleStatus.Booked,
                            UpdatedBy = (int)objSchedule.CreatedBy,
                            UpdatedDate =objSchedule.CreatedDate,
                            Reason = "",                            
                            MachineTime = objSchedule.MachineTime,
                            ServerTime = objSchedule.ServerTime,
                            TimeType = objSchedule.TimeType,
                            MachineTimeVerifiedBy = objSchedule.MachineTimeVerifiedby,
                            ClassSubtype = null,
                            ClassSubId = null,
                            Description = null,
                            vGuid = vguid,
                            MAXCapacity = JSONConversion.assignShort(null),
                            MAXWaitList = JSONConversion.assignShort(null),
                            RecordType = null,
                            IsRecurring = false,
                            SessionNature = null,
                            ClassStatus = null,
                            VerifiedTime = objSchedule.VerifiedTime,
                            VerifiedComments = objSchedule.VerifiedComments
                    }
                };

                    // The availability check fills htSessionInfo with the member's package
                    // counters. If it fails, the rollback removes the schedule insert and the
                    // check's error text is returned.
                    if (!objPf.IsSessionAvailable(objPf.ScheduleMembers[0].MemberId, ref htSessionInfo, ref error))
                    {
                        tran.Rollback();
                        return error;
                    }
                    // MemberProductinfoId, UnChargeablenoShow and TotalBooked are unboxed with
                    // direct casts, so the stored type must match exactly. A mismatch throws
                    // InvalidCastException and ends in the generic error. The other counters go
                    // through Convert, which tolerates other numeric types.
                    objPf.ScheduleMembers[0].MemberProductInfoId = (int)htSessionInfo["MemberProductinfoId"];
                    objPf.ScheduleMembers[0].UnChargeablenoShow = (short)htSessionInfo["UnChargeablenoShow"];
                    objPf.ScheduleMembers[0].Used = Convert.ToBoolean(htSessionInfo["Used"]);
                    objPf.ScheduleMembers[0].TotalUsed = Convert.ToInt16(htSessionInfo["TotalUsed"]);
                    // The stored booked count is raised by one to include this booking. For
                    // example, 4 stored becomes 5 on the new row.
                    objPf.ScheduleMembers[0].TotalBooked = (short)(1 + (short)htSessionInfo["TotalBooked"]);
                    objPf.ScheduleMembers[0].TotalNoShow = Convert.ToInt16(htSessionInfo["TotalNoShow"]);
                    objPf.ScheduleMembers[0].IsLatest = true;

                    // The counters and IsLatest are set before these inserts, so the member row is
                    // written with them.
                    objPf.ScheduleXRef_Users_Insert();
                    objPf.ScheduleXRef_Members_Insert();

                    #region Member Status

                    // The member row was just inserted as Booked. When the requested status
                    // differs, it is moved from Booked to that status within the same transaction.
                    if (System.Convert.ToByte(objMembers.StatusId) != (byte)ScheduleStatus.Booked)
                    {
                        // transobj carries the outer transaction and the tenant id, so the status
                        // update joins the transaction used by the inserts.
                        object[] transobj = new object[2] { tran, System.Convert.ToInt32(objMembers.TenantId) };
                        long lngXRef_ScheduleId = System.Convert.ToInt64(result);
                        byte oldAppointmentStatus = System.Convert.ToByte(ScheduleStatus.Booked);
                        byte newAppointmentStatus = System.Convert.ToByte(objMembers.StatusId);
                        int memberId = Convert.ToInt32(objMembers.MemberId);
                        string strMesg = string.Empty;
                        AldeRix.FFBusinessLogic.ScheduleBLL objPfClass = new AldeRix.FFBusinessLogic.ScheduleBLL();
                        objPfClass.LoggedInUser = (int)objSchedule.CreatedBy;
                        objPfClass.LoggedInUserName = objSchedule.CreatedByName;
                        objPfClass.TenantId = Convert.ToInt32(objMembers.TenantId);
                        objPfClass.TrackMode = objSchedule.TrackMode;
                        objPfClass.MachineTime = objSchedule.MachineTime;
                        objPfClass.ServerTime = objSchedule.ServerTime;
                        objPfClass.TimeType = objSchedule.TimeType;
                        objPfClass.MachineTimeVerifiedBy = objSchedule.MachineTimeVerifiedby;
                        if (objSchedule.VerifiedTime != null)
                        {
                            objPfClass.VerifiedTime = (DateTime)objSchedule.VerifiedTime;
                        }
                        objPfClass.VerifiedComments = objSchedule.VerifiedComments;
                        try
                        {

                            if (transobj.Length > 0)
                            {
                                objPfClass.TenantId =(int)transobj[1];
                                objPfClass.tran = (MySqlTransaction)transobj[0];

                            }
                            else
                            {
                                objPfClass.tran = DataProvider.GetTransaction();
                            }
                            objPfClass.isapirequest = true;
                            // A non-empty message from the status update counts as failure. The
                            // rollback then undoes the schedule and both cross-reference inserts,
                            // and the message is returned.
                            objPfClass.Schedule_MemberAppointmentStatus_Update(memberId, lngXRef_ScheduleId, oldAppointmentStatus, newAppointmentStatus, string.Empty, false, ref strMesg, new object[] { });
                            if (!string.IsNullOrEmpty(strMesg))
                            {
                                tran.Rollback();
                                return strMesg;
                            }

                        }
                        catch (Exception exc)
                        {
                            throw exc;
                        }
                    }
                    #endregion
                }
                else
                {
                    // Non-member schedules get only the host user cross-reference row.
                    objPf.ScheduleXRef_Users_Insert();
                }
                // The commit makes the schedule and all cross-reference rows visible together.
                if (tran != null && tran.Connection != null)
                {
                    tran.Commit();
                }
                return "success";
            }
            catch (Exception ex)
            {
                if (tran != null && tran.Connection != null)
                {
                    tran.Rollback();
                }
                // Any exception, including failed casts and failed inserts, is rolled back when
                // the transaction exists. It is then returned as text with this prefix.
                return "Error in saving data : " + ex.Message;
            }
            finally
            {
                // This runs after the early rollback returns as well as after commit, so the
                // connection is closed on every path once the transaction has been opened.
                if (tran != null)
                    tran.Connection.Close();
            }
        }
       
       
    }
}
