// Stand-in for the outside GripSMS.dll SMS library (RaltaLin.SMS), written for this
// project because the real one can't be had. Members match what
// AccessControl_V2_Service/Common/SMSMemberWrapper.cs sets and calls.
namespace RaltaLin.SMS
{
    public interface IGripSMS
    {
        string username { get; set; }
        string password { get; set; }
        string senderId { get; set; }
        string providerIPAddress { get; set; }
        string message { get; set; }
        string cdmaheader { get; set; }
        string appendurl { get; set; }
        string mobileno { get; set; }
        string ParameterOrder { get; set; }
        bool isBulkSMS { get; set; }
        string sendSMS();
    }
}
