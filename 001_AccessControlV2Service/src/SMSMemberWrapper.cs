/*
 * Sends one SMS text to members' mobile numbers through the tenant's SMS provider. The provider's
 * settings are read from a stored procedure, and its sending class is loaded by reflection from an
 * assembly in the application directory. The caller sets MemberList, Message, Tenantid and
 * MemberData, whose rows need a Mobileno column, and then calls SendSMS. When the provider allows
 * bulk sending, numbers are grouped into comma-separated batches of bulkcount.
 */
using AldeRix.VelneVik;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using RaltaLin.SMS;


namespace AccessControl_V2_Service
{
    public class SMSMEMBERWrapper
    {
        private string _memberlist = "";
        private string _message = "";
        private string _tenantid = "";
        private string _templateid = "";
        private string _userId = "";

        private string _UserName = "";
        private string _Password = "";
        private string _ProviderId = "";
        private string _ProviderIpAddress = "";
        private string _SenderId = "";
        private string _CDMAHeader = "";
        private string _appendUrl = "";
        private string _ParameterOrder = "";

        DataTable _Memberdata = new DataTable();

        private DataTable _dtSMSSetting = new DataTable();

        /// <summary>
        /// Write-only; SendSMS only checks that it is not blank.
        /// </summary>
        public string MemberList { set { _memberlist = value; } }

        public string Message { set { _message = value; } }

        public string Tenantid { get { return _tenantid; } set { _tenantid = value; } }

        public string UserId { get { return _userId; } set { _userId = value; } }
        public DataTable MemberData { get { return _Memberdata; } set { _Memberdata = value; } }

        public string TemplateID { get { return _templateid; } set { _templateid = value; } }

        public string UserName { get { return _UserName; } set { _UserName = value; } }

        public string Password { get { return _Password; } set { _Password = value; } }

        public string ProviderId { get { return _ProviderId; } set { _ProviderId = value; } }

        public string ProviderIpAddress { get { return _ProviderIpAddress; } set { _ProviderIpAddress = value; } }

        public string SenderId { get { return _SenderId; } set { _SenderId = value; } }

        public string CDMAHeader { get { return _CDMAHeader; } set { _CDMAHeader = value; } }

        public string appendUrl { get { return _appendUrl; } set { _appendUrl = value; } }

        public string ParameterOrder { get { return _ParameterOrder; } set { _ParameterOrder = value; } }

        public DataTable dtSMSSetting { get { return _dtSMSSetting; }set { _dtSMSSetting = value; } }

