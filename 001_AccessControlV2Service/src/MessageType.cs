/*
 * Names the message kinds: a machine connecting, and each kind of data received.
 */
using System.ServiceModel;
using System.Web;
using VelneVik;
using System.Net.Mail;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;

using Microsoft.ApplicationBlocks.Data;



namespace AccessControl_V2_Service
{
    /// <summary>
    /// Values run implicitly from 0 in declaration order; reordering or inserting members shifts
    /// later numbers.
    /// </summary>
    public enum MessageType
    {
        MachineConnected,
        ReceiveAuthMachineTenantConfig,
        ReceiveMemberEnrollment,
        ReceiveAccessVerification,
        ReceiveMemberTimeStamp,
        ReceiveUsers,
        ReceiveSchedule,
        ReceiveScheduleXref_Members,
        ReceiveScheduleXref_Users,
        ReceiveFaceTemplate,
        ReceiveFaceImage,
        ReceiveReciprocityTenantGroup
    }
}
