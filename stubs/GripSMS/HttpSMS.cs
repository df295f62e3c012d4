// Stand-in for the outside GripSMS.dll SMS library (RaltaLin.SMS), written for this
// project because the real one can't be had. A settings row selects it with
// ClassName = "HttpSMS" (the caller matches FullName "raltalin.sms.httpsms").
using System;
using System.Net;
using System.Text;

namespace RaltaLin.SMS
{
    /// <summary>
    /// Sends an SMS with one HTTP GET to the gateway at providerIPAddress, e.g.
    ///   http://127.0.0.1:8080/send?user=U&amp;password=P&amp;sender=S&amp;mobileno=N1,N2&amp;message=Hi
    /// followed by appendurl exactly as given (e.g. "&amp;route=2"). Values are URL-encoded.
    /// ParameterOrder: optional comma-separated query parameter names, taken in the order
    /// username,password,senderId,mobileno,message; a missing or blank entry keeps the
    /// default name (user,password,sender,mobileno,message). Bulk sends pass the
    /// comma-separated numbers in mobileno unchanged; cdmaheader is kept but not sent.
    /// Returns the gateway's reply body; a failing gateway throws (WebException).
    /// </summary>
    public class HttpSMS : IGripSMS
    {
        static readonly string[] DefaultNames = { "user", "password", "sender", "mobileno", "message" };

        public string username { get; set; }
        public string password { get; set; }
        public string senderId { get; set; }
        public string providerIPAddress { get; set; }
        public string message { get; set; }
        public string cdmaheader { get; set; }
        public string appendurl { get; set; }
        public string mobileno { get; set; }
        public string ParameterOrder { get; set; }
        public bool isBulkSMS { get; set; }

        public string sendSMS()
        {
            string baseUrl = (providerIPAddress ?? "").Trim();
            if (baseUrl.Length == 0)
                throw new InvalidOperationException("providerIPAddress (gateway URL) is not set.");
            if (baseUrl.IndexOf("://", StringComparison.Ordinal) < 0)
                baseUrl = "http://" + baseUrl;

            string[] names = (string[])DefaultNames.Clone();
            if (!string.IsNullOrWhiteSpace(ParameterOrder))
            {
                string[] given = ParameterOrder.Split(',');
                for (int i = 0; i < names.Length && i < given.Length; i++)
                    if (given[i].Trim().Length > 0) names[i] = given[i].Trim();
            }
            string[] values = { username, password, senderId, mobileno, message };

            var url = new StringBuilder(baseUrl);
            char sep = baseUrl.IndexOf('?') < 0 ? '?' : '&';
            for (int i = 0; i < names.Length; i++)
            {
                url.Append(sep).Append(Uri.EscapeDataString(names[i]))
                   .Append('=').Append(Uri.EscapeDataString(values[i] ?? ""));
                sep = '&';
            }
            if (!string.IsNullOrEmpty(appendurl))
                url.Append(appendurl);

            using (var client = new WebClient { Encoding = Encoding.UTF8 })
                return client.DownloadString(url.ToString());
        }
    }
}