        public void SendSMS()
        {
            try
            {
                // An empty or whitespace MemberList makes SendSMS return without sending.
                if (string.IsNullOrEmpty(_memberlist.Trim()))
                    return;

                DataTable smsdetails = new DataTable();

                MySql.Data.MySqlClient.MySqlParameter[] pms = new MySql.Data.MySqlClient.MySqlParameter[1];

                string fdate = DateTime.Today.ToString("dd MMM yyyy");

                //SMS INFO...
                string username = "";
                string password = "";
                string ProviderId = "";
                string providerIPAddress = "";
                string senderid = "";
                string cdmaheader = "";
                string mobileno = "";
                string message = "";
                StringBuilder sbmobileno = new StringBuilder();
                string additionalURL = "";
                bool isBulkSMS = false;
                int NoOfRowsPerMsg = 1;
                string qstr = "";
                string ParameterOrder = "";
                pms[0] = new MySql.Data.MySqlClient.MySqlParameter("@tenantid", _tenantid);
                
                // Settings come from the first table of the tenant's provider procedure, and only
                // its first row is used. SendSMS needs that row whenever MemberData has rows,
                // because the class lookup below reads row 0.
                smsdetails = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteDataset(AldeRix.VelneVik.DataProvider.GetConnectionString(), "proc_SMSProvider_Settings_getallfortenant", pms).Tables[0];

                if (smsdetails.Rows.Count > 0)
                {
                    username = Convert.ToString(smsdetails.Rows[0]["username"]);
                    password = Convert.ToString(smsdetails.Rows[0]["password"]);
                    ProviderId = Convert.ToString(smsdetails.Rows[0]["smsproviderid"]);
                    providerIPAddress = Convert.ToString(smsdetails.Rows[0]["providerIPAddress"]);
                    senderid = Convert.ToString(smsdetails.Rows[0]["senderid"]);
                    cdmaheader = Convert.ToString(smsdetails.Rows[0]["cdmaheader"]);
                    additionalURL = Convert.ToString(smsdetails.Rows[0]["AdditionalURL"]);
                    ParameterOrder = Convert.ToString(smsdetails.Rows[0]["ParameterOrder"]);
                    
                    message = _message;

                    // A null bulkcount leaves single sending. A value above 1 turns on bulk mode
                    // with that many numbers per message: bulkcount 3 gives batches of 3, while 1
                    // or 0 keeps one number per message.
                    if (!smsdetails.Rows[0]["bulkcount"].Equals(DBNull.Value))
                    {
                        isBulkSMS = (Convert.ToInt32(smsdetails.Rows[0]["bulkcount"]) > 1 ? true : false);
                        NoOfRowsPerMsg = (Convert.ToInt32(smsdetails.Rows[0]["bulkcount"]) > 1 ? Convert.ToInt32(smsdetails.Rows[0]["bulkcount"]) : 1);
                    }
                }

                IGripSMS sms = null;

                if (_Memberdata.Rows.Count > 0)
                {
                    // RelativeSearchPath is used when set, as in an ASP.NET bin folder; otherwise
                    // the assembly is looked up in the base directory.
                    string strURLAssembly = System.IO.Path.Combine(AppDomain.CurrentDomain.RelativeSearchPath ?? AppDomain.CurrentDomain.BaseDirectory, "GripSMS.dll");

                    Assembly objAssembly = Assembly.LoadFrom(strURLAssembly);

                    Type[] objAssemblyType = objAssembly.GetTypes();

                    foreach (Type typeInAssembly in objAssemblyType)
                    {
                        // The full type name is compared case-insensitively with the fixed
                        // namespace prefix plus the trimmed ClassName setting; the first match is
                        // instantiated.
                        if (typeInAssembly.FullName.ToLower().CompareTo("raltalin.sms." + Convert.ToString(smsdetails.Rows[0]["ClassName"]).Trim().ToLower()) == 0)
                        {
                            sms = (IGripSMS)Activator.CreateInstance(typeInAssembly);
                            break;
                        }
                    }

                    // Bulk trace with 5 rows and bulkcount 3: the first pass appends rows 0 to 2
                    // and leaves ictr at 2. The next pass appends rows 3 and 4, then breaks at 5,
                    // so two messages go out, "a,b,c" and "d,e".
                    for (int ictr = 0; ictr <= _Memberdata.Rows.Count - 1; ictr++)
                    {
                        // The builder is cleared so each message starts with an empty number list.
                        sbmobileno.Remove(0, sbmobileno.Length);
                        if (isBulkSMS)
                        {
                            for (int param = 0; param <= NoOfRowsPerMsg - 1; param++)
                            {
                                // Ends a batch early when the rows run out.
                                if (_Memberdata.Rows.Count - 1 < ictr)
                                    break;

                                if (string.IsNullOrEmpty(sbmobileno.ToString().Trim()))
                                    sbmobileno.Append(Convert.ToString(_Memberdata.Rows[ictr]["Mobileno"]));
                                else
                                    sbmobileno.Append("," + Convert.ToString(_Memberdata.Rows[ictr]["Mobileno"]));

                                ictr = ictr + 1;
                            }
                            // Undoes the last increment, because the outer for loop adds one
                            // again.
                            ictr = ictr - 1;
                        }
                        else
                        {
                            sbmobileno.Append(Convert.ToString(_Memberdata.Rows[ictr]["Mobileno"]));
                        }

                        // The same provider object is reused for every message, so all of its
                        // fields are reassigned before each send.
                        sms.username = username;
                        sms.password = password;
                        sms.senderId = senderid;
                        sms.providerIPAddress = providerIPAddress;
                        sms.message = message;
                        sms.cdmaheader = cdmaheader;
                        sms.appendurl = additionalURL;
                        sms.mobileno = sbmobileno.ToString();
                        sms.isBulkSMS = isBulkSMS;
                        sms.ParameterOrder = ParameterOrder;
                        try
                        {
                            // The provider's response is discarded.
                            string response = sms.sendSMS();
                        }
                        catch (Exception ex)
                        {
                            // A failed send skips only that batch; the remaining batches are still
                            // sent.
                            continue;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure outside an individual send reaches the caller.
                throw ex;
            }
        }
    }
}
